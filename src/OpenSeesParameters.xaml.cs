/*
 * Provides a modal dialog for editing the OpenSees analysis settings: the solver system, the
 * algorithm, gamma, tolerance, the automatic switch flag and three loading-step counts.
 * Window_Loaded fills the system list from msbDoc and copies the current values into an
 * OpenSeesParameterData object that the controls bind to. The values come from
 * bridgeAdvancedOptions when that field is set, and from msbDoc otherwise. btnOK_Click validates
 * the input and writes it back to the same source, so msbDoc, and bridgeAdvancedOptions if used,
 * must be assigned before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for OpenSeesParameters.xaml
    /// </summary>
    public partial class OpenSeesParameters : Window
    {
        /// <summary>
        /// Must be set before the window loads, because Window_Loaded reads it unconditionally, and
        /// OK always marks it modified even when bridgeAdvancedOptions is the edited target.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        public OpenSeesParameterData openseesParameterData;

        /// <summary>
        /// When non-null, this object is both the source and the destination of the values, and
        /// msbDoc only supplies the system list and the lock state.
        /// </summary>
        public BridgeAdvancedOptions bridgeAdvancedOptions;
        public string m_strOpenSees_System;
        public int m_intOpenSees_algorithm;
        public double m_dbOpenSees_gamma;
        public double m_dbOpenSees_tol;
        public bool m_blAutomaticSwitchTimeIntegration;
        public int m_intNumLoadingStepsForGravity;
        public int m_intNumLoadingStepsForLongESA;
        public int m_intNumLoadingStepsForTranESA;
        public OpenSeesParameters()
        {
            // The defaults below only last until Window_Loaded overwrites every one of them.
            // SystemOS has no default and stays null until load.
            InitializeComponent();

            openseesParameterData = new OpenSeesParameterData();
            openseesParameterData.Gamma = "0.5";
            openseesParameterData.Tolerance = "1e-6";
            openseesParameterData.AutomaticSwitchTimeIntegration = false;
            openseesParameterData.NumLoadingStepsForGravity = "100";
            openseesParameterData.NumLoadingStepsForLongESA = "100";
            openseesParameterData.NumLoadingStepsForTranESA = "100";

            // Setting the DataContext lets the XAML bindings read these properties, and each
            // setter's change notification keeps the controls current.
            this.DataContext = openseesParameterData;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Both checks are needed: Valid only rejects null strings, while CheckValid actually
            // parses the text boxes. For example, an empty gamma box passes Valid but fails
            // CheckValid.
            if (!openseesParameterData.Valid || !(CheckValid()))
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // opened straight from the main window it edits msbDoc
            if (bridgeAdvancedOptions == null)
            {
                // The algorithm is stored by its index in the combo box, so the order of items in
                // cboAlgorithm must match what the consumer of this index expects.
                msbDoc.m_strOpenSees_System = cboSystem.SelectedItem.ToString();
                msbDoc.m_intOpenSees_algorithm = cboAlgorithm.SelectedIndex;
                msbDoc.m_dbOpenSees_gamma = Convert.ToDouble(txtGamma.Text);
                msbDoc.m_dbOpenSees_tol = Convert.ToDouble(txtTolerance.Text);
                msbDoc.m_blAutomaticSwitchTimeIntegration = this.openseesParameterData.AutomaticSwitchTimeIntegration;
                msbDoc.m_intNumLoadingStepsForGravity = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForGravity);
                msbDoc.m_intNumLoadingStepsForLongESA = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForLongESA);
                msbDoc.m_intNumLoadingStepsForTranESA = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForTranESA);
            }
            else
            {
                this.bridgeAdvancedOptions.m_strOpenSees_System = cboSystem.SelectedItem.ToString();
                this.bridgeAdvancedOptions.m_intOpenSees_algorithm = cboAlgorithm.SelectedIndex;
                this.bridgeAdvancedOptions.m_dbOpenSees_gamma = Convert.ToDouble(txtGamma.Text);
                this.bridgeAdvancedOptions.m_dbOpenSees_tol = Convert.ToDouble(txtTolerance.Text);
                this.bridgeAdvancedOptions.m_blAutomaticSwitchTimeIntegration = this.openseesParameterData.AutomaticSwitchTimeIntegration;
                this.bridgeAdvancedOptions.m_intNumLoadingStepsForGravity = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForGravity);
                this.bridgeAdvancedOptions.m_intNumLoadingStepsForLongESA = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForLongESA);
                this.bridgeAdvancedOptions.m_intNumLoadingStepsForTranESA = Convert.ToInt32(this.openseesParameterData.NumLoadingStepsForTranESA);
            }

            // Flagged in both branches, so the document counts as changed even when only
            // bridgeAdvancedOptions received the values.
            msbDoc.m_blIsModified = true;

            // Tells the code that called ShowDialog that OK was accepted. Cancel leaves
            // DialogResult unset, so the caller sees false.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Each field is parsed in its own try block, and the first failure returns false.
        /// Non-numeric or empty text throws FormatException. An integer box holding "1.5" also
        /// fails, as does "3000000000", which throws OverflowException for Int32.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtGamma.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtTolerance.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(this.txtNumLoadingStepsForGravity.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(this.txtNumLoadingStepsForLongESA.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(this.txtNumLoadingStepsForTranESA.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes without copying anything back, so msbDoc and bridgeAdvancedOptions keep their
        /// values.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but its values can't be saved, since OK is the
            // only path that writes them back.
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Clearing first keeps the list from doubling if the loaded handler runs again.
            this.cboSystem.Items.Clear();

            for (int i = 0; i < msbDoc.m_lstOpenSeesSystem.Count; i++)
            {
                this.cboSystem.Items.Add(msbDoc.m_lstOpenSeesSystem[i]);
            }

            if (bridgeAdvancedOptions == null)
            {
                // Gamma and tolerance go into the bound data as strings, so the text boxes can
                // later hold unparsed input. The algorithm, in contrast, is set directly on the
                // combo box by index.
                this.openseesParameterData.SystemOS = msbDoc.m_strOpenSees_System;
                this.cboAlgorithm.SelectedIndex = msbDoc.m_intOpenSees_algorithm;
                this.openseesParameterData.Gamma = msbDoc.m_dbOpenSees_gamma.ToString();
                this.openseesParameterData.Tolerance = msbDoc.m_dbOpenSees_tol.ToString();
                this.openseesParameterData.AutomaticSwitchTimeIntegration = msbDoc.m_blAutomaticSwitchTimeIntegration;
                this.openseesParameterData.NumLoadingStepsForGravity = msbDoc.m_intNumLoadingStepsForGravity.ToString();
                this.openseesParameterData.NumLoadingStepsForLongESA = msbDoc.m_intNumLoadingStepsForLongESA.ToString();
                this.openseesParameterData.NumLoadingStepsForTranESA = msbDoc.m_intNumLoadingStepsForTranESA.ToString();
            }
            else
            {
                this.openseesParameterData.SystemOS = bridgeAdvancedOptions.m_strOpenSees_System;
                this.cboAlgorithm.SelectedIndex = bridgeAdvancedOptions.m_intOpenSees_algorithm;
                this.openseesParameterData.Gamma = bridgeAdvancedOptions.m_dbOpenSees_gamma.ToString();
                this.openseesParameterData.Tolerance = bridgeAdvancedOptions.m_dbOpenSees_tol.ToString();
                this.openseesParameterData.AutomaticSwitchTimeIntegration = bridgeAdvancedOptions.m_blAutomaticSwitchTimeIntegration;
                this.openseesParameterData.NumLoadingStepsForGravity = bridgeAdvancedOptions.m_intNumLoadingStepsForGravity.ToString();
                this.openseesParameterData.NumLoadingStepsForLongESA = bridgeAdvancedOptions.m_intNumLoadingStepsForLongESA.ToString();
                this.openseesParameterData.NumLoadingStepsForTranESA = bridgeAdvancedOptions.m_intNumLoadingStepsForTranESA.ToString();
            }

            // Only changes the appearance of the beta box. No value is read from it or written to
            // it in this class.
            this.txtBeta.Background = System.Windows.Media.Brushes.LightGray;
        }
    }

    /// <summary>
    /// Holds the dialog's editable values as strings rather than numbers, so a text box bound to
    /// them can contain text that doesn't parse yet; conversion happens only when OK is pressed.
    /// Each setter stores the value and then raises PropertyChanged with the property's name.
    /// </summary>
    public class OpenSeesParameterData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strSystemOS;
        private string m_strGamma;
        private string m_strTolerance;
        private bool m_blAutomaticSwitchTimeIntegration;
        private string m_strNumLoadingStepsForGravity;
        private string m_strNumLoadingStepsForLongESA;
        private string m_strNumLoadingStepsForTranESA;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string SystemOS
        {
            get { return m_strSystemOS; }
            set { m_strSystemOS = value; OnPropertyChanged("SystemOS"); }
        }

        public string Gamma
        {
            get { return m_strGamma; }
            set { m_strGamma = value; OnPropertyChanged("Gamma"); }
        }

        public string Tolerance
        {
            get { return m_strTolerance; }
            set { m_strTolerance = value; OnPropertyChanged("Tolerance"); }
        }

        public bool AutomaticSwitchTimeIntegration
        {
            get { return m_blAutomaticSwitchTimeIntegration; }
            set { m_blAutomaticSwitchTimeIntegration = value; OnPropertyChanged("AutomaticSwitchTimeIntegration"); }
        }

        public string NumLoadingStepsForGravity
        {
            get { return m_strNumLoadingStepsForGravity; }
            set { m_strNumLoadingStepsForGravity = value; OnPropertyChanged("NumLoadingStepsForGravity"); }
        }

        public string NumLoadingStepsForLongESA
        {
            get { return m_strNumLoadingStepsForLongESA; }
            set { m_strNumLoadingStepsForLongESA = value; OnPropertyChanged("NumLoadingStepsForLongESA"); }
        }

        public string NumLoadingStepsForTranESA
        {
            get { return m_strNumLoadingStepsForTranESA; }
            set { m_strNumLoadingStepsForTranESA = value; OnPropertyChanged("NumLoadingStepsForTranESA"); }
        }

        /// <summary>
        /// True when every text value except SystemOS is non-null. It does no parsing, so text such
        /// as "abc" still counts as valid here.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strGamma != null)
                    && (m_strTolerance != null)
                    && (m_strNumLoadingStepsForGravity != null)
                    && (m_strNumLoadingStepsForLongESA != null)
                    && (m_strNumLoadingStepsForTranESA != null);
            }
        }

        /// <summary>
        /// Copies the event to a local variable first, so a handler removed between the null check
        /// and the call can't cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
