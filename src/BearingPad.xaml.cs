/*
 * A WPF dialog that lets the user view and edit five bearing pad values kept on a bridgeAbutments
 * object. Its text fields bind to a BearingPadData that holds each value as a string. The caller
 * must set bridgeAbutments and msbDoc before the window loads, because Window_Loaded reads from
 * both. On load, the numbers are copied into the strings and the unit labels are set. OK checks
 * the input, converts the strings back to doubles, writes them onto bridgeAbutments and closes the
 * window.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BearingPad.xaml
    /// </summary>
    public partial class BearingPad : Window
    {
        public BearingPad()
        {
            InitializeComponent();
            // These defaults are replaced in Window_Loaded by the bridgeAbutments values, so they
            // only hold until the window loads.
            bearingPadData = new BearingPadData();
            // initialize with default values
            bearingPadData.PadLength = "20";
            bearingPadData.ShearModulus = "0.15";
            bearingPadData.YoungsModulus = "5";
            bearingPadData.VerticalYieldStrength = "2.25";
            bearingPadData.YieldStrain = "150";
            this.DataContext = bearingPadData;
        }
        /// <summary>
        /// Shared with the XAML bindings through DataContext; the text boxes edit these strings.
        /// </summary>
        public BearingPadData bearingPadData;
        /// <summary>
        /// Source and target of the values; it must be non-null by the time Loaded fires.
        /// </summary>
        public BridgeAbutments bridgeAbutments;
        public DormeRexDoc msbDoc;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables OK, so the dialog can show values but never write them back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            bearingPadData.PadLength = bridgeAbutments.PadLength.ToString();
            bearingPadData.ShearModulus = bridgeAbutments.ShearModulus.ToString();
            bearingPadData.YoungsModulus = bridgeAbutments.YoungsModulus.ToString();
            bearingPadData.VerticalYieldStrength = bridgeAbutments.VerticalYieldStrength.ToString();
            bearingPadData.YieldStrain = bridgeAbutments.YieldStrain.ToString();
            // The labels stay empty for any unit setting other than the two handled below.
            string strULabel = "";
            string strLLabel = "";
            // unit
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Units.SI_kN_m_C)
            {
                strULabel = "[kPa]";
                strLLabel = "[m]";
            }
            else if (msbDoc.m_intUnit == (int)DormeRexDoc.Units.US_kip_in_F)
            {
                strULabel = "[ksi]";
                strLLabel = "[in]";
            }
            lblPadLengthUnit.Content = strLLabel;
            // The shear modulus, Young's modulus and vertical yield strength share the stress
            // unit; yield strain gets no label here.
            lblShearModulusUnit.Content = strULabel;
            lblYoungsModulusUnit.Content = strULabel;
            lblVerticalYieldStrengthUnit.Content = strULabel;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // Valid catches null strings, and CheckValid catches text that does not parse. Because
            // of the short-circuit, CheckValid runs only when every string is set.
            if (!bearingPadData.Valid || !CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }
            // copy the data to the struct
            bridgeAbutments.PadLength = Convert.ToDouble(bearingPadData.PadLength);
            bridgeAbutments.ShearModulus = Convert.ToDouble(bearingPadData.ShearModulus);
            bridgeAbutments.YoungsModulus = Convert.ToDouble(bearingPadData.YoungsModulus);
            bridgeAbutments.VerticalYieldStrength = Convert.ToDouble(bearingPadData.VerticalYieldStrength);
            bridgeAbutments.YieldStrain = Convert.ToDouble(bearingPadData.YieldStrain);

            Close();
        }
        private bool CheckValid()
        {
            try
            {
                System.Convert.ToDouble(txtPadLength.Text);
            }
            catch (System.Exception e1)
            {
                return false;
            }
            try
            {
                System.Convert.ToDouble(txtShearModulus.Text);
            }
            catch (System.Exception e1)
            {
                return false;
            }
            try
            {
                System.Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (System.Exception e1)
            {
                return false;
            }
            try
            {
                System.Convert.ToDouble(txtVerticalYieldStrength.Text);
            }
            catch (System.Exception e1)
            {
                return false;
            }
            try
            {
                System.Convert.ToDouble(txtYieldStrain.Text);
            }
            catch (System.Exception e1)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// No values are copied here, so bridgeAbutments keeps what it had before the dialog
        /// opened.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // cancel; don't do anything
        }

    }

    /// <summary>
    /// Holds the inputs as strings, so a text box can hold text that is not yet a number. Each
    /// setter raises PropertyChanged with its own name so that bound controls refresh.
    /// </summary>
    public class BearingPadData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strPadLength;
        private string m_strShearModulus;
        private string m_strYoungsModulus;
        private string m_strVerticalYieldStrength;
        private string m_strYieldStrain;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string PadLength
        {
            get { return m_strPadLength; }
            set { m_strPadLength = value; OnPropertyChanged("PadLength"); }
        }

        public string ShearModulus
        {
            get { return m_strShearModulus; }
            set { m_strShearModulus = value; OnPropertyChanged("ShearModulus"); }
        }

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string VerticalYieldStrength
        {
            get { return m_strVerticalYieldStrength; }
            set { m_strVerticalYieldStrength = value; OnPropertyChanged("VerticalYieldStrength"); }
        }

        public string YieldStrain
        {
            get { return m_strYieldStrain; }
            set { m_strYieldStrain = value; OnPropertyChanged("YieldStrain"); }
        }

        /// <summary>
        /// Only checks for null, so text such as "abc" still counts as valid here. That is why
        /// btnOK_Click also calls CheckValid.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strPadLength != null)
                    && (m_strShearModulus != null)
                    && (m_strYoungsModulus != null)
                    && (m_strVerticalYieldStrength != null)
                    && (m_strYieldStrain != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so it cannot become null between the check
            // and the call if a subscriber detaches in between.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
