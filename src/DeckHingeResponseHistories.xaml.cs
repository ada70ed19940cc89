/*
 * Plots one deck hinge's force and displacement results from the document's output arrays in an
 * OxyPlot chart, and can replay them step by step. Window_Loaded fills the hinge and element
 * pickers from the active deck hinges. updatePlot then uses CalculateLocation to turn the picked
 * hinge, element and response type into a result column, and rebuilds the series, the axis titles
 * and a text copy of the data. Play copies the same column into graData, and each timer tick
 * redraws the second series with one more point. The caller must set msbDoc and mainWindow before
 * the window loads, and m_blLoaded keeps the selection handlers idle until loading ends.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Wpf;
using OxyPlot.Series;
using Microsoft.Office.Interop.Word;
using Xceed.Wpf.Toolkit;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DeckHingeResponseHistories.xaml
    /// </summary>
    public partial class DeckHingeResponseHistories : System.Windows.Window
    {

        /// <summary>
        /// Drives the replay animation; its Tick handler and first interval are set in
        /// Window_Loaded, and the speed slider changes the interval later.
        /// </summary>
        readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Replay copy of the plotted curve: row i-1 holds output step i, column 0 is x and column
        /// 1 is y.
        /// </summary>
        double[,] graData;

        /// <summary>
        /// Number of plotted points, one per output step after step 0, so m_x and m_y line up with
        /// rows 0..m_N-1.
        /// </summary>
        private int m_N;
        private string[] m_axisLabel;
        private bool m_blLoaded;
        private bool m_blPlaying;
        private double m_dbMaxX;
        private double m_dbMaxY;
        private double m_dbMinX;
        private double m_dbMinY;
        private string m_figTitle;
        /// <summary>
        /// Number of points the replay draws on the next tick; it starts at 1 and is also written
        /// by the step slider.
        /// </summary>
        private int m_intCurrentStep;
        /// <summary>
        /// Result column of the selected element, as returned by CalculateLocation; play reads it
        /// without recomputing.
        /// </summary>
        private int m_intDeckHingeIndex;
        /// <summary>
        /// 0 and 1 pick the two edge elements, and 2 and above pick cable element (value - 2).
        /// </summary>
        private int m_intHingeElementNo;
        /// <summary>
        /// Position in the hinge combo, which counts only active hinges, not the hinge's number in
        /// the full model list.
        /// </summary>
        private int m_intHingeNo;
        /// <summary>
        /// Maps each combo position to the hinge's index in the document's full hinge arrays.
        /// </summary>
        private int[] m_intHingeNoMappingIndex;
        /// <summary>
        /// 0 plots force against displacement, 1 plots force against time, and 2 plots displacement
        /// against time.
        /// </summary>
        private int m_intResponseType;
        private double[] m_x;
        private double[] m_y;

        /// <summary>
        /// Both must be assigned by the creator before Loaded fires, because Window_Loaded and
        /// every handler dereference them.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;
        /// <summary>
        /// Tab-free text of the current curve, one "x  y" pair per line, handed to the ViewData
        /// dialog.
        /// </summary>
        public string m_strData = "";

        public DeckHingeResponseHistories()
        {
            InitializeComponent();    
            
            m_intHingeNo = 0;
            m_intHingeElementNo = 0;
            m_intResponseType = 0;
            m_intDeckHingeIndex = 0;

            m_dbMinX = 0.0;
            m_dbMaxX = 0.0;
            m_dbMinY = 0.0;
            m_dbMaxY = 0.0;
            
            dispatcherTimer = new DispatcherTimer();
            m_intCurrentStep = 1;
            m_blPlaying = false;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();

            // Both series start with the same six fixed points, and updatePlot replaces Points and
            // empties Points2 once the window loads.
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

            // Label
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // The XAML bindings read titles and series from oxyPlotData, so later code updates
            // that object and then invalidates the plot.
            this.DataContext = oxyPlotData;

            // Series
            this.Line1.Color = System.Windows.Media.Colors.Red;
            this.Line1.Width = 3.0;
            this.Line2.Color = System.Windows.Media.Colors.Blue;
            this.Line2.Width = 3.0;

            // Axis
            this.XAxis.Font = "Microsoft Sans Serif";
            this.XAxis.FontSize = 12.0;
            this.XAxis.FontWeight = System.Windows.FontWeights.Regular;
            this.XAxis.TitleFont = "Microsoft Sans Serif";
            this.XAxis.TitleColor = System.Windows.Media.Colors.Black;
            this.XAxis.TitleFontSize = 14.0;
            this.XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            this.XAxis.AxisTitleDistance = 15;
            this.XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            this.XAxis.MajorGridlineThickness = 1.0;
            this.XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.YAxis.Font = "Microsoft Sans Serif";
            this.YAxis.FontSize = 12.0;
            this.YAxis.FontWeight = System.Windows.FontWeights.Regular;
            this.YAxis.TitleFont = "Microsoft Sans Serif";
            this.YAxis.TitleColor = System.Windows.Media.Colors.Black;
            this.YAxis.TitleFontSize = 14.0;
            this.YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            this.YAxis.AxisTitleDistance=15;
            this.YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            this.YAxis.MajorGridlineThickness = 1.0;
            this.YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            this.XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            this.YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
         }

        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }

        /// <summary>
        /// Builds the pickers from the document, draws the first hinge's first edge element and
        /// sets up the sliders and timer; m_blLoaded is set last so the combo changes made here do
        /// not re-enter updatePlot.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Outside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Outside;
            oxyModel.PlotAreaBorderThickness = new Thickness
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left   = msbDoc.m_intPlotAreaBorderThickness_left,
                Right  = msbDoc.m_intPlotAreaBorderThickness_right,
                Top    = msbDoc.m_intPlotAreaBorderThickness_top
            };
            
            // Step 0 is never plotted, so there are m_intNumOutStepsActual - 1 points.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            string buf = "";
            int i, j, k;
            int nActualDeckHingeCount = 0;
            for (j = 0; j < msbDoc.m_intMultiSpanNumberOfDeckHinges; j++)
            {
                if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                {
                    nActualDeckHingeCount++;
                }
            }
            int[] nArrStartIdxOfCableInCurrentActualDeckHinge = new int[nActualDeckHingeCount + 1];
            // The counter is reused, so after this loop it again equals the number of active
            // hinges, which sizes the map below.
            nActualDeckHingeCount = 0;
            nArrStartIdxOfCableInCurrentActualDeckHinge[nActualDeckHingeCount] = 0;
            for (j = 0; j < msbDoc.m_intMultiSpanNumberOfDeckHinges; j++)
            {
                if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                {
                    nActualDeckHingeCount++;
                    nArrStartIdxOfCableInCurrentActualDeckHinge[nActualDeckHingeCount] = nArrStartIdxOfCableInCurrentActualDeckHinge[nActualDeckHingeCount - 1] + msbDoc.m_intMultiSpanDeckHingeNumberOfCables[j]; 
                }
            }
            m_intHingeNoMappingIndex = new int[nActualDeckHingeCount];            

            cboHingeElement.Items.Clear();
            // Records the first active hinge's full-list index so its cable count can fill the
            // element combo; at least one hinge must be active or the lookup at num = -1 fails.
            int num = -1;
            j = 0;

            cboHingeNo.Items.Clear();                
            for (i = 0; i < msbDoc.m_intMultiSpanNumberOfDeckHinges; i++)
            {
                if (msbDoc.m_intMultiSpanActivateDeckHinge[i] == 1)
                {
                    buf = $"Hinge {i + 1:d}";
                    cboHingeNo.Items.Add(buf);
                    // With hinges 1 and 3 active, combo entries "Hinge 2" and "Hinge 4" map to
                    // full indices 1 and 3.
                    m_intHingeNoMappingIndex[j] = i;
                    j++;
                    if (num == -1)
                    {
                        num = i;
                    }
                }
            }
            // This fires cboHingeNo_SelectionChanged, but m_blLoaded is still false so it returns
            // early; the plot is drawn by the explicit updatePlot call below.
            cboHingeNo.SelectedIndex = 0;
            m_intHingeNo = cboHingeNo.SelectedIndex;
            cboHingeElement.Items.Clear();
            cboHingeElement.Items.Add("Edge Element 1");
            cboHingeElement.Items.Add("Edge Element 2");
            // The element list is two edge entries followed by one entry per cable of the first
            // active hinge, matching the 0/1/2+ scheme of m_intHingeElementNo.
            for (i = 0; i < msbDoc.m_intMultiSpanDeckHingeNumberOfCables[num]; i++)
            {
                string str = $"Cable Element {i + 1:d}";
                cboHingeElement.Items.Add(str);
            }
            cboHingeElement.SelectedIndex = 0;
            m_intHingeElementNo = cboHingeElement.SelectedIndex;
            updatePlot();

            sldCurrStep.Minimum = 0.0;
            if (msbDoc.m_intNumOutStepsActual > 1)
            {
                // The maximum is only raised when there is more than one output step; otherwise it
                // keeps its XAML value.
                sldCurrStep.Maximum = msbDoc.m_intNumOutStepsActual - 1;
            }
            sldSpeed.Minimum = 1.0;
            sldSpeed.Maximum = 1000.0;
            sldSpeed.Value = 500.0;
            int num4 = (int)sldSpeed.Value;
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // The interval starts at 500 ms, and once the speed slider moves,
            // sldSpeed_ValueChanged maps its value to 1-200 ms instead.
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, num4);

            // The title shows the displayed motion's set number for multi-support runs of FEA type
            // 3, the motion name for type 2 or advanced seismic runs, and no suffix otherwise.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                Title = "Deck Hinge Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                string str2 = $"{msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]}";
                Title = "Deck Hinge Response Histories - Motion: " + str2;
            }
            else
            {
                Title = "Deck Hinge Response Histories";
            }
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds axis titles, figure title, the full curve, the export arrays and the data text
        /// for the current hinge, element and type, and clears the replay series.
        /// </summary>
        private void updatePlot()
        {
            string buf1 = "";
            string buf2 = "";
            string buf3 = "";
            string buf4 = "";
            
            // A unit flag of 0 selects kN and m, and any other value selects kip and in.
            if (m_intResponseType == 0)
            {
                buf1 = "Force";
                buf2 = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    buf2 = "(kN)";
                }
                buf3 = "Displacement";
                buf4 = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    buf4 = "(m)";
                }
            }
            else if (m_intResponseType == 1)
            {
                buf1 = "Force";
                buf2 = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    buf2 = "(kN)";
                }
                buf3 = "Time";
                buf4 = "(sec)";
            }
            else if (m_intResponseType == 2)
            {
                buf1 = "Displacement";
                buf2 = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    buf2 = "(m)";
                }
                buf3 = "Time";
                buf4 = "(sec)";
            }

            string buf5 = string.Format("{0} {1}", buf3, buf4);
            // Time-based plots label the x axis "Step" for FEA type 0 and for pseudo-static
            // time-history runs of type 3.
            if (m_intResponseType >= 1)
            {
                if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
                {
                    buf5 = "Step";
                }
            }
            string buf6 = string.Format("{0} {1}", buf1, buf2);
            oxyPlotData.XTitle = buf5;
            oxyPlotData.YTitle = buf6;
            m_axisLabel[0] = buf5;
            m_axisLabel[1] = buf6;

            if (m_intResponseType == 0)
            {
                m_figTitle = "Deck Hinge " + buf1 + "-" + buf3 + " Response";
            }
            else
            {
                m_figTitle = "Deck Hinge " + buf1 + " Response Time History";
            }
            int i;

            // Must run after m_intHingeNo and m_intHingeElementNo are set, because the column
            // depends on both.
            int num7 = CalculateLocation();
            this.m_intDeckHingeIndex = num7;
            if (this.m_intDeckHingeIndex < 0)
            {
                System.Windows.MessageBox.Show($"Error in locating the deck hinge element!", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }

            // find range of data
            double dbMin1 = 0.0;
            double dbMax1 = 0.0;
            double dbMin2 = 0.0;
            double dbMax2 = 0.0;
            double dbX = 0.0;
            double dbY = 0.0;
            // Resets both axes so the new curve is not shown under the previous zoom or pan.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            
            Points = new List<DataPoint>();
            // Emptying Points2 erases any partly replayed curve whenever the selection changes.
            Points2 = new List<DataPoint>();
            m_strData = "";
            
            // Starts at step 1 and stores each point at i - 1, so step 1 becomes m_x[0] and the
            // text data has m_N lines.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                if (m_intResponseType == 0)
                {
                    dbX = msbDoc.m_dbDeckHingeDisp[i, num7];
                    dbY = msbDoc.m_dbDeckHingeForce[i, num7];
                }
                else if (m_intResponseType == 1)
                {
                    dbX = msbDoc.m_dbTimeHist[i];
                    dbY = msbDoc.m_dbDeckHingeForce[i, num7];
                }
                else if (m_intResponseType == 2)
                {
                    dbX = msbDoc.m_dbTimeHist[i];
                    dbY = msbDoc.m_dbDeckHingeDisp[i, num7];
                }
                
                m_x[i - 1] = dbX;
                m_y[i - 1] = dbY;
                
                Points.Add(new DataPoint(dbX, dbY));
                m_strData += string.Format("{0:g}  {1:g}\r\n", dbX, dbY);
                if (i == 1)
                {
                    dbMin1 = dbX;
                    dbMax1 = dbX;
                    dbMin2 = dbY;
                    dbMax2 = dbY;
                }
                else
                {
                    // Despite the names, dbMin1 and dbMin2 keep the largest value seen and dbMax1
                    // and dbMax2 the smallest; the assignments to m_dbMinX and the others below
                    // swap them back.
                    if (dbMin1 < dbX)
                    {
                        dbMin1 = dbX;
                    }
                    if (dbMax1 > dbX)
                    {
                        dbMax1 = dbX;
                    }
                    if (dbMin2 < dbY)
                    {
                        dbMin2 = dbY;
                    }
                    if (dbMax2 > dbY)
                    {
                        dbMax2 = dbY;
                    }
                }
            }

            double[] arrNice = new double[2];
            // niceRange writes its two results into arrNice[0] and arrNice[1], which replace the
            // smallest and largest value of each axis.
            msbDoc.niceRange(dbMax1, dbMin1, 5, arrNice);
            dbMax1 = arrNice[0];
            dbMin1 = arrNice[1];
            msbDoc.niceRange(dbMax2, dbMin2, 5, arrNice);
            dbMax2 = arrNice[0];
            dbMin2 = arrNice[1];

            m_dbMinX = dbMax1;
            m_dbMaxX = dbMin1;
            m_dbMinY = dbMax2;
            m_dbMaxY = dbMin2;
            this.oxyPlotData.Points = Points;
            this.oxyPlotData.Points2 = Points2;

            // Passing true makes OxyPlot re-read the bound series before redrawing.
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Returns the result column for the selected element. Edge elements use ((hinge * 2) +
        /// element) * 2, so combo hinge 1, edge element 2 gives ((1 * 2) + 1) * 2 = 6. Cables
        /// follow all edge columns: with 4 deck hinge elements, 3 cables on earlier active hinges
        /// and cable element 2 (index 1), the column is 4 * 2 + 3 + 1 = 12.
        /// </summary>
        private int CalculateLocation()
        {
            int i, j, k;
            int num4 = 0;
            // Sums the cable counts of the active hinges that come before the selected one in the
            // combo, giving its first cable's offset within the cable columns.
            if (m_intHingeNo > 0)
            {
                for (i = 0; i < m_intHingeNo; i++)
                {
                    j = m_intHingeNoMappingIndex[i];
                    if (msbDoc.m_intMultiSpanActivateDeckHinge[j] == 1)
                    {
                        num4 += msbDoc.m_intMultiSpanDeckHingeNumberOfCables[j];
                    }
                }
            }
            k = 0;
            int num6 = 2;
            if (m_intHingeElementNo == 0 || m_intHingeElementNo == 1)
            {
                k = ((m_intHingeNo * 2) + m_intHingeElementNo) * num6;
            }
            else if (m_intHingeElementNo >= 2)
            {
                int index = m_intHingeElementNo - 2;
                k = (msbDoc.m_intNumMultiSpanDeckHingeElement * num6) + (num4 + index);
            }
            return k;
        }

        /// <summary>
        /// Brings the main window forward and clears the document flag that marks this window as
        /// open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputDeckHingeResponseHistoryOpened = false;
        }

        /// <summary>
        /// Toggles replay. Stopping keeps m_intCurrentStep, so the next start resumes from that
        /// step.
        /// </summary>
        private void btnPlay_Click(System.Object sender, System.Windows.RoutedEventArgs e)
        {
            if (m_intDeckHingeIndex < 0)
            {
                System.Windows.MessageBox.Show($"Error in locating the deck hinge element!", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                return;
            }
            if (m_blPlaying)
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
                // Hinge, element and type pickers are disabled during replay, so
                // m_intDeckHingeIndex and m_intResponseType stay fixed while graData is drawn.
                enableControls(false);
                int i;
                double dbX = 0.0;
                double dbY = 0.0;
                int j = m_intDeckHingeIndex;

                // Refilled on each start with the same extraction as updatePlot; the last row is
                // left at zero and the ticks never read it.
                graData = new double[msbDoc.m_intNumOutStepsActual, 2];
                for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
                {
                    if (m_intResponseType == 0)
                    {
                        dbX = msbDoc.m_dbDeckHingeDisp[i, j];
                        dbY = msbDoc.m_dbDeckHingeForce[i, j];
                    }
                    else if (m_intResponseType == 1)
                    {
                        dbX = msbDoc.m_dbTimeHist[i];
                        dbY = msbDoc.m_dbDeckHingeForce[i, j];
                    }
                    else if (m_intResponseType == 2)
                    {
                        dbX = msbDoc.m_dbTimeHist[i];
                        dbY = msbDoc.m_dbDeckHingeDisp[i, j];
                    }
                    graData[i - 1, 0] = dbX;
                    graData[i - 1, 1] = dbY;
                }
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Redraws Points2 as the first m_intCurrentStep rows of graData, then advances one step
        /// and moves the step slider to match.
        /// </summary>
        private void dispatcherTimer_Tick(System.Object sender, System.EventArgs e)
        {

            // When the counter passes the last step, the timer stops and the counter resets to 1.
            // The rest of the tick still runs, drawing only the first point and leaving the
            // counter at 2.
            if (m_intCurrentStep > msbDoc.m_intNumOutStepsActual - 1)
            {
                m_intCurrentStep = 1;
                dispatcherTimer.Stop();
                btnPlay.Content = "Play";
                m_blPlaying = false;
                enableControls(true);
            }

            this.Points2 = new List<DataPoint>();

            for (int i = 0; i < m_intCurrentStep; i++)
            {
                double x = graData[i, 0];
                double y = graData[i, 1];                  
                this.Points2.Add(new DataPoint(x, y));
            }
            this.oxyPlotData.Points2 = Points2;
            oxyModel.InvalidatePlot(true);

            m_intCurrentStep++;
            // Setting the slider raises sldCurrStep_ValueChanged, which copies the value back into
            // m_intCurrentStep, clamped to the slider's range.
            sldCurrStep.Value = m_intCurrentStep;
        }

        /// <summary>
        /// Locks or unlocks the selection groups around replay.
        /// </summary>
        private void enableControls(bool enable)
        {
            grpHingeNo.IsEnabled = enable;
            grpHingeElement.IsEnabled = enable;
            grpType.IsEnabled = enable;
        }

        /// <summary>
        /// Lets the user jump the replay to another step; the fraction of the slider value is
        /// dropped.
        /// </summary>
        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_intCurrentStep = (int)sldCurrStep.Value;
        }

        private void sldSpeed_ValueChanged(System.Object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            double newMax = 1.0;
            double newMin = 200.0;

            // Maps slider value 1 to 200 ms and 1000 to 1 ms, so moving right speeds up the
            // replay; value 500 gives (499 * -199 / 999) + 200, about 100 ms.
            double factor = (newMax - newMin) / (sldSpeed.Maximum - sldSpeed.Minimum);
            double ms = (sldSpeed.Value - sldSpeed.Minimum) * factor + newMin;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)ms);
        }

        private void cboResponseType_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Skips selection events raised while Window_Loaded fills the combos.
            if (!m_blLoaded)
                return;
            if (cboResponseType.SelectedIndex >= 0)
            {
                m_intResponseType = cboResponseType.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Refills the element combo with the two edge elements and the cables of the hinge at this
        /// combo position, selects the first edge element and replots.
        /// </summary>
        private void cboHingeNo_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            if (cboHingeNo.SelectedIndex >= 0)
            {
                m_intHingeNo = cboHingeNo.SelectedIndex;
                cboHingeElement.Items.Clear();
                cboHingeElement.Items.Add("Edge Element 1");
                cboHingeElement.Items.Add("Edge Element 2");
                int j = 0;
                int num2 = 0;
                int i;
                // Counts active hinges until the count reaches the selected combo position, which
                // finds that hinge's full-list index.
                for (i = 0; i < msbDoc.m_intMultiSpanNumberOfDeckHinges; i++)
                {
                    if (msbDoc.m_intMultiSpanActivateDeckHinge[i] == 1)
                    {
                        num2++;
                        if (m_intHingeNo == num2 - 1)
                        {
                            for (j = 0; j < msbDoc.m_intMultiSpanDeckHingeNumberOfCables[i]; j++)
                            {
                                string str = $"Cable Element {j + 1:d}";
                                cboHingeElement.Items.Add(str);
                            }
                            break;
                        }
                    }
                }
                // Selecting index 0 here raises cboHingeElement_SelectionChanged, which also calls
                // updatePlot, so the plot is drawn twice.
                cboHingeElement.SelectedIndex = 0;
                m_intHingeElementNo = cboHingeElement.SelectedIndex;
                updatePlot();
            }
        }

        private void cboHingeElement_SelectionChanged(System.Object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            if (cboHingeElement.SelectedIndex >= 0)
            {
                m_intHingeElementNo = cboHingeElement.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Opens a modal text view of the points last built by updatePlot.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData childWindow = new ViewData
            {
                Owner = this,
                m_strData = this.m_strData
            };
            childWindow.ShowDialog();
        }
        
        /// <summary>
        /// Writes the current curve as a figure through the main window's gnuplot exporter, with
        /// the report's working folder as the current directory.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // A report session needs a report path, a Word application object and an open
            // document; if any is missing the user is told and nothing is written.
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                var result = System.Windows.MessageBox.Show("Please start Report Session first.", "DormeRex",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }
            // The figure files are created in the model folder's subfolder named after the file
            // name plus its suffix, which must already exist.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
            bool bIsLogFormat = false;
            // Passes the arrays, labels and title stored by the last updatePlot, so the figure
            // matches the plotted curve even while a replay is running.
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, bIsLogFormat))
            {
                System.Windows.MessageBox.Show("Failed to create figure.", "DormeRex",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("Figure has been created and added into Report File successfully.",
                    "DormeRex",
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            // Puts the working directory back to the model folder after either outcome.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }
    }
}
