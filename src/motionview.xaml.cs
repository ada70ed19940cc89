/*
 * Shows one ground motion record in a WPF window, either as a time history or as a response
 * spectrum, for a chosen response quantity and direction, drawn with OxyPlot. The caller fills the
 * public fields (document, motion objects, folder, point count, time step, title) before the
 * window loads. Window_Loaded then computes acceleration, velocity and displacement histories,
 * plus spectral values for 1001 periods, and stores them in arrays with four rows indexed by
 * direction. The radio-button handlers change the selected type, direction or plot kind and call
 * updatePlot. updatePlot rebuilds the chart points, the axis titles, the text for the View Data
 * dialog, and the m_x/m_y buffers that the report button passes to the main window's figure
 * export.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;
using OxyPlot;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for MotionView.xaml
    /// </summary>
    public partial class MotionView : Window
    {
        /// <summary>
        /// These are assigned by the caller before the window is shown. Window_Loaded reads the
        /// scale factors from groundInputMotions and uses groundMotions to compute histories and
        /// spectra; msbDoc supplies the unit system, the plot border thicknesses and the report
        /// state.
        /// </summary>
        public GroundInputMotions groundInputMotions;
        public GroundMotions groundMotions;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        /// <summary>
        /// Sample count and sample spacing of the record. Both must be set before Window_Loaded,
        /// which sizes every history array by m_intNumPoints and builds the time axis from
        /// m_dbTimeStep.
        /// </summary>
        public int m_intNumPoints;
        public double m_dbTimeStep;
        public string m_strTitle;
        /// <summary>
        /// Three scale factors are copied element by element from groundInputMotions in
        /// Window_Loaded and passed on to CalculateSingleMotionIM.
        /// </summary>
        public double[] m_dbScaleFactors;
        public int m_intCurrMotionNum;
        public string m_strMotionFolder;
        public OxyPlotData oxyPlotData;

        /// <summary>
        /// Two-column text of the points currently plotted, one "x  y" pair per line. updatePlot
        /// rebuilds it and the View Data dialog shows it.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Current selections. m_intType 0, 1 or 2 picks acceleration, velocity or displacement;
        /// m_intDirection picks the array row, with 3 meaning SRSS; m_intPlot 0 is time history and
        /// 1 is spectrum.
        /// </summary>
        private int m_intType;
        private int m_intDirection;
        private int m_intPlot;
        /// <summary>
        /// Each array has four rows, one per direction index 0 to 3, all filled in Window_Loaded.
        /// History arrays have m_intNumPoints columns and spectrum arrays have m_intNumPeriods
        /// columns.
        /// </summary>
        private double[,] m_dbAcc;
        private double[,] m_dbVel;
        private double[,] m_dbDisp;
        private double[,] m_dbIM;
        private double[,] m_dbPeriods;
        private double[,] m_dbPSA;
        private double[,] m_dbPSV;
        private double[,] m_dbSD;
        private int m_intNumPeriods;
        /// <summary>
        /// Set only at the end of Window_Loaded. The Checked handlers return early until then,
        /// because the arrays and labels that updatePlot writes to are still null.
        /// </summary>
        private bool m_blLoaded;
        /// <summary>
        /// Number of valid entries in m_x and m_y for the current plot. The buffers are allocated
        /// at max(m_intNumPoints, m_intNumPeriods - 1) so that either plot kind fits.
        /// </summary>
        private int m_N;
        private double[] m_x;
        private double[] m_y;
        /// <summary>
        /// Passed to the figure export so it draws a log X axis; true only while a spectrum is
        /// shown.
        /// </summary>
        private bool logarithmicXAxis;

        /// <summary>
        /// Axis titles (index 0 is X, index 1 is Y) and the figure title from the last updatePlot,
        /// reused by the report export.
        /// </summary>
        private string[] m_axisLabel;
        private string m_figTitle;
        
        /// <summary>
        /// Only defaults are set here. The motion data fields are assigned by the caller after
        /// construction and are first read in Window_Loaded.
        /// </summary>
        public MotionView()
        {
            InitializeComponent();

            // Default Setup
            m_intType = 0;
            m_intDirection = 0; // Longitudinal
            m_intPlot = 0; // Time History
            m_strMotionFolder = "";
            m_intNumPoints = 0;
            m_dbTimeStep = 0.0;
            m_strTitle = "Motion";
            m_blLoaded = false;
            CreateOxyPlot();
        }

        /// <summary>
        /// Point lists for the linear-axis and log-axis charts. updatePlot replaces them with new
        /// lists on each redraw and assigns the one in use to oxyPlotData.Points.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> PointsLog { get; private set; }
        
        /// <summary>
        /// Creates the bound data model and sets it as the DataContext. It styles two charts:
        /// oxyModel, with linear axes for time histories, and oxyModelLog, with a logarithmic X
        /// axis for spectra. The six points set here stay in the model only until updatePlot
        /// replaces them.
        /// </summary>
        private void CreateOxyPlot()
        {
            // create the data model
            this.oxyPlotData = new OxyPlotData();

            // add some points..
            Points = new List<DataPoint>
            {
                new DataPoint(0,4), 
                new DataPoint(10,13), 
                new DataPoint(20,15), 
                new DataPoint(30,16), 
                new DataPoint(40,12), 
                new DataPoint(50,12)
            };

            // set it as a property
            this.oxyPlotData.Points = Points;

            // set titles on the model
            this.oxyPlotData.XTitle = "Time (sec)";
            this.oxyPlotData.YTitle = "Acceleration (g)";

            // Set the DataContext for OxyModel
            this.DataContext = this.oxyPlotData;

            // Line Plot Settings
            this.Line1.Color = Colors.Red;
            this.Line1.Width = 3;

            // X Axis LinearAxis Settings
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
            this.XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            // YLinear Aixs Settings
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
            this.YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.XAxis.MinorGridlineStyle = LineStyle.Dot;
            this.YAxis.MinorGridlineStyle = LineStyle.Dot;

            this.oxyModel.PlotAreaBackground = Brushes.White;            

            // Line Plot Settings
            this.Line1Log.Color = Colors.Red;
            this.Line1Log.Width = 3;

            // X Axis LogarithmicAxis Settings
            this.XLogAxis.Font = "Microsoft Sans Serif";
            this.XLogAxis.FontSize = 12;
            this.XLogAxis.FontWeight = FontWeights.Regular;
            this.XLogAxis.TitleFont = "Microsoft Sans Serif";
            this.XLogAxis.TitleColor = Colors.Black;
            this.XLogAxis.TitleFontSize = 14;
            this.XLogAxis.TitleFontWeight = FontWeights.Regular;
            this.XLogAxis.AxisTitleDistance = 15;
            this.XLogAxis.MajorGridlineColor = Colors.Gainsboro;
            this.XLogAxis.MajorGridlineThickness = 1;
            this.XLogAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            // YLinear Aixs Settings
            this.YAxisLog.Font = "Microsoft Sans Serif";
            this.YAxisLog.FontSize = 12;
            this.YAxisLog.FontWeight = FontWeights.Regular;
            this.YAxisLog.TitleFont = "Microsoft Sans Serif";
            this.YAxisLog.TitleColor = Colors.Black;
            this.YAxisLog.TitleFontSize = 14;
            this.YAxisLog.TitleFontWeight = FontWeights.Regular;
            this.YAxisLog.AxisTitleDistance = 15;
            this.YAxisLog.MajorGridlineColor = Colors.Gainsboro;
            this.YAxisLog.MajorGridlineThickness = 1;
            this.YAxisLog.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.oxyModelLog.PlotAreaBackground = Brushes.White;            
        }

        /// <summary>
        /// Runs once the window is shown, so the caller's fields must already be set. It copies
        /// border thicknesses from msbDoc, allocates all arrays, computes histories and spectra for
        /// all four direction rows, draws the default plot, and only then sets m_blLoaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            XLogAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxisLog.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            this.oxyModel.PlotAreaBorderThickness = new System.Windows.Thickness()
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };
            this.oxyModelLog.PlotAreaBorderThickness = new System.Windows.Thickness()
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };
            // 1001 periods are computed, but updatePlot shows the first 1000. For example, 3000
            // samples give m_N = 3000, while 500 samples give m_N = 1000.
            m_intNumPeriods = 1001;
            if(m_intNumPoints > m_intNumPeriods-1)
                m_N = m_intNumPoints;
            else
                m_N = m_intNumPeriods-1;

            this.m_x = new double[m_N];
            this.m_y = new double[m_N];
            this.m_axisLabel = new string[2];

            // Four rows let the computation fill directions 0 to 3; row 3 is the one selected by
            // the SRSS button.
            m_dbAcc = new double[4, m_intNumPoints];
            m_dbVel = new double[4, m_intNumPoints];
            m_dbDisp = new double[4, m_intNumPoints];
            m_dbIM = new double[4, 11];
            m_dbScaleFactors = new double[3];

            int i;
            for(i=0; i<3; i++)
            {
                m_dbScaleFactors[i] = groundInputMotions.m_dbScaleFactors[i];
            }
            // Fills m_dbAcc, m_dbVel, m_dbDisp and m_dbIM by ref from the record in
            // m_strMotionFolder. Everything below reads m_dbAcc, so this call must come first.
            groundMotions.CalculateSingleMotionIM(m_strMotionFolder, m_intNumPoints, m_dbTimeStep, m_dbScaleFactors, ref m_dbAcc, ref m_dbVel, ref m_dbDisp, ref m_dbIM);

            int j;
            // xi, h and alpha are passed to cdm2 with the same values for every period. stdev is
            // 980.6 unless msbDoc.m_intUnit is 1, when it becomes 386.4; it is passed to cdm2 and
            // is also the divisor for PSA, which the chart labels in (g).
            double df = 0.0, xi = 1.0, h = 0.05, alpha = -1.0, stdev = 980.6, pi;
            double[] duli = new double[6];

            pi = Math.Acos(-1.0);
            if(msbDoc.m_intUnit == 1)
                stdev = 386.4;
            m_dbPSA = new double[4, m_intNumPeriods];
            m_dbPSV = new double[4, m_intNumPeriods];
            m_dbSD = new double[4, m_intNumPeriods];
            m_dbPeriods = new double[4, m_intNumPeriods];

            double dt_delta = 0.01, dt1;
            double[,] ggacc;
            dt1 = m_dbTimeStep;

            int n = (int)((m_intNumPoints * m_dbTimeStep) / dt_delta + 0.5);

            double[,] ggacc1 = new double[4, n];

            dt1 = m_dbTimeStep;
            // The spectrum is computed from the record at its own time step and length. ggacc is a
            // row-by-row copy of m_dbAcc with n = m_intNumPoints columns.
            n = m_intNumPoints;

            ggacc = new double[4, n];
            for (j = 0; j < 4; j++)
            {
                for (i = 0; i < n; i++)
                {
                    ggacc[j, i] = m_dbAcc[j, i];
                }
            }

            double[] xx = new double[n];

            for (j = 0; j < 4; j++)
            {
                for (i = 0; i < n; i++)
                {
                    xx[i] = (double)ggacc[j, i];
                }
                // Periods run from 0.01 s to 10.01 s in 0.01 s steps, because df = (i + 1) * 0.01.
                // For example, i = 99 gives T = 1.00 s.
                for (i = 0; i < m_intNumPeriods; i++)
                {
                    df = (i+1) * dt_delta;
                    alpha = -1.0;

                    // cdm2 returns its results in duli. Only duli[0] is used below, as the
                    // displacement response for period df.
                    groundMotions.cdm2(xx, df, dt1, n, ref duli, xi, h, alpha, stdev);

                    m_dbPeriods[j, i] = df;
                    // Pseudo values are derived from duli[0] with ω = 2π/T. For T = 1.0 s and
                    // duli[0] = 10, PSV = 10 × 6.283 ≈ 62.8 and PSA = 10 × 39.48 / 980.6 ≈ 0.403.
                    m_dbPSA[j, i] = duli[0] * (2.0 * pi / df) * (2.0 * pi / df) / stdev;
                    m_dbPSV[j, i] = duli[0] * (2.0 * pi / df);
                    m_dbSD[j, i] = duli[0];
                }
            }

            this.Title = m_strTitle;
            // Draws the default view (acceleration, longitudinal, time history) before m_blLoaded
            // lets the handlers run.
            updatePlot();

            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the whole view from the current type, direction and plot selections. That
        /// covers the axis and figure titles, the chart points, the m_x/m_y buffers with m_N,
        /// m_strData and logarithmicXAxis.
        /// </summary>
        private void updatePlot()
        {
            string respType = "";
            string unit = "";
            int type = this.m_intType;
            int direction = this.m_intDirection;

            if (type == 0)
            {
                respType = "Acceleration";
                if (m_intPlot == 1)
                {
                    respType = "PSA";
                }
                unit = "(g)";
            }
            else if (type == 1)
            {
                respType = "Velocity";
                if (m_intPlot == 1)
                {
                    respType = "PSV";
                }
                unit = "(in/s)";
                if (msbDoc.m_intUnit == 0)
                {
                    unit = "(cm/s)";
                }
            }
            else if (type == 2)
            {
                respType = "Displacement";
                if (m_intPlot == 1)
                {
                    respType = "SD";
                }
                unit = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    unit = "(cm)";
                }
            }

            // Direction 3 sets no word, so for that direction the figure title begins with a space
            // followed by the response name.
            string strDirection = "";
            if (direction == 0)
            {
                strDirection = "Longitudinal";
            }
            else if (direction == 1)
            {
                strDirection = "Transverse";
            }
            else if (direction == 2)
            {
                strDirection = "Vertical";
            }

            string strY = String.Format("{0} {1}", respType, unit);
            string strX = "";
            // The X title follows the spectrum button's checked state, while the data branch below
            // follows m_intPlot; Plot_Checked keeps the two in step.
            if (rbtPseudoSpectrum.IsChecked == true)
            {
                strX = "Period (sec)";
            }
            else
            {
                strX = "Time (sec)";
            }
            oxyPlotData.XTitle = strX;
            oxyPlotData.YTitle = strY;

            m_axisLabel[0] = strX;
            m_axisLabel[1] = strY;            

            if (rbtPseudoSpectrum.IsChecked == true)
            {
                m_figTitle = strDirection + " " + respType + " Pseudo-Spectrum";
            }
            else
            {
                m_figTitle = strDirection + " " + respType + " Time History";
            }

            // Reset Axis
            this.XAxis.InternalAxis.Reset();
            this.YAxis.InternalAxis.Reset();
            this.XLogAxis.InternalAxis.Reset();
            this.YAxisLog.InternalAxis.Reset();

            // clear data points before replot
            Points = new List<DataPoint>();
            PointsLog = new List<DataPoint>();

            // Plotting
            double XMin = 0.0, XMax = 0.0, YMin = 0.0, YMax = 0.0;
            double x=0, y=0;

            if (m_intPlot == 0)
            {
                pnlOxyModel.Visibility = Visibility.Visible;
                pnlOxyModelLog.Visibility = Visibility.Hidden;
                // The second assignment wins, so the log panel ends up collapsed and takes no
                // layout space.
                pnlOxyModelLog.Visibility = Visibility.Collapsed;
                txtMotionViewPlot.Text = this.rbtTimeHitory.Content.ToString();

                this.m_strData = "";
                this.m_N = m_intNumPoints;
                this.logarithmicXAxis = false;

                for (int i=0; i<m_intNumPoints; i++)
                {
                    // Sample i is placed at (i + 1) × dt. With dt = 0.02, the first point is at
                    // 0.02 s rather than 0.
                    x = (i+1) * m_dbTimeStep;
                    if (type == 0)
                    {
                        y = m_dbAcc[direction, i];
                    }
                    else if (type == 1)
                    {
                        y = m_dbVel[direction, i];
                    }
                    else if (type == 2)
                    {
                        y = m_dbDisp[direction, i];
                    }

                    this.m_x[i] = x;
                    this.m_y[i] = y;

                    Points.Add(new DataPoint(x, y));
                    // Each plotted pair is also appended to the View Data text, in general numeric
                    // format.
                    this.m_strData += String.Format("{0:g}  {1:g}\r\n", x, y);

                    if (i == 0)
                    {
                        XMax = x;
                        XMin = x;
                        YMin = y;
                        YMax = y;
                    }
                    else
                    {
                        if (XMax < x)
                            XMax = x;
                        if (XMin > x)
                            XMin = x;

                        if (YMax < y)
                            YMax = y;
                        if (YMin > y)
                            YMin = y;
                    }
                }

                // add datapoints to data model
                this.oxyPlotData.Points = Points;

                // update chart display
                this.oxyModel.InvalidatePlot(true);
            }
            else
            {
                txtMotionViewPlot.Text = this.rbtPseudoSpectrum.Content.ToString();
                pnlOxyModelLog.Visibility = Visibility.Visible;
                pnlOxyModel.Visibility = Visibility.Hidden;
                pnlOxyModel.Visibility = Visibility.Collapsed;

                this.m_strData = "";
                // Only the first 1000 of the 1001 computed periods are shown and exported. m_N is
                // set to match, so the export ignores entries past them.
                this.m_N = m_intNumPeriods - 1;
                this.logarithmicXAxis = true;

                for (int i=0; i<m_intNumPeriods - 1; i++)
                {
                    x = m_dbPeriods[direction, i];
                    if (type == 0)
                    {
                        y = m_dbPSA[direction, i];
                    }
                    else if (type == 1)
                    {
                        y = m_dbPSV[direction, i];
                    }
                    else if (type == 2)
                    {
                        y = m_dbSD[direction, i];
                    }

                    this.m_x[i] = x;
                    this.m_y[i] = y;

                    // Values with magnitude 1e20 or more are left out of the chart and the text.
                    // They are still written to m_x/m_y, so they reach the report export.
                    if (Math.Abs(y) < 1.0e20)
                    {
                        PointsLog.Add(new DataPoint(x, y));
                        this.m_strData += String.Format("{0:g}  {1:g}\r\n", x, y);
                    }

                    if (i == 0)
                    {
                        XMax = x;
                        XMin = x;
                        YMin = y;
                        YMax = y;
                    }
                    else
                    {
                        if (XMax < x)
                            XMax = x;
                        if (XMin > x)
                            XMin = x;

                        if (YMax < y)
                            YMax = y;
                        if (YMin > y)
                            YMin = y;
                    }
                }

                // add datapoints to data model
                this.oxyPlotData.Points = PointsLog;
            }

        }

        /// <summary>
        /// Matches the button caption by substring on its upper-cased text (ACC, VEL, DISP). A
        /// caption matching none leaves m_intType unchanged but still redraws. Choosing
        /// displacement renames the spectrum button to Spectrum; any other choice restores
        /// Pseudo-Spectrum.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                rbtPseudoSpectrum.Content = "Pseudo-Spectrum";
                string strRespType = rbt.Content.ToString().ToUpper();
                if (strRespType.IndexOf("ACC") != -1)
                {
                    this.m_intType = 0;
                }
                else if (strRespType.IndexOf("VEL") != -1)
                {
                    this.m_intType = 1;
                }
                else if (strRespType.IndexOf("DISP") != -1)
                {
                    this.m_intType = 2;
                    rbtPseudoSpectrum.Content = "Spectrum";
                }
                updatePlot();
            }            
        }

        /// <summary>
        /// Maps the caption to the array row: LONG is 0, TRAN is 1, VERT is 2 and SRSS is 3.
        /// Window_Loaded filled all four rows of every data array.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            RadioButton rbt = sender as RadioButton;
            if (rbt != null)
            {
                string strDirection = rbt.Content.ToString().ToUpper();
                if (strDirection.IndexOf("LONG") != -1)
                {
                    this.m_intDirection = 0;
                }
                else if (strDirection.IndexOf("TRAN") != -1)
                {
                    this.m_intDirection = 1;
                }
                else if (strDirection.IndexOf("VERT") != -1)
                {
                    this.m_intDirection = 2;
                }
                else if (strDirection.IndexOf("SRSS") != -1)
                {
                    this.m_intDirection = 3;
                }
                updatePlot();
            }
        }

        /// <summary>
        /// HIST selects the time history and SPECT selects the spectrum. SPECT matches both the
        /// Pseudo-Spectrum and Spectrum captions that ResponseType_Checked switches between.
        /// </summary>
        private void Plot_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            RadioButton rbt = sender as RadioButton;
            if(rbt != null)
            {
                string strPlot = rbt.Content.ToString().ToUpper();
                if(strPlot.IndexOf("HIST") != -1)
                {
                    this.m_intPlot = 0;
                    txtMotionViewPlot.Text = this.rbtTimeHitory.Content.ToString();
                }
                else if(strPlot.IndexOf("SPECT") != -1)
                {
                    this.m_intPlot = 1;
                    txtMotionViewPlot.Text = this.rbtPseudoSpectrum.Content.ToString();
                }
                updatePlot();
            }            
        }

        /// <summary>
        /// Opens a modal dialog showing m_strData as built by the last updatePlot.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData ex = new ViewData
            {
                Owner = this,
                m_strData = this.m_strData
            };
            ex.ShowDialog();
        }

        /// <summary>
        /// Adds the current figure to the open report. It needs a non-empty report path and
        /// non-null Word application and document objects in msbDoc; otherwise it only shows a
        /// message and returns.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // While createGNUPLOTeps runs, the working directory is the model folder plus the file
            // name and suffix. Afterwards it is set to the model folder itself, not to whatever it
            // was before.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            // Passes the buffers and labels from the last updatePlot. m_N limits how many entries
            // of m_x/m_y are used, and logarithmicXAxis gives spectra a log period axis.
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, logarithmicXAxis))
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // set current folder back
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }
    }
}
