/*
 * Plots how one column's response varies with elevation. The response can be displacement, moment,
 * force, acceleration, rotation, or curvature (or their vertical counterparts), and each value is
 * read from arrays on msbDoc and paired with its node height. Window_Loaded sizes the buffers,
 * fills the column and step lists from msbDoc and only then sets m_blLoaded. After that, each
 * radio-button, combo or checkbox handler changes one of the m_intColumnResponse* fields,
 * m_intColumnNo or m_intStep and calls updatePlot, which rebuilds the curve. updatePlot writes the
 * same points to the OxyPlot data, to m_x/m_y for the report figure and to m_strData for the data
 * viewer, and in multi-step mode also to X1/Title1 for the second plot. ProfileMaxStep and
 * RecalculateSteps decide which output steps get drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace DormeRex {
    public partial class ColumnResponseProfiles : Window {
        /// <summary>
        /// Count of points held in m_x and m_y. Window_Loaded sets it to twice the nodes per
        /// column, then updatePlot resets it to the number of points actually written for the last
        /// profile, and it is passed with them to the figure export.
        /// </summary>
        private int m_N;
        private string[] m_axisLabel;
        /// <summary>
        /// Plain-text copy of the plotted pairs, one "value  height" line each, rebuilt by every
        /// updatePlot call. In multi-step mode each step's block is preceded by its Title1 label.
        /// btnViewData_Click shows it and Window_Loaded writes its leading text to a file.
        /// </summary>
        public string m_strData = "";
        /// <summary>
        /// Stays false until Window_Loaded finishes, so the selection and check handlers raised
        /// while the controls are being filled return without calling updatePlot before the buffers
        /// it writes into are allocated.
        /// </summary>
        private bool m_blLoaded;
        private string m_figTitle;

        /// <summary>
        /// Reactivated when this window closes and used to create the report figure; it must be
        /// assigned before the window loads, like msbDoc.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        /// <summary>
        /// Flat column index across all bents, taken straight from the cboColumnNo position.
        /// </summary>
        private int m_intColumnNo;
        /// <summary>
        /// 0 longitudinal, 1 transverse, 2 vertical, as set by Direction_Checked.
        /// </summary>
        private int m_intColumnResponseDirection;
        /// <summary>
        /// 0 last output step, 1 step of maximum response, 2 step picked in cboStep, 3 several
        /// steps drawn together in the history-profile grid.
        /// </summary>
        private int m_intColumnResponseStep;
        /// <summary>
        /// 0 displacement, 1 moment, 2 force, 3 acceleration, 4 rotation, 5 curvature or axial
        /// strain, as set by ResponseType_Checked.
        /// </summary>
        private int m_intColumnResponseType;
        /// <summary>
        /// Index of the cboStep entry, read only in step mode 2.
        /// </summary>
        private int m_intStep;
        /// <summary>
        /// Source of every array, count and flag read here; it must be assigned before
        /// Window_Loaded runs.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Bound as DataContext, so setting its Points and titles is how the single-profile plot
        /// receives new data.
        /// </summary>
        public OxyProfilePlotData oxyPlotData;

        /// <summary>
        /// Upper bound on curves drawn in multi-step mode.
        /// </summary>
        private int maxNumLines = 22;
        /// <summary>
        /// One node-by-2 array per curve in multi-step mode, with column 0 the response value and
        /// column 1 the height; it is handed to the history-profile model together with the
        /// matching Title1 labels.
        /// </summary>
        public double[][,] X1;
        public string[] Title1;
        /// <summary>
        /// Curves drawn in mode 3: the number of output steps capped at maxNumLines, but never
        /// below 2.
        /// </summary>
        private int numLines;
        /// <summary>
        /// Integration points per column element, used to index section deformations: 2 unless a
        /// nonlinear column element type is set, in which case msbDoc supplies the count.
        /// </summary>
        private int NumIntPointsColumn;
        /// <summary>
        /// Value and height of the most recently built profile, in plotting order from the top node
        /// down, used for the report figure.
        /// </summary>
        private double[] m_x;
        private double[] m_y;

        public ColumnResponseProfiles() {
            InitializeComponent();
            m_intColumnResponseType = 0;
            m_intColumnResponseDirection = 0;
            m_intColumnNo = 0;

            m_blLoaded = false;
            oxyPlotData = new OxyProfilePlotData();
            // Initial curve and axis titles shown through DataContext until the first updatePlot
            // call in Window_Loaded replaces Points and both titles.
            Points = new List<OxyPlot.DataPoint>
             {
                new OxyPlot.DataPoint(0.0, 4.0),
                new OxyPlot.DataPoint(10, 13.0),
                new OxyPlot.DataPoint(20, 15.0),
                new OxyPlot.DataPoint(30, 16.0),
                new OxyPlot.DataPoint(40, 12.0),
                new OxyPlot.DataPoint(50, 12)
            };
            oxyPlotData.Points = Points;
            oxyPlotData.XTitle = "Time (sec)";
            oxyPlotData.YTitle = "Acceleration (g)";
            // Model behind oxyModelHistoryProfile; it receives the multi-step curves through
            // SetUpModel, ResetSeries and LoadData.
            oxyPlotData.oxyLinePlotDynamicModelData = new OxyHistoryProfileLinePlotDynamicModelData();
            DataContext = oxyPlotData;

            // Fixed line and axis styling. The plot-area border is set later in Window_Loaded
            // because its thickness comes from msbDoc, which is not assigned when the constructor
            // runs.
            Line1.Color = System.Windows.Media.Colors.Red;
            Line1.Width = 3;
            XAxis.Font = "Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = "Microsoft Sans Serif";
            XAxis.TitleColor = System.Windows.Media.Colors.Black;
            XAxis.TitleFontSize = 14;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;
            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            YAxis.Font = "Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = "Microsoft Sans Serif";
            YAxis.TitleColor = System.Windows.Media.Colors.Black;
            YAxis.TitleFontSize = 14;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;
            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;
            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;
        }

        /// <summary>
        /// Replaced with a new list on each updatePlot call, then assigned to oxyPlotData.Points.
        /// </summary>
        public IList<OxyPlot.DataPoint> Points { get; private set; }

        /// <summary>
        /// Runs once, after msbDoc and mainWindow have been assigned. Everything that depends on
        /// the document happens here rather than in the constructor.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            oxyModel.PlotAreaBorderThickness = new Thickness {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };
            // Nodes per column equals elements above grade plus one. The buffer sizes below and
            // every offset in updatePlot and ProfileMaxStep depend on this value being set first.
            msbDoc.m_intNumNodesEachColumn = msbDoc.m_intNumColumnElesAboveGrade + 1;

            gdHistoryProfile.Visibility = System.Windows.Visibility.Hidden;
            gdHistoryProfile.Visibility = System.Windows.Visibility.Collapsed;

            // Twice the node count covers the one extra top point that force and moment profiles
            // add. For example, 5 nodes give 10 slots, while a profile writes at most 5 points.
            m_N = 2 * msbDoc.m_intNumNodesEachColumn;
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new string[2];

            // Example: 101 output steps give 22 curves, 8 steps give 8, and a single step still
            // gives 2 slots.
            numLines = Math.Min(maxNumLines, msbDoc.m_intNumOutStepsActual);
            if (numLines < 2) numLines = 2;
            Title1 = new string[numLines];
            X1 = new double[numLines][,];

            cboColumnNo.Items.Clear();
            // The loop runs over spans minus one bents, labelled from Bent 2. The combo position
            // becomes the flat ColumnNo that updatePlot uses for all array offsets, so this
            // bent-by-bent, column-by-column order is the numbering those offsets assume.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++) {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++) {
                    string str = string.Format("Column {0:d} of Bent {1:d}", j + 1, i + 2);
                    cboColumnNo.Items.Add(str);
                }
            }
            // Setting the index raises ComboBox_SelectionChanged, which returns at once because
            // m_blLoaded is still false.
            cboColumnNo.SelectedIndex = 0;

            // Starts in end-step mode with type 0 and direction 0 from the constructor, so the
            // first plot is the longitudinal displacement profile of the first listed column at
            // the last output step.
            m_intColumnResponseStep = 0;
            NumIntPointsColumn = 2;
            if (msbDoc.m_intNonlinearColumnElementType != 0) NumIntPointsColumn = msbDoc.m_intNumIntPointsColumn;
            updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);

            // Multi-support runs of analysis type 3 show the displayed set number in the title.
            // Type 2, or type 3 with advanced seismic analysis, shows the displayed motion name
            // instead.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport) {
                Title = "Column Response Profiles - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            }
            else if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis)) {
                string strTitleExt = string.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                Title = "Column Response Profiles - Motion: " + strTitleExt;
            }
            else Title = "Column Response Profiles";

            // The new caption still contains TIME, so Step_Checked keeps mapping it to mode 2.
            if (msbDoc.m_intFEAType == 2 || msbDoc.m_intFEAType == 3) {
                rbtStep.Content = "Time (sec):";
            }

            // One entry per output step, showing its time from m_dbTimeHist. The second entry is
            // preselected when there are at least two, and the combo stays disabled until step
            // mode 2 is chosen.
            cboStep.Items.Clear();
            for (int i = 0; i < msbDoc.m_intNumOutStepsActual; i++) {
                cboStep.Items.Add(string.Format("{0:g}", msbDoc.m_dbTimeHist[i]));
            }
            cboStep.SelectedIndex = Math.Min(1, cboStep.Items.Count - 1);
            m_intStep = cboStep.SelectedIndex;
            cboStep.IsEnabled = false;

            // save check data
            var input = m_strData.Substring(0, m_strData.IndexOf(' '));
            var lines = new[]
            {
                input
            };
            // Writes the text before the first space of m_strData, just filled by the updatePlot
            // call above, to AppChecker.txt in the working folder plus suffix. Any write error is
            // swallowed, so the window still finishes loading.
            var outFile = msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\AppChecker.txt";
            try {
                File.WriteAllLines(outFile, lines);
            } catch (Exception) {
                // ignored
            }

            // From here on the handlers respond and call updatePlot.
            m_blLoaded = true;
        }

        /// <summary>
        /// Rebuilds the profile for one type, direction and flat column index at the step or steps
        /// chosen by m_intColumnResponseStep. It chooses labels from type, direction and unit, then
        /// picks the output steps. For each step it walks the column's nodes from the top down,
        /// reads each value from the matching msbDoc array and pairs it with the node height. The
        /// results go to Points, m_x/m_y, m_strData and, in mode 3, X1, and then the visible plot
        /// is redrawn.
        /// </summary>
        private void updatePlot(int Type, int Direction, int ColumnNo) {
            int i;
            // Mode 3 shows the multi-curve grid instead of the single plot and allocates one
            // node-by-2 array per curve; both branches of the inner test allocate the same size.
            if (m_intColumnResponseStep == 3) {
                gdHistoryProfile.Visibility = System.Windows.Visibility.Visible;
                oxyModel.Visibility = System.Windows.Visibility.Hidden;
                oxyModel.Visibility = System.Windows.Visibility.Collapsed;
                for (i = 0; i < numLines; i++) {
                    if (Type == 1 || Type == 2) {
                        X1[i] = new double[msbDoc.m_intNumNodesEachColumn, 2];
                    }
                    else {
                        X1[i] = new double[msbDoc.m_intNumNodesEachColumn, 2];
                    }
                }
            }
            else {
                oxyModel.Visibility = System.Windows.Visibility.Visible;
                gdHistoryProfile.Visibility = System.Windows.Visibility.Hidden;
                gdHistoryProfile.Visibility = System.Windows.Visibility.Collapsed;
            }

            string strType = "";
            string strTypeUnit = "";
            // m_intUnit 0 selects metric labels; acceleration and rotation units do not depend on
            // it. In the vertical direction, type 1 becomes torsional moment, type 2 axial force
            // and type 5 unitless axial strain.
            if (Type == 0) {
                strType = "Displacement";
                strTypeUnit = "(in)";
                if (msbDoc.m_intUnit == 0) {
                    strTypeUnit = "(m)";
                }
            }
            else if (Type == 1) {
                strType = "Bending moment";
                if (Direction == 2) {
                    strType = "Torsional moment";
                }
                strTypeUnit = "(kip-ft)";
                if (msbDoc.m_intUnit == 0) {
                    strTypeUnit = "(kN-m)";
                }
            }
            else if (Type == 2) {
                strType = "Shear force";
                if (Direction == 2) {
                    strType = "Axial force";
                }
                strTypeUnit = "(kip)";
                if (msbDoc.m_intUnit == 0) {
                    strTypeUnit = "(kN)";
                }
            }
            else if (Type == 3) {
                strType = "Acceleration";
                strTypeUnit = "(g)";
            }
            else if (Type == 4) {
                strType = "Rotation";
                strTypeUnit = "(rad)";
            }
            else if (Type == 5) {
                strType = "Curvature";
                strTypeUnit = "(1/in)";
                if (msbDoc.m_intUnit == 0) {
                    strTypeUnit = "(1/m)";
                }
                if (Direction == 2) {
                    strType = "Axial Strain";
                    strTypeUnit = "";
                }
            }

            string strDirection = "";
            if (Direction == 0) {
                strDirection = "Longitudinal";
            }
            else if (Direction == 1) {
                strDirection = "Transverse";
            }
            else if (Direction == 2) {
                strDirection = "Vertical";
            }

            string strTitle = string.Format("{0} Reponse {1} Profile", strDirection, strType);

            var label = new System.Windows.Controls.Label();
            label.Content = strTitle;

            var strAxisLabelx = string.Format("{0} {1}", strType, strTypeUnit);
            var strAxisLabely = "Elevation (ft)";
            if (msbDoc.m_intUnit == 0) {
                strAxisLabely = "Elevation (m)";
            }

            // The x title carries the quantity and unit; y is always elevation.
            oxyPlotData.XTitle = strAxisLabelx;
            oxyPlotData.YTitle = strAxisLabely;
            m_axisLabel[0] = strAxisLabelx;
            m_axisLabel[1] = strAxisLabely;
            // Uses the text of the selected combo entry; this title goes with m_axisLabel to the
            // report figure.
            m_figTitle = strDirection + " " + strType + " Response Profile for " + cboColumnNo.Items[cboColumnNo.SelectedIndex];

            int idx;
            int idx2;
            int idxmoment;
            // Record widths: 6 displacement and rotation components per node, 3 acceleration
            // components per node and 9 force components per element.
            const int numCompCol = 6;
            const int numAccCol = 3;
            const int numForceCol = 9;

            // Row of m_dbMultiSpanColumnNodeHeights that holds this column's node elevations.
            int bentNo = msbDoc.m_intColumnBentNo[ColumnNo];
            double lookValue = 0.0;
            // Heights whose magnitude is below this are snapped to exactly 0.
            const double tiny = 0.00001;

            double maxX = 0.0;
            double minX = 0.0;
            double dataX2 = 0.0;
            double dataZ = 0.0;
            double dataZ2 = 0.0;

            // A single step, except in mode 3, which needs one step per curve.
            var displaySteps = new int[1];
            if (m_intColumnResponseStep == 3) displaySteps = new int[numLines];

            ((OxyPlot.Wpf.Axis)XAxis).InternalAxis.Reset();
            ((OxyPlot.Wpf.Axis)YAxis).InternalAxis.Reset();
            // A fresh list each call, so points from the previous selection are dropped; the axes
            // are reset just above so they rescale to the new range.
            Points = new List<OxyPlot.DataPoint>();

            m_strData = "";
            int istep;
            if (m_intColumnResponseStep == 1) {
                istep = 0;
                // The max step per column, type and direction is cached in msbDoc, with -1 meaning
                // not yet computed. Displacement and rotation are always recomputed because the
                // gravity checkbox changes their values.
                if (msbDoc.m_intColumnResponseProfileMaxStep[ColumnNo, Type, Direction] == -1 || Type == 0 || Type == 4) {
                    msbDoc.m_intColumnResponseProfileMaxStep[ColumnNo, Type, Direction] = ProfileMaxStep(ColumnNo, Type, Direction);
                }
                istep = msbDoc.m_intColumnResponseProfileMaxStep[ColumnNo, Type, Direction];
                displaySteps[0] = istep;
            }
            else if (m_intColumnResponseStep == 2) {
                istep = m_intStep;
                displaySteps[0] = istep;
            }
            else if (m_intColumnResponseStep == 3) {
                // In mode 3 the steps start as 0, 1, 2 and so on, with the last slot forced to the
                // final output step. When there are more output steps than curves,
                // RecalculateSteps spreads the middle slots evenly.
                istep = msbDoc.m_intNumOutStepsActual - 1;
                oxyPlotData.oxyLinePlotDynamicModelData.SetUpModel(strAxisLabelx, strAxisLabely);
                oxyPlotData.oxyLinePlotDynamicModelData.ResetSeries();
                for (i = 0; i < displaySteps.GetLength(0); i++) displaySteps[i] = i;
                displaySteps[numLines - 1] = msbDoc.m_intNumOutStepsActual - 1;
                if (numLines < msbDoc.m_intNumOutStepsActual) RecalculateSteps(displaySteps, msbDoc.m_intNumOutStepsActual);
            }
            else if (m_intColumnResponseStep == 0) {
                istep = msbDoc.m_intNumOutStepsActual - 1;
                displaySteps[0] = istep;
            }

            int m = 0;
            int m2 = 0;
            // Each displayed step is labelled by its time for analysis type 2 and by its step
            // number otherwise.
            for (int n = 0; n < displaySteps.GetLength(0); n++) {
                istep = displaySteps[n];
                if (msbDoc.m_intFEAType == 2) {
                    Title1[n] = string.Format("{0:g} sec", msbDoc.m_dbTimeHist[istep]);
                }
                else {
                    Title1[n] = string.Format("Step {0:d}", istep);
                }
                if (m_intColumnResponseStep == 3) {
                    if (n != 0) m_strData = m_strData + string.Format("\r\n");
                    m_strData = m_strData + string.Format("{0}:\r\n", Title1[n]);
                }
                m = 0;
                m2 = 0;
                // Nodes are walked from the top (index nodes-1) down to 0, so points are listed
                // top first. Moment and force profiles skip the top node, because their values are
                // read per element i below it.
                for (i = msbDoc.m_intNumNodesEachColumn - 1; i >= 0; i--) {
                    if (i == msbDoc.m_intNumNodesEachColumn - 1) {
                        if (Type == 1 || Type == 2) {
                            continue;
                        }
                    }
                    // Flat offsets for node i of this column. Example with 5 nodes, ColumnNo 1, i
                    // 2: idx = (1*6+2)*6 = 48, idxmoment = (1*4+2)*9 = 54, idx2 = (1*6+2)*3 = 24.
                    // The displacement and acceleration offsets step by nodes+1 per column; the
                    // force offset steps by nodes-1 elements per column.
                    idx = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + i) * numCompCol;
                    idxmoment = (ColumnNo * (msbDoc.m_intNumNodesEachColumn - 1) + i) * numForceCol;
                    idx2 = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + i) * numAccCol;
                    // Displacement components 0 to 2 follow Direction. The optional gravity term
                    // from m_dbColumnDispGrav has no step dimension and is added at the same
                    // component.
                    if (Type == 0) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 1];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 2];
                        }
                        if (chkIncludeGravity.IsChecked ?? false) {
                            lookValue += msbDoc.m_dbColumnDispGrav[idx + Direction];
                        }
                    }
                    else if (Type == 1) {
                        // Moments are components 0, 3 and 6 and shears are 1, 4 and 7 of the
                        // element record, for directions 0, 1 and 2. The matching m_dbColumnForce2
                        // value is kept in dataX2 and plotted at the node above the top element.
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 3];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 3];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 6];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 6];
                        }
                    }
                    else if (Type == 2) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 1];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 1];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 4];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 4];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 7];
                            dataX2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 7];
                        }
                    }
                    else if (Type == 3) {  // acceleration
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2 + 1];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2 + 2];
                        }
                    }
                    else if (Type == 4) {
                        // Rotations are components 3 to 5, mapped as direction 0 to 4, 1 to 3 and
                        // 2 to 5; the gravity term uses the same mapping through id.
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 4];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 3];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 5];
                        }
                        int[] id = { 4, 3, 5 };
                        if (chkIncludeGravity.IsChecked ?? false) {
                            lookValue += msbDoc.m_dbColumnDispGrav[idx + id[Direction]];
                        }
                    }
                    else if (Type == 5) {  // Curvature
                        // Section deformations are stored per integration point, 3 components
                        // each. Example with 4 elements above grade, 2 points and ColumnNo 1: node
                        // 2 reads point (2+4)*2 = 12, components 36 to 38. The top node has no
                        // element above it, so it reads the last point of the column's top
                        // element, 4*2*2-1 = 15.
                        var shift = msbDoc.m_intNumColumnElesAboveGrade * ColumnNo;
                        var i2 = (i + shift) * NumIntPointsColumn;
                        if (i == msbDoc.m_intNumNodesEachColumn - 1) i2 = (msbDoc.m_intNumColumnElesAboveGrade * (ColumnNo + 1)) * NumIntPointsColumn - 1;
                        lookValue = msbDoc.m_dbColumnSectionDeformation[istep, i2 * 3 + Direction];
                    }

                    // At the top element of a force or moment profile, dataX2 is added first at
                    // the top node's height. This lets the profile reach the top even though the
                    // top node was skipped, and it is the one extra point per profile.
                    if (i == msbDoc.m_intNumNodesEachColumn - 2) {
                        if (Type == 1 || Type == 2) {
                            dataZ2 = msbDoc.m_dbMultiSpanColumnNodeHeights[bentNo, i + 1];
                            if (Math.Abs(dataZ2) < tiny) dataZ2 = 0.0;
                            Points.Add(new OxyPlot.DataPoint(dataX2, dataZ2));
                            if (m_intColumnResponseStep == 3) {
                                X1[n][m2, 0] = dataX2;
                                X1[n][m2, 1] = dataZ2;
                                m2++;
                            }
                            m_strData = m_strData + string.Format("{0:g}  {1:g}\r\n", dataX2, dataZ2);
                            m_x[m] = dataX2;
                            m_y[m] = dataZ2;
                            m++;
                        }
                    }
                    // Every visited node adds its value at its own height to each output. m and m2
                    // restart for each step, so m_x/m_y end up holding the last step's profile.
                    dataZ = msbDoc.m_dbMultiSpanColumnNodeHeights[bentNo, i];
                    if (Math.Abs(dataZ) < tiny) dataZ = 0;
                    Points.Add(new OxyPlot.DataPoint(lookValue, dataZ));
                    if (m_intColumnResponseStep == 3) {
                        X1[n][m2, 0] = lookValue;
                        X1[n][m2, 1] = dataZ;
                        m2++;
                    }
                    m_strData = m_strData + string.Format("{0:g}  {1:g}\r\n", lookValue, dataZ);
                    m_x[m] = lookValue;
                    m_y[m] = dataZ;
                    m++;

                    // maxX and minX restart at the top node and widen with each value, including
                    // dataX2 for force and moment.
                    if (i == msbDoc.m_intNumNodesEachColumn - 1) {
                        maxX = lookValue;
                        minX = lookValue;
                    }
                    else {
                        if (maxX < lookValue) maxX = lookValue;
                        if (minX > lookValue) minX = lookValue;
                    }
                    if (Type == 1 || Type == 2) {
                        if (maxX < dataX2) maxX = dataX2;
                        if (minX > dataX2) minX = dataX2;
                    }
                }
            }

            // m_N now equals the number of points in the last profile, which is the count the
            // export reads.
            m_N = m;
            oxyPlotData.Points = Points;

            // Only the visible plot is redrawn: the history-profile model receives all curves and
            // labels, otherwise the single plot re-reads Points.
            if (m_intColumnResponseStep == 3) {
                oxyPlotData.oxyLinePlotDynamicModelData.LoadData(X1, Title1);
                oxyModelHistoryProfile.InvalidatePlot(true);
            }
            else {
                oxyModel.InvalidatePlot(true);
            }
        }

        /// <summary>
        /// Keeps slots 0, 1 and the last as the caller set them, and fills slots 2 to count-2 with
        /// steps evenly spaced over 0 to N-1, rounded. Example: 22 slots and N = 101 give
        /// (100/20)*(i-1), so slot 2 becomes 5, slot 20 becomes 95, and the last slot stays 100.
        /// Fewer than 4 slots leave the array unchanged.
        /// </summary>
        public void RecalculateSteps(int[] displaySteps, int N) {
            int numDisplaySteps = displaySteps.GetLength(0);
            var pos = new double[numDisplaySteps];
            for (int i = 0; i < numDisplaySteps; i++)
                pos[i] = displaySteps[i] * 1.0;
            for (int i = 2; i < numDisplaySteps - 1; i++) {
                var tpos = ((N - 1) * 1.0 / (numDisplaySteps - 2)) * (i - 1);
                pos[i] = tpos;
                displaySteps[i] = (int)Math.Round(tpos);
            }
        }

        /// <summary>
        /// Returns the output step whose largest absolute value over the column's nodes is
        /// greatest, using the same reads and offsets as updatePlot. Ties keep the earliest step,
        /// and if every value is 0 the result is step 0. For moment and force, each element counts
        /// by the larger magnitude of its two stored values.
        /// </summary>
        public int ProfileMaxStep(int ColumnNo, int Type, int Direction) {
            int idx;
            int idx2;
            int idxmoment;
            const int numCompCol = 6;
            const int numAccCol = 3;
            const int numForceCol = 9;

            int i;
            double lookValue = 0.0;
            double lookValue2 = 0.0;
            double maxValue = 0.0;
            int lookStep = 0;
            double tempMaxValue = 0.0;

            for (int istep = 0; istep < msbDoc.m_intNumOutStepsActual; istep++) {
                tempMaxValue = 0.0;
                for (i = msbDoc.m_intNumNodesEachColumn - 1; i >= 0; i--) {
                    if (i == msbDoc.m_intNumNodesEachColumn - 1) {
                        if (Type == 1 || Type == 2) {
                            continue;
                        }
                    }
                    idx = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + i) * numCompCol;
                    idxmoment = (ColumnNo * (msbDoc.m_intNumNodesEachColumn - 1) + i) * numForceCol;
                    idx2 = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + i) * numAccCol;
                    if (Type == 0) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 1];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 2];
                        }
                        // Reads the gravity checkbox, which is why updatePlot does not reuse a
                        // cached result for types 0 and 4.
                        if (chkIncludeGravity.IsChecked ?? false) {
                            lookValue += msbDoc.m_dbColumnDispGrav[idx + Direction];
                        }
                    }
                    else if (Type == 1) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 3];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 3];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 6];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 6];
                        }
                    }
                    else if (Type == 2) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 1];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 1];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 4];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 4];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnForce[istep, idxmoment + 7];
                            lookValue2 = msbDoc.m_dbColumnForce2[istep, idxmoment + 7];
                        }
                    }
                    else if (Type == 3) {  // acceleration
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2 + 1];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnAcc[istep, idx2 + 2];
                        }
                    }
                    else if (Type == 4) {
                        if (Direction == 0) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 4];
                        }
                        else if (Direction == 1) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 3];
                        }
                        else if (Direction == 2) {
                            lookValue = msbDoc.m_dbColumnDisp[istep, idx + 5];
                        }
                        int[] id = { 4, 3, 5 };
                        if (chkIncludeGravity.IsChecked ?? false) {
                            lookValue += msbDoc.m_dbColumnDispGrav[idx + id[Direction]];
                        }
                    }
                    else if (Type == 5) {  // Curvature
                        var shift = msbDoc.m_intNumColumnElesAboveGrade * ColumnNo;
                        var i2 = (i + shift) * NumIntPointsColumn;
                        if (i == msbDoc.m_intNumNodesEachColumn - 1) i2 = (msbDoc.m_intNumColumnElesAboveGrade * (ColumnNo + 1)) * NumIntPointsColumn - 1;
                        lookValue = msbDoc.m_dbColumnSectionDeformation[istep, i2 * 3 + Direction];
                    }

                    if (Type == 1 || Type == 2) {
                        lookValue = Math.Max(Math.Abs(lookValue), Math.Abs(lookValue2));
                    }
                    if (Math.Abs(lookValue) > tempMaxValue) {
                        tempMaxValue = Math.Abs(lookValue);
                    }
                }
                // Strict comparison, so a later step with an equal peak does not replace an
                // earlier one.
                if (tempMaxValue > maxValue) {
                    maxValue = tempMaxValue;
                    lookStep = istep;
                }
            }
            return lookStep;
        }

        /// <summary>
        /// Maps the upper-cased caption of the checked button to a type code by keyword; a caption
        /// matching no keyword keeps the previous type. Gravity can be included only for
        /// displacement and rotation.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e) {
            if (!m_blLoaded) return;

            if (sender is System.Windows.Controls.RadioButton rb) {
                var strContent = rb.Content.ToString().ToUpper();
                if (strContent.IndexOf("DISP") != -1) {
                    m_intColumnResponseType = 0;
                }
                else if (strContent.IndexOf("MOMENT") != -1) {
                    m_intColumnResponseType = 1;
                }
                else if (strContent.IndexOf("FORCE") != -1) {
                    m_intColumnResponseType = 2;
                }
                else if (strContent.IndexOf("ACC") != -1) {  // acceleration
                    m_intColumnResponseType = 3;
                }
                else if (strContent.IndexOf("ROT") != -1) {  // rotation
                    m_intColumnResponseType = 4;
                }
                else if (strContent.IndexOf("CURV") != -1 || strContent.IndexOf("STRAIN") != -1) {
                    m_intColumnResponseType = 5;
                }
                chkIncludeGravity.IsEnabled = false;
                if (m_intColumnResponseType == 0 || m_intColumnResponseType == 4) {
                    chkIncludeGravity.IsEnabled = true;
                }
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
            }
        }

        private void Direction_Checked(object sender, RoutedEventArgs e) {
            if (!m_blLoaded) return;

            if (sender is System.Windows.Controls.RadioButton rb) {
                var strContent = rb.Content.ToString().ToUpper();
                // Captions are reset first and renamed only for the vertical direction.
                // ResponseType_Checked still recognises the renamed captions through the MOMENT,
                // FORCE and STRAIN keywords.
                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";
                rbtCurvature.Content = "Curvature";
                if (strContent.IndexOf("LONG") != -1) {
                    m_intColumnResponseDirection = 0;
                }
                else if (strContent.IndexOf("TRAN") != -1) {
                    m_intColumnResponseDirection = 1;
                }
                else if (strContent.IndexOf("VERT") != -1) {
                    m_intColumnResponseDirection = 2;
                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                    rbtCurvature.Content = "Axial Strain";
                }
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
            }
        }

        private void Step_Checked(object sender, RoutedEventArgs e) {
            if (!m_blLoaded) return;

            if (sender is System.Windows.Controls.RadioButton rb) {
                var strContent = rb.Content.ToString().ToUpper();
                // The SELECTED test comes before the STEP/TIME test, so a caption containing both
                // words maps to mode 3. The step combo is usable only in mode 2, and the report
                // button is off in mode 3.
                if (strContent.IndexOf("END") != -1) {
                    m_intColumnResponseStep = 0;
                }
                else if (strContent.IndexOf("MAX") != -1) {
                    m_intColumnResponseStep = 1;
                }
                else if (strContent.IndexOf("SELECTED") != -1) {
                    m_intColumnResponseStep = 3;
                }
                else if (strContent.IndexOf("STEP") != -1 || strContent.IndexOf("TIME") != -1) {
                    m_intColumnResponseStep = 2;
                }
                cboStep.IsEnabled = m_intColumnResponseStep == 2;
                if (m_intColumnResponseStep == 3) {
                    btnAddFigureToReport.IsEnabled = false;
                }
                else {
                    btnAddFigureToReport.IsEnabled = true;
                }
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
            }
        }

        /// <summary>
        /// The combo index becomes the flat ColumnNo; an index of -1 is ignored.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (!m_blLoaded) return;
            if (cboColumnNo.SelectedIndex >= 0) {
                m_intColumnNo = cboColumnNo.SelectedIndex;
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
            }
        }

        /// <summary>
        /// Brings the main window forward and clears the document's opened flag for this window.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            mainWindow.Activate();
            msbDoc.m_blOutputColumnResponseProfileOpened = false;
        }

        /// <summary>
        /// Shows, in a modal dialog, the text of the profile built by the last updatePlot call.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e) {
            var viewData = new ViewData {
                Owner = this,
                m_strData = m_strData
            };
            viewData.ShowDialog();
        }

        /// <summary>
        /// Requires an open report session in msbDoc. Exports the last single profile (m_x, m_y,
        /// m_N, m_axisLabel and m_figTitle) through mainWindow.createGNUPLOTeps from the model's
        /// result subfolder. Afterwards the current directory is set to the model folder, not to
        /// whatever it was before.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e) {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null) {
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
            const bool blPrint = false;
            if (!mainWindow.createGNUPLOTeps(m_x, m_y, m_N, m_axisLabel, m_figTitle, blPrint)) {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex",
                    MessageBoxButton.OK, MessageBoxImage.Information);
            }
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        /// <summary>
        /// Redraws because including gravity changes displacement and rotation values.
        /// </summary>
        private void chkIncludeGravity_Click(object sender, RoutedEventArgs e) {
            updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
        }

        /// <summary>
        /// Stores the chosen step index; only step mode 2 reads it.
        /// </summary>
        private void cboStep_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (!m_blLoaded) return;
            m_intStep = cboStep.SelectedIndex;
            updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo);
        }
    }
}
