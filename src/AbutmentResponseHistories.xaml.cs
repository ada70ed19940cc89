/*
 * Plots one abutment's force or displacement response from the shared document data and can replay
 * it step by step. The constructor binds a fixed six-point series pair and styles the axes.
 * Window_Loaded then reads the step count from msbDoc, allocates the export arrays and draws the
 * first curve. Radio-button handlers change the response type, direction or abutment and call
 * updatePlot, which rebuilds the static series, the text dump, the export arrays and the rounded
 * ranges. Play copies the current selection into graData, and a DispatcherTimer draws a growing
 * second series one step per tick. The report button passes the export arrays to the main window's
 * figure writer.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;
using Xceed.Wpf.Toolkit.PropertyGrid;
using HelixToolkit.Wpf;
using Forms = System.Windows.Forms;
using OxyPlot;
using FontWeights = System.Windows.FontWeights;


namespace DormeRex
{
    /// <summary>
    /// Interaction logic for AbutmentResponseHistories.xaml
    /// </summary>
    public partial class AbutmentResponseHistories : Window
    {
        /// <summary>
        /// mainWindow and msbDoc are never assigned here, so the caller must set both before the
        /// window loads; Window_Loaded, updatePlot and every handler dereference msbDoc.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Drives the replay; its Tick handler is attached in Window_Loaded and its interval is
        /// changed by sldSpeed_ValueChanged.
        /// </summary>
        readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// 0 is force against displacement, 1 is force against time, 2 is displacement against
        /// time.
        /// </summary>
        int m_intResponseType;
        /// <summary>
        /// 0 longitudinal, 1 transverse, 2 vertical; combined with m_intAbutment (0 left, 1 right)
        /// into data column Direction + Abutment * 3, so the left abutment uses columns 0-2 and the
        /// right uses 3-5.
        /// </summary>
        int m_intResponseDirection;
        int m_intAbutment;
        /// <summary>
        /// Rounded bounds from niceRange, written by updatePlot.
        /// </summary>
        double m_dbMinX;
        double m_dbMaxX;
        double m_dbMinY;
        double m_dbMaxY;
        /// <summary>
        /// Number of points the next timer tick draws; starts at 1, is rewound to 1 after the last
        /// step and is overwritten whenever the step slider moves.
        /// </summary>
        int m_intCurrentStep;
        bool m_blPlaying;
        /// <summary>
        /// Set at the end of Window_Loaded; the Checked handlers return early until then, because a
        /// radio button can raise Checked during InitializeComponent, before msbDoc is read and the
        /// arrays exist.
        /// </summary>
        bool m_blLoaded;
        /// <summary>
        /// Replay snapshot filled by btnPlay_Click: output step i is stored in row i - 1, column 0
        /// holds x and column 1 holds y.
        /// </summary>
        double[,] graData;
        /// <summary>
        /// Count of plotted steps, one less than m_intNumOutStepsActual because output step 0 is
        /// skipped; m_x and m_y hold the same values for the report figure.
        /// </summary>
        int m_N;
        double[] m_x;
        double[] m_y;
        string[] m_axisLabel;
        string m_figTitle;
        /// <summary>
        /// Text dump of the current curve with one "x  y" line per step, shown by
        /// btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        public OxyPlotData oxyPlotData;

        public AbutmentResponseHistories()
        {
            // Must run first so that Line1, XAxis, YAxis and oxyModel exist before they are styled
            // below.
            this.InitializeComponent();

            m_intResponseType = 0;
            m_intResponseDirection = 0;
            m_intAbutment = 0;

            m_dbMinX = 0;
            m_dbMaxX = 0;
            m_dbMinY = 0;
            m_dbMaxY = 0;

            dispatcherTimer = new DispatcherTimer();

            m_intCurrentStep = 1;
            m_blPlaying = false;
            m_blLoaded = false;

            ////////////////////////////////
            // OxyPlot setup
            ////////////////////////////////
            oxyPlotData = new OxyPlotData();

            // Both series start with the same six points; Window_Loaded replaces the first through
            // updatePlot and clears the second.
            Points = new List<DataPoint>
            {
                new DataPoint(0.0, 4.0),
                new DataPoint(10.0, 13.0),
                new DataPoint(20.0, 15.0),
                new DataPoint(30.0, 16.0),
                new DataPoint(40.0, 12.0),
                new DataPoint(50.0, 12.0),
            };
            oxyPlotData.Points = Points;

            Points2 = new List<DataPoint>
            {
                new DataPoint(0.0, 4.0),
                new DataPoint(10.0, 13.0),
                new DataPoint(20.0, 15.0),
                new DataPoint(30.0, 16.0),
                new DataPoint(40.0, 12.0),
                new DataPoint(50.0, 12.0),
            };
            oxyPlotData.Points2 = Points2;

            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // The XAML binds to oxyPlotData, so later changes are made by assigning its properties
            // and calling InvalidatePlot.
            this.DataContext = oxyPlotData;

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
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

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
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dash;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dash;

            oxyModel.PlotAreaBackground = Brushes.White;
        }

        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Outside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Outside;
            Thickness m_temp = new Thickness();
            // Plot border widths come from the document settings, so they can only be applied once
            // msbDoc is available.
            m_temp.Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom;
            m_temp.Left = msbDoc.m_intPlotAreaBorderThickness_left;
            m_temp.Right = msbDoc.m_intPlotAreaBorderThickness_right;
            m_temp.Top = msbDoc.m_intPlotAreaBorderThickness_top;
            oxyModel.PlotAreaBorderThickness = m_temp;

            // For example, 101 output steps give m_N = 100, and steps 1 to 100 fill m_x[0] to
            // m_x[99]; this needs at least one output step.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];

            m_axisLabel = new string[2];

            // Has to follow the allocations above, because updatePlot writes into m_x, m_y and
            // m_axisLabel.
            updatePlot( m_intResponseType, m_intResponseDirection, m_intAbutment );

            sldCurrStep.Minimum = 0;
            // With one step or none, the slider keeps its default maximum.
            if ( msbDoc.m_intNumOutStepsActual > 1 )
            {
                sldCurrStep.Maximum = msbDoc.m_intNumOutStepsActual - 1;
            }

            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 1000;
            sldSpeed.Value = 500;
            // This runs after sldSpeed.Value is set, so the interval at load is 500 ms even though
            // sldSpeed_ValueChanged would map the same slider value to about 100 ms.
            int m_intTimerInterval = (int)sldSpeed.Value;

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, m_intTimerInterval);

            // With FEA type 3 and multi-support the title shows the set number; with type 2, or
            // type 3 with advanced seismic analysis, it shows the motion name. Both are looked up
            // by the currently displayed motion index.
            if ( msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport )
            {
                this.Title = "Abutment Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if ( msbDoc.m_intFEAType == 2 || ( msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis ) )
            {
                string m_strMotionName = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Abutment Response Time Histories - Motion: " + m_strMotionName;
            }
            else
            {
                this.Title = "Abutment Response Time Histories";
            }

            // Set last so that radio-button changes are handled only after the arrays and the
            // first plot exist.
            m_blLoaded = true;
        }

        private void updatePlot( int Type, int Direction, int Abutment )
        {
            // When m_intUnit is 0 the labels use kN and m; any other value uses kip and in.
            string m_strType = "";
            string m_strUnit = "";
            string m_strType2 = "";
            string m_strUnit2 = "";
            if ( Type == 0 )
            {
                m_strType = "Force";
                m_strUnit = "(kip)";
                if ( msbDoc.m_intUnit == 0 ) m_strUnit = "(kN)";
                m_strType2 = "Displacement";
                m_strUnit2 = "(in)";
                if ( msbDoc.m_intUnit == 0 ) m_strUnit2 = "(m)";
            }
            else if ( Type == 1 )
            {
                m_strType = "Force";
                m_strUnit = "(kip)";
                if ( msbDoc.m_intUnit == 0 ) m_strUnit = "(kN)";
                m_strType2 = "Time";
                m_strUnit2 = "(sec)";
            }
            else if ( Type == 2 )
            {
                m_strType = "Displacement";
                m_strUnit = "(in)";
                if ( msbDoc.m_intUnit == 0 ) m_strUnit = "(m)";
                m_strType2 = "Time";
                m_strUnit2 = "(sec)";
            }

            string m_strDir = "";
            if ( Direction == 0 ) m_strDir = "Longitudinal";
            else if ( Direction == 1 ) m_strDir = "Transverse";
            else if ( Direction == 2 ) m_strDir = "Vertical";

            string m_strXTitle = string.Format("{0} {1}", m_strType2, m_strUnit2);
            if ( Type >= 1 )
            {
                // With FEA type 0, or type 3 with pseudo-static time-history input, the x title
                // reads "Step", although the x values still come from m_dbTimeHist.
                if ( msbDoc.m_intFEAType == 0 || ( msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis ) )
                {
                    m_strXTitle = "Step";
                }
            }

            string m_strYTitle = string.Format("{0} {1}", m_strType, m_strUnit);

            oxyPlotData.XTitle = m_strXTitle;
            oxyPlotData.YTitle = m_strYTitle;
            m_axisLabel[0] = m_strXTitle;
            m_axisLabel[1] = m_strYTitle;

            if ( Type == 0 )
            {
                // For example, Type 0 and Direction 1 give "Abutment Transverse Force-Displacement
                // Response".
                m_figTitle = "Abutment " + m_strDir + " " + m_strType + "-" + m_strType2 + " Response";
            }
            else
            {
                m_figTitle = "Abutment " + m_strDir + " " + m_strType + " Response Time History";
            }

            int i;
            double x_Max = 0;
            double x_Min = 0;
            double y_Max = 0;
            double y_Min = 0;
            double m_dbX = 0;
            double m_dbY = 0;
            // Resetting both axes drops any zoom or pan left over from the previous selection.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            Points = new List<DataPoint>();
            // Clearing Points2 removes a replay trace that belongs to the previous selection.
            Points2 = new List<DataPoint>();
            m_strData = "";
            // Step 0 is skipped. For the right abutment in the vertical direction the column is 2
            // + 1 * 3 = 5.
            for ( i = 1; i < msbDoc.m_intNumOutStepsActual; ++i )
            {
                if ( Type == 0 )
                {
                    m_dbX = msbDoc.m_dbAbutmentDisp[i, Direction + Abutment * 3];
                    m_dbY = msbDoc.m_dbAbutmentForce[i, Direction + Abutment * 3];
                }
                else if ( Type == 1 )
                {
                    m_dbX = msbDoc.m_dbTimeHist[i];
                    m_dbY = msbDoc.m_dbAbutmentForce[i, Direction + Abutment * 3];
                }
                else if ( Type == 2 )
                {
                    m_dbX = msbDoc.m_dbTimeHist[i];
                    m_dbY = msbDoc.m_dbAbutmentDisp[i, Direction + Abutment * 3];
                }
                m_x[i - 1] = m_dbX;
                m_y[i - 1] = m_dbY;

                Points.Add(new DataPoint(m_dbX, m_dbY));
                m_strData += string.Format("{0:g}  {1:g}\r\n", m_dbX, m_dbY);

                // The range is seeded from the first plotted point, so negative-only or
                // positive-only data is not widened to include zero.
                if ( i == 1 )
                {
                    x_Max = m_dbX;
                    x_Min = m_dbX;
                    y_Max = m_dbY;
                    y_Min = m_dbY;
                }
                else
                {
                    if ( x_Max < m_dbX ) x_Max = m_dbX;
                    if ( x_Min > m_dbX ) x_Min = m_dbX;
                    if ( y_Max < m_dbY ) y_Max = m_dbY;
                    if ( y_Min > m_dbY ) y_Min = m_dbY;
                }
            }
            oxyPlotData.Points = Points;
            oxyPlotData.Points2 = Points2;

            oxyModel.InvalidatePlot(true);

            double[] m_da = new double[2];
            // niceRange writes the rounded bounds into m_da[0] and m_da[1]; the same array is
            // reused for y. The results are only stored in the fields below and are not applied to
            // the axes here.
            msbDoc.niceRange(x_Min, x_Max, 5, m_da);
            x_Min = m_da[0];
            x_Max = m_da[1];

            msbDoc.niceRange(y_Min, y_Max, 5, m_da);
            y_Min = m_da[0];
            y_Max = m_da[1];

            m_dbMinX = x_Min;
            m_dbMaxX = x_Max;
            m_dbMinY = y_Min;
            m_dbMaxY = y_Max;
        }

        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            // Ignores Checked events raised before the window has loaded.
            if ( !m_blLoaded ) return;

            RadioButton m_sender = sender as RadioButton;
            if ( m_sender != null )
            {
                string m_stype = m_sender.Content.ToString().ToUpper();
                // "FORCE-DISP" must be tested before "FORCE" and "DISP", because a label
                // containing it contains both. A label matching none keeps the previous type but
                // still redraws.
                if ( m_stype.IndexOf("FORCE-DISP") != -1 )
                {
                    m_intResponseType = 0;
                }
                else if ( m_stype.IndexOf("FORCE") != -1 )
                {
                    m_intResponseType = 1;
                }
                else if ( m_stype.IndexOf("DISP") != -1 )
                {
                    m_intResponseType = 2;
                }

                updatePlot(m_intResponseType, m_intResponseDirection, m_intAbutment);
            }
        }

        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if ( !m_blLoaded ) return;

            RadioButton m_sender = sender as RadioButton;
            if ( m_sender != null )
            {
                string m_sdir = m_sender.Content.ToString().ToUpper();
                // Matches substrings of the upper-cased button label, so a label such as
                // "Transverse" selects 1.
                if ( m_sdir.IndexOf("LONG") != -1 )
                {
                    m_intResponseDirection = 0;
                }
                else if ( m_sdir.IndexOf("TRAN") != -1 )
                {
                    m_intResponseDirection = 1;
                }
                else if ( m_sdir.IndexOf("VERT") != -1 )
                {
                    m_intResponseDirection = 2;
                }

                updatePlot(m_intResponseType, m_intResponseDirection, m_intAbutment);
            }
        }

        private void Abutment_Checked(object sender, RoutedEventArgs e)
        {
            if ( !m_blLoaded ) return;

            RadioButton m_sender = sender as RadioButton;
            if ( m_sender != null )
            {
                string m_sabut = m_sender.Content.ToString().ToUpper();
                // A label containing neither "LEFT" nor "RIGHT" keeps the current abutment.
                if ( m_sabut.IndexOf("LEFT") != -1 )
                {
                    m_intAbutment = 0;
                }
                else if ( m_sabut.IndexOf("RIGHT") != -1 )
                {
                    m_intAbutment = 1;
                }

                updatePlot(m_intResponseType, m_intResponseDirection, m_intAbutment);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Clearing the document flag lets the main window open this view again.
            mainWindow.Activate();
            msbDoc.m_blOutputAbutmentResponseHistoryOpened = false;
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            // The same button toggles between starting and stopping the replay.
            if ( m_blPlaying )
            {
                m_blPlaying = false;
                enableControls(true);
                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
            }
            else
            {
                m_blPlaying = true;
                btnPlay.Content = "Stop";
                // The selectors are disabled during the replay because graData is a snapshot of
                // the current selection and would not follow a change.
                enableControls(false);

                int selType = m_intResponseType;
                int selDir = m_intResponseDirection;
                int selAbut = m_intAbutment;
                int i;
                double m_dbX = 0;
                double m_dbY = 0;
                graData = new double[msbDoc.m_intNumOutStepsActual, 2];
                for ( i = 1; i < msbDoc.m_intNumOutStepsActual; ++i )
                {
                    if ( selType == 0 )
                    {
                        m_dbX = msbDoc.m_dbAbutmentDisp[i, selDir + selAbut * 3];
                        m_dbY = msbDoc.m_dbAbutmentForce[i, selDir + selAbut * 3];
                    }
                    else if ( selType == 1 )
                    {
                        m_dbX = msbDoc.m_dbTimeHist[i];
                        m_dbY = msbDoc.m_dbAbutmentForce[i, selDir + selAbut * 3];
                    }
                    else if ( selType == 2 )
                    {
                        m_dbX = msbDoc.m_dbTimeHist[i];
                        m_dbY = msbDoc.m_dbAbutmentDisp[i, selDir + selAbut * 3];
                    }
                    graData[i - 1, 0] = m_dbX;
                    graData[i - 1, 1] = m_dbY;
                }

                // The replay continues from m_intCurrentStep, so after a stop or a slider move it
                // resumes where it was rather than from the start.
                dispatcherTimer.Start();
            }
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            
            // Past the last plotted step the replay rewinds and stops, but this tick still draws
            // one point. With 101 output steps, ticks at steps 1 to 100 draw 1 to 100 points, and
            // the tick at step 101 resets to 1, draws one point and leaves the step at 2.
            if ( m_intCurrentStep > msbDoc.m_intNumOutStepsActual - 1 )
            {
                m_intCurrentStep = 1;

                dispatcherTimer.Stop();

                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);
            }

            // The series is rebuilt from scratch each tick from the first m_intCurrentStep rows of
            // graData.
            Points2 = new List<DataPoint>();
            int i;
            for ( i = 0; i < m_intCurrentStep; ++i )
            {
                Points2.Add(new DataPoint(graData[i, 0], graData[i, 1]));
            }
            oxyPlotData.Points2 = Points2;

            oxyModel.InvalidatePlot(true);
            m_intCurrentStep = m_intCurrentStep + 1;
            // Moves the slider along with the replay; its ValueChanged handler copies the slider
            // value back into m_intCurrentStep.
            sldCurrStep.Value = m_intCurrentStep;
        }

        private void enableControls(bool enable)
        {
            grpType.IsEnabled = enable;
            grpDirection.IsEnabled = enable;
            grpAbutment.IsEnabled = enable;
        }

        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Dragging the slider sets how many points the next tick draws; a value of 0 leaves
            // the trace empty on that tick.
            m_intCurrentStep = (int)sldCurrStep.Value;
        }

        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Maps the slider range linearly onto 200 ms down to 1 ms, so a higher value plays
            // faster. With slider 1 to 1000: 1 gives 200 ms, 1000 gives 1 ms, and 500 gives (500 -
            // 1) * (-199 / 999) + 200 ≈ 100.6, truncated to 100 ms.
            double m_dbMax = 1;
            double m_dbMin = 200;
            double new_a = m_dbMax - m_dbMin;
            double new_b = new_a / (sldSpeed.Maximum - sldSpeed.Minimum);
            double inter = (sldSpeed.Value - sldSpeed.Minimum) * new_b + m_dbMin;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)inter);
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text dump of the plotted curve in a modal dialog owned by this window.
            ViewData vd = new ViewData();
            vd.Owner = this;
            vd.m_strData = m_strData;
            vd.ShowDialog();
        }

        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // A report needs a report file path and both Word objects on the document; without
            // them the method stops after the message.
            if ( msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null )
            {
                System.Windows.MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // The figure is written while the current directory is the model's output folder,
            // named from the file name and its suffix.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            bool blSemiLog = false;
            // Uses m_x, m_y, m_N, the labels and the title left by the last updatePlot, so the
            // figure matches the curve shown, not the replay trace.
            bool blCreated = mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, blSemiLog);
            if ( !blCreated )
            {
                System.Windows.MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                System.Windows.MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            // Returns the current directory to the model folder whether or not the figure was
            // created.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }
    }
}
