/*
 * Shows and edits a table of repair quantities in a grid. Each row is one damage state of one
 * performance group, and each of the 29 cells is one repair item. On load, the window builds a
 * label for each bent column and uses these labels to name the rows. It then copies
 * pbee.m_dbPBEERepair_DS into RepairData rows, which the XAML binds through DataContext. Edits
 * stay in these text rows until OK, which checks every row with RepairData.Valid, writes the
 * numbers back into the same array and saves them with pbee.WritePBEERepairsToFile. Edit All
 * round-trips the rows through an EditAll text dialog, and Reset reloads defaults from pbee; both
 * reuse the row labels built on load, so msbDoc and pbee must be set before the window is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for Repair.xaml
    /// </summary>
    public partial class Repair : Window
    {
        public BridgeSpanData bridgeSpanData;
        public BridgeSpans bridgeSpans;
        private Int32 m_intNumberOfSpans;
        /// <summary>
        /// Must be assigned by the caller before the window loads; Window_Loaded reads the bent and
        /// column counts from it, and Edit All uses its ConvertStringToNumbers.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Holds the repair table, the group labels and the save and default routines; the window
        /// reads and writes its m_dbPBEERepair_DS array directly rather than keeping its own
        /// numeric copy.
        /// </summary>
        public PBEE pbee;
        /// <summary>
        /// 29 repair item names, the same count as the C1–C29 cells of each grid row.
        /// </summary>
        private string[] strPBEEItemName;
        /// <summary>
        /// Unit text for each item, paired by index with strPBEEItemName.
        /// </summary>
        private string[] dbPBEERepair_Unit;
        /// <summary>
        /// One label per bent column, filled in Window_Loaded in bent order and then column order;
        /// its length is msbDoc.m_intTotalNumberOfColumns.
        /// </summary>
        private string[] strCol;
        /// <summary>
        /// Row-label suffix for each row of the repair table, indexed like the first dimension of
        /// pbee.m_dbPBEERepair_DS; built on load and reused by Edit All and Reset, and entries
        /// never assigned stay null.
        /// </summary>
        private string[] strRepairs;
        private int numOrgPGs = 11;

        /// <summary>
        /// Only sets up binding and the fixed item tables; the rows need msbDoc and pbee, so they
        /// are built later in Window_Loaded, after the caller has assigned them.
        /// </summary>
        public Repair()
        {
            InitializeComponent();

            // Lets the XAML bind to properties of this window, in particular the RepairData
            // collection.
            this.DataContext = this;
            // Created once here and afterwards only cleared and refilled, never replaced, so the
            // collection object stays the same and ObservableCollection reports each Add and Clear
            // to whatever is bound to it.
            RepairData = new ObservableCollection<RepairData>();

            strPBEEItemName = new string[] { "Structure excavation",            // 0
                                             "Structure backfill",              // 1
                                             "Temporary support (superstructure)",  // 2
                                             "Temporary support (abutment)",           // 3
                                             "Structural concrete (bridge)",      // 4
                                             "Structural concrete (footing)",    // 5
                                             "Structural concrete (approach slab)", // 6
                                             "Aggregate base (approach slab)",  // 7   
                                             "Bar reinforcing steel (bridge)",  // 8
                                             "Bar reinforcing steel (footing, retaining wall)", // 9
                                             "Epoxy inject cracks",             // 10
                                             "Repair minor spalls",             // 11
                                             "Column steel casing",             // 12
                                             "Joint seal assembly",             // 13
                                             "Elastomeric bearings",            // 14
                                             "Drill and bond dowel",            // 15
                                             "Furnish steel pipe pile",         // 16
                                             "Drive steel pipe pile",           // 17
                                             "Drive abutment pipe pile",        // 18
                                             "Asphalt concrete",                // 19
                                             "Mud jacking",                     // 20
                                             "Bridge removal (column)",         // 21
                                             "Bridge removal (portion)",        // 22
                                             "Approach slab removal",           // 23
                                             "Clean deck for methacrylate",     // 24
                                             "Furnish methacrylate",            // 25
                                             "Treat bridge deck",               // 26
                                             "Barrier rail",                    // 27
                                             "Re-center column"};               // 28

            // Entry k is the unit for item k of strPBEEItemName, as the names repeated beside each
            // entry show, so the two arrays have to be edited together to keep the pairing.
            dbPBEERepair_Unit = new string[] { "Cubic Yard (CY)",   // "Structure excavation",            // 0
                                             "Cubic Yard (CY)",     // "Structure backfill",              // 1
                                             "Squre Foot (SF)",     // "Temporary support(superstructure)",  // 2
                                             "Squre Foot (SF)",     // "Temporary support(abutment)",           // 3
                                             "Cubic Yard (CY)",     // "Structural concrete (bridge)",      // 4
                                             "Cubic Yard (CY)",     // "Structural concrete (footing)",    // 5
                                             "Cubic Yard (CY)",     // "Structural concrete (approach slab)", // 6
                                             "Cubic Yard (CY)",     // "Aggregate base (approach slab)",  // 7   
                                             "Pound (LB)",          // "Bar reinforcing steel (bridge)",  // 8
                                             "Pound (LB)",          // "Bar reinforcing steel (footing, retaining wall)", // 9
                                             "Linear Foot (LF)",    // "Epoxy inject cracks",             // 10
                                             "Squre Foot (SF)",     // "Repair minor spalls",             // 11
                                             "Pound (LB)",          // "Column steel casing",             // 12
                                             "Linear Foot (LF)",    // "Joint seal assembly",             // 13
                                             "Each (EA)",           // "Elastomeric bearings",            // 14
                                             "Linear Foot (LF)",    // "Drill and bond dowel",            // 15
                                             "Linear Foot (LF)",    // "Furnish steel pipe pile",         // 16
                                             "Each (EA)",           // "Drive steel pipe pile",           // 17
                                             "Each (EA)",           // "Drive abutment pipe pile",        // 18
                                             "TON",                 // "Asphalt concrete",                // 19
                                             "Cubic Yard (CY)",     // "Mud jacking",                     // 20
                                             "Cubic Yard (CY)",     // "Bridge removal (column)",         // 21
                                             "Cubic Yard (CY)",     // "Bridge removal(portion)",        // 22
                                             "Cubic Yard (CY)",     // "Approach slab removal",           // 23
                                             "Squre Foot (SF)",     // "Clean deck for methacrylate",     // 24
                                             "Gallon (GAL)",        // "Furnish methacrylate",            // 25
                                             "Squre Foot (SF)",     // "Treat bridge deck",               // 26
                                             "Linear Foot (LF)",    // "Barrier rail",                    // 27
                                             "Each (EA)" };         // "Recenter column"                  // 28
        }

        /// <summary>
        /// Grid rows, one per row of pbee.m_dbPBEERepair_DS and in the same order; btnOK_Click
        /// relies on grid row i matching array row i.
        /// </summary>
        public ObservableCollection<RepairData> RepairData
        {
            get;
            set;
        }

        /// <summary>
        /// Turns the repair array into grid rows when the window loads. Preconditions: the array
        /// has at least 29 columns and at least eight rows per bent column, pbee.strPGLabel has an
        /// entry for every group of four rows, and the bent columns counted below fit in
        /// m_intTotalNumberOfColumns. If any of these fails, an IndexOutOfRangeException stops the
        /// loading.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int lastSpanIndex = msbDoc.m_intTotalNumberOfColumns;
            int[] selectedIndes = new int[numOrgPGs * 4]; // number of PBEE items x 4 DSs
            int i;
            int kk = 0;

            for (i = 0; i < 4; i++)
                selectedIndes[i] = i;
            for (i = 4; i < 8; i++)
                selectedIndes[i] = (lastSpanIndex - 1) * 4 + i;
            for (i = 8; i < 44; i++)
                selectedIndes[i] = (lastSpanIndex - 1) * 8 + i;

            // Refers to the same array object as pbee.m_dbPBEERepair_DS, not a copy; this method
            // only reads it, and only btnOK_Click writes to it.
            double[,] adjustPBEE = pbee.m_dbPBEERepair_DS;
            int jj = 0;
            int ii = 0;

            // strCol gets one entry per bent column; ii below is the running index into it across
            // all bents.
            strCol = new string[msbDoc.m_intTotalNumberOfColumns];
            string[] strColBridgeRemoval = new string[msbDoc.m_intTotalNumberOfColumns];

            // Walks the first m_intNumberOfSpans − 1 entries of m_lstBentMeshData and numbers the
            // bents from 2. For example, with 3 spans, where bent 0 has one column and bent 1 has
            // two, strCol becomes " (Bent 2)", " (Bent 3: Col. 1)", " (Bent 3: Col. 2)", which
            // exactly fills it when m_intTotalNumberOfColumns is 3.
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                // A bent with one column, or with a count of zero, still takes exactly one slot
                // and gets a label without a column number.
                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns <= 1)
                {
                    strCol[ii] = string.Format(" (Bent {0:d})", i + 2);
                    strColBridgeRemoval[ii] = string.Format("{0:d})", i + 2);
                    ii++;
                }
                else
                {
                    // multi column bents
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    {
                        // Columns are numbered from 1 within each bent, while ii keeps counting
                        // across bents, so all labels form one flat sequence.
                        strCol[ii] = string.Format(" (Bent {0:d}: Col. {1:d})", i + 2, j + 1);
                        strColBridgeRemoval[ii] = string.Format("{0:d}-{1:d}", i + 2, j + 1);
                        ii++;
                    }
                }
            }

            // Sized to the table's row count; rows not written by the loops below keep a null
            // suffix.
            strRepairs = new string[adjustPBEE.GetLength(0)];

            // The first two blocks of rows get a column suffix, with four consecutive rows
            // (DS1–DS4) for each column. With 3 columns, rows 0–11 and then rows 12–23 are
            // labelled: column 0 four times, then column 1 four times, then column 2 four times.
            for (int itemIndex = 0; itemIndex < 2; itemIndex++)
            {
                for (int hh = 0; hh < msbDoc.m_intTotalNumberOfColumns; hh++)
                {
                    for (jj = 0; jj < 4; jj++)
                    {
                        strRepairs[kk] = strCol[hh];
                        kk++;
                    }
                }
            }

            // bridge removal (portion)
            kk = adjustPBEE.GetLength(0) - msbDoc.m_intTotalNumberOfColumns * 4;
            // The last m_intTotalNumberOfColumns × 4 rows get the same per-column labels; with 3
            // columns and 60 rows, kk starts at 48 and rows 48–59 are labelled. Rows between the
            // first blocks and this one stay null, and string.Format prints a null argument as an
            // empty string, so those rows carry no suffix.
            for (int hh = 0; hh < msbDoc.m_intTotalNumberOfColumns; hh++)
            {
                for (jj = 0; jj < 4; jj++)
                {
                    strRepairs[kk] = strCol[hh];
                    kk++;
                }
            }

            // Builds one grid row per table row. Row i belongs to group i / 4 and damage state i %
            // 4 + 1; for example, row 13 is labelled strPGLabel[3] followed by " DS2" and then
            // strRepairs[13].
            for (i = 0; i < adjustPBEE.GetLength(0); i++)
            {
                // ck steps across the columns. Object initializer assignments run in the order
                // written, so C1 takes column 0 and C29 takes column 28. ToString uses the current
                // culture, which is the same culture used by the parsing in Valid and btnOK_Click.
                int ck = 0;
                this.RepairData.Add(new RepairData()
                {
                    DS = string.Format("{0} DS{1:d}{2}", pbee.strPGLabel[(i / 4)], (i % 4) + 1, strRepairs[i]),
                    C1 = adjustPBEE[i, ck++].ToString(),
                    C2 = adjustPBEE[i, ck++].ToString(),
                    C3 = adjustPBEE[i, ck++].ToString(),
                    C4 = adjustPBEE[i, ck++].ToString(),
                    C5 = adjustPBEE[i, ck++].ToString(),
                    C6 = adjustPBEE[i, ck++].ToString(),
                    C7 = adjustPBEE[i, ck++].ToString(),
                    C8 = adjustPBEE[i, ck++].ToString(),
                    C9 = adjustPBEE[i, ck++].ToString(),
                    C10 = adjustPBEE[i, ck++].ToString(),
                    C11 = adjustPBEE[i, ck++].ToString(),
                    C12 = adjustPBEE[i, ck++].ToString(),
                    C13 = adjustPBEE[i, ck++].ToString(),
                    C14 = adjustPBEE[i, ck++].ToString(),
                    C15 = adjustPBEE[i, ck++].ToString(),
                    C16 = adjustPBEE[i, ck++].ToString(),
                    C17 = adjustPBEE[i, ck++].ToString(),
                    C18 = adjustPBEE[i, ck++].ToString(),
                    C19 = adjustPBEE[i, ck++].ToString(),
                    C20 = adjustPBEE[i, ck++].ToString(),
                    C21 = adjustPBEE[i, ck++].ToString(),
                    C22 = adjustPBEE[i, ck++].ToString(),
                    C23 = adjustPBEE[i, ck++].ToString(),
                    C24 = adjustPBEE[i, ck++].ToString(),
                    C25 = adjustPBEE[i, ck++].ToString(),
                    C26 = adjustPBEE[i, ck++].ToString(),
                    C27 = adjustPBEE[i, ck++].ToString(),
                    C28 = adjustPBEE[i, ck++].ToString(),
                    C29 = adjustPBEE[i, ck++].ToString()
                });
            }
        }

        /// <summary>
        /// Commits the grid. Nothing is written unless every row passes Valid; then each cell goes
        /// back into the same row and column of pbee.m_dbPBEERepair_DS, the table is saved and the
        /// window closes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Validation comes first, so no array cell is overwritten while any row still holds
            // text that does not parse.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Grid row i is written to array row i. This lines up because Window_Loaded and Reset
            // add one row per array row in order, and Edit All keeps the row count unchanged.
            for (int i = 0; i < this.RepairData.Count; i++)
            {
                int jj = 0;
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C1);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C2);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C3);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C4);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C5);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C6);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C7);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C8);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C9);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C10);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C11);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C12);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C13);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C14);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C15);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C16);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C17);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C18);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C19);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C20);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C21);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C22);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C23);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C24);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C25);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C26);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C27);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C28);
                pbee.m_dbPBEERepair_DS[i, jj++] = Convert.ToDouble(this.RepairData[i].C29);
            }

            // Saving happens only after all rows are copied back, so the file receives the
            // complete updated table.
            pbee.WritePBEERepairsToFile();

            Close();
        }

        /// <summary>
        /// Returns true only when every row's Valid holds. It stops at the first failing row, and
        /// an empty collection counts as valid.
        /// </summary>
        private bool CheckValid()
        {
            for (int i = 0; i < this.RepairData.Count; i++)
            {
                if (!this.RepairData[i].Valid)
                    return false;
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void dgSpanLengths_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Offers all rows as plain text for bulk editing. Rows are checked first so the text
        /// handed to EditAll holds only numbers. The result replaces the grid rows but reaches pbee
        /// only if OK is pressed later.
        /// </summary>
        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The row count is fixed here; the rebuilt grid has exactly this many rows, whatever
            // number of lines the user returns.
            int numDamageStates = this.RepairData.Count;

            // The dialog gets msbDoc, and setting Owner ties it to this window.
            EditAll editAll = new EditAll();
            editAll.msbDoc = msbDoc;
            editAll.Owner = this;

            int i;
            string strData;
            string strDataAll = "";

            // Must equal the 29 cell properties serialised and rebuilt below; it is passed both to
            // the dialog and to the parser.
            int numCols = 29;
            // Each row becomes one line of its 29 cell texts separated by single spaces. Lines are
            // joined with CRLF and the last line has no trailing line break, so two rows give the
            // first row's 29 values, one CRLF, then the second row's 29 values.
            for (i = 0; i < numDamageStates; i++)
            {
                strData = "";
                strData += this.RepairData[i].C1;
                strData += " ";
                strData += this.RepairData[i].C2;
                strData += " ";
                strData += this.RepairData[i].C3;
                strData += " ";
                strData += this.RepairData[i].C4;
                strData += " ";
                strData += this.RepairData[i].C5;
                strData += " ";
                strData += this.RepairData[i].C6;
                strData += " ";
                strData += this.RepairData[i].C7;
                strData += " ";
                strData += this.RepairData[i].C8;
                strData += " ";
                strData += this.RepairData[i].C9;
                strData += " ";
                strData += this.RepairData[i].C10;
                strData += " ";
                strData += this.RepairData[i].C11;
                strData += " ";
                strData += this.RepairData[i].C12;
                strData += " ";
                strData += this.RepairData[i].C13;
                strData += " ";
                strData += this.RepairData[i].C14;
                strData += " ";
                strData += this.RepairData[i].C15;
                strData += " ";
                strData += this.RepairData[i].C16;
                strData += " ";
                strData += this.RepairData[i].C17;
                strData += " ";
                strData += this.RepairData[i].C18;
                strData += " ";
                strData += this.RepairData[i].C19;
                strData += " ";
                strData += this.RepairData[i].C20;
                strData += " ";
                strData += this.RepairData[i].C21;
                strData += " ";
                strData += this.RepairData[i].C22;
                strData += " ";
                strData += this.RepairData[i].C23;
                strData += " ";
                strData += this.RepairData[i].C24;
                strData += " ";
                strData += this.RepairData[i].C25;
                strData += " ";
                strData += this.RepairData[i].C26;
                strData += " ";
                strData += this.RepairData[i].C27;
                strData += " ";
                strData += this.RepairData[i].C28;
                strData += " ";
                strData += this.RepairData[i].C29;
                strDataAll += strData;
                if (i < numDamageStates - 1)
                    strDataAll += "\r\n";
            }

            // m_strData carries the text into the dialog and is read back from it afterwards;
            // m_intNumberOfCols is the same 29 that is later used to parse the edited text.
            editAll.m_strTitle = "Edit";
            editAll.m_strGroupBoxHeader = "Repair Data";
            editAll.m_strNumberInfo = "Please enter 29 numbers for each line below:";
            editAll.m_strData = strDataAll;
            editAll.m_intNumberOfCols = numCols;
            editAll.Owner = this;

            // The grid changes only when the dialog returns true; cancelling leaves every row as
            // it was.
            bool bRet = (Boolean)editAll.ShowDialog();

            int numLinesToRead = 0;
            double[] data = new double[1];

            if (bRet)
            {
                strDataAll = editAll.m_strData;
                // Parses the edited text into data, numCols values per line in line order, and
                // reports in numLinesToRead how many lines it read. On failure the method returns
                // before Clear, so the old rows stay in place.
                if (!msbDoc.ConvertStringToNumbers(strDataAll, numCols, ref numLinesToRead, ref data))
                    return;
                // Clearing and refilling happen in one pass, so the bound collection ends up with
                // numDamageStates rows again, each with its original label.
                this.RepairData.Clear();
                for (i = 0; i < numDamageStates; i++)
                {
                    // Lines the user supplied fill rows in order: cell k of row i is data[i × 29 +
                    // k], so C1 of row 2 is data[58]. Lines beyond numDamageStates are never read.
                    if (i < numLinesToRead)
                    {
                        // The {0:g} format uses the current culture, so the text it produces
                        // parses again in Valid and btnOK_Click.
                        this.RepairData.Add(new RepairData()
                        {
                            DS = string.Format("{0} DS{1:d}{2}", pbee.strPGLabel[(i / 4)], (i % 4) + 1, strRepairs[i]),
                            C1 = string.Format("{0:g}", data[i * numCols]),
                            C2 = string.Format("{0:g}", data[i * numCols + 1]),
                            C3 = string.Format("{0:g}", data[i * numCols + 2]),
                            C4 = string.Format("{0:g}", data[i * numCols + 3]),
                            C5 = string.Format("{0:g}", data[i * numCols + 4]),
                            C6 = string.Format("{0:g}", data[i * numCols + 5]),
                            C7 = string.Format("{0:g}", data[i * numCols + 6]),
                            C8 = string.Format("{0:g}", data[i * numCols + 7]),
                            C9 = string.Format("{0:g}", data[i * numCols + 8]),
                            C10 = string.Format("{0:g}", data[i * numCols + 9]),
                            C11 = string.Format("{0:g}", data[i * numCols + 10]),
                            C12 = string.Format("{0:g}", data[i * numCols + 11]),
                            C13 = string.Format("{0:g}", data[i * numCols + 12]),
                            C14 = string.Format("{0:g}", data[i * numCols + 13]),
                            C15 = string.Format("{0:g}", data[i * numCols + 14]),
                            C16 = string.Format("{0:g}", data[i * numCols + 15]),
                            C17 = string.Format("{0:g}", data[i * numCols + 16]),
                            C18 = string.Format("{0:g}", data[i * numCols + 17]),
                            C19 = string.Format("{0:g}", data[i * numCols + 18]),
                            C20 = string.Format("{0:g}", data[i * numCols + 19]),
                            C21 = string.Format("{0:g}", data[i * numCols + 20]),
                            C22 = string.Format("{0:g}", data[i * numCols + 21]),
                            C23 = string.Format("{0:g}", data[i * numCols + 22]),
                            C24 = string.Format("{0:g}", data[i * numCols + 23]),
                            C25 = string.Format("{0:g}", data[i * numCols + 24]),
                            C26 = string.Format("{0:g}", data[i * numCols + 25]),
                            C27 = string.Format("{0:g}", data[i * numCols + 26]),
                            C28 = string.Format("{0:g}", data[i * numCols + 27]),
                            C29 = string.Format("{0:g}", data[i * numCols + 28])
                        });
                    }
                    else
                    {
                        // Rows the text did not cover keep their label but get 0 in every cell;
                        // for example, returning 10 lines for 44 rows sets rows 10–43 to zeros.
                        this.RepairData.Add(new RepairData()
                        {
                            DS = string.Format("{0} DS{1:d}{2}", pbee.strPGLabel[(i / 4)], (i % 4) + 1, strRepairs[i]),
                            C1 = string.Format("{0:g}", 0),
                            C2 = string.Format("{0:g}", 0),
                            C3 = string.Format("{0:g}", 0),
                            C4 = string.Format("{0:g}", 0),
                            C5 = string.Format("{0:g}", 0),
                            C6 = string.Format("{0:g}", 0),
                            C7 = string.Format("{0:g}", 0),
                            C8 = string.Format("{0:g}", 0),
                            C9 = string.Format("{0:g}", 0),
                            C10 = string.Format("{0:g}", 0),
                            C11 = string.Format("{0:g}", 0),
                            C12 = string.Format("{0:g}", 0),
                            C13 = string.Format("{0:g}", 0),
                            C14 = string.Format("{0:g}", 0),
                            C15 = string.Format("{0:g}", 0),
                            C16 = string.Format("{0:g}", 0),
                            C17 = string.Format("{0:g}", 0),
                            C18 = string.Format("{0:g}", 0),
                            C19 = string.Format("{0:g}", 0),
                            C20 = string.Format("{0:g}", 0),
                            C21 = string.Format("{0:g}", 0),
                            C22 = string.Format("{0:g}", 0),
                            C23 = string.Format("{0:g}", 0),
                            C24 = string.Format("{0:g}", 0),
                            C25 = string.Format("{0:g}", 0),
                            C26 = string.Format("{0:g}", 0),
                            C27 = string.Format("{0:g}", 0),
                            C28 = string.Format("{0:g}", 0),
                            C29 = string.Format("{0:g}", 0)

                        });
                    }
                }
            }
        }

        /// <summary>
        /// Restores defaults after a Yes answer. pbee.DefaultDamageStatesAndRepairs changes the
        /// model immediately, before OK, and the grid is rebuilt from it. Labels come from the
        /// strRepairs built in Window_Loaded, so the default table must not have more rows than the
        /// one present at load.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Both No and Cancel leave the data untouched.
            if (MessageBox.Show("Do you want to reset Repairs (including Damage States) to default values?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            pbee.DefaultDamageStatesAndRepairs();
            this.RepairData.Clear();

            int jj = 0;
            // The field is read after the defaults call, so the grid shows whatever array pbee
            // holds at that point.
            double[,] adjustPBEE = pbee.m_dbPBEERepair_DS;

            for (int i = 0; i < adjustPBEE.GetLength(0); i++)
            {
                // jj restarts at column 0 for every row; as in Window_Loaded, C1–C29 take columns
                // 0–28 in the order written.
                jj = 0;
                this.RepairData.Add(new RepairData()
                {
                    DS = string.Format("{0} DS{1:d}{2}", pbee.strPGLabel[(i / 4)], (i % 4) + 1, strRepairs[i]),
                    C1 = adjustPBEE[i, jj++].ToString(),
                    C2 = adjustPBEE[i, jj++].ToString(),
                    C3 = adjustPBEE[i, jj++].ToString(),
                    C4 = adjustPBEE[i, jj++].ToString(),
                    C5 = adjustPBEE[i, jj++].ToString(),
                    C6 = adjustPBEE[i, jj++].ToString(),
                    C7 = adjustPBEE[i, jj++].ToString(),
                    C8 = adjustPBEE[i, jj++].ToString(),
                    C9 = adjustPBEE[i, jj++].ToString(),
                    C10 = adjustPBEE[i, jj++].ToString(),
                    C11 = adjustPBEE[i, jj++].ToString(),
                    C12 = adjustPBEE[i, jj++].ToString(),
                    C13 = adjustPBEE[i, jj++].ToString(),
                    C14 = adjustPBEE[i, jj++].ToString(),
                    C15 = adjustPBEE[i, jj++].ToString(),
                    C16 = adjustPBEE[i, jj++].ToString(),
                    C17 = adjustPBEE[i, jj++].ToString(),
                    C18 = adjustPBEE[i, jj++].ToString(),
                    C19 = adjustPBEE[i, jj++].ToString(),
                    C20 = adjustPBEE[i, jj++].ToString(),
                    C21 = adjustPBEE[i, jj++].ToString(),
                    C22 = adjustPBEE[i, jj++].ToString(),
                    C23 = adjustPBEE[i, jj++].ToString(),
                    C24 = adjustPBEE[i, jj++].ToString(),
                    C25 = adjustPBEE[i, jj++].ToString(),
                    C26 = adjustPBEE[i, jj++].ToString(),
                    C27 = adjustPBEE[i, jj++].ToString(),
                    C28 = adjustPBEE[i, jj++].ToString(),
                    C29 = adjustPBEE[i, jj++].ToString()
                });
            }
        }
    }

    /// <summary>
    /// Row view model for the grid. DS is the row label, C1–C29 hold the cell values as text so any
    /// input can be stored, and Valid tells whether all 29 cells parse as numbers.
    /// </summary>
    public class RepairData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strDS;
        private string m_strC1;
        private string m_strC2;
        private string m_strC3;
        private string m_strC4;
        private string m_strC5;
        private string m_strC6;
        private string m_strC7;
        private string m_strC8;
        private string m_strC9;
        private string m_strC10;
        private string m_strC11;
        private string m_strC12;
        private string m_strC13;
        private string m_strC14;
        private string m_strC15;
        private string m_strC16;
        private string m_strC17;
        private string m_strC18;
        private string m_strC19;
        private string m_strC20;
        private string m_strC21;
        private string m_strC22;
        private string m_strC23;
        private string m_strC24;
        private string m_strC25;
        private string m_strC26;
        private string m_strC27;
        private string m_strC28;
        private string m_strC29;

        /// <summary>
        /// Raised by every setter, so bound cells refresh when code assigns a value, as Edit All
        /// and Reset do when they rebuild rows.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Label only; it is not part of Valid.
        /// </summary>
        public string DS
        {
            get { return m_strDS; }
            set { m_strDS = value; OnPropertyChanged("DS"); }
        }

        /// <summary>
        /// Each Ck setter stores the raw text without checking it; checking is left to Valid, which
        /// runs when OK or Edit All is pressed.
        /// </summary>
        public string C1
        {
            get { return m_strC1; }
            set { m_strC1 = value; OnPropertyChanged("C1"); }
        }

        public string C2
        {
            get { return m_strC2; }
            set { m_strC2 = value; OnPropertyChanged("C2"); }
        }

        public string C3
        {
            get { return m_strC3; }
            set { m_strC3 = value; OnPropertyChanged("C3"); }
        }

        public string C4
        {
            get { return m_strC4; }
            set { m_strC4 = value; OnPropertyChanged("C4"); }
        }

        public string C5
        {
            get { return m_strC5; }
            set { m_strC5 = value; OnPropertyChanged("C5"); }
        }

        public string C6
        {
            get { return m_strC6; }
            set { m_strC6 = value; OnPropertyChanged("C6"); }
        }

        public string C7
        {
            get { return m_strC7; }
            set { m_strC7 = value; OnPropertyChanged("C7"); }
        }

        public string C8
        {
            get { return m_strC8; }
            set { m_strC8 = value; OnPropertyChanged("C8"); }
        }

        public string C9
        {
            get { return m_strC9; }
            set { m_strC9 = value; OnPropertyChanged("C9"); }
        }

        public string C10
        {
            get { return m_strC10; }
            set { m_strC10 = value; OnPropertyChanged("C10"); }
        }

        public string C11
        {
            get { return m_strC11; }
            set { m_strC11 = value; OnPropertyChanged("C11"); }
        }

        public string C12
        {
            get { return m_strC12; }
            set { m_strC12 = value; OnPropertyChanged("C12"); }
        }

        public string C13
        {
            get { return m_strC13; }
            set { m_strC13 = value; OnPropertyChanged("C13"); }
        }

        public string C14
        {
            get { return m_strC14; }
            set { m_strC14 = value; OnPropertyChanged("C14"); }
        }

        public string C15
        {
            get { return m_strC15; }
            set { m_strC15 = value; OnPropertyChanged("C15"); }
        }

        public string C16
        {
            get { return m_strC16; }
            set { m_strC16 = value; OnPropertyChanged("C16"); }
        }

        public string C17
        {
            get { return m_strC17; }
            set { m_strC17 = value; OnPropertyChanged("C17"); }
        }

        public string C18
        {
            get { return m_strC18; }
            set { m_strC18 = value; OnPropertyChanged("C18"); }
        }

        public string C19
        {
            get { return m_strC19; }
            set { m_strC19 = value; OnPropertyChanged("C19"); }
        }

        public string C20
        {
            get { return m_strC20; }
            set { m_strC20 = value; OnPropertyChanged("C20"); }
        }

        public string C21
        {
            get { return m_strC21; }
            set { m_strC21 = value; OnPropertyChanged("C21"); }
        }

        public string C22
        {
            get { return m_strC22; }
            set { m_strC22 = value; OnPropertyChanged("C22"); }
        }

        public string C23
        {
            get { return m_strC23; }
            set { m_strC23 = value; OnPropertyChanged("C23"); }
        }

        public string C24
        {
            get { return m_strC24; }
            set { m_strC24 = value; OnPropertyChanged("C24"); }
        }

        public string C25
        {
            get { return m_strC25; }
            set { m_strC25 = value; OnPropertyChanged("C25"); }
        }

        public string C26
        {
            get { return m_strC26; }
            set { m_strC26 = value; OnPropertyChanged("C26"); }
        }

        public string C27
        {
            get { return m_strC27; }
            set { m_strC27 = value; OnPropertyChanged("C27"); }
        }

        public string C28
        {
            get { return m_strC28; }
            set { m_strC28 = value; OnPropertyChanged("C28"); }
        }

        public string C29
        {
            get { return m_strC29; }
            set { m_strC29 = value; OnPropertyChanged("C29"); }
        }

        /// <summary>
        /// Recomputed from the current text on every read; it raises no change notification of its
        /// own.
        /// </summary>
        public bool Valid
        {
            get
            {
                // && stops at the first cell that fails, so a single null or non-numeric cell
                // makes the whole row invalid.
                return IsNumber(m_strC1)
                    && IsNumber(m_strC2)
                    && IsNumber(m_strC3)
                    && IsNumber(m_strC4)
                    && IsNumber(m_strC5)
                    && IsNumber(m_strC6)
                    && IsNumber(m_strC7)
                    && IsNumber(m_strC8)
                    && IsNumber(m_strC9)
                    && IsNumber(m_strC10)
                    && IsNumber(m_strC11)
                    && IsNumber(m_strC12)
                    && IsNumber(m_strC13)
                    && IsNumber(m_strC14)
                    && IsNumber(m_strC15)
                    && IsNumber(m_strC16)
                    && IsNumber(m_strC17)
                    && IsNumber(m_strC18)
                    && IsNumber(m_strC19)
                    && IsNumber(m_strC20)
                    && IsNumber(m_strC21)
                    && IsNumber(m_strC22)
                    && IsNumber(m_strC23)
                    && IsNumber(m_strC24)
                    && IsNumber(m_strC25)
                    && IsNumber(m_strC26)
                    && IsNumber(m_strC27)
                    && IsNumber(m_strC28)
                    && IsNumber(m_strC29);
            }
        }

        /// <summary>
        /// True for non-null text that double.TryParse accepts under the current culture, such as
        /// "12", "0.5" or "1e3"; empty text gives false.
        /// </summary>
        private static bool IsNumber(string s)
        {
            double d;
            return (s != null) && double.TryParse(s, out d);
        }

        /// <summary>
        /// Passes the property's name, which must match the bound property name exactly for the
        /// binding to refresh that cell.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
