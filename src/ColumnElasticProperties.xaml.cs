/*
 * Edits a column's Young's modulus, shear modulus and unit weight, held in a
 * BridgeColumnProperties object that the caller assigns along with msbDoc before showing the
 * window. The values travel as strings through a ColumnElasticPropertiesData object bound as the
 * DataContext. Window_Loaded copies the stored doubles into that object and sets the unit labels
 * from msbDoc.m_intUnit. OK runs two checks, then parses the text boxes and writes the doubles
 * back. Cancel closes without writing anything.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// ColumnElasticProperties.xaml 的交互逻辑
    /// </summary>
    public partial class ColumnElasticProperties : System.Windows.Window
    {
        public BridgeColumnProperties bridgeColumnProperties;
        public ColumnElasticPropertiesData columnElasticPropertiesData;
        public double m_dbColumnE;
        public double m_dbColumnG;
        public double m_dbColumnRou;
        public DormeRexDoc msbDoc;

        public ColumnElasticProperties()
        {
            InitializeComponent();

            // These starting strings are shown only until Window_Loaded replaces them with the
            // stored values.
            columnElasticPropertiesData = new ColumnElasticPropertiesData();
            columnElasticPropertiesData.YoungsModulus = "4061";
            columnElasticPropertiesData.ShearModulus = "1668";
            columnElasticPropertiesData.UnitWeight = "150";

            this.DataContext = columnElasticPropertiesData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid only rejects null strings, and CheckValid is skipped if Valid fails.
            // CheckValid then rejects text that does not parse, such as an empty box or "abc".
            if (!columnElasticPropertiesData.Valid || !CheckValid() )
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // Runs only after both checks pass, so the conversions in UItoData cannot throw on
                // bad text.
                UItoData();

                this.Close();
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            try
            {
                double u = Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                double u = Convert.ToDouble(txtShearModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                double u = Convert.ToDouble(txtUnitWeight.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void UItoData()
        {
            // Reads the text boxes directly rather than the bound data object, so the parsed text
            // is the same text CheckValid accepted.
            bridgeColumnProperties.m_dbColumnE = Convert.ToDouble(txtYoungsModulus.Text);
            bridgeColumnProperties.m_dbColumnG = Convert.ToDouble(txtShearModulus.Text);
            bridgeColumnProperties.m_dbColumnRou = Convert.ToDouble(txtUnitWeight.Text);
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            columnElasticPropertiesData.YoungsModulus = bridgeColumnProperties.m_dbColumnE.ToString();
            columnElasticPropertiesData.ShearModulus = bridgeColumnProperties.m_dbColumnG.ToString();
            columnElasticPropertiesData.UnitWeight = bridgeColumnProperties.m_dbColumnRou.ToString();

            string strKNPM3 = "";
            string strMPa = "";

            // Unit code 0 selects the metric labels, and any other value selects the imperial
            // ones. Only the labels change; the numbers are shown as stored, without conversion.
            if (msbDoc.m_intUnit == 0)
            {
                strKNPM3 = "[kN/m3]";
                strMPa = "[kPa]"; 
            }
            else
            {
                strKNPM3 = "[pcf]";
                strMPa = "[ksi]";
            }

            lblUnitWeightUnit.Content = strKNPM3;
            lblYoungModulusUnit.Content = strMPa;
            lblShearModulusUnit.Content = strMPa;
        }
    }

    /// <summary>
    /// Bindable holder for the three values as text. Each setter raises PropertyChanged so the
    /// bound text boxes refresh when Window_Loaded assigns the stored values.
    /// </summary>
    public class ColumnElasticPropertiesData : INotifyPropertyChanged
    {
        private string m_strE;
        private string m_strG;
        private string m_strRou;

        public event PropertyChangedEventHandler PropertyChanged;

        public ColumnElasticPropertiesData()
        {

        }

        public string YoungsModulus
        {
            get { return m_strE; }
            set { m_strE = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string ShearModulus
        {
            get { return m_strG; }
            set { m_strG = value; OnPropertyChanged("ShearModulus"); }
        }

        public string UnitWeight
        {
            get { return m_strRou; }
            set { m_strRou = value; OnPropertyChanged("UnitWeight"); }
        }

        /// <summary>
        /// True when all three strings are non-null; it does not check that they are numeric.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strE != null) && (m_strG != null) && (m_strRou != null)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the event to a local means the null check and the call use the same
            // delegate, even if a handler is removed in between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
