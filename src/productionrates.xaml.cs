/*
 * Lets the user view and edit the mean and standard deviation of production rates, in crew working
 * days, for a fixed list of 29 bridge work items whose values live in two parallel arrays on the
 * pbee object. On load, each item name is paired with the pbee values at the same index to form
 * one ProductionRatesData row, and the bound grid edits those rows as strings. OK checks that
 * every row parses, copies the values back into pbee by index and asks pbee to write them to file.
 * Edit All sends all rows through an EditAll text dialog, and Reset restores pbee's defaults and
 * rebuilds the rows. pbee must be set before the window loads, and msbDoc before Edit All is used.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class ProductionRates : Window
    {
        public BridgeSpanData bridgeSpanData;
        public BridgeSpans bridgeSpans;
        /// <summary>
        /// Source and destination of the rates: row i of the grid reads and writes index i of its
        /// mean and standard deviation arrays, so it must be assigned before Window_Loaded runs.
        /// </summary>
        public PBEE pbee;
        private int m_intNumberOfSpans = 0;


        /// <summary>
        /// Handed to the EditAll dialog and used to parse its text back into numbers, so it must be
        /// set before Edit All is clicked.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Item names in display order; the position of each name is the index used in pbee's
        /// arrays, so reordering this list would pair names with the wrong rates.
        /// </summary>
        string[] strPBEEItemName;
        string[,] productionRates;


        public ProductionRates()
        {

            InitializeComponent();

            // Binding to the window itself lets the XAML bind to the ProductionRatesData property
            // below.
            DataContext = this;

            // Created here, before Loaded fires, so the bindings find a live collection and later
            // Clear and Add calls update the grid through collection change notifications.
            ProductionRatesData = new System.Collections.ObjectModel.ObservableCollection<ProductionRatesData>();

            strPBEEItemName = new string[]
            {
                "Structure excavation",
                "Structure backfill",
                "Temporary support (superstructure)",
                "Temporary support (abutment)",
                "Structural concrete (bridge)",
                "Structural concrete (footing)",
                "Structural concrete (approach slab)",
                "Aggregate base (approach slab)",
                "Bar reinforcing steel (bridge)",
                "Bar reinforcing steel (footing, retaining wall)",
                "Epoxy inject cracks",
                "Repair minor spalls",
                "Column steel casing",
                "Joint seal assembly",
                "Elastomeric bearings",
                "Drill and bond dowel",
                "Furnish steel pipe pile",
                "Drive steel pipe pile",
                "Drive abutment pipe pile",
                "Asphalt concrete",
                "Mud jacking",
                "Bridge removal (column)",
                "Bridge removal (portion)",
                "Approach slab removal",
                "Clean deck for methacrylate",
                "Furnish methacrylate",
                "Treat bridge deck",
                "Barrier rail",
                "Re-center column",
            };




            productionRates = new string[,]
            {
                { "1", "Structure excavation", "CWD", "1.2", "0.2" }
                ,
                { "2", "Structure backfill", "CWD", "2.2", "0.5" }
                ,
                { "3", "Temporary support (superstructure)", "CWD", "34.2", "3.8" }
                ,
                { "4", "Temporary support (abutment)", "CWD", "34.2", "3.8" }
                ,
                { "5", "Structural concrete (bridge)", "CWD", "34.2", "3.8" }
                ,
                { "6", "Structural concrete (footing)", "CWD", "34.2", "3.8" }
                ,
                { "7", "Structural concrete (approach slab)", "CWD", "34.2", "3.8" }
                ,
                { "8", "Aggregate base (approach slab)", "CWD", "34.2", "3.8" }
                ,
                { "9", "Bar reinforcing steel (bridge)", "CWD", "34.2", "3.8" }
                ,
                { "10", "Bar reinforcing steel (footing, retaining wall)", "CWD", "34.2", "3.8" }
                ,
                { "11", "Epoxy inject cracks", "CWD", "34.2", "3.8" }
                ,
                { "12", "Repair minor spalls", "CWD", "34.2", "3.8" }
                ,
                { "13", "Column steel casing", "CWD", "34.2", "3.8" }
                ,
                { "14", "Joint seal assembly", "CWD", "34.2", "3.8" }
                ,
                { "15", "Elastomeric bearings", "CWD", "34.2", "3.8" }
                ,
                { "16", "Drill and bond dowel", "CWD", "34.2", "3.8" }
                ,
                { "17", "Furnish steel pipe pile", "CWD", "34.2", "3.8" }
                ,
                { "18", "Drive steel pipe pile", "CWD", "34.2", "3.8" }
                ,
                { "19", "Drive abutment pipe pile", "CWD", "34.2", "3.8" }
                ,
                { "20", "Asphalt concrete", "CWD", "34.2", "3.8" }
                ,
                { "21", "Mud jacking", "CWD", "34.2", "3.8" }
                ,
                { "22", "Bridge removal (column)", "CWD", "34.2", "3.8" }
                ,
                { "23", "Bridge removal (portion)", "CWD", "34.2", "3.8" }
                ,
                { "24", "Approach slab removal", "CWD", "34.2", "3.8" }
                ,
                { "25", "Clean deck for methacrylate", "CWD", "34.2", "3.8" }
                ,
                { "26", "Furnish methacrylate", "CWD", "34.2", "3.8" }
                ,
                { "27", "Treat bridge deck", "CWD", "34.2", "3.8" }
                ,
                { "28", "Barrier rail", "CWD", "34.2", "3.8" }
                ,
                { "29", "Re-center column", "CWD", "34.2", "3.8" }
                ,
                { "", "Unit CWD = Crew Working Day", "", "", "" }
                ,
            };
        }

        public System.Collections.ObjectModel.ObservableCollection<ProductionRatesData> ProductionRatesData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The row count comes from the name list, so pbee's two arrays need at least 29
            // entries or indexing them throws.
            for (int i = 0; i < strPBEEItemName.GetLength(0); i++)
            {
                ProductionRatesData.Add(new ProductionRatesData()
                {
                    ItemNo = String.Format("{0:d}", (i+1)),
                    ItemName = strPBEEItemName[i],
                    Unit = "CWD",
                    PRmean = pbee.m_dbPBEEProductionRates_Mean[i].ToString(),
                    PRstddev = pbee.m_dbPBEEProductionRates_StdDev[i].ToString(),
                });
            }
    
        }

        
        // OK Click
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Stops before anything is copied, so a bad row leaves pbee's arrays fully unchanged
            // rather than partly updated.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            for (int i = 0; i < ProductionRatesData.Count; i++)
            {
                pbee.m_dbPBEEProductionRates_Mean[i] = System.Convert.ToDouble(ProductionRatesData[i].PRmean);
                pbee.m_dbPBEEProductionRates_StdDev[i] = System.Convert.ToDouble(ProductionRatesData[i].PRstddev);
            }

            // Called only after every row has been copied, so the file gets the complete edited
            // set.
            pbee.WritePBEEProductRatesToFile();

            this.Close();
        }

        /// <summary>
        /// True only when every row's Valid is true; an empty collection yields true.
        /// </summary>
        private bool CheckValid()
        {
            for (int i = 0; i < ProductionRatesData.Count; i++)
            {
                if ( !ProductionRatesData[i].Valid )
                {
                    return false;
                }
            }

            return true;
        }
        

        // Cancel Click
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel Edit
        }

        private void dgSpanLengths_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {

            // Validating first means the text sent to the dialog holds only parseable numbers.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            int size = ProductionRatesData.Count;

            EditAll dialog = new EditAll();
            dialog.msbDoc = this.msbDoc;
            dialog.Owner = this;

            int i;
            String strLine = "", strAllData = ""; 

            int intNumberOfCols = 2;

            // production ratio
            for (i = 0; i < size; i++)
            {
                // Each row becomes one line of mean and standard deviation separated by a space,
                // with CRLF between lines and none after the last: rows (1.2, 0.2) and (2.2, 0.5)
                // give "1.2 0.2\r\n2.2 0.5".
                strLine = "";
                strLine += ProductionRatesData[i].PRmean;
                strLine += " "; // separator
                strLine += ProductionRatesData[i].PRstddev;

                strAllData += strLine;
                if (i < size - 1) strAllData += "\r\n";
            }

            dialog.m_strTitle = "Edit";
            dialog.m_strGroupBoxHeader = "Production Rate Data";
            dialog.m_strNumberInfo = "Please enter 2 numbers for each line below:";
            dialog.m_strData = strAllData;
            dialog.m_intNumberOfCols = intNumberOfCols;
            dialog.Owner = this;

            // ShowDialog returns a nullable bool, which is cast to bool here.
            bool OK = (bool)dialog.ShowDialog();

            int intNewSize = 0;
            double[] newData = new double[1];

            if (OK)
            {
                strAllData = dialog.m_strData;

                // Parses the edited text into a flat array with two numbers per line and returns
                // the line count through intNewSize; on failure the method returns and the grid
                // keeps its previous rows.
                if (!msbDoc.ConvertStringToNumbers(strAllData, intNumberOfCols, ref intNewSize, ref newData))
                    return;

                ProductionRatesData.Clear();
                // The row count stays at the size before editing, whatever the number of lines
                // entered. With 29 rows and 27 valid lines, rows 1 to 27 take the new numbers and
                // rows 28 and 29 get 0 for both values; lines beyond 29 are ignored.
                for (i = 0; i < size; i++)
                {
                    // Line i's values sit at flat positions 2i and 2i+1, so the third row reads
                    // newData[4] and newData[5].
                    if (i < intNewSize)
                        ProductionRatesData.Add(new ProductionRatesData
                        {
                            ItemNo = String.Format("{0:d}", (i + 1)),
                            ItemName = strPBEEItemName[i],
                            Unit = "CWD",
                            PRmean = String.Format("{0:g}", newData[i * intNumberOfCols]),
                            PRstddev = String.Format("{0:g}", newData[i * intNumberOfCols + 1]),

                        });
                    else
                        ProductionRatesData.Add(new ProductionRatesData
                        {
                            ItemNo = String.Format("{0:d}", (i + 1)),
                            ItemName = strPBEEItemName[i],
                            Unit = "CWD",
                            PRmean = String.Format("{0:g}", 0),
                            PRstddev = String.Format("{0:g}", 0),
                        });
                }
            }
        }  // btnEditAll_Click


        // Reset Click
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Only an explicit Yes continues; No, Cancel or closing the box leaves everything as
            // it is.
            MessageBoxResult result = MessageBox.Show("Do you want to reset Production Rates to default values?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            if (result != MessageBoxResult.Yes)
                return;

            // pbee's arrays are changed right away, before OK is clicked, and the rows below are
            // rebuilt from whatever values this call leaves in them.
            pbee.DefaultProductionRates(); 

            // Cleared and refilled in place rather than replaced, so the grid, which is bound to
            // this collection instance, shows the new rows.
            ProductionRatesData.Clear();

            for (int i = 0; i < strPBEEItemName.GetLength(0); i++)
            {
                ProductionRatesData.Add(new ProductionRatesData() { ItemNo = String.Format("{0:d}", (i + 1)), 
                    ItemName = strPBEEItemName[i], 
                    Unit = "CWD",
                    PRmean = pbee.m_dbPBEEProductionRates_Mean[i].ToString(), 
                    PRstddev = pbee.m_dbPBEEProductionRates_StdDev[i].ToString(), 
                });
            }

        }
    }

    /// <summary>
    /// One grid row. Every setter raises PropertyChanged with its own property name so the bound
    /// grid refreshes that cell, and all values are held as text so the user can type freely until
    /// Valid is checked.
    /// </summary>
    public class ProductionRatesData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strItemNo;
        private string m_strItemName;
        private string m_strUnit;
        private string m_strPRmean;
        private string m_strPRstddev;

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

        public string PRmean
        {
            get { return m_strPRmean; }
            set { m_strPRmean = value; OnPropertyChanged("PRmean"); }
        }

        public string PRstddev
        {
            get { return m_strPRstddev; }
            set { m_strPRstddev = value; OnPropertyChanged("PRstddev"); }
        }

        /// <summary>
        /// Computed on each read from the two rate strings; true only when both are non-null and
        /// parse as doubles under the current culture, so "abc" or an empty cell makes it false.
        /// </summary>
        public bool Valid
        {
            get { double d; return ((m_strPRmean != null) && (m_strPRstddev != null) && double.TryParse(m_strPRmean, out d) && double.TryParse(m_strPRstddev, out d)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
