/*
 * Shows how one selected pile responds along its depth: displacement, bending or torsional moment,
 * shear or axial force, acceleration, rotation, or curvature or axial strain. Each is plotted
 * against node elevation and read from result arrays held on msbDoc. The caller must set msbDoc
 * and mainWindow before the window loads. Window_Loaded sizes the buffers, fills the pile and step
 * combo boxes and draws the first plot. Each radio button, combo box and check box handler then
 * stores its choice in a field and calls updatePlot again, which rebuilds the series, the text
 * dump and the report buffers from scratch. ProfileMaxStep serves the "max" step mode, and
 * RecalculateSteps spreads the steps of the multi-line history profile.
 */
using OxyPlot;
using OxyPlot.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for PileResponseProfiles.xaml
    /// </summary>
    public partial class PileResponseProfiles : System.Windows.Window
    {
        public PileResponseProfiles()
        {
            InitializeComponent();

            // Starts on displacement (type 0), longitudinal (direction 0) and the first pile;
            // m_blLoaded stays false so handlers fired while the window is built return before
            // they touch msbDoc.
            m_intPileResponseType = 0;
            m_intPileResponseDirection = 0;
            m_intPileNo = 0;
            m_blLoaded = false;
            oxyPlotData = new OxyProfilePlotData();
            oxyPlotData.oxyLinePlotDynamicModelData = new OxyHistoryProfileLinePlotDynamicModelData();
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
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";

            // The plot binds to oxyPlotData, so later assignments to its Points, Points2 and axis
            // titles in updatePlot are what redraw the chart.
            this.DataContext = oxyPlotData;

            // Line1 draws Points, the pile profile; Line2 is dashed and draws Points2, which
            // updatePlot fills only for the imposed-displacement case.
            Line1.Color = Colors.Red;
            Line1.Width = 3;

            this.Line2.Color = Colors.Blue;
            this.Line2.LineStyle = OxyPlot.LineStyle.Dash;
            this.Line2.Width = 3;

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

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            this.oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
            this.oxyModel.LegendPosition = OxyPlot.LegendPosition.TopCenter;
        }

        /// <summary>
        /// Points holds the current profile as (response value, elevation) pairs; Points2 is the
        /// optional second series, empty or unused unless updatePlot's imposed-displacement
        /// condition holds.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> Points2 { get; private set; }

        /// <summary>
        /// Public fields assigned by the opener: Window_Loaded reads msbDoc at once and
        /// Window_Closed calls mainWindow.Activate, so both must be set before Show.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        public OxyProfilePlotData oxyPlotData;

        /// <summary>
        /// m_intColumnResponseStep selects which steps are plotted: 0 end step, 1 step of maximum
        /// response, 2 the step chosen in cboStep, 3 several steps drawn together in the history
        /// profile; it starts at 0 as a field default. m_intStep is the cboStep index used by mode
        /// 2.
        /// </summary>
        int m_intColumnResponseStep, m_intStep;

        /// <summary>
        /// One array per history-profile line, each shaped [node row, 0 = value / 1 = elevation];
        /// filled only in mode 3 and handed to LoadData with Title1 as the line labels.
        /// </summary>
        public double[][,] X1;

        public string[] Title1;

        private int numLines;

        /// <summary>
        /// m_N, m_x and m_y keep the last profile built by updatePlot and are what the report
        /// figure is drawn from; m_N is the number of valid entries.
        /// </summary>
        int m_N;

        double[] m_x, m_y;
        /// <summary>
        /// Index 0 is the value-axis title with unit, index 1 the elevation title, both passed on
        /// to createGNUPLOTeps.
        /// </summary>
        string[] m_axisLabel;

        bool m_blLoaded;

        string m_figTitle;

        int m_intPileNo, m_intPileResponseType, m_intPileResponseDirection;

        /// <summary>
        /// Integration points per pile element, used by the curvature index in updatePlot and
        /// ProfileMaxStep.
        /// </summary>
        int NumIntPointsPile;

        /// <summary>
        /// Plain-text dump of the plotted pairs, one "value  elevation" line per point, shown by
        /// btnViewData_Click.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// Upper bound on the number of lines in the mode 3 history profile.
        /// </summary>
        int maxNumLines = 22;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            // Plot border widths come from settings held on msbDoc.
            this.oxyModel.PlotAreaBorderThickness = new Thickness { Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom, Left = msbDoc.m_intPlotAreaBorderThickness_left, Right = msbDoc.m_intPlotAreaBorderThickness_right, Top = msbDoc.m_intPlotAreaBorderThickness_top };


            // Finds the largest soil-spring depth count over all supports 0..m_intNumberOfSpans so
            // the m_x/m_y buffers fit the longest pile; e.g. depths {5, 8, 6} give 8 nodes and m_N
            // = 16. updatePlot later overwrites m_intNumNodesEachPile with the selected pile's own
            // count.
            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[0];
            for (int i = 1; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                if (msbDoc.m_intNumNodesEachPile < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i])
                {
                    msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i];
                }
            }

            m_N = 2 * msbDoc.m_intNumNodesEachPile;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // Number of history-profile lines: the output step count capped at 22 and raised to at
            // least 2, e.g. 100 steps give 22 and 1 step gives 2.
            numLines = Math.Min(maxNumLines, msbDoc.m_intNumOutStepsActual);

            if (numLines < 2)
            {
                numLines = 2;
            }

            Title1 = new string[numLines];

            X1 = new double[numLines][,];

            // Builds the pile list in the same global order as the pile numbers used by
            // msbDoc.m_intSoilSpringPileNoToBentNo, so a combo index is passed straight to
            // updatePlot as PileNo. The two end supports contribute PilesX × PilesY piles each,
            // and every support in between contributes one pile per column of its bent.
            cboPileNo.Items.Clear();
            int cboSelIndex = -1;
            int PileNoOneBased = -1;
            for (int i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                {
                    for (int j = 0; j < msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i]; j++)
                    {
                        string temp;
                        temp = string.Format("Pile {0:d} of Abutment {1:d}", j + 1, i + 1);
                        PileNoOneBased = PileNoOneBased+1;
                        ComboBoxItem cboi;
                        cboi = new ComboBoxItem();
                        cboi.Content = temp;

                        // Items of a support whose m_intMultiSpanNoShaftFoundation flag is 1 are
                        // shown but disabled; cboSelIndex ends on the first enabled item, or stays
                        // -1 if none is enabled.
                        cboi.IsEnabled = (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 1) ? false : true;

                        if (cboi.IsEnabled==true && cboSelIndex<0)
                        {
                            cboSelIndex = PileNoOneBased;
                        }
                        cboPileNo.Items.Add(cboi);
                    }
                }
                else
                {
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns; j++)
                    {
                        string temp;
                        temp = string.Format("Pile {0:d} of Bent {1:d}", j + 1, i + 1);
                        PileNoOneBased = PileNoOneBased + 1;
                        ComboBoxItem cboi;
                        cboi = new ComboBoxItem();
                        cboi.Content = temp;
                        cboi.IsEnabled = (msbDoc.m_intMultiSpanNoShaftFoundation[i] == 1) ? false : true;
                        if (cboi.IsEnabled == true && cboSelIndex < 0)
                        {
                            cboSelIndex = PileNoOneBased;
                        }
                        cboPileNo.Items.Add(cboi);
                    }
                }
            }

            // Setting SelectedIndex here fires ComboBox_SelectionChanged, which returns early
            // because m_blLoaded is still false.
            cboPileNo.SelectedIndex = cboSelIndex;
            m_intPileNo = cboSelIndex;

            // Defaults to 2 integration points per element; a nonzero nonlinear column element
            // type takes the column integration-point count instead.
            NumIntPointsPile = 2;
            if (msbDoc.m_intNonlinearColumnElementType != 0)
                NumIntPointsPile = msbDoc.m_intNumIntPointsColumn;

            // First draw uses the default type, direction and step mode 0 (end step).
            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);

            // FEA type 3 with multi-support titles the window by the set number of the displayed
            // motion; type 2, or type 3 with advanced seismic analysis, titles it by the motion
            // name.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)//dynamic, multiple iterations, set
            {
                this.Title = "Pile Response Profiles - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                string motionNameNumberInfo =
                    string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);

                this.Title = "Pile Response Profiles - Motion: " + motionNameNumberInfo;
            }
            else
            {
                this.Title = "Pile Response Profiles";
            }

            // For FEA types 2 and 3 the step button is labelled as time; its content still
            // contains "TIME", which Step_Checked matches.
            if (msbDoc.m_intFEAType == 2 || msbDoc.m_intFEAType == 3)
            {
                rbtStep.Content = "Time (sec):";
            }

            // One entry per output step showing its time-history value, so a combo index equals a
            // step index. Index 1 is preselected when there are at least two steps, else 0, and
            // the box stays disabled until mode 2 is chosen.
            cboStep.Items.Clear();
            for (int i = 0; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                cboStep.Items.Add(string.Format("{0:g}", msbDoc.m_dbTimeHist[i]));
            }
            cboStep.SelectedIndex = Math.Min(1, cboStep.Items.Count - 1);
            m_intStep = cboStep.SelectedIndex;

            cboStep.IsEnabled = false;

            // Set last so selection changes made above do not trigger a replot before every buffer
            // and list is ready.
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the plot for response Type (0 displacement, 1 moment, 2 force, 3 acceleration,
        /// 4 rotation, 5 curvature/strain), Direction (0 longitudinal, 1 transverse, 2 vertical)
        /// and global PileNo, in the current step mode. It refills Points, Points2, X1, Title1,
        /// m_strData, m_x, m_y and m_N. The values come from msbDoc's result arrays, read per step
        /// and per node from the top index down.
        /// </summary>
        private void updatePlot(int Type, int Direction, int PileNo)
        {
            int i;
            int step;

            // Maps the pile to its support and sets msbDoc.m_intNumNodesEachPile to that support's
            // depth count; this shared field drives every loop below and ProfileMaxStep.
            int BentNo = msbDoc.m_intSoilSpringPileNoToBentNo[PileNo];
            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[BentNo];

            // Mode 3 shows the history-profile chart in place of the single plot and gives each
            // line a [nodes, 2] array. For moment and force the top node is skipped but one node
            // adds two points, so every type fills exactly one row per node.
            if (m_intColumnResponseStep == 3)
            {
                gdHistoryProfile.Visibility = Visibility.Visible;
                oxyModel.Visibility = Visibility.Hidden;
                oxyModel.Visibility = Visibility.Collapsed;

                for (i = 0; i < numLines; i++)
                {
                    if (Type == 1 || Type == 2)
                    {
                        X1[i] = new double[msbDoc.m_intNumNodesEachPile, 2];
                    }
                    else
                    {
                        X1[i] = new double[msbDoc.m_intNumNodesEachPile, 2];
                    }
                }

            }
            else
            {
                oxyModel.Visibility = Visibility.Visible;
                gdHistoryProfile.Visibility = Visibility.Hidden;
                gdHistoryProfile.Visibility = Visibility.Collapsed;
            }


            string strTitle = "";
            string strUnit = "";
            // Unit labels follow msbDoc.m_intUnit: 0 selects metric units, any other value
            // imperial. Direction 2 turns moment into torsional moment, shear into axial force and
            // curvature into axial strain, the last with no unit.
            if (Type == 0)
            {
                strTitle = "Displacement";

                strUnit = "(in)";

                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(m)";
                }
            }
            else if (Type == 1)
            {
                strTitle = "Bending moment";
                if (Direction == 2)
                {
                    strTitle = "Torsional moment";
                }

                strUnit = "(kip-ft)";

                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(kN-m)";
                }
            }
            else if (Type == 2)
            {
                strTitle = "Shear force";
                if (Direction == 2)
                {
                    strTitle = "Axial force";
                }

                strUnit = "(kip)";

                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(kN)";
                }
            }
            else if (Type == 3)
            {
                strTitle = "Acceleration";

                strUnit = "(g)";
            }
            else if (Type == 4)
            {
                strTitle = "Rotation";

                strUnit = "(rad)";
            }
            else if (Type == 5)
            {
                strTitle = "Curvature";

                strUnit = "(1/in)";

                if (msbDoc.m_intUnit == 0)
                {
                    strUnit = "(1/m)";
                }

                if (Direction == 2)
                {
                    strTitle = "Axial Strain";
                    strUnit = "";
                }
            }


            string strDirection = "";

            if (Direction == 0)
            {
                strDirection = "Longitudinal";
            }
            else if (Direction == 1)
            {
                strDirection = "Transverse";
            }
            else if (Direction == 2)
            {
                strDirection = "Vertical";
            }

            string strFigTitle = string.Format("{0} Reponse {1} Profile", strDirection, strTitle);

            Label lbtTitle = new Label();
            lbtTitle.Content = strFigTitle;

            string strXTitle = string.Format("{0} {1}", strTitle, strUnit);
            string strYTitle = "Elevation (ft)";

            if (msbDoc.m_intUnit == 0)
            {
                strYTitle = "Elevation (m)";
            }

            oxyPlotData.XTitle = strXTitle;
            oxyPlotData.YTitle = strYTitle;
            m_axisLabel[0] = strXTitle;
            m_axisLabel[1] = strYTitle;
            // The report title names the pile through the selected cboPileNo item rather than
            // through the PileNo argument.
            m_figTitle = strDirection + " " + strTitle + " Response Profile for " + cboPileNo.Items[cboPileNo.SelectedIndex];

            //plot the response profile

            int numPerPile_disp = 6;
            // Strides into the result arrays: numPerPile_disp (6) per node in m_dbPileDisp,
            // translations at offsets 0 to 2 and rotations at 3 to 5; numPerPile_accel (9) per
            // element in m_dbPileForce and m_dbPileForce2; numPerPile_frc (3) per node in
            // m_dbPileAcc.
            int numPerPile_frc = 3;
            int numPerPile_accel = 9;
            int numPerPile_elemFrc = 3;

            int numPiles_Longitudinal_long, numPiles_Transverse_long;
            int numPiles_Longitudinal_last, numPiles_Transverse_last;

            numPiles_Longitudinal_long = msbDoc.m_intMultiSpanNumOfPilesX[0];
            numPiles_Transverse_long = msbDoc.m_intMultiSpanNumOfPilesY[0];
            numPiles_Longitudinal_last = msbDoc.m_intMultiSpanNumOfPilesX[msbDoc.m_intNumberOfSpans];
            numPiles_Transverse_last = msbDoc.m_intMultiSpanNumOfPilesY[msbDoc.m_intNumberOfSpans];

            int numNodesPerColumn = msbDoc.m_intNumNodesEachPile;
            double val = 0;
            double val2 = 0;
            double ypos = 0;
            double vsy_pile = 0;
            double vsx_pile = 0;
            // A single step unless in mode 3, where each history line gets its own step.
            int[] displaySteps = new int[1];
            if (m_intColumnResponseStep == 3)
            {
                displaySteps = new int[numLines];
            }

            //reset the axis before use
            XAxis.InternalAxis.Reset();
            // Axes are reset and the series lists replaced so nothing from the previous selection
            // carries over.
            YAxis.InternalAxis.Reset();
            Points = new List<DataPoint>();
            Points2 = new List<DataPoint>();
            m_strData = "";

            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[BentNo];

            // Offsets of this pile's first node and first element within the output arrays; node
            // or element i of the pile sits at startNode + i or startEle + i.
            int startNode = msbDoc.m_intSoilSpringNodeOutputPositions[PileNo];
            int startEle = msbDoc.m_intSoilSpringEleOutputPositions[PileNo];

            int iLastCord = msbDoc.m_intNumNodesEachPile - 1;
            int pileNo = PileNo;

            // Mode 1 caches the peak step per pile, type and direction on msbDoc, with -1 meaning
            // not yet computed. Displacement and rotation are recomputed every time because they
            // are the only types whose values depend on chkIncludeGravity, so a cached step could
            // be stale.
            if (m_intColumnResponseStep == 1)
            {
                if (msbDoc.m_intPileResponseProfileMaxStep[pileNo, Type, Direction] == -1 || Type == 0 || Type == 4)
                {
                    msbDoc.m_intPileResponseProfileMaxStep[pileNo, Type, Direction] = ProfileMaxStep(pileNo, Type, Direction);
                }
                step = msbDoc.m_intPileResponseProfileMaxStep[pileNo, Type, Direction];
                displaySteps[0] = step;
            }
            else if (m_intColumnResponseStep == 2)
            {
                step = m_intStep;
                displaySteps[0] = step;
            }
            else if (m_intColumnResponseStep == 3)
            {

                // Mode 3 starts with steps 0, 1, 2 … and forces the last line to the final output
                // step; when there are more steps than lines, RecalculateSteps spreads the middle
                // ones across the run.
                step = msbDoc.m_intNumOutStepsActual-1;

                oxyPlotData.oxyLinePlotDynamicModelData.SetUpModel(strXTitle, strYTitle);
                oxyPlotData.oxyLinePlotDynamicModelData.ResetSeries();

                for (i = 0; i < displaySteps.GetLength(0); i++)
                {
                    displaySteps[i] = i;
                }
                displaySteps[numLines - 1] = msbDoc.m_intNumOutStepsActual - 1;

                if (numLines < msbDoc.m_intNumOutStepsActual)
                {
                    RecalculateSteps(displaySteps, msbDoc.m_intNumOutStepsActual);
                }
            }
            else if (m_intColumnResponseStep == 0)
            {
                // Mode 0 plots the final output step.
                step = msbDoc.m_intNumOutStepsActual-1;
                displaySteps[0] = step;
            }


            int ipos = 0;
            int ycount = 0;

            for (int i2 = 0; i2 < displaySteps.GetLength(0); i2++)
            {
                // Line labels use time in seconds for FEA type 2 and the step number otherwise.
                step = displaySteps[i2];

                if (msbDoc.m_intFEAType == 2)
                {
                    Title1[i2] = string.Format("{0:g} sec", msbDoc.m_dbTimeHist[step]);
                }
                else
                {
                    Title1[i2] = string.Format("Step {0:d}", step);
                }

                // In mode 3 the text dump gets a header per step, with a blank line between
                // blocks.
                if (m_intColumnResponseStep == 3)
                {
                    if (i2 != 0)
                    {
                        m_strData += string.Format("{0}", "\r\n");
                    }
                    m_strData += string.Format("{0}:\r\n", Title1[i2]);
                }

                // The point counters restart per step, so in mode 3 m_x, m_y and m_N end up
                // holding only the last step's profile.
                ipos = 0;
                ycount = 0;

                // Walks nodes from the highest index down to 0. For moment and force the top node
                // has no value of its own, since those are stored per element, so it is skipped
                // here and filled by the extra point added at node n - 2.
                for (i = (msbDoc.m_intNumNodesEachPile - 1); i >= 0; i--)
                {
                    if (i == msbDoc.m_intNumNodesEachPile - 1 && (Type == 1 || Type == 2))
                    {
                        continue;
                    }

                    // Flat offsets for node or element i, e.g. startNode 10 and i 3 give kk1 = 78,
                    // and direction 1 then reads displacement column 79. kk4 strides the
                    // soil-spring end displacements by 3 per node.
                    int kk1 = (startNode + i) * numPerPile_disp;
                    int kk2 = (startEle + i) * numPerPile_accel;
                    int kk3 = (startNode + i) * numPerPile_frc;
                    int kk4 = (startNode + i) * 3;
                    if (Type == 0)
                    {
                        val = 0;
                        // Only the longitudinal read is bounds-checked; when kk1 is past the array
                        // width the value stays 0.
                        if (Direction == 0 && kk1 < msbDoc.m_dbPileDisp.GetLength(1))
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1 + 1];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1 + 2];
                        }
                        // The gravity option adds the static gravity displacement at the same
                        // degree of freedom, which does not vary by step.
                        if (chkIncludeGravity.IsChecked == true)
                        {
                            val = val + msbDoc.m_dbPileDispGrav[kk1 + Direction];
                        }

                        // For foundation type 1 in FEA type 3 without multi-support, val2 takes
                        // the imposed soil-spring end displacement, drawn as the second series.
                        if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false)
                        {
                            val2 = msbDoc.m_dbSoilSpringEndDisp[step, kk4 + Direction];
                        }
                    }
                    else if (Type == 1)
                    {
                        // Moment reads element offsets 0, 3 or 6 and shear reads 1, 4 or 7. val
                        // comes from m_dbPileForce and val2 from m_dbPileForce2 for the same
                        // element.
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2];
                            val2 = msbDoc.m_dbPileForce2[step, kk2];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2 + 3];
                            val2 = msbDoc.m_dbPileForce2[step, kk2 + 3];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2 + 6];
                            val2 = msbDoc.m_dbPileForce2[step, kk2 + 6];
                        }
                    }
                    else if (Type == 2)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2 + 1];
                            val2 = msbDoc.m_dbPileForce2[step, kk2 + 1];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2 + 4];
                            val2 = msbDoc.m_dbPileForce2[step, kk2 + 4];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileForce[step, kk2 + 7];
                            val2 = msbDoc.m_dbPileForce2[step, kk2 + 7];
                        }
                    }
                    else if (Type == 3)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileAcc[step, kk3];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileAcc[step, kk3 + 1];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileAcc[step, kk3 + 2];
                        }
                    }
                    else if (Type == 4)
                    {
                        // Rotation maps direction 0 to rotational offset 4, direction 1 to 3 and
                        // direction 2 to 5; rotIncl repeats this map for the gravity term.
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1 + 4];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1 + 3];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileDisp[step, kk1 + 5];
                        }
                        int[] rotIncl = {4, 3, 5};
                        if (chkIncludeGravity.IsChecked == true)
                        {
                            val = val + msbDoc.m_dbPileDispGrav[kk1 + rotIncl[Direction]];
                        }
                    }
                    else if (Type == 5)
                    {
                        // Picks the first integration point of element i; the top node, which has
                        // no element of its own, uses the last point of the element below. E.g. 2
                        // points per element, startEle 0, 5 nodes: node 3 reads point 6, node 4
                        // reads point 2·4 − 1 = 7. Each point stores 3 components selected by
                        // Direction.
                        int k3 = (i + startEle) * NumIntPointsPile;
                        if (i == msbDoc.m_intNumNodesEachPile - 1)
                        {
                            k3 = (iLastCord + startEle) * NumIntPointsPile - 1;
                        }
                        val = msbDoc.m_dbPileSectionDeformation[step, k3 * 3 + Direction];
                    }

                    // At node n - 2, moment and force first add the second value of that element
                    // at the height of node n - 1, so an n-node pile yields n points.
                    if (i == msbDoc.m_intNumNodesEachPile - 2)
                    {
                        if (Type == 1 || Type == 2)
                        {
                            ypos = msbDoc.m_dbMultiSpanPileNodeHeights[BentNo, i + 1];

                            // Heights within 1e-5 of zero are snapped to 0.
                            if (Math.Abs(ypos) < 1e-5)
                            {
                                ypos = 0;
                            }

                            Points.Add(new DataPoint(val2, ypos));

                            if (m_intColumnResponseStep == 3)
                            {
                                X1[i2][ycount, 0] = val2;
                                X1[i2][ycount, 1] = ypos;
                                ycount = ycount + 1;
                            }

                            m_strData += string.Format("{0:g}  {1:g}\r\n", val2, ypos);

                            m_x[ipos] = val2;
                            m_y[ipos] = ypos;
                            ipos = ipos + 1;
                        }
                    }

                    vsy_pile = msbDoc.m_dbMultiSpanPileNodeHeights[BentNo, i];

                    if (Math.Abs(vsy_pile) < 1e-5)
                    {
                        vsy_pile = 0;
                    }

                    Points.Add(new DataPoint(val, vsy_pile));

                    if (m_intColumnResponseStep == 3)
                    {
                        X1[i2][ycount, 0] = val;
                        X1[i2][ycount, 1] = vsy_pile;
                        ycount = ycount + 1;
                    }

                    // Every plotted pair is written to the dump, to m_x/m_y for the report and, in
                    // mode 3, to X1.
                    m_strData += string.Format("{0:g}  {1:g}\r\n", val, vsy_pile);

                    m_x[ipos] = val;
                    m_y[ipos] = vsy_pile;
                    ipos = ipos + 1;

                    // The imposed-displacement series shares the pile's elevations, giving one
                    // Points2 entry per Points entry.
                    if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false && Type == 0)
                    {
                        Points2.Add(new DataPoint(val2, vsy_pile));
                    }
                }
            }

            // m_N becomes the number of points actually written for the last step.
            m_N = ipos;

            oxyPlotData.Points = Points;

            // Mode 3 hands all lines to the history chart and returns before the legend and
            // second-series setup, which apply only to the single plot.
            if (m_intColumnResponseStep == 3)
            {
                oxyPlotData.oxyLinePlotDynamicModelData.LoadData(X1, Title1);
                oxyModelHistoryProfile.InvalidatePlot(true);

                return;
            }

            // Legend titles are set only when the imposed series is shown; otherwise Points2 and
            // both titles are cleared so no second line or legend appears.
            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false && Type == 0)
            {
                oxyPlotData.Points2 = Points2;
                Line1.Title = "Pile";
                Line2.Title = "Imposed";
            }
            else
            {
                oxyPlotData.Points2 = null;
                Line1.Title = null;
                Line2.Title = null;
            }

            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Rewrites displaySteps in place with evenly spaced steps over 0..N-1, keeping entries 0,
        /// 1 and the last one. Entry k for 2 ≤ k ≤ L − 2 becomes round((N − 1)/(L − 2)·(k − 1)).
        /// E.g. N = 100 and L = 22 give spacing 4.95 and steps 0, 1, 5, 10, …, 94, 99. With L below
        /// 4 nothing changes.
        /// </summary>
        public void RecalculateSteps(int[] displaySteps, int N)
        {
            int L = displaySteps.GetLength(0);
            double[] displayStepX = new double[L];
            double s;
            int k;

            //equal space
            for (k = 0; k < L; k++)
            {
                displayStepX[k] = displaySteps[k]*1.0;

            }

            for (k = 2; k < L - 1; k++)
            {
                s = (N - 1) * 1.0 / (L - 2) * (k - 1);//include the first one
                displayStepX[k] = s;
                displaySteps[k] = (int)Math.Round(s);
            }
        }

        /// <summary>
        /// Returns the output step whose largest absolute response over the pile's nodes is
        /// greatest, for the same type, direction and node walk as updatePlot. For moment and force
        /// each node counts the larger of its two values. Because the comparison is strict, ties
        /// keep the earliest step, and 0 is returned when every value is zero. It also sets
        /// msbDoc.m_intNumNodesEachPile for the pile.
        /// </summary>
        public int ProfileMaxStep(int PileNo, int Type, int Direction)
        {
            int step;

            int maxStep;

            int numPerPile_disp = 6;
            int numPerPile_frc = 3;
            int numPerPile_accel = 9;

            double val = 0;
            double val2 = 0;
            double maxVal = 0;


            double maxValStep = 0;

            int StartNode, StartEle;

            maxStep = 0;

            int pileNo = PileNo;
            int BentNo = msbDoc.m_intSoilSpringPileNoToBentNo[pileNo];
            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[BentNo];

            int iLastCord = msbDoc.m_intNumNodesEachPile - 1;

            StartNode = msbDoc.m_intSoilSpringNodeOutputPositions[pileNo];
            StartEle = msbDoc.m_intSoilSpringEleOutputPositions[pileNo];

            for (step = 0; step < msbDoc.m_intNumOutStepsActual; step++)
            {
                maxVal = 0;

                for (int i = msbDoc.m_intNumNodesEachPile - 1; i >= 0; i--)
                {
                    if (i == msbDoc.m_intNumNodesEachPile - 1 && (Type == 1 || Type == 2))
                    {
                        continue;
                    }

                    int k1 = (StartNode + i) * numPerPile_disp;
                    int k2 = (StartEle + i) * numPerPile_accel;
                    int k3 = (StartNode + i) * numPerPile_frc;
                    if (Type == 0)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1 + 1];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1 + 2];
                        }
                        // Gravity is included exactly as in updatePlot, so the peak step depends
                        // on the checkbox state for displacement and rotation.
                        if (chkIncludeGravity.IsChecked == true)
                        {
                            val = val + msbDoc.m_dbPileDispGrav[k1 + Direction];
                        }
                    }
                    else if (Type == 1)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileForce[step, k2];
                            val2 = msbDoc.m_dbPileForce2[step, k2];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileForce[step, k2 + 3];
                            val2 = msbDoc.m_dbPileForce2[step, k2 + 3];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileForce[step, k2 + 6];
                            val2 = msbDoc.m_dbPileForce2[step, k2 + 6];
                        }
                    }
                    else if (Type == 2)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileForce[step, k2 + 1];
                            val2 = msbDoc.m_dbPileForce2[step, k2 + 1];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileForce[step, k2 + 4];
                            val2 = msbDoc.m_dbPileForce2[step, k2 + 4];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileForce[step, k2 + 7];
                            val2 = msbDoc.m_dbPileForce2[step, k2 + 7];
                        }
                    }
                    else if (Type == 3)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileAcc[step, k3];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileAcc[step, k3 + 1];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileAcc[step, k3 + 2];
                        }
                    }
                    else if (Type == 4)
                    {
                        if (Direction == 0)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1 + 4];
                        }
                        else if (Direction == 1)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1 + 3];
                        }
                        else if (Direction == 2)
                        {
                            val = msbDoc.m_dbPileDisp[step, k1 + 5];
                        }
                        int[] rotIncl = { 4, 3, 5 };
                        if (chkIncludeGravity.IsChecked == true)
                        {
                            val = val + msbDoc.m_dbPileDispGrav[k1 + rotIncl[Direction]];
                        }
                    }
                    else if (Type == 5)
                    {
                        int k4;
                        k4 = (i + StartEle) * NumIntPointsPile;
                        if (i == msbDoc.m_intNumNodesEachPile - 1)
                        {
                            k4 = (iLastCord + StartEle) * NumIntPointsPile - 1;
                        }
                        val = msbDoc.m_dbPileSectionDeformation[step, k4 * 3 + Direction];
                    }

                    // Force and moment take the larger magnitude of the two stored values before
                    // the per-step maximum.
                    if (Type == 1 || Type == 2)
                    {
                        val = Math.Max(Math.Abs(val), Math.Abs(val2));
                    }

                    if (Math.Abs(val) > maxVal)
                    {
                        maxVal = Math.Abs(val);
                    }
                }

                // Strict greater-than keeps the first step reaching the peak.
                if (maxVal > maxValStep)
                {
                    maxValStep = maxVal;
                    maxStep = step;
                }
            }

            return maxStep;
        }

        #region Controls event handling

        /// <summary>
        /// Maps the checked button's text to a type code by case-insensitive substring. The tests
        /// run in order DISP, MOMENT, FORCE, ACC, ROT, CURV/STRAIN, so the vertical labels
        /// "Torsional Moment", "Axial Force" and "Axial Strain" land on 1, 2 and 5. Text matching
        /// none of them leaves the type unchanged.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }

            var RbtType = sender as RadioButton;

            if (RbtType != null)
            {
                string strResponseType = RbtType.Content.ToString().ToUpper();

                if (strResponseType.IndexOf("DISP") != -1)
                {
                    m_intPileResponseType = 0;
                }
                else if (strResponseType.IndexOf("MOMENT") != -1)
                {
                    m_intPileResponseType = 1;
                }
                else if (strResponseType.IndexOf("FORCE") != -1)
                {
                    m_intPileResponseType = 2;
                }
                else if (strResponseType.IndexOf("ACC") != -1)
                {
                    m_intPileResponseType = 3;
                }
                else if (strResponseType.IndexOf("ROT") != -1)
                {
                    m_intPileResponseType = 4;
                }
                else if (strResponseType.IndexOf("CURV") != -1 || strResponseType.IndexOf("STRAIN") != -1)
                {
                    m_intPileResponseType = 5;
                }

                // Gravity is offered only for displacement and rotation, the two types to which
                // updatePlot adds it.
                chkIncludeGravity.IsEnabled = false;
                if (m_intPileResponseType == 0 || m_intPileResponseType == 4)
                {
                    chkIncludeGravity.IsEnabled = true;
                }

                updatePlot(m_intPileResponseType,m_intPileResponseDirection, m_intPileNo);
            }
        }

        /// <summary>
        /// Sets the direction code from the button text and relabels the moment, force and
        /// curvature buttons. The new labels still contain MOMENT, FORCE or STRAIN, so
        /// ResponseType_Checked keeps mapping them to the same type codes.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }

            var RbtType = sender as RadioButton;

            if (RbtType != null)
            {
                string strDirection = RbtType.Content.ToString().ToUpper();

                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";
                rbtCurvature.Content = "Curvature";

                if (strDirection.IndexOf("LONG") != -1)
                {
                    m_intPileResponseDirection = 0;
                }
                else if (strDirection.IndexOf("TRAN") != -1)
                {
                    m_intPileResponseDirection = 1;
                }
                else if (strDirection.IndexOf("VERT") != -1)
                {
                    m_intPileResponseDirection = 2;

                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                    rbtCurvature.Content = "Axial Strain";
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);
            }
        }

        /// <summary>
        /// Sets the step mode from the button text; "SELECTED" is tested before "STEP"/"TIME", so a
        /// label containing both maps to mode 3 and not mode 2.
        /// </summary>
        private void Step_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }

            var RbtType = sender as RadioButton;

            if (RbtType != null)
            {
                string strBtnStep = RbtType.Content.ToString().ToUpper();

                if (strBtnStep.IndexOf("END") != -1)
                {
                    m_intColumnResponseStep = 0;
                }
                else if (strBtnStep.IndexOf("MAX") != -1)
                {
                    m_intColumnResponseStep = 1;
                }
                else if (strBtnStep.IndexOf("SELECTED") != -1)
                {
                    m_intColumnResponseStep = 3;
                }
                else if (strBtnStep.IndexOf("STEP") != -1 || strBtnStep.IndexOf("TIME") != -1)
                {
                    m_intColumnResponseStep = 2;
                }

                // The step combo box is usable only in mode 2, and the report button is disabled
                // in mode 3.
                if (m_intColumnResponseStep == 2)
                {
                    cboStep.IsEnabled = true;
                }
                else
                {
                    cboStep.IsEnabled = false;
                }

                if (m_intColumnResponseStep == 3)
                {
                    btnAddFigureToReport.IsEnabled = false;
                }
                else
                {
                    btnAddFigureToReport.IsEnabled = true;
                }

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);
            }
        }

        /// <summary>
        /// Stores the chosen step index and replots.
        /// </summary>
        private void cboStep_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }

            m_intStep = cboStep.SelectedIndex;
            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);
        }

        /// <summary>
        /// Tracks the chosen pile; a cleared selection (-1) is ignored so updatePlot never gets a
        /// negative pile number from here.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (m_blLoaded == false)
            {
                return;
            }

            if (cboPileNo.SelectedIndex >= 0)
            {
                m_intPileNo = cboPileNo.SelectedIndex;
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);
            }
        }

        /// <summary>
        /// Returns focus to the main window and clears msbDoc.m_blOutputPileResponseProfileOpened.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputPileResponseProfileOpened = false;
        }

        #endregion

        /// <summary>
        /// Shows the current text dump in a modal ViewData dialog owned by this window.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;
            viewData.ShowDialog();
        }

        /// <summary>
        /// Needs a non-empty report path and non-null m_oWord and m_oDoc on msbDoc; otherwise it
        /// shows a message and stops. The figure is built from the last profile in m_x/m_y with the
        /// current axis labels and title.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0||msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The current directory is switched to the model folder plus file name and suffix
            // while the figure is created, then set back to the model folder.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            bool blPlotByDots = false;

            if (mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, blPlotByDots) == false)
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        /// <summary>
        /// Replots so the gravity term is added or removed at once.
        /// </summary>
        private void chkIncludeGravity_Click(object sender, RoutedEventArgs e)
        {
           updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo);
        }
    }
}
