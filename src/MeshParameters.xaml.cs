/*
 * Edits the finite-element mesh settings that are stored on a shared document object. The
 * constructor binds a MeshParameterData view model with default counts, and the Loaded handler
 * then overwrites those counts with the document's current values. Because of this, msbDoc and
 * dormerex must be assigned before the window is shown. OK and Apply both validate the input, then
 * write the three counts and two combo indexes back to the document and mark it modified. OK then
 * closes the dialog with DialogResult true. Apply instead asks the main window to redraw the mesh
 * and, on success, disables itself until a combo selection changes again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
namespace DormeRex
{
    /// <summary>
    /// Interaction logic for MeshParameters.xaml
    /// </summary>
    public partial class MeshParameters : Window
    {
        public MeshParameterData meshParameterData;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Stays false while Window_Loaded sets the combo indexes, so the SelectionChanged events
        /// raised during loading do not enable Apply.
        /// </summary>
        private bool m_blLoaded;

        public MeshParameters()
        {
            InitializeComponent();
            meshParameterData = new MeshParameterData();
            meshParameterData.NumElesPerColumn = "5";
            meshParameterData.NumElesPerSpanDeck = "5";
            meshParameterData.NumElesPerBentcapSegment = "4";
            meshParameterData.EnableApply = false;
            this.DataContext = meshParameterData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model allows viewing only: OK is disabled and Apply ends up Collapsed.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            if (msbDoc.m_blModelLocked)
            {
                btnApply.Visibility = Visibility.Hidden;
                btnApply.Visibility = Visibility.Collapsed;
            }

            // The pile panel stays enabled only when the foundation type is 1.
            if (msbDoc.m_intFoundationType != 1)
            {
                pnlPileShaft.IsEnabled = false;
            }
            meshParameterData.NumElesPerColumn = msbDoc.m_intNumColumnElesAboveGrade.ToString();
            meshParameterData.NumElesPerSpanDeck = msbDoc.m_intNumOfDeckBeamElements.ToString();
            meshParameterData.NumElesPerBentcapSegment = msbDoc.m_intNumberOfElementsBetweenColumns.ToString();
            // Apply starts disabled after loading and waits for a later combo change.
            meshParameterData.EnableApply = false;

            // The stored integers are used directly as item positions, so the combo items must
            // follow the document's numbering.
            cboColumnElementType.SelectedIndex = msbDoc.m_intNonlinearColumnElementType;
            cboPileElementType.SelectedIndex = msbDoc.m_intPileElementType;
            m_blLoaded = true;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // Valid holds the view model's last parse results, while CheckValid re-parses the
            // current text box contents; both checks must pass before anything is written.
            if (!meshParameterData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Text such as "5" becomes 5 and is stored in the document.
            msbDoc.m_intNumColumnElesAboveGrade = Convert.ToInt32(txtColumn.Text);
            msbDoc.m_intNumOfDeckBeamElements = Convert.ToInt32(txtDeck.Text);
            msbDoc.m_intNumberOfElementsBetweenColumns = Convert.ToInt32(txtBentcap.Text);

            msbDoc.m_intNonlinearColumnElementType = cboColumnElementType.SelectedIndex;
            msbDoc.m_intPileElementType = cboPileElementType.SelectedIndex;

            msbDoc.m_blIsModified = true;
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Returns false at the first of the three boxes whose text does not parse as a double; for
        /// example, "abc" in the deck box gives false. It returns true only when all three parse.
        /// </summary>
        private Boolean CheckValid()
        {
            try
            {
                Convert.ToDouble(txtColumn.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtDeck.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                Convert.ToDouble(txtBentcap.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without writing anything back, so the document keeps its values.
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            if (!meshParameterData.Valid || !CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            msbDoc.m_intNumColumnElesAboveGrade = Convert.ToInt32(txtColumn.Text);
            msbDoc.m_intNumOfDeckBeamElements = Convert.ToInt32(txtDeck.Text);
            msbDoc.m_intNumberOfElementsBetweenColumns = Convert.ToInt32(txtBentcap.Text);

            msbDoc.m_intNonlinearColumnElementType = cboColumnElementType.SelectedIndex;
            msbDoc.m_intPileElementType = cboPileElementType.SelectedIndex;

            // Unlike OK, the dialog stays open so the user can keep adjusting values and applying
            // them.
            msbDoc.m_blIsModified = true;

            // If the redraw returns false, EnableApply stays true so Apply can be pressed again.
            if (dormerex.RedrawFEMesh()==false){
                return;
            }
            meshParameterData.EnableApply = false;
        }

        private void cboColumnElementType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded)
            {
                // Changes that happen after loading come from the user and make Apply available.
                meshParameterData.EnableApply = true;
            }
        }

        private void cboPileElementType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded)
            {
                meshParameterData.EnableApply = true;
            }
        }
    }

    /// <summary>
    /// A binding model that keeps each element count as text and tracks a separate validity flag
    /// for each field.
    /// </summary>
    public class MeshParameterData : ViewModelBase
    {
        private Boolean m_valid = true;
        private Boolean m_validColumn = true;
        private Boolean m_validSpanDeck = true;
        private Boolean m_validBentcapSegment = true;
        public Boolean Valid
        {
            // All four flags must hold; for example, setting NumElesPerColumn to "x" clears
            // m_validColumn, so Valid stays false until a parsable value is set. The setter
            // changes only m_valid.
            get { return m_valid && m_validColumn && m_validSpanDeck && m_validBentcapSegment; }
            set { m_valid = value; }
        }

        private String m_numElesPerColumn = "5";
        public String NumElesPerColumn
        {
            get { return m_numElesPerColumn; }
            set
            {
                try
                {
                    // The parse is a check only: when it succeeds, the value is stored, but when
                    // it fails, the previous text is kept and only the flag is cleared.
                    Convert.ToInt32(value);
                    m_numElesPerColumn = value;
                    m_validColumn = true;
                }
                catch (Exception)
                {
                    m_validColumn = false;
                }
                // The change notification is raised on both the success and failure paths.
                OnPropertyChanged("NumElesPerColumn");
            }
        }

        private String m_numElesPerSpanDeck = "5";
        public String NumElesPerSpanDeck
        {
            get { return m_numElesPerSpanDeck; }
            set
            {
                try
                {
                    Convert.ToInt32(value);
                    m_numElesPerSpanDeck = value;
                    m_validSpanDeck = true;
                }
                catch (Exception)
                {
                    m_validSpanDeck = false;
                }
                OnPropertyChanged("NumElesPerSpanDeck");
            }
        }

        private String m_numElesPerBentcapSegment = "4";
        public String NumElesPerBentcapSegment
        {
            get { return m_numElesPerBentcapSegment; }
            set
            {
                try
                {
                    Convert.ToInt32(value);
                    m_numElesPerBentcapSegment = value;
                    m_validBentcapSegment = true;
                }
                catch (Exception)
                {
                    m_validBentcapSegment = false;
                }
                OnPropertyChanged("NumElesPerBentcapSegment");
            }
        }

        private Boolean m_enableApply = false;
        public Boolean EnableApply
        {
            get { return m_enableApply; }
            set
            {
                m_enableApply = value;
                // Raising the notification lets bindings follow Apply's enabled state.
                OnPropertyChanged("EnableApply");
            }
        }
    }
}
