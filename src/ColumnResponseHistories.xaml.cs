/*
 * Code-behind for a WPF window that plots the response history of one bridge column at a chosen
 * elevation, read from the shared DormeRexDoc result arrays. The caller must set msbDoc, and
 * mainWindow for closing, before the window loads, because Window_Loaded fills the column and
 * elevation lists from the document and draws the first plot. Every radio-button, combo-box and
 * gravity-checkbox handler stores its choice in the m_int fields and calls updatePlot. updatePlot
 * rebuilds the series, the axis titles and a plain-text dump of the data, and for the spectral
 * option it turns the acceleration history into a response spectrum. The stored arrays, titles and
 * text are later used by the data viewer and by the report-figure export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OxyPlot;
using HelixToolkit.Wpf;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for ColumnResponseHistories.xaml
    /// </summary>
    public partial class ColumnResponseHistories : Window
    {
        /// <summary>
        /// Two-column text of the plotted points, one "x  y" pair per line ending in CRLF; rebuilt
        /// on each updatePlot and handed to the ViewData dialog.
        /// </summary>
        public String m_strData = "";
        private int m_N;
        private String[] m_axisLabel;
        private bool m_blLoaded;
        private String m_figTitle;
        private int m_intColumnNo;
        private int m_intColumnResponseDirection;
        private int m_intColumnResponseType;
        private int m_intElevationNo;
        /// <summary>
        /// Raw history of the current selection with step 0 left out, so index k holds output step
        /// k+1; sized m_N in Window_Loaded. For the spectral option these still hold the
        /// acceleration history, not the spectrum.
        /// </summary>
        private double[] m_x;
        private double[] m_y;

        /// <summary>
        /// Series for the linear-axis plot; PointsLog is the series for the spectrum plot. Both are
        /// replaced with new lists on every updatePlot.
        /// </summary>
        public IList<DataPoint> Points { get; private set; }
        public IList<DataPoint> PointsLog { get; private set; }

        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public OxyPlotData oxyPlotData;
        public GroundMotions groundMotions;

        /// <summary>
        /// Integration points per column element, used only to index section deformations for
        /// curvature or axial strain.
        /// </summary>
        private int NumIntPointsColumn;

        /// <summary>
        /// Sets the initial selection to displacement, longitudinal, first column, top elevation,
        /// and styles the plot controls. No document data is read here because msbDoc is not set
        /// yet.
        /// </summary>
        public ColumnResponseHistories()
        {
            InitializeComponent();

            //create initial window content
            m_intColumnResponseType = 0;
            m_intColumnResponseDirection = 0; //longitudinal
            m_intColumnNo = 0;
            m_intElevationNo = 0;
            m_blLoaded = false;

            oxyPlotData = new OxyPlotData();

            // Six fixed sample points so the bound plot has data to draw before Window_Loaded
            // replaces them with real results.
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

            // The XAML plot binds to oxyPlotData, so updatePlot changes the curve and titles by
            // assigning oxyPlotData.Points, XTitle and YTitle.
            this.DataContext = oxyPlotData;

            //set style for plot
            Line1.Color = System.Windows.Media.Colors.Red;
            Line1.Width = 3.0d;

            //set axis property
            XAxis.Font = @"Microsoft Sans Serif";
            XAxis.FontSize = 12;
            XAxis.FontWeight = System.Windows.FontWeights.Regular;
            XAxis.TitleFont = @"Microsoft Sans Serif";
            XAxis.TitleColor = System.Windows.Media.Colors.Black;
            XAxis.TitleFontSize = 14.0;
            XAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XAxis.AxisTitleDistance = 15;

            XAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XAxis.MajorGridlineThickness = 1.0;
            XAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxis.Font = @"Microsoft Sans Serif";
            YAxis.FontSize = 12;
            YAxis.FontWeight = System.Windows.FontWeights.Regular;
            YAxis.TitleFont = @"Microsoft Sans Serif";
            YAxis.TitleColor = System.Windows.Media.Colors.Black;
            YAxis.TitleFontSize = 14.0;
            YAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxis.AxisTitleDistance = 15;

            YAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxis.MajorGridlineThickness = 1.0;
            YAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            XAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;
            YAxis.MinorGridlineStyle = OxyPlot.LineStyle.Dot;

            Line1Log.Color = System.Windows.Media.Colors.Red;
            Line1Log.Width = 3.0d;

            XLogAxis.Font = @"Microsoft Sans Serif";
            XLogAxis.FontSize = 12;
            XLogAxis.FontWeight = System.Windows.FontWeights.Regular;
            XLogAxis.TitleFont = @"Microsoft Sans Serif";
            XLogAxis.TitleColor = System.Windows.Media.Colors.Black;
            XLogAxis.TitleFontSize = 14.0;
            XLogAxis.TitleFontWeight = System.Windows.FontWeights.Regular;
            XLogAxis.AxisTitleDistance = 15;

            XLogAxis.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            XLogAxis.MajorGridlineThickness = 1.0;
            XLogAxis.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            YAxisLog.Font = @"Microsoft Sans Serif";
            YAxisLog.FontSize = 12;
            YAxisLog.FontWeight = System.Windows.FontWeights.Regular;
            YAxisLog.TitleFont = @"Microsoft Sans Serif";
            YAxisLog.TitleColor = System.Windows.Media.Colors.Black;
            YAxisLog.TitleFontSize = 14.0;
            YAxisLog.TitleFontWeight = System.Windows.FontWeights.Regular;
            YAxisLog.AxisTitleDistance = 15;

            YAxisLog.MajorGridlineColor = System.Windows.Media.Colors.Gainsboro;
            YAxisLog.MajorGridlineThickness = 1.0;
            YAxisLog.MajorGridlineStyle = OxyPlot.LineStyle.Solid;

            oxyModel.PlotAreaBackground = System.Windows.Media.Brushes.White;

            groundMotions = new GroundMotions();
        }

        /// <summary>
        /// Runs once the caller has set msbDoc. m_blLoaded stays false until the end, so the
        /// SelectedIndex changes made here do not fire the handlers' updatePlot calls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            XLogAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxisLog.TickStyle = OxyPlot.Axes.TickStyle.Inside;

            oxyModel.PlotAreaBorderThickness = new Thickness
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };

            oxyModelLog.PlotAreaBorderThickness = new Thickness
            {
                Bottom = msbDoc.m_intPlotAreaBorderThickness_bottom,
                Left = msbDoc.m_intPlotAreaBorderThickness_left,
                Right = msbDoc.m_intPlotAreaBorderThickness_right,
                Top = msbDoc.m_intPlotAreaBorderThickness_top
            };

            //get number of data points
            m_N = (msbDoc.m_intNumOutStepsActual - 1);
            // Step 0 is skipped when plotting, so the arrays hold one entry fewer than the number
            // of output steps.
            m_x = new double[m_N];
            m_y = new double[m_N];
            m_axisLabel = new String[2];

            //load column list
            cboColumnNo.Items.Clear();
            // Only bents 2 to NumberOfSpans carry column entries; with 3 spans the loop runs i = 0
            // and 1, giving "Bent 2" and "Bent 3". The combo index then counts every listed column
            // in order, and updatePlot uses that index as ColumnNo.
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                {
                    String str = string.Format("Column {0:d} of Bent {1:d}", j + 1, i + 2);
                    cboColumnNo.Items.Add(str);
                }
            }

            cboColumnNo.SelectedIndex = 0;

            // Called directly because the column-selection handler is still suppressed by
            // m_blLoaded.
            UpdateElevationInfo(m_intColumnNo); 

            cboElevation.SelectedIndex = 0;
           
            // Must be set before any curvature plot. The value is 2 when the nonlinear element
            // type is 0; otherwise it comes from the document.
            NumIntPointsColumn = 2; //default number of integration points
            if (msbDoc.m_intNonlinearColumnElementType != 0)
            {
                NumIntPointsColumn = msbDoc.m_intNumIntPointsColumn;
            }

            updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);

            // && binds tighter than ||, so the motion-name title is used for FEA type 2, or for
            // type 3 with advanced seismic analysis. The multi-support set title is checked first
            // and wins for type 3.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
                this.Title = "Column Response Time Histories - Set: " + msbDoc.m_lstDispHistInfo[msbDoc.m_intMultiMotion_currDisplayedMotion].SetNumber;
            else if (msbDoc.m_intFEAType == 2 || msbDoc.m_intFEAType == 3 && msbDoc.m_blAdvancedSeismicAnalysis)
            {
                string strMessage = String.Format("{0}", msbDoc.m_strArrMultiMotion_motionNames[msbDoc.m_intMultiMotion_currDisplayedMotion]);
                this.Title = "Column Response Time Histories - Motion: " + strMessage;
            }
            else
                this.Title = "Column Response Time Histories";


            // From here on, selection changes redraw the plot.
            m_blLoaded = true;
        }

        /// <summary>
        /// Type codes: 0 displacement, 1 moment, 2 force, 3 acceleration, 4 rotation, 5 spectral
        /// acceleration, 6 curvature or strain. Direction codes: 0 longitudinal, 1 transverse, 2
        /// vertical. ElevationNo is the elevation combo index, where 0 is the top node. Any other
        /// Type leaves an empty label and no data read, so yi keeps its previous value.
        /// </summary>
        private void updatePlot(int Type, int Direction, int ColumnNo, int ElevationNo)
        {
            String ResponseType_Direction, ResponseUnit;
            ResponseUnit = "";

            if (Type == 0)
            {
                ResponseType_Direction = "Displacement";
                ResponseUnit = "(in)";
                if (msbDoc.m_intUnit == 0)
                    ResponseUnit = "(m)";
            }
            else if (Type == 1)
            {
                ResponseType_Direction = "Bending moment";
                // In the vertical direction the moment becomes torsion and the shear becomes axial
                // force, matching the renamed radio buttons in Direction_Checked.
                if (Direction == 2)
                    ResponseType_Direction = "Torsional moment";

                ResponseUnit = "(kip-ft)";
                if (msbDoc.m_intUnit == 0)
                    ResponseUnit = "(kN-m)";
            }
            else if (Type == 2)
            {
                ResponseType_Direction = "Shear force";
                if (Direction == 2)
                    ResponseType_Direction = "Axial force";

                ResponseUnit = "(kip)";
                if (msbDoc.m_intUnit == 0)
                    ResponseUnit = "(kN)";
            }
            else if (Type == 3)
            {
                ResponseType_Direction = "Acceleration";
                ResponseUnit = "(g)";
            }
            else if (Type == 4)
            {
                ResponseType_Direction = "Rotation";
                ResponseUnit = "(rad)";
            }
            else if (Type == 5)
            {
                ResponseType_Direction = "Acceleration";
                ResponseUnit = "(g)";
            }
            else if (Type == 6)
            {
                ResponseType_Direction = "Curvature";
                ResponseUnit = "(1/in)";
                if (msbDoc.m_intUnit == 0)
                    ResponseUnit = "(1/m)";

                // For the vertical direction the same section component is labelled axial strain,
                // which has no unit.
                if (Direction == 2)
                {
                    ResponseType_Direction = "Axial Strain";
                    ResponseUnit = "";
                }
            }
            else
            {
                ResponseType_Direction = "";
            }

            String DirectionStr = "";
            if (Direction == 0)
            {
                DirectionStr = "Longitudinal";
            }
            else if (Direction == 1)
            {
                DirectionStr = "Transverse";
            }
            else if (Direction == 2)
            {
                DirectionStr = "Vertical";
            }

            String LabelContent = string.Format("{0} Reponse {1} Profile", DirectionStr, ResponseType_Direction);
            Label lbl = new Label();
            lbl.Content = LabelContent;

            String YAxisLabel = string.Format("{0} {1}", ResponseType_Direction, ResponseUnit);
            String XAxisLabel = "Time (sec)";
            // Pseudo-static runs, FEA type 0 or type 3 with pseudo-static input, have no time
            // axis, so the step value is labelled Step.
            if (msbDoc.m_intFEAType == 0 || (msbDoc.m_intFEAType == 3 && msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis))
            {
                XAxisLabel = "Step";
            }
            // The spectrum is plotted against period rather than time.
            if (Type == 5) //spectral acceleration
            {
                XAxisLabel = "Period (sec)";
            }
            oxyPlotData.XTitle = XAxisLabel;
            oxyPlotData.YTitle = YAxisLabel;

            m_axisLabel[0] = XAxisLabel;
            m_axisLabel[1] = YAxisLabel;

            // m_figTitle keeps its earlier value while either combo is empty; for example, the
            // elevation list is briefly empty while it is being rebuilt.
            if (cboElevation.SelectedIndex >= 0 && cboColumnNo.SelectedIndex >= 0)
            {
                m_figTitle = DirectionStr + " " + ResponseType_Direction.ToLower() + " response time history at elevation of "
                    + cboElevation.Items[cboElevation.SelectedIndex] + " for " + cboColumnNo.Items[cboColumnNo.SelectedIndex];
            }
            int i, ArrayColIndex_Disp, ArrayColIndex_Force, ArrayColIndex_Acc;

            // Values stored per entry in the result rows: 6 displacement and rotation components
            // per node, 3 acceleration components per node, and 9 force components per element.
            int NumComponents_Data_Disp = 6;
            int NumComponents_Data_Acc = 3;
            int NumComponents_Data_Force = 9;

            // This writes back into the shared document; UpdateElevationInfo sets the same value.
            msbDoc.m_intNumNodesEachColumn = msbDoc.m_intNumColumnElesAboveGrade + 1;

            // Converts the top-first combo index into a bottom-first node index. With 4 elements
            // above grade there are 5 nodes: ElevationNo 0 gives node 4 (top), and ElevationNo 4
            // gives node 0.
            int Index_Dis_Node_startsfrom_bottom = msbDoc.m_intNumNodesEachColumn - 1 - ElevationNo; //node 1 starts from footing-column interface, node 2 above that

            double xi = 0;
            double yi = 0;
            double yi2 = 0;
            i = 1;//skip initial gravity step 0

            // Resetting the internal axes clears the previous zoom and range so the new data is
            // scaled afresh.
            XAxis.InternalAxis.Reset();
            YAxis.InternalAxis.Reset();
            XLogAxis.InternalAxis.Reset();
            YAxisLog.InternalAxis.Reset();

            Points = new List<DataPoint>();
            PointsLog = new List<DataPoint>();

            m_strData = "";

            // The spectrum uses the separate log-axis panel; only one of the two panels is visible
            // at a time.
            if (Type == 5)
            {
                pnlOxyModelLog.Visibility = System.Windows.Visibility.Visible;
                pnlOxyModel.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                pnlOxyModel.Visibility = System.Windows.Visibility.Visible;
                pnlOxyModelLog.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Starts at 1 to skip the gravity step; entry i goes to array slot i-1.
            for (i = 1; i < msbDoc.m_intNumOutStepsActual; i++)
            {
                xi = msbDoc.m_dbTimeHist[i];

                // Node arrays reserve NumNodesEachColumn+1 slots per column, while element arrays
                // reserve NumNodesEachColumn-1. Example with 5 nodes, ColumnNo 1 and ElevationNo
                // 0: the displacement base is (1*6+4)*6 = 60.
                ArrayColIndex_Disp = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + Index_Dis_Node_startsfrom_bottom) * NumComponents_Data_Disp;
                ArrayColIndex_Force = (ColumnNo * (msbDoc.m_intNumNodesEachColumn - 1) + Index_Dis_Node_startsfrom_bottom) * NumComponents_Data_Force;
                ArrayColIndex_Acc = (ColumnNo * (msbDoc.m_intNumNodesEachColumn + 1) + Index_Dis_Node_startsfrom_bottom) * NumComponents_Data_Acc;

                if (ElevationNo == 0)
                {
                    // At the top node no element starts there, so the last element of the column
                    // (index NumNodes-2) is used instead. Its values are taken from
                    // m_dbColumnForce2 further down.
                    ArrayColIndex_Force = (ColumnNo * (msbDoc.m_intNumNodesEachColumn - 1) + msbDoc.m_intNumNodesEachColumn - 1 - 1) * NumComponents_Data_Force;
                }

                if (Type == 0)
                {
                    if (Direction == 0)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 0];
                    }
                    else if (Direction == 1)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 1];
                    }
                    else if (Direction == 2)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 2];
                    }

                    if (chkIncludeGravity.IsChecked == true)
                    {
                        yi += msbDoc.m_dbColumnDispGrav[ArrayColIndex_Disp + Direction];
                    }
                }
                else if (Type == 1)
                {
                    // Within each 9-value force block, offsets 0, 3 and 6 are read for moment and
                    // 1, 4 and 7 for force, per direction. Both arrays are read so the top
                    // elevation can switch to the second array.
                    if (Direction == 0)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 0];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 0];
                    }
                    else if (Direction == 1)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 3];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 3];
                    }
                    else if (Direction == 2)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 6];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 6];
                    }
                }
                else if (Type == 2)
                {
                    if (Direction == 0)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 1];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 1];
                    }
                    else if (Direction == 1)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 4];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 4];
                    }
                    else if (Direction == 2)
                    {
                        yi = msbDoc.m_dbColumnForce[i, ArrayColIndex_Force + 7];
                        yi2 = msbDoc.m_dbColumnForce2[i, ArrayColIndex_Force + 7];
                    }
                }
                else if (Type == 3 || Type == 5)
                {
                    if (Direction == 0)
                    {
                        yi = msbDoc.m_dbColumnAcc[i, ArrayColIndex_Acc + 0];
                    }
                    else if (Direction == 1)
                    {
                        yi = msbDoc.m_dbColumnAcc[i, ArrayColIndex_Acc + 1];
                    }
                    else if (Direction == 2)
                    {
                        yi = msbDoc.m_dbColumnAcc[i, ArrayColIndex_Acc + 2];
                    }
                }
                else if (Type == 4)
                {
                    if (Direction == 0)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 4];
                    }
                    else if (Direction == 1)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 3];
                    }
                    else if (Direction == 2)
                    {
                        yi = msbDoc.m_dbColumnDisp[i, ArrayColIndex_Disp + 5];
                    }

                    // Rotation components are mapped 4, 3, 5 for longitudinal, transverse and
                    // vertical; this must match the direct reads above so the gravity offset adds
                    // to the same component.
                    int[] RotationIndex = { 4, 3, 5 };
                    if (chkIncludeGravity.IsChecked == true)
                    {
                        yi += msbDoc.m_dbColumnDispGrav[ArrayColIndex_Disp + RotationIndex[Direction]];
                    }
                }
                else if (Type == 6)
                {                
                    // Section deformations are stored per integration point with 3 values each.
                    // Example: 4 elements, 2 points and ColumnNo 0 at ElevationNo 0 give index
                    // 4*1*2-1 = 7, the last point of the top element; the value is then read at
                    // 7*3+Direction.
                    int NumElesAboveBent = msbDoc.m_intNumColumnElesAboveGrade * ColumnNo;
                    int beamiNo = (Index_Dis_Node_startsfrom_bottom + NumElesAboveBent) * NumIntPointsColumn;
                    if (ElevationNo == 0)
                    {
                        beamiNo = msbDoc.m_intNumColumnElesAboveGrade * (ColumnNo + 1) * NumIntPointsColumn - 1;
                    }

                    yi = msbDoc.m_dbColumnSectionDeformation[i, beamiNo * 3 + Direction];
                }

                // Swaps in the values from the second force array for the top elevation, the same
                // case in which the element index was moved to the last element.
                if (ElevationNo == 0)
                {
                    if (Type == 1 || Type == 2)
                    {
                        yi = yi2;
                    }
                }

                // The raw history is stored even for the spectrum, because the spectrum step below
                // resamples m_x and m_y.
                m_x[i - 1] = xi;
                m_y[i - 1] = yi;

                // For the spectrum neither the series nor the text dump gets history points; both
                // are filled with spectrum values after the loop.
                if (Type != 5)
                {
                    Points.Add(new DataPoint(xi, yi));
                    m_strData = m_strData + String.Format("{0:g}  {1:g}\r\n", xi, yi);
                }
            }

            //-------------------------------------------------------------------------
            //compute elastic pseudo-acceleration spectra
            //-------------------------------------------------------------------------
            if (Type == 5)
            {
                //resample input acceleration to evenly spaced time intervals
                double[] Sf = null;
                // The last output time is the duration. Sampling every 0.005 s, a 20 s record
                // gives 4000 samples; a record shorter than one step still gets one sample.
                double duration = m_x[m_x.Length - 1];
                double dtsam = 0.005; //resampling time step

                int ndta1 = (int)(duration / dtsam);
                if (ndta1 < 1)
                {
                    ndta1 = 1;
                }

                Sf = new double[ndta1];

                for (i = 0; i < ndta1; i++)
                {
                    double t = dtsam * i;
                    // Linear time points are produced by interpolating the stored history; m_N is
                    // passed as the point count.
                    Sf[i] = msbDoc.Interp(m_x, m_y, t, m_N);
                }

                // 1001 periods at 0.01 s spacing, from 0.01 s to 10.01 s; this plot never uses
                // period 0, so ω = 2π/T never divides by zero.
                int ndt = 1001;
                double dt = 0.01;
                double[] y = new double[6];
                double DAMPR = 1.0;
                double DAMPP = 0.05;
                // Grav is 980.6 for unit code 0 and 386.4 for unit code 1, standard gravity in
                // cm/s² and in/s², and it is passed to cdm2 as well as used to express the result
                // in g.
                double Grav = 980.6;
                double Pi = Math.Acos(-1.0);
                if (msbDoc.m_intUnit == 1) //English unit
                    Grav = 386.4;

                double[] Periods = new double[ndt];
                double[] SpectralAcceleration = new double[ndt];
                double[] SpectralVelocity = new double[ndt];
                double[] NSpectralDisplacement = new double[ndt];

                for (i = 0; i < ndt; i++)
                {
                    // TT and the output array y are reset or overwritten for each period; y[0] is
                    // treated below as the spectral displacement.
                    double Period = (i + 1) * dt;
                    double TT = -1.0;
                    groundMotions.cdm2(Sf, Period, dtsam, ndta1, ref y, DAMPR, DAMPP, TT, Grav);

                    Periods[i] = Period;
                    // Pseudo-acceleration is ω² times spectral displacement, divided by Grav to
                    // give g. For T = 0.5 s, ω ≈ 12.57 rad/s, so ω² ≈ 158.
                    SpectralAcceleration[i] = y[0] * (2.0 * Pi / Period) * (2.0 * Pi / Period) / Grav;
                    SpectralVelocity[i] = y[0] * (2.0 * Pi / Period);
                    NSpectralDisplacement[i] = y[0];

                    PointsLog.Add(new DataPoint(Periods[i], SpectralAcceleration[i]));
                    m_strData = m_strData + String.Format("{0:g}  {1:g}\r\n", Periods[i], SpectralAcceleration[i]);
                }

                // Switches the bound series to the spectrum; the other branch restores the
                // time-history series.
                oxyPlotData.Points = PointsLog;
            }
            else
            {
                oxyPlotData.Points = Points;
            }

            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// The response type is chosen by the button's text, not by its identity. "SPEC" must be
        /// tested before "ACC" because the spectral button text also contains ACC. The renamed
        /// vertical labels still match: Torsional Moment hits MOMENT, Axial Force hits FORCE and
        /// Axial Strain hits STRAIN. Text that matches none leaves the type unchanged.
        /// </summary>
        private void ResponseType_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            RadioButton r = sender as RadioButton;
            if (r != null)
            {
                String strResponseType = r.Content.ToString().ToUpper();

                if (strResponseType.IndexOf("DISP") != -1)
                {
                    m_intColumnResponseType = 0;
                }
                else if (strResponseType.IndexOf("MOMENT") != -1)
                {
                    m_intColumnResponseType = 1;
                }
                else if (strResponseType.IndexOf("FORCE") != -1)
                {
                    m_intColumnResponseType = 2;
                }
                else if (strResponseType.IndexOf("SPEC") != -1) //spectral acceleration
                {
                    m_intColumnResponseType = 5;
                }
                else if (strResponseType.IndexOf("ACC") != -1)
                {
                    m_intColumnResponseType = 3;
                }
                else if (strResponseType.IndexOf("ROT") != -1)
                {
                    m_intColumnResponseType = 4;
                }
                else if (strResponseType.IndexOf("CURV") != -1 || strResponseType.IndexOf("STRAIN") != -1)
                {
                    m_intColumnResponseType = 6;
                }

                // Gravity offsets exist only for node displacements and rotations, so the checkbox
                // is disabled for every other type but keeps its checked state.
                chkIncludeGravity.IsEnabled = false;
                //if displacement or rotation, then allow adding gravity
                if (m_intColumnResponseType == 0 || m_intColumnResponseType == 4)
                {
                    chkIncludeGravity.IsEnabled = true;
                }
                
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);
            }
        }

        /// <summary>
        /// Resets the three relabelled buttons to their horizontal names first, so that leaving the
        /// vertical direction restores them.
        /// </summary>
        private void Direction_Checked(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            RadioButton r = sender as RadioButton;
            if (r != null)
            {
                String strDirection = r.Content.ToString().ToUpper();

                rbtBendingMoment.Content = "Bending Moment";
                rbtShearForce.Content = "Shear Force";
                rbtCurvature.Content = "Curvature";

                if (strDirection.IndexOf("LONG") != -1)
                {
                    m_intColumnResponseDirection = 0;
                }
                else if (strDirection.IndexOf("TRAN") != -1)
                {
                    m_intColumnResponseDirection = 1;
                }
                else if (strDirection.IndexOf("VERT") != -1)
                {
                    m_intColumnResponseDirection = 2;
                    rbtBendingMoment.Content = "Torsional Moment";
                    rbtShearForce.Content = "Axial Force";
                    rbtCurvature.Content = "Axial Strain";
                }

                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);
            }
        }

        /// <summary>
        /// Handles the column combo only. The flat column index becomes ColumnNo, which addresses
        /// the column blocks in the result arrays.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            if (cboColumnNo.SelectedIndex >= 0)
            {
                m_intColumnNo = cboColumnNo.SelectedIndex;
                // Rebuilds the elevation list and selects its top entry before the plot is
                // redrawn.
                UpdateElevationInfo(m_intColumnNo);
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);
            }
		}

        /// <summary>
        /// Integer division gives the bent row of the node-height table, assuming every bent has
        /// m_intNumberOfColumns columns. With 2 columns per bent, flat index 3 maps to row 1.
        /// </summary>
        private void UpdateElevationInfo(int ColumnNo)
        {
            //Elevation List
            int BentNo = ColumnNo / msbDoc.m_intNumberOfColumns;

            msbDoc.m_intNumNodesEachColumn = msbDoc.m_intNumColumnElesAboveGrade + 1;

            String unitHeight = "ft";
            if (msbDoc.m_intUnit == 0)
                unitHeight = "m";

            cboElevation.Items.Clear();
            // Heights are listed from the top node down, so combo index 0 is the top, matching the
            // index reversal in updatePlot. {0:g6} keeps six significant digits.
            for (int j = msbDoc.m_intNumNodesEachColumn - 1; j >= 0; j--)
            {
                double Elevation = msbDoc.m_dbMultiSpanColumnNodeHeights[BentNo, j];
                String item = string.Format("{0:g6} {1}", Elevation, unitHeight);
                cboElevation.Items.Add(item);
            }

            // Selecting the top entry also updates m_intElevationNo through
            // cboElevation_SelectionChanged once the window is loaded.
            cboElevation.SelectedIndex = 0; //selects the top elevation (first to be listed)
        }

        private void cboElevation_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
            {
                return;
            }

            if (cboElevation.SelectedIndex >= 0)
            {
                m_intElevationNo = cboElevation.SelectedIndex;
                updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);
            }
        }

        /// <summary>
        /// Clears the document flag so the main window can open this view again, and returns focus
        /// to the main window.
        /// </summary>
        private void Window_Closed(object sender, System.EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputColumnResponseHistoryOpened = false;
        }

        /// <summary>
        /// Opens a modal dialog showing the text dump from the last updatePlot.
        /// </summary>
        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var viewData = new ViewData
            {
                Owner = this,
                m_strData = m_strData
            };

            viewData.ShowDialog();
        }

        /// <summary>
        /// Needs an open report session: a report path plus non-null m_oWord and m_oDoc.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {    
                MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
           
            // The figure is written relative to the working directory, so it is switched to the
            // model's output folder for the call and then set to the model folder afterwards.
            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + @"\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            bool blErrorFlag = false;
            double[] xs = m_x, ys = m_y;
            int n = m_N;
            // For the spectrum, m_x and m_y still hold the acceleration history, so the exported
            // points are taken from PointsLog instead.
            if (m_intColumnResponseType == 5)
            {
                xs = PointsLog.Select(p => p.X).ToArray();
                ys = PointsLog.Select(p => p.Y).ToArray();
                n = PointsLog.Count;
            }
            if (!mainWindow.createGNUPLOTeps(xs, ys, n, m_axisLabel, m_figTitle, blErrorFlag))
            {
                MessageBox.Show("Failed to create figure.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }

            System.IO.Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        /// <summary>
        /// The checkbox can only be clicked after load, so no m_blLoaded check is made before
        /// redrawing with the gravity offset toggled.
        /// </summary>
        private void chkIncludeGravity_Click(object sender, RoutedEventArgs e)
        {
            updatePlot(m_intColumnResponseType, m_intColumnResponseDirection, m_intColumnNo, m_intElevationNo);
        }
    }
}
