/*
 * A WPF dialog that edits isolation bearing settings for each interior bent of a multi-span
 * bridge. It shows one grid row per bent (span count minus one rows, labelled from Bent 2) with an
 * activation flag, bearing count and spacing, and three text boxes for the material values of the
 * selected bent. Window_Loaded copies the arrays held by the BridgeAdvancedOptions window into
 * local working arrays and builds the rows. Each selection change saves the text boxes into the
 * previously selected bent's slot and loads the new one. OK validates and writes everything back,
 * and Edit All round-trips the grid through plain text. msbDoc, bridgeAdvancedOptions and
 * bridgeAdvancedOptionsData must be set before the window is shown, since loading and OK
 * dereference them.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for IsolationBearings.xaml
    /// </summary>
    public partial class IsolationBearings : Window
    {
        /// <summary>
        /// Set by the caller before showing the window; supplies the span count, unit system, lock
        /// flag, modified flag and the text-to-number parser used by Edit All.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        public IsolationBearingData isolationBearingData;
        /// <summary>
        /// Owning options window whose per-bent arrays are both the source at load and the
        /// destination on OK; they must hold at least span count minus one entries.
        /// </summary>
        public BridgeAdvancedOptions bridgeAdvancedOptions;
        /// <summary>
        /// Its EnableApply is switched on after a successful OK so the parent dialog knows there
        /// are changes to apply.
        /// </summary>
        public BridgeAdvancedOptionsData bridgeAdvancedOptionsData;
        
        /// <summary>
        /// Working copies of the parent's per-bent arrays, each sized span count minus one, where
        /// index i is Bent i+2; edits stay here until OK copies them back, so Cancel discards them.
        /// </summary>
        public int[] m_intMultiSpanNumberOfBearings;
        public int[] m_intMultiSpanActivateBearing;
        public double[] m_dbMultiSpanBearingSpacing;
        public double[] m_dbMultiSpanBearingFy;
        public double[] m_dbMultiSpanBearingKinit;
        public double[] m_dbMultiSpanBearingAlpha;
        /// <summary>
        /// False until Window_Loaded finishes, so selection events raised while rows are being
        /// added are ignored by dgIsolationBearings_SelectionChanged.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Index of the bent whose material values the text boxes currently show; they are written
        /// into that slot when the selection moves away.
        /// </summary>
        private int m_intPreviousSelected;

        public IsolationBearings()
        {
            InitializeComponent();

            // These defaults only exist until Window_Loaded replaces them with the first bent's
            // stored values.
            isolationBearingData = new IsolationBearingData();
            isolationBearingData.YieldStrength = "80";
            isolationBearingData.InitialElasticStiffness = "140";
            isolationBearingData.PostYieldStiffnessRatio = "0.1";
            isolationBearingData.EnableApply = false;
            isolationBearingData.IBLayoutData = new ObservableCollection<IsolationBearingLayoutData>();
            // Binding goes through this object, so the text boxes and grid follow its
            // property-change notifications.
            this.DataContext = isolationBearingData;

            m_blLoaded = false;
        }

        /// <summary>
        /// Both checks must pass: Valid rejects null material strings, CheckValid rejects text that
        /// does not parse. On failure the dialog stays open with nothing written back.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if ( isolationBearingData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Copies into bridgeAdvancedOptions' arrays before the modified flags are set, so the
            // parent already sees the new values when it reacts.
            UItoData();
            
            msbDoc.m_blIsModified = true;
            bridgeAdvancedOptionsData.EnableApply = true;

            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns false at the first problem: a row with a null count or spacing, a count that is
        /// not an integer, a spacing that is not a number, or a material text box that is not a
        /// number. For example a count of "2.5" makes Convert.ToInt32 throw, so the result is
        /// false. Only parseability is checked; negative or zero values pass.
        /// </summary>
        private bool CheckValid()
        {
            int k;

            for (k = 0; k < isolationBearingData.IBLayoutData.Count; k++)
            {
                if (isolationBearingData.IBLayoutData[k].Valid == false)
                {
                    return false;
                }

                try
                {
                    System.Convert.ToInt32(isolationBearingData.IBLayoutData[k].NumberOfBearings);
                    System.Convert.ToDouble(isolationBearingData.IBLayoutData[k].Spacing);
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // The material values are read from the text boxes themselves rather than the bound
            // strings, so text still being typed is checked too.
            try
            {
                System.Convert.ToDouble(txtYieldStrength.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtInitialElasticStiffness.Text);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                System.Convert.ToDouble(txtPostYieldStiffnessRatio.Text);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Assumes CheckValid has just succeeded, since every Convert call here would throw on bad
        /// text.
        /// </summary>
        private void UItoData()
        {
            int iCount;
            int iSelected = dgIsolationBearings.SelectedIndex;

            // The visible material values belong to the selected bent but are only saved to the
            // arrays on a selection change, so they are stored here first or the last edit would
            // be lost.
            if (iSelected >= 0 && iSelected < msbDoc.m_intNumberOfSpans - 1)
            {
                m_dbMultiSpanBearingFy[iSelected] = System.Convert.ToDouble(txtYieldStrength.Text);
                m_dbMultiSpanBearingKinit[iSelected] = System.Convert.ToDouble(txtInitialElasticStiffness.Text);
                m_dbMultiSpanBearingAlpha[iSelected] = System.Convert.ToDouble(txtPostYieldStiffnessRatio.Text);
            }

            // Row fields are read from the bound collection, which Edit All may have rebuilt, so
            // it must still hold span count minus one rows.
            for (iCount = 0; iCount < msbDoc.m_intNumberOfSpans - 1; iCount++)
            {
                m_intMultiSpanNumberOfBearings[iCount] = System.Convert.ToInt32(isolationBearingData.IBLayoutData[iCount].NumberOfBearings);
                m_dbMultiSpanBearingSpacing[iCount] = System.Convert.ToDouble(isolationBearingData.IBLayoutData[iCount].Spacing);
                m_intMultiSpanActivateBearing[iCount] = (isolationBearingData.IBLayoutData[iCount].Selected ? 1 : 0);
            }

            // Writes into the parent's existing arrays element by element, so they keep their
            // identity and size.
            for (iCount = 0; iCount < msbDoc.m_intNumberOfSpans - 1; iCount++)
            {
                bridgeAdvancedOptions.m_dbMultiSpanBearingFy[iCount] = m_dbMultiSpanBearingFy[iCount];
                bridgeAdvancedOptions.m_dbMultiSpanBearingKinit[iCount] = m_dbMultiSpanBearingKinit[iCount];
                bridgeAdvancedOptions.m_dbMultiSpanBearingAlpha[iCount] = m_dbMultiSpanBearingAlpha[iCount];
                bridgeAdvancedOptions.m_intMultiSpanActivateBearing[iCount] = m_intMultiSpanActivateBearing[iCount];
                bridgeAdvancedOptions.m_intMultiSpanNumberOfBearings[iCount] = m_intMultiSpanNumberOfBearings[iCount];
                bridgeAdvancedOptions.m_dbMultiSpanBearingSpacing[iCount] = m_dbMultiSpanBearingSpacing[iCount];
            }
            // IsChecked is a nullable bool; the cast assumes the checkbox has a value, which
            // Window_Loaded gives it.
            bridgeAdvancedOptions.m_blMultiSpanBearingCouple2Directions = (bool)chkCouple2Directions.IsChecked;
        }

        /// <summary>
        /// Example: with 4 spans the arrays get length 3 and the grid gets rows Bent 2, Bent 3 and
        /// Bent 4, with index 0 holding Bent 2.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but OK is disabled so nothing is written back.
            btnOK.IsEnabled = (msbDoc.m_blModelLocked == true ? false : true);
            
            m_intMultiSpanActivateBearing = new int[msbDoc.m_intNumberOfSpans - 1];
            m_intMultiSpanNumberOfBearings = new int[msbDoc.m_intNumberOfSpans - 1];
            m_dbMultiSpanBearingSpacing = new double[msbDoc.m_intNumberOfSpans - 1];
            m_dbMultiSpanBearingFy = new double[msbDoc.m_intNumberOfSpans - 1];
            m_dbMultiSpanBearingKinit = new double[msbDoc.m_intNumberOfSpans - 1];
            m_dbMultiSpanBearingAlpha = new double[msbDoc.m_intNumberOfSpans - 1];
            
            int iCount;
            for (iCount = 0; iCount < msbDoc.m_intNumberOfSpans - 1; iCount++)
            {
                m_dbMultiSpanBearingFy[iCount] = bridgeAdvancedOptions.m_dbMultiSpanBearingFy[iCount];
                m_dbMultiSpanBearingKinit[iCount] = bridgeAdvancedOptions.m_dbMultiSpanBearingKinit[iCount];
                m_dbMultiSpanBearingAlpha[iCount] = bridgeAdvancedOptions.m_dbMultiSpanBearingAlpha[iCount];
                m_intMultiSpanActivateBearing[iCount] = bridgeAdvancedOptions.m_intMultiSpanActivateBearing[iCount];
                m_intMultiSpanNumberOfBearings[iCount] = bridgeAdvancedOptions.m_intMultiSpanNumberOfBearings[iCount];
                m_dbMultiSpanBearingSpacing[iCount] = bridgeAdvancedOptions.m_dbMultiSpanBearingSpacing[iCount];
                
                IsolationBearingLayoutData rowData = new IsolationBearingLayoutData();
                // Only a stored value of exactly 1 shows the row as activated; any other integer
                // shows it unchecked.
                rowData.Selected = (m_intMultiSpanActivateBearing[iCount]==1? true:false);
                rowData.BentNo = string.Format("Bent {0:d}",iCount + 2);
                rowData.NumberOfBearings = System.Convert.ToString(m_intMultiSpanNumberOfBearings[iCount]);
                rowData.Spacing = System.Convert.ToString(m_dbMultiSpanBearingSpacing[iCount]);
                isolationBearingData.IBLayoutData.Add(rowData);
            }

            // The first bent is shown on open; m_intPreviousSelected is set to 0 to match, so the
            // first selection change saves into slot 0.
            int iSelected = 0;
            if (iSelected >= 0 && iSelected <= msbDoc.m_intNumberOfSpans - 1)
            {
                grpBearingProperties.Header = string.Format("Bearing Material Properties for Bent {0:d}", iSelected + 2);
                isolationBearingData.YieldStrength = bridgeAdvancedOptions.m_dbMultiSpanBearingFy[iSelected].ToString();
                isolationBearingData.InitialElasticStiffness = bridgeAdvancedOptions.m_dbMultiSpanBearingKinit[iSelected].ToString();
                isolationBearingData.PostYieldStiffnessRatio = bridgeAdvancedOptions.m_dbMultiSpanBearingAlpha[iSelected].ToString();
            }
            m_intPreviousSelected = 0;

            string strLengthUnit = "";
            string strForceUnit = "";
            string strForcePerLengthUnit = "";

            // For any unit value other than these two the unit labels stay empty.
            if (msbDoc.m_intUnit == (int)DormeRexDoc.UnitType.MKS_Unit)
            {
                strLengthUnit = "[m]";
                strForceUnit = "[kN]";
                strForcePerLengthUnit = "[kN/m]";
            }
            else if (msbDoc.m_intUnit == (int)DormeRexDoc.UnitType.English_Unit)
            {
                strLengthUnit = "[ft]";
                strForceUnit = "[kip]";
                strForcePerLengthUnit = "[kip/in]";
            }

            // Column index 3 is taken to be the spacing column defined in the XAML.
            this.dgIsolationBearings.Columns[3].Header = "Spacing " + strLengthUnit;
            lblYieldStrengthUnit.Content = strForceUnit;
            lblInitialElasticStiffnessUnit.Content = strForcePerLengthUnit;

            chkCouple2Directions.IsChecked = bridgeAdvancedOptions.m_blMultiSpanBearingCouple2Directions;
            
            // Set last so that selection events fired while rows were added above do not run the
            // save-and-load logic on half-built arrays.
            m_blLoaded = true;
        }

        /// <summary>
        /// The grid must be valid first, because its current text is what gets serialized for
        /// editing.
        /// </summary>
        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            if ( CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex",
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            int iNumOfSpansMinusOneMinusOne = isolationBearingData.IBLayoutData.Count;
            
            EditAll editAllWnd = new EditAll();
            editAllWnd.msbDoc = msbDoc;
            editAllWnd.dormerex = dormerex;
            editAllWnd.Owner = this;

            int iCount;
            string strTmp = "";
            string strRowData = "";
            int iNumOfCols = 3;

            // Each row becomes one line of three space-separated fields, activation flag, count
            // and spacing, with CRLF between lines and none after the last. For example "1 4
            // 2.5\r\n0 0 0" for two bents.
            for (iCount = 0; iCount < iNumOfSpansMinusOneMinusOne; iCount++)
            {
                strTmp = "";

                if (isolationBearingData.IBLayoutData[iCount].Selected == true)
                {
                    strTmp = strTmp + "1";
                }
                else
                {
                    strTmp = strTmp + "0";
                }
                
                strTmp = strTmp + " ";
                strTmp = strTmp + isolationBearingData.IBLayoutData[iCount].NumberOfBearings;
                strTmp = strTmp + " ";
                strTmp = strTmp + isolationBearingData.IBLayoutData[iCount].Spacing;
                
                strRowData = strRowData + strTmp;
                if (iCount != iNumOfSpansMinusOneMinusOne - 1)
                {
                    strRowData = strRowData + "\r\n";
                }
            }

            editAllWnd.m_strTitle = "Edit";
            editAllWnd.m_strGroupBoxHeader = "Isolation Bearing Data";
            editAllWnd.m_strNumberInfo = "Please enter 3 numbers (Activated (enter '1' if Activated or '0' if Nonactivated), Number of Bearings, and Spacing) for each line below:";
            editAllWnd.m_strData = strRowData;
            editAllWnd.m_intNumberOfCols = iNumOfCols;
            editAllWnd.Owner = this;
            
            bool blResult;

            // ShowDialog returns a nullable bool; only an explicit true applies the edited text.
            blResult = (bool)editAllWnd.ShowDialog();

            int iDataCount = 0;
            double[] dbData = new double[1];

            if (blResult == true)
            {
                strRowData = editAllWnd.m_strData;
                // On a parse failure the method returns before clearing, so the grid is left
                // unchanged.
                if (msbDoc.ConvertStringToNumbers(strRowData, iNumOfCols, ref iDataCount, ref dbData) == false)
                {
                    return;
                }

                // Material properties and the working arrays are not touched here; only the layout
                // rows are replaced, and UItoData reads them on OK.
                isolationBearingData.IBLayoutData.Clear();
                                
                for (iCount = 0; iCount < msbDoc.m_intNumberOfSpans - 1; iCount++)
                {
                    // iDataCount is compared with the row index and dbData is read as a flat array
                    // of iNumOfCols values per row. Parsed lines beyond the bent count are
                    // ignored, and bents with no parsed line get an inactive row with count and
                    // spacing "0".
                    if (iCount < iDataCount)
                    {
                        IsolationBearingLayoutData rowData = new IsolationBearingLayoutData(); 
                        // The (int) cast truncates, so 1.7 activates the bent while 0.9 or 2 do
                        // not.
                        rowData.Selected = ((int)dbData[iCount * iNumOfCols] == 1 ? true : false);
                        rowData.BentNo = string.Format("Bent {0:d}", iCount + 2);
                        // The count is formatted from a double, so 3 becomes "3", but 2.5 becomes
                        // "2.5", which CheckValid later rejects as an integer.
                        rowData.NumberOfBearings = System.Convert.ToString(dbData[iCount * iNumOfCols + 1]);
                        rowData.Spacing = System.Convert.ToString(dbData[iCount * iNumOfCols + 2]);
                        isolationBearingData.IBLayoutData.Add(rowData);
                    }
                    else
                    {
                        IsolationBearingLayoutData rowData = new IsolationBearingLayoutData();
                        rowData.Selected = false;
                        rowData.BentNo = string.Format("Bent {0:d}", iCount + 2);
                        rowData.NumberOfBearings = "0";
                        rowData.Spacing = "0";
                        isolationBearingData.IBLayoutData.Add(rowData);
                    }
                }
            }
        }

        /// <summary>
        /// Saves the text boxes into the previously shown bent, then loads the newly selected bent
        /// into them and the group header.
        /// </summary>
        private void dgIsolationBearings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgIsolationBearings.SelectedIndex < 0 || m_blLoaded == false)
            {
                return;
            }

            // If validation fails the method returns before saving, so m_intPreviousSelected still
            // refers to the earlier bent and the text boxes keep its values.
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                                MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (m_intPreviousSelected >= 0)
            {
                m_dbMultiSpanBearingFy[m_intPreviousSelected] = System.Convert.ToDouble(txtYieldStrength.Text);
                m_dbMultiSpanBearingKinit[m_intPreviousSelected] = System.Convert.ToDouble(txtInitialElasticStiffness.Text);
                m_dbMultiSpanBearingAlpha[m_intPreviousSelected] = System.Convert.ToDouble(txtPostYieldStiffnessRatio.Text);
            }
            
            int iSelected = dgIsolationBearings.SelectedIndex;
            grpBearingProperties.Header = string.Format("Bearing Material Properties for Bent {0:d}", iSelected + 2);
            isolationBearingData.YieldStrength = m_dbMultiSpanBearingFy[iSelected].ToString();
            isolationBearingData.InitialElasticStiffness = m_dbMultiSpanBearingKinit[iSelected].ToString();
            isolationBearingData.PostYieldStiffnessRatio = m_dbMultiSpanBearingAlpha[iSelected].ToString();
            
            m_intPreviousSelected = iSelected;
        }

        private void chkCouple2Directions_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Plain holder with the same four row fields as IsolationBearingLayoutData, but without change
    /// notification.
    /// </summary>
    public class IsolationBearingLayout
    {
        public bool Selected {get;set;}
        public string BentNo { get; set; }
        public string NumberOfBearings { get; set; }
        public string Spacing { get; set; }

        public IsolationBearingLayout()
        {
        }
    }

    /// <summary>
    /// View model bound as the window's DataContext. Each setter raises PropertyChanged, so
    /// assigning the material strings in code refreshes the bound text boxes.
    /// </summary>
    public class IsolationBearingData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strYieldStrength;
        private string m_strInitialElasticStiffness;
        private string m_strPostYieldStiffnessRatio;
        private bool m_blEnableApply;
        private System.Collections.ObjectModel.ObservableCollection<IsolationBearingLayoutData> m_lstIBLayoutData;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string YieldStrength
        {
            get { return m_strYieldStrength; }
            set { m_strYieldStrength = value; OnPropertyChanged("YieldStrength"); }
        }

        public string InitialElasticStiffness
        {
            get { return m_strInitialElasticStiffness; }
            set { m_strInitialElasticStiffness = value; OnPropertyChanged("InitialElasticStiffness"); }
        }

        public string PostYieldStiffnessRatio
        {
            get { return m_strPostYieldStiffnessRatio; }
            set { m_strPostYieldStiffnessRatio = value; OnPropertyChanged("PostYieldStiffnessRatio"); }
        }

        public bool EnableApply
        {
            get { return m_blEnableApply; }
            set { m_blEnableApply = value; OnPropertyChanged("EnableApply"); }
        }

        /// <summary>
        /// Replacing the whole collection raises a notification, while adding or clearing rows is
        /// reported by the ObservableCollection itself.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<IsolationBearingLayoutData> IBLayoutData
        {
            get { return m_lstIBLayoutData; }
            set { m_lstIBLayoutData = value; OnPropertyChanged("IBLayoutData"); }
        }

        /// <summary>
        /// Only checks that the three material strings are non-null; numeric parsing is left to
        /// CheckValid.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strYieldStrength != null) && (m_strInitialElasticStiffness != null) && (m_strPostYieldStiffnessRatio != null)); }
        }

        /// <summary>
        /// The handler is copied to a local so a subscriber removed between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// One grid row for a single bent; count and spacing are kept as strings so any typed text can
    /// be held and checked later.
    /// </summary>
    public class IsolationBearingLayoutData : System.ComponentModel.INotifyPropertyChanged
    {
        private bool m_blSelected;
        private string m_strBentNo;
        private string m_strNumberOfBearings;
        private string m_strSpacing;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool Selected
        {
            get { return m_blSelected; }
            set { m_blSelected = value; OnPropertyChanged("Selected"); }
        }

        public string BentNo
        {
            get { return m_strBentNo; }
            set { m_strBentNo = value; OnPropertyChanged("BentNo"); }
        }

        public string NumberOfBearings
        {
            get { return m_strNumberOfBearings; }
            set { m_strNumberOfBearings = value; OnPropertyChanged("NumberOfBearings"); }
        }

        public string Spacing
        {
            get { return m_strSpacing; }
            set { m_strSpacing = value; OnPropertyChanged("Spacing"); }
        }

        /// <summary>
        /// True when count and spacing are non-null; CheckValid relies on this before attempting to
        /// parse them.
        /// </summary>
        public bool Valid
        {
            get { return ((m_strNumberOfBearings != null) && (m_strSpacing != null)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
