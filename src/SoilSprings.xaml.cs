using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex {
    /// <summary>
    /// Interaction logic for SoilSprings.xaml
    /// </summary>
    public partial class SoilSprings : Window {
        /// <summary>
        /// Foundation whose depth and curve collections are read in Window_Loaded and overwritten
        /// in UItoData; the caller must set it before showing the window.
        /// </summary>
        public BridgeFoundation bridgeFoundation;
        /// <summary>
        /// Set to true only after OK has passed both CheckValid and UItoData, so it signals that
        /// bridgeFoundation was changed.
        /// </summary>
        public Boolean m_blIsModified;

        /// <summary>
        /// Stays false until Window_Loaded has parsed the data; selection handlers and
        /// UpdateDepthList return early while it is false, and lbxBentNumber_SelectionChanged
        /// clears it briefly so that reverting the selection does not re-enter the handler.
        /// </summary>
        Boolean m_blLoaded;
        /// <summary>
        /// Index of the support selected in lbxBentNumber, which equals the support index into
        /// soilSpringBents; several handlers refresh it before use.
        /// </summary>
        Int32 m_intBentNo;
        /// <summary>
        /// Support whose edits are still sitting in the grid and text boxes; they are saved into
        /// this entry when another support is chosen.
        /// </summary>
        Int32 m_intPreviousBentIndex;
        /// <summary>
        /// Grid row whose curve text is currently shown in the two text boxes; that text is stored
        /// into this row before another row is shown.
        /// </summary>
        Int32 m_intPreviousDepthIndex;
        Int32 m_intSoilSpringCurrentDepth;
        /// <summary>
        /// Number of flattened per-depth entries consumed when the working strings were parsed on
        /// load; UItoData re-appends the foundation's entries from this index onward after writing
        /// the edited ones.
        /// </summary>
        Int32 m_intUntouchedSoilSpringInfo_StartIndex;

        // Temporary Variables
        public StringCollection m_strArrSoilSpringDepths;
        /// <summary>
        /// Flattened horizontal curve texts, one per depth, ordered support by support and then
        /// depth by depth, alongside the depth strings above (one newline-separated list per
        /// support); the entry for support i, depth j sits at j plus the depth counts of all
        /// earlier supports.
        /// </summary>
        public StringCollection m_strArrSoilSpringInfo;
        /// <summary>
        /// Vertical curve texts, flattened in the same order as the horizontal ones, so the same
        /// index addresses the same depth.
        /// </summary>
        public StringCollection m_strArrVerticalSoilSpringInfo;

        /// <summary>
        /// Raw user p-y text, parsed by CalculateUserpy: a line with one number starts a depth, and
        /// the following lines with two numbers are displacement-force pairs for that depth.
        /// </summary>
        public String m_strUserpy;
        /// <summary>
        /// Raw user t-z text, parsed by CalculateUsertz in the same layout as the p-y text.
        /// </summary>
        public String m_strUsertz;
        /// <summary>
        /// Q-z lines of two numbers each, used only for vertical springs to build the curve of the
        /// deepest depth.
        /// </summary>
        public String m_strUserQz;

        /// <summary>
        /// Number of single-value depth lines found in the last text parsed by CalculateUserpy or
        /// CalculateUsertz; the arrays below share that parse, so a t-z parse replaces a p-y parse.
        /// </summary>
        Int32 m_intNumOfSoilSpringDepth;
        /// <summary>
        /// Depths of the parsed header lines, in input order; CalculateSpringsBasedonpyOrTz
        /// interpolates across them.
        /// </summary>
        Double[] m_dbSoilSpringDepth;
        /// <summary>
        /// Number of displacement-force pairs that follow each header line.
        /// </summary>
        Int32[] m_intNumDepthSoilSprings;
        /// <summary>
        /// Parsed displacements, indexed [header][pair].
        /// </summary>
        Double[][] m_dbSoilSpringDisp;
        /// <summary>
        /// Parsed forces, indexed [header][pair]; CalculateUserpy multiplies them by the tributary
        /// length when usingpyDepthsToRecreatePileNodes is set.
        /// </summary>
        Double[][] m_dbSoilSpringForce;

        /// <summary>
        /// When true, the user p-y depths replace the depth list of every support, and the forces
        /// are scaled by tributary length in CalculateUserpy instead of being integrated per
        /// support.
        /// </summary>
        public Boolean usingpyDepthsToRecreatePileNodes;

        /// <summary>
        /// Document that supplies the span count, units, version, lock state, default curves and
        /// the parsing, checking and interpolation helpers.
        /// </summary>
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;
        /// <summary>
        /// Working depth lists per support, edited through the grid and text boxes; index i is
        /// support i.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SoilSpringBent> soilSpringBents;
        /// <summary>
        /// Snapshot taken on load; UItoData compares only its depth counts against soilSpringBents.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SoilSpringBent> soilSpringBentsOrg;
        /// <summary>
        /// Snapshot rebuilt by CopyList before each helper dialog opens; vertical regeneration
        /// restores the vertical curves of unselected supports from it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<SoilSpringBent> soilSpringBentsPrev;

        /// <summary>
        /// Creates empty collections and binds the window as its own DataContext so the XAML can
        /// reach depthsData; parsing waits for Window_Loaded, when msbDoc and bridgeFoundation are
        /// available.
        /// </summary>
        public SoilSprings() {
            InitializeComponent();
            m_intPreviousBentIndex = 0;
            soilSpringBents = new System.Collections.ObjectModel.ObservableCollection<SoilSpringBent>();
            soilSpringBentsOrg = new System.Collections.ObjectModel.ObservableCollection<SoilSpringBent>();
            soilSpringBentsPrev = new System.Collections.ObjectModel.ObservableCollection<SoilSpringBent>();
            depthsData = new System.Collections.ObjectModel.ObservableCollection<DepthsData>();
            DataContext = this;
            m_blLoaded = false;
        }

        /// <summary>
        /// Depth rows of the selected support as shown in dgDepths; kept as text so that unparsable
        /// input can be caught by DepthsData.Valid before any conversion.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<DepthsData> depthsData {
            get; set;
        }

        /// <summary>
        /// Leaves the window open when the grid is invalid or UItoData fails; otherwise marks the
        /// data modified and closes with a true DialogResult.
        /// </summary>
        private void btnOK_Click(Object sender, RoutedEventArgs e) {
            if (!CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (!UItoData()) return;

            m_blIsModified = true;
            this.DialogResult = true;

            this.Close();
        }

        private void btnCancel_Click(Object sender, RoutedEventArgs e) {
            this.Close();
        }

        /// <summary>
        /// Checks only the grid of the selected support: every row must parse as a number and
        /// depths must strictly increase. For example 0, 1.5, 3 passes, while 0, 3, 3 fails because
        /// 3 &lt;= 3. An empty grid passes.
        /// </summary>
        private Boolean CheckValid() {
            // check current data
            for (Int32 i = 0; i < depthsData.Count; i++) {
                if (!depthsData[i].Valid) {
                    return false;
                }
            }

            for (Int32 i = 1; i < depthsData.Count; i++) {
                Double dep1 = Convert.ToDouble(depthsData[i - 1].Depth);
                Double dep2 = Convert.ToDouble(depthsData[i].Depth);

                if (dep2 <= dep1) {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Saves the text boxes and grid depths into the selected support, checks every curve of
        /// every support, flattens soilSpringBents back into the working strings and then copies
        /// those into bridgeFoundation; nothing is written to the foundation if the curve check
        /// fails.
        /// </summary>
        private Boolean UItoData() {
            m_intBentNo = lbxBentNumber.SelectedIndex;

            // Skipped when no support is selected.
            if (m_intBentNo >= 0 && m_intPreviousDepthIndex >= 0) {
                // save to the previous depth
                this.soilSpringBents[m_intBentNo].soilSpringDepths[m_intPreviousDepthIndex].DispForce = txtSoilSpringData.Text;
                this.soilSpringBents[m_intBentNo].soilSpringDepths[m_intPreviousDepthIndex].VerticalDispForce = txtVerticalSoilSpringData.Text;

                // update depth information
                for (Int32 i = 0; i < this.soilSpringBents[m_intBentNo].soilSpringDepths.Count; i++) {
                    // Index i is valid in depthsData because the add and delete handlers insert
                    // into and remove from the grid and this support's list together, keeping both
                    // the same length.
                    this.soilSpringBents[m_intBentNo].soilSpringDepths[i].Depth = Convert.ToDouble(depthsData[i].Depth);
                }
            }

            // Returns before bridgeFoundation is touched, so a rejected curve leaves the
            // foundation unchanged.
            if (!CheckDispForceData()) {
                return false;
            }

            // Rebuilds the working strings from soilSpringBents so that added or deleted depths
            // and regenerated curves are included.
            TransferFromListView();

            for (Int32 i = 0; i < m_strArrSoilSpringDepths.Count; i++) {
                // Overwrites the foundation's depth strings by index, one per support; the
                // foundation list must already hold at least as many entries.
                bridgeFoundation.m_strArrSoilSpringDepths[i] = m_strArrSoilSpringDepths[i];
            }

            // For user input partial results
            // Preserve original information
            StringCollection iStrArrSoilSpringInfo = new StringCollection();
            // Snapshot taken before the list is cleared, because the entries past the count
            // consumed on load have to be re-appended.
            for (Int32 i = 0; i < bridgeFoundation.m_strArrSoilSpringInfo.Count; i++) {
                iStrArrSoilSpringInfo.Add(bridgeFoundation.m_strArrSoilSpringInfo[i]);
            }

            // Replaces the foundation's horizontal curves with the edited flattened list.
            bridgeFoundation.m_strArrSoilSpringInfo.Clear();
            for (Int32 i = 0; i < m_strArrSoilSpringInfo.Count; i++) {
                bridgeFoundation.m_strArrSoilSpringInfo.Add(m_strArrSoilSpringInfo[i]);
            }

            // Re-appends the original entries that were not loaded into the editor. For example,
            // if the supports held 3 + 4 + 3 = 10 depths on load and the foundation list had 12
            // entries, its entries 10 and 11 follow the edited ones.
            for (Int32 i = m_intUntouchedSoilSpringInfo_StartIndex; i < iStrArrSoilSpringInfo.Count; i++) {
                bridgeFoundation.m_strArrSoilSpringInfo.Add(iStrArrSoilSpringInfo[i]);
            }


            // @07/26/2009
            // For vertical soil springs
            // Preserve original information
            StringCollection iStrArrVerticalSoilSpringInfo = new StringCollection();
            // Same snapshot, replace and re-append sequence for the vertical curves, using the
            // same start index.
            for (Int32 i = 0; i < bridgeFoundation.m_strArrVerticalSoilSpringInfo.Count; i++) {
                iStrArrVerticalSoilSpringInfo.Add(bridgeFoundation.m_strArrVerticalSoilSpringInfo[i]);
            }

            bridgeFoundation.m_strArrVerticalSoilSpringInfo.Clear();
            for (Int32 i = 0; i < m_strArrVerticalSoilSpringInfo.Count; i++) {
                bridgeFoundation.m_strArrVerticalSoilSpringInfo.Add(m_strArrVerticalSoilSpringInfo[i]);
            }

            for (Int32 i = m_intUntouchedSoilSpringInfo_StartIndex; i < iStrArrVerticalSoilSpringInfo.Count; i++) {
                bridgeFoundation.m_strArrVerticalSoilSpringInfo.Add(iStrArrVerticalSoilSpringInfo[i]);
            }


            //@2010/08/30: added to support "Modify Soil Spring Depths in Each Bent"
            for (Int32 i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                // Only the depth counts are compared, not the depth values; the foundation flag is
                // set when any support gained or lost a depth and is never cleared here.
                if (soilSpringBentsOrg[i].soilSpringDepths.Count != soilSpringBents[i].soilSpringDepths.Count) {
                    bridgeFoundation.m_blNumberOfSoilSpringDepthsModified = true;
                    break;
                }
            }

            // Hands the user input texts and the recreate flag back to the foundation so the
            // helper dialogs show them again next time.
            bridgeFoundation.m_strUserpy = m_strUserpy;
            bridgeFoundation.m_strUsertz = m_strUsertz;
            bridgeFoundation.m_strUserQz = m_strUserQz;
            bridgeFoundation.usingpyDepthsToRecreatePileNodes = usingpyDepthsToRecreatePileNodes;

            return true;
        }

        private void Window_Loaded(Object sender, RoutedEventArgs e) {
            // A locked model can be viewed but not saved.
            this.btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Outside the unrestricted full version the vertical-spring calculation group is
            // removed from the layout.
            if (msbDoc.m_intVersion != msbDoc.m_intUNRESTRICTED_FULL_VERSION_VERSION_NUMBER) {
                this.grpCalculateVerticalSoilSprings.Visibility = Visibility.Hidden;
                this.grpCalculateVerticalSoilSprings.Visibility = Visibility.Collapsed;
            }

            // Working copies of the user inputs; they reach the foundation only through UItoData.
            m_strUserpy = bridgeFoundation.m_strUserpy;
            m_strUsertz = bridgeFoundation.m_strUsertz;
            m_strUserQz = bridgeFoundation.m_strUserQz;
            usingpyDepthsToRecreatePileNodes = bridgeFoundation.usingpyDepthsToRecreatePileNodes;

            // @2019/07/06 Generate combo's items
            this.cboBent.Items.Clear();
            // Both combos share one layout: three group choices at indices 0, 1 and 2, then one
            // entry per support at index support + 3. With 3 spans: 3 is Abutment 1, 4 Bent 2, 5
            // Bent 3 and 6 Abutment 4.
            this.cboBent.Items.Add(string.Format("All Bents and Abutments"));
            this.cboBent.Items.Add(string.Format("All Bents Only"));
            this.cboBent.Items.Add(string.Format("Both Abutments Only"));
            // Support 0 and support m_intNumberOfSpans are the abutments; all supports between
            // them are bents, numbered from 1 like the abutments.
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                if ((i == 0) || (i == msbDoc.m_intNumberOfSpans)) {
                    this.cboBent.Items.Add(string.Format("Abutment {0}", i + 1));
                }
                else {
                    this.cboBent.Items.Add(string.Format("Bent {0}", i + 1));
                }
            }

            // Same item layout as cboBent, so the index decoding in
            // TransferToPartialListViewForVerticalSprings matches
            // TransferToPartialListViewForHorizontalSprings.
            this.cboBentForVerticalSprings.Items.Clear();
            this.cboBentForVerticalSprings.Items.Add(string.Format("All Bents and Abutments"));
            this.cboBentForVerticalSprings.Items.Add(string.Format("All Bents Only"));
            this.cboBentForVerticalSprings.Items.Add(string.Format("Both Abutments Only"));
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                if ((i == 0) || (i == msbDoc.m_intNumberOfSpans)) {
                    this.cboBentForVerticalSprings.Items.Add(string.Format("Abutment {0}", i + 1));
                }
                else {
                    this.cboBentForVerticalSprings.Items.Add(string.Format("Bent {0}", i + 1));
                }
            }
            this.cboBent.SelectedIndex = 0;
            // The stored choice is reapplied only when it is at most m_intNumberOfSpans; otherwise
            // the selection stays at 0, "All Bents and Abutments". The combo handlers ignore these
            // changes because m_blLoaded is still false.
            if (msbDoc.updateSoilSpringSelection <= msbDoc.m_intNumberOfSpans) {
                this.cboBent.SelectedIndex = msbDoc.updateSoilSpringSelection;
            }
            this.cboBentForVerticalSprings.SelectedIndex = 0;
            if (msbDoc.updateVerticalSoilSpringSelection <= msbDoc.m_intNumberOfSpans) {
                this.cboBentForVerticalSprings.SelectedIndex = msbDoc.updateVerticalSoilSpringSelection;
            }

            // The editor works on copies, so Cancel leaves the foundation's collections untouched.
            this.m_strArrSoilSpringDepths = new StringCollection();
            this.m_strArrSoilSpringInfo = new StringCollection();
            this.m_strArrVerticalSoilSpringInfo = new StringCollection();


            for (Int32 i = 0; i < bridgeFoundation.m_strArrSoilSpringDepths.Count; i++) {
                m_strArrSoilSpringDepths.Add(bridgeFoundation.m_strArrSoilSpringDepths[i]);
            }
            for (Int32 i = 0; i < bridgeFoundation.m_strArrSoilSpringInfo.Count; i++) {
                m_strArrSoilSpringInfo.Add(bridgeFoundation.m_strArrSoilSpringInfo[i]);
            }
            for (Int32 i = 0; i < bridgeFoundation.m_strArrVerticalSoilSpringInfo.Count; i++) {
                m_strArrVerticalSoilSpringInfo.Add(bridgeFoundation.m_strArrVerticalSoilSpringInfo[i]);
            }

            // List box index equals support index, and the labels match the combo entries.
            this.lbxBentNumber.Items.Clear();

            for (Int32 i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                if ((i == 0) || (i == msbDoc.m_intNumberOfSpans))
                    this.lbxBentNumber.Items.Add(string.Format("Abutment {0}", i + 1));
                else
                    this.lbxBentNumber.Items.Add(string.Format("Bent {0}", i + 1));
            }

            // m_blLoaded is still false here, so this selection does not trigger the
            // save-and-reload logic.
            this.lbxBentNumber.SelectedIndex = 0;
            m_intPreviousBentIndex = 0;

            // Parses the working strings into soilSpringBents and records how many flattened
            // entries were consumed, for the re-append step in UItoData.
            m_intUntouchedSoilSpringInfo_StartIndex = TransferToListView();
            // Handlers become active only now that soilSpringBents is filled.
            m_blLoaded = true;

            String strLength = "", strDepth = "", strForce = "";

            // Unit 0 is SI and unit 1 is US; any other value leaves the labels blank. In US units,
            // depths are in feet but curve displacements are in inches.
            if (msbDoc.m_intUnit == 0) { // SI
                strLength = "[m]";
                strDepth = "[m]";
                strForce = "[kN]";
            }
            else if (msbDoc.m_intUnit == 1) { // US
                strLength = "[ft]";
                strDepth = "[in]";
                strForce = "[kip]";
            }

            this.grpDepth.Header = "Depth " + strLength;
            this.txtNumberInfo.Text = string.Format("Please enter below displacement {0} and force {1} in pairs:", strDepth, strForce);

            // Shows the depths of support 0 and the curves of its first row.
            m_intPreviousDepthIndex = 0;
            UpdateDepthList();

            // Builds the load snapshot the same way TransferToListView builds the working list,
            // using iBents as the running offset into the flattened lists.
            int iAddedVertSoilSpringStart = 0;
            double[] strSpan = new double[1];
            int iBents = 0;

            soilSpringBentsOrg.Clear();
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                soilSpringBentsOrg.Add(new SoilSpringBent());
                msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iAddedVertSoilSpringStart, ref strSpan);
                soilSpringBentsOrg[i].soilSpringDepths.Clear();
                for (int j = 0; j < iAddedVertSoilSpringStart; j++) {
                    soilSpringBentsOrg[i].soilSpringDepths.Add(new SoilSpringDepth());
                    soilSpringBentsOrg[i].soilSpringDepths[j].Depth = strSpan[j];
                    // The flat index j + iBents addresses this support's depth j.
                    soilSpringBentsOrg[i].soilSpringDepths[j].DispForce = m_strArrSoilSpringInfo[j+iBents];
                    soilSpringBentsOrg[i].soilSpringDepths[j].VerticalDispForce = m_strArrVerticalSoilSpringInfo[j + iBents];
                }
                iBents +=iAddedVertSoilSpringStart;
            }
        }

        /// <summary>
        /// Rebuilds soilSpringBentsPrev from the working strings rather than from soilSpringBents,
        /// so edits count only after TransferFromListView has run; the t-z handler calls it first
        /// for that reason.
        /// </summary>
        private void CopyList()
        {
            int iAddedVertSoilSpringStart = 0;
            double[] strSpan = new double[1];
            int iBents = 0;

            soilSpringBentsPrev.Clear();
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                soilSpringBentsPrev.Add(new SoilSpringBent());
                msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iAddedVertSoilSpringStart, ref strSpan);
                soilSpringBentsPrev[i].soilSpringDepths.Clear();
                for (int j = 0; j < iAddedVertSoilSpringStart; j++)
                {
                    soilSpringBentsPrev[i].soilSpringDepths.Add(new SoilSpringDepth());
                    soilSpringBentsPrev[i].soilSpringDepths[j].Depth = strSpan[j];
                    soilSpringBentsPrev[i].soilSpringDepths[j].DispForce = m_strArrSoilSpringInfo[j + iBents];
                    soilSpringBentsPrev[i].soilSpringDepths[j].VerticalDispForce = m_strArrVerticalSoilSpringInfo[j + iBents];
                }
                iBents += iAddedVertSoilSpringStart;
            }
        }

        /// <summary>
        /// Rebuilds soilSpringBents from the working strings. Each support's depth text is parsed
        /// by msbDoc.ConvertStringToNumbers into a count and an array, and the curves are taken
        /// from the flattened lists at the running offset. Returns the total number of depths read.
        /// For example, supports with 3, 4 and 3 depths use offsets 0, 3 and 7 and return 10.
        /// </summary>
        private Int32 TransferToListView() {
            Int32 m_intAddedVertSoilSpringStart = 0;
            Int32 i, j;
            double[] strSpan = new double[1];
            Int32 iBents = 0;

            // renew soil springs
            soilSpringBents.Clear();
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                soilSpringBents.Add(new SoilSpringBent());

                // On a parse failure it stops at once and returns the count so far, leaving this
                // support's entry empty and the later supports absent.
                if (!msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref m_intAddedVertSoilSpringStart, ref strSpan)) {
                    return iBents;
                }

                this.soilSpringBents[i].soilSpringDepths.Clear();
                for (j = 0; j < m_intAddedVertSoilSpringStart; j++) {
                    this.soilSpringBents[i].soilSpringDepths.Add(new SoilSpringDepth());
                    this.soilSpringBents[i].soilSpringDepths[j].Depth = strSpan[j];
                    this.soilSpringBents[i].soilSpringDepths[j].DispForce = this.m_strArrSoilSpringInfo[j + iBents];
                    this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce = this.m_strArrVerticalSoilSpringInfo[j + iBents];
                }
                iBents += m_intAddedVertSoilSpringStart;
            }

            return iBents;
        }

        /// <summary>
        /// Parses m_strUserpy in three passes: count the header lines, size the arrays and count
        /// the pairs, then fill the displacements and forces. With usingpyDepthsToRecreatePileNodes
        /// set, it also rewrites the working depth and horizontal curve strings of every support
        /// from the parsed data.
        /// </summary>
        private Boolean CalculateUserpy() {
            String strInputData = this.m_strUserpy;
            m_intNumOfSoilSpringDepth = 0; // initialize number of soil spring depth
            Int32 i;

            // Lines are split on CR and LF with empty entries removed, so blank lines are ignored.
            Char[] separator = { '\r', '\n' };
            String[] strLines = strInputData.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

            for (i = 0; i < strLines.Length; i++) {
                // A null separator splits on whitespace, so "0.1   20" yields two values.
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    m_intNumOfSoilSpringDepth++;
                }
                else if (strValue.Length >= 3) {
                    // Rows with three or more values are rejected before any array is allocated,
                    // leaving the earlier parse results in place.
                    MessageBox.Show("Each row cannot have more than 2 values.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }

            m_dbSoilSpringDepth = new System.Double[m_intNumOfSoilSpringDepth];
            m_intNumDepthSoilSprings = new Int32[m_intNumOfSoilSpringDepth];

            Int32 iDepth = 0;
            for (i = 0; i < strLines.Length; i++) {
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    m_dbSoilSpringDepth[iDepth] = Convert.ToDouble(strLines[i]);
                    iDepth++;
                }
                else {
                    // Pair lines are counted against the most recent header line.
                    m_intNumDepthSoilSprings[iDepth - 1]++;
                }
            }

            // At least two depths are needed because the tributary lengths below read the
            // neighbouring depths i + 1 and i - 1.
            if (m_intNumOfSoilSpringDepth < 2) {
                MessageBox.Show("At least 2 depths are required.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // Tributary lengths per header. For depths 0, 2 and 5: the first depth (about zero)
            // gets (2 - 0) / 2 = 1, the middle depth gets 1 + 1.5 = 2.5, and the last gets the
            // full 5 - 2 = 3. A first depth of 1 instead gives 1 + (2 - 1) / 2 = 1.5.
            Double[] dbTrib = new System.Double[m_intNumOfSoilSpringDepth];

            for (i = 0; i < m_intNumOfSoilSpringDepth; i++) {
                if (i == 0) {
                    // A first depth within 1e-10 of zero gets only half the gap to the next depth;
                    // any other first depth also covers the span from zero down to it.
                    if (Math.Abs(m_dbSoilSpringDepth[i]) < 0.0000000001)
                        dbTrib[i] = (m_dbSoilSpringDepth[i + 1] - m_dbSoilSpringDepth[i]) / 2.0f;
                    else
                        dbTrib[i] = m_dbSoilSpringDepth[i] + (m_dbSoilSpringDepth[i + 1] - m_dbSoilSpringDepth[i]) / 2.0f;
                }
                else if (i == m_intNumOfSoilSpringDepth - 1) {
                    // The last depth takes the whole interval above it, not half of it.
                    dbTrib[i] = m_dbSoilSpringDepth[i] - m_dbSoilSpringDepth[i - 1];
                }
                else {
                    dbTrib[i] = (m_dbSoilSpringDepth[i] - m_dbSoilSpringDepth[i - 1]) / 2.0f;
                    dbTrib[i] += (m_dbSoilSpringDepth[i + 1] - m_dbSoilSpringDepth[i]) / 2.0f;
                }

                // In US units the length is multiplied by 12, matching depths in feet and curve
                // units in inches; for example, 2.5 becomes 30.
                if (msbDoc.m_intUnit == 1) {
                    dbTrib[i] *= 12.0f; // changed from 24 to 12  @2010/01/04
                }
            }

            // Jagged arrays, one row per header, each sized to that header's pair count.
            m_dbSoilSpringDisp = new System.Double[m_intNumOfSoilSpringDepth][];
            for (i = 0; i < m_intNumOfSoilSpringDepth; i++) {
                m_dbSoilSpringDisp[i] = new System.Double[m_intNumDepthSoilSprings[i]];
            }

            m_dbSoilSpringForce = new System.Double[m_intNumOfSoilSpringDepth][];
            for (i = 0; i < m_intNumOfSoilSpringDepth; i++) {
                m_dbSoilSpringForce[i] = new System.Double[m_intNumDepthSoilSprings[i]];
            }

            Int32 j = 0, iOrder = 0;
            iDepth = 0;
            for (i = 0; i < strLines.Length; i++) {
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    iDepth++;
                    iOrder = 0;
                }
                else if (strValue.Length == 2) {
                    m_dbSoilSpringDisp[iDepth - 1][iOrder] = Convert.ToDouble(strValue[0]);
                    if (usingpyDepthsToRecreatePileNodes) {
                        // Per-unit forces become tributary totals only when the p-y depths are to
                        // become the pile nodes; otherwise they stay per unit for later
                        // integration in CalculateSprings or CalculateSpringsOLD.
                        m_dbSoilSpringForce[iDepth - 1][iOrder] = Convert.ToDouble(strValue[1]) * dbTrib[iDepth - 1];
                    }
                    else {
                        m_dbSoilSpringForce[iDepth - 1][iOrder] = Convert.ToDouble(strValue[1]);
                    }
                    iOrder++;
                }
            }

            // Without recreation only the parsed arrays are needed; the caller computes springs
            // for each support's own depths.
            if (!usingpyDepthsToRecreatePileNodes) { // CalculateSprings
                return true; //exit
            }

            // @2016/12/14 user p-y depths are used to rebuild the soil spring depths of each bent
            String strSpringDepth = "", strTemp = "", strTemp2 = "";

            // Joins the depths with CRLF in general format; for example, 0, 2 and 5 give
            // "0\r\n2\r\n5".
            for (i = 0; i < m_dbSoilSpringDepth.Length; i++) {
                if (i == 0) {
                    strSpringDepth = string.Format("{0:g}", m_dbSoilSpringDepth[i]);
                    strTemp = strSpringDepth;
                }
                else {
                    strTemp = string.Format("{0}\r\n{1:g}", strSpringDepth, m_dbSoilSpringDepth[i]);
                }
                strSpringDepth = strTemp;
            }

            strTemp2 = strSpringDepth;

            // Every support receives the same depth list, and the horizontal list gets one entry
            // per depth per support, (spans + 1) times the depth count in all; the vertical list
            // is not changed here.
            m_strArrSoilSpringDepths.Clear();
            m_strArrSoilSpringInfo.Clear();

            for (i = 0; i < (msbDoc.m_intNumberOfSpans + 1); i++) {
                m_strArrSoilSpringDepths.Add(strTemp2);

                for (j = 0; j < m_dbSoilSpringDepth.Length; j++) {
                    for (int k = 0; k < m_dbSoilSpringDisp[j].Length; k++) {
                        if (k == 0) {
                            // Each depth's curve is its pairs as "disp force" lines joined by
                            // CRLF, using the tributary-scaled forces.
                            strSpringDepth = string.Format("{0:g} {1:g}", m_dbSoilSpringDisp[j][k], m_dbSoilSpringForce[j][k]);
                            strTemp = strSpringDepth;
                        }
                        else {
                            strTemp = string.Format("{0}\r\n{1:g} {2:g}", strSpringDepth, m_dbSoilSpringDisp[j][k], m_dbSoilSpringForce[j][k]);
                        }
                        strSpringDepth = strTemp;
                    }
                    m_strArrSoilSpringInfo.Add(strSpringDepth);
                }
            }

            return true;
        }

        /// <summary>
        /// Regenerates the horizontal springs of the supports chosen in cboBent and returns the
        /// number of depths handled. With userpy false, or when the p-y depths recreate the nodes,
        /// each selected support is rebuilt from the working strings with default vertical curves.
        /// Otherwise each selected support keeps its depths and gets new horizontal curves computed
        /// from the parsed p-y data. Unselected supports keep their current entries.
        /// </summary>
        private Int32 TransferToPartialListViewForHorizontalSprings(Boolean userpy) {
            Int32 iAddedVertSoilSpringStart = 0; // the number of added soil spring depths
            Int32 i, j;
            double[] strSpan = new double[1];
            Int32 iBents = 0;   // the number of soil springs

            //@2019/08/28: Added cboBent control to replace cbAllBents and chkBent controls
            int iSelect = cboBent.SelectedIndex;
            // A 1 marks a support to regenerate. Index 0 selects all supports; 1 selects bents
            // only (both ends cleared); 2 selects the abutments only (interior cleared); index 3
            // or above selects the single support iSelect - 3. For example, with 3 spans index 4
            // selects support 1 (Bent 2).
            int[] chkSelections = new int[msbDoc.m_intNumberOfSpans + 1];
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                chkSelections[i] = 1;
            }
            if(iSelect != 0)
            {
                if(iSelect == 1)
                {
                    chkSelections[0] = chkSelections[msbDoc.m_intNumberOfSpans] = 0;
                }else if(iSelect == 2)
                {
                    for (j = 1; j < msbDoc.m_intNumberOfSpans; j++)
                    {
                        chkSelections[j] = 0;
                    }
                }else if(iSelect <= msbDoc.m_intNumberOfSpans + 3)
                {
                    for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                    {
                        chkSelections[i] = 0;
                    }
                    chkSelections[iSelect - 3] = 1;
                }
            }
            // When the user p-y text fails to parse, nothing is changed and 0 is returned.
            if (userpy && !CalculateUserpy()) return iBents;

            // double check individual spacing for all bents
            bool specialcase = true;
            if (userpy) {
                for (i = 1; i < m_dbSoilSpringDisp.GetLength(0); i++) {
                    if (m_dbSoilSpringDisp[i - 1].GetLength(0) != m_dbSoilSpringDisp[i].GetLength(0)) {
                        specialcase = false;
                        break;
                    }
                }
                if (specialcase) {
                    for (i = 1; i < m_dbSoilSpringDisp.GetLength(0); i++) {
                        for (j = 0; j < m_dbSoilSpringDisp[i].GetLength(0); j++) {
                            if (Math.Abs(m_dbSoilSpringDisp[i-1][j] - m_dbSoilSpringDisp[i][j]) > 0.0000000001) {
                                specialcase = false;
                                break;
                            }
                        }
                    }
                }
            }

            int ito = 0;
            String[] strDispForceSpringInfo = null;
            int temppositive = 0;
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                if (chkSelections[i] == 1) {
                    // Rebuild path: the support's list is cleared and its depths are re-read from
                    // its working depth string.
                    if (!userpy || usingpyDepthsToRecreatePileNodes) {
                        this.soilSpringBents[i].soilSpringDepths.Clear();
                        if (!msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iAddedVertSoilSpringStart, ref strSpan)) {
                            return iBents;
                        }
                    }
                    else {
                        if (userpy && specialcase) {
                            strDispForceSpringInfo = CalculateSpringsOLD(i, ito);
                        }
                        else {
                            strDispForceSpringInfo = CalculateSprings(i, ito);
                        }
                        // Compute path: the existing depth count is kept, and only the curve text
                        // of each depth is replaced below.
                        iAddedVertSoilSpringStart = soilSpringBents[i].soilSpringDepths.Count;
                    }

                    for (j = 0; j < iAddedVertSoilSpringStart; j++) {
                        if (!userpy || usingpyDepthsToRecreatePileNodes) {
                            this.soilSpringBents[i].soilSpringDepths.Add(new SoilSpringDepth());
                            this.soilSpringBents[i].soilSpringDepths[j].Depth = strSpan[j];
                            // temppositive is the running offset into the flattened working list
                            // and advances for unselected supports too, so each selected support
                            // reads its own entries.
                            this.soilSpringBents[i].soilSpringDepths[j].DispForce = m_strArrSoilSpringInfo[j + temppositive];
                            // Rebuilt depths get the document's default vertical curve, and the
                            // deepest depth gets the rigid default instead.
                            this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce = msbDoc.strVerticalSoilSpringInfo1;

                            if (j == iAddedVertSoilSpringStart - 1) // rigid spring
                            {
                                this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce = msbDoc.strRigidVerticalSoilSpringInfo1;
                            }
                        }
                        else {
                            // Only the horizontal curve changes; the depth values and vertical
                            // curves stay as they were.
                            this.soilSpringBents[i].soilSpringDepths[j].DispForce = strDispForceSpringInfo[j];
                        }
                    }
                    iBents += iAddedVertSoilSpringStart;
                    temppositive += iAddedVertSoilSpringStart;
                }
                else {
                    iBents += soilSpringBents[i].soilSpringDepths.Count;
                    // The offset still has to advance by this support's depth count in the working
                    // strings, which is parsed again here.
                    if (!msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iAddedVertSoilSpringStart, ref strSpan)) {
                        return iBents;
                    }
                    temppositive += iAddedVertSoilSpringStart;
                }
            }
            // Re-flattens after a rebuild so the working strings match soilSpringBents; on the
            // compute path they are refreshed later by UItoData or the t-z handler.
            if (!userpy || usingpyDepthsToRecreatePileNodes) TransferFromListView();

            return iBents;
        }

        /// <summary>
        /// Inverse of TransferToListView. It clears the three working lists, then for each support
        /// joins the depths with CRLF (no trailing newline) in general format and appends each
        /// depth's two curve texts in support-then-depth order.
        /// </summary>
        private void TransferFromListView() {
            Int32 i, j;
            Int32 iNumber = 0;
            String strInput1 = "";

            m_strArrSoilSpringDepths.Clear();
            m_strArrSoilSpringInfo.Clear();
            m_strArrVerticalSoilSpringInfo.Clear();

            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++) {
                strInput1 = "";
                iNumber = soilSpringBents[i].soilSpringDepths.Count;
                for (j = 0; j < iNumber; j++) {
                    strInput1 += string.Format("{0:g}", this.soilSpringBents[i].soilSpringDepths[j].Depth);
                    if (j < iNumber - 1)
                        strInput1 += "\r\n"; // enter
                    m_strArrSoilSpringInfo.Add(this.soilSpringBents[i].soilSpringDepths[j].DispForce);
                    m_strArrVerticalSoilSpringInfo.Add(this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce);
                }

                m_strArrSoilSpringDepths.Add(strInput1);
            }
        }

        /// <summary>
        /// Passes every depth's horizontal and then vertical curve to msbDoc.CheckMultiLinear, with
        /// a location label such as "Bent 2 Depth 3.5", and stops at the first failure.
        /// </summary>
        private Boolean CheckDispForceData() {
            int span = msbDoc.m_intNumberOfSpans;
            for (int i = 0; i <= span; i++) {
                string strbridgehwhat = "Bent";
                if ((i == 0) || (i == span)) {
                    strbridgehwhat = "Abutment";
                }

                int iSoilSpringDepthNumber = soilSpringBents[i].soilSpringDepths.Count;
                for (int j = 0; j < iSoilSpringDepthNumber; j++) {
                    string location = string.Format("{0} {1:d} Depth {2:g}", strbridgehwhat, i+1, soilSpringBents[i].soilSpringDepths[j].Depth);
                    if (! msbDoc.CheckMultiLinear(location, soilSpringBents[i].soilSpringDepths[j].DispForce)) {
                        return false;
                    }
                    if (! msbDoc.CheckMultiLinear(location, soilSpringBents[i].soilSpringDepths[j].VerticalDispForce)) {
                        return false;
                    }                
                }
            }

            return true;
        }

        private void cboBentNumber_SelectionChanged(Object sender, SelectionChangedEventArgs e) {
        }

        /// <summary>
        /// When the user switches support, the current grid is validated first. If it is invalid,
        /// the old selection is restored with m_blLoaded cleared so that this handler's re-entry
        /// returns early. If it is valid, the text boxes and grid depths are stored into the
        /// previous support and the grid is reloaded for the new one.
        /// </summary>
        private void lbxBentNumber_SelectionChanged(Object sender, SelectionChangedEventArgs e) {
            if (!m_blLoaded) {
                return;
            }

            m_intBentNo = this.lbxBentNumber.SelectedIndex;

            if (m_intPreviousBentIndex != m_intBentNo) {
                if (!CheckValid()) {
                    MessageBox.Show("Invalid input! Please correct your input before switching to other Bent.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    m_intBentNo = m_intPreviousBentIndex;
                    m_blLoaded = false;
                    this.lbxBentNumber.SelectedIndex = m_intPreviousBentIndex;
                    m_blLoaded = true;
                    return;
                }
                // save to the previous depth
                this.soilSpringBents[m_intPreviousBentIndex].soilSpringDepths[m_intPreviousDepthIndex].DispForce = txtSoilSpringData.Text;
                this.soilSpringBents[m_intPreviousBentIndex].soilSpringDepths[m_intPreviousDepthIndex].VerticalDispForce = txtVerticalSoilSpringData.Text;

                // update depth information
                for (Int32 i = 0; i < this.soilSpringBents[m_intPreviousBentIndex].soilSpringDepths.Count; i++) {
                    // Copies only the rows present in the grid, which belongs to the previous
                    // support.
                    if(i < depthsData.Count)
                    {
                        this.soilSpringBents[m_intPreviousBentIndex].soilSpringDepths[i].Depth = Convert.ToDouble(depthsData[i].Depth);
                    }
                }
            }

            // Resets the depth tracking so that the first row's curves are shown and later edits
            // go to row 0 of the new support.
            m_intSoilSpringCurrentDepth = 0;
            m_intPreviousDepthIndex = 0;
            this.depthsData.Clear();
            UpdateDepthList();

            // Remembered so that the next switch saves into this support.
            m_intPreviousBentIndex = lbxBentNumber.SelectedIndex;
        }

        /// <summary>
        /// Rebuilds the grid rows from the selected support's depths in general format, then
        /// refreshes the text boxes; does nothing before loading or with no support selected.
        /// </summary>
        private void UpdateDepthList() {
            if (!m_blLoaded) {
                return;
            }

            m_intBentNo = this.lbxBentNumber.SelectedIndex;
            if (m_intBentNo < 0) {
                return;
            }

            Int32 i;
            Int32 dd = soilSpringBents[m_intBentNo].soilSpringDepths.Count;

            depthsData.Clear();
            for (i = 0; i < dd; i++) {
                this.depthsData.Add(new DepthsData() {
                    Depth = string.Format("{0:g}", soilSpringBents[m_intBentNo].soilSpringDepths[i].Depth)
                });
            }

            UpdateSoilSpringBox();
        }

        /// <summary>
        /// Shows the curves of the selected grid row, or row 0 when no row is selected, and titles
        /// the group like "Soil Springs at Depth 2.5 m for Bent 2". Reading row 0 requires at least
        /// one depth, which btnDeleteDepth_Click keeps by refusing to delete the last one.
        /// </summary>
        private void UpdateSoilSpringBox() {
            String strLength = "";

            if (msbDoc.m_intUnit == 0) { // SI
                strLength = "m";
            }
            else if (msbDoc.m_intUnit == 1) { // US
                strLength = "ft";
            }

            m_intSoilSpringCurrentDepth = this.dgDepths.SelectedIndex;

            if (m_intSoilSpringCurrentDepth < 0)
                m_intSoilSpringCurrentDepth = 0;

            this.grpSoilSpringInfo.Header = string.Format("Soil Springs");
            this.grpSoilSpringInfo.Header = string.Format("Soil Springs at Depth {0} {1} for {2}",
                soilSpringBents[m_intBentNo].soilSpringDepths[m_intSoilSpringCurrentDepth].Depth, strLength, lbxBentNumber.Items[lbxBentNumber.SelectedIndex]);

            this.txtSoilSpringData.Text = soilSpringBents[m_intBentNo].soilSpringDepths[m_intSoilSpringCurrentDepth].DispForce;
            this.txtVerticalSoilSpringData.Text = soilSpringBents[m_intBentNo].soilSpringDepths[m_intSoilSpringCurrentDepth].VerticalDispForce;
        }

        /// <summary>
        /// Opens the p-y selection dialog with the selected support's depths as CRLF-joined text.
        /// On OK it regenerates horizontal springs with userpy false and returns the view to
        /// support 0.
        /// </summary>
        private void btnSelectFrompyCurves_Click(Object sender, RoutedEventArgs e) {
            SoilSpringsFrompy soilSpringsFrompy = new SoilSpringsFrompy();

            soilSpringsFrompy.msbDoc = msbDoc;
            soilSpringsFrompy.soilSprings = this;
            soilSpringsFrompy.Owner = this;

            String strDepth = "";
            Int32 i;

            for (i = 0; i < depthsData.Count; i++) {
                if (i == 0) {
                    strDepth = string.Format("{0:g}", depthsData[i].Depth);
                }
                else {
                    strDepth += string.Format("\r\n{0:g}", depthsData[i].Depth);
                }
            }

            soilSpringsFrompy.m_strDepth = strDepth;

            // Takes a snapshot of the current working strings before the dialog can change
            // anything.
            CopyList();

            Boolean? blSoilSpringsFrompyResult = soilSpringsFrompy.ShowDialog();

            if (blSoilSpringsFrompyResult == true) {
                Int32 iSpringNumber;
                Boolean userpy = false;
                iSpringNumber = TransferToPartialListViewForHorizontalSprings(userpy);

                // Setting the previous index to 0 first makes the list box handler see no switch,
                // so stale text-box contents are not saved over the regenerated data;
                // UpdateDepthList then refreshes the view even when the selection did not change
                // and no event fired.
                m_intPreviousBentIndex = 0;
                lbxBentNumber.SelectedIndex = 0;

                UpdateDepthList();
            }
        }

        /// <summary>
        /// Before the user moves to another depth row, the grid is validated; on failure the
        /// selection is set back to the previous row. Otherwise the previous row's depth and both
        /// curve texts are saved and the new row's curves are shown.
        /// </summary>
        private void dgDepths_SelectionChanged(Object sender, SelectionChangedEventArgs e) {
            if (!m_blLoaded)
                return;

            if (!CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input before switching to other Depth.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.dgDepths.SelectedIndex = m_intPreviousDepthIndex;
                return;
            }

            m_intSoilSpringCurrentDepth = this.dgDepths.SelectedIndex;
            if (m_intSoilSpringCurrentDepth < 0)
                return;

            // Nothing is saved when the same row is reselected.
            if (m_intPreviousDepthIndex != m_intSoilSpringCurrentDepth) {
                // save to the previous depth
                this.soilSpringBents[m_intBentNo].soilSpringDepths[m_intPreviousDepthIndex].Depth = Convert.ToDouble(depthsData[m_intPreviousDepthIndex].Depth);
                this.soilSpringBents[m_intBentNo].soilSpringDepths[m_intPreviousDepthIndex].DispForce = this.txtSoilSpringData.Text;
                this.soilSpringBents[m_intBentNo].soilSpringDepths[m_intPreviousDepthIndex].VerticalDispForce = this.txtVerticalSoilSpringData.Text;
            }

            UpdateSoilSpringBox();
            m_intPreviousDepthIndex = m_intSoilSpringCurrentDepth;
        }

        /// <summary>
        /// Removes the selected depth, after confirmation, from both the grid and the support's
        /// list at the same index, keeping the two aligned, and refuses to drop the last depth.
        /// </summary>
        private void btnDeleteDepth_Click(Object sender, RoutedEventArgs e) {
            if (!m_blLoaded) {
                return;
            }

            if (!CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input before removing a depth.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            Int32 iDepthNumber = depthsData.Count;

            if (iDepthNumber == 1) {
                MessageBox.Show("Only 1 depth remaining. Cannot delete.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            Int32 iDepth = this.dgDepths.SelectedIndex;
            if (iDepth < 0 || iDepth >= iDepthNumber) {
                MessageBox.Show("Please choose a depth.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (MessageBox.Show(string.Format("Are you sure you want to delete Depth {0:g}?", depthsData[iDepth].Depth),
                "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.Yes) {
                depthsData.RemoveAt(iDepth);
                this.soilSpringBents[m_intBentNo].soilSpringDepths.RemoveAt(iDepth);

                // The selection moves to the row that took the deleted one's place, or to the new
                // last row; for example, deleting row 3 of 4 selects row 2.
                // m_intPreviousDepthIndex is set first so the row handler does not save stale text
                // into the shifted row.
                if (iDepth < depthsData.Count) {
                    m_intPreviousDepthIndex = iDepth;
                    this.dgDepths.SelectedIndex = m_intPreviousDepthIndex;
                }
                else {
                    m_intPreviousDepthIndex = depthsData.Count - 1;
                    this.dgDepths.SelectedIndex = m_intPreviousDepthIndex;
                }
            }
        }

        /// <summary>
        /// Inserts a copy of the selected row before it, in both the grid and the support's list,
        /// duplicating the depth and both curves. For example, rows 0, 2, 5 with row 1 selected
        /// become 0, 2, 2, 5, and CheckValid rejects them until the new depth is edited.
        /// </summary>
        private void btnAddDepth_Click(Object sender, RoutedEventArgs e) {
            if (!m_blLoaded) {
                return;
            }

            if (!CheckValid()) {
                MessageBox.Show("Invalid input! Please correct your input before adding a new curve.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            Int32 iDepth = this.dgDepths.SelectedIndex;
            if (iDepth < 0) {
                MessageBox.Show("Please choose a depth.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (MessageBox.Show(string.Format("Are you sure you want to insert a new depth before Depth {0:g}?", depthsData[iDepth].Depth),
                "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question)
                == MessageBoxResult.Yes) {
                depthsData.Insert(iDepth, new DepthsData() {
                    Depth = string.Format("{0:g}", depthsData[iDepth].Depth)
                });

                this.soilSpringBents[m_intBentNo].soilSpringDepths.Insert(iDepth, new SoilSpringDepth() {
                    Depth = soilSpringBents[m_intBentNo].soilSpringDepths[iDepth].Depth,
                    DispForce = soilSpringBents[m_intBentNo].soilSpringDepths[iDepth].DispForce,
                    VerticalDispForce = soilSpringBents[m_intBentNo].soilSpringDepths[iDepth].VerticalDispForce,
                });
            }
        }

        /// <summary>
        /// Opens the user p-y dialog with the current text and recreate flag. On OK it keeps the
        /// returned text and flag, regenerates horizontal springs with userpy true and returns the
        /// view to support 0.
        /// </summary>
        private void btnCalculateFromUserpy_Click(Object sender, RoutedEventArgs e) {
            Userpy userpy = new Userpy();

            userpy.msbDoc = msbDoc;
            userpy.soilSprings = this;
            userpy.m_strData = m_strUserpy;
            userpy.Owner = this;
            userpy.usingpyDepthsToRecreatePileNodes= usingpyDepthsToRecreatePileNodes;

            CopyList();

            Boolean? blUserpyResult = userpy.ShowDialog();

            if (blUserpyResult == true) {
                usingpyDepthsToRecreatePileNodes = userpy.usingpyDepthsToRecreatePileNodes;

                m_strUserpy = userpy.m_strData;

                Boolean userpy1 = true;
                int i = TransferToPartialListViewForHorizontalSprings(userpy1);

                m_intPreviousBentIndex = 0;
                lbxBentNumber.SelectedIndex = 0;

                UpdateDepthList();
            }
        }

        /// <summary>
        /// Stores the choice on msbDoc so Window_Loaded can restore it the next time the window
        /// opens; changes made during loading are ignored.
        /// </summary>
        private void cboBent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }
            if(this.cboBent.SelectedIndex >= 0 && msbDoc != null)
            {
                msbDoc.updateSoilSpringSelection = this.cboBent.SelectedIndex;
            }
        }

        /// <summary>
        /// Same persistence for the vertical-spring combo.
        /// </summary>
        private void cboBentForVerticalSprings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }
            if(this.cboBentForVerticalSprings.SelectedIndex >= 0 && msbDoc != null)
            {
                msbDoc.updateVerticalSoilSpringSelection = this.cboBentForVerticalSprings.SelectedIndex;
            }
        }

        /// <summary>
        /// Opens the t-z/Q-z dialog with both current texts. The supports are flattened first so
        /// that the snapshot taken by CopyList includes unsaved edits. On OK both texts are kept
        /// and the vertical springs of the chosen supports are regenerated.
        /// </summary>
        private void btnCalculateFromUserTzAndQz_Click(Object sender, RoutedEventArgs e) {
            Usertz userTz = new Usertz();

            userTz.msbDoc = msbDoc;
            userTz.soilSprings = this;
            userTz.m_strData = m_strUsertz;
            userTz.m_strDataQz = m_strUserQz;
            userTz.Owner = this;

            TransferFromListView();

            CopyList();

            Boolean? blUsertzResult = userTz.ShowDialog();
            if (blUsertzResult == true) {
                m_strUsertz = userTz.m_strData;
                m_strUserQz = userTz.m_strDataQz;

                Int32 iSpringPositive = TransferToPartialListViewForVerticalSprings();

                m_intPreviousBentIndex = 0;
                lbxBentNumber.SelectedIndex = 0;

                UpdateDepthList();
            }
        }

        /// <summary>
        /// Regenerates only the vertical curves: selected supports get curves computed from the
        /// parsed t-z data at their existing depths, and unselected supports get their vertical
        /// curves back from soilSpringBentsPrev. Depth values and horizontal curves are not
        /// touched. Returns the number of depths handled.
        /// </summary>
        private Int32 TransferToPartialListViewForVerticalSprings() {
            int iAddedVertSoilSpringStart = 0;
            Int32 i, j;
            double[] strSpan = new double[1];
            Int32 iBents = 0;   // the number of soil springs

            //@2019/08/29: Added cboBentForVerticalSPrings control to replace rbBent1.. and chkAllBentsForVerticalSprings controls
            int iSelect = cboBentForVerticalSprings.SelectedIndex;
            // Decodes cboBentForVerticalSprings with the same index layout as in the horizontal
            // case.
            int[] chkSelections = new int[msbDoc.m_intNumberOfSpans + 1];
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                chkSelections[i] = 1;
            }
            if (iSelect != 0)
            {
                if (iSelect == 1)
                {
                    chkSelections[0] = chkSelections[msbDoc.m_intNumberOfSpans] = 0;
                }
                else if (iSelect == 2)
                {
                    for (j = 1; j < msbDoc.m_intNumberOfSpans; j++)
                    {
                        chkSelections[j] = 0;
                    }
                }
                else if (iSelect <= msbDoc.m_intNumberOfSpans + 3)
                {
                    for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                    {
                        chkSelections[i] = 0;
                    }
                    chkSelections[iSelect - 3] = 1;
                }
            }

            // Parsing replaces the shared depth, displacement and force arrays; on failure nothing
            // is changed and 0 is returned.
            if (!CalculateUsertz()) return iBents;

            int temppositive = 0;
            for (i = 0; i < soilSpringBents.Count; i++) {
                if (chkSelections[i] == 1) {
                    int iDirection = 1;

                    // Vertical springs always use CalculateSpringsOLD with direction 1, so the
                    // displacements of the first t-z header apply to every depth, and a non-empty
                    // Q-z text sets the curve of the deepest depth.
                    String[] strDispForceSpringInfo = CalculateSpringsOLD(i, iDirection);
                    iAddedVertSoilSpringStart = soilSpringBents[i].soilSpringDepths.Count;

                    for (j = 0; j < iAddedVertSoilSpringStart; j++) {
                        this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce = strDispForceSpringInfo[j];
                    }
                    iBents += iAddedVertSoilSpringStart;
                    temppositive += iAddedVertSoilSpringStart;
                }
                else {
                    for (j = 0; j < soilSpringBentsPrev[i].soilSpringDepths.Count; j++) {
                        // Restores each depth by index from the snapshot taken just before the
                        // dialog opened.
                        this.soilSpringBents[i].soilSpringDepths[j].VerticalDispForce = soilSpringBentsPrev[i].soilSpringDepths[j].VerticalDispForce;
                    }

                    iBents += soilSpringBentsPrev[i].soilSpringDepths.Count;
                    if (!msbDoc.ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iAddedVertSoilSpringStart, ref strSpan)) {
                        return iBents;
                    }
                    temppositive += iAddedVertSoilSpringStart;
                }
            }

            return iBents;
        }

        /// <summary>
        /// Builds one horizontal curve text per depth of a support. The force of depth i comes from
        /// the i-th parsed header, matched by position rather than by depth value, scaled by the
        /// depth's zone length. The parse must therefore have at least as many headers as the
        /// support has depths, and the support needs at least two depths. Returns null for an
        /// out-of-range support.
        /// </summary>
        private String[] CalculateSprings(Int32 bentNo, Int32 springDirection) {
            String[] strDispForceSpringInfo = null;
            String strDispSpringInfo = "";
            if (bentNo < 0 || bentNo >= soilSpringBents.Count) {
                return strDispForceSpringInfo;
            }
            int iDepths = soilSpringBents[bentNo].soilSpringDepths.Count;

            int[] iSprings = new Int32[iDepths];
            for (int i = 0; i < iDepths; i++) {
                iSprings[i] = this.m_intNumDepthSoilSprings[i];
            }

            double[] strDepth = new double[iDepths];
            double[][] springsDefl = new double[iDepths][];

            for (int i = 0; i < iDepths; i++) {

                springsDefl[i] = new Double[iSprings[i]];

                strDepth[i] = soilSpringBents[bentNo].soilSpringDepths[i].Depth;
            }

            double trib = 0.0, trib2 = 0.0;
            // Zones run from each depth to the midpoints next to it: the first depth from itself
            // to the midpoint below, the last from the midpoint above to itself. For depths 0, 2
            // and 5 the zone lengths are 1, 2.5 and 1.5.
            for (int i = 0; i < iDepths; i++) {
                if (i == 0) {
                    trib2 = (strDepth[i] + strDepth[i + 1]) / 2.0;
                    trib = strDepth[i];
                }
                else if (i == iDepths - 1) {
                    trib2 = strDepth[i];
                    trib = (strDepth[i] + strDepth[i - 1]) / 2.0;
                }
                else {
                    trib = (strDepth[i] + strDepth[i - 1]) / 2.0;
                    trib2 = (strDepth[i] + strDepth[i + 1]) / 2.0;
                }
                for (int k = 0; k < iSprings[i]; k++) {
                    springsDefl[i][k] = Math.Abs(trib - trib2) * m_dbSoilSpringForce[i][k];
                }
            }
            double[] conv_x = new double[iSprings[iDepths - 1]];
            double[] conv_y = new double[iSprings[iDepths - 1]];

            for (int k = 0; k < iSprings[iDepths - 1]; k++) {
                conv_x[k] = m_dbSoilSpringDisp[iDepths - 1][k];
                conv_y[k] = springsDefl[iDepths - 1][k];
            }


            String sTemp = "";
            Char[] separator = { '\r', '\n' };

            String[] strTemp = null;

            double yb = 0.0;
            double yt = 0.0;

            if (springDirection == 1) { // vertical

                strTemp = m_strUserQz.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

                for (int k = 0; k < strTemp.Length; k++) {
                    String[] Value = strTemp[k].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

                    if (Value[0].Trim().Length > 0 && Value.Length == 2) {
                        yb = Convert.ToDouble(Value[0]);
                        yt = Convert.ToDouble(Value[1]) * yb;
                        double z1 = msbDoc.Interp(conv_x, conv_y, yb, iSprings[iDepths - 1]);
                        double yy = yt + z1;
                        sTemp = sTemp + string.Format("{0:g} {1:g}", yb, yy);
                    }
                    if (k < strTemp.Length - 1) {
                        sTemp = sTemp + "\r\n";
                    }
                }

            }

            String strAllSprings = "";
            strDispForceSpringInfo = new String[iDepths];
            for (int i = 0; i < iDepths; i++) {
                for (int k = 0; k < iSprings[i]; k++) {
                    // A zero force is written as 1e-50 rather than 0.
                    if (springsDefl[i][k] == 0.0)
                        springsDefl[i][k] = 1e-50;

                    // Each depth's pairs become "disp force" lines joined by CRLF, using that
                    // header's own displacements.
                    if (k == 0) {
                        strDispSpringInfo = string.Format("{0:g} {1:g}", m_dbSoilSpringDisp[i][k], springsDefl[i][k]);
                        strAllSprings = strDispSpringInfo;
                    }
                    else {
                        strAllSprings = string.Format("{0}\r\n{1:g} {2:g}", strDispSpringInfo, m_dbSoilSpringDisp[i][k], springsDefl[i][k]);
                    }
                    strDispSpringInfo = strAllSprings;
                }
                // A vertical curve left empty, as happens when its header has no pairs, falls back
                // to the document's default vertical curve.
                if (springDirection == 1 && strDispSpringInfo == "")
                    strDispSpringInfo = msbDoc.strVerticalSoilSpringInfo1;

                strDispForceSpringInfo[i] = strDispSpringInfo;
            }

            return strDispForceSpringInfo;
        }

        /// <summary>
        /// Integrates the parsed per-unit curves over each depth's zone of a support, using 20
        /// midpoint slices per zone, and returns one curve text per depth. The pair count and the
        /// displacements come from the first header, so every header must have at least that many
        /// pairs. For direction 1, a non-empty Q-z text replaces the curve of the deepest depth.
        /// Returns null for an out-of-range support.
        /// </summary>
        private String[] CalculateSpringsOLD(Int32 bentNo, Int32 springDirection) {
            String[] strDispForceSpringInfo = null;
            String strDispSpringInfo = "";

            if (bentNo < 0 || bentNo >= soilSpringBents.Count) {
                return strDispForceSpringInfo;
            }

            Int32 iDepths = soilSpringBents[bentNo].soilSpringDepths.Count;

            Int32 iPointSegments = 20;      //determines the accruracy of the calcs. more pts = more accurate, but more calc time
            Int32 iSprings = m_intNumDepthSoilSprings[0];   //number of springs per depth, checks at depth 0
            double[] strSpanLength = new double[iDepths];  //depths of springs in the bents

            // Zero-initialised by the language, so the helper calls below can add into it; middle
            // depths receive two contributions.
            double[,] springs = new Double[iDepths, iSprings];

            for (int i = 0; i < iDepths; i++) {
                strSpanLength[i] = soilSpringBents[bentNo].soilSpringDepths[i].Depth;
            }

            double trib_t = 0.0;
            double trib_b = 0.0;

            // For depths 0, 2 and 5 the integrated zones are 0 to 1 for the first depth, 1 to 2
            // plus 2 to 3.5 for the middle one, and 3.5 to 5 for the last.
            for (int i = 0; i < iDepths; i++) {
                if (i == 0) //for the first depth. checked from first depth to depth between first and second
                {
                    trib_b = (strSpanLength[i] + strSpanLength[i + 1]) / 2.0;
                    CalculateSpringsBasedonpyOrTz(strSpanLength[i], trib_b, iPointSegments, iSprings, springs, i);
                }
                else if (i == iDepths - 1) //for the last depth. checked from depth between last and second to last depth
                {
                    trib_t = (strSpanLength[i] + strSpanLength[i - 1]) / 2.0;
                    CalculateSpringsBasedonpyOrTz(trib_t, strSpanLength[i], iPointSegments, iSprings, springs, i);
                }
                else //for all inbtw. checked from depth between current depth and previous depth to depth between current depth and next depth
                {
                    trib_t = (strSpanLength[i] + strSpanLength[i - 1]) / 2.0;
                    CalculateSpringsBasedonpyOrTz(trib_t, strSpanLength[i], iPointSegments, iSprings, springs, i);

                    trib_b = (strSpanLength[i] + strSpanLength[i + 1]) / 2.0;
                    CalculateSpringsBasedonpyOrTz(strSpanLength[i], trib_b, iPointSegments, iSprings, springs, i);
                }
            }

            // Curve of the deepest depth, integrated spring against the first header's
            // displacements, used to interpolate the Q-z points.
            double[] conv_x = new double[iSprings];
            double[] conv_y = new double[iSprings];

            for (int k = 0; k < iSprings; k++) {
                conv_x[k] = m_dbSoilSpringDisp[0][k];
                conv_y[k] = springs[iDepths - 1, k];
            }

            String sTemp = "";

            Char[] separator = { '\r', '\n' };
            String[] strTemp = null;
            // Each Q-z line "a b" gives displacement a and force b × a plus the deepest curve
            // interpolated at a; for example, "0.5 100" gives 50 plus that interpolated value.
            // Lines without exactly two values add nothing but the CRLF separator.
            if (springDirection == 1) {
                strTemp = m_strUserQz.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

                for (int k = 0; k < strTemp.Length; k++) {
                    String[] Value = strTemp[k].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

                    if (Value[0].Trim().Length > 0 && Value.Length == 2) {
                        double yb = Convert.ToDouble(Value[0]);
                        double yt = Convert.ToDouble(Value[1]) * yb;
                        double z1 = msbDoc.Interp(conv_x, conv_y, yb, iSprings);
                        double yy = yt + z1;
                        sTemp = sTemp + string.Format("{0:g} {1:g}", yb, yy);
                    }
                    if (k < strTemp.Length - 1) {
                        sTemp = sTemp + "\r\n";
                    }
                }

            }

            String strAllSprings = "";
            strDispForceSpringInfo = new String[iDepths];
            for (int i = 0; i < iDepths; i++) {
                for (int k = 0; k < iSprings; k++) {
                    if (springs[i, k] == 0.0)
                        springs[i, k] = 1e-50;

                    if (k == 0) {
                        strDispSpringInfo = string.Format("{0:g} {1:g}", m_dbSoilSpringDisp[0][k], springs[i, k]);
                        strAllSprings = strDispSpringInfo;
                    }
                    else {
                        strAllSprings = string.Format("{0}\r\n{1:g} {2:g}", strDispSpringInfo, m_dbSoilSpringDisp[0][k], springs[i, k]);
                    }
                    strDispSpringInfo = strAllSprings;
                }
                if (springDirection == 1 && strDispSpringInfo == "")
                    strDispSpringInfo = msbDoc.strVerticalSoilSpringInfo1;

                strDispForceSpringInfo[i] = strDispSpringInfo;
            }
            // The deepest depth is the only one whose vertical curve includes the Q-z term.
            if (springDirection == 1 && sTemp.Length > 0)
                strDispForceSpringInfo[iDepths - 1] = sTemp;
            return strDispForceSpringInfo;
        }
        /// <summary>
        /// Splits the interval between the two depths into numSegments equal slices. At each slice
        /// midpoint it interpolates, for every pair index j, the force across the header depths,
        /// then adds force × slice length to Springs[iDepth, j]. For example, 1 to 2 with 20 slices
        /// gives a height of 0.05 and midpoints 1.025 to 1.975; in US units each slice weighs 0.6.
        /// </summary>
        private void CalculateSpringsBasedonpyOrTz(double upperDepth, double lowerDepth, int numSegments, int numSprings, double[,] Springs, int iDepth) {
            double intHeight = Math.Abs(lowerDepth - upperDepth) / numSegments;
            double intPointZ = 0.0;
            double dbLengthOfSegment = intHeight;
            // changed from 24 to 12  @2010/01/04
            if (msbDoc.m_intUnit == 1) { // US
                // Slice length is converted from feet to inches, as in the tributary scaling of
                // CalculateUserpy.
                dbLengthOfSegment *= 12.0f;
            }

            Double[] dbForce = new Double[m_intNumOfSoilSpringDepth];
            double dbSprings = 0.0;

            for (int i = 0; i < numSegments; i++) {
                intPointZ = upperDepth + (i + 0.5) * intHeight;

                for (int j = 0; j < numSprings; j++) {
                    for (int k = 0; k < m_intNumOfSoilSpringDepth; k++) {
                        // Column j across all headers, so every header must have at least
                        // numSprings pairs.
                        dbForce[k] = m_dbSoilSpringForce[k][j];
                    }
                    dbSprings = msbDoc.Interp(m_dbSoilSpringDepth, dbForce, intPointZ, m_intNumOfSoilSpringDepth);

                    // Adds rather than assigns, because middle depths are integrated in two calls.
                    Springs[iDepth, j] += dbSprings * dbLengthOfSegment;
                }
            }
        }

        /// <summary>
        /// Parses m_strUsertz with the same three passes as CalculateUserpy, but requires no
        /// minimum number of depths and stores the forces unscaled for integration in
        /// CalculateSpringsOLD.
        /// </summary>
        private Boolean CalculateUsertz() {
            String strInputData = this.m_strUsertz;
            m_intNumOfSoilSpringDepth = 0; // initialize number of soil spring depth
            Int32 i;

            Char[] separator = { '\r', '\n' };
            String[] strLines = strInputData.Split(separator, System.StringSplitOptions.RemoveEmptyEntries);

            for (i = 0; i < strLines.Length; i++) {
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    m_intNumOfSoilSpringDepth++;
                }
                else if (strValue.Length >= 3) {
                    // Rejected before any allocation, leaving the earlier parse results in place.
                    MessageBox.Show("Each row cannot have more than 2 values.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }

            m_dbSoilSpringDepth = new System.Double[m_intNumOfSoilSpringDepth];
            m_intNumDepthSoilSprings = new Int32[m_intNumOfSoilSpringDepth];

            Int32 iDepth = 0;
            for (i = 0; i < strLines.Length; i++) {
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    m_dbSoilSpringDepth[iDepth] = Convert.ToDouble(strLines[i]);
                    iDepth++;
                }
                else {
                    m_intNumDepthSoilSprings[iDepth - 1]++;
                }
            }

            m_dbSoilSpringDisp = new System.Double[m_intNumOfSoilSpringDepth][];
            for (i = 0; i < m_intNumOfSoilSpringDepth; i++) {
                m_dbSoilSpringDisp[i] = new System.Double[m_intNumDepthSoilSprings[i]];
            }

            m_dbSoilSpringForce = new System.Double[m_intNumOfSoilSpringDepth][];
            for (i = 0; i < m_intNumOfSoilSpringDepth; i++) {
                m_dbSoilSpringForce[i] = new System.Double[m_intNumDepthSoilSprings[i]];
            }

            Int32 iOrder = 0;
            iDepth = 0;
            for (i = 0; i < strLines.Length; i++) {
                String[] strValue = strLines[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (strValue.Length == 1) {
                    iDepth++;
                    iOrder = 0;
                }
                else if (strValue.Length == 2) {
                    m_dbSoilSpringDisp[iDepth - 1][iOrder] = Convert.ToDouble(strValue[0]);
                    m_dbSoilSpringForce[iDepth - 1][iOrder] = Convert.ToDouble(strValue[1]);
                    iOrder++;
                }
            }

            return true;
        }

        private void btnViewCurve_Click(Object sender, RoutedEventArgs e) {
            // Plots the horizontal curve text box.
            PlotCurve(0);
        }

        private void btnViewCurve2_Click(Object sender, RoutedEventArgs e) {
            // Plots the vertical curve text box.
            PlotCurve(1);
        }

        /// <summary>
        /// Plots the text currently in the chosen box, even if unsaved. It parses the text as
        /// pairs, prepends the origin and passes a flat x, y array to the viewer. For example, "0.1
        /// 5\r\n0.5 20" gives 2 pairs and the data 0, 0, 0.1, 5, 0.5, 20.
        /// </summary>
        private void PlotCurve(Int32 num) {
            String strData = txtSoilSpringData.Text;

            if (num == 1) // 06/01/2016 for Vertical spring plot
                strData = txtVerticalSoilSpringData.Text;

            Int32 iLengthOfData = 0;
            double[] pDbData = new double[1];

            if (!msbDoc.ConvertStringToNumbers(strData, 2, ref iLengthOfData, ref pDbData)) {
                MessageBox.Show("Error in processing Soil Spring data!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // One extra pair is allocated for the (0, 0) point placed first.
            double[] dbData = new double[(iLengthOfData + 1) * 2];
            dbData[0] = 0.0f;
            dbData[1] = 0.0f;

            for (Int32 i = 0; i < iLengthOfData * 2; i++) {
                dbData[i + 2] = pDbData[i];
            }

            ViewCurve dlgSoilSpring = new ViewCurve();
            dlgSoilSpring.msbDoc = msbDoc;
            dlgSoilSpring.m_strTitle = "Soil Spring Force-Displacement Curve";

            String strLength = "";
            String strForce = "";

            // Axis units follow the curve convention, with displacement in inches for US; other
            // unit values leave the labels blank.
            if (msbDoc.m_intUnit == 0) { // SI
                strLength = "(m)";
                strForce = "(kN)";
            }
            else if (msbDoc.m_intUnit == 1) { // US
                strLength = "(in)";
                strForce = "(kips)";
            }

            dlgSoilSpring.m_strXTitle = "Displacement " + strLength;
            dlgSoilSpring.m_strYTitle = "Force " + strForce;

            dlgSoilSpring.m_dbData = dbData;

            dlgSoilSpring.Owner = this;
            dlgSoilSpring.ShowDialog();
        }
    }

    /// <summary>
    /// One editable row of the depth grid; the depth stays as text and raises PropertyChanged so
    /// that the bound grid updates when it is set in code.
    /// </summary>
    public class DepthsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strDepth;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string Depth
        {
            get { return m_strDepth; }
            set { m_strDepth = value; OnPropertyChanged("Depth"); }
        }

        /// <summary>
        /// True only when the text parses as a double with the current culture; null or empty text
        /// gives false, which makes CheckValid reject the grid.
        /// </summary>
        public bool Valid
        {
            get { Double dbDepth; return Double.TryParse(m_strDepth, out dbDepth); }
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate to invoke.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
