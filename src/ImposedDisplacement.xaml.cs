/*
 * Edits three numeric values held by a DormeRexDoc through a WPF dialog bound to an
 * ImposedDisplacementData instance: imposed displacement, imposed height and liquefied layer
 * thickness. The caller must set msbDoc before the window loads. Window_Loaded copies the document
 * values into the bound strings and picks unit labels. OK writes the three text boxes back into
 * the document only if every one converts to a double. The text boxes and bound properties carry
 * modulus and weight names, but they hold the document's displacement, height and thickness.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for ImposedDisplacement.xaml
    /// </summary>
    public partial class ImposedDisplacement : Window
    {
        public BridgeColumnProperties bridgeColumnProperties;
        public ImposedDisplacementData ImposedDisplacementData;
        public double m_dbColumnE;
        public double m_dbColumnG;
        public double m_dbColumnRou;
        public DormeRexDoc msbDoc;

        public ImposedDisplacement()
        {
            InitializeComponent();
            // These defaults are replaced in Window_Loaded by the document's values, so they show
            // only until the window loads.
            ImposedDisplacementData = new ImposedDisplacementData();
            ImposedDisplacementData.YoungsModulus = "4061";
            ImposedDisplacementData.ShearModulus = "1668";
            ImposedDisplacementData.UnitWeight = "150";

            this.DataContext = ImposedDisplacementData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks must pass before UItoData runs, because UItoData converts the same text
            // without catching exceptions. On failure DialogResult stays unset, so the dialog
            // remains open for correction.
            if (ImposedDisplacementData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            UItoData();
            DialogResult = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtYoungsModulus.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(this.txtShearModulus.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToDouble(this.txtUnitWeight.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }
        private void UItoData()
        {
            // The first box maps to displacement, the second to height and the third to layer
            // thickness. Window_Loaded reads the same fields in the same order, so a value
            // round-trips to the box it came from.
            msbDoc.m_dbImposedDisplacement = Convert.ToDouble(this.txtYoungsModulus.Text);
            msbDoc.m_dbImposedHeight = Convert.ToDouble(this.txtShearModulus.Text);
            msbDoc.m_dbLiquefiedLayerThickness = Convert.ToDouble(this.txtUnitWeight.Text);
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ImposedDisplacementData.YoungsModulus = msbDoc.m_dbImposedDisplacement.ToString();
            this.ImposedDisplacementData.ShearModulus = msbDoc.m_dbImposedHeight.ToString();
            this.ImposedDisplacementData.UnitWeight = msbDoc.m_dbLiquefiedLayerThickness.ToString();

            string strUnit = "";
            string strUnitSSI = "";
            // Unit system 0 labels all three boxes [m]. Any other value labels the first box [in]
            // and the other two [ft].
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "[m]";
                strUnitSSI = "[m]";
            }
            else
            {
                strUnit = "[in]";
                strUnitSSI = "[ft]";
            }
            lblYoungModulusUnit.Content = strUnit;
            lblShearModulusUnit.Content = strUnitSSI;
            lblUnitWeightUnit.Content = strUnitSSI;
        }
    }

    public class ImposedDisplacementData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strShearModulus;
        private string m_strUnitWeight;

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

        /// <summary>
        /// True while all three backing strings are non-null. btnOK_Click checks it alongside
        /// CheckValid.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strYoungsModulus != null) && (m_strShearModulus != null) && (m_strUnitWeight != null)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed after the null check cannot
            // cause a call on null.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
