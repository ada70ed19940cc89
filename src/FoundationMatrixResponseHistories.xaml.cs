/*
 * Plots one foundation matrix response history from the shared document for a chosen bent, column
 * and direction, as force against displacement, force against time or displacement against time.
 * Window_Loaded fills the selector combos from msbDoc and then calls updatePlot. updatePlot turns
 * the selection into a flat data index with CalculateLocation and rebuilds the static series, axis
 * titles, export arrays and data text. The Play button copies the same series into graData and
 * starts a DispatcherTimer, whose ticks redraw Points2 with one more sample each time until the
 * last step. msbDoc and mainWindow are read from Window_Loaded onward, so they must be assigned
 * before the window loads.
 */
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for FoundationMatrixResponseHistories.xaml
    /// </summary>
    public partial class FoundationMatrixResponseHistories : Window
    {
        #region Class Members

        /// <summary>
        /// Drives the animated trace. Its ticks go to dispatcherTimer_Tick, and sldSpeed sets its
        /// interval.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Animation samples: column 0 holds x and column 1 holds y. Output step i is stored in row
        /// i-1, so the final row is left at zero.
        /// </summary>
        private double[,] graData;

        /// <summary>
        /// Sample count, which is m_intNumOutStepsActual - 1 because output step 0 is never
        /// plotted. It sizes m_x and m_y and is passed to the figure export.
        /// </summary>
        private int m_N;
        private string[] m_axisLabel;

        /// <summary>
        /// Set only at the end of Window_Loaded. Until then the SelectionChanged handlers return
        /// early, so setting SelectedIndex during loading does not trigger partial redraws.
        /// </summary>
        private bool m_blLoaded;
        private bool m_blPlaying;
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        private string m_figTitle;
        private int m_intBentNo;
        private int m_intColumnNo;
        /// <summary>
        /// Number of samples the next tick draws, counting from the first plotted step. It is reset
        /// to 1 after the last step and overwritten whenever sldCurrStep moves.
        /// </summary>
        private int m_intCurrentStep;
        private int m_intResponseDirection;  // 0 - Translational X, 1 - Translational Y, 2 - Rotational X, 3 - Rotational Y
        private int m_intResponseType; // 0 - Force - Disp, 1 - Force - Time, 2 - Disp - Time
        /// <summary>
        /// Column index into the foundation matrix arrays from the last updatePlot. A negative
        /// value makes updatePlot and btnPlay_Click stop with a message.
        /// </summary>
        private int m_intFoundationIndex;
        /// <summary>
        /// Text of the plotted pairs, one "x  y" line per step. It is rebuilt by updatePlot and
        /// shown by btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// m_x and m_y hold the same values as Points as plain arrays, for createGNUPLOTeps.
        /// </summary>
        private double[] m_x;
        private double[] m_y;

        public DormeRexMainWindow mainWindow;
        /// <summary>
        /// Shared model and results. It is read from Window_Loaded onward, so it must be set before
        /// the window is shown.
        /// </summary>
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;
        #endregion Class Members

        #region Constructors

        public FoundationMatrixResponseHistories()
        {
            InitializeComponent();

            m_intBentNo = 0;
            m_intColumnNo = 0;
            m_intResponseDirection = 0;  // 0 - Translational X, 1 - Translational Y, 2 - Rotational X, 3 - Rotational Y
            m_intResponseType = 0;  // 0 - Force - Disp, 1 - Force - Time, 2 - Disp - Time
            m_intFoundationIndex = 0;

            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;
            dispatcherTimer = new DispatcherTimer();
            m_intCurrentStep = 1;
            m_blPlaying = false;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            // Initial series for the bound plot. updatePlot replaces both lists once the window
            // has loaded.
            Points = new List<DataPoint>
            {
                new DataPoint(0.0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };

            oxyPlotData.Points = Points;

            Points2 = new List<DataPoint>
            {
                new DataPoint(0.0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            oxyPlotData.Points2 = Points2;

            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // The plot reads its series and axis titles from oxyPlotData through this binding.
            // Later code replaces the lists and calls InvalidatePlot to refresh.
            DataContext = oxyPlotData;
            Line1.Color = Colors.Red;
            Line1.Width = 3;
            Line2.Color = Colors.Blue;
            Line2.Width = 3;

            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;

            XAxis.MajorGridlineColor = Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = LineStyle.Solid;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = LineStyle.Solid;
            XAxis.MinorGridlineStyle = LineStyle.Dot;
            YAxis.MinorGridlineStyle = LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        #endregion Constructors

        #region Properties

        public IList<DataPoint> Points { get; private set; }

        public IList<DataPoint> Points2 { get; private set; }

        #endregion Properties

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = TickStyle.Inside;
            YAxis.TickStyle = TickStyle.Inside;

            oxyModel.PlotAreaBorderThickness = new Thickness
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };

            // Step 0 is skipped, so 101 output steps give 100 samples, indexed 0..99, for steps
            // 1..100.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            string strItem = "";

            int i = 0;
            cboBentNo.Items.Clear();
            // Items are numbered from "Bent 2" to "Bent {spans}", giving spans-1 entries. Combo
            // index 0 therefore shows "Bent 2", and that index is used directly as m_intBentNo.
            // For example, 4 spans give "Bent 2", "Bent 3" and "Bent 4" at indices 0..2.
            for (i = 1; i < msbDoc.m_intNumberOfSpans; i++)
            {
                strItem = string.Format("Bent {0:d}", i + 1);
                var cbItem = new ComboBoxItem
                {
                    Content = strItem,
                    IsEnabled = true
                };

                cboBentNo.Items.Add(cbItem);
            }

            cboBentNo.SelectedIndex = 0;
            m_intBentNo = cboBentNo.SelectedIndex;

            grpColumnNo.Visibility = Visibility.Visible;
            cboColumnNo.Items.Clear();

            // Columns are listed for m_lstBentMeshData[0], which matches combo index 0 selected
            // above.
            for (i = 0; i < msbDoc.m_lstBentMeshData[0].NumberOfColumns; i++)
            {
                strItem = string.Format("Column {0:d}", i + 1);
                cboColumnNo.Items.Add(strItem);
            }

            cboColumnNo.SelectedIndex = 0;
            m_intColumnNo = cboColumnNo.SelectedIndex;

            cboDirection.SelectedIndex = 0;
            m_intResponseDirection = cboDirection.SelectedIndex;

            cboResponseType.SelectedIndex = 0;
            m_intResponseType = cboResponseType.SelectedIndex;

            // Called directly because m_blLoaded is still false, so the SelectedIndex changes
            // above did not redraw.
            updatePlot();

            sldCurrStep.Minimum = 0;
            // The slider maximum is set only when there is more than one output step.
            if (msbDoc.m_intNumOutStepsActual > 1)
            {
                sldCurrStep.Maximum = msbDoc.m_intNumOutStepsActual - 1;
            }

            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 1000;
            sldSpeed.Value = 500;

            // If sldSpeed_ValueChanged ran on the assignments above, the interval set below
            // replaces its mapped value with the raw slider value, 500 ms.
            int intInterval = (int)(sldSpeed.Value);

            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, intInterval);

            // The title depends on the analysis type. For type 3 with multi-support it shows the
            // displayed set number. For type 2, or type 3 with advanced seismic analysis, it shows
            // the current motion name, since && binds tighter than ||.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                Title = "Foundation Matrix Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 ||
                msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis)
            {
                string strT = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                Title = "Foundation Matrix Response Histories - Motion: " + strT;
            }
            else
                Title = "Foundation Matrix Response Histories";

            // Set last, so selection changes only redraw once every selector and the timer are
            // initialised.
            m_blLoaded = true;
        }

        /// <summary>
        /// Builds the axis titles and figure title, locates the data column and refills Points from
        /// steps 1 onward. It clears the animated trace and stores the rounded data ranges.
        /// </summary>
        private void updatePlot()
        {
            string strLabel1 = "";
            string strLabel2 = "";
            string strLabel3 = "";
            string strLabel4 = "";

            // m_intUnit 0 selects kN and m; any other value selects kip and in.
            if (m_intResponseType == 0) // Force - Disp
            {
                strLabel1 = "Force";
                strLabel2 = "(kip)";
                if (msbDoc.m_intUnit == 0) strLabel2 = "(kN)";

                strLabel3 = "Displacement";
                strLabel4 = "(in)";
                if (msbDoc.m_intUnit == 0) strLabel4 = "(m)";
            }
            else if (m_intResponseType == 1) // Force - Time
            {
                strLabel1 = "Force";
                strLabel2 = "(kip)";
                if (msbDoc.m_intUnit == 0) strLabel2 = "(kN)";

                strLabel3 = "Time";
                strLabel4 = "(sec)";
            }
            else if (m_intResponseType == 2) // Disp - Time
            {
                strLabel1 = "Displacement";
                strLabel2 = "(in)";
                if (msbDoc.m_intUnit == 0) strLabel2 = "(m)";

                strLabel3 = "Time";
                strLabel4 = "(sec)";
            }

            string strTitle1 = string.Format("{0} {1}", strLabel3, strLabel4);

            // For both time-based types the x title becomes "Step" under FEA type 0 or
            // pseudo-static type 3. The x values still come from m_dbTimeHist.
            if (m_intResponseType >= 1)// time
            {
                if (msbDoc.m_intFEAType == 0 ||
                    (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
                {
                    strTitle1 = "Step";
                }
            }

            string strTitle2 = string.Format("{0} {1}", strLabel1, strLabel2);
            oxyPlotData.XTitle = strTitle1;
            oxyPlotData.YTitle = strTitle2;

            // Kept for the report figure, so the export uses the same titles as the screen.
            m_axisLabel[0] = strTitle1;
            m_axisLabel[1] = strTitle2;

            if (m_intResponseType == 0) // Force - Disp
            {
                m_figTitle = "Foundation Matrix " + strLabel1 + "-" + strLabel3 + " Response";
            }
            else
            {
                m_figTitle = "Foundation Matrix " + strLabel1 + " Response Time History";
            }

            int i;
            int j = CalculateLocation();
            m_intFoundationIndex = j;
            // Returns before anything is cleared, so the previous series stays on screen.
            if (m_intFoundationIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the foundation matrix element!"), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }


            double dbMaxX = 0, dbMinX = 0, dbMaxY = 0, dbMinY = 0;
            double dbX = 0, dbY = 0;
            // Resetting both axes clears any zoom or pan, so the new data is shown in full.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            Points = new List<DataPoint>();
            // Emptying Points2 removes any animated trace left from an earlier selection.
            Points2 = new List<DataPoint>();

            m_strData = "";

            // Starts at step 1, and each sample is stored at i-1 in m_x and m_y.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                if (m_intResponseType == 0) // Force - Disp
                {
                    dbX = msbDoc.m_dbFoundationMatrixDisp[i, j];
                    dbY = msbDoc.m_dbFoundationMatrixForce[i, j];
                }
                else if (m_intResponseType == 1) // Force - Time
                {
                    dbX = msbDoc.m_dbTimeHist[i];
                    dbY = msbDoc.m_dbFoundationMatrixForce[i, j];
                }
                else if (m_intResponseType == 2) // Disp - Time
                {
                    dbX = msbDoc.m_dbTimeHist[i];
                    dbY = msbDoc.m_dbFoundationMatrixDisp[i, j];
                }

                m_x[i - 1] = dbX;
                m_y[i - 1] = dbY;

                Points.Add(new DataPoint(dbX, dbY));
                m_strData += string.Format("{0:g}  {1:g}\r\n", dbX, dbY);

                // The first sample seeds all four extremes, so negative-only data gives correct
                // minima and maxima.
                if (i == 1)
                {
                    dbMaxX = dbX;
                    dbMinX = dbX;
                    dbMaxY = dbY;
                    dbMinY = dbY;
                }
                else
                {
                    if (dbMaxX < dbX) dbMaxX = dbX;
                    if (dbMinX > dbX) dbMinX = dbX;
                    if (dbMaxY < dbY) dbMaxY = dbY;
                    if (dbMinY > dbY) dbMinY = dbY;
                }
            }

            // msbDoc.niceRange writes the rounded range into myRange. The X results are copied out
            // before the same array is reused for Y. The rounded values are only stored in the
            // m_db fields; they are not applied to the axes here.
            var myRange = new double[2];
            msbDoc.niceRange(dbMinX, dbMaxX, 5, myRange);
            dbMinX = myRange[0];
            dbMaxX = myRange[1];

            msbDoc.niceRange(dbMinY, dbMaxY, 5, myRange);
            dbMinY = myRange[0];
            dbMaxY = myRange[1];

            m_dbMinX = dbMinX;
            m_dbMaxX = dbMaxX;
            m_dbMinY = dbMinY;
            m_dbMaxY = dbMaxY;

            oxyPlotData.Points = Points;
            oxyPlotData.Points2 = Points2;

            // Passing true makes OxyPlot re-read the series data, not just repaint.
            oxyModel.InvalidatePlot(true);
        }

        // Col # starts with 0 upto NumberOfColumns[Bent_No]-1	

        private int CalculateLocation()
        {
            // Sums the column counts of every bent before m_intBentNo to get a global column
            // number. Each column owns 8 consecutive slots, and the direction picks one of the
            // first four. For example, with bents of 2 and 3 columns, m_intBentNo 1, column 1 and
            // direction 2: intColIndex is 2, and the result is (2+1)*8+2 = 26. The outer bound
            // also caps the bents counted at m_intNumberOfSpans-1.
            int intColIndex = 0;
            for (int intB_i = 0; intB_i < msbDoc.m_intNumberOfSpans - 1; intB_i++)
            {
                if (intB_i >= m_intBentNo)
                {
                    break;
                }
                else
                {
                    for (int intCol_j = 0; intCol_j < msbDoc.m_lstBentMeshData[intB_i].NumberOfColumns; intCol_j++)
                    {
                        intColIndex++;
                    }
                }
            }

            return (intColIndex + m_intColumnNo) * 8 + m_intResponseDirection;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Returns focus to the main window and clears the document's flag recording that this
            // window is open.
            mainWindow.Activate();

            msbDoc.m_blOutputFoundationMatrixResponseHistoryOpened = false;
        }

        /// <summary>
        /// Toggles playback. The first click locks the selectors, copies the current series into
        /// graData and starts the timer. The next click stops the timer and unlocks the selectors.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_intFoundationIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the foundation matrix element!"), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            // m_intCurrentStep is not reset on stop, so the next Play continues from the same
            // step.
            if (m_blPlaying)
            {
                m_blPlaying = false;

                enableControls(true);

                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
                return;
            }
            else
            {
                m_blPlaying = true;
                btnPlay.Content = "Stop";
                enableControls(false);
            }

            int i;
            double dbXvalue = 0, dbYvalue = 0;
            int j = m_intFoundationIndex;

            // Sized for every output step, but only rows 0..m_intNumOutStepsActual-2 are filled
            // below.
            graData = new double[msbDoc.m_intNumOutStepsActual, 2];

            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                if (m_intResponseType == 0) // Force - Disp
                {
                    dbXvalue = msbDoc.m_dbFoundationMatrixDisp[i, j];
                    dbYvalue = msbDoc.m_dbFoundationMatrixForce[i, j];
                }
                else if (m_intResponseType == 1) // Force - Time
                {
                    dbXvalue = msbDoc.m_dbTimeHist[i];
                    dbYvalue = msbDoc.m_dbFoundationMatrixForce[i, j];
                }
                else if (m_intResponseType == 2) // Disp - Time
                {
                    dbXvalue = msbDoc.m_dbTimeHist[i];
                    dbYvalue = msbDoc.m_dbFoundationMatrixDisp[i, j];
                }

                graData[i - 1, 0] = dbXvalue;
                graData[i - 1, 1] = dbYvalue;
            }
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // When the step passes the last sample, playback stops and resets. The rest of the
            // method still runs with the step set to 1, so one point is drawn and the step
            // advances to 2.
            if (m_intCurrentStep > msbDoc.m_intNumOutStepsActual - 1)
            {
                m_intCurrentStep = 1;
                dispatcherTimer.Stop();
                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);
            }

            Points2 = new List<DataPoint>();
            // The trace is rebuilt from scratch on each tick. When m_intCurrentStep is 3, rows
            // 0..2 are drawn, which are output steps 1..3.
            for (int i = 0; i < m_intCurrentStep; i++)
            {
                Points2.Add(new DataPoint(graData[i, 0], graData[i, 1]));
            }

            oxyPlotData.Points2 = Points2;
            oxyModel.InvalidatePlot(true);

            m_intCurrentStep++;
            // Setting the slider raises sldCurrStep_ValueChanged, which writes the value back into
            // m_intCurrentStep. Dragging the slider during playback therefore moves the animation.
            sldCurrStep.Value = m_intCurrentStep;
        }

        /// <summary>
        /// Locks the selectors during playback, so m_intFoundationIndex and graData keep matching
        /// the selection.
        /// </summary>
        private void enableControls(bool enable)
        {
            grpBentNo.IsEnabled = enable;
            grpColumnNo.IsEnabled = enable;
            grpType.IsEnabled = enable;
            grpDirection.IsEnabled = enable;
        }

        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_intCurrentStep = (int)sldCurrStep.Value;
        }

        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider linearly from 200 ms at its minimum to 1 ms at its maximum, so a
            // higher value plays faster. With range 1..1000 and value 500: 499 × (-199/999) + 200
            // ≈ 100.6, which truncates to 100 ms.
            double dbFastest = 1;
            double dbSlowest = 200;

            double dbSteps = (dbFastest - dbSlowest) / (sldSpeed.Maximum - sldSpeed.Minimum);
            double intInterval = (sldSpeed.Value - sldSpeed.Minimum) * dbSteps + dbSlowest;

            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)intInterval);
        }

        private void cboBentNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changes before loading completes are ignored, and index -1 occurs while Items are
            // cleared.
            if (!m_blLoaded) return;
            if (cboBentNo.SelectedIndex < 0) return;

            m_intBentNo = cboBentNo.SelectedIndex;

            int i;

            string strItem = "";

            grpColumnNo.Visibility = Visibility.Visible;
            // Clearing and refilling the column list may raise cboColumnNo_SelectionChanged. The
            // column is reset to 0 before the final redraw.
            cboColumnNo.Items.Clear();

            for (i = 0; i < msbDoc.m_lstBentMeshData[m_intBentNo].NumberOfColumns; i++)
            {
                strItem = string.Format("Column {0:d}", i + 1);
                cboColumnNo.Items.Add(strItem);
            }

            cboColumnNo.SelectedIndex = 0;
            m_intColumnNo = cboColumnNo.SelectedIndex;

            updatePlot();
        }

        private void cboDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;

            // A negative index, meaning no selection, is skipped.
            if (cboDirection.SelectedIndex >= 0)
            {
                m_intResponseDirection = cboDirection.SelectedIndex;
                updatePlot();
            }
        }

        private void cboResponseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;

            if (cboResponseType.SelectedIndex >= 0)
            {
                m_intResponseType = cboResponseType.SelectedIndex;
                updatePlot();
            }
        }

        private void cboColumnNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;

            // Index -1 appears when cboBentNo clears this list, so no redraw is done for it.
            if (cboColumnNo.SelectedIndex >= 0)
            {
                m_intColumnNo = cboColumnNo.SelectedIndex;
                updatePlot();
            }
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text built by the last updatePlot, which holds the full static series and
            // not the animated part.
            var dlg = new ViewData
            {
                Owner = this,
                m_strData = m_strData
            };

            dlg.ShowDialog();
        }

        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // A report session needs a report path and live Word application and document objects.
            // Otherwise the export is refused.
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The current directory is switched to the model's per-file folder for the export,
            // then restored to the model folder afterward.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            var blOnlyGnuFile = false;

            // Exports m_x, m_y and m_N from the last updatePlot, so the figure matches the static
            // plot regardless of playback.
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel,
                m_figTitle, blOnlyGnuFile))
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }
    }
}
