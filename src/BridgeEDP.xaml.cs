/*
 * Shows, in a WPF window, a log-log scatter of one bridge response quantity against one
 * ground-motion intensity measure. It plots each selected motion whose run is not marked -1, with
 * one marker-only series per bin name. Window_Loaded reads the shared document msbDoc, fills the
 * column and intensity-measure lists and builds every series once. After that, each radio button
 * or combo change sets m_intResponseType, m_intIM or m_intColumnNo and calls updatePlot, which
 * refills the series through PlotMotion. When more than two motions are counted, updatePlot also
 * draws a fitted mean line, ±1 sigma lines and four damage-state lines placed from PBEE data
 * through PGnum. The report button copies every series into a padded array and passes it to the
 * main window to build a gnuplot figure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using OxyPlot;
using OxyPlot.Axes;
using LinearAxis = OxyPlot.Axes.LinearAxis;
using LogarithmicAxis = OxyPlot.Axes.LogarithmicAxis;
using OxyPlot.Series;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeEDP.xaml
    /// </summary>
    public partial class BridgeEDP : Window
    {
        #region Class Members
        /// <summary>
        /// Passed as the log-x flag for the report figure; it is set to false just before that
        /// call.
        /// </summary>
        private bool m_LogXAxis;
        /// <summary>
        /// Points per line in m_x. updatePlot sets it to 1, and the report handler resets it to the
        /// length of the longest series.
        /// </summary>
        private int m_N;
        /// <summary>
        /// Two axis titles for the report figure: [0] is the response on the bottom axis and [1]
        /// the intensity measure on the left axis. updatePlot refreshes both.
        /// </summary>
        private string[] m_axisLabel;
        /// <summary>
        /// False until Window_Loaded finishes. The combo handlers return early while it is false,
        /// so setting SelectedIndex during loading does not call updatePlot before the series
        /// exist.
        /// </summary>
        private bool m_blLoaded;
        private string m_figTitle;
        /// <summary>
        /// The cboColumnNo index, used directly as the column index into per-column results in
        /// PlotMotion, so 0 is the "All Columns" entry. It starts at the field default of 0.
        /// </summary>
        private int m_intColumnNo;
        /// <summary>
        /// Index of the intensity measure in cboIM, from 0 (PGA) to 10 (PSV). It selects both the
        /// left-axis title and the array PlotMotion reads.
        /// </summary>
        private int m_intIM;
        /// <summary>
        /// Response code 0–10 set by the radio handlers: 0 and 1 are drift ratios, 2–9 are left- or
        /// right-abutment displacements and 10 is pile-cap displacement. It drives the axis titles,
        /// PlotMotion's data source and PGnum's row.
        /// </summary>
        private int m_intResponseType;
        /// <summary>
        /// Legend title per series, in binLines order. The report handler rewrites it from the
        /// current series titles.
        /// </summary>
        private string[] m_lineTitle;
        /// <summary>
        /// Number of series: one per bin, plus seven (three fit lines and four damage-state lines)
        /// when more than two motions are counted.
        /// </summary>
        private int m_numLines;
        /// <summary>
        /// Report data laid out as [line, point, coordinate], where coordinate 0 is x and 1 is y.
        /// </summary>
        private double[,,] m_x;

        /// <summary>
        /// Text of the plotted pairs, one "response  IM" line per motion. updatePlot rebuilds it
        /// and the View Data dialog shows it.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// The single plot model, shared with oxyPlotBinData, which is the window's DataContext.
        /// </summary>
        public PlotModel MyPlotModel;
        private int numActual;

        /// <summary>
        /// All series in a fixed order: the bin scatter series first, then Mean, -1 Sigma and +1
        /// Sigma, then DS1–DS4. updatePlot relies on this order when it steps ik.
        /// </summary>
        public LineSeries[] binLines;
        /// <summary>
        /// Both axes are logarithmic: [0] is the bottom (response) axis and [1] the left
        /// (intensity-measure) axis.
        /// </summary>
        public LogarithmicAxis[] linearAxis;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        public OxyPlotBinData oxyPlotBinData;

        /// <summary>
        /// One entry per plotted motion, in motion order: PG_X holds the intensity measure and PG_Y
        /// the response. Both are indexed by the motion counter PlotMotion receives and feed the
        /// fits in updatePlot.
        /// </summary>
        private double[] PG_X;
        private double[] PG_X2;
        private double[] PG_Xout;
        private double[] PG_Xout2;
        private double[] PG_Y;
        private double[] PG_Y2;
        /// <summary>
        /// Read after msbDoc.LinFitData and plotted as the Mean line against PG_X.
        /// </summary>
        private double[] PG_Yout;
        private double[] PG_Yout2;
        private double[] PG_Yorg;
        /// <summary>
        /// Three results from LinFitData. Only Fits[2] is used here, passed to MeanPlusMinus1Sigma.
        /// </summary>
        private double[] Fits;
        /// <summary>
        /// The -1 and +1 sigma responses read after MeanPlusMinus1Sigma, each plotted against PG_X.
        /// </summary>
        private double[] PG_Yminus;
        private double[] PG_Yplus;
        /// <summary>
        /// Damage-state data read in Window_Loaded. The m_dbDS_Lambda row chosen by PGnum gives the
        /// horizontal position of each damage-state line.
        /// </summary>
        PBEE pbee;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the plot model and both logarithmic axes before any data exist. Series are added
        /// later in Window_Loaded because they depend on msbDoc.
        /// </summary>
        public BridgeEDP()
        {
            InitializeComponent();

            m_intResponseType = 0;
            m_intIM = 0;
            m_blLoaded = false;

            oxyPlotBinData = new OxyPlotBinData();

            MyPlotModel = new PlotModel();
            MyPlotModel.PlotAreaBackground = OxyColors.White;
            MyPlotModel.LegendBackground = OxyColor.FromArgb(255, 255, 255, 255);
            MyPlotModel.LegendBorder = OxyColors.Black;
            MyPlotModel.LegendPlacement = LegendPlacement.Outside;

            // The axes are added to the model bottom first, then left. The styling loop below
            // applies to both.
            linearAxis = new LogarithmicAxis[2];
            linearAxis[0] = new LogarithmicAxis();
            linearAxis[0].Position = OxyPlot.Axes.AxisPosition.Bottom;
            MyPlotModel.Axes.Add(linearAxis[0]);
            linearAxis[1] = new LogarithmicAxis();
            linearAxis[1].Position = OxyPlot.Axes.AxisPosition.Left;
            MyPlotModel.Axes.Add(linearAxis[1]);

            // oxyPlotBinData holds this same PlotModel instance, so series added through either
            // reference are the same objects.
            oxyPlotBinData.MyPlotModel = MyPlotModel;
            this.DataContext = oxyPlotBinData;

            for (int i = 0; i < 2; i++)
            {
                linearAxis[i].Font = "Microsoft Sans Serif";
                linearAxis[i].FontSize = 12;
                linearAxis[i].FontWeight = 1;

                linearAxis[i].TitleFont = "Microsoft Sans Serif";
                linearAxis[i].TitleColor = OxyColors.Black;
                linearAxis[i].TitleFontSize = 14;
                linearAxis[i].TitleFontWeight = 0;
                linearAxis[i].AxisTitleDistance = 15;

                linearAxis[i].MajorGridlineColor = OxyColors.Gainsboro;
                linearAxis[i].MajorGridlineThickness = 1;
                linearAxis[i].MajorGridlineStyle = LineStyle.Solid;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Requires msbDoc to be set before the window is shown, and mainWindow for closing and
        /// reports. It allocates working arrays sized by msbDoc.m_intNumActual, builds the combo
        /// lists and every series once, then draws the first plot and sets m_blLoaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            numActual = msbDoc.m_intNumActual;

            // These arrays are allocated only here, so their length stays numActual for the life
            // of the window and updatePlot overwrites them in place.
            Fits = new double[3];
            PG_X = new double[numActual];
            PG_Y = new double[numActual];
            PG_Xout = new double[numActual];
            PG_Yout = new double[numActual];
            PG_Yorg = new double[numActual];
            PG_Yminus = new double[numActual];
            PG_Yplus = new double[numActual];
            PG_X2 = new double[numActual];
            PG_Y2 = new double[numActual];
            PG_Xout2 = new double[numActual];
            PG_Yout2 = new double[numActual];
            stdfit = new double[numActual];

            // PBEE gets its memory and damage states before the first updatePlot, which reads
            // pbee.m_dbDS_Lambda for the damage-state lines.
            pbee = new PBEE();
            pbee.msbDoc = msbDoc;
            pbee.testPBEE = false;
            pbee.AllocateMemory();
            pbee.ReadPBEEDamageStatesFromFile();


            linearAxis[0].TickStyle = TickStyle.Inside;
            linearAxis[1].TickStyle = TickStyle.Inside;


            MyPlotModel.PlotAreaBorderThickness = new OxyThickness(msbDoc.m_intPlotAreaBorderThickness_bottom, msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_top);

            // Two-line captions set in code for the two relative deck-end/abutment options.
            rbtMaxLongRelativeDeckEndLeftAbutDisp.Content = "Max. Longitudinal Relative " + Environment.NewLine + "Deck-end/Abut Disp. (Left)";
            rbtMaxLongRelativeDeckEndRightAbutDisp.Content = "Max. Longitudinal Relative " + Environment.NewLine + "Deck-end/Abut Disp. (Right)";

            int num = 0;

            string strname = "";
            String[] strOutput = 
            {"PGA", "PGV", "PGD", "D(5-95)", "CAV", "Arias Intensity", "SA (Period = 1 sec)", "SV (Period = 1 sec)", "SD (Period = 1 sec)",
             "PSA (Period = 1 sec)", "PSV (Period = 1 sec)"};

            int numBins = 0;
            List<string> strBinNames = new List<string>();

            // A bin is counted each time the bin name of a selected, completed motion differs from
            // the last one counted. Motions of one bin must therefore be contiguous: names A, A,
            // B, A give three bins, with A listed twice.
            for (int i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0 && msbDoc.m_intMultiMotion_runDone[i] != -1 && strname != msbDoc.m_strArrMultiMotion_binNames[i])
                {
                    numBins++;

                    strname = msbDoc.m_strArrMultiMotion_binNames[i];
                    strBinNames.Add(strname);
                }
            }

            // Fit and damage-state lines are created only when more than two motions are counted;
            // three fit lines plus four damage-state lines make the seven.
            if (numActual > 2)
            {
                num = 7;
            }


            m_numLines = numBins + num;

            binLines = new LineSeries[numBins + num];

            m_lineTitle = new string[m_numLines];
            m_axisLabel = new string[2];


            // Entry 0 is "All Columns". The remaining entries list the columns of bents 2 to
            // m_intNumberOfSpans in order. For example, 3 spans with 2 columns each give Column 1
            // of Bent 2, Column 2 of Bent 2, Column 1 of Bent 3 and Column 2 of Bent 3, at indices
            // 1–4.
            cboColumnNo.Items.Clear();
            cboColumnNo.Items.Add("All Columns");

            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                 for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    string str = string.Format("Column {0:d} of Bent {1:d}", (j + 1), (i + 2));
                    cboColumnNo.Items.Add(str);
                }
            }

            // Set while m_blLoaded is false, so the selection handler returns without plotting.
            cboColumnNo.SelectedIndex = 0;

            cboIM.Items.Clear();
            for (int i = 0; i < 11; i++)
            {
                cboIM.Items.Add(strOutput[i]);
            }


            // Starts on index 1 (PGV). m_intIM is copied here directly because the handler ignores
            // selections made during loading.
            cboIM.SelectedIndex = 1;
            m_intIM = cboIM.SelectedIndex;

            int ik = 0;

            // One marker-only series per bin (StrokeThickness 0). Marker color and shape are
            // reassigned on every updatePlot.
            for (int i = 0; i < numBins; i++)
            {
                strname = strBinNames[i];

                binLines[ik] = new LineSeries();

                binLines[ik].Title = strname;

                binLines[ik].MarkerFill = OxyColors.Red;

                binLines[ik].MarkerStroke = OxyColors.Red;
                binLines[ik].MarkerType = MarkerType.Circle;
                binLines[ik].MarkerSize = 5;
                binLines[ik].StrokeThickness = 0;

                oxyPlotBinData.MyPlotModel.Series.Add(binLines[ik]);
                m_lineTitle[ik] = strname;
                ik++;

            }

            String[] fittedTitle = { "Mean", "-1 Sigma", "+1 Sigma" };
            int[] linewidth = { 2, 1, 1 };

            // After the bins come Mean (width 2, solid), -1 Sigma (solid) and +1 Sigma (dashed),
            // then four red dashed damage-state lines whose titles are set in updatePlot.
            if (numActual > 2)
            {
                //linear trend line 
                for (int i = 0; i < 3; i++)
                {
                    binLines[ik] = new LineSeries();

                    binLines[ik].Title = fittedTitle[i];

                    binLines[ik].MarkerFill = OxyColors.Black;

                    binLines[ik].MarkerStroke = OxyColors.Black;
                    binLines[ik].MarkerType = MarkerType.Circle;
                    binLines[ik].MarkerSize = 0;
                    binLines[ik].StrokeThickness = linewidth[i];
                    binLines[ik].Color = OxyColors.Black;

                    if (i == 2)
                    {
                        binLines[ik].LineStyle = LineStyle.Dash;
                    }
                    else
                    {
                        binLines[ik].LineStyle = LineStyle.Solid;
                    }


                    oxyPlotBinData.MyPlotModel.Series.Add(binLines[ik]);
                    m_lineTitle[ik] = fittedTitle[i];

                    ik++;
                }

                // add the four damage state labels lines
                for (int i = 0; i < 4; i++)
                {
                    binLines[ik] = new LineSeries();

                    binLines[ik].MarkerFill = OxyColors.Black;

                    binLines[ik].MarkerStroke = OxyColors.Black;
                    binLines[ik].MarkerType = MarkerType.Circle;
                    binLines[ik].MarkerSize = 0;
                    binLines[ik].StrokeThickness = 1;
                    binLines[ik].Color = OxyColors.Red;

                     binLines[ik].LineStyle = LineStyle.Dash;


                    oxyPlotBinData.MyPlotModel.Series.Add(binLines[ik]);
                    ik++;
                }
            }





            // The first plot is drawn before m_blLoaded is set, so it uses the initial response
            // type 0 and PGV.
            updatePlot();
            m_blLoaded = true;

        }

 
        /// <summary>
        /// Rebuilds every series from msbDoc for the current response type, intensity measure and
        /// column. It sets both axis titles and refills the bin series through PlotMotion. With
        /// more than two motions it also fills the fit and damage-state lines, then redraws.
        /// </summary>
        private void updatePlot()
        {
            string strOutput;
            string strUnit;

            int intResponseType = m_intResponseType;

            // Only drift ratios (0, 1) and pile-cap displacement (10) are read per column, so the
            // column choice is enabled just for those types.
            if (m_intResponseType == 0 || m_intResponseType == 1 || m_intResponseType == 10)
            {
                grpColumnNo.IsEnabled = true;
            }
            else
            {
                grpColumnNo.IsEnabled = false;
            }
            

            // Types 0 and 1 are drift ratios with no unit. Other types are displacements, in
            // metres when m_intUnit is 0 and in inches otherwise.
            if (intResponseType <= 1)
            {
                strOutput = "Drift ratio %";
                strUnit = "";
            }
            else
            {
                strOutput = "Displacement";
                strUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    strUnit = "(m)";
            }

            string strAxis = string.Format("{0} {1}", strOutput, strUnit);
            linearAxis[0].Title = strAxis;
            m_axisLabel[0] = strAxis;
            m_axisLabel[1] = "PGA (g)";
            m_figTitle = Title;
            // Intensity-measure title with its unit. m_intUnit 1 switches length-based units from
            // cm to in, while g and sec stay the same.
            if (m_intIM == 0)
            {
                strOutput = "PGA";
                strUnit = "(g)";
            }
            else if (m_intIM == 1)
            {
                strOutput = "PGV";
                strUnit = "(cm/s)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in/s)";
            }
            else if (m_intIM == 2)
            {
                strOutput = "PGD";
                strUnit = "(cm)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in)";
            }
            else if (m_intIM == 3)
            {
                strOutput = "D(5-95)";
                strUnit = "(sec)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(sec)";
            }
            else if (m_intIM == 4)
            {
                strOutput = "CAV";
                strUnit = "(cm/s)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in/s)";
            }
            else if (m_intIM == 5)
            {
                strOutput = "Arias Intensity";
                strUnit = "(cm/s)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in/s)";
            }
            else if (m_intIM == 6)
            {
                strOutput = "SA";
                strUnit = "(g)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(g)";
            }
            else if (m_intIM == 7)
            {
                strOutput = "SV";
                strUnit = "(cm/s)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in/s)";
            }
            else if (m_intIM == 8)
            {
                strOutput = "SD";
                strUnit = "(cm)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in)";
            }
            else if (m_intIM == 9)
            {
                strOutput = "PSA";
                strUnit = "(g)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(g)";
            }
            else if (m_intIM == 10)
            {
                strOutput = "PSV";
                strUnit = "(cm/s)";
                if (msbDoc.m_intUnit == 1)
                    strUnit = "(in/s)";
            }
            strAxis = string.Format("{0} {1}", strOutput, strUnit);
            linearAxis[1].Title = strAxis;
            m_axisLabel[1] = strAxis;

            int ik = 0;

            // m_strData and the bin series are rebuilt from scratch on every call. m_x is only a
            // one-point placeholder until the report handler rebuilds it.
            m_strData = "";
            m_N = 1;

            m_x = new double[m_numLines, m_N, 2];

            binLines[ik].Points.Clear();
            string strBinName = "";
            // iFig counts plotted motions and is the slot written in PG_X and PG_Y; ik is the
            // current bin series.
            int iFig = -1;

            for (int i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0 && msbDoc.m_intMultiMotion_runDone[i] != -1)
                {
                    iFig++;
                    strBinName = msbDoc.m_strArrMultiMotion_binNames[i];

                    // Steps ik forward to the series whose title matches this motion's bin,
                    // clearing each series it reaches. ik never moves back, so motions must arrive
                    // grouped in the bin order built in Window_Loaded. The bound keeps ik inside
                    // the array.
                    while (binLines[ik].Title != strBinName && ik < binLines.Length - 1)
                    {
                        ik++;
                        binLines[ik].Points.Clear();
                    }

                    // mix equals ik, so each of the first eleven bin series gets its own color and
                    // later ones are red. mod = ik % 7 cycles through seven marker shapes; for
                    // example, ik = 8 gives gray crosses.
                    int mix = ik / 1;
                    int mod = ik % 7;

                    if (mix == 0)
                    {
                        binLines[ik].MarkerFill = OxyColors.Red;
                        binLines[ik].MarkerStroke = OxyColors.Red;
                    }
                    else if (mix == 1)
                    {
                        binLines[ik].MarkerFill = OxyColors.Blue;
                        binLines[ik].MarkerStroke = OxyColors.Blue;
                    }
                    else if (mix == 2)
                    {
                        binLines[ik].MarkerFill = OxyColors.Green;
                        binLines[ik].MarkerStroke = OxyColors.Green;
                    }
                    else if (mix == 3)
                    {
                        binLines[ik].MarkerFill = OxyColors.Orange;
                        binLines[ik].MarkerStroke = OxyColors.Orange;
                    }
                    else if (mix == 4)
                    {
                        binLines[ik].MarkerFill = OxyColors.Brown;
                        binLines[ik].MarkerStroke = OxyColors.Brown;
                    }
                    else if (mix == 5)
                    {
                        binLines[ik].MarkerFill = OxyColors.Pink;
                        binLines[ik].MarkerStroke = OxyColors.Pink;
                    }
                    else if (mix == 6)
                    {
                        binLines[ik].MarkerFill = OxyColors.Yellow;
                        binLines[ik].MarkerStroke = OxyColors.Yellow;
                    }
                    else if (mix == 7)
                    {
                        binLines[ik].MarkerFill = OxyColors.Olive;
                        binLines[ik].MarkerStroke = OxyColors.Olive;
                    }
                    else if (mix == 8)
                    {
                        binLines[ik].MarkerFill = OxyColors.Gray;
                        binLines[ik].MarkerStroke = OxyColors.Gray;
                    }
                    else if (mix == 9)
                    {
                        binLines[ik].MarkerFill = OxyColors.Cyan;
                        binLines[ik].MarkerStroke = OxyColors.Cyan;
                    }
                    else if (mix == 10)
                    {
                        binLines[ik].MarkerFill = OxyColors.Violet;
                        binLines[ik].MarkerStroke = OxyColors.Violet;
                    }
                    else
                    {
                        binLines[ik].MarkerFill = OxyColors.Red;
                        binLines[ik].MarkerStroke = OxyColors.Red;
                    }

                    if (mod == 0)
                    {
                        binLines[ik].MarkerType = MarkerType.Circle;
                    }
                    else if (mod == 1)
                    {
                        binLines[ik].MarkerType = MarkerType.Cross;
                    }
                    else if (mod == 2)
                    {
                        binLines[ik].MarkerType = MarkerType.Diamond;
                    }
                    else if (mod == 3)
                    {
                        binLines[ik].MarkerType = MarkerType.Star;
                    }
                    else if (mod == 4)
                    {
                        binLines[ik].MarkerType = MarkerType.Square;
                    }
                    else if (mod == 5)
                    {
                        binLines[ik].MarkerType = MarkerType.Plus;
                    }
                    else if (mod == 6)
                    {
                        binLines[ik].MarkerType = MarkerType.Triangle;
                    }
                    else
                    {
                        binLines[ik].MarkerType = MarkerType.Circle;
                    }


                    // PlotMotion's second parameter (iPG) receives the motion counter iFig, and
                    // its third (iFig) receives the series index ik.
                    PlotMotion(i, iFig, ik);

                }
            }

            String[] dLabelName = { "DS1", "DS2", "DS3", "DS4" };

            // The fit lines use all numActual entries of PG_X and PG_Y, so the number of plotted
            // motions should equal numActual. Entries not written in this call keep their earlier
            // values.
            if (numActual > 2)
            {
                // After the loop ik is the last bin series reached. One step on is the Mean series
                // when the last motion belongs to the last bin.
                ik++;


                // The Mean line plots the fitted response against each motion's intensity measure,
                // with the response on the horizontal axis like the markers.
                msbDoc.LinFitData(PG_X, PG_Y, numActual, PG_Xout, PG_Yout, Fits);
                binLines[ik].Points.Clear();

                for (int i = 0; i < numActual; i++)
                {   // Because, beta fitted for PG_Y by m_PG_X
                    binLines[ik].Points.Add(new DataPoint(PG_Yout[i], PG_X[i]));
                }

                ik++;

                // Fits[2] is passed with the data to obtain the -1 and +1 sigma responses, which
                // are plotted the same way as the Mean line.
                msbDoc.MeanPlusMinus1Sigma(PG_X, PG_Y, numActual, Fits[2], PG_Yminus, PG_Yplus, stdfit);

                binLines[ik].Points.Clear();

                for (int i = 0; i < numActual; i++)
                {
                    binLines[ik].Points.Add(new DataPoint(PG_Yminus[i], PG_X[i]));
                }

                ik++;

                binLines[ik].Points.Clear();

                for (int i = 0; i < numActual; i++)
                {
                    binLines[ik].Points.Add(new DataPoint(PG_Yplus[i], PG_X[i]));
                }

                for (int i = 0; i < 4; i++)
                {
                    ik++;
                    binLines[ik].Points.Clear();

                    // With "All Columns" chosen for a per-column response type there is no single
                    // damage-state row, so the four damage-state series stay empty with blank
                    // titles.
                    if (cboColumnNo.SelectedIndex == 0 && (m_intResponseType == 0 || m_intResponseType == 1 || m_intResponseType == 10))
                    {
                        binLines[ik].Title = "";
                        continue;
                    }

                    // Each damage-state line takes the marker color of series i, which is bin
                    // series i when there are at least four bins.
                    binLines[ik].Color = binLines[i].MarkerFill;


                    binLines[ik].Title = dLabelName[i];


                    double dLambda = 0;

                    // The row comes from PGnum. A missing table or an out-of-range row leaves
                    // dLambda at 0.
                    int iPGNum = PGnum();

                    if (pbee != null && pbee.m_dbDS_Lambda != null && iPGNum < pbee.m_dbDS_Lambda.GetLength(0))
                    {
                        dLambda = pbee.m_dbDS_Lambda[iPGNum, i];
                    }



                    // The vertical line runs between the intensity measures of the first and last
                    // stored motions, taken in motion order.
                    double dYmin = PG_X[0];
                    double dYmax = PG_X[PG_X.GetLength(0) - 1];




                    binLines[ik].Points.Add(new DataPoint(dLambda, dYmax));
                    binLines[ik].Points.Add(new DataPoint(dLambda, dYmin));

                    // For types 4, 5 and 8–10 only DS1 and DS2 keep their titles, and for 6 and 7
                    // only DS1–DS3. The line points are still added for every damage state.
                    if ((m_intResponseType == 4 || m_intResponseType == 5 || m_intResponseType >= 8)   && i >= 2)
                    {
                        
                        binLines[ik].Title = "";
                    }
                    else if ((m_intResponseType == 6 || m_intResponseType == 7) && i >= 3)
                    {

                        binLines[ik].Title = "";
                    }

                }
            }

            // Redraws the plot view after all series have been refilled.
            oxyModel.InvalidatePlot(true);

        }
        /// <summary>
        /// Maps the response type and column selection to a row of pbee.m_dbDS_Lambda, where C is
        /// m_intTotalNumberOfColumns. Drift ratios use rows 0 to C-1, residual drift ratios C to
        /// 2C-1, types 2–9 rows 2C to 2C+7, and pile-cap rows start at 2C+8. With C = 6, type 1 at
        /// column entry 3 gives 8, type 5 gives 15, and type 10 at column entry 1 gives 20. Returns
        /// 0 when "All Columns" is selected for a per-column type.
        /// </summary>
        private int PGnum()
        {
            int selectedCol = cboColumnNo.SelectedIndex;

            if (m_intResponseType == 0)
            {
                if (selectedCol >= 1)
                {
                    return selectedCol - 1;
                }
            }
            else if (m_intResponseType == 1)
            {
                if (selectedCol >= 1)
                {
                    return msbDoc.m_intTotalNumberOfColumns + selectedCol - 1;
                }
            }
            else if (m_intResponseType == 10)
            {
                if (selectedCol >= 1)
                {
                    return msbDoc.m_intTotalNumberOfColumns * 2 + 8 + selectedCol - 1;
                }
            }
            else
            {
                return m_intResponseType - 2 + msbDoc.m_intTotalNumberOfColumns * 2;
            }

            return 0;

        }

        /// <summary>
        /// Reads one motion's response (horizontal value) and intensity measure (vertical value)
        /// from msbDoc. It adds the point to series iFig, appends it to m_strData and stores it at
        /// slot iPG of PG_Y and PG_X. Always returns true.
        /// </summary>
        private bool PlotMotion(int i, int iPG, int iFig)
        {
            double Yaxis = 0;
            double Xaxis = 0;

            // Per-column and intensity-measure results are read at last index 3 throughout.
            int intFileNo = 3;

            int j = m_intResponseType;

            // Per-column types 0, 1 and 10 index by m_intColumnNo. The other types read a fixed
            // slot, and each left/right pair differs by 4: 0/4, 3/7, 2/6 and 3/7.
            if (j == 0)
            {
                Yaxis = msbDoc.m_dbMaxDriftRatio[i, m_intColumnNo, intFileNo];
            }
            else if (j == 1)
            {
                Yaxis = msbDoc.m_dbResidualDriftRatio[i, m_intColumnNo, intFileNo];
            }
            else if (j == 2)
            {
                Yaxis = msbDoc.m_dbMaxRelDeckAbutDisp[i, 0];
            }
            else if (j == 3)
            {
                Yaxis = msbDoc.m_dbMaxRelDeckAbutDisp[i, 4];
            }
            else if (j == 4)
            {
                Yaxis = msbDoc.m_dbMaxBearingDisp[i, 3];
            }
            else if (j == 5)
            {
                Yaxis = msbDoc.m_dbMaxBearingDisp[i, 7];
            }
            else if (j == 6)
            {
                Yaxis = msbDoc.m_dbResidualApproachDisp[i, 2];
            }
            else if (j == 7)
            {
                Yaxis = msbDoc.m_dbResidualApproachDisp[i, 6];
            }
            else if (j == 8)
            {
                Yaxis = msbDoc.m_dbResidualAbutFoundDisp[i, 3];
            }
            else if (j == 9)
            {
                Yaxis = msbDoc.m_dbResidualAbutFoundDisp[i, 7];
            }
            else if (j == 10)
            {
                Yaxis = msbDoc.m_dbResidualPilecapDisp[i, m_intColumnNo, intFileNo];
            }


            if (m_intIM == 0)
            {
                Xaxis = msbDoc.m_dbPGA[i, intFileNo];

            }
            else if (m_intIM == 1)
            {
                Xaxis = msbDoc.m_dbPGV[i, intFileNo];
            }
            else if (m_intIM == 2)
            {
                Xaxis = msbDoc.m_dbPGD[i, intFileNo];
            }
            else if (m_intIM == 3)
            {
                Xaxis = msbDoc.m_dbSMD[i, intFileNo];
            }
            else if (m_intIM == 4)
            {
                Xaxis = msbDoc.m_dbCAV[i, intFileNo];
            }
            else if (m_intIM == 5)
            {
                Xaxis = msbDoc.m_dbAriasBracketed[i, intFileNo];
            }
            else if (m_intIM == 6)
            {
                Xaxis = msbDoc.m_dbSa[i, intFileNo];
            }
            else if (m_intIM == 7)
            {
                Xaxis = msbDoc.m_dbSv[i, intFileNo];
            }
            else if (m_intIM == 8)
            {
                Xaxis = msbDoc.m_dbSd[i, intFileNo];
            }
            else if (m_intIM == 9)
            {
                Xaxis = msbDoc.m_dbPSa[i, intFileNo];
            }
            else if (m_intIM == 10)
            {
                Xaxis = msbDoc.m_dbPSv[i, intFileNo];
            }


            // Zero or negative responses become 1e-50, so every point has a positive value for the
            // logarithmic bottom axis. This tiny value also goes into PG_Y and m_strData.
            if (Yaxis <= 0)
            {
                Yaxis = 1e-50;
            }


            // DataPoint takes the response as X and the intensity measure as Y, matching the
            // bottom and left axes.
            binLines[iFig].Points.Add(new DataPoint(Yaxis, Xaxis));

            m_strData = m_strData + string.Format("{0:g}  {1:g}\r\n", Yaxis, Xaxis);

            PG_X[iPG] = Xaxis;
            PG_Y[iPG] = Yaxis;

            return true;
        }
        #endregion

        #region Events
        /// <summary>
        /// Intensity-measure combo handler: ignored until loading ends; a valid selection becomes
        /// m_intIM and triggers a redraw.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
                return;

            if (cboIM.SelectedIndex >= 0)
            {
                m_intIM = cboIM.SelectedIndex;
                updatePlot();
            }

        }

        /// <summary>
        /// Brings the main window forward and clears the document flag that marks this window as
        /// open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputBridgeEDPOpened = false;
            
        }

        #endregion

        #region rdbResposneType
        /// <summary>
        /// Each radio handler only sets the response code and redraws. Codes 0–10 are spread over
        /// these handlers and the three after the region.
        /// </summary>
        private void rbtMaxDriftRatioSRSS_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 0;
            updatePlot();
        }

        private void rbtMaxResidualDriftRatioSRSS_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 1;
            updatePlot();
        }

        private void rbtMaxLongRelativeDeckEndLeftAbutDisp_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 2;
            updatePlot();
        }

        private void rbtMaxLongRelativeDeckEndRightAbutDisp_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 3;
            updatePlot();
        }

        private void rbtMaxAbsBearingDispLeftAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 4;
            updatePlot();
        }

        private void rbtMaxAbsBearingDispRightAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 5;
            updatePlot();
        }
        private void rbtResidualVerticalDispLeftAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 6;
            updatePlot();
        }

        private void rbtResidualVerticalDispRightAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 7;
            updatePlot();
        }

        /// <summary>
        /// Shows the text built in m_strData for the current plot in a modal dialog.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {

            ViewData dlg = new ViewData();
            dlg.Owner = this;
            dlg.m_strData = m_strData;
            dlg.ShowDialog();
        }

        /// <summary>
        /// Needs an open report session (a report path plus the Word application and document
        /// objects); otherwise it warns and returns.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                System.Windows.MessageBox.Show("Please start Report Session first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // The figure is made with the working directory set to a folder named from the model
            // folder, file name and suffix. Afterwards it is set back to the model folder.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            // the figure holds the lines the window plots; a line with fewer points is padded with NaN, which gnuplot skips
            m_N = 0;
            // For series of 4, 2 and 20 points, m_N is 20, and the 2-point series fills rows 2 to
            // 19.
            foreach (LineSeries line in binLines)
                m_N = Math.Max(m_N, line.Points.Count);
            m_x = new double[m_numLines, m_N, 2];
            for (int l = 0; l < m_numLines; l++)
            {
                // Titles are copied at export time, so blanked damage-state titles pass as empty
                // strings.
                m_lineTitle[l] = binLines[l].Title ?? "";
                for (int i = 0; i < m_N; i++)
                {
                    m_x[l, i, 0] = i < binLines[l].Points.Count ? binLines[l].Points[i].X : double.NaN;
                    m_x[l, i, 1] = i < binLines[l].Points.Count ? binLines[l].Points[i].Y : double.NaN;
                }
            }

            // Axis flags for the figure: x linear, y logarithmic.
            m_LogXAxis = false;
            bool LogYAxis = true;

            // The last argument marks marker-only series, those with StrokeThickness 0, which are
            // the bin scatter series.
            if (mainWindow.createGNUPLOTepsMultiLines(m_x, m_lineTitle, m_numLines, m_N, m_axisLabel, m_figTitle, m_LogXAxis, LogYAxis,
                binLines.Select(line => line.StrokeThickness == 0).ToArray()) == false)
            {
                System.Windows.MessageBox.Show("Failed to create figure.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }

            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }


        #endregion

        private void rbtResidualAbutFoundDispLeftAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 8;
            updatePlot();
        }

        private void rbtResidualAbutFoundDispRightAbut_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 9;
            updatePlot();
        }

        private void rbtResidualPilecapDisp_Click(object sender, RoutedEventArgs e)
        {
            m_intResponseType = 10;
            updatePlot();
        }

        /// <summary>
        /// Column combo handler: stores the index PlotMotion reads and redraws, while PGnum reads
        /// the combo directly. It is ignored during loading.
        /// </summary>
        private void cboColumnNo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
                return;

            if (cboColumnNo.SelectedIndex >= 0)
            {
                m_intColumnNo = cboColumnNo.SelectedIndex;
                updatePlot();
            }
        }



        /// <summary>
        /// Extra output array for MeanPlusMinus1Sigma, sized numActual in Window_Loaded.
        /// </summary>
        private double[] stdfit;


    }

}
