/*
 * Dialog for viewing and editing five reinforcing-steel parameters of a column fiber section. The
 * caller must set columnFiberSection, msbDoc and m_intMaterialType before the window loads,
 * because Window_Loaded reads all three. On load, m_intMaterialType picks the values to show: 0
 * reads the main steel fields and 1 reads the jacket steel fields. Those values are copied into
 * the window's fields and then into the bound ReinforcingSteelPropertiesData as strings. OK parses
 * the five text boxes and writes them back to the same set before closing.
 */
using System;
using System.Windows;

namespace DormeRex
{
    public partial class ReinforcingSteelProperties : Window
    {
        /// <summary>
        /// The section whose steel values are read on load and written on OK; it must be set before
        /// the window loads.
        /// </summary>
        public ColumnFiberSection columnFiberSection;
        /// <summary>
        /// These window fields hold a copy of the selected set's values between reading the section
        /// and turning them into strings for binding.
        /// </summary>
        public double m_dbReinforcingSteelStrainAtInitStrainHardening;
        public double m_dbReinforcingSteelStrainAtPeakStress;
        public double m_dbReinforcingSteelUltimateStress;
        public double m_dbReinforcingSteelYoungModulus;
        public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
        public int m_intSteelMaterialType;
        /// <summary>
        /// Supplies the lock flag that enables or disables OK and the unit code that picks the
        /// stress label.
        /// </summary>
        public DormeRexDoc msbDoc;
        public ReinforcingSteelPropertiesData reinforcingSteelPropertiesData;
        /// <summary>
        /// 0 selects the main reinforcing steel fields and 1 the jacket fields. With any other
        /// value, OK writes nothing and the window fields keep their default of zero.
        /// </summary>
        public int m_intMaterialType; 

        public ReinforcingSteelProperties()
        {
            InitializeComponent();

            // Starting strings so the bindings have non-null values before loading. Window_Loaded
            // always replaces all five.
            reinforcingSteelPropertiesData = new ReinforcingSteelPropertiesData();

            reinforcingSteelPropertiesData.YoungsModulus = "29000000";
            reinforcingSteelPropertiesData.UltimateStress = "76900";
            reinforcingSteelPropertiesData.InitialHardeningE = "1200000";
            reinforcingSteelPropertiesData.InitialHardeningStrain = "0.005";
            reinforcingSteelPropertiesData.PeakStrain = "0.135";

            // The text boxes bind to this object, so setting its properties later raises
            // PropertyChanged and refreshes them.
            this.DataContext = reinforcingSteelPropertiesData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Two checks run here. Valid only rejects null backing strings, while CheckValid
            // parses the actual text box contents. For example, an empty or non-numeric box fails
            // CheckValid even when Valid is true.
            if (!reinforcingSteelPropertiesData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Writes go to the same set that Window_Loaded read from, so editing a jacket never
            // overwrites the main steel values.
            if (m_intMaterialType == 0)
            {
                columnFiberSection.m_dbReinforcingSteelYoungModulus = Convert.ToDouble(txtYoungsModulus.Text);
                columnFiberSection.m_dbReinforcingSteelUltimateStress = Convert.ToDouble(txtUltimateStress.Text);
                columnFiberSection.m_dbReinforcingSteelYoungModulusAtInitStrainHardening =
                    Convert.ToDouble(txtInitialHardeningE.Text);
                columnFiberSection.m_dbReinforcingSteelStrainAtInitStrainHardening =
                    Convert.ToDouble(txtInitialHardeningStrain.Text);
                columnFiberSection.m_dbReinforcingSteelStrainAtPeakStress = Convert.ToDouble(txtPeakStrain.Text);
            }
            else if (m_intMaterialType == 1)
            {
                columnFiberSection.m_dbJacketReinforcingSteelYoungModulus = Convert.ToDouble(txtYoungsModulus.Text);
                columnFiberSection.m_dbJacketReinforcingSteelUltimateStress = Convert.ToDouble(txtUltimateStress.Text);
                columnFiberSection.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening =
                    Convert.ToDouble(txtInitialHardeningE.Text);
                columnFiberSection.m_dbJacketReinforcingSteelStrainAtInitStrainHardening =
                    Convert.ToDouble(txtInitialHardeningStrain.Text);
                columnFiberSection.m_dbJacketReinforcingSteelStrainAtPeakStress = Convert.ToDouble(txtPeakStrain.Text);
            }

            // The window also closes when m_intMaterialType is neither 0 nor 1, in which case
            // nothing is saved.
            Close();
        }

        /// <summary>
        /// Closing without writing leaves the section unchanged; edits exist only in the bound data
        /// object.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Each box is parsed in turn, and the method returns false at the first one that throws.
        /// No parsed value is kept, so btnOK_Click parses the text again when it stores the values.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtYoungsModulus.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtUltimateStress.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtInitialHardeningE.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtInitialHardeningStrain.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtPeakStrain.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs after the caller has assigned its fields, which is why the copying happens here
        /// rather than in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model still shows its values, but OK is disabled, so the only way out is
            // Cancel or closing the window.
            btnOK.IsEnabled = (!msbDoc.m_blModelLocked);

            if (m_intMaterialType == 0)
            {
                // The steel type is copied alongside the numbers but is neither shown nor written
                // back by this window.
                m_intSteelMaterialType = columnFiberSection.m_intSteelMaterialType;
                m_dbReinforcingSteelYoungModulus = columnFiberSection.m_dbReinforcingSteelYoungModulus;
                m_dbReinforcingSteelUltimateStress = columnFiberSection.m_dbReinforcingSteelUltimateStress;
                m_dbReinforcingSteelYoungModulusAtInitStrainHardening =
                    columnFiberSection.m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
                m_dbReinforcingSteelStrainAtInitStrainHardening =
                    columnFiberSection.m_dbReinforcingSteelStrainAtInitStrainHardening;
                m_dbReinforcingSteelStrainAtPeakStress = columnFiberSection.m_dbReinforcingSteelStrainAtPeakStress;
            }
            else if (m_intMaterialType == 1)
            {
                m_intSteelMaterialType = columnFiberSection.m_intJacketSteelMaterialType;
                m_dbReinforcingSteelYoungModulus = columnFiberSection.m_dbJacketReinforcingSteelYoungModulus;
                m_dbReinforcingSteelUltimateStress = columnFiberSection.m_dbJacketReinforcingSteelUltimateStress;
                m_dbReinforcingSteelYoungModulusAtInitStrainHardening =
                    columnFiberSection.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
                m_dbReinforcingSteelStrainAtInitStrainHardening =
                    columnFiberSection.m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
                m_dbReinforcingSteelStrainAtPeakStress =
                    columnFiberSection.m_dbJacketReinforcingSteelStrainAtPeakStress;
            }

            // These assignments run whatever m_intMaterialType is. With a type other than 0 or 1,
            // every box shows the ToString of zero.
            reinforcingSteelPropertiesData.YoungsModulus = m_dbReinforcingSteelYoungModulus.ToString();
            reinforcingSteelPropertiesData.UltimateStress = m_dbReinforcingSteelUltimateStress.ToString();
            reinforcingSteelPropertiesData.InitialHardeningE =
                m_dbReinforcingSteelYoungModulusAtInitStrainHardening.ToString();
            reinforcingSteelPropertiesData.InitialHardeningStrain = m_dbReinforcingSteelStrainAtInitStrainHardening.ToString();
            reinforcingSteelPropertiesData.PeakStrain = m_dbReinforcingSteelStrainAtPeakStress.ToString();

            string unit = "";
            // Unit code 0 gives kPa and every other code gives psi. Only the three stress-like
            // quantities get a label; the two strain fields are left without one.
            if (msbDoc.m_intUnit == 0)
            {
                unit = "[kPa]";
            }
            else
            {
                unit = "[psi]";
            }

            lblYoungsModulusUnit.Content = unit;
            lblUltimateStressUnit.Content = unit;
            lblInitialHardeningEUnit.Content = unit;
        }
    }

    /// <summary>
    /// Binding source for the dialog. It holds each value as the text the user typed and raises
    /// PropertyChanged on every set, so assignments from code show up in the text boxes.
    /// </summary>
    public class ReinforcingSteelPropertiesData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYoungsModulus;
        private string m_strUltimateStress;
        private string m_strInitialHardeningE;
        private string m_strInitialHardeningStrain;
        private string m_strPeakStrain;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string YoungsModulus
        {
            get { return m_strYoungsModulus; }
            set { m_strYoungsModulus = value; OnPropertyChanged("YoungsModulus"); }
        }

        public string UltimateStress
        {
            get { return m_strUltimateStress; }
            set { m_strUltimateStress = value; OnPropertyChanged("UltimateStress"); }
        }

        public string InitialHardeningE
        {
            get { return m_strInitialHardeningE; }
            set { m_strInitialHardeningE = value; OnPropertyChanged("InitialHardeningE"); }
        }

        public string InitialHardeningStrain
        {
            get { return m_strInitialHardeningStrain; }
            set { m_strInitialHardeningStrain = value; OnPropertyChanged("InitialHardeningStrain"); }
        }

        public string PeakStrain
        {
            get { return m_strPeakStrain; }
            set { m_strPeakStrain = value; OnPropertyChanged("PeakStrain"); }
        }

        /// <summary>
        /// True when no backing string is null. It does not check that the text parses as a number;
        /// CheckValid in the window does that.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strYoungsModulus != null)
                    && (m_strUltimateStress != null)
                    && (m_strInitialHardeningE != null)
                    && (m_strInitialHardeningStrain != null)
                    && (m_strPeakStrain != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so the null check and the call use the same
            // delegate even if a subscriber detaches in between.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
