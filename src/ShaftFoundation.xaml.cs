/*
 * Shows one check box per support, with abutments at both ends and bents between, and writes the
 * boxes back into BridgeFoundation's shaft flags when OK is pressed.
 */
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Which abutments and bents stand on a shaft in soil springs (BridgeFoundation.m_intMultiSpanNoShaftFoundation[i]: 0 shaft, 1 none).
    /// </summary>
    public partial class ShaftFoundation : Window
    {
        public BridgeFoundation bridgeFoundation;
        public DormeRexDoc msbDoc;

        private CheckBox[] m_chkSupports;

        public ShaftFoundation()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed but not changed.
            btnOK.IsEnabled = (!msbDoc.m_blModelLocked);
            // There are spans + 1 supports: with 3 spans, Left Abutment, Bent 1, Bent 2, Right
            // Abutment.
            int n = msbDoc.m_intNumberOfSpans + 1;
            m_chkSupports = new CheckBox[n];
            for (int i = 0; i < n; i++)
            {
                string strName = (i == 0) ? "Left Abutment" : (i == n - 1) ? "Right Abutment" : string.Format("Bent {0:d}", i);
                m_chkSupports[i] = new CheckBox { Content = strName, Margin = new Thickness(2),
                    IsChecked = (bridgeFoundation.m_intMultiSpanNoShaftFoundation[i] == 0) };
                pnlSupports.Children.Add(m_chkSupports[i]);
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < m_chkSupports.Length; i++)
                bridgeFoundation.m_intMultiSpanNoShaftFoundation[i] = (m_chkSupports[i].IsChecked == true) ? 0 : 1;
            DialogResult = true;
        }
    }
}
