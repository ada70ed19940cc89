/*
 * Shows the mean and standard deviation of each item's unit cost in an editable grid so they can
 * be edited, checked and saved. When the window loads, it fills the row collection from the cost
 * arrays on the pbee object, one row per item name. Edits stay in the rows until OK, which checks
 * every row, copies the numbers back into pbee by row index and writes them to file. Edit All lets
 * the user edit every row as plain text, and Reset rebuilds the rows after pbee restores its
 * defaults. The caller must set pbee, and msbDoc for Edit All, before the window is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for UnitCosts.xaml
    /// </summary>
    public partial class UnitCosts : Window
    {
        public BridgeSpanData bridgeSpanData;
        public BridgeSpans bridgeSpans;
        private int m_intNumberOfSpans;
        public DormeRexDoc msbDoc;
        public PBEE pbee;

        /// <summary>
        /// Item captions, index-aligned with dbPBEEUnitCosts_Unit and with pbee's mean and standard
        /// deviation arrays; its length (29) sets how many rows Window_Loaded and btnReset_Click
        /// build.
        /// </summary>
        string[] strPBEEItemName = {"Structure excavation", "Structure backfill", "Temporary support (superstructure)", "Temporary support (abutment)",
                                    "Structural concrete (bridge)", "Structural concrete (footing)", "Structural concrete (approach slab)", "Aggregate base (approach slab)",
                                    "Bar reinforcing steel (bridge)", "Bar reinforcing steel (footing, retaining wall)", "Epoxy inject cracks", "Repair minor spalls",
                                    "Column steel casing", "Joint seal assembly", "Elastomeric bearings", "Drill and bond dowel", "Furnish steel pipe pile",
                                    "Drive steel pipe pile", "Drive abutment pipe pile", "Asphalt concrete", "Mud jacking",
                                    "Bridge removal (column)", "Bridge removal (portion)", "Approach slab removal", "Clean deck for methacrylate",
                                    "Furnish methacrylate", "Treat bridge deck", "Barrier rail", "Re-center column"};

        /// <summary>
        /// Unit label for each item, read at the same index as strPBEEItemName, so both arrays must
        /// keep the same length and order.
        /// </summary>
        string[] dbPBEEUnitCosts_Unit = {"Cubic Yard (CY)", "Cubic Yard (CY)", "Squre Foot (SF)", "Squre Foot (SF)",
                                    "Cubic Yard (CY)", "Cubic Yard (CY)", "Cubic Yard (CY)", "Cubic Yard (CY)",
                                    "Pound (LB)", "Pound (LB)", "Linear Foot (LF)", "Squre Foot (SF)",
                                    "Pound (LB)", "Linear Foot (LF)", "Each (EA)", "Linear Foot (LF)", "Linear Foot (LF)",
                                    "Each (EA)", "Each (EA)", "TON", "Cubic Yard (CY)",
                                    "Cubic Yard (CY)", "Cubic Yard (CY)", "Cubic Yard (CY)", "Squre Foot (SF)",
                                    "Gallon (GAL)", "Squre Foot (SF)", "Linear Foot (LF)", "Each (EA)"};

        string[,] unitCosts = {       {"1", "Structure excavation", "CWD", "1.2", "0.2"},
                                      {"2", "Structure backfill", "CWD", "2.2", "0.5"},
                                      {"3", "Temporary support (superstructure)", "CWD", "34.2", "3.8"},
                                      {"4", "Temporary support (abutment)", "CWD", "34.2", "3.8"},
                                      {"5", "Structural concrete (bridge)", "CWD", "34.2", "3.8"},
                                      {"6", "Structural concrete (footing)", "CWD", "34.2", "3.8"},
                                      {"7", "Structural concrete (approach slab)", "CWD", "34.2", "3.8"},
                                      {"8", "Aggregate base (approach slab)", "CWD", "34.2", "3.8"},
                                      {"9", "Bar reinforcing steel (bridge)", "CWD", "34.2", "3.8"},
                                      {"10", "Bar reinforcing steel (footing, retaining wall)", "CWD", "34.2", "3.8"},
                                      {"11", "Epoxy inject cracks", "CWD", "34.2", "3.8"},
                                      {"12", "Repair minor spalls", "CWD", "34.2", "3.8"},
                                      {"13", "Column steel casing", "CWD", "34.2", "3.8"},
                                      {"14", "Joint seal assembly", "CWD", "34.2", "3.8"},
                                      {"15", "Elastomeric bearings", "CWD", "34.2", "3.8"},
                                      {"16", "Drill and bond dowel", "CWD", "34.2", "3.8"},
                                      {"17", "Furnish steel pipe pile", "CWD", "34.2", "3.8"},
                                      {"18", "Drive steel pipe pile", "CWD", "34.2", "3.8"},
                                      {"19", "Drive abutment pipe pile", "CWD", "34.2", "3.8"},
                                      {"20", "Asphalt concrete", "CWD", "34.2", "3.8"},
                                      {"21", "Mud jacking", "CWD", "34.2", "3.8"},
                                      {"22", "Bridge removal (column)", "CWD", "34.2", "3.8"},
                                      {"23", "Bridge removal (portion)", "CWD", "34.2", "3.8"},
                                      {"24", "Approach slab removal", "CWD", "34.2", "3.8"},
                                      {"25", "Clean deck for methacrylate", "CWD", "34.2", "3.8"},
                                      {"26", "Furnish methacrylate", "CWD", "34.2", "3.8"},
                                      {"27", "Treat bridge deck", "CWD", "34.2", "3.8"},
                                      {"28", "Barrier rail", "CWD", "34.2", "3.8"},
                                      {"29", "Re-center column", "CWD", "34.2", "3.8"},
                                      {"", "Unit CWD = Crew Working Day", "", "", ""}
                                      };

        /// <summary>
        /// Returns false as soon as any row fails its Valid check, and true when every row passes;
        /// an empty collection also returns true.
        /// </summary>
        private bool CheckValid()
        {
            for (int i = 0; i < UnitCostsData.Count; ++i)
            {
                if (UnitCostsData[i].Valid == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Grid rows, reached through bindings because the constructor sets the window as its own
        /// DataContext; row i stands for item i in every parallel array.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<UnitCostsData> UnitCostsData { get; set; }

        public UnitCosts()
        {
            InitializeComponent();
            // Making the window its own DataContext lets XAML bindings find UnitCostsData by name.
            this.DataContext = this;

            // The collection is created empty here and filled only in Window_Loaded, which runs
            // after the caller has assigned pbee.
            UnitCostsData = new System.Collections.ObjectModel.ObservableCollection<UnitCostsData>();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Builds one row per item name and reads pbee's arrays at the same index, so those
            // arrays need at least 29 entries; ItemNo is one-based, so index 0 shows as "1".
            for (int i = 0; i < strPBEEItemName.GetLength(0); ++i)
            {
                UnitCostsData.Add(new UnitCostsData()
                {
                    ItemNo = String.Format("{0:d}", i + 1),
                    ItemName = strPBEEItemName[i],
                    Unit = dbPBEEUnitCosts_Unit[i],
                    UCmean = pbee.m_dbPBEEUnitCosts_Mean[i].ToString(),
                    UCstddev = pbee.m_dbPBEEUnitCosts_StdDev[i].ToString()
                });
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied to pbee unless every row parses as a number, so a bad entry never
            // leaves pbee half updated.
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Row i is written back to index i; this holds only while the row order matches the
            // order built in Window_Loaded, Reset or Edit All.
            for (int i = 0; i < UnitCostsData.Count; ++i)
            {
                pbee.m_dbPBEEUnitCosts_Mean[i] = Convert.ToDouble(UnitCostsData[i].UCmean);
                pbee.m_dbPBEEUnitCosts_StdDev[i] = Convert.ToDouble(UnitCostsData[i].UCstddev);
            }

            // Saving comes after all values have been copied, so the file gets the full set of
            // edited costs.
            pbee.WritePBEEUnitCostsToFile();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }


        private void dgSpanLengths_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs first so that the text handed to the dialog holds only numbers.
            if (CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int rows = UnitCostsData.Count;
            EditAll editAll = new EditAll();

            editAll.msbDoc = msbDoc;
            editAll.Owner = this;

            String strData;

            int i, intNumberOfLines = 0;
            String strLine;
            const int intNumberOfCols = 2;
            double[] values = new double[1];
            bool ok;

            strData = "";
            // Serialises the rows as "mean stddev" lines joined by CRLF, with no trailing newline;
            // rows holding 1.2/0.2 and 2.2/0.5 become "1.2 0.2\r\n2.2 0.5".
            for (i = 0; i < rows; ++i)
            {
                strLine = "";
                strLine += this.UnitCostsData[i].UCmean;
                strLine += " ";
                strLine += this.UnitCostsData[i].UCstddev;
                strData += strLine;

                if (i < rows - 1)
                {
                    strData += "\r\n";
                }
            }

            editAll.m_strTitle = "Edit";
            editAll.m_strGroupBoxHeader = "Unit Cost Data";
            editAll.m_strNumberInfo = "Please enter " + intNumberOfCols + " numbers for each line below:";
            editAll.m_strData = strData;
            editAll.m_intNumberOfCols = intNumberOfCols;

            editAll.Owner = this;
            // ShowDialog blocks until the dialog closes; the rows change only when it returns
            // true.
            ok = editAll.ShowDialog().Value;
            if (ok)
            {
                strData = editAll.m_strData;
                // If the text cannot be parsed as lines of two numbers, the method returns before
                // Clear, so the existing rows stay as they were.
                if (!msbDoc.ConvertStringToNumbers(strData, intNumberOfCols, ref intNumberOfLines, ref values))
                {
                    return;
                }

                // The rows are rebuilt with the same count as before; lines beyond that count are
                // ignored, and rows with no matching line are set to zero.
                UnitCostsData.Clear();
                for (i = 0; i < rows; ++i)
                {
                    // values is read row-major, two numbers per line, so row i takes values[2i]
                    // and values[2i+1]; for example, the third row (i = 2) reads values[4] and
                    // values[5].
                    if (i < intNumberOfLines)
                    {
                        UnitCostsData.Add(new UnitCostsData()
                        {
                            ItemNo = String.Format("{0:d}", i + 1),
                            ItemName = strPBEEItemName[i],
                            Unit = dbPBEEUnitCosts_Unit[i],
                            UCmean = String.Format("{0:g}", values[i * intNumberOfCols]),
                            UCstddev = String.Format("{0:g}", values[i * intNumberOfCols + 1])
                        });
                    }
                    else
                    {
                        // Rows past the last parsed line get 0 for both numbers, so a short paste
                        // zeroes the remaining items.
                        UnitCostsData.Add(new UnitCostsData()
                        {
                            ItemNo = String.Format("{0:d}", i + 1),
                            ItemName = strPBEEItemName[i],
                            Unit = dbPBEEUnitCosts_Unit[i],
                            UCmean = String.Format("{0:g}", 0),
                            UCstddev = String.Format("{0:g}", 0)
                        });
                    }
                }
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Only Yes goes on; No and Cancel both leave the rows and pbee untouched.
            if (MessageBox.Show("Do you want to reset Unit Costs to default values?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            // The rows are rebuilt from pbee after this call, so they show whatever values it
            // leaves in the mean and standard deviation arrays.
            pbee.DefaultUnitCosts();

            UnitCostsData.Clear();
            // Same construction as Window_Loaded: one-based item numbers, parallel name and unit
            // arrays, and values from pbee at the same index.
            for (int i = 0; i < strPBEEItemName.GetLength(0); ++i)
            {
                UnitCostsData.Add(new UnitCostsData()
                {
                    ItemNo = String.Format("{0:d}", i + 1),
                    ItemName = strPBEEItemName[i],
                    Unit = dbPBEEUnitCosts_Unit[i],
                    UCmean = pbee.m_dbPBEEUnitCosts_Mean[i].ToString(),
                    UCstddev = pbee.m_dbPBEEUnitCosts_StdDev[i].ToString()
                });
            }

        }

    }

    /// <summary>
    /// One grid row; each field is held as text so the user can type freely, and Valid decides
    /// later whether the text is numeric.
    /// </summary>
    public class UnitCostsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strItemNo;
        private string m_strItemName;
        private string m_strUnit;
        private string m_strUCmean;
        private string m_strUCstddev;

        /// <summary>
        /// Raised by each property setter with that property's name, so a bound grid cell refreshes
        /// when code replaces a value.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ItemNo
        {
            get { return m_strItemNo; }
            set { m_strItemNo = value; OnPropertyChanged("ItemNo"); }
        }

        public string ItemName
        {
            get { return m_strItemName; }
            set { m_strItemName = value; OnPropertyChanged("ItemName"); }
        }

        public string Unit
        {
            get { return m_strUnit; }
            set { m_strUnit = value; OnPropertyChanged("Unit"); }
        }

        public string UCmean
        {
            get { return m_strUCmean; }
            set { m_strUCmean = value; OnPropertyChanged("UCmean"); }
        }

        public string UCstddev
        {
            get { return m_strUCstddev; }
            set { m_strUCstddev = value; OnPropertyChanged("UCstddev"); }
        }

        public bool Valid
        {
            // True only when both cost strings are non-null and parse as doubles under the current
            // culture; an empty string or text such as "abc" makes it false. It raises no change
            // event of its own.
            get { double d; return ((m_strUCmean != null) && (m_strUCstddev != null) && double.TryParse(m_strUCmean, out d) && double.TryParse(m_strUCstddev, out d)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
