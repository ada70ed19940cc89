/*
 * Lets the user review ground-motion records stored under a folder as bin\earthquake\motion
 * subfolders, choose which to use, set scale factors, time range, step, output interval and thread
 * count, and write all of this back to the shared document msbDoc on OK. Window_Loaded copies the
 * document's state into row-indexed arrays, the bin, earthquake and motion name collections, and
 * the observable motionsData list that the grid and text boxes bind to. Changing the folder,
 * deleting, removing all or importing rebuilds or edits these structures together, then recounts
 * the selected records and rewrites the header text. msbDoc must be set before the window loads.
 * Changes to motion files raise m_blMotionsChanged, which tells OK and Window_Closed to have the
 * document re-read its motions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for GroundInputMotions.xaml
    /// </summary>
    public partial class GroundInputMotions : Window
    {
        public AnalysisEngine analysisEngine;

        /// <summary>
        /// Filled by msbDoc.SearchDirectory as parallel lists: entry i of binNames, earthquakeNames
        /// and motionNames names the same record as row i of motionsData and entry i of the
        /// per-record arrays below.
        /// </summary>
        public StringCollection binDirs;
        public StringCollection binNames;
        public StringCollection earthquakeDirs;
        public StringCollection earthquakeNames;
        /// <summary>
        /// The window's DataContext; its text properties back the input boxes and motionsData backs
        /// the grid rows.
        /// </summary>
        public GroundInputMotionsData groundInputMotionsData;
        /// <summary>
        /// Handed on to the MotionView, MotionIMs and MotionHistograms dialogs.
        /// </summary>
        public GroundMotions groundMotions;

        /// <summary>
        /// Per-record arrays indexed by row, always allocated one longer than the record count;
        /// FindMultiMotionMotionDuring fills the points, time step and step arrays from the motion
        /// folders.
        /// </summary>
        public double[] m_dbMultiMotionMotion_timeStep;
        /// <summary>
        /// X, Y and Z scale factors, refreshed from the text properties just before a child dialog
        /// opens, because those dialogs receive this window as groundInputMotions.
        /// </summary>
        public double[] m_dbScaleFactors;

        /// <summary>
        /// Selection flag per record: 1 means selected, any other value means not; the Selected
        /// checkbox of each row mirrors it.
        /// </summary>
        public int[] m_intMultiMotionMotion_Selected;
        public int[] m_intMultiMotionMotion_numOfPoints;
        public int m_intMultiMotionMotion_numOfSelected;
        public int[] m_intMultiMotionMotion_numOfSteps;
        /// <summary>
        /// m_intMultiMotion_numMotions is the current record count; the Org copy keeps the count
        /// from load so OK can tell whether the set of records changed.
        /// </summary>
        public int m_intMultiMotion_numMotions;
        public int m_intMultiMotion_numMotionsOrg;
        /// <summary>
        /// The current motion folder and the one at load; OK compares the two to decide whether the
        /// document must re-read its motions.
        /// </summary>
        public String m_strMultiMotion_motionFolder;
        public String m_strMultiMotion_motionFolderOld;

        /// <summary>
        /// Snapshot taken by btnImport_Click before an import: the selection flag for each
        /// bin\earthquake\motion path in m_strMotionList, used by UpdateMotionDataGrid to keep
        /// selections after rescanning the folder.
        /// </summary>
        private int[] m_intSelected;
        /// <summary>
        /// Set whenever motion files on disk are created or deleted; cleared only by a successful
        /// OK.
        /// </summary>
        private bool m_blMotionsChanged;

        private String[] m_strMotionList;

        public DormeRexMainWindow mainWindow;
        public StringCollection motionDirs;
        public StringCollection motionNames;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Fills placeholder defaults and binds the window to them; Window_Loaded overwrites every
        /// one of these with the document's values.
        /// </summary>
        public GroundInputMotions()
        {
            InitializeComponent();

            groundInputMotionsData = new GroundInputMotionsData();
            groundInputMotionsData.ScaleFactorX = "1.0";
            groundInputMotionsData.ScaleFactorY = "1.0";
            groundInputMotionsData.ScaleFactorZ = "1.0";
            groundInputMotionsData.FreeVibrationDuration = "5";
            groundInputMotionsData.StartTime = "0.0";
            groundInputMotionsData.EndTime = "5.0";
            groundInputMotionsData.TimeStep = "0.02";
            groundInputMotionsData.OutputInterval = "0.02";
            groundInputMotionsData.motionsData = new ObservableCollection<Motions>();

            // for MVVM
            DataContext = groundInputMotionsData;
        }

        /// <summary>
        /// Copies the document's settings and record list into the window's state; because it
        /// dereferences msbDoc throughout, msbDoc must be assigned before the window is shown.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model disables the OK, Remove All, Delete and Import buttons; the view and
            // selection buttons are not changed here.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            btnRemoveAll.IsEnabled = !msbDoc.m_blModelLocked;
            btnDelete.IsEnabled = !msbDoc.m_blModelLocked;
            btnImport.IsEnabled = !msbDoc.m_blModelLocked;

            m_dbScaleFactors = new double[3];
            txtInputMotionFolder.Text = msbDoc.m_strMultiMotion_motionFolder;
            m_strMultiMotion_motionFolder = msbDoc.m_strMultiMotion_motionFolder;
            m_strMultiMotion_motionFolderOld = m_strMultiMotion_motionFolder;
            motionDirs = new StringCollection();
            motionNames = new StringCollection();
            earthquakeDirs = new StringCollection();
            earthquakeNames = new StringCollection();
            binDirs = new StringCollection();
            binNames = new StringCollection();

            // Scans the stored motion folder; the number of motionDirs entries found becomes the
            // record count for every loop below.
            msbDoc.SearchDirectory(m_strMultiMotion_motionFolder, binDirs, binNames,
                earthquakeDirs, earthquakeNames, motionDirs, motionNames);

            m_intMultiMotion_numMotions = motionDirs.Count;
            m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
            m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
            m_intMultiMotion_numMotionsOrg = m_intMultiMotion_numMotions;
            m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

            // Copies selection flags from the document, so the document's array is expected to
            // hold at least as many entries as records found in the folder.
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = msbDoc.m_intMultiMotionMotion_Selected[i];
            }

            // Taken from the document as it is, not recounted from the flags just copied.
            m_intMultiMotionMotion_numOfSelected = msbDoc.m_intMultiMotionMotion_numOfSelected;

            msbDoc.FindMultiMotionMotionDuring(m_intMultiMotion_numMotions, motionDirs,
                m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep, m_intMultiMotionMotion_numOfSteps);

            groundInputMotionsData.motionsData.Clear();
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                // One grid row per record: RecordNo is 1-based, MotionName joins earthquake and
                // motion as earthquake\motion, and Duration is points times step, so 1000 points
                // at 0.01 s shows 10.
                groundInputMotionsData.motionsData.Add(new Motions
                {
                    Selected = m_intMultiMotionMotion_Selected[i] == 1,
                    RecordNo = Convert.ToString(i + 1),
                    BinName = Convert.ToString(binNames[i]),
                    EarthquakeName = earthquakeNames[i],
                    MotionName = Convert.ToString(earthquakeNames[i]) + "\\" + Convert.ToString(motionNames[i]),
                    NumberOfPoints = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]),
                    TimeStep = Convert.ToString(m_dbMultiMotionMotion_timeStep[i]),
                    Duration = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]*m_dbMultiMotionMotion_timeStep[i])
                });
            }

            // Header showing totals, e.g. 12 records with 3 selected reads "Input Motions (12
            // Records in Total; 3 Records Selected)"; every edit below rewrites it the same way.
            var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = xs;

            m_dbScaleFactors[0] = msbDoc.m_dbScaleFactor;
            m_dbScaleFactors[1] = msbDoc.m_dbScaleFactorY;
            m_dbScaleFactors[2] = msbDoc.m_dbScaleFactorZ;
            groundInputMotionsData.ScaleFactorX = msbDoc.m_dbScaleFactor.ToString();
            groundInputMotionsData.ScaleFactorY = msbDoc.m_dbScaleFactorY.ToString();
            groundInputMotionsData.ScaleFactorZ = msbDoc.m_dbScaleFactorZ.ToString();
            groundInputMotionsData.FreeVibrationDuration = msbDoc.m_dbMultiMotion_FreeVibrationDuration.ToString();
            groundInputMotionsData.StartTime = msbDoc.m_dbComputeStartTime.ToString();
            groundInputMotionsData.EndTime = msbDoc.m_dbMultiMotion_TotalTime.ToString();
            groundInputMotionsData.TimeStep = msbDoc.m_dbMultiMotion_TimeStep.ToString();
            groundInputMotionsData.OutputInterval = msbDoc.m_dbOutputInterval.ToString();

            // Type 0 (entire record) enables only the free-vibration duration; type 1 (partial
            // record) enables only the start and end times; any other value leaves the radio
            // buttons and boxes as the XAML set them.
            if (msbDoc.m_intMultiMotion_ComputeResponseType == 0)
            {
                rbtComputeEntireRecord.IsChecked = true;
                txtFreeVibrationDuration.IsEnabled = true;
                txtComputeStartTime.IsEnabled = false;
                txtComputeEndTime.IsEnabled = false;
            }
            else if (msbDoc.m_intMultiMotion_ComputeResponseType == 1)
            {
                rbtComputePartialRecord.IsChecked = true;
                txtFreeVibrationDuration.IsEnabled = false;
                txtComputeStartTime.IsEnabled = true;
                txtComputeEndTime.IsEnabled = true;
            }

            // Offers 1 to 8 threads; the list index is the stored count minus one, so a stored 4
            // selects index 3, the entry "4".
            cboNumThreads.Items.Clear();
            for (var i = 0; i < 8; i++)
            {
                xs = String.Format("{0:d}", i + 1);
                cboNumThreads.Items.Add(xs);
            }
            cboNumThreads.SelectedIndex = msbDoc.m_intMultiMotion_numOfThreads - 1;
        }

        /// <summary>
        /// Returns the cell container at the given row and column, or null when the row container
        /// cannot be produced; the cell is found through the row's DataGridCellsPresenter in its
        /// visual tree.
        /// </summary>
        public DataGridCell GetCell(DataGrid dataGrid1, int row, int column)
        {
            var rowContainer = GetRow(dataGrid1, row);

            if (rowContainer != null)
            {
                var presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);

                // try to get the cell but it may possibly be virtualized
                var cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(column);
                // A virtualized cell has no container yet, so the column is scrolled into view and
                // the lookup retried once; the result may still be null.
                if (cell == null)
                {
                    // now try to bring into view and retreive the cell
                    dataGrid1.ScrollIntoView(rowContainer, dataGrid1.Columns[column]);
                    cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(column);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// Returns the row container for an item index; with row virtualization the container is
        /// only created once the row is laid out, hence the layout pass, scroll and second lookup.
        /// The index must lie inside Items, or Items[index] throws.
        /// </summary>
        public DataGridRow GetRow(DataGrid dataGrid1, int index)
        {
            var row = (DataGridRow) dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                dataGrid1.UpdateLayout();
                dataGrid1.ScrollIntoView(dataGrid1.Items[index]);
                row = (DataGridRow) dataGrid1.ItemContainerGenerator.ContainerFromIndex(index);
            }
            return row;
        }

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T,
        /// testing each child before descending into it; returns null when none exists.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            var child = default(T);
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual) VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// Lets the user pick a new motion folder; the scan fills fresh collections so the current
        /// records stay untouched if the folder turns out to hold none.
        /// </summary>
        private void btnInputMotionFolder_Click(object sender, RoutedEventArgs e)
        {
            var folderDlg = new System.Windows.Forms.FolderBrowserDialog();
            folderDlg.ShowNewFolderButton = false;
            folderDlg.SelectedPath = m_strMultiMotion_motionFolder;
            folderDlg.Description = "Select the input motion folder.";
            if (folderDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var dir = folderDlg.SelectedPath;
                var motionDirs1 = new StringCollection();
                var motionNames1 = new StringCollection();
                var earthquakeDirs1 = new StringCollection();
                var earthquakeNames1 = new StringCollection();
                var binDirs1 = new StringCollection();
                var binNames1 = new StringCollection();
                msbDoc.SearchDirectory(dir, binDirs1, binNames1, earthquakeDirs1, earthquakeNames1,
                    motionDirs1, motionNames1);
                // A folder without records is rejected with a warning, keeping the previous folder
                // and list.
                if (motionDirs1.Count <= 0)
                {
                    const string mg =
                        "The chosen folder does not contain valid input motion files. Please try again.";
                    MessageBox.Show(mg, "DormeRex",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                // Only now are the window's folder, name collections and arrays replaced by the
                // new scan results.
                m_strMultiMotion_motionFolder = dir;
                motionDirs = motionDirs1;
                motionNames = motionNames1;
                earthquakeDirs = earthquakeDirs1;
                earthquakeNames = earthquakeNames1;
                binDirs = binDirs1;
                binNames = binNames1;
                txtInputMotionFolder.Text = m_strMultiMotion_motionFolder;
                m_intMultiMotion_numMotions = motionDirs1.Count;
                m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
                m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
                m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
                m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

                msbDoc.FindMultiMotionMotionDuring(m_intMultiMotion_numMotions, motionDirs1,
                    m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep,
                    m_intMultiMotionMotion_numOfSteps);

                groundInputMotionsData.motionsData.Clear();
                for (var i = 0; i < m_intMultiMotion_numMotions; i++)
                {
                    // Every record of a newly chosen folder starts selected; selections made for
                    // the previous folder are discarded.
                    m_intMultiMotionMotion_Selected[i] = 1;
                    groundInputMotionsData.motionsData.Add(new Motions
                    {
                        Selected = m_intMultiMotionMotion_Selected[i] == 1,
                        RecordNo = Convert.ToString(i + 1),
                        BinName = Convert.ToString(binNames1[i]),
                        EarthquakeName = earthquakeNames1[i],
                        MotionName = Convert.ToString(earthquakeNames1[i]) + "\\" +
                                      Convert.ToString(motionNames1[i]),
                        NumberOfPoints = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]),
                        TimeStep = Convert.ToString(m_dbMultiMotionMotion_timeStep[i]),
                        Duration =
                            Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]*
                                             m_dbMultiMotionMotion_timeStep[i])
                    });
                }
                // All records are selected, so the selected count equals the record count.
                m_intMultiMotionMotion_numOfSelected = m_intMultiMotion_numMotions;
                var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                    m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
                txtInputMotions.Text = xs;
            }
        }

        /// <summary>
        /// Does nothing on an empty grid; otherwise sets every flag to 1, then copies the flags
        /// into the rows so the bound checkboxes follow.
        /// </summary>
        private void btnSelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (groundInputMotionsData.motionsData.Count <= 0)
            {
                return;
            }
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = 1;
            }
            m_intMultiMotionMotion_numOfSelected = m_intMultiMotion_numMotions;
            var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = xs;

            for (var i = 0; i < groundInputMotionsData.motionsData.Count; i++)
            {
                groundInputMotionsData.motionsData[i].Selected = (m_intMultiMotionMotion_Selected[i] == 1);
            }
        }

        /// <summary>
        /// Collects into list every descendant of type T whose Name equals childName, searching
        /// depth-first and continuing into the children of matches, so nested matches are found
        /// too.
        /// </summary>
        public static void FindChildGroup<T>(DependencyObject parent, string childName,
            ref List<T> list) where T : DependencyObject
        {
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var DepObj = VisualTreeHelper.GetChild(parent, i);

                var child = DepObj as T;
                if (child == null)
                {
                    FindChildGroup<T>(DepObj, childName, ref list);
                }
                else
                {
                    if ((child as FrameworkElement).Name == childName)
                    {
                        list.Add(child);
                    }
                    FindChildGroup<T>(DepObj, childName, ref list);
                }
            }
        }

        /// <summary>
        /// Mirror of btnSelectAll_Click: clears every flag, sets the count to zero and unticks
        /// every row.
        /// </summary>
        private void btnDeselectAll_Click(object sender, RoutedEventArgs e)
        {
            if (groundInputMotionsData.motionsData.Count <= 0)
            {
                return;
            }
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_Selected[i] = 0;
            }
            m_intMultiMotionMotion_numOfSelected = 0;
            var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = xs;

            for (var i = 0; i < groundInputMotionsData.motionsData.Count; i++)
            {
                groundInputMotionsData.motionsData[i].Selected = (m_intMultiMotionMotion_Selected[i] == 1);
            }
        }

        /// <summary>
        /// Deletes, after confirmation, the whole bin folder of every record, recursively, then
        /// empties the grid; the model must have been saved first.
        /// </summary>
        private void btnRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            var strOut = "Please save the Model File first (please go to File in Menu above" +
                         " and select 'Save Model' or 'Save Model As').";
            if (!msbDoc.m_blGoodFileName)
            {
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var noOfMotion = m_intMultiMotion_numMotions;
            if (noOfMotion <= 0)
            {
                strOut = "There is not any motion to delete.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            strOut = "Are you sure you want to permanently delete all motions" +
                     " (all associated motion files will be erased)?!";
            if (
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            // Several records can share one bin: the first deletes the folder and the Exists check
            // skips the rest, e.g. two rows in bin B1 delete B1 once.
            for (var i = 0; i < noOfMotion; i++)
            {
                var binFolder = m_strMultiMotion_motionFolder + "\\" + groundInputMotionsData.motionsData[i].BinName;
                if (System.IO.Directory.Exists(binFolder))
                {
                    System.IO.Directory.Delete(binFolder, true);
                }
            }
            // The name collections and arrays keep their old contents; setting the record count to
            // 0 makes every count-bounded loop ignore them.
            groundInputMotionsData.motionsData.Clear();
            // Files are already gone, so the document must re-read its motions whether the user
            // then presses OK or closes the window.
            m_blMotionsChanged = true;
            m_intMultiMotion_numMotions = 0;
            m_intMultiMotionMotion_numOfSelected = 0;
            txtInputMotions.Text = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
        }

        /// <summary>
        /// Deletes, after confirmation, the folders of every row selected in the grid and removes
        /// those rows; requires a saved model and at least one grid selection.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            var strOut = "Please save the Model File first (please go to File in Menu above" +
                         " and select 'Save Model' or 'Save Model As').";
            if (!msbDoc.m_blGoodFileName)
            {
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (m_intMultiMotion_numMotions <= 0)
            {
                strOut = "There is not any motion to delete.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // SelectedIndex is -1 when no grid row is highlighted; the checkbox selection plays no
            // part here.
            var iRow = dgInputMotions.SelectedIndex;
            if (iRow < 0)
            {
                MessageBox.Show("Please select a motion and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            strOut = String.Format("Are you sure you want to permanently delete the selected motion(s)" +
                                   " (all files associated with this motion will be erased)?!");
            if (
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            var indexList = new List<int>();

            //Get selected motions
            foreach (Motions item in dgInputMotions.SelectedItems.Cast<Motions>())
            {
                // RecordNo is the 1-based row number kept contiguous by RenameRecords, so
                // subtracting one gives the row index in motionsData.
                var name = item.RecordNo;
                indexList.Add(Convert.ToInt32(name) - 1);
            }

            //Remove motions (from the last row up: the selected items are listed in the order they were picked)
            indexList.Sort();
            // Worked case: rows 5 and 2 picked in that order give indexes [4, 1], sorted to [1,
            // 4]; index 4 is removed first, so index 1 still points at the right row, whereas
            // removing 1 first would shift the old index 4 to 3.
            for (var i = indexList.Count - 1; i >= 0; i--)
            {
                RemoveMotion(indexList[i]);
            }

            var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = xs;

            // Rename the Records names
            RenameRecords();
        }

        /// <summary>
        /// Removes one record: deletes its motion folder (bin\earthquake\motion, since MotionName
        /// already holds earthquake\motion), then drops its row and its entries in the three name
        /// collections at the same index.
        /// </summary>
        private void RemoveMotion(int MotionNum)
        {
            var iRow = MotionNum;
            var binFolder = m_strMultiMotion_motionFolder + "\\" + groundInputMotionsData.motionsData[iRow].BinName +
                "\\" + groundInputMotionsData.motionsData[iRow].MotionName;
            if (System.IO.Directory.Exists(binFolder))
            {
                System.IO.Directory.Delete(binFolder, true);
            }
            groundInputMotionsData.motionsData.RemoveAt(iRow);
            m_blMotionsChanged = true;
            binNames.RemoveAt(iRow);
            earthquakeNames.RemoveAt(iRow);
            motionNames.RemoveAt(iRow);

            // Repacks the per-record arrays from the remaining rows and recounts selections; the
            // arrays keep their length, and only the first count entries are rewritten.
            m_intMultiMotion_numMotions = groundInputMotionsData.motionsData.Count;
            var selNum = 0;
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_intMultiMotionMotion_numOfPoints[i] = Convert.ToInt32(groundInputMotionsData.motionsData[i].NumberOfPoints);
                m_dbMultiMotionMotion_timeStep[i] = Convert.ToDouble(groundInputMotionsData.motionsData[i].TimeStep);
                if (groundInputMotionsData.motionsData[i].Selected)
                {
                    m_intMultiMotionMotion_Selected[i] = 1;
                    selNum++;
                }
                else
                {
                    m_intMultiMotionMotion_Selected[i] = 0;
                }
            }
            m_intMultiMotionMotion_numOfSelected = selNum;
        }

        /// <summary>
        /// Renumbers RecordNo as 1..n after removals, which the RecordNo-to-index mapping of the
        /// next delete relies on.
        /// </summary>
        private void RenameRecords()
        {
            for (var i = 0; i < groundInputMotionsData.motionsData.Count; i++)
            {
                groundInputMotionsData.motionsData[i].RecordNo = string.Format("{0:d}", i + 1);
            }
        }

        /// <summary>
        /// Rescans the motion folder and rebuilds names, arrays and rows from disk, restoring each
        /// record's selection from the snapshot taken by btnImport_Click; m_strMotionList must
        /// therefore be set before this runs.
        /// </summary>
        private void UpdateMotionDataGrid()
        {
            motionDirs = new StringCollection();
            motionNames = new StringCollection();
            earthquakeDirs = new StringCollection();
            earthquakeNames = new StringCollection();
            binDirs = new StringCollection();
            binNames = new StringCollection();
            msbDoc.SearchDirectory(m_strMultiMotion_motionFolder, binDirs, binNames,
                earthquakeDirs, earthquakeNames, motionDirs, motionNames);

            m_intMultiMotion_numMotions = motionDirs.Count;
            m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
            m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];

            msbDoc.FindMultiMotionMotionDuring(m_intMultiMotion_numMotions, motionDirs,
                m_intMultiMotionMotion_numOfPoints, m_dbMultiMotionMotion_timeStep, m_intMultiMotionMotion_numOfSteps);

            var motionName = "";
            groundInputMotionsData.motionsData.Clear();
            var selNum = 0;
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                // Records are matched by their full bin\earthquake\motion path; a path missing
                // from the snapshot, such as the motion just imported, keeps the new array's 0 and
                // so starts unselected. For example, snapshot B1\EQ1\M1 = 1 plus new B1\EQ1\M2
                // gives M1 selected and M2 not.
                motionName = binNames[i] + "\\" + earthquakeNames[i] + "\\" + motionNames[i];
                for (var j = 0; j < m_strMotionList.Length; j++)
                {
                    if (motionName == m_strMotionList[j])
                    {
                        m_intMultiMotionMotion_Selected[i] = m_intSelected[j];
                        break;
                    }
                }
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    selNum++;
                }
                groundInputMotionsData.motionsData.Add(new Motions
                {
                    Selected = (m_intMultiMotionMotion_Selected[i] == 1),
                    RecordNo = Convert.ToString(i + 1),
                    BinName = Convert.ToString(binNames[i]),
                    EarthquakeName = earthquakeNames[i],
                    MotionName = Convert.ToString(earthquakeNames[i]) + "\\" + Convert.ToString(motionNames[i]),
                    NumberOfPoints = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]),
                    TimeStep = Convert.ToString(m_dbMultiMotionMotion_timeStep[i]),
                    Duration = Convert.ToString(m_intMultiMotionMotion_numOfPoints[i]*m_dbMultiMotionMotion_timeStep[i])
                });
            }
            m_intMultiMotionMotion_numOfSelected = selNum;
            motionName = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = motionName;
        }

        /// <summary>
        /// Imports one three-component motion chosen in the ImportMotion dialog, writing it as
        /// bin\earthquake\motion under the motion folder, then rescans the grid; the model must
        /// have been saved first.
        /// </summary>
        private void btnImport_Click(object sender, RoutedEventArgs e)
        {
            var strOut = "Please save the Model File first (please go to File in Menu above" +
                         " and select 'Save Model' or 'Save Model As').";
            if (!msbDoc.m_blGoodFileName)
            {
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var dlg = new ImportMotion();
            dlg.msbDoc = msbDoc;
            dlg.groundInputMotions = this;
            dlg.groundInputMotionsData = groundInputMotionsData;
            dlg.Owner = this;

            var result = dlg.ShowDialog();

            if (result != true)
            {
                return;
            }

            // Remembers the current selection per path before the folder changes, for
            // UpdateMotionDataGrid to restore afterwards.
            m_strMotionList = new string[m_intMultiMotion_numMotions];
            m_intSelected = new int[m_intMultiMotion_numMotions];
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                m_strMotionList[i] = binNames[i] + "\\" + earthquakeNames[i] + "\\" + motionNames[i];
                m_intSelected[i] = m_intMultiMotionMotion_Selected[i];
            }

            if (!System.IO.Directory.Exists(m_strMultiMotion_motionFolder))
            {
                System.IO.Directory.CreateDirectory(m_strMultiMotion_motionFolder);
            }
            // Each CreateDirectory below is relative to the directory just entered, so this order
            // builds motionFolder\bin\earthquake\motion and leaves the process inside it while the
            // files are written.
            System.IO.Directory.SetCurrentDirectory(m_strMultiMotion_motionFolder);

            System.IO.Directory.CreateDirectory(dlg.m_strBinName);
            System.IO.Directory.SetCurrentDirectory(dlg.m_strBinName);
            System.IO.Directory.CreateDirectory(dlg.m_strEarthquakeName);
            System.IO.Directory.SetCurrentDirectory(dlg.m_strEarthquakeName);
            System.IO.Directory.CreateDirectory(dlg.m_strMotionName);
            System.IO.Directory.SetCurrentDirectory(dlg.m_strMotionName);

            // Finds the longest component; an empty path means that component was not given and is
            // skipped. For example, X with 2000 values, Y with 1990 and Z empty gives 2000.
            var maxNoOfPoints = 0;
            for (var j = 0; j < 3; j++)
            {
                if (dlg.m_strMotionFiles[j].Length > 0)
                {
                    maxNoOfPoints = Math.Max(maxNoOfPoints,
                        MotionNumPoints(dlg.m_strMotionFiles[j], dlg.m_intNumHeaderLines));
                }
            }

            // Suffixes for the three components in m_strMotionFiles order; each one gets an
            // .AT2.info and an .AT2.data file named after the motion.
            var ss = new[] { "000", "090", "DWN" };
            System.IO.StreamWriter w = null;

            for (var j = 0; j < 3; j++)
            {
                // Every component's info file states the same point count, the maximum found
                // above, and the dialog's time step.
                w = new System.IO.StreamWriter(string.Format("{0}{1}.AT2.info", dlg.m_strMotionName, ss[j]));
                if (w != null)
                {
                    w.Write("{{Data points NPTS}}{{ {0:d} }}\n", maxNoOfPoints);
                    w.Write("{{Sampling period DT (sec)}}{{ {0:g} }}\n", dlg.m_dbTimeStep);
                    w.Close();
                }
            }

            string[] strLines = null;
            for (var j = 0; j < 3; j++)
            {
                w = new System.IO.StreamWriter(string.Format("{0}{1}.AT2.data", dlg.m_strMotionName, ss[j]));
                if (w != null)
                {
                    // A component without a source file is written as maxNoOfPoints lines of 0, so
                    // all three data files have the longest component's length.
                    if (dlg.m_strMotionFiles[j].Length <= 0)
                    {
                        for (var i = 0; i < maxNoOfPoints; i++)
                        {
                            w.WriteLine("0");
                        }
                        w.Close();
                        continue;
                    }
                    try
                    {
                        strLines = System.IO.File.ReadAllLines(dlg.m_strMotionFiles[j]);
                    }
                    catch (Exception)
                    {
                        // On a read failure the half-built motion folder, the current directory,
                        // is deleted after stepping out of it to the model folder; the grid is
                        // rescanned and the user warned.
                        w.Close();
                        var partialMotionDir = System.IO.Directory.GetCurrentDirectory();
                        System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
                        System.IO.Directory.Delete(partialMotionDir, true);
                        m_blMotionsChanged = true;
                        UpdateMotionDataGrid();
                        MessageBox.Show(string.Format("The motion file {0} could not be read.", dlg.m_strMotionFiles[j]),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    // Blank lines are dropped before the header lines are skipped, matching
                    // MotionNumPoints, so the point count written above agrees with the values
                    // written here.
                    var bslArr = strLines.Where(line1 => line1.Trim().Length > 0).ToArray();
                    if (bslArr.Length <= dlg.m_intNumHeaderLines)
                    {
                        return;
                    }
                    string[] sub = null;
                    for (var i = 0; i < bslArr.Length - dlg.m_intNumHeaderLines; i++)
                    {
                        // Splits on any whitespace and writes each token on its own line, as text
                        // and without parsing; a line "0.01  -0.02  0.03" becomes three lines.
                        sub = bslArr[i + dlg.m_intNumHeaderLines].Split(
                            (char[])null, StringSplitOptions.RemoveEmptyEntries);
                        for (var k = 0; k < sub.Length; k++)
                        {
                            w.Write("{0:g}\n", sub[k]);
                        }
                    }
                    w.Close();
                }
            }
            // Returns the process to the model folder once all six files are written.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);

            m_blMotionsChanged = true;
            UpdateMotionDataGrid();
            strOut = string.Format("Motion {0}\\{1}\\{2} has been successfully added.", dlg.m_strBinName,
                dlg.m_strEarthquakeName, dlg.m_strMotionName);
            MessageBox.Show(strOut, "DormeRex",
                MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// Counts whitespace-separated values over the non-blank lines that follow the header; an
        /// unreadable file, or one with no more non-blank lines than the header count, gives 0. For
        /// example, 4 header lines followed by 400 lines of 5 values gives 2000.
        /// </summary>
        private int MotionNumPoints(string strFile, int NumHeaderLines)
        {
            string[] strLines = null;
            int noOfArr = 0;
            try
            {
                strLines = System.IO.File.ReadAllLines(strFile);
            }
            catch (Exception)
            {
                return 0;
            }

            var valArr = strLines.Where(line1 => line1.Trim().Length > 0).ToArray();
            if (valArr.Length <= NumHeaderLines)
            {
                return 0;
            }
            var numPoints = 0;
            string[] sub2 = null;
            for (var j = 0; j < valArr.Length - NumHeaderLines; j++)
            {
                sub2 = valArr[j + NumHeaderLines].Split((char[])null,
                    StringSplitOptions.RemoveEmptyEntries);
                noOfArr = sub2.Length;
                numPoints += noOfArr;
            }
            return numPoints;
        }

        private void btnViewMotion_Click(object sender, RoutedEventArgs e)
        {
            ViewMotion();
        }

        /// <summary>
        /// Opens MotionView for the highlighted grid row after checking every text field and the
        /// row's points, step and names.
        /// </summary>
        private void ViewMotion()
        {
            if (!groundInputMotionsData.Valid || !CheckValid())
            {
                var strOut = "Invalid input! Please correct your input and try again.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var iRow = dgInputMotions.SelectedIndex;
            if (iRow < 0)
            {
                MessageBox.Show("Please select a motion and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // The dialog reads scale factors back through groundInputMotions, so they are
            // refreshed from the current text before it opens.
            m_dbScaleFactors[0] = Convert.ToDouble(groundInputMotionsData.ScaleFactorX);
            m_dbScaleFactors[1] = Convert.ToDouble(groundInputMotionsData.ScaleFactorY);
            m_dbScaleFactors[2] = Convert.ToDouble(groundInputMotionsData.ScaleFactorZ);

            var dlg = new MotionView();
            dlg.m_intCurrMotionNum = iRow;
            dlg.Owner = this;
            dlg.msbDoc = msbDoc;
            dlg.mainWindow = mainWindow;
            dlg.groundInputMotions = this;

            // Refreshes the row's array entries from the row's own text, which is the source of
            // truth after deletions repack the arrays.
            m_intMultiMotionMotion_numOfPoints[iRow] = Convert.ToInt32(groundInputMotionsData.motionsData[iRow].NumberOfPoints);

            m_dbMultiMotionMotion_timeStep[iRow] = Convert.ToDouble(groundInputMotionsData.motionsData[iRow].TimeStep);
            dlg.m_intNumPoints = m_intMultiMotionMotion_numOfPoints[iRow];
            dlg.m_dbTimeStep = m_dbMultiMotionMotion_timeStep[iRow];
            var strBinName = groundInputMotionsData.motionsData[iRow].BinName;
            var xs = groundInputMotionsData.motionsData[iRow].MotionName;
            // Full path of the record's folder: motion folder, bin, then MotionName, which holds
            // earthquake\motion.
            dlg.m_strMotionFolder = m_strMultiMotion_motionFolder + "\\" + strBinName + "\\" + xs;
            dlg.groundMotions = groundMotions;
            // A record with no points, a non-positive step or an empty name is refused without
            // opening the dialog.
            if (iRow < 0 || m_intMultiMotionMotion_numOfPoints[iRow] <= 0 ||
                m_dbMultiMotionMotion_timeStep[iRow] <= 0.0 ||
                strBinName.Length <= 0 || xs.Length <= 0)
            {
                MessageBox.Show("Invalid motion. Please try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            dlg.Owner = this;
            dlg.m_strTitle = "Motion: " + strBinName + "\\" + xs;
            // The title announces the response-spectrum preparation while the dialog loads;
            // m_strTitle carries the plain title.
            dlg.Title = "Motion: " + strBinName + "\\" + xs +
                        " (Preparing data, including calculating response spectrum...please wait)";
            dlg.ShowDialog();
        }

        /// <summary>
        /// Same checks and setup as ViewMotion, but opens MotionIMs and passes the record's
        /// bin\earthquake\motion name.
        /// </summary>
        private void btnDisplayIntensityMeasures_Click(object sender, RoutedEventArgs e)
        {
            if (!groundInputMotionsData.Valid || !CheckValid())
            {
                var strOut = "Invalid input! Please correct your input and try again.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var iRow = dgInputMotions.SelectedIndex;
            if (iRow < 0)
            {
                MessageBox.Show("Please select a motion and try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            m_dbScaleFactors[0] = Convert.ToDouble(groundInputMotionsData.ScaleFactorX);
            m_dbScaleFactors[1] = Convert.ToDouble(groundInputMotionsData.ScaleFactorY);
            m_dbScaleFactors[2] = Convert.ToDouble(groundInputMotionsData.ScaleFactorZ);

            var dlg = new MotionIMs();
            dlg.m_intCurrMotionNum = iRow;
            dlg.Owner = this;
            dlg.msbDoc = msbDoc;
            dlg.mainWindow = mainWindow;
            dlg.groundInputMotions = this;

            m_intMultiMotionMotion_numOfPoints[iRow] = Convert.ToInt32(groundInputMotionsData.motionsData[iRow].NumberOfPoints);

            m_dbMultiMotionMotion_timeStep[iRow] = Convert.ToDouble(groundInputMotionsData.motionsData[iRow].TimeStep);
            dlg.m_intNumPoints = m_intMultiMotionMotion_numOfPoints[iRow];
            dlg.m_dbTimeStep = m_dbMultiMotionMotion_timeStep[iRow];
            var strBinName = groundInputMotionsData.motionsData[iRow].BinName;
            var xs = groundInputMotionsData.motionsData[iRow].MotionName;
            dlg.m_strMotionFolder = m_strMultiMotion_motionFolder + "\\" + strBinName + "\\" + xs;
            dlg.groundMotions = groundMotions;
            if (iRow < 0 || m_intMultiMotionMotion_numOfPoints[iRow] <= 0 ||
                m_dbMultiMotionMotion_timeStep[iRow] <= 0.0 ||
                strBinName.Length <= 0 || xs.Length <= 0)
            {
                MessageBox.Show("Invalid motion. Please try again.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            dlg.m_strMotionName = strBinName + "\\" + xs;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Entire-record mode: only the free-vibration duration applies.
        /// </summary>
        private void rbtComputeEntireRecord_Click(object sender, RoutedEventArgs e)
        {
            txtFreeVibrationDuration.IsEnabled = true;
            txtComputeStartTime.IsEnabled = false;
            txtComputeEndTime.IsEnabled = false;
        }

        /// <summary>
        /// Partial-record mode: only the start and end times apply.
        /// </summary>
        private void rbtComputePartialRecord_Click(object sender, RoutedEventArgs e)
        {
            txtFreeVibrationDuration.IsEnabled = false;
            txtComputeStartTime.IsEnabled = true;
            txtComputeEndTime.IsEnabled = true;
        }

        /// <summary>
        /// Validates the inputs, requires at least one selected record, writes every setting back
        /// to msbDoc, marks the document modified and closes.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!groundInputMotionsData.Valid || !CheckValid())
            {
                var strOut = "Invalid input! Please correct your input and try again.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The start must be below the end in both modes, even though the two boxes are
            // disabled in entire-record mode.
            if (Convert.ToDouble(txtComputeStartTime.Text) >= Convert.ToDouble(txtComputeEndTime.Text))
            {
                MessageBox.Show("The Starting Time must be less than the Ending Time.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var selNum = 0;
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    selNum++;
                }
            }
            if (selNum <= 0)
            {
                MessageBox.Show("Please select at least one motion.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            msbDoc.m_strMultiMotion_motionFolder = m_strMultiMotion_motionFolder;
            // The document re-reads its motions only when the folder, the record count or the
            // files on disk changed since load.
            if (m_strMultiMotion_motionFolderOld != m_strMultiMotion_motionFolder ||
                m_intMultiMotion_numMotionsOrg != m_intMultiMotion_numMotions || m_blMotionsChanged)
            {
                msbDoc.ReReadMotions();
            }

            selNum = 0;
            // The document's selection array is reallocated only when its length differs from the
            // current record count, then filled flag by flag.
            if (msbDoc.m_intMultiMotionMotion_Selected.Length != m_intMultiMotion_numMotions)
            {
                msbDoc.m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions];
            }

            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                msbDoc.m_intMultiMotionMotion_Selected[i] = m_intMultiMotionMotion_Selected[i];
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    selNum++;
                }
            }
            msbDoc.m_intMultiMotion_numMotions = m_intMultiMotion_numMotions;
            msbDoc.m_intMultiMotionMotion_numOfSelected = selNum;

            msbDoc.m_dbScaleFactor = Convert.ToDouble(txtScaleFactorX.Text);
            msbDoc.m_dbScaleFactorY = Convert.ToDouble(txtScaleFactorY.Text);
            msbDoc.m_dbScaleFactorZ = Convert.ToDouble(txtScaleFactorZ.Text);

            if (rbtComputeEntireRecord.IsChecked == true)
            {
                msbDoc.m_intMultiMotion_ComputeResponseType = 0;
            }
            else if (rbtComputePartialRecord.IsChecked == true)
            {
                msbDoc.m_intMultiMotion_ComputeResponseType = 1;
            }
            msbDoc.m_dbMultiMotion_FreeVibrationDuration = Convert.ToDouble(txtFreeVibrationDuration.Text);
            msbDoc.m_dbComputeStartTime = Convert.ToDouble(txtComputeStartTime.Text);
            msbDoc.m_dbMultiMotion_TotalTime = Convert.ToDouble(txtComputeEndTime.Text);
            msbDoc.m_dbMultiMotion_TimeStep = Convert.ToDouble(txtComputationTimeStep.Text);
            msbDoc.m_dbOutputInterval = Convert.ToDouble(txtOutputInterval.Text);
            // The combo index is zero-based, so index 3 stores 4 threads.
            msbDoc.m_intMultiMotion_numOfThreads = cboNumThreads.SelectedIndex + 1;

            // The first selected record becomes the document's displayed motion; at least one
            // exists, as checked above.
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    msbDoc.m_intMultiMotion_currDisplayedMotion = i;
                    break;
                }
            }
            mainWindow.UpdateMenuDisplay();

            msbDoc.m_blIsModified = true;
            // Cleared before Close so Window_Closed does not re-read motions a second time.
            m_blMotionsChanged = false;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Delete, Remove All and Import have changed the motion files already: closed without OK (which reads them), read them again
            if (m_blMotionsChanged)
            {
                msbDoc.ReReadMotions();
            }
        }

        private bool CheckValid()
        {
            try
            {
                Convert.ToDouble(txtScaleFactorX.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtScaleFactorY.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtScaleFactorZ.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtFreeVibrationDuration.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtComputeStartTime.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtComputeEndTime.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtComputationTimeStep.Text);
            }
            catch (Exception)
            {
                return false;
            }
            try
            {
                Convert.ToDouble(txtOutputInterval.Text);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the selection flag and header in step with a row checkbox; the row is found by
        /// locating the checkbox's bound Motions object in motionsData, and clicks from anything
        /// unbound are ignored.
        /// </summary>
        private void chkSelection_Click(object sender, RoutedEventArgs e)
        {
            var cBox = sender as CheckBox;
            if (cBox == null)
            {
                return;
            }
            var iRow = groundInputMotionsData.motionsData.IndexOf(cBox.DataContext as Motions);
            if (iRow < 0)
            {
                return;
            }
            if (cBox.IsChecked == true)
            {
                m_intMultiMotionMotion_Selected[iRow] = 1;
            }
            else
            {
                m_intMultiMotionMotion_Selected[iRow] = 0;
            }

            // Recounts over all records instead of adding or subtracting one, so the count cannot
            // drift from the flags.
            var selNum = 0;
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    selNum++;
                }
            }
            m_intMultiMotionMotion_numOfSelected = selNum;
            var xs = String.Format("Input Motions ({0:d} Records in Total; {1:d} Records Selected)",
                m_intMultiMotion_numMotions, m_intMultiMotionMotion_numOfSelected);
            txtInputMotions.Text = xs;
        }

        /// <summary>
        /// Opens MotionHistograms for the selected records once the inputs are valid and at least
        /// one record is selected, refreshing the count and scale factors the dialog reads through
        /// groundInputMotions.
        /// </summary>
        private void btnViewHistograms_Click(object sender, RoutedEventArgs e)
        {
            if (!groundInputMotionsData.Valid || !CheckValid())
            {
                var strOut = "Invalid input! Please correct your input and try again.";
                MessageBox.Show(strOut, "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            var selNum = 0;
            for (var i = 0; i < m_intMultiMotion_numMotions; i++)
            {
                if (m_intMultiMotionMotion_Selected[i] == 1)
                {
                    selNum++;
                }
            }
            if (selNum <= 0)
            {
                MessageBox.Show("Please select at least one motion.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            m_intMultiMotionMotion_numOfSelected = selNum;

            m_dbScaleFactors[0] = Convert.ToDouble(groundInputMotionsData.ScaleFactorX);
            m_dbScaleFactors[1] = Convert.ToDouble(groundInputMotionsData.ScaleFactorY);
            m_dbScaleFactors[2] = Convert.ToDouble(groundInputMotionsData.ScaleFactorZ);

            var dlg = new MotionHistograms();
            dlg.msbDoc = msbDoc;
            dlg.groundInputMotions = this;
            dlg.groundMotions = groundMotions;
            dlg.groundInputMotionsData = groundInputMotionsData;
            dlg.Owner = this;
            dlg.ShowDialog();
        }
    }

    /// <summary>
    /// View model bound to the window: every input is kept as a string so text boxes bind without
    /// conversion, and each setter raises PropertyChanged with the property's own name so the bound
    /// controls refresh.
    /// </summary>
    public class GroundInputMotionsData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strScaleFactorX;
        private string m_strScaleFactorY;
        private string m_strScaleFactorZ;
        private string m_strFreeVibrationDuration;
        private string m_strStartTime;
        private string m_strEndTime;
        private string m_strTimeStep;
        private string m_strOutputInterval;
        private System.Collections.ObjectModel.ObservableCollection<Motions> m_lstMotionsData;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string ScaleFactorX
        {
            get { return m_strScaleFactorX; }
            set { m_strScaleFactorX = value; OnPropertyChanged("ScaleFactorX"); }
        }

        public string ScaleFactorY
        {
            get { return m_strScaleFactorY; }
            set { m_strScaleFactorY = value; OnPropertyChanged("ScaleFactorY"); }
        }

        public string ScaleFactorZ
        {
            get { return m_strScaleFactorZ; }
            set { m_strScaleFactorZ = value; OnPropertyChanged("ScaleFactorZ"); }
        }

        public string FreeVibrationDuration
        {
            get { return m_strFreeVibrationDuration; }
            set { m_strFreeVibrationDuration = value; OnPropertyChanged("FreeVibrationDuration"); }
        }

        public string StartTime
        {
            get { return m_strStartTime; }
            set { m_strStartTime = value; OnPropertyChanged("StartTime"); }
        }

        public string EndTime
        {
            get { return m_strEndTime; }
            set { m_strEndTime = value; OnPropertyChanged("EndTime"); }
        }

        public string TimeStep
        {
            get { return m_strTimeStep; }
            set { m_strTimeStep = value; OnPropertyChanged("TimeStep"); }
        }

        public string OutputInterval
        {
            get { return m_strOutputInterval; }
            set { m_strOutputInterval = value; OnPropertyChanged("OutputInterval"); }
        }

        /// <summary>
        /// Grid rows; the window clears and refills this collection in place, and replacing the
        /// collection itself raises a change notification as well.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Motions> motionsData
        {
            get { return m_lstMotionsData; }
            set { m_lstMotionsData = value; OnPropertyChanged("motionsData"); }
        }

        /// <summary>
        /// True when all eight text inputs are non-null; numeric checks are left to CheckValid on
        /// the text boxes.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strScaleFactorX != null)
                    && (m_strScaleFactorY != null)
                    && (m_strScaleFactorZ != null)
                    && (m_strFreeVibrationDuration != null)
                    && (m_strStartTime != null)
                    && (m_strEndTime != null)
                    && (m_strTimeStep != null)
                    && (m_strOutputInterval != null);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null test
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
