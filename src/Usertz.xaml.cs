/*
 * Modal dialog for entering user-defined t-z soil spring text; it shows the unit prompt for
 * msbDoc.m_intUnit and disables OK while the model is locked. On OK with non-empty text and a
 * confirmed overwrite, the trimmed text is stored in m_strData and DialogResult is set to true for
 * the caller to read.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for Usertz.xaml
    /// </summary>
    public partial class Usertz : Window
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        public SoilSprings soilSprings;
        public int m_intNumberOfCols = 1;
        public int m_intNumberOfRows = 4;
        public string m_strData = "";
        public string m_strDataQz = "";
        public string m_strGroupBoxHeader = "";
        public string m_strNumberInfo = "";
        public string m_strTitle = "Edit All";
        private double[] m_dbSoilSpringDepth;
        private int[] m_intNumDepthSoilSprings;
        private double[][] m_dbSoilSpringDisp;
        private double[][] m_dbSoilSpringForce;
        public Usertz()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Load last values used in member
            txtData.Text = m_strData;
            txtNumberInfo.Text = "Please enter user-defined t-z data below (format: pairs of z [in] and t [kip/in], separated by depth [ft]):";
            if (msbDoc.m_intUnit == 0) // SI
            {
                txtNumberInfo.Text = "Please enter user-defined t-z data below (format: pairs of z [m] and t [kN/m], separated by depth [m]):";
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // if no data entered, exit
            if (txtData.Text.Trim().Length <= 0)
            {
                return;
            }

            // confirmation
            if (MessageBox.Show("Existing data will be overwritten!\n\nDo you want to continue?", "DormeRex",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // The trimmed text replaces m_strData only after the Yes answer; declining keeps the
            // previous value and leaves the dialog open.
            m_strData = txtData.Text.Trim();
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }


    }
}
