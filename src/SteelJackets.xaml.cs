/*
 * Edits steel jacket length, thickness and bottom location for each interior bent of a multi-span
 * bridge in a WPF grid bound to jacketData through DataContext. msbDoc and bridgeAdvancedOptions
 * must be set before the window loads, because Window_Loaded reads the span count, unit and lock
 * flag from msbDoc and builds rows from bridgeAdvancedOptions. Rows stay text until OK, which
 * checks every row's Valid flag before converting any value and writing it back into
 * bridgeAdvancedOptions. Edit All sends length and location through an EditAll text dialog and
 * rebuilds the rows from the numbers parsed out of its result.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SteelJackets.xaml
    /// </summary>
    public partial class SteelJackets : Window
    {
        #region Declaration

        /// <summary>
        /// Source of the starting values and target of OK; its jacket and column-height arrays need
        /// at least m_intNumberOfSpans - 1 entries.
        /// </summary>
        public BridgeAdvancedOptions bridgeAdvancedOptions;
        /// <summary>
        /// Local copies sized and filled in Window_Loaded; OK writes to bridgeAdvancedOptions, not
        /// to these arrays.
        /// </summary>
        public double[] m_dbMultiSpanJacketBottomLocation;
        public double[] m_dbMultiSpanJacketLength;
        public double[] m_dbMultiSpanJacketThickness;
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow dormerex;

        #endregion Declaration

        #region Constructor

        public SteelJackets()
        {
            InitializeComponent();
            // Setting DataContext to the window lets the grid's bindings resolve against its
            // properties, including jacketData.
            DataContext = this;
            // Edit All clears and refills this same instance, and the grid follows through the
            // collection's change notifications.
            jacketData = new ObservableCollection<JacketData>();
        }

        #endregion Constructor

        #region Property

        public ObservableCollection<JacketData> jacketData { get; set; }

        #endregion Property

        #region Events handler

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be viewed, but OK is disabled so nothing is written back.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // allocate memory
            m_dbMultiSpanJacketLength = new double[msbDoc.m_intNumberOfSpans - 1];
            // One entry per interior bent: 4 spans give 3 entries. With 1 span the arrays are
            // empty; with 0 the size is -1 and array creation throws OverflowException.
            m_dbMultiSpanJacketBottomLocation = new double[msbDoc.m_intNumberOfSpans - 1];
            m_dbMultiSpanJacketThickness = new double[msbDoc.m_intNumberOfSpans - 1];

            // copy data from original to local array
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                m_dbMultiSpanJacketLength[i] = bridgeAdvancedOptions.m_dbMultiSpanJacketLength[i];
                m_dbMultiSpanJacketBottomLocation[i] = bridgeAdvancedOptions.m_dbMultiSpanJacketBottomLocation[i];
                m_dbMultiSpanJacketThickness[i] = bridgeAdvancedOptions.m_dbMultiSpanJacketThickness[i];
            }

            // load data
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                // Bent numbers start at 2, so i = 0 gives "Bent 2". Numbers use the "g" format, so
                // 3.50 shows as "3.5".
                jacketData.Add(new JacketData
                {
                    BentNo = string.Format("Bent {0:d}", i + 2),
                    ColumnHeight = string.Format("{0:g}", bridgeAdvancedOptions.m_dbMultiSpanColumnHeights[i]),
                    Length = string.Format("{0:g}", m_dbMultiSpanJacketLength[i]),
                    Thickness = string.Format("{0:g}", m_dbMultiSpanJacketThickness[i]),
                    Location = string.Format("{0:g}", m_dbMultiSpanJacketBottomLocation[i])
                });
            }

            string strUnit = "";

            // Unit code 0 gives meters and 1 gives feet; any other code leaves the headers with no
            // unit suffix.
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "[m]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                strUnit = "[ft]";
            }

            // Headers are set by column position, so they depend on the column order the grid
            // defines.
            dgSteelJackets.Columns[1].Header = "Column Height " + strUnit;
            dgSteelJackets.Columns[2].Header = "Jacket Length " + strUnit;
            dgSteelJackets.Columns[3].Header = "Distance from Column Base " + strUnit;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Every row is validated before any value is written, so an invalid row leaves
            // bridgeAdvancedOptions unchanged.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                bridgeAdvancedOptions.m_dbMultiSpanJacketLength[i] = System.Convert.ToDouble(jacketData[i].Length);
                bridgeAdvancedOptions.m_dbMultiSpanJacketThickness[i] = System.Convert.ToDouble(jacketData[i].Thickness);
                bridgeAdvancedOptions.m_dbMultiSpanJacketBottomLocation[i] = System.Convert.ToDouble(jacketData[i].Location);
            }
            Close();
        }

        /// <summary>
        /// Returns true for an empty collection, and false at the first row whose Valid is false.
        /// </summary>
        private bool CheckValid()
        {
            for (int i = 0; i < jacketData.Count; i++)
            {
                if (!jacketData[i].Valid)
                {
                    return false;
                }
            }
            return true;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            var iCount = jacketData.Count;

            // The EditAll window gets the same document and main window references, and this
            // window as owner, so it opens modally over it.
            var editAll = new EditAll {msbDoc = msbDoc, dormerex = dormerex, Owner = this};

            var strData = "";
            string strDataLine;
            var iNumberOfCols = 2;
            int iColumn;
            // Builds one "length location" line per row and puts CRLF between lines but not after
            // the last. Rows (5, 0.5) and (6, 1) give "5 0.5\r\n6 1". Thickness is left out.
            for (iColumn = 0; iColumn < iCount; iColumn++)
            {
                strDataLine = "";
                strDataLine += jacketData[iColumn].Length;
                strDataLine += " ";
                strDataLine += jacketData[iColumn].Location;

                strData += strDataLine;
                if (iColumn < iCount - 1)
                {
                    strData += "\r\n";
                }
            }

            editAll.m_strTitle = "Edit";
            editAll.m_strGroupBoxHeader = "Steel Jacket Data";
            editAll.m_strNumberInfo = "Please enter " + iNumberOfCols + " numbers (Jacket Length and Distance from Column Base) for each line below:";
            editAll.m_strData = strData;
            editAll.m_intNumberOfCols = iNumberOfCols;

            editAll.Owner = this;
            // ShowDialog returns a nullable bool. Null or false discards the edit.
            var modalResult = editAll.ShowDialog();
            if (modalResult == null)
                return;
            var bascomValue = (bool)modalResult;

            var intRowNumber = 0;
            double[] dblTemp = new double[1];
            
            if (bascomValue == false)
            {
                return;
            }

            strData = editAll.m_strData;
            // dblTemp is read row by row with iNumberOfCols values per row, and intRowNumber gives
            // the number of rows parsed. If parsing fails, the grid is left as it was.
            if (msbDoc.ConvertStringToNumbers(strData, iNumberOfCols, ref intRowNumber,
                ref dblTemp) == false)
            {
                return;
            }

            // A snapshot is taken before clearing so each row can keep its thickness, which the
            // text did not carry. Row 1 gets length dblTemp[2] and location dblTemp[3].
            var oldJacketData = new ObservableCollection<JacketData>(jacketData);
            jacketData.Clear();
            for (iColumn = 0; iColumn < msbDoc.m_intNumberOfSpans - 1; iColumn++)
            {
                // Rows past the number of parsed lines are filled with zeros, thickness included.
                if (iColumn < intRowNumber)
                {
                    jacketData.Add(new JacketData
                    {
                        BentNo = string.Format("Bent {0:d}", iColumn + 2),
                        ColumnHeight = string.Format("{0:g}", bridgeAdvancedOptions.m_dbMultiSpanColumnHeights[iColumn]),
                        Length = string.Format("{0:g}", dblTemp[iColumn * iNumberOfCols + 0]),
                        Thickness = oldJacketData[iColumn].Thickness,
                        Location = string.Format("{0:g}", dblTemp[iColumn * iNumberOfCols + 1]),
                    });
                }
                else
                {
                    jacketData.Add(new JacketData
                    {
                        BentNo = string.Format("Bent {0:d}", iColumn + 2),
                        ColumnHeight = string.Format("{0:g}", bridgeAdvancedOptions.m_dbMultiSpanColumnHeights[iColumn]),
                        Length = string.Format("{0:g}", 0),
                        Thickness = string.Format("{0:g}", 0),
                        Location = string.Format("{0:g}", 0)
                    });
                }
            }
        }

        private void btnResetJacketLength_Click(object sender, RoutedEventArgs e)
        {
            // Answering No keeps every length unchanged.
            if (MessageBox.Show("All Jacket Lengths will be reset (to match corresponding Column Heights)!\n\nDo you want to reset?",
             "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
            {
                return;
            }

            for (int ii = 0; ii < jacketData.Count; ii++)
            {
                // Copies the column height text as it stands. PropertyChanged updates the grid
                // cell.
                jacketData[ii].Length = jacketData[ii].ColumnHeight;
            }
        }

        #endregion Events handler
    }

    /// <summary>
    /// One grid row. All values are kept as strings so the grid can hold text that does not parse
    /// yet, and Valid reports whether the editable numbers parse.
    /// </summary>
    public class JacketData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBentNo;
        private string m_strColumnHeight;
        private string m_strLength;
        private string m_strThickness;
        private string m_strLocation;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BentNo
        {
            get { return m_strBentNo; }
            set { m_strBentNo = value; OnPropertyChanged("BentNo"); }
        }

        public string ColumnHeight
        {
            get { return m_strColumnHeight; }
            set { m_strColumnHeight = value; OnPropertyChanged("ColumnHeight"); }
        }

        public string Length
        {
            get { return m_strLength; }
            set { m_strLength = value; OnPropertyChanged("Length"); }
        }

        public string Thickness
        {
            get { return m_strThickness; }
            set { m_strThickness = value; OnPropertyChanged("Thickness"); }
        }

        public string Location
        {
            get { return m_strLocation; }
            set { m_strLocation = value; OnPropertyChanged("Location"); }
        }

        public bool Valid
        {
            // Only Length, Thickness and Location are checked. A null, empty or non-numeric value
            // fails TryParse.
            get { double d; return double.TryParse(m_strLength, out d) && double.TryParse(m_strThickness, out d) && double.TryParse(m_strLocation, out d); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
