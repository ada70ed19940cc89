/*
 * Lets the user check, plot and edit displacement time-history input files. When the window loads,
 * it reads a whitespace-separated list of motion sets (a time step and a point count for each) and
 * fills the combo box. It then fills a grid with one row per bent and depth, naming the X, Y and Z
 * files for set 1. Changing the set only rewrites the file names in the existing rows. The view
 * buttons pair the selected row's file with the selected set's time step to plot a curve, and the
 * edit buttons open the file's raw lines in a text editor and save them back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    public partial class CheckDisplacementTimeHistoryInput : Window
    {
        /// <summary>
        /// The document must be assigned before the window loads, because Window_Loaded and every
        /// file action read folders, units and bent counts from it.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Set at the end of Window_Loaded so that selection changes raised while the window is
        /// being filled are ignored.
        /// </summary>
        private bool m_blLoaded;
        public int m_intIndex;
        /// <summary>
        /// Net count of live binding validation errors, kept by OnErrorEvent.
        /// </summary>
        private int errorCount;
        /// <summary>
        /// One entry per non-blank line of DISPHISTINFO.txt, in file order, so its index matches
        /// the motion-set combo index.
        /// </summary>
        public List<DISPHISTINFO> m_lstDispHistInfo;
        private string[] strDepth0;

        public CheckDisplacementTimeHistoryInput()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this window, including the grid's row
            // collection below.
            DataContext = this;
            checkDisplacementTimeHistoryInputData = new System.Collections.ObjectModel.ObservableCollection<CheckDisplacementTimeHistoryInputData>();
            m_lstDispHistInfo = new List<DISPHISTINFO>();
        }

        public System.Collections.ObjectModel.ObservableCollection<CheckDisplacementTimeHistoryInputData> checkDisplacementTimeHistoryInputData { get; set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset on every load so leftover counts from an earlier showing cannot keep OK
            // disabled.
            errorCount = 0; // counter for validation errors
            AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));
            // OK starts disabled when the model is locked; OnErrorEvent later sets it from the
            // error count alone.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            int ii = 0;
            string[] dataRead = null;
            string[] dataLines = null;
            int nTotalLines = 1;
            string strResultFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            // The result folder sits under the model folder as
            // modelFolder\FileName+FileNameSfx\FileName+DispHistFolderExt; CheckFile and EditFile
            // build the same path.
            string strDir = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strResultFolder;
            string strOutputFileName = "DISPHISTINFO.txt";
            string strOutputFullPath = strDir + "\\" + strOutputFileName;

            try
            {
                // A missing or unreadable file is swallowed and treated as empty, which leaves the
                // set list and combo box empty.
                dataRead = File.ReadAllLines(strOutputFullPath);
            }
            catch (Exception) { }
            if (dataRead == null)
            {
                dataRead = new string[0];
            }

            // Remove empty data lines
            dataLines = dataRead.Where(line1 => line1.Trim().Length > 0).ToArray();
            if (dataLines != null)
            {
                nTotalLines = dataLines.Length;
            }
            m_lstDispHistInfo.Clear();
            string[] substrings = null;
            cboMotionSet.Items.Clear();
            for (ii = 0; ii < nTotalLines; ii++)
            {
                // Each line needs at least three whitespace-separated tokens: set label, time step
                // and point count. Fewer tokens or non-numeric values throw here.
                substrings = dataLines[ii].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                m_lstDispHistInfo.Add(new DISPHISTINFO
                {
                    SetNumber = substrings[0],
                    TimeStep = Convert.ToDouble(substrings[1]),
                    NumberOfPoints = Convert.ToInt32(substrings[2])
                });
                // Combo items are numbered from 1 (Set 1, Set 2, ...) while the list index stays
                // zero-based.
                string strItem = string.Format("Set {0:d}", ii + 1);
                cboMotionSet.Items.Add(strItem);
            }
            // This fires CboMotionSet_SelectionChanged, which returns early because m_blLoaded is
            // still false.
            cboMotionSet.SelectedIndex = 0;

            string strUnit = "";
            if (msbDoc.m_intUnit == (int)UNIT.METRIC)
            {
                strUnit = "[m]";
            }
            else if (msbDoc.m_intUnit == (int)UNIT.US)
            {
                strUnit = "[ft]";
            }
            dgLayout.Columns[1].Header = string.Format("Depth {0}", strUnit);

            // Hide to update column widths.
            pnlMatchDepth0.Visibility = Visibility.Hidden;
            pnlMatchDepth0.Visibility = Visibility.Collapsed;

            int nLines = 0;
            double[] data = new double[1];
            ii = 0;
            int[] arrStartLine = new int[msbDoc.m_intNumberOfSpans + 1];
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; ++i)
            {
                // Fills data with the nLines depths parsed from bent i's depth string.
                msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], (int)UNIT.US, ref nLines, ref data);
                arrStartLine[i] = nLines;
            }

            List<double> arrDepth = new List<double>();        // Depth
            List<int> arrBent = new List<int>();               // Bent No.
            List<int> arrColumn = new List<int>();             // Column No.
            ObservableCollection<SoilSpringBent> bentSpringDepths = new ObservableCollection<SoilSpringBent>();
            bentSpringDepths.Clear();
            ii = 0;
            int nTotalColumns = 1;
            // ii carries a running offset into the flat m_strArrSoilSpringInfo array. Bent i's
            // entries start after all earlier bents' depths; with depth counts 3 and 2, bent 0
            // uses entries 0 to 2 and bent 1 uses entries 3 and 4.
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; ++i)
            {
                bentSpringDepths.Add(new SoilSpringBent());
                msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], (int)UNIT.US, ref nLines, ref data);

                bentSpringDepths[i].soilSpringDepths.Clear();

                // Abutment
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                {
                    nTotalColumns = msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i];
                }
                // Bent
                else
                {
                    nTotalColumns = msbDoc.m_intNumberOfColumns;
                    if (msbDoc.m_intUniformColumnLayout != 0)
                    {
                        nTotalColumns = msbDoc.m_lstBentSections[i - 1].lstColumnSections.Count;
                    }
                }

                nTotalColumns = 1;

                for (int iCol = 0; iCol < nTotalColumns; ++iCol)
                {
                    for (int j = 0; j < nLines; ++j)
                    {
                        arrBent.Add(i);
                        arrColumn.Add(iCol);
                        arrDepth.Add(data[j]);
                        bentSpringDepths[i].soilSpringDepths.Add(new SoilSpringDepth());
                        bentSpringDepths[i].soilSpringDepths[j].Depth = data[j];
                        bentSpringDepths[i].soilSpringDepths[j].DispForce = msbDoc.m_strArrSoilSpringInfo[j + ii];
                    }
                }

                ii += nLines;
            }

            // Rows are first built for motion set 1, which matches combo index 0 selected above.
            int iSet = 1;

            // Create the file list.
            CreateFileList(iSet);

            m_blLoaded = true;
        }

        /// <summary>
        /// Adds one row per bent and depth index, in bent order and then depth order.
        /// UpdateFileList relies on this order to match rows by position. With 3 spans the bent
        /// labels run Abutment 1, Bent 2, Bent 3, Abutment 4.
        /// </summary>
        private void CreateFileList(int iSet)
        {
            string[] arrStrFiles = new string[3];
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; ++i)
            {
                for (int j = 0; j < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i]; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        // Format arguments are the 1-based set, the 1-based bent, the 0-based
                        // depth index and the direction (1 for X, 2 for Y, 3 for Z). Set 2, bent
                        // 3, depth 0, Y gives arguments (2, 3, 0, 2).
                        arrStrFiles[k] = string.Format(msbDoc.m_strDispHistFilenameFormat, iSet, i + 1, j, k + 1);
                    }

                    string strBentName = string.Format("Bent {0:d}", i + 1);
                    if (i == 0 || i == msbDoc.m_intNumberOfSpans) // abutment
                    {
                        strBentName = "Abutment " + (i+1);
                    }

                    checkDisplacementTimeHistoryInputData.Add(new CheckDisplacementTimeHistoryInputData
                    {
                        BentNo = strBentName,
                        Depth = string.Format("{0:g}", j),
                        XDirFile = arrStrFiles[0],
                        YDirFile = arrStrFiles[1],
                        ZDirFile = arrStrFiles[2]
                    });
                }
            }
        }

        /// <summary>
        /// Walks bents and depths in the same order as CreateFileList, so iIndex lines up with the
        /// row built for that pair. It changes only the three file names, and the grid refreshes
        /// through property-change notification instead of rebuilding rows.
        /// </summary>
        private void UpdateFileList(int iSet)
        {
            string[] arrStrFiles = new string[3];
            int iIndex = 0;
            for (int i = 0; i <= msbDoc.m_intNumberOfSpans; ++i)
            {
                for (int j = 0; j < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i]; j++)
                {
                    for (int k = 0; k < 3; k++)
                    {
                        arrStrFiles[k] = string.Format(msbDoc.m_strDispHistFilenameFormat, iSet, i + 1, j, k + 1);
                    }

                    // Pairs beyond the existing rows are skipped rather than added.
                    if (iIndex < checkDisplacementTimeHistoryInputData.Count)
                    {
                        checkDisplacementTimeHistoryInputData[iIndex].XDirFile = arrStrFiles[0];
                        checkDisplacementTimeHistoryInputData[iIndex].YDirFile = arrStrFiles[1];
                        checkDisplacementTimeHistoryInputData[iIndex].ZDirFile = arrStrFiles[2];
                    }
                    iIndex++;
                }
            }
        }


        /// <summary>
        /// Receives binding validation errors bubbling up from any child control, counting each
        /// added error up and each removed error down. OK is enabled only while the count is zero.
        /// </summary>
        private void OnErrorEvent(object sender, RoutedEventArgs e)
        {
            ValidationErrorEventArgs args = e as ValidationErrorEventArgs;
            if (!(e is ValidationErrorEventArgs))
            {
                throw new Exception("Unexpected event args");
            }
            switch (args.Action)
            {
                case ValidationErrorEventAction.Added:
                    errorCount++;
                    break;

                case ValidationErrorEventAction.Removed:
                    errorCount--;
                    break;

                default:
                    throw new Exception("Unknown action");
            }
            btnOK.IsEnabled = (errorCount == 0);
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnXDirFile_Click(object sender, RoutedEventArgs e)
        {
            // The set index is passed on but not used in the file name. The file comes from the
            // selected row, whose names already reflect the chosen set.
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            // Direction codes are 0 for X, 1 for Y and 2 for Z, selecting which file name
            // CheckFile reads from the row.
            int iDir = 0;
            CheckFile(iSet, iDir);
        }

        private void btnYDirFile_Click(object sender, RoutedEventArgs e)
        {
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            int iDir = 1;
            CheckFile(iSet, iDir);
        }

        private void btnZDirFile_Click(object sender, RoutedEventArgs e)
        {
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            int iDir = 2;
            CheckFile(iSet, iDir);
        }

        /// <summary>
        /// Reads one value per non-blank line of the row's file and plots it against time in a
        /// ViewCurve dialog. Nothing happens when no grid row is selected.
        /// </summary>
        private void CheckFile(int iSet, int iDir)
        {
            int iRow = dgLayout.SelectedIndex;
            if (iRow < 0)
            {
                return;
            }
            string strFile = checkDisplacementTimeHistoryInputData[iRow].XDirFile;
            if (iDir == 1)
            {
                strFile = checkDisplacementTimeHistoryInputData[iRow].YDirFile;
            }
            else if (iDir == 2)
            {
                strFile = checkDisplacementTimeHistoryInputData[iRow].ZDirFile;
            }
            ViewCurve dlg = new ViewCurve();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            string[] dataRead = null;
            string[] dataLines = null;

            string strResultFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            string strDir = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strResultFolder;
            string strFullPath = strDir + "\\" + strFile;
            try
            {
                dataRead = File.ReadAllLines(strFullPath);
            }
            catch (Exception)
            {
                // A read failure is reported with the full path and nothing is plotted.
                MessageBox.Show(string.Format("Error in read file '{0}'! Please check whether the file is missing or invalid.", strFullPath), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Remove empty data lines
            dataLines = dataRead.Where(line1 => line1.Trim().Length > 0).ToArray();

            // Copy to the data array.
            int ii = 0;
            // The number of points is the smaller of the set's declared count and the file's
            // non-blank lines. With NumberOfPoints 1000 and 800 lines, 800 points are plotted.
            int nPoints = Math.Min(m_lstDispHistInfo[iSet].NumberOfPoints, dataLines.Length);
            // Times and values are interleaved in one array as time, value, time, value.
            double[] data = new double[nPoints * 2];
            for (ii = 0; ii < nPoints; ii++)
            {
                // The first sample falls at one time step, not zero. With TimeStep 0.01, point ii
                // = 799 sits at 8.0 seconds.
                data[ii * 2] = m_lstDispHistInfo[iSet].TimeStep * (ii + 1);
                data[ii * 2 + 1] = Convert.ToDouble(dataLines[ii]);
            }
            dlg.m_strTitle = "Displacement Curve";
            dlg.m_strXTitle = "Time (sec)";
            // Displacement is labelled in inches for US units and metres otherwise, while the
            // depth header uses feet or metres.
            string strUnit = (msbDoc.m_intUnit == (int)UNIT.US) ? "in" : "m";
            dlg.m_strYTitle = "Displacement (" + strUnit + ")";
            dlg.m_dbData = data;
            dlg.ShowDialog();
        }

        private void btnEditXDirFile_Click(object sender, RoutedEventArgs e)
        {
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            int iDir = 0;
            EditFile(iSet, iDir);
        }

        private void btnEditYDirFile_Click(object sender, RoutedEventArgs e)
        {
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            int iDir = 1;
            EditFile(iSet, iDir);
        }

        private void btnEditZDirFile_Click(object sender, RoutedEventArgs e)
        {
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            int iDir = 2;
            EditFile(iSet, iDir);
        }

        /// <summary>
        /// Loads the row's file into an EditAll text dialog and, on OK, overwrites it. A missing
        /// file opens as empty text, and saving creates it.
        /// </summary>
        private void EditFile(int iSet, int iDir)
        {
            int iRow = dgLayout.SelectedIndex;
            if (iRow < 0)
            {
                return;
            }
            string strFile = checkDisplacementTimeHistoryInputData[iRow].XDirFile;
            if (iDir == 1)
            {
                strFile = checkDisplacementTimeHistoryInputData[iRow].YDirFile;
            }
            else if (iDir == 2)
            {
                strFile = checkDisplacementTimeHistoryInputData[iRow].ZDirFile;
            }
            EditAll dlg = new EditAll();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;

            string[] dataRead = null;

            string strResultFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            string strDir = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + strResultFolder;
            string strFullPath = strDir + "\\" + strFile;

            try
            {
                dataRead = File.ReadAllLines(strFullPath);
            }
            catch (Exception) { }

            string strData = "";
            if (dataRead != null && dataRead.Length > 0)
            {
                for (int i = 0; i < dataRead.Length; ++i)
                {
                    // Lines are rejoined with CRLF and no trailing newline, so the editor shows
                    // the file as it was.
                    strData += dataRead[i];
                    if (i < dataRead.Length - 1)
                    {
                        strData += "\r\n";
                    }
                }
            }

            dlg.m_strTitle = "Editing File: " + strFile;
            dlg.m_strGroupBoxHeader = "Displacement";
            dlg.m_strNumberInfo = "Please enter 1 number in each row:";
            dlg.m_strData = strData;
            if (dlg.ShowDialog().Value)
            {
                strData = dlg.m_strData;
                char[] cSeparators = new char[] { '\r', '\n' };
                // Splitting on both CR and LF with empty entries removed drops every blank line,
                // so the saved file holds one non-blank line per value.
                string[] sDataToWrite = strData.Split(cSeparators, StringSplitOptions.RemoveEmptyEntries);
                File.WriteAllLines(strFullPath, sDataToWrite, Encoding.UTF8);
            }
        }

        private void CboMotionSet_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the change raised while Window_Loaded sets the initial selection, before the
            // rows exist.
            if (!m_blLoaded)
            {
                return;
            }
            int iSet = cboMotionSet.SelectedIndex;
            if (iSet < 0)
            {
                return;
            }
            // Combo index 0 maps to motion set 1 in the file-name format.
            UpdateFileList(iSet + 1);
        }
    }

    /// <summary>
    /// One grid row, holding a bent label, a depth index and the three direction file names. Each
    /// setter raises PropertyChanged, so UpdateFileList's writes show in the grid at once.
    /// </summary>
    public class CheckDisplacementTimeHistoryInputData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strBentNo;
        private string m_strDepth;
        private string m_strXDirFile;
        private string m_strYDirFile;
        private string m_strZDirFile;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string BentNo
        {
            get { return m_strBentNo; }
            set { m_strBentNo = value; OnPropertyChanged("BentNo"); }
        }

        public string Depth
        {
            get { return m_strDepth; }
            set { m_strDepth = value; OnPropertyChanged("Depth"); }
        }

        public string XDirFile
        {
            get { return m_strXDirFile; }
            set { m_strXDirFile = value; OnPropertyChanged("XDirFile"); }
        }

        public string YDirFile
        {
            get { return m_strYDirFile; }
            set { m_strYDirFile = value; OnPropertyChanged("YDirFile"); }
        }

        public string ZDirFile
        {
            get { return m_strZDirFile; }
            set { m_strZDirFile = value; OnPropertyChanged("ZDirFile"); }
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
