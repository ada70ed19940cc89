/*
 * A dialog that shows up to three text documents, each in a headed section, and can open a folder
 * in Explorer. The caller sets the folder, the texts and the headers before showing it, and
 * Window_Loaded copies them into the controls. The first section is always filled. The second and
 * third are hidden when their text is an empty string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using System.IO;

namespace DormeRex
{
    public partial class ViewFile : Window
    {
        public DormeRexMainWindow dormerex;
        public DormeRexDoc msbDoc;
        public string m_strFolder = "";
        public string m_strData1 = "";
        public string m_strFile1 = "Tcl File";
        public string m_strData2 = "";
        public string m_strFile2 = "Tcl File";
        public string m_strData3 = "";
        public string m_strFile3 = "Tcl File";
        public string m_strTitle = "View File";

        public ViewFile()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtData1.Text = m_strData1;
            File1.Header = m_strFile1;
            // An empty second text hides that section and leaves its text box and header unset.
            if (m_strData2 == "")
            {
                File2.Visibility = Visibility.Collapsed;
                File2.Visibility = Visibility.Hidden;
            }
            else
            {
                txtData2.Text = m_strData2;
                File2.Header = m_strFile2;
            }
            if (m_strData3 == "")
            {
                File3.Visibility = Visibility.Collapsed;
                File3.Visibility = Visibility.Hidden;
            }
            else
            {
                txtData3.Text = m_strData3;
                File3.Header = m_strFile3;
            }
        }

        private void btnOpenFileLocation_Click(object sender, RoutedEventArgs e)
        {
            // Directory.Exists is false for an empty path or a missing folder. In that case a
            // warning names the path instead of starting Explorer.
            if (Directory.Exists(m_strFolder))
            {
                System.Diagnostics.Process.Start("explorer.exe", m_strFolder);
            }
            else
            {
                System.Windows.MessageBox.Show(String.Format("Cannot open folder: {0}", m_strFolder), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
