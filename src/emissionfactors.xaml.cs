/*
 * Lets the user view and edit the mean and standard deviation of the 29 emission factors held in
 * pbee. Window_Loaded and btnReset_Click copy pbee's arrays into the EmissionFactorsData rows
 * bound to the window. btnEditAll_Click rewrites all rows at once from text edited in a dialog.
 * Only btnOK_Click, and only after every row passes Valid, copies the rows back into pbee by index
 * and writes them to file. The caller must set pbee before the window loads, and msbDoc before
 * Edit All is used.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;



namespace DormeRex
{
	/// <summary>
	/// Interaction logic for emissionfactors.xaml
	/// </summary>
	public partial class EmissionFactors : Window
	{
		public BridgeSpanData bridgeSpanData;

        public BridgeSpans bridgeSpans;

        int m_intNumberOfSpans;

        public DormeRexDoc msbDoc;

        public PBEE pbee;


        /// <summary>
        /// Row labels; position i here is the index into pbee's mean and standard deviation arrays
        /// for row i.
        /// </summary>
        string[] strPBEEItemName;
        string[] dbPBEEEmissionFactors_Unit;


        string[,] emissionFactors;


		
		public EmissionFactors()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.

			this.DataContext = this;

			// Created before any row is added; Window_Loaded fills it.
			this.EmissionFactorsData = new ObservableCollection<EmissionFactorsData>();

            strPBEEItemName = new string[] { "Structure excavation", "Structure backfill", "Temporary support (superstructure)", "Temporary support (abutment)",
                                            "Structural concrete (bridge)", "Structural concrete (footing)", "Structural concrete (approach slab)", 
                                            "Aggregate base (approach slab)", "Bar reinforcing steel (bridge)", "Bar reinforcing steel (footing, retaining wall)",
                                            "Epoxy inject cracks", "Repair minor spalls", "Column steel casing", "Joint seal assembly", "Elastomeric bearings",
                                            "Drill and bond dowel", "Furnish steel pipe pile", "Drive steel pipe pile", "Drive abutment pipe pile", "Asphalt concrete",
                                            "Mud jacking", "Bridge removal (column)", "Bridge removal (portion)", "Approach slab removal",
                                            "Clean deck for methacrylate", "Furnish methacrylate", "Treat bridge deck", "Barrier rail", "Re-center column" };



            // Every item uses the same unit. The count must equal the length of strPBEEItemName,
            // because rows index both arrays together.
            dbPBEEEmissionFactors_Unit = new string[29];
            for (int i = 0; i < 29; i++)
            {
                dbPBEEEmissionFactors_Unit[i] = "t-CO2/Million$";
            }



        }


		/// <summary>
		/// Rows hold the factors as text; the numbers are checked only through Valid when OK or
		/// Edit All is pressed.
		/// </summary>
		public ObservableCollection<EmissionFactorsData> EmissionFactorsData { get; set; }


	
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            // One row per item name, so pbee's mean and standard deviation arrays need at least 29
            // entries. Values are formatted with ToString in the current culture.
            for (int i = 0; i < strPBEEItemName.GetLength(0); i++)
            {
                this.EmissionFactorsData.Add(new EmissionFactorsData()
                {
                    ItemNo = String.Format("{0:d}", i + 1),
                    ItemName = strPBEEItemName[i],
                    Unit = dbPBEEEmissionFactors_Unit[i],
                    EFmean = pbee.m_dbPBEEEmissionFactors_Mean[i].ToString(),
                    EFstddev = pbee.m_dbPBEEEmissionFactors_StdDev[i].ToString()
                }); 
            }

			return;
		}





        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is copied to pbee unless every row parses.
            bool blCheckValid = this.CheckValid();

            if (blCheckValid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Valid has already confirmed that both strings parse as doubles, so these conversions
            // succeed; row i writes to index i.
            for (int i = 0; i < this.EmissionFactorsData.Count; i++)
            {
                pbee.m_dbPBEEEmissionFactors_Mean[i] = System.Convert.ToDouble(this.EmissionFactorsData[i].EFmean);
                pbee.m_dbPBEEEmissionFactors_StdDev[i] = System.Convert.ToDouble(this.EmissionFactorsData[i].EFstddev);
            }

            // save data

            pbee.WritePBEEEmissionFactorsToFile();


            this.Close();

        }

        /// <summary>
        /// True only when every row's mean and standard deviation parse; an empty collection counts
        /// as valid.
        /// </summary>
        private bool CheckValid()
        {
            for (int i = 0; i < this.EmissionFactorsData.Count; i++)
            {
                if (EmissionFactorsData[i].Valid == false)
                {
                    return false;
                }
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
        /// Edit All changes only the rows; pbee stays untouched until OK.
        /// </summary>
        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            // Rejects the edit if any row is invalid, because every row's text is copied into the
            // dialog.
            bool blCheckValid = CheckValid();
            if (blCheckValid == false)
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            int i;
            int j;
            int k;

            int intNumberLines = this.EmissionFactorsData.Count;

            EditAll editAllDlg = new EditAll();
            editAllDlg.msbDoc = this.msbDoc;

            editAllDlg.Owner = this;



            string strLine = "";
            string strBefore = "";


            // Each line carries two numbers, mean first and then standard deviation.
            k = 2; // number of columns
            // Builds one line per row, joined by CRLF with no trailing break, for example "12
            // 3\r\n8.5 1".
            for (i = 0; i < intNumberLines; i++)
            {
                strLine = "";
                strLine += this.EmissionFactorsData[i].EFmean;
                strLine += " ";
                strLine += this.EmissionFactorsData[i].EFstddev;
                strBefore += strLine;
                if (i < intNumberLines - 1)
                {
                    strBefore += "\r\n";
                }
            }

            editAllDlg.m_strTitle = "Edit";
            editAllDlg.m_strGroupBoxHeader = "Emission Factors Data";
            editAllDlg.m_strNumberInfo = "Please enter 2 numbers for each line below:";
            editAllDlg.m_strData = strBefore;
            editAllDlg.m_intNumberOfCols = k;
            editAllDlg.Owner = this;


            // The rows change only when the dialog returns true; any other result leaves them as
            // they were.
            bool blSChanged = (bool)editAllDlg.ShowDialog();
            int intNumberCount = 0;
            double[] X = new double[1];

            if (blSChanged == true)
            {
                string strEditAllText = editAllDlg.m_strData;

                // Parses the text into the flat array X, two values per line, and a line count in
                // intNumberCount. On failure the method returns before the rows are cleared, so
                // the grid keeps its old values.
                if (this.msbDoc.ConvertStringToNumbers(strEditAllText, k, ref intNumberCount, ref X) == false)
                {
                    return;
                }

                j = 0;
                // The grid keeps its original row count: extra lines are ignored, and rows without
                // a line get 0 and 0. With 29 rows and 27 lines entered, rows 28 and 29 become 0
                // and 0.
                this.EmissionFactorsData.Clear();

                for (i = 0; i < intNumberLines; i++)
                {
                    if (i < intNumberCount)
                    {
                        this.EmissionFactorsData.Add(new EmissionFactorsData()
                        {
                            ItemNo = String.Format("{0:d}", i + 1),
                            ItemName = strPBEEItemName[i],
                            Unit = dbPBEEEmissionFactors_Unit[i],
                            EFmean = String.Format("{0:g}", X[j]),
                            EFstddev = String.Format("{0:g}", X[j+1])
                        });

                    }
                    else
                    {
                        // add empty line

                        this.EmissionFactorsData.Add(new EmissionFactorsData()
                        {
                            ItemNo = String.Format("{0:d}", i + 1),
                            ItemName = strPBEEItemName[i],
                            Unit = dbPBEEEmissionFactors_Unit[i],
                            EFmean = String.Format("{0:g}", 0),
                            EFstddev = String.Format("{0:g}", 0)
                        });

                    }
                    // Advances to the next pair, so row i reads X[2i] and X[2i+1].
                    j += k;

                }
            }
            else
            {
                return;
            }


        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {

            int k = 0;
            
            // Any answer but Yes, including Cancel or closing the box, leaves everything
            // unchanged.
            MessageBoxResult rsltMessageBox = MessageBox.Show("Do you want to reset Emission Factors to default values?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            if (rsltMessageBox != MessageBoxResult.Yes)
            {
                return;
            }

            // reset emission factors data

            pbee.DefaultEmissionFactors();

            // After pbee's defaults are restored, the rows are rebuilt from pbee's arrays so the
            // grid shows the same values.
            this.EmissionFactorsData.Clear();

            for (k = 0; k < strPBEEItemName.GetLength(0); k++)
            {

                this.EmissionFactorsData.Add(new EmissionFactorsData()
                {
                    ItemNo = String.Format("{0:d}", k + 1),
                    ItemName = strPBEEItemName[k],
                    Unit = dbPBEEEmissionFactors_Unit[k],
                    EFmean = pbee.m_dbPBEEEmissionFactors_Mean[k].ToString(),
                    EFstddev = pbee.m_dbPBEEEmissionFactors_StdDev[k].ToString()
                });
            }

            return;

        }


    }

    /// <summary>
    /// One grid row holding item number, name, unit and the two factors as text; each setter raises
    /// PropertyChanged with its property name.
    /// </summary>
    public class EmissionFactorsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strItemNo;
        private string m_strItemName;
        private string m_strUnit;
        private string m_strEFmean;
        private string m_strEFstddev;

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

        public string EFmean
        {
            get { return m_strEFmean; }
            set { m_strEFmean = value; OnPropertyChanged("EFmean"); }
        }

        public string EFstddev
        {
            get { return m_strEFstddev; }
            set { m_strEFstddev = value; OnPropertyChanged("EFstddev"); }
        }

        public bool Valid
        {
            // True only when both factor strings parse as doubles in the current culture, so null
            // or empty text is invalid. It is computed on each read and raises no change event.
            get { double d; return (double.TryParse(m_strEFmean, out d) && double.TryParse(m_strEFstddev, out d)); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
