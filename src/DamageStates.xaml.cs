/*
 * A WPF window that lets the user view and edit four damage states per row, each a lambda and beta
 * pair held as strings in DamageStatesData rows bound to a grid. The opener must set msbDoc and
 * pbee before the window loads. Window_Loaded then builds a label for each row from msbDoc's bent
 * and column counts and fills the rows from pbee.m_dbDS_Lambda and m_dbDS_Beta. Edits stay in the
 * string rows until OK, which checks that every row parses, copies the values back into pbee's
 * arrays and calls WritePBEEDamageStatesToFile. Edit All moves the whole table through an EditAll
 * dialog as plain text, and Reset rebuilds the rows from pbee's defaults.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DamageStates.xaml
    /// </summary>
    public partial class DamageStates : Window
    {
        public BridgeSpanData bridgeSpanData;
        public BridgeSpans bridgeSpans;
        private int m_intNumberOfSpans;
        /// <summary>
        /// Read by Window_Loaded and Edit All, so it must be assigned before the window is shown.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Source and destination of every value in the grid; Window_Loaded, OK and Reset all read
        /// or write its arrays directly.
        /// </summary>
        public PBEE pbee;
        private int numOrgPGs = 11;
        /// <summary>
        /// Base EDP names in a fixed order: Window_Loaded uses index 0 and index 1 once per column,
        /// indices 2 to 9 once each, and index 10 once per column.
        /// </summary>
        private string[] strPBEEEDP;
        /// <summary>
        /// One label per pbee row, built once in Window_Loaded and reused by Edit All and Reset, so
        /// each label stays matched to its row index.
        /// </summary>
        private string[] strEDP;
        /// <summary>
        /// Row count of pbee's lambda array; Edit All always rebuilds exactly this many rows.
        /// </summary>
        private int numPGs;
        public DamageStates()
        {
            InitializeComponent();
            // Makes this window the binding source, so the XAML can reach the DamageStatesData
            // property.
            this.DataContext = this;

            // Created before Window_Loaded so the grid binding has a collection from the start;
            // the handlers only Clear and Add to it.
            DamageStatesData = new ObservableCollection<DamageStatesData>();

            strPBEEEDP = new string[]{"Max. Tangent Drift SRSS (%)", "Residual Tangent Drift SRSS (%)",
                "Max. Relative Deck-(Left) Abutment Long. Disp. (m)", "Max. Relative Deck-(Right) Abutment Long. Disp. (m)",
                "Max. Absolute (Left) Bearing Displacement",        "Max. Absolute (Right) Bearing Displacement",
                "Left Approach (Residual) Vertical Displacement","Right Approach (Residual) Vertical Displacement",
                "Left Abutment Foundation", "Right Abutment Foundation", "Column Foundation"};
        }
        /// <summary>
        /// An ObservableCollection, so Clear and Add in the handlers refresh the grid without
        /// binding it again.
        /// </summary>
        public ObservableCollection<DamageStatesData> DamageStatesData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            double[,] dblDS_Lambda = pbee.m_dbDS_Lambda;   // [11, 4]
            double[,] dblDS_Beta = pbee.m_dbDS_Beta;       // [11, 4]

            // The row count comes from pbee's array, not from strPBEEEDP, so strEDP must hold one
            // label for each pbee row.
            this.numPGs = dblDS_Lambda.GetLength(0);
            strEDP = new string[this.numPGs];
            int jTemp;
            int j;

            string[] strCurves = new string[msbDoc.m_intTotalNumberOfColumns];
            jTemp = 0;
            j = 0;
            // Bents are indexed from 0 to m_intNumberOfSpans - 2 and labelled from 2 (i + 2). For
            // example, bent 0 with 1 column and bent 1 with 2 columns give "Bent 2", "Bent 3: Col.
            // 1" and "Bent 3: Col. 2".
            for (int i = 0; i < (msbDoc.m_intNumberOfSpans - 1); i++)
            {
                // A bent whose NumberOfColumns is 0 or 1 takes a single slot with no column
                // suffix.
                if (msbDoc.m_lstBentMeshData[i].NumberOfColumns <= 1)
                {
                    strCurves[j++] = string.Format("Bent {0:d}", i + 2);
                }
                else
                {
                    for (int jj = 0; jj < msbDoc.m_lstBentMeshData[i].NumberOfColumns; jj++)
                    {
                        strCurves[j++] = string.Format("Bent {0:d}: Col. {1:d}", i + 2, jj + 1);
                    }
                }
            }

            // Perform renaming
            jTemp = 0;
            j = 0;
            // Fills strEDP in pbee's row order. With 3 columns, rows 0-2 are max drift per column,
            // rows 3-5 residual drift per column, rows 6-13 the eight single EDPs, and rows 14-16
            // column foundation per column, 17 rows in all.
            for (int i = 0; i < this.msbDoc.m_intTotalNumberOfColumns; i++)
            {
                this.strEDP[jTemp++] = this.strPBEEEDP[j] + string.Format(" - {0}", strCurves[i]);
            }
            j++;	// Increment j to next EDP
            for (int i = 0; i < this.msbDoc.m_intTotalNumberOfColumns; i++)
            {
                this.strEDP[jTemp++] = this.strPBEEEDP[j] + string.Format(" - {0}", strCurves[i]);
            }
            j++;	// Increment j to next EDP
            for (int i = 0; i < 8; i++)
            {
                this.strEDP[jTemp++] = this.strPBEEEDP[j++];
            }
            for (int i = 0; i < this.msbDoc.m_intTotalNumberOfColumns; i++)
            {
                this.strEDP[jTemp++] = this.strPBEEEDP[j] + string.Format(" - {0}", strCurves[i]);
            }

            // Row i pairs pbee.strPGLabel[i] with strEDP[i], and array column k holds damage state
            // k + 1. ToString uses the current culture, as do the parses in OK and Valid, so the
            // displayed text converts back without loss of format.
            for (int i = 0; i < dblDS_Lambda.GetLength(0); i++)
            {
                DamageStatesData.Add(new DamageStatesData()
                {
                    EDP = string.Format("{0}: {1}", this.pbee.strPGLabel[i], this.strEDP[i]),
                    DS1Lamda = dblDS_Lambda[i, 0].ToString(),
                    DS1Beta = dblDS_Beta[i, 0].ToString(),
                    DS2Lamda = dblDS_Lambda[i, 1].ToString(),
                    DS2Beta = dblDS_Beta[i, 1].ToString(),
                    DS3Lamda = dblDS_Lambda[i, 2].ToString(),
                    DS3Beta = dblDS_Beta[i, 2].ToString(),
                    DS4Lamda = dblDS_Lambda[i, 3].ToString(),
                    DS4Beta = dblDS_Beta[i, 3].ToString()
                });
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Apply changes to the PBEE damage state data
            for (int i = 0; i < this.DamageStatesData.Count; i++)
            {
                pbee.m_dbDS_Lambda[i, 0] = Convert.ToDouble(this.DamageStatesData[i].DS1Lamda);
                pbee.m_dbDS_Lambda[i, 1] = Convert.ToDouble(this.DamageStatesData[i].DS2Lamda);
                pbee.m_dbDS_Lambda[i, 2] = Convert.ToDouble(this.DamageStatesData[i].DS3Lamda);
                pbee.m_dbDS_Lambda[i, 3] = Convert.ToDouble(this.DamageStatesData[i].DS4Lamda);
                pbee.m_dbDS_Beta[i, 0] = Convert.ToDouble(this.DamageStatesData[i].DS1Beta);
                pbee.m_dbDS_Beta[i, 1] = Convert.ToDouble(this.DamageStatesData[i].DS2Beta);
                pbee.m_dbDS_Beta[i, 2] = Convert.ToDouble(this.DamageStatesData[i].DS3Beta);
                pbee.m_dbDS_Beta[i, 3] = Convert.ToDouble(this.DamageStatesData[i].DS4Beta);
            }

            // The values are saved to file before the window closes; nothing is written if
            // validation failed.
            pbee.WritePBEEDamageStatesToFile();
            Close();
        }

        private bool CheckValid()
        {
            // Returns false at the first row with any unparsable value; an empty collection counts
            // as valid.
            for (int i = 0; i < this.DamageStatesData.Count; i++)
            {
                if (!this.DamageStatesData[i].Valid)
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

        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {

            // Validating first ensures that only numbers are sent to the text editor.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            int number = this.DamageStatesData.Count;
            EditAll editAll = new EditAll();
            editAll.msbDoc = msbDoc;
            editAll.Owner = this;
            string str = "";
            string strData = "";
            int intNumberPerRow = 8;
            // Each row becomes one line of eight numbers separated by single spaces, in the order
            // DS1 lambda, DS1 beta, and so on up to DS4 beta. Lines are joined with CRLF and there
            // is no trailing newline, so 2 rows give "a b c d e f g h\r\ni j ...".
            for (int i = 0; i < number; i++)
            {
                // Pay attention to splitting characters
                str = "";
                str += this.DamageStatesData[i].DS1Lamda;
                str += " ";
                str += this.DamageStatesData[i].DS1Beta;
                str += " ";
                str += this.DamageStatesData[i].DS2Lamda;
                str += " ";
                str += this.DamageStatesData[i].DS2Beta;
                str += " ";
                str += this.DamageStatesData[i].DS3Lamda;
                str += " ";
                str += this.DamageStatesData[i].DS3Beta;
                str += " ";
                str += this.DamageStatesData[i].DS4Lamda;
                str += " ";
                str += this.DamageStatesData[i].DS4Beta;
                strData += str;

                if (i < number - 1)
                {
                    strData += "\r\n";
                }
            }
            editAll.m_strTitle = "Edit";
            editAll.m_strGroupBoxHeader = "Damage State Data";
            editAll.m_strNumberInfo = "Please enter " + intNumberPerRow.ToString() + " numbers for each line below:";
            editAll.m_strData = strData;
            editAll.m_intNumberOfCols = intNumberPerRow;

            editAll.Owner = this;

            bool? result = editAll.ShowDialog();
            int intNumberRead = 0;
            // Indexed below as pNumbers[i * 8 + k], so all eight values of row i must be present
            // for every i below intNumberRead.
            double[] pNumbers = new double[1];
            if (result == true)
            {
                strData = editAll.m_strData;
                // If the text cannot be converted, the grid keeps its current rows.
                if (!this.msbDoc.ConvertStringToNumbers(strData, intNumberPerRow, ref intNumberRead, ref pNumbers))
                {
                    return;
                }
                // Rebuilds all numPGs rows. Rows past intNumberRead get zeros, so 5 input lines
                // for 17 rows fill rows 0-4 and set rows 5-16 to "0". Lines beyond numPGs are
                // ignored, and pbee is changed only on OK.
                this.DamageStatesData.Clear();
                for (int i = 0; i < numPGs; ++i)
                {
                    if (i < intNumberRead)
                    {
                        DamageStatesData.Add(new DamageStatesData()
                        {
                            EDP = string.Format("{0}: {1}", this.pbee.strPGLabel[i], this.strEDP[i]),
                            DS1Lamda = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 0]),
                            DS1Beta = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 1]),
                            DS2Lamda = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 2]),
                            DS2Beta = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 3]),
                            DS3Lamda = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 4]),
                            DS3Beta = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 5]),
                            DS4Lamda = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 6]),
                            DS4Beta = string.Format("{0:g}", pNumbers[i * intNumberPerRow + 7]),
                        });
                    }
                    else
                    {
                        DamageStatesData.Add(new DamageStatesData()
                        {
                            EDP = string.Format("{0}: {1}", this.pbee.strPGLabel[i], this.strEDP[i]),
                            DS1Lamda = string.Format("{0:g}", 0),
                            DS1Beta = string.Format("{0:g}", 0),
                            DS2Lamda = string.Format("{0:g}", 0),
                            DS2Beta = string.Format("{0:g}", 0),
                            DS3Lamda = string.Format("{0:g}", 0),
                            DS3Beta = string.Format("{0:g}", 0),
                            DS4Lamda = string.Format("{0:g}", 0),
                            DS4Beta = string.Format("{0:g}", 0),
                        });
                    }
                }
            }
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Any answer other than Yes, including Cancel or closing the box, leaves everything
            // unchanged.
            if (MessageBox.Show("Do you want to reset Damage States (including Repairs) to default values?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            // Acts on pbee itself rather than on the grid rows; the grid is then rebuilt from
            // pbee's arrays.
            pbee.DefaultDamageStatesAndRepairs();	// Set default values

            // Update UI, Refresh
            this.DamageStatesData.Clear();
            // The arrays are fetched again after the reset. Row labels are reused from strEDP, so
            // Window_Loaded must have run first.
            double[,] dblDS_Lambda = pbee.m_dbDS_Lambda;   // [11, 4]
            double[,] dblDS_Beta = pbee.m_dbDS_Beta;       // [11, 4]

            for (int i = 0; i < dblDS_Lambda.GetLength(0); i++)
            {
                DamageStatesData.Add(new DamageStatesData()
                {
                    EDP = string.Format("{0}: {1}", this.pbee.strPGLabel[i], this.strEDP[i]),
                    DS1Lamda = dblDS_Lambda[i, 0].ToString(),
                    DS1Beta = dblDS_Beta[i, 0].ToString(),
                    DS2Lamda = dblDS_Lambda[i, 1].ToString(),
                    DS2Beta = dblDS_Beta[i, 1].ToString(),
                    DS3Lamda = dblDS_Lambda[i, 2].ToString(),
                    DS3Beta = dblDS_Beta[i, 2].ToString(),
                    DS4Lamda = dblDS_Lambda[i, 3].ToString(),
                    DS4Beta = dblDS_Beta[i, 3].ToString()
                });
            }
        }
    }

    /// <summary>
    /// One grid row. Values are kept as strings so that text which does not parse can be held and
    /// flagged by Valid rather than rejected by the binding.
    /// </summary>
    public class DamageStatesData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strEDP;
        private string m_strDS1Lamda;
        private string m_strDS1Beta;
        private string m_strDS2Lamda;
        private string m_strDS2Beta;
        private string m_strDS3Lamda;
        private string m_strDS3Beta;
        private string m_strDS4Lamda;
        private string m_strDS4Beta;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string EDP
        {
            get { return m_strEDP; }
            set { m_strEDP = value; OnPropertyChanged("EDP"); }
        }

        public string DS1Lamda
        {
            get { return m_strDS1Lamda; }
            set { m_strDS1Lamda = value; OnPropertyChanged("DS1Lamda"); }
        }

        public string DS1Beta
        {
            get { return m_strDS1Beta; }
            set { m_strDS1Beta = value; OnPropertyChanged("DS1Beta"); }
        }

        public string DS2Lamda
        {
            get { return m_strDS2Lamda; }
            set { m_strDS2Lamda = value; OnPropertyChanged("DS2Lamda"); }
        }

        public string DS2Beta
        {
            get { return m_strDS2Beta; }
            set { m_strDS2Beta = value; OnPropertyChanged("DS2Beta"); }
        }

        public string DS3Lamda
        {
            get { return m_strDS3Lamda; }
            set { m_strDS3Lamda = value; OnPropertyChanged("DS3Lamda"); }
        }

        public string DS3Beta
        {
            get { return m_strDS3Beta; }
            set { m_strDS3Beta = value; OnPropertyChanged("DS3Beta"); }
        }

        public string DS4Lamda
        {
            get { return m_strDS4Lamda; }
            set { m_strDS4Lamda = value; OnPropertyChanged("DS4Lamda"); }
        }

        public string DS4Beta
        {
            get { return m_strDS4Beta; }
            set { m_strDS4Beta = value; OnPropertyChanged("DS4Beta"); }
        }

        /// <summary>
        /// Computed on each read and never raises PropertyChanged. EDP is not checked, and a null
        /// value fails because TryParse returns false.
        /// </summary>
        public bool Valid
        {
            get
            {
                return IsNumber(m_strDS1Lamda)
                    && IsNumber(m_strDS1Beta)
                    && IsNumber(m_strDS2Lamda)
                    && IsNumber(m_strDS2Beta)
                    && IsNumber(m_strDS3Lamda)
                    && IsNumber(m_strDS3Beta)
                    && IsNumber(m_strDS4Lamda)
                    && IsNumber(m_strDS4Beta);
            }
        }

        private static bool IsNumber(string s)
        {
            double d;
            return double.TryParse(s, out d);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps an unsubscribe between the null check and the
            // call from causing a null reference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
