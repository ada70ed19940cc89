/*
 * Shows how one ground-motion intensity measure is spread across the selected input motions,
 * either as a histogram of counts or as a cumulative distribution. When the window loads it
 * computes 11 measures in 4 directions for every selected motion, stores them in m_dbAllIMs and
 * builds a tab-separated table of all of them. updatePlot then takes the chosen measure and
 * direction, bins the values with CreateBarData and feeds either the column plot or the cumulative
 * line through OxyPlotColumnData and the named axes. The radio-button handlers change the measure,
 * direction or plot kind and replot, but only after loading has set m_blLoaded. The owner must
 * assign msbDoc and the ground-motion objects before the window loads, because Window_Loaded reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using OxyPlot;
using OxyPlot.Series;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    // Data behind the histogram plots: the columns, the cumulative line and the axis titles.
    public class OxyPlotColumnData : ViewModelBase
    {
        private IList<ColumnItem> m_lstPoints;
        private IList<DataPoint> m_lstPoints2;
        private string m_strXTitle;
        private string m_strYTitle;

        /// <summary>
        /// Each setter raises a change notification with the property's name, so only assigning a
        /// new list is signalled; adding to or editing the current list in place raises nothing
        /// from this class.
        /// </summary>
        public IList<ColumnItem> Points
        {
            get { return m_lstPoints; }
            set { m_lstPoints = value; OnPropertyChanged("Points"); }
        }

        public IList<DataPoint> Points2
        {
            get { return m_lstPoints2; }
            set { m_lstPoints2 = value; OnPropertyChanged("Points2"); }
        }

        public string XTitle
        {
            get { return m_strXTitle; }
            set { m_strXTitle = value; OnPropertyChanged("XTitle"); }
        }

        public string YTitle
        {
            get { return m_strYTitle; }
            set { m_strYTitle = value; OnPropertyChanged("YTitle"); }
        }
    }

    public partial class MotionHistograms : Window
    {
        /// <summary>
        /// These public objects, together with msbDoc, are read in Window_Loaded and updatePlot, so
        /// they must be set before the window is shown.
        /// </summary>
        public GroundInputMotions groundInputMotions;
        public GroundInputMotionsData groundInputMotionsData;
        public GroundMotions groundMotions;
        bool logarithmicXAxis;
        /// <summary>
        /// Window_Loaded sets this to the larger of the point count and m_intNumPeriods - 1.
        /// updatePlot then sets it to 20 for a histogram or to m_intNumPeriods - 1 for a cumulative
        /// plot.
        /// </summary>
        int m_N;
        string[] m_axisLabel;
        /// <summary>
        /// Stays false until Window_Loaded has filled every array, so the Checked handlers skip
        /// events that arrive before there is data to plot.
        /// </summary>
        bool m_blLoaded;
        double[,] m_dbAcc;
        /// <summary>
        /// Indexed [IM column 0..10, direction 0..3, selected-motion index], matching the column
        /// order of the label arrays and the direction order of strdirName.
        /// </summary>
        double[,,] m_dbAllIMs;
        double[,] m_dbDisp;
        double[,] m_dbIM;
        /// <summary>
        /// Indexed [direction, selected-motion index]. Each holds a copy of IM column 0, 1 or 2
        /// respectively.
        /// </summary>
        double[,] m_dbPGA;
        double[,] m_dbPGD;
        double[,] m_dbPGV;
        double[,] m_dbPSA;
        double[,] m_dbPSV;
        double[,] m_dbPeriods;
        double[,] m_dbSD;
        public double[] m_dbScaleFactors;
        public double m_dbTimeStep;
        double[,] m_dbVel;
        string m_figTitle;
        public int m_intCurrMotionNum;
        /// <summary>
        /// Direction row: 0 longitudinal, 1 transverse, 2 vertical, 3 horizontal SRSS, as set by
        /// Direction_Checked.
        /// </summary>
        int m_intDirection;
        int m_intNumMotions;
        int m_intNumPeriods;
        public int m_intNumPoints;
        /// <summary>
        /// 0 shows the histogram panel, 1 shows the cumulative panel.
        /// </summary>
        int m_intPlot;
        /// <summary>
        /// IM column index 0..10, set by ResponseType_Checked and read by updatePlot as the first
        /// index into m_dbAllIMs.
        /// </summary>
        int m_intType;
        public string m_strMotionFolder;
        /// <summary>
        /// Text of the plot currently shown, rebuilt by every updatePlot call and shown by
        /// btnViewData_Click.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// Table of all IMs for all directions, built once in Window_Loaded and shown by
        /// btnViewIMs_Click.
        /// </summary>
        public string m_strDataForAllIMs = "";
        double[] m_x;
        double[] m_y;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public OxyPlotColumnData oxyPlotData;

        public MotionHistograms()
        {
            InitializeComponent();

            m_intType = 0;
            m_intDirection = 0;
            m_intPlot = 0;
            m_strMotionFolder = "";
            m_intNumPoints = 0;
            m_dbTimeStep = 0;
            m_blLoaded = false;

            // The axes and the data context are set up here, before any data exists; updatePlot
            // fills them later.
            CreateOxyPlot();
        }

        public IList<ColumnItem> Points { get; private set; }
        public IList<DataPoint> PointsLog { get; private set; }

        private void CreateOxyPlot()
        {
            oxyPlotData = new OxyPlotColumnData();

            // Create Series
            OxyPlot.Wpf.ColumnSeries series = new OxyPlot.Wpf.ColumnSeries();
            series.ValueField = "Value";
            series.Items.Add(new ColumnItem(55, -1));
            series.Items.Add(new ColumnItem(40, -1));
            series.Items.Add(new ColumnItem(57, -1));
            series.Items.Add(new ColumnItem(60, -1));

            // Create Points
            Points = new List<ColumnItem> {new ColumnItem (36, -1),  new ColumnItem(41, -1)};

            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // Setting DataContext makes oxyPlotData the source for the window's data bindings, so
            // its titles and point lists drive what the bindings show.
            DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3;
            // "{0}" writes each column's value, which updatePlot sets to a bin count, as a label
            // outside the bar.
            Line1.LabelFormatString = "{0}";
            Line1.LabelPlacement = LabelPlacement.Outside;

            // A gap width of zero makes adjacent bars touch, as in a histogram. Per-bar labels are
            // added later by updatePlot, so the list starts empty.
            XAxis.GapWidth = 0;
            XAxis.Labels.Clear();
            XAxis.LabelField = "Label";
            XAxis.MinorStep = 1;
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

            // Counts and probabilities are never negative, so the value axis is held at zero with
            // no padding below it.
            YAxis.AbsoluteMinimum = 0;
            YAxis.MinimumPadding = 0;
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

            Line1Log.Color = Colors.Red;
            Line1Log.Width = 3;

            XLogAxis.Font = "Microsoft Sans Serif";
            XLogAxis.FontSize = 12;
            XLogAxis.FontWeight = FontWeights.Regular;
            XLogAxis.TitleFont = "Microsoft Sans Serif";
            XLogAxis.TitleColor = Colors.Black;
            XLogAxis.TitleFontSize = 14;
            XLogAxis.TitleFontWeight = FontWeights.Regular;
            XLogAxis.AxisTitleDistance = 15;
            XLogAxis.MajorGridlineColor = Colors.Gainsboro;
            XLogAxis.MajorGridlineThickness = 1;
            XLogAxis.MajorGridlineStyle = LineStyle.Solid;

            YAxisLog.Font = "Microsoft Sans Serif";
            YAxisLog.FontSize = 12;
            YAxisLog.FontWeight = FontWeights.Regular;
            YAxisLog.TitleFont = "Microsoft Sans Serif";
            YAxisLog.TitleColor = Colors.Black;
            YAxisLog.TitleFontSize = 14;
            YAxisLog.TitleFontWeight = FontWeights.Regular;
            YAxisLog.AxisTitleDistance = 15;
            YAxisLog.MajorGridlineColor = Colors.Gainsboro;
            YAxisLog.MajorGridlineThickness = 1;
            YAxisLog.MajorGridlineStyle = LineStyle.Solid;

            oxyModelLog.PlotAreaBackground = Brushes.White;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            int i, j, k;
            int[] intMotions;
            string[] strName_IMs_English, strName_IMs_SI, strdirName;

            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            oxyModel.PlotAreaBorderThickness = new Thickness(msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_top, msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_bottom);

            int intUnit = this.msbDoc.m_intUnit;

            m_dbScaleFactors = new double[3];
            // The three scale factors are copied into this window's own array before being passed
            // to each motion's calculation.
            for (i = 0; i < 3; i++) m_dbScaleFactors[i] = groundInputMotions.m_dbScaleFactors[i];

            // 100 periods are used in sizing m_N and in allocating the arrays below.
            m_intNumPeriods = 100;

            m_N = Math.Max(this.m_intNumPoints, this.m_intNumPeriods - 1);

            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // Arrays are sized by the selected count, while the loop below walks every motion and
            // uses only those flagged 1. The flags must therefore agree with this count, or index
            // i runs past the arrays.
            m_intNumMotions = groundInputMotions.m_intMultiMotionMotion_numOfSelected;
            m_dbPGA = new double[4, m_intNumMotions];
            m_dbPGV = new double[4, m_intNumMotions];
            m_dbPGD = new double[4, m_intNumMotions];
            m_dbAllIMs = new double[11, 4, m_intNumMotions];

            intMotions = new int[m_intNumMotions];

            // i counts selected motions and indexes the result arrays, while k is the motion's
            // position in the full list.
            i = 0;
            for (k = 0; k < groundInputMotions.m_intMultiMotion_numMotions; k++)
            {
                if (groundInputMotions.m_intMultiMotionMotion_Selected[k] == 1)
                {
                    // These fields are overwritten for each selected motion, so after the loop
                    // they hold the values of the last one.
                    m_intNumPoints = this.groundInputMotions.m_intMultiMotionMotion_numOfPoints[k];
                    m_dbTimeStep = this.groundInputMotions.m_dbMultiMotionMotion_timeStep[k];

                    string strBinName, strMotionName;
                    strBinName = groundInputMotionsData.motionsData[k].BinName;
                    strMotionName = groundInputMotionsData.motionsData[k].MotionName;
                    // The motion's files are looked up in motionFolder\BinName\MotionName.
                    m_strMotionFolder = this.groundInputMotions.m_strMultiMotion_motionFolder + "\\" + strBinName + "\\" + strMotionName;

                    // Fresh arrays are created for each motion, sized to that motion's point
                    // count, before being passed by ref.
                    m_dbAcc = new double[4, m_intNumPoints];
                    m_dbVel = new double[4, m_intNumPoints];
                    m_dbDisp = new double[4, m_intNumPoints];
                    m_dbIM = new double[4, 11];
                    // Results are read back from m_dbIM with the direction as the row and the IM
                    // as the column; the loops below copy them into the per-motion arrays.
                    groundMotions.CalculateSingleMotionIM(m_strMotionFolder, m_intNumPoints, m_dbTimeStep, m_dbScaleFactors, ref m_dbAcc, ref m_dbVel, ref m_dbDisp, ref m_dbIM);

                    for (j = 0; j < 4; j++)
                    {
                        this.m_dbPGA[j, i] = m_dbIM[j, 0];
                        this.m_dbPGV[j, i] = m_dbIM[j, 1];
                        this.m_dbPGD[j, i] = m_dbIM[j, 2];

                        for (int ii = 0; ii < 11; ii++)
                        {
                            this.m_dbAllIMs[ii, j, i] = m_dbIM[j, ii];
                        }
                    }

                    // Keeps the full-list index, so the table below can print motion numbers as
                    // they appear in the full list (k + 1, one-based) rather than by selection
                    // order.
                    intMotions[i] = k;
                    i++;
                }
            }

            m_dbPSA = new double[4, m_intNumPeriods];
            m_dbPSV = new double[4, m_intNumPeriods];
            m_dbSD = new double[4, m_intNumPeriods];
            m_dbPeriods = new double[4, m_intNumPeriods];

            // The first plot uses the constructor defaults: measure 0, longitudinal direction,
            // histogram.
            updatePlot();

            //Display Data
            strdirName = new string[4] { "Longitudinal Direction", "Transverse Direction", "Vertical Direction", "Horizontal SRSS" };
            strName_IMs_English = new string[] { "PGA (g)", "PGV (in/sec)", "PGD (in)", "D(5-95) (sec)", "CAV (in/sec)", "Arias Intensity (in/sec)", "SA (g)", "SV (in/sec)", "SD (in)", "PSA (g)", "PSV (in/sec)" };
            strName_IMs_SI = new string[] { "PGA (g)", "PGV (cm/sec)", "PGD (cm)", "D(5-95) (sec)", "CAV (cm/sec)", "Arias Intensity (cm/sec)", "SA (g)", "SV (cm/sec)", "SD (cm)", "PSA (g)", "PSV (cm/sec)" };
            string IMs;

            // One block per direction: a header line with a "Motion #" column and 11
            // unit-dependent labels, then one row per selected motion with values to three
            // decimals. For example, the third motion in the full list starts its row with "3\t".
            // The ii < 10 test keeps a tab from trailing the last column.
            for (i = 0; i < 4; i++)
            {
                m_strDataForAllIMs += strdirName[i] + ":\r\n";
                IMs = @"Motion #" + "\t";
                for (int ii = 0; ii < 11; ii++)
                {
                    // Unit code 0 selects the cm labels; any other value selects the inch labels.
                    // updatePlot uses the same rule.
                    if (intUnit == 0) IMs += strName_IMs_SI[ii];
                    else IMs += strName_IMs_English[ii];
                    if (ii < 10) IMs += "\t";

                }
                m_strDataForAllIMs += IMs + "\r\n";
                for (k = 0; k < m_intNumMotions; k++)
                {
                    IMs = string.Format("{0:d}\t", intMotions[k] + 1);
                    for (int ii = 0; ii < 11; ii++)
                    {
                        IMs += string.Format("{0:f3}", m_dbAllIMs[ii, i, k]);
                        if (ii < 10) IMs += "\t";
                    }

                    m_strDataForAllIMs += IMs + "\r\n";
                }
                m_strDataForAllIMs += "\r\n";
            }

            // Set last, so the radio-button handlers only call updatePlot once every array above
            // exists.
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the visible plot from m_intType, m_intDirection and m_intPlot. It reads the
        /// chosen measure for every selected motion, bins it with CreateBarData, and fills either
        /// the column series or the cumulative points, also rewriting m_strData.
        /// </summary>
        private void updatePlot()
        {
            double[,] histogram, cumulative;
            double[] lower, upper;
            double xp, yp;

            double[] m;
            int i, numBars, numMotions;
            int intUnit = msbDoc.m_intUnit;

            int intRes = m_intType;
            int intDir = m_intDirection;

            string[] strTitle_IMs_English = new string[] { "PGA (g)", "PGV (in/sec)", "PGD (in)", "D(5-95) (sec)", "CAV (in/sec)", "Arias Intensity (in/sec)", "SA (g)", "SV (in/sec)", "SD (in)", "PSA (g)", "PSV (in/sec)" };
            string[] strTitle_IMs_SI = new string[] { "PGA (g)", "PGV (cm/sec)", "PGD (cm)", "D(5-95) (sec)", "CAV (cm/sec)", "Arias Intensity (cm/sec)", "SA (g)", "SV (cm/sec)", "SD (cm)", "PSA (g)", "PSV (cm/sec)" };
            string m_strXLabel = strTitle_IMs_English[intRes];

            if (intUnit == 0) m_strXLabel = strTitle_IMs_SI[intRes];

            string m_strYLabel = "";

            // Only the cumulative view gets a y-axis title; the histogram's title is left empty.
            if (this.m_intPlot == 1) m_strYLabel = "Probability";

            oxyPlotData.XTitle = m_strXLabel;
            oxyPlotData.YTitle = m_strYLabel;

            m_axisLabel[0] = m_strXLabel;
            m_axisLabel[1] = m_strYLabel;

            // The view range of all four axes is reset, so a plot switched to a new measure does
            // not keep the range of the previous one.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            XLogAxis.InternalAxis.Reset();
            YAxisLog.InternalAxis.Reset();

            Points = new List<ColumnItem>();
            PointsLog = new List<DataPoint>();

            Line1.Items.Clear();

            numMotions = m_intNumMotions;
            m = new double[numMotions];

            numBars = 10;

            // There are at most 10 bars and never more bars than motions. With 4 motions there are
            // 4 bars; with 25 motions there are 10.
            if (numMotions < numBars) numBars = numMotions;

            histogram = new double[numBars, 2];
            cumulative = new double[numBars, 2];
            lower = new double[numBars];
            upper = new double[numBars];

            for (i = 0; i < numMotions; i++)
            {
                // Takes the chosen IM column and direction for each selected motion into m.
                m[i] = m_dbAllIMs[intRes, intDir, i];
            }

            m_strData = "";

            // CreateBarData reads data[0], so at least one motion must be selected. It writes the
            // bounds into lower and upper and the counts into histogram and cumulative.
            CreateBarData(m, ref histogram, ref lower, ref upper, ref cumulative, numBars);

            if (m_intPlot == 0)
            {
                this.pnlOxyModel.Visibility = Visibility.Visible;
                this.pnlOxyModelLog.Visibility = Visibility.Collapsed;

                txtMotionViewPlot.Text = "Histogram";
            }
            else
            {
                txtMotionViewPlot.Text = "Cumulative Distribution";
                this.pnlOxyModelLog.Visibility = Visibility.Visible;
                this.pnlOxyModel.Visibility = Visibility.Collapsed;

            }


            if (this.m_intPlot == 0)
            {
                m_N = 20;
                logarithmicXAxis = false;
                XAxis.Labels.Clear();
                // Each bar's count is added both to Points, for the bound data, and directly to
                // Line1.Items.
                for (i = 0; i < numBars; i++)
                {
                    Points.Add(new ColumnItem(histogram[i, 1], -1));
                    // Only even-indexed bars get a range label, which keeps the axis readable. An
                    // odd last bar gets "~ upper" instead, and other bars stay blank. With 10
                    // bars, bars 0, 2, 4, 6 and 8 get ranges and bar 9 gets "~ upper"; with 5
                    // bars, the last bar is even and so gets a full range.
                    if (i % 2 == 0) XAxis.Labels.Add(string.Format("{0:f2} - {1:f2}", lower[i], upper[i]));
                    else if (i == numBars - 1) XAxis.Labels.Add("~ " + upper[i].ToString("f2"));
                    else XAxis.Labels.Add("");

                    Line1.Items.Add(new ColumnItem(histogram[i, 1], -1));
                    // For a histogram, the exported text is one bin count per line.
                    m_strData += string.Format("{0:g}\r\n", histogram[i, 1]);
                }

                oxyPlotData.Points = Points;

                // Passing true makes the plot pick up the changed data before redrawing.
                this.oxyModel.InvalidatePlot(true);
            }
            else
            {
                m_strData = "";
                m_N = m_intNumPeriods - 1;
                logarithmicXAxis = true;
                for (i = 0; i < numBars; i++)
                {
                    // Each cumulative point is the bin midpoint against the fraction of motions at
                    // or below that bin. The same pairs go to m_strData as "x  y" lines.
                    xp = cumulative[i, 0];
                    yp = cumulative[i, 1];
                    PointsLog.Add(new DataPoint(xp, yp));
                    m_strData += string.Format("{0:g}  {1:g}\r\n", xp, yp);
                }

                oxyPlotData.Points2 = PointsLog;
            }
        }

        /// <summary>
        /// Splits the range of data into numBars equal-width bins, counts the values in each, and
        /// writes each bin's midpoint with its count into histogram and with its running fraction
        /// into cumulative. The bounds are written through the caller's lower and upper arrays,
        /// which the locals below alias. It always returns true.
        /// </summary>
        private bool CreateBarData(double[] data, ref double[,] histogram, ref double[] lowerBound, ref double[] upperBound, ref double[,] cumulative, int numBars)
        {
            int i, j;
            double minVal, maxVal, stepSize, numBelow, total;
            int[] hist = new int[numBars];
            double[] lower, upper;

            lower = lowerBound;
            upper = upperBound;

            minVal = data[0];
            maxVal = data[0];
            for (i = 1; i < data.Length; i++)
            {
                if (minVal > data[i])
                    minVal = data[i];
                if (maxVal < data[i])
                    maxVal = data[i];
            }

            // For data {1,2,3,4,5} and 5 bars, the step is 0.8, giving bins (1,1.8], (1.8,2.6],
            // (2.6,3.4], (3.4,4.2] and (4.2,5].
            stepSize = (maxVal - minVal) / numBars;

            for (j = 0; j < numBars; j++)
            {
                lower[j] = minVal + stepSize * j;
                upper[j] = minVal + stepSize * (j + 1);
            }

            // Bins are open below and closed above. The minimum equals lower[0] and fails the
            // first test, so the j == 0 branch puts it in bin 0. A value just above upper[last]
            // because of rounding goes to the last bin, so every value is counted exactly once. If
            // all values are equal, the step is 0, and every value falls through to bin 0.
            for (i = 0; i < data.Length; i++)
            {
                for (j = 0; j < numBars; j++)
                {
                    if (data[i] > lower[j] && data[i] <= upper[j])
                    {
                        hist[j]++;
                        break;
                    }
                    else if (j == numBars - 1 && data[i] > upper[j]) //To catch the last one that doesn't get caught above
                    {
                        hist[j]++;
                        break;
                    }
                    else if (j == 0 && data[i] <= lower[j]) //To catch the very very low motion or the min motion that doesn't get caught above
                    {
                        hist[j]++;
                        break;
                    }
                }
            }

            // Because every value lands in exactly one bin, total equals data.Length. In the
            // {1,2,3,4,5} example each bin holds 1, and the cumulative fractions run 0.2, 0.4,
            // 0.6, 0.8, 1.0.
            total = 0;
            for (i = 0; i < numBars; i++)
            {
                total += hist[i];
                histogram[i, 0] = (lower[i] + upper[i]) / 2;
                histogram[i, 1] = hist[i];
            }
            numBelow = 0;
            for (i = 0; i < numBars; i++)
            {
                numBelow += hist[i];
                cumulative[i, 0] = (lower[i] + upper[i]) / 2;
                cumulative[i, 1] = numBelow * 1.0 / total;
            }

            return true;
        }
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            // Checked events raised while the window is still being built are ignored, because
            // updatePlot would find the IM arrays not yet created.
            if (!m_blLoaded) return;

            RadioButton rb = sender as RadioButton;

            if (rb != null)
            {
                String type = rb.Content.ToString().ToUpper();

                // The label text is matched by substring, so order matters. "PSA" and "PSV" are
                // tested before "SA" and "SV" because they contain them. "95" stands for the
                // duration measure. A label matching nothing leaves m_intType unchanged, but the
                // plot is still redrawn.
                if (type.IndexOf("PGA") != -1) this.m_intType = 0;
                else if (type.IndexOf("PGV") != -1) this.m_intType = 1;
                else if (type.IndexOf("PGD") != -1) this.m_intType = 2; 
                else if (type.IndexOf("95") != -1) this.m_intType = 3; 
                else if (type.IndexOf("CAV") != -1) this.m_intType = 4; 
                else if (type.IndexOf("ARIAS") != -1) this.m_intType = 5; 
                else if (type.IndexOf("PSA") != -1) this.m_intType = 9; 
                else if (type.IndexOf("PSV") != -1) this.m_intType = 10; 
                else if (type.IndexOf("SA") != -1) this.m_intType = 6; 
                else if (type.IndexOf("SV") != -1) this.m_intType = 7; 
                else if (type.IndexOf("SD") != -1) this.m_intType = 8; 

                updatePlot();
            }
        }

        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;

            RadioButton rb = sender as RadioButton;

            if (rb != null)
            {
                String type = rb.Content.ToString().ToUpper();

                
                // Matched indices follow the direction order of strdirName and of the middle index
                // of m_dbAllIMs.
                if (type.IndexOf("LONG") != -1) this.m_intDirection = 0;
                else if (type.IndexOf("TRAN") != -1) this.m_intDirection = 1;
                else if (type.IndexOf("VERT") != -1) this.m_intDirection = 2;
                else if (type.IndexOf("SRSS") != -1) this.m_intDirection = 3;


                updatePlot();
            }
        }

        private void Plot_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;

            RadioButton rb = sender as RadioButton;

            if (rb != null)
            {
                String type = rb.Content.ToString().ToUpper();

                // updatePlot sets the same title text again and switches the visible panel to
                // match m_intPlot.
                if (type.IndexOf("HIST") != -1)
                {
                    this.m_intPlot = 0;
                    this.txtMotionViewPlot.Text = "Histogram";
                }
                else if (type.IndexOf("CUMU") != -1)
                {
                    this.m_intPlot = 1;
                    this.txtMotionViewPlot.Text = "Cumulative Distribution";
                }

                updatePlot();
            }


        }

        private void btnViewIMs_Click(object sender, RoutedEventArgs e)
        {
            // Shows the full IM table built at load time in a modal dialog owned by this window.
            ViewData viewData = new ViewData() { Owner = this, m_strData = this.m_strDataForAllIMs };
            viewData.ShowDialog();
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows only the data of the plot currently displayed, as last written by updatePlot.
            ViewData viewData = new ViewData() { Owner = this, m_strData = this.m_strData };
            viewData.ShowDialog();
        }
    }

}
