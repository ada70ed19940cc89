/*
 * Plots the response history of one soil spring from the analysis results held in msbDoc: force
 * against displacement, force against time, or displacement against time. Window_Loaded fills the
 * support, pile or column, depth, direction and type selectors from msbDoc and then calls
 * updatePlot. updatePlot asks CalculateLocation to turn the current selection into a column of
 * msbDoc's spring force and displacement arrays, rebuilds the full curve and records the axis
 * ranges. The selection handlers do nothing until m_blLoaded is set at the end of Window_Loaded;
 * after that each one stores its new index and redraws. Play copies the same curve into graData,
 * and a DispatcherTimer grows a second series one output step per tick. mainWindow and msbDoc must
 * be assigned before the window loads, because Window_Loaded reads msbDoc straight away.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using OxyPlot;
using System.IO;
using OxyPlot.Axes;
using System.Security.Policy;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for SoilSpringResponseHistories.xaml
    /// </summary>
    public partial class SoilSpringResponseHistories : Window
    {
        #region Private fields

        /// <summary>
        /// Owner window that is re-activated when this window closes, and whose createGNUPLOTeps
        /// builds the report figure.
        /// </summary>
        public DormeRexMainWindow mainWindow;

        /// <summary>
        /// Shared analysis document that supplies the model layout, units, time steps and the
        /// spring result arrays. It is read from Window_Loaded onward and is never touched by the
        /// constructor.
        /// </summary>
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Bound as the DataContext. Points carries the full curve and Points2 the animated part of
        /// it; both lists are replaced rather than edited in place, and the plot is invalidated
        /// after each replacement.
        /// </summary>
        public OxyPlotData oxyPlotData;

        /// <summary>
        /// Drives the playback. Its Tick handler is attached once, in Window_Loaded, and its
        /// Interval follows the speed slider.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;

        /// <summary>
        /// Row k-1 holds output step k, because step 0 is skipped. Column 0 is x and column 1 is y.
        /// The array has one row per output step, so its last row is never written.
        /// </summary>
        private double[,] graData; //x and y values along time steps

        /// <summary>
        /// Gates every SelectionChanged handler. Window_Loaded sets SelectedIndex on each combo
        /// before the others are filled, and those events must not redraw with half-initialised
        /// state.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// True while the timer animates. btnPlay_Click and dispatcherTimer_Tick use it to switch
        /// between Play and Stop.
        /// </summary>
        private bool m_blPlaying;
        /// <summary>
        /// The four range fields hold the axis bounds that niceRange produced during the last
        /// updatePlot.
        /// </summary>
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        private string m_figTitle;
        private int m_intBentNo;
        private int m_intColumnNo;
        /// <summary>
        /// Number of points the next tick draws. It starts at 1 and goes back to 1 once it passes
        /// the last output step. Slider moves also overwrite it.
        /// </summary>
        private int m_intCurrentStep;
        private int m_intDepthNo;
        private int m_intLongitudinalRowPileNo;
        private int m_intResponseDirection;
        private int m_intResponseType;
        /// <summary>
        /// Column index into msbDoc's spring arrays for the current selection. It is negative when
        /// CalculateLocation failed, and btnPlay_Click refuses to start in that case.
        /// </summary>
        private int m_intSoilSpringIndex;
        private int m_intTransverseRowPileNo;

        #endregion
        /// <summary>
        /// Number of plotted points, which is the output step count minus one. m_x and m_y hold the
        /// current curve for the report figure and are overwritten by each updatePlot.
        /// </summary>
        int m_N;
        double[] m_x;
        double[] m_y;
        /// <summary>
        /// Plain-text table of the current curve, with one "x  y" line per step, shown by
        /// btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// Element 0 holds the x-axis title and element 1 the y-axis title, both set by updatePlot
        /// and passed to the report figure.
        /// </summary>
        string[] m_axisLabel;
        /// <summary>
        /// Sets neutral defaults, fills the plot with sample points and styles both axes. The real
        /// data arrives only after Window_Loaded calls updatePlot.
        /// </summary>
        public SoilSpringResponseHistories()
        {
            InitializeComponent();

            m_intBentNo = 0;
            m_intColumnNo = 0;
            m_intLongitudinalRowPileNo = 0;
            m_intTransverseRowPileNo = 0;
            m_intDepthNo = 0;
            m_intResponseDirection = 0;
            m_intResponseType = 0;
            m_intSoilSpringIndex = 0;
            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;

            dispatcherTimer = new DispatcherTimer();
            // Starts at 1 so the first tick draws a single point.
            m_intCurrentStep = 1;
            m_blPlaying = false;
            m_blLoaded = false;

            // Set up OxyPlot DataContext and Plot model
            oxyPlotData = new OxyPlotData();


            // Initial sample curve, shown only until updatePlot replaces both lists with spring
            // data.
            Points = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };
            

            oxyPlotData.Points = Points;

            Points2 = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15),
                new DataPoint(30, 16),
                new DataPoint(40, 12),
                new DataPoint(50, 12)
            };

            oxyPlotData.Points2 = Points2;

            // Set axis and plot titles
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // The XAML bindings read titles and point lists from oxyPlotData, so the titles and
            // lists must be set before this line or be replaced through oxyPlotData later.
            this.DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3.0;

            Line2.Color = Colors.Blue;
            Line2.Width = 3.0;

            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12.0;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = Colors.Black;
            XAxis.TitleFontSize = 14.0;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1.0;
            XAxis.MajorGridlineStyle = LineStyle.Solid;

            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12.0;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = Colors.Black;
            YAxis.TitleFontSize = 14.0;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1.0;
            YAxis.MajorGridlineStyle = LineStyle.Solid;

            XAxis.MinorGridlineStyle = LineStyle.Dot;
            YAxis.MinorGridlineStyle = LineStyle.Dot;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        /// <summary>
        /// Exposed so the lists can be rebuilt and then handed to oxyPlotData. The setters are
        /// private.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }


        /// <summary>
        /// Builds every selector from msbDoc, draws the first curve, sets up the sliders and timer,
        /// and titles the window. It sets m_blLoaded last.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            
            XAxis.TickStyle = TickStyle.Inside;
            YAxis.TickStyle = TickStyle.Inside;
            oxyModel.PlotAreaBorderThickness = new Thickness(msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_top,
                msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_bottom);
            // Output step 0 is skipped everywhere, so 101 output steps give 100 points in m_x and
            // m_y.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            string strText = "";
            int i = 0;

            int iFirst = -1;

            cboBentNo.Items.Clear();
            // There are NumberOfSpans + 1 supports. Index 0 and the last index are abutments and
            // the rest are bents, with 1-based labels. For example, 3 spans give "Abutment 1",
            // "Bent 2", "Bent 3" and "Abutment 4".
            for (i = 0; i <= msbDoc.m_intNumberOfSpans; i++)
            {
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                {
                    strText = string.Format("Abutment {0:d}", i + 1);
                }
                else
                {
                    strText = string.Format("Bent {0:d}", i + 1);
                }

                ComboBoxItem item = new ComboBoxItem();
                item.Content = strText;
                // Supports flagged 1 in m_intMultiSpanNoShaftFoundation have no soil springs, so
                // their items stay visible but cannot be chosen.
                item.IsEnabled = (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 1) ? false : true;

                if (item.IsEnabled == true)
                {
                    // Remembers the first selectable support so that it becomes the initial
                    // selection.
                    if (iFirst < 0)
                    {
                        iFirst = i;
                    }
                    
                }
                
                cboBentNo.Items.Add(item);
            }

            // The SelectionChanged this raises returns early because m_blLoaded is still false.
            // The bent-dependent selectors are therefore filled directly below.
            cboBentNo.SelectedIndex = iFirst;
            m_intBentNo = cboBentNo.SelectedIndex;

            // Abutments are addressed by a pile grid (longitudinal by transverse) and interior
            // bents by column. Bent i reads m_lstBentMeshData[i - 1] because that list starts at
            // the first interior bent.
            if (m_intBentNo == 0 || m_intBentNo == msbDoc.m_intNumberOfSpans)
            {
                grpColumnNo.Visibility = System.Windows.Visibility.Hidden;
                grpColumnNo.Visibility = System.Windows.Visibility.Collapsed;
                grpPileNo.Visibility = System.Windows.Visibility.Visible;
                cboLongitudinalPileNo.Items.Clear();
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[m_intBentNo]; i++)
                {
                    strText = string.Format("{0:d}", i + 1);
                    cboLongitudinalPileNo.Items.Add(strText);
                }
                cboLongitudinalPileNo.SelectedIndex = 0;
                m_intLongitudinalRowPileNo = cboLongitudinalPileNo.SelectedIndex;

                cboTransversePileNo.Items.Clear();
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesY[m_intBentNo]; i++)
                {
                    strText = string.Format("{0:d}", i + 1);
                    cboTransversePileNo.Items.Add(strText);
                }
                cboTransversePileNo.SelectedIndex = 0;
                m_intTransverseRowPileNo = cboTransversePileNo.SelectedIndex;
            }
            else
            {
                grpPileNo.Visibility = System.Windows.Visibility.Hidden;
                grpPileNo.Visibility = System.Windows.Visibility.Collapsed;
                grpColumnNo.Visibility = System.Windows.Visibility.Visible;
                cboColumnNo.Items.Clear();
                for (i = 0; i < msbDoc.m_lstBentMeshData[m_intBentNo - 1].NumberOfColumns; i++)
                {
                    strText = string.Format("Column {0:d}", i + 1);
                    cboColumnNo.Items.Add(strText);
                }
                cboColumnNo.SelectedIndex = 0;
                m_intColumnNo = cboColumnNo.SelectedIndex;
            }

            // Depth number

            cboDepthNo.Items.Clear();
            // The depths for a support are stored one per line, and each line becomes one entry
            // with its unit appended. m_intUnit 0 means metres; any other value means feet.
            string[] strArrDepths = Regex.Split(msbDoc.m_strArrSoilSpringDepths[m_intBentNo], "\r?\n");
            string strUnit = "ft";
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "m";
            }
            for (i = 0; i < strArrDepths.Length; i++)
            {
                cboDepthNo.Items.Add(string.Format("{0} {1}", strArrDepths[i], strUnit));
            }
            cboDepthNo.SelectedIndex = 0;
            m_intDepthNo = cboDepthNo.SelectedIndex;

            // Direction
            cboDirection.SelectedIndex = 0;
            m_intResponseDirection = cboDirection.SelectedIndex;

            // Response type
            cboResponseType.SelectedIndex = 0;
            m_intResponseType = cboResponseType.SelectedIndex;

            // Update plot
            updatePlot();

            // The step slider spans the output step indices. With one or no output steps its
            // Maximum is left unchanged.
            sldCurrStep.Minimum = 0.0;
            if (msbDoc.m_intNumOutStepsActual > 1)
            {
                sldCurrStep.Maximum = (double)msbDoc.m_intNumOutStepsActual - 1.0;
            }
            // Higher speed values give shorter intervals once sldSpeed_ValueChanged maps them. The
            // interval set below starts at the raw value, 500 ms.
            sldSpeed.Minimum = 1.0;
            sldSpeed.Maximum = 1000.0;
            sldSpeed.Value = 500;

            int speed = (int)sldSpeed.Value;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, speed);

            // The title names the displayed motion. FEA type 3 with multi-support uses the set
            // number of the current displacement history; type 2, or type 3 with advanced seismic
            // analysis, uses the motion name.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == true)
            {
                this.Title = "Soil Spring Response Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis == true))
            {
                string file = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Soil Spring Response Histories - Motion: " + file;
            }
            else
            {
                this.Title = "Soil Spring Response Histories";
            }

            // From here on, selection changes redraw the plot.
            m_blLoaded = true;
        }

        /// <summary>
        /// Sets the titles for the chosen response type, locates the spring, and rebuilds Points,
        /// m_x, m_y and m_strData together, so all four always describe the same curve. It also
        /// clears Points2, so any partial animated curve disappears.
        /// </summary>
        private void updatePlot()
        {
            int k = 0;
            string strText = "";
            string strText1 = "";
            string strText0 = "";
            string strUnit0 = "";
            // Type 0 is force against displacement, type 1 is force against time, and type 2 is
            // displacement against time. Unit 0 selects kN and m; any other value selects kip and
            // in.
            if (m_intResponseType == 0)
            {
                strText = "Force";
                strUnit0 = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit0 = "(kN)";                    
                }
                strText0 = "Displacement";
                strText1 = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strText1 = "(m)";
                }                
            }
            else if (m_intResponseType == 1)
            {
                strText = "Force";
                strUnit0 = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit0 = "(kN)";
                }
                strText0 = "Time";
                strText1 = "(sec)";
                
            }
            else if (m_intResponseType == 2)
            {
                strText = "Displacement";
                strUnit0 = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit0 = "(m)";
                }
                strText0 = "Time";
                strText1 = "(sec)";
                
            }
            string strXaxisTitle = string.Format("{0} {1}", strText0, strText1);
            
            // For the time-based types, the x title becomes "Step" when FEA type is 0, or type 3
            // with pseudo-static time-history input.
            if (m_intResponseType >= 1)
            {
                if (msbDoc.m_intFEAType == 0 ||
                    (msbDoc.m_intFEAType == 3 && (msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis == true)))
                {
                    strXaxisTitle = "Step";
                }
                
            }

            string strYaxisTitle = string.Format("{0} {1}", strText, strUnit0);
            oxyPlotData.XTitle = strXaxisTitle;
            oxyPlotData.YTitle = strYaxisTitle;

            m_axisLabel[0] = strXaxisTitle;
            m_axisLabel[1] = strYaxisTitle;

            // For example, type 0 gives "Soil Spring Force-Displacement Response" and type 2 gives
            // "Soil Spring Displacement Response Time History".
            if (m_intResponseType == 0)
            {
                m_figTitle = "Soil Spring " + strText + "-" + strText0 + " Response";
            }
            else
            {
                m_figTitle = "Soil Spring " + strText +" Response Time History";
            }

            int m = CalculateLocation();
            m_intSoilSpringIndex = m;

            // A failed lookup stops here, before the point lists are touched. The axis titles set
            // above stay changed.
            if (m_intSoilSpringIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the soil spring element!"), "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            double dbMaxX = 0.0;
            double dbMinX = 0.0;
            double dbMaxY = 0.0;
            double dbMinY = 0.0;

            double y = 0.0;
            double x = 0.0;

            // Resetting the internal axes drops any zoom or pan left over from the previous curve.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();

            // Create OxyPlot ItemSource              
            Points = new List<DataPoint>();
            Points2 = new List<DataPoint>();
            m_strData = "";
            // Steps run from 1 up to NumOutStepsActual - 1, and step k is stored at index k - 1.
            // The spring column m selects the spring and its direction within the result arrays.
            for (k = 1; k < msbDoc.m_intNumOutStepsActual; k++)
            {   
                if (m_intResponseType == 0)
                {                   
                    x = msbDoc.m_dbSoilSpringDisp[k, m];
                    y = msbDoc.m_dbSoilSpringForce[k, m];
                    
                }
                else if (m_intResponseType == 1)
                {                    
                    x = msbDoc.m_dbTimeHist[k];
                    y = msbDoc.m_dbSoilSpringForce[k, m];
                }
                else if (m_intResponseType == 2)
                {                    
                    x = msbDoc.m_dbTimeHist[k];
                    y = msbDoc.m_dbSoilSpringDisp[k, m];
                }

                m_x[k - 1] = x;
                m_y[k - 1] = y;
                Points.Add(new DataPoint(x, y));
                m_strData += string.Format("{0:g}  {1:g}\r\n", x, y);
                // The first point seeds all four extremes, so the bounds never depend on the 0.0
                // initial values.
                if (k == 1)
                {
                    dbMaxX = x;
                    dbMinX = x;
                    dbMaxY = y;
                    dbMinY = y;
                }
                else
                {
                    if (dbMaxX < x)
                    {
                        dbMaxX = x;
                    }
                    if (dbMinX > x)
                    {
                        dbMinX = x;
                    }
                    if (dbMaxY < y)
                    {
                        dbMaxY = y;
                    }
                    if (dbMinY > y)
                    {
                        dbMinY = y;
                    }
                }
                
            }

            // niceRange turns each pair of raw extremes into the bounds it writes into array, with
            // the low bound at [0] and the high bound at [1]. The same array is reused for x and
            // then y, so each pair is copied out before the next call.
            double[] array = new double[2];
            msbDoc.niceRange(dbMinX, dbMaxX, 5, array);
            dbMinX = array[0];
            dbMaxX = array[1];
            msbDoc.niceRange(dbMinY, dbMaxY, 5, array);
            dbMinY = array[0];
            dbMaxY = array[1];
            m_dbMinX = dbMinX;
            m_dbMaxX = dbMaxX;
            m_dbMinY = dbMinY;
            m_dbMaxY = dbMaxY;

            // Reset point sets
            oxyPlotData.Points = Points;
            oxyPlotData.Points2 = Points2;

            // Passing true makes OxyPlot re-read the newly assigned point lists.
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Maps the selection to a column of the spring arrays. Springs are numbered with the left
        /// abutment first (piles X × piles Y × depths), then each interior bent that has a
        /// foundation (columns × depths), then the right abutment. Each spring owns 3 consecutive
        /// columns, one per direction. The method returns -1 if any depth string fails to parse.
        /// </summary>
        private int CalculateLocation()
        {
            int i = 0;
            int intNumberOfDepths = 0;
            double[] depths = new double[1];

            int intNofSpringElemLeftAbut;
            int intNofSpringElemBents;

            int intn;

            int totalCount;

            intNofSpringElemLeftAbut = 0;
            intNofSpringElemBents = 0;

            intNumberOfDepths = 0;

            if (msbDoc.m_intMultiSpanNoShaftFoundation[0] != 1)
            {
                // ConvertStringToNumbers fills intNumberOfDepths from the depth text. A false
                // return makes the whole lookup fail.
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[0], 1, ref intNumberOfDepths, ref depths))
                {
                    return -1;
                }

                intNofSpringElemLeftAbut = msbDoc.m_intMultiSpanNumOfPilesX[0] *
                                           msbDoc.m_intMultiSpanNumOfPilesY[0] * intNumberOfDepths;
            }

            // The right abutment's depths are only checked here. Its springs come last, so no
            // later index needs its count.
            if (msbDoc.m_intMultiSpanNoShaftFoundation[msbDoc.m_intNumberOfSpans] != 1)
            {
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[msbDoc.m_intNumberOfSpans], 1,
                        ref intNumberOfDepths, ref depths))
                {
                    return -1;
                }
            }


            // Counts springs over all interior bents. Only the right abutment branch uses this
            // total, as the offset past every bent.
            for (i = 1; i < msbDoc.m_intNumberOfSpans; i++)
            {
                if (msbDoc.m_intMultiSpanNoShaftFoundation[i] != 1)
                {
                    if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref intNumberOfDepths,
                            ref depths))
                    {
                        return -1;
                    }

                    intNofSpringElemBents = intNofSpringElemBents + msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns * intNumberOfDepths;
                }
            }


            if (m_intBentNo == 0 && msbDoc.m_intMultiSpanNoShaftFoundation[0] != 1)
            {
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[0], 1, ref intNumberOfDepths,
                        ref depths))
                {
                    return -1;
                }
                // Depth order is reversed. With 4 depths, the first listed depth (index 0) is
                // spring offset 3 and the last listed depth is offset 0.
                i = intNumberOfDepths - 1 - m_intDepthNo;
                // Worked example: a 2 × 3 pile grid with 4 depths, longitudinal 1, transverse 2
                // and depth index 0 gives 1*(3*4) + 2*4 + 3 = 23. Direction 1 then gives column
                // 23*3 + 1 = 70.
                intn = m_intLongitudinalRowPileNo * (
                       msbDoc.m_intMultiSpanNumOfPilesY[0] *
                       intNumberOfDepths) + m_intTransverseRowPileNo * intNumberOfDepths    + i;
            }
            else if (m_intBentNo == msbDoc.m_intNumberOfSpans && msbDoc.m_intMultiSpanNoShaftFoundation[
                     msbDoc.m_intNumberOfSpans] != 1)
            {
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[msbDoc.m_intNumberOfSpans], 1,
                        ref intNumberOfDepths, ref depths))
                {
                    return -1;
                }
                i = intNumberOfDepths - 1 - m_intDepthNo;
                // Same layout as the left abutment, shifted past the left abutment and every
                // interior bent.
                intn = m_intLongitudinalRowPileNo * (
                        msbDoc.m_intMultiSpanNumOfPilesY[msbDoc.m_intNumberOfSpans] *
                        intNumberOfDepths) +
                       m_intTransverseRowPileNo * intNumberOfDepths + i + intNofSpringElemLeftAbut + intNofSpringElemBents;
            }
            else
            {
                //sum up the spring count of all bents that are before the bent being interested
                totalCount = 0;
                // Bents before the selected one add columns × depths each, except bents without a
                // shaft foundation.
                if (m_intBentNo > 1)
                {
                    for (i = 1; i < m_intBentNo; i++)
                    {
                        if (msbDoc.m_intMultiSpanNoShaftFoundation[i] != 1)
                        {
                            if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1,
                                    ref intNumberOfDepths, ref depths))
                            {
                                return -1;
                            }

                            totalCount += intNumberOfDepths * msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns;
                        }
                    }
                }

                // Stays 0 if the selected bent has no foundation. Such bents cannot be chosen in
                // cboBentNo.
                i = 0;
                if (msbDoc.m_intMultiSpanNoShaftFoundation[m_intBentNo] != 1)
                {
                    if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[m_intBentNo], 1,
                            ref intNumberOfDepths, ref depths))
                    {
                        return -1;
                    }

                    i = intNumberOfDepths - 1 - m_intDepthNo;
                }
                
                // Position is column-major within the bent: every depth of column 0, then every
                // depth of column 1, and so on. The left abutment's springs are added on top.
                intn = m_intColumnNo * intNumberOfDepths + i + totalCount + intNofSpringElemLeftAbut;
            }

            // Each spring has three direction components, so the direction index picks one of
            // three adjacent columns.
            return intn * 3 + m_intResponseDirection;
        }
        /// <summary>
        /// Brings the main window back and clears the document flag that marks this window as open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputSoilSpringResponseHistoryOpened = false;
        }

        /// <summary>
        /// Toggles playback. Starting disables the selectors so the spring cannot change
        /// mid-animation, then copies the current curve into graData, since the tick handler reads
        /// only graData.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_intSoilSpringIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the soil spring element!"), "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (m_blPlaying == true)
            {
                // Stop playing
                m_blPlaying = false;
                enableControls(true);
                btnPlay.Content = "Play";

                dispatcherTimer.Stop();
            }
            else
            {
                // Set to playing
                m_blPlaying = true;
                btnPlay.Content = "Stop";

                enableControls(false);

                // Calculate index
                int i = 0;
                double x = 0.0;
                double y = 0.0;
                // Uses the spring column from the last successful updatePlot, so the animation
                // matches the drawn curve.
                int optr = m_intSoilSpringIndex;

                graData = new double[msbDoc.m_intNumOutStepsActual,2];

                for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
                {
                    if (m_intResponseType == 0)
                    {
                        x = msbDoc.m_dbSoilSpringDisp[i, optr];
                        y = msbDoc.m_dbSoilSpringForce[i, optr];

                    }
                    else if (m_intResponseType == 1)
                    {
                        x = msbDoc.m_dbTimeHist[i];
                        y = msbDoc.m_dbSoilSpringForce[i, optr];
                    }
                    else if (m_intResponseType == 2)
                    {
                        x = msbDoc.m_dbTimeHist[i];
                        y = msbDoc.m_dbSoilSpringDisp[i, optr];
                    }

                    graData[i- 1, 0] = x;
                    graData[i - 1, 1] = y;
                }

                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Redraws Points2 with the first m_intCurrentStep points and then advances the step by
        /// one. Past the last output step it resets to 1, stops the timer and re-enables the
        /// controls.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            int i = 0;


            if (m_intCurrentStep > msbDoc.m_intNumOutStepsActual - 1)
            {
                m_intCurrentStep = 1;
                dispatcherTimer.Stop();

                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);

            }

            // Create OxyPlot ItemSource
           
            Points2 = new List<DataPoint>();
            // Step 3, for example, draws rows 0 to 2, which are output steps 1 to 3.
            for (i = 0; i < m_intCurrentStep; i++)
            {
                Points2.Add(new DataPoint(graData[i, 0], graData[i, 1]));
            }

            oxyPlotData.Points2 = Points2;

            oxyModel.InvalidatePlot(true);
                
            m_intCurrentStep = m_intCurrentStep + 1;
                
            // sldCurrStep_ValueChanged copies the slider value back into m_intCurrentStep, so
            // dragging the slider during playback moves the animation.
            sldCurrStep.Value = (double)m_intCurrentStep;
                
        }// End function

        /// <summary>
        /// Locks or unlocks every selector group together. The play button and sliders are not
        /// affected.
        /// </summary>
        private void enableControls(Boolean enable)
        {
            grpBentNo.IsEnabled = enable;
            grpColumnNo.IsEnabled = enable;
            grpPileNo.IsEnabled = enable;
            grpDepthNo.IsEnabled = enable;
            grpType.IsEnabled = enable;
            grpDirection.IsEnabled = enable;
        }

        /// <summary>
        /// Truncates the slider value to a whole step count for the next tick.
        /// </summary>
        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_intCurrentStep = (int)sldCurrStep.Value;
        }

        /// <summary>
        /// Maps the speed slider linearly onto the timer interval, from 200 ms at the minimum to 1
        /// ms at the maximum. With the range 1–1000 and a value of 500: a = -199/999 ≈ -0.1992, and
        /// b = 499·a + 200 ≈ 100.6, so the interval is 100 ms.
        /// </summary>
        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            double x1 = 1.0;
            double x0 = 200.0;
            double a = (x1 - x0) / (sldSpeed.Maximum - sldSpeed.Minimum);
            double b = (sldSpeed.Value - sldSpeed.Minimum) * a + x0;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)(b));

        }

        /// <summary>
        /// Rebuilds the bent-dependent selectors the same way Window_Loaded does. It resets pile or
        /// column, and depth, to their first entries, then redraws.
        /// </summary>
        private void cboBentNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            // Clearing or resetting the items can report index -1, and there is nothing to plot
            // for it.
            if (cboBentNo.SelectedIndex < 0)
            {
                return;
            }

            m_intBentNo = cboBentNo.SelectedIndex;
            int i = 0;
            string strText = "";
            if (m_intBentNo == 0 || m_intBentNo == msbDoc.m_intNumberOfSpans)
            {
                grpColumnNo.Visibility = System.Windows.Visibility.Hidden;
                grpColumnNo.Visibility = System.Windows.Visibility.Collapsed;
                grpPileNo.Visibility = System.Windows.Visibility.Visible;
                cboLongitudinalPileNo.Items.Clear();
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesX[m_intBentNo]; i++)
                {
                    strText = string.Format("{0:d}", i + 1);
                    cboLongitudinalPileNo.Items.Add(strText);
                }
                cboLongitudinalPileNo.SelectedIndex = 0;
                m_intLongitudinalRowPileNo = cboLongitudinalPileNo.SelectedIndex;

                cboTransversePileNo.Items.Clear();
                for (i = 0; i < msbDoc.m_intMultiSpanNumOfPilesY[m_intBentNo]; i++)
                {
                    strText = string.Format("{0:d}", i + 1);
                    cboTransversePileNo.Items.Add(strText);
                }
                cboTransversePileNo.SelectedIndex = 0;
                m_intTransverseRowPileNo = cboTransversePileNo.SelectedIndex;
            }
            else
            {
                grpPileNo.Visibility = System.Windows.Visibility.Hidden;
                grpPileNo.Visibility = System.Windows.Visibility.Collapsed;
                grpColumnNo.Visibility = System.Windows.Visibility.Visible;
                cboColumnNo.Items.Clear();
                for (i = 0; i < msbDoc.m_lstBentMeshData[m_intBentNo-1].NumberOfColumns; i++)
                {
                    strText = string.Format("Column {0:d}", i + 1);
                    cboColumnNo.Items.Add(strText);
                }
                cboColumnNo.SelectedIndex = 0;
                m_intColumnNo = cboColumnNo.SelectedIndex;
            }

            // Depth number
            cboDepthNo.Items.Clear();
            // Each support has its own depth list, so the depth combo is refilled whenever the
            // support changes.
            string[] strArrDepths = Regex.Split(msbDoc.m_strArrSoilSpringDepths[m_intBentNo], "\r?\n");
            string strUnit = "ft";
            if (msbDoc.m_intUnit == 0)
            {
                strUnit = "m";
            }
            for (i = 0; i < strArrDepths.Length; i++)
            {
                cboDepthNo.Items.Add(string.Format("{0} {1}", strArrDepths[i], strUnit));
            }
            cboDepthNo.SelectedIndex = 0;
            m_intDepthNo = cboDepthNo.SelectedIndex;

            updatePlot();
        }

        /// <summary>
        /// The pile grid handlers store their row index and redraw. They are only reachable for
        /// abutments, where the pile group is visible.
        /// </summary>
        private void cboLongitudinalPileNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            if (cboLongitudinalPileNo.SelectedIndex < 0)
            {
                return;
            }
            m_intLongitudinalRowPileNo = cboLongitudinalPileNo.SelectedIndex;
            
            updatePlot();
        }

        private void cboTransversePileNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            if (cboTransversePileNo.SelectedIndex < 0)
            {
                return;
            }
            m_intTransverseRowPileNo = cboTransversePileNo.SelectedIndex;
            updatePlot();
        }

        /// <summary>
        /// The depth index is reversed into spring order inside CalculateLocation, not here.
        /// </summary>
        private void cboDepthNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            if (cboDepthNo.SelectedIndex < 0)
            {
                return;
            }
            m_intDepthNo = cboDepthNo.SelectedIndex;
            updatePlot();
        }

        /// <summary>
        /// The direction index is added to spring × 3 in CalculateLocation.
        /// </summary>
        private void cboDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            if (cboDirection.SelectedIndex < 0)
            {
                return;
            }
            m_intResponseDirection = cboDirection.SelectedIndex;
            
            updatePlot();
        }

        /// <summary>
        /// The type change alters the titles, the arrays read and the x values, so the whole curve
        /// is rebuilt.
        /// </summary>
        private void cboResponseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }
            if (cboResponseType.SelectedIndex < 0)
            {
                return;
            }
            m_intResponseType = cboResponseType.SelectedIndex;
            updatePlot();
        }

        /// <summary>
        /// Only interior bents show the column selector.
        /// </summary>
        private void cboColumnNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;   
            }

            if (cboColumnNo.SelectedIndex < 0)
            {
                return;
            }
            m_intColumnNo = cboColumnNo.SelectedIndex;
            updatePlot();
        }

        /// <summary>
        /// Shows the text table from the last updatePlot in a modal window.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData viewDataWin = new ViewData();
            viewDataWin.Owner = this;            
            
            viewDataWin.m_strData = m_strData;                        
            // Open it as a modal
            viewDataWin.ShowDialog();
        }

        /// <summary>
        /// Needs an open report session: a report path, a Word application and a Word document. It
        /// builds an EPS figure from m_x, m_y, m_N, the axis labels and the title, all from the
        /// last updatePlot.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The figure is created with the model's output folder as the current directory. The
            // directory is set back to the model folder afterwards, whether or not creation
            // succeeded.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);


            Boolean blTerminal = false;

            if (mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, blTerminal) == false)
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
            return;
        }
    }
}
