/*
 * Plots one isolation bearing's response from the analysis results held in msbDoc: force against
 * displacement, force against time, or displacement against time, for the bent, bearing and
 * direction picked in the combo boxes. Window_Loaded fills the bent and bearing lists from the
 * document's per-joint bearing flags and draws the first plot. updatePlot then turns the current
 * selection into a column of the result matrices through CalculateLocation and rebuilds the full
 * series, the axis titles and the arrays used for report export. Play copies the same column into
 * graData, and a DispatcherTimer grows a second series one output step per tick while the
 * selection controls are disabled. mainWindow and msbDoc must be assigned before the window loads,
 * because Loaded reads msbDoc and Closed calls mainWindow.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.IO;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Wpf;
using FontWeights = System.Windows.FontWeights;


namespace DormeRex
{
    /// <summary>
    /// Interaction logic for IsolationBearingResponseHistories.xaml
    /// </summary>
    public partial class IsolationBearingResponseHistories : Window
    {
        /// <summary>
        /// Drives the playback animation. Its Tick handler is attached in Window_Loaded, and its
        /// interval is set there and again whenever the speed slider changes.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Snapshot of the plotted (x, y) pairs, rebuilt on each Play. Row k holds output step k+1
        /// because step 0 is skipped, and it has one more row than is filled.
        /// </summary>
        private double[,] graData;
        /// <summary>
        /// Count of output steps without the initial condition. It is the length of m_x and m_y and
        /// is passed as the point count when the report figure is made.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Holds the x-axis title in [0] and the y-axis title in [1], for the report figure.
        /// </summary>
        private string[] m_axisLabel;
        /// <summary>
        /// Stays false until the end of Window_Loaded, so the selection handlers that fire while
        /// the combo boxes are being filled return without plotting.
        /// </summary>
        private bool m_blLoaded;
        private bool m_blPlaying;
        /// <summary>
        /// Axis range from the last updatePlot, after niceRange has expanded it.
        /// </summary>
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        private string m_figTitle;
        private int m_intBearingNo;
        /// <summary>
        /// This is the position in the bent combo box, which lists only joints with bearings, not
        /// the model's bent number. m_intBentNoMappingIndex converts it.
        /// </summary>
        private int m_intBentNo;
        /// <summary>
        /// Maps each combo position to its span-joint index. For example, if only joints 1 and 3
        /// have bearings, this holds {1, 3}, and the combo shows "Bent 3" and "Bent 5".
        /// </summary>
        private int[] m_intBentNoMappingIndex;
        /// <summary>
        /// Number of points the next tick draws. It starts at 1 and goes back to 1 after a full
        /// run. The step slider can also change it, which moves where playback resumes.
        /// </summary>
        private int m_intCurrentStep;
        /// <summary>
        /// Column of the bearing-result matrices for the current selection. A negative value means
        /// the bearing was not found, and Play is refused.
        /// </summary>
        private int m_intIsolationBearingIndex;
        /// <summary>
        /// Combo index 0 or 1, added directly to the column offset in CalculateLocation.
        /// </summary>
        private int m_intResponseDirection;
        /// <summary>
        /// 0 is force against displacement, 1 is force against time, and 2 is displacement against
        /// time.
        /// </summary>
        private int m_intResponseType;
        /// <summary>
        /// Copies of the last plotted x and y values, sized m_N and indexed by output step minus
        /// one.
        /// </summary>
        private double[] m_x;
        private double[] m_y;

        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;

        /// <summary>
        /// Text of the last plotted points, one "x  y" pair per line, shown by the View Data
        /// button.
        /// </summary>
        public string m_strData = "";

        public IsolationBearingResponseHistories()
        {
            // Only placeholder series and styling are set up here. Real data arrives in
            // Window_Loaded, because msbDoc is not yet assigned while the constructor runs.
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            //----------------------------------------------------------
            m_intBentNo = 0;
            m_intBearingNo = 0;
            m_intResponseDirection = 0;
            m_intResponseType = 0;
            m_intIsolationBearingIndex = 0;

            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;

            dispatcherTimer = new System.Windows.Threading.DispatcherTimer();
            m_intCurrentStep = 1;
            m_blPlaying = false;

            m_blLoaded = false;

            // plot definition
            oxyPlotData = new OxyPlotData();

            // Placeholder points, shown until the first updatePlot replaces both lists.
            Points = new List<DataPoint>
            {
                new DataPoint(0.0, 4.0),
                new DataPoint(10.0, 13.0),
                new DataPoint(20.0, 15.0),
                new DataPoint(30.0, 16.0),
                new DataPoint(40.0, 12.0),
                new DataPoint(50.0, 12.0)
            };
            oxyPlotData.Points = Points;

            Points2 = new List<DataPoint>
            {                
                new DataPoint(0.0, 4.0),
                new DataPoint(10.0, 13.0),
                new DataPoint(20.0, 15.0),
                new DataPoint(30.0, 16.0),
                new DataPoint(40.0, 12.0),
                new DataPoint(50.0, 12.0)                
            };
            oxyPlotData.Points2 = Points2;

            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // XAML bindings read the series and titles from oxyPlotData. updatePlot and the tick
            // handler therefore assign new lists to its properties instead of editing the existing
            // ones.
            this.DataContext = this.oxyPlotData;            

            // line colors and width
            this.Line1.Color = Colors.Red;
            this.Line1.Width = 3;

            this.Line2.Color = Colors.Blue;
            this.Line2.Width = 3;

            // axis fonts
            this.XAxis.Font = "Microsoft Sans Serif";
            this.XAxis.FontSize = 12;
            this.XAxis.FontWeight = FontWeights.Regular;

            this.XAxis.TitleFont = "Microsoft Sans Serif";
            this.XAxis.TitleColor = Colors.Black;
            this.XAxis.TitleFontSize = 14;
            this.XAxis.TitleFontWeight = FontWeights.Regular;
            this.XAxis.AxisTitleDistance = 15;

            this.XAxis.MajorGridlineColor = Colors.Gainsboro;

            this.XAxis.MajorGridlineThickness = 1;
            this.XAxis.MajorGridlineStyle = LineStyle.Solid;


            this.YAxis.Font = "Microsoft Sans Serif";
            this.YAxis.FontSize = 12;
            this.YAxis.FontWeight = FontWeights.Regular;

            this.YAxis.TitleFont = "Microsoft Sans Serif";
            this.YAxis.TitleColor = Colors.Black;
            this.YAxis.TitleFontSize = 14;
            this.YAxis.TitleFontWeight = FontWeights.Regular;
            this.YAxis.AxisTitleDistance = 15;

            this.YAxis.MajorGridlineColor = Colors.Gainsboro;
            this.YAxis.MajorGridlineThickness = 1;
            this.YAxis.MajorGridlineStyle = LineStyle.Solid;

            this.XAxis.MinorGridlineStyle = LineStyle.Dot;
            this.YAxis.MinorGridlineStyle = LineStyle.Dot;

            // plot area background color
            this.oxyModel.PlotAreaBackground = Brushes.White;
        }

        /// <summary>
        /// Points holds the whole selected history. Points2 holds the growing prefix drawn during
        /// playback.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once the document is available. It builds the selection lists, draws the
            // initial plot, and configures the sliders, the timer and the window title.
            this.XAxis.TickStyle = TickStyle.Inside;
            this.YAxis.TickStyle = TickStyle.Inside;

            oxyModel.PlotAreaBorderThickness = new System.Windows.Thickness
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top,
            };

            if (msbDoc.m_blMultiSpanBearingCouple2Directions)
            {
                this.Title = "Isolation Bearing Response Time Histories (Bidirectional Model)";
            }
            else
            {
                this.Title = "Isolation Bearing Response Time Histories (Uncoupled Uni-directional Model)";
            }

            // For example, 101 actual output steps gives m_N = 100 plotted points.
            m_N = msbDoc.m_intNumOutStepsActual - 1;  // exclude initial condition t=0
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // populate Bent No selection
            string strBentNo = "";
            int i, j;            
            int iFirstSoilSpring = -1;

            int intNumSupports = 0;
            // Counts the interior joints (number of spans minus one) whose bearing flag equals 1,
            // to size the mapping array.
            for (j = 0; j < msbDoc.m_intNumberOfSpans - 1; j++)
            {
                if (msbDoc.m_intMultiSpanActivateBearing[j] == 1)
                {
                    intNumSupports += 1;
                }
            }

            // map the bent no in the dropdown list to the bent no in the bridge model
            m_intBentNoMappingIndex = new int[intNumSupports];

            cboBentNo.Items.Clear();
            j = 0;
            for (i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                if (msbDoc.m_intMultiSpanActivateBearing[i] > 0)
                {
                    // Labels are offset by two from the joint index, so joint 0 appears as "Bent
                    // 2".
                    strBentNo = string.Format("Bent {0:d}", i + 2);
                    cboBentNo.Items.Add(strBentNo);

                    m_intBentNoMappingIndex[j] = i;
                    j++;

                    // find first bent with bearings for initial bearing no selection
                    if (iFirstSoilSpring == -1)
                    {
                        iFirstSoilSpring = i;
                    }
                }
            }
            // Selecting index 0 raises SelectionChanged, but m_blLoaded is still false, so the
            // handler ignores it and the fields are copied here by hand.
            cboBentNo.SelectedIndex = 0;
            m_intBentNo = cboBentNo.SelectedIndex;

            // populate bearing number            
            cboBearingNo.Items.Clear();
            // The first bearing list comes from the first joint that has bearings, which matches
            // combo index 0.
            if (msbDoc.m_intMultiSpanActivateBearing[iFirstSoilSpring] > 0)
            {
                for (i = 0; i < msbDoc.m_intMultiSpanNumberOfBearings[iFirstSoilSpring]; i++)
                {
                    strBentNo = string.Format("Bearing {0:d}", i + 1);
                    cboBearingNo.Items.Add(strBentNo);
                }
            }
            cboBearingNo.SelectedIndex = 0;
            m_intBearingNo = cboBearingNo.SelectedIndex;

            cboDirection.SelectedIndex = 0;
            m_intResponseDirection = cboDirection.SelectedIndex;

            // response type
            cboResponseType.SelectedIndex = 0;
            m_intResponseType = cboResponseType.SelectedIndex;

            // A single explicit draw, needed because the selection handlers were suppressed while
            // the lists were filled.
            updatePlot();

            // Animation
            sldCurrStep.Minimum = 0;
            // Slider positions line up with output steps, from 0 up to the last step index.
            if (msbDoc.m_intNumOutStepsActual > 1)
            {
                sldCurrStep.Maximum = msbDoc.m_intNumOutStepsActual - 1;
            }

            // Speed
            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 1000;
            sldSpeed.Value = 500;

            int iSpeed = (int) sldSpeed.Value;

            // Attach a method to be called when the timer raises event.
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Starts at 500 ms, taken directly from the default slider value. Later changes go
            // through sldSpeed_ValueChanged, which maps the slider to a delay differently.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, iSpeed);

            // The final title depends on the analysis type. Type 3 with multi-support shows the
            // displacement-history set number. Type 2, or type 3 with advanced seismic analysis,
            // shows the displayed motion's name. Otherwise the title shows only the bearing model
            // type.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                this.Title = "Isolation Bearing Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                string strCurrMotion = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);

                this.Title = "Isolation Bearing Response Histories - Motion: " + strCurrMotion;
                if (msbDoc.m_blMultiSpanBearingCouple2Directions)
                {
                    this.Title = "Isolation Bearing Response Time Histories (Bidirectional Model) - Motion: " + strCurrMotion;
                }
                else
                {
                    this.Title = "Isolation Bearing Response Time Histories (Uncoupled Uni-directional Model) - Motion: " + strCurrMotion;
                }
            }
            else if (msbDoc.m_blMultiSpanBearingCouple2Directions)
            {
                this.Title = "Isolation Bearing Response Time Histories (Bidirectional Model)";
            }
            else
            {
                this.Title = "Isolation Bearing Response Time Histories (Uncoupled Uni-directional Model)";
            }

            // From here on, combo changes redraw the plot.
            m_blLoaded = true;
        }

        private void updatePlot()
        {
            // Builds the axis titles from the response type and msbDoc.m_intUnit (0 gives kN and
            // m, otherwise kip and in). It then extracts the selected bearing column over all
            // output steps after the first and pushes a fresh series to the chart.
            string strResponseType = "";
            string strUnit = "";
            string strResponseUnit = "";

            string strQuantity = null;
            string strQuantityUnit = null;

            if (m_intResponseType == 0)
            {
                strResponseType = "Force";
                strUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(kN)";
                }

                strQuantity = "Displacement";
                strQuantityUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strQuantityUnit = "(m)";
                }
            }
            else if (m_intResponseType == 1)
            {
                strResponseType = "Force";
                strUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(kN)";
                }

                strQuantity = "Time";
                strQuantityUnit = "(sec)";
            }
            else if (m_intResponseType == 2)
            {
                strResponseType = "Displacement";
                strUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(m)";
                }

                strQuantity = "Time";
                strQuantityUnit = "(sec)";
            }

            strResponseUnit = string.Format("{0} {1}", strQuantity, strQuantityUnit);

            // change response unit for single mode analysis to cycle
            if (m_intResponseType >= 1)
            {
                if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
                {
                    strResponseUnit = "Step";
                }
            }

            string strResponse = string.Format("{0} {1}", strResponseType, strUnit);

            oxyPlotData.XTitle = strResponseUnit;
            oxyPlotData.YTitle = strResponse;


            m_axisLabel[0] = strResponseUnit;
            m_axisLabel[1] = strResponse;

            if (m_intResponseType == 0) // Force-Disp plot
            {
                m_figTitle = "Isolation Bearing " + strResponseType + "-" + strQuantity + " Response";
            }
            else
            {
                m_figTitle = "Isolation Bearing " + strResponseType + " Response Time History";
            }


            // calculate index location in results matrix for data extraction            
            int i, j;


            // calculate index for node lookup
            j = CalculateLocation();
            m_intIsolationBearingIndex = j;
            // On failure the method returns before any data is touched, so the previous plot and
            // m_x, m_y stay as they were.
            if (m_intIsolationBearingIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the isolation bearing element!"), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // get X, Y data
            double mv_x_max = 0.0;
            double mv_x_min = 0.0;
            double mv_y_max = 0.0;
            double mv_y_min = 0.0;
            double tval = 0.0;
            double resval = 0.0;

            // Resetting both axes lets them rescale to the new data instead of keeping the
            // previous zoom or range.
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();

            Points = new List<DataPoint>();
            // Emptying Points2 removes any playback trace left from an earlier selection.
            Points2 = new List<DataPoint>();

            m_strData = "";

            // Starts at 1 to skip the initial condition at step 0. Each step i is stored at index
            // i-1.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                if (m_intResponseType == 0)
                {
                    tval = msbDoc.m_dbIsolationBearingDisp[i, j];
                    resval = msbDoc.m_dbIsolationBearingForce[i, j];
                }
                else if (m_intResponseType == 1)
                {
                    tval = msbDoc.m_dbTimeHist[i];
                    resval = msbDoc.m_dbIsolationBearingForce[i, j];
                }
                else if (m_intResponseType == 2)
                {
                    tval = msbDoc.m_dbTimeHist[i];
                    resval = msbDoc.m_dbIsolationBearingDisp[i, j];
                }

                // store graph coordinates
                m_x[i - 1] = tval;
                m_y[i - 1] = resval;

                // add point to the plot
                Points.Add(new DataPoint(tval, resval));

                // data
                m_strData += string.Format("{0:g}  {1:g}\r\n", tval, resval);

                // min max
                if (i == 1)
                {
                    mv_x_max = tval;
                    mv_x_min = tval;
                    mv_y_max = resval;
                    mv_y_min = resval;
                }
                else
                {
                    if (mv_x_max < tval)
                    {
                        mv_x_max = tval;
                    }
                    if (mv_x_min > tval)
                    {
                        mv_x_min = tval;
                    }
                    if (mv_y_max < resval)
                    {
                        mv_y_max = resval;
                    }
                    if (mv_y_min > resval)
                    {
                        mv_y_min = resval;
                    }
                }
            }

            // Expand to get nice number
            double[] tSA = new double[2];

            // tSA is reused for both axes, so the x result is copied out before the y call
            // overwrites it.
            msbDoc.niceRange(mv_x_min, mv_x_max, 5, tSA);
            mv_x_min = tSA[0];
            mv_x_max = tSA[1];

            msbDoc.niceRange(mv_y_min, mv_y_max, 5, tSA);
            mv_y_min = tSA[0];
            mv_y_max = tSA[1];

            m_dbMinX = mv_x_min;
            m_dbMaxX = mv_x_max;
            m_dbMinY = mv_y_min;
            m_dbMaxY = mv_y_max;

            // Assigning new list objects lets the bound series pick up the change.
            // InvalidatePlot(true) makes the chart re-read its data.
            oxyPlotData.Points = Points;
            oxyPlotData.Points2 = Points2;

            oxyModel.InvalidatePlot(true);
        }

        private int CalculateLocation()
        {
            // Every bent has two columns per bearing, one per direction, laid out bent by bent in
            // combo order. For example, if the first listed bent has 3 bearings, then bent
            // position 1, bearing index 1, direction 1 gives (3 + 1) * 2 + 1 = 9.
            int iLocation = 0;

            int i, j;

            if (m_intBentNo > 0)
            {
                for (i = 0; i < m_intBentNo; i++)
                {
                    j = m_intBentNoMappingIndex[i];

                    // Only bents whose flag equals 1 add their bearing count to the running
                    // offset.
                    if (msbDoc.m_intMultiSpanActivateBearing[j] == 1)
                    {
                        iLocation = iLocation + msbDoc.m_intMultiSpanNumberOfBearings[j];
                    }
                }
            }

            int iBearingOffset = 2;

            iLocation = (iLocation + m_intBearingNo) * iBearingOffset + m_intResponseDirection;

            return iLocation;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Also clears the document flag that records this window as open.
            mainWindow.Activate();  // bring main window into view

            msbDoc.m_blOutputIsolationBearingResponseHistoryOpened = false;
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // The same button starts and stops playback. Stopping keeps m_intCurrentStep, so the
            // next Play resumes from that step.
            if (m_intIsolationBearingIndex < 0)
            {
                MessageBox.Show(string.Format("Error in locating the soil spring element!"), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (m_blPlaying)
            {
                m_blPlaying = false;
                enableControls(true);
                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
                return;
            }

            m_blPlaying = true;
            btnPlay.Content = "Stop";
            // Disabling the selection groups keeps the column fixed while the timer reads graData.
            enableControls(false);

            // get X, Y data
            int i;
            double tval = 0.0;
            double resval = 0.0;

            int j = m_intIsolationBearingIndex;

            // store data
            graData = new double[msbDoc.m_intNumOutStepsActual, 2];

            // Mirrors the extraction in updatePlot for the stored column index, filling rows 0 to
            // steps-2.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                if (m_intResponseType == 0)
                {
                    tval = msbDoc.m_dbIsolationBearingDisp[i, j];
                    resval = msbDoc.m_dbIsolationBearingForce[i, j];
                }
                else if (m_intResponseType == 1)
                {
                    tval = msbDoc.m_dbTimeHist[i];
                    resval = msbDoc.m_dbIsolationBearingForce[i, j];
                }
                else if (m_intResponseType == 2)
                {
                    tval = msbDoc.m_dbTimeHist[i];
                    resval = msbDoc.m_dbIsolationBearingDisp[i, j];
                }

                // store graph coordinates
                graData[i - 1, 0] = tval;
                graData[i - 1, 1] = resval;
            }

            dispatcherTimer.Start();
        }

        // Executed each time the DispatcherTimer raises its event.
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Once the count passes the last output step, it goes back to 1 and playback stops.
            // This tick still draws the first point and leaves the count at 2.
            if (m_intCurrentStep > msbDoc.m_intNumOutStepsActual - 1)
            {
                m_intCurrentStep = 1;
                dispatcherTimer.Stop();
                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);
            }

            Points2 = new List<DataPoint>();

            // Draws the first m_intCurrentStep rows. For example, a count of 3 shows steps 1 to 3.
            for (int i = 0; i < m_intCurrentStep; i++)
            {
                // add point to the plot
                Points2.Add(new DataPoint(graData[i, 0], graData[i, 1]));
            }

            oxyPlotData.Points2 = Points2;
            oxyModel.InvalidatePlot(true);

            m_intCurrentStep++;
            // Moving the slider raises sldCurrStep_ValueChanged, which writes the same value back
            // into m_intCurrentStep.
            sldCurrStep.Value = m_intCurrentStep;
        }

        private void enableControls(bool enable)
        {
            grpBentNo.IsEnabled = enable;
            grpBearingNo.IsEnabled = enable;
            grpType.IsEnabled = enable;
            grpDirection.IsEnabled = enable;
        }

        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Truncates the slider value, so dragging during playback changes how many points the
            // next tick draws.
            m_intCurrentStep = (int) sldCurrStep.Value;
        }

        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider linearly from 200 ms at its minimum to 1 ms at its maximum, so
            // higher values play faster. With the range 1 to 1000, the value 500 gives 200 - 499 *
            // 199/999 ≈ 100.6, which truncates to 100 ms.
            double speed_max = 1.0;
            double speed_min = 200;

            double delta = (speed_max-speed_min)/(sldSpeed.Maximum - sldSpeed.Minimum);

            double speed = (sldSpeed.Value-sldSpeed.Minimum)*delta+speed_min;

            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int) speed);
        }

        private void cboBentNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // A negative index appears while the list is being cleared and is ignored.
            if (cboBentNo.SelectedIndex < 0)
            {
                return;
            }

            m_intBentNo = cboBentNo.SelectedIndex;

            // populate bearing number
            string strBearingNo = "";

            // Clearing the list and then selecting index 0 fires the bearing handler, which
            // redraws as well. The bearing list is always rebuilt for the joint mapped from the
            // new combo position.
            cboBearingNo.Items.Clear();

            if (msbDoc.m_intMultiSpanActivateBearing[m_intBentNoMappingIndex[m_intBentNo]] > 0)
            {
                for (int i = 0; i < msbDoc.m_intMultiSpanNumberOfBearings[m_intBentNoMappingIndex[m_intBentNo]]; i++)
                {
                    strBearingNo = string.Format("Bearing {0:d}", i + 1);
                    cboBearingNo.Items.Add(strBearingNo);
                }
            }
            cboBearingNo.SelectedIndex = 0;
            m_intBearingNo = cboBearingNo.SelectedIndex;

            updatePlot();
        }

        private void cboDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // An index of -1, which occurs while the list changes, leaves the previous direction
            // in place.
            if (cboDirection.SelectedIndex >= 0)
            {
                m_intResponseDirection = cboDirection.SelectedIndex;

                updatePlot();
            }
        }

        private void cboResponseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // A negative index leaves the previous response type in place.
            if (cboResponseType.SelectedIndex >= 0)
            {
                m_intResponseType = cboResponseType.SelectedIndex;

                updatePlot();
            }
        }

        private void cboBearingNo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            // A negative index appears while the bent handler clears this list and is skipped.
            if (cboBearingNo.SelectedIndex >= 0)
            {
                m_intBearingNo = cboBearingNo.SelectedIndex;

                updatePlot();
            }
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text built by the last updatePlot in a modal dialog owned by this window.
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;

            viewData.ShowDialog();
        }

        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // Check if Report Session opens or not
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // File path
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            // Create Report Files
            bool m_blReportChecked = false;

            // Uses the arrays and titles from the last successful updatePlot, not the animation
            // data.
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, m_blReportChecked))
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // File path
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }
    }
}
