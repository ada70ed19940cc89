using System;
using System.Windows;

namespace DormeRex
{
    public partial class AboutDormeRex : Window
    {
        public DormeRexDoc msbDoc;

        public AboutDormeRex()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // msbDoc must be assigned before the window loads; version 0 selects the Edu label.
            if (msbDoc.m_intVersion == 0)
                txtVersion.Text = String.Format("Edu Version {0}", msbDoc.m_strVersion);
            else
                txtVersion.Text = String.Format("Version {0}", msbDoc.m_strVersion);
        }
    }
}
