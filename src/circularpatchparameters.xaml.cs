/*
 * A WPF dialog that edits six integer subdivision counts, circumferential and radial for the core
 * inner layer, core outer layer and cover, stored directly on DormeRexDoc. The caller must set
 * msbDoc before the window loads. Window_Loaded then copies the document's integers, as strings,
 * into the CircularPatchParameterData bound as DataContext, replacing the constructor's "1"
 * defaults. OK requires all six texts to parse as Int32, writes them back, marks the document
 * modified and sets DialogResult to true. Cancel leaves the document untouched, and OK is disabled
 * while the model is locked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for circularpatchparameters.xaml
    /// </summary>
    public partial class CircularPatchParameters : Window
    {
        public BridgeAdvancedOptions bridgeAdvancedOptions;
        public CircularPatchParameterData circularPatchParameterData;
        /// <summary>
        /// Dereferenced in Window_Loaded and btnOK_Click, so it must be assigned before the window
        /// is shown.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        private bool m_blLoaded = false;

        public CircularPatchParameters()
        {
            InitializeComponent();
            // Every count starts as "1"; these values are visible only until Window_Loaded
            // overwrites them from the document.
            circularPatchParameterData = new CircularPatchParameterData();
            circularPatchParameterData.NumSubdivCirc_CoreInnerLayer = "1";
            circularPatchParameterData.NnumSubdivRad_CoreInnerLayer = "1";
            circularPatchParameterData.NumSubdivCirc_CoreOuterLayer = "1";
            circularPatchParameterData.NnumSubdivRad_CoreOuterLayer = "1";
            circularPatchParameterData.NumSubdivCirc_Cover = "1";
            circularPatchParameterData.NnumSubdivRad_Cover = "1";

            this.DataContext = circularPatchParameterData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // The fields named NnumSubdivRad_* hold the radial counts and are paired one-to-one
            // with the same-named document members.
            circularPatchParameterData.NumSubdivCirc_CoreInnerLayer = msbDoc.m_intNumSubdivCirc_CoreInnerLayer.ToString();
            circularPatchParameterData.NnumSubdivRad_CoreInnerLayer = msbDoc.m_intNnumSubdivRad_CoreInnerLayer.ToString();
            circularPatchParameterData.NumSubdivCirc_CoreOuterLayer = msbDoc.m_intNumSubdivCirc_CoreOuterLayer.ToString();
            circularPatchParameterData.NnumSubdivRad_CoreOuterLayer = msbDoc.m_intNnumSubdivRad_CoreOuterLayer.ToString();
            circularPatchParameterData.NumSubdivCirc_Cover = msbDoc.m_intNumSubdivCirc_Cover.ToString();
            circularPatchParameterData.NnumSubdivRad_Cover = msbDoc.m_intNnumSubdivRad_Cover.ToString();

            m_blLoaded = true;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid catches null strings and CheckValid catches unparsable text; both must pass
            // before any document field is changed, so a failed check leaves the document exactly
            // as it was.
            if (circularPatchParameterData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }    


            // CheckValid accepts any Int32, so 0 or a negative count such as "-3" is stored as
            // typed.
            msbDoc.m_intNumSubdivCirc_CoreInnerLayer = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_CoreInnerLayer);
            msbDoc.m_intNnumSubdivRad_CoreInnerLayer = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_CoreInnerLayer);
            msbDoc.m_intNumSubdivCirc_CoreOuterLayer = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_CoreOuterLayer);
            msbDoc.m_intNnumSubdivRad_CoreOuterLayer = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_CoreOuterLayer);
            msbDoc.m_intNumSubdivCirc_Cover = Convert.ToInt32(circularPatchParameterData.NumSubdivCirc_Cover);
            msbDoc.m_intNnumSubdivRad_Cover = Convert.ToInt32(circularPatchParameterData.NnumSubdivRad_Cover);
            // The document is flagged as modified even when every value is unchanged.
            msbDoc.m_blIsModified = true;
            // Setting DialogResult only works when the window was opened with ShowDialog; with
            // Show it throws InvalidOperationException.
            DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Tries the six text boxes in order and returns false at the first one that throws. For
        /// example, "1.5" or "" raises FormatException, and "3000000000" raises OverflowException
        /// because it exceeds 2147483647.
        /// </summary>
        private bool CheckValid()
        {
            try
            {
                Convert.ToInt32(this.txtNumSubdivCirc_CoreInnerLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToInt32(this.txtNnumSubdivRad_CoreInnerLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(this.txtNumSubdivCirc_CoreOuterLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToInt32(this.txtNnumSubdivRad_CoreOuterLayer.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            try
            {
                Convert.ToInt32(this.txtNumSubdivCirc_Cover.Text);
            }
            catch (Exception ex)
            {
                return false;
            }


            try
            {
                Convert.ToInt32(this.txtNnumSubdivRad_Cover.Text);
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes without setting DialogResult, so ShowDialog returns false and no document field
        /// is touched.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Binding model that holds the six counts as strings, raising PropertyChanged on every set so
    /// the bound text boxes refresh when Window_Loaded fills them.
    /// </summary>
    public class CircularPatchParameterData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strNumSubdivCirc_CoreInnerLayer;
        private string m_strNnumSubdivRad_CoreInnerLayer;
        private string m_strNumSubdivCirc_CoreOuterLayer;
        private string m_strNnumSubdivRad_CoreOuterLayer;
        private string m_strNumSubdivCirc_Cover;
        private string m_strNnumSubdivRad_Cover;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string NumSubdivCirc_CoreInnerLayer
        {
            get { return m_strNumSubdivCirc_CoreInnerLayer; }
            set { m_strNumSubdivCirc_CoreInnerLayer = value; OnPropertyChanged("NumSubdivCirc_CoreInnerLayer"); }
        }

        public string NnumSubdivRad_CoreInnerLayer
        {
            get { return m_strNnumSubdivRad_CoreInnerLayer; }
            set { m_strNnumSubdivRad_CoreInnerLayer = value; OnPropertyChanged("NnumSubdivRad_CoreInnerLayer"); }
        }

        public string NumSubdivCirc_CoreOuterLayer
        {
            get { return m_strNumSubdivCirc_CoreOuterLayer; }
            set { m_strNumSubdivCirc_CoreOuterLayer = value; OnPropertyChanged("NumSubdivCirc_CoreOuterLayer"); }
        }

        public string NnumSubdivRad_CoreOuterLayer
        {
            get { return m_strNnumSubdivRad_CoreOuterLayer; }
            set { m_strNnumSubdivRad_CoreOuterLayer = value; OnPropertyChanged("NnumSubdivRad_CoreOuterLayer"); }
        }

        public string NumSubdivCirc_Cover
        {
            get { return m_strNumSubdivCirc_Cover; }
            set { m_strNumSubdivCirc_Cover = value; OnPropertyChanged("NumSubdivCirc_Cover"); }
        }

        public string NnumSubdivRad_Cover
        {
            get { return m_strNnumSubdivRad_Cover; }
            set { m_strNnumSubdivRad_Cover = value; OnPropertyChanged("NnumSubdivRad_Cover"); }
        }

        /// <summary>
        /// True only when all six strings are non-null; it does not check that they are numbers.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strNumSubdivCirc_CoreInnerLayer != null)
                    && (m_strNnumSubdivRad_CoreInnerLayer != null)
                    && (m_strNumSubdivCirc_CoreOuterLayer != null)
                    && (m_strNnumSubdivRad_CoreOuterLayer != null)
                    && (m_strNumSubdivCirc_Cover != null)
                    && (m_strNnumSubdivRad_Cover != null);
            }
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
