/*
 * Dialog for editing one displacement factor per support, one row for each of the spans+1
 * supports. The first and last rows are labelled Abutment and the rest Bent. Window_Loaded copies
 * the factors out of the caller's SoilSpringTimeHistoryInputLayout into an observable collection
 * of string rows that the window binds to itself. The Edit All button swaps the grid for a
 * one-number-per-line text dialog and rebuilds the rows from the result. Nothing is written back
 * to the layout until OK passes validation, which then converts every row to a double and closes
 * the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Xceed.Wpf.Toolkit;
using System.Windows.Controls.Primitives;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BentDisplacementFactors.xaml
    /// </summary>
    public partial class BentDisplacementFactors : Window
    {
        public BentDisplacementFactors()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window, so bentDisplacementFactorsData is
            // the grid's source.
            this.DataContext = this;
            bentDisplacementFactorsData = new ObservableCollection<BentDisplacementFactorsData>();
        }
        public ObservableCollection<BentDisplacementFactorsData> bentDisplacementFactorsData
        { get; set; }
        /// <summary>
        /// Caller must set this field and msbDoc before the window loads, because Window_Loaded
        /// reads both.
        /// </summary>
        public SoilSpringTimeHistoryInputLayout soilSpringTimeHistoryInputLayout;
        public DormeRexDoc msbDoc;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can be viewed but not committed.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Index runs 0..m_intNumberOfSpans inclusive, so 3 spans give 4 rows: Abutment 1, Bent
            // 2, Bent 3, Abutment 4.
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                string strBTag = "Bent";
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                { strBTag = "Abutment"; }
                bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                {
                    BentNo = string.Format("{0} {1:d}", strBTag, i + 1),
                    DisplacementFactor = string.Format("{0:g}", soilSpringTimeHistoryInputLayout.m_dbBentDisplacementFactors[i])
                });
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }
            // data conversion
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                soilSpringTimeHistoryInputLayout.m_dbBentDisplacementFactors[i] = Convert.ToDouble(bentDisplacementFactorsData[i].DisplacementFactor);
            }
            Close();
        }
        private bool CheckValid()
        {
            // Every row must parse; one bad row blocks OK and Edit All.
            for (int i = 0; i < bentDisplacementFactorsData.Count; i++)
            {
                if (!bentDisplacementFactorsData[i].Valid)
                { return false; }
            }
            return true;
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // cancel; don't do anything
        }

        private void btnEditAll_Click(object sender, RoutedEventArgs e)
        {
            // Validation runs first so the text handed to the dialog contains only parseable
            // numbers.
            if (!CheckValid())
            {
                System.Windows.MessageBox.Show("Invalid input! Please correct your input first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }
            int i;
            int R = bentDisplacementFactorsData.Count;

            EditAll editAllDlg = new EditAll();
            editAllDlg.msbDoc = msbDoc;
            editAllDlg.Owner = this;

            string strData = "";
            string strLine = "";
            int nCols = 1;
            // Rows are joined with CRLF and no trailing newline, for example "0.5\r\n1\r\n0".
            for (i = 0; i < R; i++)
            {
                strData = "";
                strData += bentDisplacementFactorsData[i].DisplacementFactor;
                strLine += strData;
                if (i < R - 1)
                { strLine += "\r\n"; }
            }
            editAllDlg.m_strTitle = "Edit";
            editAllDlg.m_strGroupBoxHeader = "Displacement Factor Data";
            editAllDlg.m_strNumberInfo = "Please enter 1 number (displacement factor) for each line below:";
            editAllDlg.m_strData = strLine;
            editAllDlg.m_intNumberOfCols = nCols;
            editAllDlg.Owner = this;
            Nullable<bool> result = editAllDlg.ShowDialog();
            int nNum = 0;
            double[] pNums = new double[1];
            if (result == true) // OK was pressed
            {
                // parsing
                strLine = editAllDlg.m_strData;
                // If the edited text fails to parse, the existing rows are kept unchanged.
                if (!msbDoc.ConvertStringToNumbers(strLine, nCols, ref nNum, ref pNums))
                {
                    return;
                }
                // The rebuild always yields spans+1 rows. Numbers beyond that count are ignored,
                // and missing ones become 0; with 3 spans and 2 numbers entered, rows 3 and 4 get
                // "0". The edits only reach the layout if OK is pressed later.
                bentDisplacementFactorsData.Clear();
                for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
                {
                    if (i < nNum)
                    {
                        // The i == 0 test comes first, so a zero-span model gets the single row
                        // labelled Abutment 1.
                        if (i == 0)
                        {
                            bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                            {
                                BentNo = string.Format("Abutment {0:d}", (i + 1)),
                                DisplacementFactor = string.Format("{0:g}", pNums[i * nCols])
                            });
                        }
                        else if (i == msbDoc.m_intNumberOfSpans)
                        {
                            bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                            {
                                BentNo = string.Format("Abutment {0:d}", (i + 1)),
                                DisplacementFactor = string.Format("{0:g}", pNums[i * nCols])
                            });
                        }
                        else
                        {
                            bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                            {
                                BentNo = string.Format("Bent {0:d}", (i + 1)),
                                DisplacementFactor = string.Format("{0:g}", pNums[i * nCols])
                            });
                        }
                    }
                    else if (i == 0)
                    {
                        bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                        {
                            BentNo = string.Format("Abutment {0:d}", (i + 1)),
                            DisplacementFactor = string.Format("{0:g}", 0)
                        });
                    }
                    else if (i == msbDoc.m_intNumberOfSpans)
                    {
                        bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                        {
                            BentNo = string.Format("Abutment {0:d}", (i + 1)),
                            DisplacementFactor = string.Format("{0:g}", 0)
                        });
                    }
                    else
                    {
                        bentDisplacementFactorsData.Add(new BentDisplacementFactorsData()
                        {
                            BentNo = string.Format("Bent {0:d}", (i + 1)),
                            DisplacementFactor = string.Format("{0:g}", 0)
                        });
                    }
                }
            }

        }
    }

    /// <summary>
    /// One grid row. Values are kept as strings so invalid text can be shown and edited before it
    /// is converted.
    /// </summary>
    public class BentDisplacementFactorsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBentNo;
        private string m_strDisplacementFactor;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BentNo
        {
            get { return m_strBentNo; }
            set { m_strBentNo = value; OnPropertyChanged("BentNo"); }
        }

        public string DisplacementFactor
        {
            get { return m_strDisplacementFactor; }
            set { m_strDisplacementFactor = value; OnPropertyChanged("DisplacementFactor"); }
        }

        public bool Valid
        {
            get { double d; return (m_strDisplacementFactor != null) && double.TryParse(m_strDisplacementFactor, out d); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
