/*
 * A WPF dialog that edits the Y and Z imposed-displacement direction flags and scale factors
 * stored on a SoilSpringTimeHistoryInputLayout. The caller must set msbDoc and
 * soilSpringTimeHistoryInputLayout before the window loads. Window_Loaded copies the layout's
 * flags into the checkboxes and its factors, as text, into the ImposedDispDirectionsData bound as
 * DataContext. OK parses both factors as doubles and writes flags and factors back to the layout,
 * while Cancel closes without writing anything; OK is disabled while the document's model is
 * locked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for ImposedDispDirections.xaml
    /// </summary>
    public partial class ImposedDispDirections : Window
    {
        /// <summary>
        /// Binding source for the two factor text boxes; the constructor's "1" and "0" are only
        /// shown until Window_Loaded replaces them with the layout's values.
        /// </summary>
        public ImposedDispDirectionsData imposedDispDirectionsData;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;

        public SoilSpringTimeHistoryInputLayout soilSpringTimeHistoryInputLayout;

        /// <summary>
        /// Copies of the layout values taken at load time; btnOK_Click writes back from the
        /// controls and the bound data, not from these fields.
        /// </summary>
        public bool m_blSoilSpringTimeHistoryInputDirectionY;
        public bool m_blSoilSpringTimeHistoryInputDirectionZ;
        public double m_dbSoilSpringTimeHistoryInputFactorY;
        public double m_dbSoilSpringTimeHistoryInputFactorZ;

        private bool m_blLoaded = false;

        public ImposedDispDirections()
        {
            InitializeComponent();
            imposedDispDirectionsData = new ImposedDispDirectionsData();
            imposedDispDirectionsData.ScaleFactorY = "1";
            imposedDispDirectionsData.ScaleFactorZ = "0";
            this.DataContext = imposedDispDirectionsData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With the model locked the dialog can still be opened and viewed, but only Cancel can
            // close it.
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            this.m_blSoilSpringTimeHistoryInputDirectionY = soilSpringTimeHistoryInputLayout.m_blSoilSpringTimeHistoryInputDirectionY;
            this.m_blSoilSpringTimeHistoryInputDirectionZ = soilSpringTimeHistoryInputLayout.m_blSoilSpringTimeHistoryInputDirectionZ;
            this.chkUY.IsChecked = m_blSoilSpringTimeHistoryInputDirectionY;
            this.chkUZ.IsChecked = m_blSoilSpringTimeHistoryInputDirectionZ;

            this.m_dbSoilSpringTimeHistoryInputFactorY = soilSpringTimeHistoryInputLayout.m_dbSoilSpringTimeHistoryInputFactorY;
            this.m_dbSoilSpringTimeHistoryInputFactorZ = soilSpringTimeHistoryInputLayout.m_dbSoilSpringTimeHistoryInputFactorZ;

            this.imposedDispDirectionsData.ScaleFactorY = m_dbSoilSpringTimeHistoryInputFactorY.ToString();
            this.imposedDispDirectionsData.ScaleFactorZ = m_dbSoilSpringTimeHistoryInputFactorZ.ToString();

            // The cast from bool? assumes the checkboxes are not three-state; a null IsChecked
            // would throw here.
            this.pnlScaleFactorY.IsEnabled = (bool)this.chkUY.IsChecked;
            this.pnlScaleFactorZ.IsEnabled = (bool)this.chkUZ.IsChecked;

            // Inches is the default label; only m_intUnit == 0 switches both labels to metres, and
            // any other unit value keeps "[in]".
            this.lblScaleFactorYUnit.Content = "[in]";
            this.lblScaleFactorZUnit.Content = "[in]";
            if (msbDoc.m_intUnit == 0)
            {
                this.lblScaleFactorYUnit.Content = "[m]";
                this.lblScaleFactorZUnit.Content = "[m]";
            }            

            m_blLoaded = true;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid only rejects null strings, so text such as "abc" passes it; CheckValid is what
            // rejects text that does not parse as a double.
            if (imposedDispDirectionsData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Both factors are written even when their direction is unchecked, because a disabled
            // panel still keeps its value.
            soilSpringTimeHistoryInputLayout.m_blSoilSpringTimeHistoryInputDirectionY = (bool)chkUY.IsChecked;
            soilSpringTimeHistoryInputLayout.m_blSoilSpringTimeHistoryInputDirectionZ = (bool)chkUZ.IsChecked;
            soilSpringTimeHistoryInputLayout.m_dbSoilSpringTimeHistoryInputFactorY = Convert.ToDouble(imposedDispDirectionsData.ScaleFactorY);
            soilSpringTimeHistoryInputLayout.m_dbSoilSpringTimeHistoryInputFactorZ = Convert.ToDouble(imposedDispDirectionsData.ScaleFactorZ);

            // DialogResult is never set, so a ShowDialog caller gets false whether OK or Cancel
            // closed the window.
            this.Close();
        }

        /// <summary>
        /// Keeps the Y factor panel enabled only while its checkbox is ticked, matching the state
        /// set in Window_Loaded.
        /// </summary>
        private void chkUY_Click(object sender, RoutedEventArgs e)
        {
            this.pnlScaleFactorY.IsEnabled = (bool)this.chkUY.IsChecked;
        }

        private void chkUZ_Click(object sender, RoutedEventArgs e)
        {
            this.pnlScaleFactorZ.IsEnabled = (bool)chkUZ.IsChecked;
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(this.txtScaleFactorY.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(this.txtScaleFactorZ.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Keeps the factors as strings so any typed text reaches the model; parsing and range handling
    /// happen in the window.
    /// </summary>
    public class ImposedDispDirectionsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strScaleFactorY;
        private string m_strScaleFactorZ;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ScaleFactorY
        {
            get { return m_strScaleFactorY; }
            set { m_strScaleFactorY = value; OnPropertyChanged("ScaleFactorY"); }
        }

        public string ScaleFactorZ
        {
            get { return m_strScaleFactorZ; }
            set { m_strScaleFactorZ = value; OnPropertyChanged("ScaleFactorZ"); }
        }

        /// <summary>
        /// Only checks for null, so "" or "x" still count as valid here.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strScaleFactorY != null) && (m_strScaleFactorZ != null)); }
        }

        /// <summary>
        /// Copying the event to a local before the null test avoids calling a handler list that was
        /// emptied between the test and the call.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
