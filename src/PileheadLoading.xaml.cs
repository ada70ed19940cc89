/*
 * A modal dialog that edits the document's pilehead loading: shear, moment, a fixed-head flag, a
 * displacement with its own on/off flag, and rotational stiffness. The four text values reuse the
 * data object's property names. YoungsModulus carries shear, ShearModulus carries moment,
 * UnitWeight carries displacement, and RotationalStiffness carries stiffness. Window_Loaded fills
 * the data object and check boxes from msbDoc, sets which boxes are enabled, and picks unit labels
 * from msbDoc.m_intUnit. msbDoc must therefore be assigned before the window is shown. OK checks
 * that every value is present and parses as a double, then UItoData writes all six values back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;

namespace DormeRex
{
    public partial class PileheadLoading : Window
    {
        public BridgeColumnProperties bridgeColumnProperties;
        public PileheadLoadingData pileheadLoadingData;
        public double m_dbColumnE;
        public double m_dbColumnG;
        public double m_dbColumnRou;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// These defaults are all overwritten by Window_Loaded with the document's values, so they
        /// show only if loading does not run.
        /// </summary>
        public PileheadLoading()
        {
            InitializeComponent();
            this.pileheadLoadingData = new PileheadLoadingData();
            pileheadLoadingData.YoungsModulus = "4061";
            pileheadLoadingData.ShearModulus = "1668";
            pileheadLoadingData.UnitWeight = "150";
            pileheadLoadingData.RotationalStiffness = "0";
            this.DataContext = this.pileheadLoadingData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (this.pileheadLoadingData.Valid && CheckValid())
            {
                UItoData();
                this.DialogResult = true;
                this.Close();
            }
            else
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            try { Convert.ToDouble(txtYoungsModulus.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtShearModulus.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtUnitWeight.Text); }
            catch (Exception) { return false; }
            try { Convert.ToDouble(txtRotationalStiffness.Text); }
            catch (Exception) { return false; }
            return true;
        }

        private void UItoData()
        {
            // The field names map to the document as follows: the Young's modulus box gives shear,
            // the shear modulus box gives moment, and the unit weight box gives displacement.
            msbDoc.m_dbPileheadShear = Convert.ToDouble(txtYoungsModulus.Text);
            msbDoc.m_dbPileheadMoment = Convert.ToDouble(txtShearModulus.Text);
            // IsChecked is a nullable bool, and comparing it with true turns the indeterminate
            // null state into false.
            msbDoc.m_blFixedPilehead = ((chkFixedPilehead.IsChecked == true) ? true : false);
            // The displacement value is stored even when its check box is off. The check box state
            // is saved separately on the next line.
            msbDoc.m_dbPileheadDisplacement = Convert.ToDouble(txtUnitWeight.Text);
            msbDoc.m_blPileheadDisplacement = ((chkPileheadDisplacement.IsChecked == true) ? true : false);
            msbDoc.m_dbPileheadRatationalStiffness = Convert.ToDouble(txtRotationalStiffness.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pileheadLoadingData.YoungsModulus = msbDoc.m_dbPileheadShear.ToString();
            pileheadLoadingData.ShearModulus = msbDoc.m_dbPileheadMoment.ToString();
            pileheadLoadingData.UnitWeight = msbDoc.m_dbPileheadDisplacement.ToString();
            pileheadLoadingData.RotationalStiffness = msbDoc.m_dbPileheadRatationalStiffness.ToString();
            // The check boxes must be set before the two enable lines below, because those lines
            // read the check boxes.
            this.chkPileheadDisplacement.IsChecked = msbDoc.m_blPileheadDisplacement;
            this.chkFixedPilehead.IsChecked = msbDoc.m_blFixedPilehead;
            // A fixed pilehead disables the moment box, while the displacement check box enables
            // the displacement box. The two flags act in opposite directions.
            txtShearModulus.IsEnabled = (chkFixedPilehead.IsChecked == true) ? false : true;
            txtUnitWeight.IsEnabled = (chkPileheadDisplacement.IsChecked == true) ? true : false;
            string strKN = "";
            string strKNm = "";
            string strm = "";
            string strkNmperrad = "";
            // A unit value of 0 selects SI labels, and any other value selects US labels. For
            // example, 1 shows "[kips]" for shear and "[kip-ft/rad]" for stiffness.
            if (msbDoc.m_intUnit == 0)
            {
                strm = "[m]";
                strKN = "[kN]";
                strKNm = "[kN-m]";
                strkNmperrad = "[kN-m/rad]";
            }
            else
            {
                strm = "[in]";
                strKN = "[kips]";
                strKNm = "[kip-ft]";
                strkNmperrad = "[kip-ft/rad]";
            }
            // The label names follow the reused field names, so the Young's modulus label shows
            // the force unit for shear.
            lblYoungModulusUnit.Content = strKN;
            lblShearModulusUnit.Content = strKNm;
            lblUnitWeightUnit.Content = strm;
            lblRotationalStiffnessUnit.Content = strkNmperrad;
        }

        /// <summary>
        /// The Click handlers keep the enable states in step with the check boxes after the initial
        /// setup in Window_Loaded.
        /// </summary>
        private void chkFixedPilehead_Click(object sender, RoutedEventArgs e)
        {
            txtShearModulus.IsEnabled = (chkFixedPilehead.IsChecked == true) ? false : true;
        }

        private void chkPileheadDisplacement_Click(object sender, RoutedEventArgs e)
        {
            txtUnitWeight.IsEnabled = (chkPileheadDisplacement.IsChecked == true) ? true : false;
        }
     }

    public class PileheadLoadingData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strShearModulus;
        private string m_strUnitWeight;
        private string m_strRotationalStiffness;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string ShearModulus
        {
            get { return m_strShearModulus; }
            set { m_strShearModulus = value; OnPropertyChanged("ShearModulus"); }
        }

        public string UnitWeight
        {
            get { return m_strUnitWeight; }
            set { m_strUnitWeight = value; OnPropertyChanged("UnitWeight"); }
        }

        public string RotationalStiffness
        {
            get { return m_strRotationalStiffness; }
            set { m_strRotationalStiffness = value; OnPropertyChanged("RotationalStiffness"); }
        }

        public bool Valid
        {
            get
            {
                // The constructor sets all four strings, so this holds unless one of them is later
                // set to null.
                return (m_strYoungsModulus != null)
                    && (m_strShearModulus != null)
                    && (m_strUnitWeight != null)
                    && (m_strRotationalStiffness != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
