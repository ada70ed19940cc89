/*
 * A WPF window that plots pile response time histories read from arrays on the shared msbDoc
 * object, and can draw a spectral acceleration curve derived from one of them. The opener must set
 * msbDoc and mainWindow before the Loaded event, because Window_Loaded reads them to size the step
 * buffers, fill the pile and elevation lists and draw the first plot. Each selection handler
 * stores its choice in a selection field and calls updatePlot. updatePlot rebuilds the point
 * lists, the axis labels, the figure title, the m_x/m_y arrays and the text in m_strData. The
 * view-data and report buttons reuse those results. Handlers that check m_blLoaded do nothing
 * until loading has finished.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using OxyPlot;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    public partial class PileResponseHistories : Window
    {
        /// <summary>
        /// Series for the linear chart. updatePlot replaces it with a new list on each call and
        /// hands the new list to oxyPlotData, so the binding sees a new object rather than a
        /// changed one.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        /// <summary>
        /// Second series, holding the imposed soil-spring end displacement. It is only filled for
        /// foundation type 1 with FEA type 3, no multi-support and response type 0.
        /// </summary>
        public IList<DataPoint> Points2 { get; private set; }
        /// <summary>
        /// Spectral acceleration against period, filled only when the response type is 5.
        /// </summary>
        public IList<DataPoint> PointsLog { get; private set; }

        /// <summary>
        /// Text of the current plot. Time series rows hold time and value separated by tabs and end
        /// in CRLF; spectrum rows hold period and acceleration separated by two spaces.
        /// </summary>
        public string m_strData = "";

        /// <summary>
        /// One less than msbDoc.m_intNumOutStepsActual, because updatePlot starts at step 1 and
        /// stores step j at index j-1.
        /// </summary>
        int m_N;
        string[] m_axisLabel;

        bool m_blLoaded;
        string m_figTitle;
        /// <summary>
        /// Current selection. The response type uses the codes 0 to 6 handled in updatePlot.
        /// Direction is 0 longitudinal, 1 transverse, 2 vertical. The pile number is the index in
        /// cboPileNo across all abutments and bents. The elevation number counts down from the top
        /// node.
        /// </summary>
        int m_intPileNo, m_intPileResponseDirection, m_intPileResponseType, m_intElevationNo;
        /// <summary>
        /// Abscissa and ordinate of the last plotted time series. The spectrum calculation and
        /// btnAddFigureToReport_Click read them.
        /// </summary>
        double[] m_x, m_y;

        /// <summary>
        /// Must be assigned by the opener before the window loads; Window_Closed and the report
        /// button call into it.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        /// <summary>
        /// Source of all model data and results. It must be set before Loaded, since Window_Loaded
        /// dereferences it straight away.
        /// </summary>
        public DormeRexDoc msbDoc;

        public OxyPlotData oxyPlotData;

        public GroundMotions groundMotions;

        /// <summary>
        /// Integration points per pile element, used as the stride into the section deformation
        /// array for curvature and strain. It is 2 unless a nonlinear column element type is
        /// selected.
        /// </summary>
        int NumIntPointsPile;

        public PileResponseHistories()
        {
            InitializeComponent();

            m_intPileResponseType = 0;
            m_intPileResponseDirection = 0;
            m_intPileNo = 0;
            m_intElevationNo = 0;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();
            Points = new List<DataPoint> { new DataPoint(0, 4), new DataPoint(10, 13), new DataPoint(20, 15), new DataPoint(30, 16), new DataPoint(40, 12), new DataPoint(50, 12) };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // The chart binds to oxyPlotData, so later plots are shown by reassigning its Points
            // and Points2 properties.
            this.DataContext = oxyPlotData;

            Line1.Color = Colors.Red;
            Line1.Width = 3;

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

            oxyModel.PlotAreaBackground = Brushes.White;

            // Line2 is the dashed blue series that carries Points2, the imposed displacement.
            Line1Log.Color = Colors.Red;
            Line1Log.Width = 3;
            Line2.Color = Colors.Blue;
            Line2.LineStyle = OxyPlot.LineStyle.Dash;
            Line2.Width = 3;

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
            XLogAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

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
            YAxisLog.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            // Supplies cdm2, which updatePlot calls once per period to build the spectrum.
            groundMotions = new GroundMotions();
        }

        /// <summary>
        /// Runs once after msbDoc is available. It sets up buffers and lists, draws the first plot,
        /// and only then sets m_blLoaded.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Ticks are on the inside
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            XLogAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxisLog.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            // The border widths come from document settings and are applied to both the linear and
            // the log chart.
            oxyModel.PlotAreaBorderThickness = new Thickness(msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_top,
                msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_bottom);
            oxyModelLog.PlotAreaBorderThickness = new Thickness(msbDoc.m_intPlotAreaBorderThickness_left, msbDoc.m_intPlotAreaBorderThickness_top,
                msbDoc.m_intPlotAreaBorderThickness_right, msbDoc.m_intPlotAreaBorderThickness_bottom);

            // Requires at least one output step. With zero steps m_N is -1 and the array
            // allocation throws.
            m_N = msbDoc.m_intNumOutStepsActual - 1;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // Populate the pile number combo box
            cboPileNo.Items.Clear();
            // ii is the running combo index, which is also the global pile number that updatePlot
            // looks up in m_intSoilSpringPileNoToBentNo. firstEnabledIndex stays -1 until an
            // enabled pile is found.
            int firstEnabledIndex = -1;
            int ii = -1;
            for (int i = 0; i < msbDoc.m_intNumberOfSpans + 1; i++)
            {
                // Supports 0 and m_intNumberOfSpans are abutments, with X times Y piles each.
                // Interior supports are bents whose pile count comes from bent mesh data at i-1.
                // Example: with 2 spans, supports 0 and 2 are abutments and support 1 reads
                // m_lstBentMeshData[0].
                if (i == 0 || i == msbDoc.m_intNumberOfSpans)
                {
                    for (int j = 0; j < msbDoc.m_intMultiSpanNumOfPilesX[i] * msbDoc.m_intMultiSpanNumOfPilesY[i]; j++)
                    {
                        string strTemp = string.Format("Pile {0:d} of Abutment {1:d}", j + 1, i + 1);
                        ii = ii + 1;
                        var x = new ComboBoxItem();
                        x.Content = strTemp;
                        // Piles of supports flagged 1 for no shaft foundation are still listed but
                        // disabled, so combo indices stay aligned with the global pile numbering.
                        x.IsEnabled = (msbDoc.m_intMultiSpanNoShaftFoundation[i] != 1);
                        if (x.IsEnabled && firstEnabledIndex < 0)
                        {
                            firstEnabledIndex = ii;
                        }
                        cboPileNo.Items.Add(x);
                    }
                }
                else
                {
                    for (int j = 0; j < msbDoc.m_lstBentMeshData[i - 1].NumberOfColumns; j++)
                    {
                        string strTemp = string.Format("Pile {0:d} of Bent {1:d}", j + 1, i + 1);
                        ii = ii + 1;
                        var x = new ComboBoxItem();
                        x.Content = strTemp;
                        x.IsEnabled = (msbDoc.m_intMultiSpanNoShaftFoundation[i] != 1);
                        if (x.IsEnabled && firstEnabledIndex < 0)
                        {
                            firstEnabledIndex = ii;
                        }
                        cboPileNo.Items.Add(x);
                    }
                }
            }
            cboPileNo.SelectedIndex = firstEnabledIndex;
            m_intPileNo = firstEnabledIndex;

            // The elevation list must be filled before the first plot, because updatePlot reads
            // cboElevation's selection for the figure title.
            UpdateElevationInfo(m_intPileNo);

            cboElevation.SelectedIndex = 0;

            // Two points per element by default; a nonzero nonlinear column element type uses the
            // document's column integration point count instead.
            NumIntPointsPile = 2;
            if (msbDoc.m_intNonlinearColumnElementType != 0)
            {
                NumIntPointsPile = msbDoc.m_intNumIntPointsColumn;
            }
            // Selection events raised while the lists were being filled returned early because
            // m_blLoaded is still false; this call draws the first plot.
            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);

            // FEA type 3 with multi-support shows the displayed set number. FEA type 2, or type 3
            // with advanced seismic analysis, shows the current motion name.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                this.Title = "Pile Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                string strTemp = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Pile Response Time Histories - Motion: " + strTemp;
            }
            else
            {
                this.Title = "Pile Response Time Histories";
            }

            // From here on the selection handlers respond.
            m_blLoaded = true;
        }

        /// <summary>
        /// Builds axis labels and the title, then reads one value per output step from the document
        /// result arrays for the chosen pile node or element. Type codes: 0 displacement, 1 moment,
        /// 2 force, 3 acceleration, 4 rotation, 5 spectral acceleration, 6 curvature or strain.
        /// Unit 0 gives SI labels, otherwise US units.
        /// </summary>
        private void updatePlot(int Type, int Direction, int PileNo, int ElevationNo)
        {
            string strTemp, strTemp2;
            strTemp = "";
            strTemp2 = "";
            if (Type == 0)
            {
                strTemp = "Displacement";
                strTemp2 = "(in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strTemp2 = "(m)";
                }
            }
            else if (Type == 1)
            {
                strTemp = "Bending moment";
                // For the vertical direction, moment is labelled as torsion and shear as axial
                // force, matching the renamed radio buttons in Direction_Checked.
                if (Direction == 2)
                {
                    strTemp = "Torsional moment";
                }
                strTemp2 = "(kip-ft)";
                if (msbDoc.m_intUnit == 0)
                {
                    strTemp2 = "(kN-m)";
                }
            }
            else if (Type == 2)
            {
                strTemp = "Shear force";
                if (Direction == 2)
                {
                    strTemp = "Axial force";
                }
                strTemp2 = "(kip)";
                if (msbDoc.m_intUnit == 0)
                {
                    strTemp2 = "(kN)";
                }
            }
            else if (Type == 3)
            {
                strTemp = "Acceleration";
                strTemp2 = "(g)";
            }
            else if (Type == 4)
            {
                strTemp = "Rotation";
                strTemp2 = "(rad)";
            }
            else if (Type == 5)
            {
                strTemp = "Acceleration";
                strTemp2 = "(g)";
            }
            else if (Type == 6)
            {
                strTemp = "Curvature";
                strTemp2 = "(1/in)";
                if (msbDoc.m_intUnit == 0)
                {
                    strTemp2 = "(1/m)";
                }
                if (Direction == 2)
                {
                    strTemp = "Axial Strain";
                    strTemp2 = "";
                }
            }

            string strTemp4 = "";
            if (Direction == 0)
            {
                strTemp4 = "Longitudinal";
            }
            else if (Direction == 1)
            {
                strTemp4 = "Transverse";
            }
            else if (Direction == 2)
            {
                strTemp4 = "Vertical";
            }

            string strTitle = string.Format("{0} Reponse {1} Profile", strTemp4, strTemp);
            Label lb = new Label();
            lb.Content = strTitle;
            string strTemp3 = string.Format("{0} {1}", strTemp, strTemp2);
            string strX = "Time (sec)";
            // FEA type 0, or type 3 with pseudo-static time history input, uses step numbers on
            // the x axis rather than time.
            if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
            {
                strX = "Step";
            }
            if (Type == 5)
            {
                strX = "Period (sec)";
            }
            oxyPlotData.XTitle = strX;
            oxyPlotData.YTitle = strTemp3;

            m_axisLabel[0] = strX;
            m_axisLabel[1] = strTemp3;

            //for pile x at elevation z
            if (cboElevation.SelectedIndex >= 0 && cboPileNo.SelectedIndex >= 0)
            {
                // m_figTitle only changes when both lists have a selection; otherwise the previous
                // title is kept for the report figure.
                m_figTitle = strTemp4 + " " + strTemp + " Response Time History at Elevation of " + cboElevation.Items[cboElevation.SelectedIndex].ToString() + " for " + ((ComboBoxItem)cboPileNo.Items[cboPileNo.SelectedIndex]).Content;
            }

            int j, ndisp, nacc, nforce2;
            // Strides into the flat result rows. For node index 5, the displacement columns start
            // at 30, the acceleration columns at 15, and the force columns of element 5 at 45.
            int m = 6 * 1;      // 6 dofs (translations and rotations) per node per pile (ndime)
            int nr = 9;         // beam-column element force components per pile element
            int na = 3 * 1;     // 3 dofs (acceleration) per node per pile (ndime)
            int nd = 3 * 1;
            double t = 0, y = 0, y2 = 0;
            double ya = 0;

            // Resetting the internal axes lets the new series set its own range instead of keeping
            // the last zoom.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            XLogAxis.InternalAxis.Reset();
            YAxisLog.InternalAxis.Reset();

            Points = new List<DataPoint>();
            Points2 = new List<DataPoint>();
            PointsLog = new List<DataPoint>();
            m_strData = "";

            // Writes the node count of this pile's bent back onto the shared document, the same
            // value UpdateElevationInfo sets.
            int BentNo = msbDoc.m_intSoilSpringPileNoToBentNo[PileNo];

            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[BentNo];

            // pi and pr are the pile's first node and first element positions in the output
            // arrays; node and element offsets are added to them.
            int pi = msbDoc.m_intSoilSpringNodeOutputPositions[PileNo];
            int pr = msbDoc.m_intSoilSpringEleOutputPositions[PileNo];

            int spi = msbDoc.m_intNumNodesEachPile - 1;
            // Elevation 0 is the top node. Example: 10 nodes gives spi 9, so elevation 0 reads
            // node 9 and elevation 9 reads node 0.
            int NodeNo = spi - ElevationNo;

            // Divert to pnlOxyModel or pnlOxyModelLog based on response type selection
            if (Type == 5)
            {
                // Type 5 shows the log chart panel and collapses the linear one; every other type
                // does the reverse.
                pnlOxyModelLog.Visibility = System.Windows.Visibility.Visible;
                pnlOxyModel.Visibility = System.Windows.Visibility.Hidden;
                pnlOxyModel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                pnlOxyModel.Visibility = System.Windows.Visibility.Visible;
                pnlOxyModelLog.Visibility = System.Windows.Visibility.Hidden;
                pnlOxyModelLog.Visibility = System.Windows.Visibility.Collapsed;
            }

            // A header row is written only when the pile and imposed columns are both produced
            // below.
            if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false && Type == 0 && msbDoc.m_intNumOutStepsActual >= 1)
            {
                m_strData = "Time\tPile\tImposed\r\n";
            }

            // Step 0 is skipped, so m_N values are stored.
            for (j = 1; j < msbDoc.m_intNumOutStepsActual; j++)
            {
                t = msbDoc.m_dbTimeHist[j];
                ndisp = (pi + NodeNo) * m;
                nforce2 = (pr + NodeNo) * nr;       // beam-column element force
                nacc = (pi + NodeNo) * na;
                if (ElevationNo == 0)
                {
                    // At the top elevation, the node index would point past the last element; the
                    // last element, pr plus nodes minus 2, is used instead. Example: 10 nodes
                    // gives element offset 8.
                    nforce2 = (pr + msbDoc.m_intNumNodesEachPile - 2) * nr;     // beam-column element force
                }
                if (Type == 0)
                {
                    if (Direction == 0 && ndisp < msbDoc.m_dbPileDisp.GetLength(1))
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp];
                    }
                    else if (Direction == 1)
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp + 1];
                    }
                    else if (Direction == 2)
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp + 2];
                    }
                    // Setting for adding gravtiy displacement
                    if (chkIncludeGravity.IsChecked == true)
                    {
                        // The gravity offset is one static value per degree of freedom, added to
                        // every step.
                        y = y + msbDoc.m_dbPileDispGrav[ndisp + Direction];
                    }
                    if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false)
                    {
                        int ns = (pi + NodeNo) * nd;
                        // Soil spring end displacements use 3 columns per node, so this index
                        // follows the same node as ndisp but with stride nd.
                        y2 = msbDoc.m_dbSoilSpringEndDisp[j, ns + Direction];
                    }
                }
                else if (Type == 1)
                {
                    // Each element has nr = 9 force columns. Moments are read at offsets 0, 3 and
                    // 6, and shear or axial force at 1, 4 and 7. A second value ya is also read
                    // from m_dbPileForce2 at the same column.
                    if (Direction == 0)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2]; ya = msbDoc.m_dbPileForce2[j, nforce2];
                    }
                    else if (Direction == 1)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2 + 3]; ya = msbDoc.m_dbPileForce2[j, nforce2 + 3];
                    }
                    else if (Direction == 2)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2 + 6]; ya = msbDoc.m_dbPileForce2[j, nforce2 + 6];
                    }
                }
                else if (Type == 2)
                {
                    if (Direction == 0)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2 + 1]; ya = msbDoc.m_dbPileForce2[j, nforce2 + 1];
                    }
                    else if (Direction == 1)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2 + 4]; ya = msbDoc.m_dbPileForce2[j, nforce2 + 4];
                    }
                    else if (Direction == 2)
                    {
                        y = msbDoc.m_dbPileForce[j, nforce2 + 7]; ya = msbDoc.m_dbPileForce2[j, nforce2 + 7];
                    }
                }
                else if (Type == 3 || Type == 5)
                {
                    if (Direction == 0)
                    {
                        y = msbDoc.m_dbPileAcc[j, nacc];
                    }
                    else if (Direction == 1)
                    {
                        y = msbDoc.m_dbPileAcc[j, nacc + 1];
                    }
                    else if (Direction == 2)
                    {
                        y = msbDoc.m_dbPileAcc[j, nacc + 2];
                    }
                }
                else if (Type == 4)
                {
                    // Rotation columns are offsets 3 to 5 of the node. Longitudinal reads offset 4
                    // and transverse reads offset 3, and indexperm repeats that mapping for the
                    // gravity term.
                    if (Direction == 0)
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp + 4];
                    }
                    else if (Direction == 1)
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp + 3];
                    }
                    else if (Direction == 2)
                    {
                        y = msbDoc.m_dbPileDisp[j, ndisp + 5];
                    }
                    // Setting for adding gravtiy displacement
                    if (chkIncludeGravity.IsChecked == true)
                    {
                        int[] indexperm = { 4, 3, 5 };
                        y = y + msbDoc.m_dbPileDispGrav[ndisp + indexperm[Direction]];
                    }
                }
                else if (Type == 6)
                {
                    // Section deformations have NumIntPointsPile points per element and 3
                    // components per point. The top elevation uses the last point of the last
                    // element. Example: 2 points, spi 9, pr 0 gives point 17, the second point of
                    // element 8.
                    int nforce3 = (NodeNo + pr) * NumIntPointsPile;
                    if (ElevationNo == 0)
                    {
                        nforce3 = (spi + pr) * NumIntPointsPile - 1;
                    }
                    y = msbDoc.m_dbPileSectionDeformation[j, nforce3 * 3 + Direction];
                }

                if (ElevationNo == 0)
                {
                    if (Type == 1 || Type == 2)
                    {
                        // At the top elevation, moment and force come from m_dbPileForce2 rather
                        // than m_dbPileForce.
                        y = ya;
                    }
                }

                // m_x and m_y are filled for every type, including 5, because the spectrum is
                // computed from them after the loop.
                m_x[j - 1] = t;
                m_y[j - 1] = y;

                if (Type != 5)
                {
                    // m_strData grows by string concatenation, one row per step.
                    Points.Add(new DataPoint(t, y));

                    m_strData = m_strData + string.Format("{0:g}\t{1:g}", t, y);
                    if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false && Type == 0)
                    {
                        Points2.Add(new DataPoint(t, y2));
                        m_strData = m_strData + string.Format("\t{0:g}", y2);
                    }
                    m_strData = m_strData + string.Format("\r\n");
                }
            }

            // Create Spectral Acceleration Curve if Type==5 and append to PointsLog property
            if (Type == 5)
            {
                // Resamples the record at 0.005 s with msbDoc.Interp up to the last time, with at
                // least one sample. Example: a 20 s record gives 4000 samples at 0 to 19.995 s.
                double[] ddbase = null;
                double tdisp = m_x[m_x.Length - 1];
                double dt2 = 0.005;
                int nstep2 = (int)(tdisp / dt2);
                if (nstep2 < 1) nstep2 = 1;
                ddbase = new double[nstep2];

                for (j = 0; j < nstep2; j++)
                {
                    double tmax = dt2 * j;
                    ddbase[j] = msbDoc.Interp(m_x, m_y, tmax, m_N);
                }

                // The spectrum uses 1001 periods from 0.01 s to 10.01 s, with per = (j+1)*0.01,
                // and a damping ratio of 0.05.
                int num = 1001;
                double dt = 0.010;
                double[] df = new double[6];
                double dnpsec1 = 1.0;
                double dnpsec = 0.05;     // the damping ratio (e.g, 5.00%)
                double grav = 980.6;      // gravity in cm / (sec * sec)
                double dPi = Math.Acos(-1.0);
                double[] y1 = new double[num];
                double[] sa = new double[num];
                double[] sv = new double[num];
                double[] sd = new double[num];

                // Unit 1 passes gravity in in/s²; otherwise the cm/s² value is used. grav is also
                // given to cdm2.
                if (msbDoc.m_intUnit == 1)
                {
                    grav = 386.4;   // gravity in in / (sec * sec)
                }

                for (j = 0; j < num; j++)
                {
                    double per = (j + 1) * dt;
                    int k = -1;
                    groundMotions.cdm2(ddbase, per, dt2, nstep2, ref df, dnpsec1, dnpsec, k, grav);
                    y1[j] = per;
                    // df[0] is taken as spectral displacement, and Sa = df[0]·(2π/T)²/grav in g.
                    // Example: T = 1 s, df[0] = 1 in and grav 386.4 give about 39.48/386.4 ≈ 0.102
                    // g.
                    sa[j] = df[0] * (2.0 * dPi / per) * (2.0 * dPi / per) / grav;
                    sv[j] = df[0] * (2.0 * dPi / per);
                    sd[j] = df[0];

                    PointsLog.Add(new DataPoint(y1[j], sa[j]));

                    m_strData = m_strData + string.Format("{0:g}  {1:g}\r\n", y1[j], sa[j]);
                }
                // Only the bound list is swapped; the log panel was already made visible above.
                oxyPlotData.Points = PointsLog;
            }
            else
            {
                oxyPlotData.Points = Points;
                if (msbDoc.m_intFoundationType == 1 && msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport == false && Type == 0)
                {
                    // The imposed series and line titles are set only in the single-support case
                    // that filled Points2. Otherwise Points2 and the titles are cleared.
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
            }

            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Maps the radio button label to a type code by keyword. SPEC is tested before ACC so a
        /// spectral acceleration label maps to 5, not 3. A label matching no keyword keeps the
        /// previous type.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                string strTemp = rb.Content.ToString().ToUpper();
                if (strTemp.IndexOf("DISP") != -1)
                {
                    m_intPileResponseType = 0;
                }
                else if (strTemp.IndexOf("MOMENT") != -1)
                {
                    m_intPileResponseType = 1;
                }
                else if (strTemp.IndexOf("FORCE") != -1)
                {
                    m_intPileResponseType = 2;
                }
                else if (strTemp.IndexOf("SPEC") != -1)
                {
                    m_intPileResponseType = 5;
                }
                else if (strTemp.IndexOf("ACC") != -1)
                {
                    m_intPileResponseType = 3;
                }
                else if (strTemp.IndexOf("ROT") != -1)
                {
                    m_intPileResponseType = 4;
                }
                else if (strTemp.IndexOf("CURV") != -1 || strTemp.IndexOf("STRAIN") != -1)
                {
                    m_intPileResponseType = 6;
                }
                // The gravity checkbox is enabled only for displacement and rotation, the two
                // types that add m_dbPileDispGrav in updatePlot.
                chkIncludeGravity.IsEnabled = false;
                if (m_intPileResponseType == 0 || m_intPileResponseType == 4)
                {
                    chkIncludeGravity.IsEnabled = true;
                }
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded) return;

            RadioButton rb = sender as RadioButton;
            if (rb != null)
            {
                string strTemp = rb.Content.ToString().ToUpper();

                // Labels are reset on every change; the vertical branch then renames them to
                // torsion, axial force and axial strain, matching updatePlot's vertical titles.
                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";
                rbtCurvature.Content = "Curvature";

                if (strTemp.IndexOf("LONG") != -1)
                {
                    m_intPileResponseDirection = 0;
                }
                else if (strTemp.IndexOf("TRAN") != -1)
                {
                    m_intPileResponseDirection = 1;
                }
                else if (strTemp.IndexOf("VERT") != -1)
                {
                    m_intPileResponseDirection = 2;

                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                    rbtCurvature.Content = "Axial Strain";
                }
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;

            if (cboPileNo.SelectedIndex >= 0)
            {
                m_intPileNo = cboPileNo.SelectedIndex;

                // Setting cboElevation.SelectedIndex to 0 inside UpdateElevationInfo raises
                // cboElevation_SelectionChanged, which resets m_intElevationNo to 0 and plots. The
                // call below then plots again for the new pile.
                UpdateElevationInfo(m_intPileNo);

                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        /// <summary>
        /// Fills cboElevation with the node heights of the pile's bent, from the top node down, so
        /// a combo index equals the ElevationNo that updatePlot turns into a node. Heights use six
        /// significant digits, in metres for unit 0 and feet otherwise.
        /// </summary>
        private void UpdateElevationInfo(int PileNo)
        {
            int BentNo = msbDoc.m_intSoilSpringPileNoToBentNo[PileNo];
            msbDoc.m_intNumNodesEachPile = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[BentNo];

            // Populate the elevation combo box of that pile
            string strUnit = "ft";
            if (msbDoc.m_intUnit == 0) strUnit = "m";
            cboElevation.Items.Clear();
            for (int i = msbDoc.m_intNumNodesEachPile - 1; i >= 0; i--)
            {
                double ht = msbDoc.m_dbMultiSpanPileNodeHeights[BentNo, i];
                string strTemp0 = string.Format("{0:g6} {1}", ht, strUnit);
                cboElevation.Items.Add(strTemp0);
            }
            cboElevation.SelectedIndex = 0;
        }

        private void cboElevation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded) return;

            if (cboElevation.SelectedIndex >= 0)
            {
                m_intElevationNo = cboElevation.SelectedIndex;
                updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Brings the main window back to the front and clears the opened flag on the document.
            mainWindow.Activate();

            msbDoc.m_blOutputPileResponseHistoryOpened = false;
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            // Shows the text of the current plot in a modal dialog owned by this window.
            ViewData ViewDataWindow = new ViewData();
            ViewDataWindow.Owner = this;
            ViewDataWindow.m_strData = m_strData;
            ViewDataWindow.ShowDialog();
        }

        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            // A report file path and both m_oWord and m_oDoc must exist before a figure can be
            // added.
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                string strTemp = "Please start Report Session first.";
                MessageBox.Show(strTemp, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // The figure is created with the current directory set to the model's file-name
            // subfolder. Afterwards the directory is set back to the model folder, not to whatever
            // it was before.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
            bool blUseLgWindow = false;
            double[] xs = m_x, ys = m_y;
            int n = m_N;
            // For the spectrum, m_x and m_y still hold the time record, so the figure data is
            // copied from PointsLog instead.
            if (m_intPileResponseType == 5 && PointsLog != null)
            {
                n = PointsLog.Count;
                xs = new double[n];
                ys = new double[n];
                for (int i = 0; i < n; i++)
                {
                    xs[i] = PointsLog[i].X;
                    ys[i] = PointsLog[i].Y;
                }
            }
            if (!mainWindow.createGNUPLOTeps(xs, ys, n, m_axisLabel, m_figTitle, blUseLgWindow))
            {
                string strTemp = "Failed to create figure.";
                MessageBox.Show(strTemp, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                string strTemp = "Figure has been created and added into Report File successfully.";
                MessageBox.Show(strTemp, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        private void chkIncludeGravity_Click(object sender, RoutedEventArgs e)
        {
            // Replots with the current selection so the gravity offset is added or removed.
            updatePlot(m_intPileResponseType, m_intPileResponseDirection, m_intPileNo, m_intElevationNo);
        }
    }
}
