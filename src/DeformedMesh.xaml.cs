/*
 * Shows a finite element mesh in its deformed state, one output step or mode at a time, in an
 * OpenGL control hosted inside WPF, with optional plots of the input acceleration records along X,
 * Y and Z. DefMeshData is the binding context and holds the scale factor, the current step and the
 * plot series. DeformedMesh copies the window's state (step, scale factor, graph type, stage) into
 * a DefMeshView and invalidates the GL control; the control's Paint handler then asks that view to
 * draw. Camera state such as the ortho bounds, zoom factor and rotation offsets lives on the
 * shared document msbDoc, so each camera action edits the document and then calls SetupViewport.
 * The step can be changed by slider, text box, spinner or a playback timer, and a separate legend
 * bar window is opened, refreshed or closed as the response type changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;
using Cursors = System.Windows.Input.Cursors;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using OxyPlot;
using FontWeights = System.Windows.FontWeights;

namespace DormeRex
{
    // Data behind DeformedMesh: scale factor, current step and the motion plots along X, Y and Z.
    public class DefMeshData : ViewModelBase
    {
        /// <summary>
        /// Multiplier applied to displacements when drawing. It is copied into DefMeshView before
        /// each draw and whenever the stage or step changes it.
        /// </summary>
        private double m_dbScaleFactor;
        /// <summary>
        /// The step shown on screen. The window's step handlers keep it equal to
        /// DeformedMesh.m_intCurrStep.
        /// </summary>
        private int m_intCurrentStep;
        /// <summary>
        /// Upper bound used by Valid. The constructor starts it very large, and Window_Loaded sets
        /// it to the last output step index.
        /// </summary>
        private int m_intMaxNumOfSteps;
        /// <summary>
        /// Full acceleration records for each axis. PlotXMotion and its siblings refill these lists
        /// in place with Clear and Add, so they must remain mutable lists.
        /// </summary>
        private IList<DataPoint> m_lstPointsX, m_lstPointsY, m_lstPointsZ;
        /// <summary>
        /// Single-point series that mark the sample at the current step on each axis plot. The
        /// Moving methods rebuild them on each step change.
        /// </summary>
        private IList<DataPoint> m_lstPoints2X, m_lstPoints2Y, m_lstPoints2Z;
        /// <summary>
        /// Time-axis titles. ShowXTitle blanks them on every visible plot except the lowest one, so
        /// only one time label appears.
        /// </summary>
        private string m_strXTitleX, m_strXTitleY, m_strXTitleZ;
        private string m_strYTitleX, m_strYTitleY, m_strYTitleZ;

        /// <summary>
        /// Each setter raises a change notification so the XAML bindings refresh. The setter does
        /// not compare the old and new values, so assigning an equal value still notifies.
        /// </summary>
        public double ScaleFactor
        {
            get { return m_dbScaleFactor; }
            set { m_dbScaleFactor = value; OnPropertyChanged("ScaleFactor"); }
        }

        public int CurrentStep
        {
            get { return m_intCurrentStep; }
            set { m_intCurrentStep = value; OnPropertyChanged("CurrentStep"); }
        }

        public int MaxNumOfSteps
        {
            get { return m_intMaxNumOfSteps; }
            set { m_intMaxNumOfSteps = value; OnPropertyChanged("MaxNumOfSteps"); }
        }

        /// <summary>
        /// The list setters notify only when the list is replaced. Edits made through Clear and Add
        /// do not notify, which is why the plot methods call InvalidatePlot afterwards.
        /// </summary>
        public IList<DataPoint> PointsX { get { return m_lstPointsX; } set { m_lstPointsX = value; OnPropertyChanged("PointsX"); } }
        public IList<DataPoint> PointsY { get { return m_lstPointsY; } set { m_lstPointsY = value; OnPropertyChanged("PointsY"); } }
        public IList<DataPoint> PointsZ { get { return m_lstPointsZ; } set { m_lstPointsZ = value; OnPropertyChanged("PointsZ"); } }
        public IList<DataPoint> Points2X { get { return m_lstPoints2X; } set { m_lstPoints2X = value; OnPropertyChanged("Points2X"); } }
        public IList<DataPoint> Points2Y { get { return m_lstPoints2Y; } set { m_lstPoints2Y = value; OnPropertyChanged("Points2Y"); } }
        public IList<DataPoint> Points2Z { get { return m_lstPoints2Z; } set { m_lstPoints2Z = value; OnPropertyChanged("Points2Z"); } }
        public string XTitleX { get { return m_strXTitleX; } set { m_strXTitleX = value; OnPropertyChanged("XTitleX"); } }
        public string XTitleY { get { return m_strXTitleY; } set { m_strXTitleY = value; OnPropertyChanged("XTitleY"); } }
        public string XTitleZ { get { return m_strXTitleZ; } set { m_strXTitleZ = value; OnPropertyChanged("XTitleZ"); } }
        public string YTitleX { get { return m_strYTitleX; } set { m_strYTitleX = value; OnPropertyChanged("YTitleX"); } }
        public string YTitleY { get { return m_strYTitleY; } set { m_strYTitleY = value; OnPropertyChanged("YTitleY"); } }
        public string YTitleZ { get { return m_strYTitleZ; } set { m_strYTitleZ = value; OnPropertyChanged("YTitleZ"); } }

        // a step within the output steps
        public bool Valid
        {
            // The range is inclusive. With MaxNumOfSteps 99, steps 0 through 99 are valid and 100
            // is not. It tests the stored CurrentStep, not a value that has just been typed.
            get { return m_intCurrentStep >= 0 && m_intCurrentStep <= m_intMaxNumOfSteps; }
        }
    }

    /// <summary>
    /// Interaction logic for DeformedMesh.xaml
    /// </summary>
    public partial class DeformedMesh : Window
    {
        public AnalysisEngine analysisEngine;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Drives playback. It is created in the constructor because the field is readonly; the
        /// Tick handler and the interval are set up in Window_Loaded.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        public DefMeshData defMeshData = null;
        public DefMeshView defMeshView = null;
        public DeformedMeshBar deformedMeshBar = null;
        public GLControl glcDef;

        /// <summary>
        /// Selected analysis-stage index, passed to the view as m_intGrav. Stage 0 uses the gravity
        /// scale factor and has animation disabled.
        /// </summary>
        public int m_intDefMesh = 0;
        /// <summary>
        /// Number of output steps taken from the document. Valid step indices run from 0 to this
        /// value minus one.
        /// </summary>
        private int m_intNumOutSteps;
        /// <summary>
        /// Step being shown. During playback it runs one ahead of the displayed step, because each
        /// tick increments it after updating the controls.
        /// </summary>
        public int m_intCurrStep;
        /// <summary>
        /// Response type index from cboResponseType. Values above 0 allow the legend bar; the
        /// response-type handler also excludes 5.
        /// </summary>
        public int m_intGraphType = 0;
        public int m_intUnit = 0;

        /// <summary>
        /// Mouse position captured when a button is pressed; drags are measured from this point.
        /// </summary>
        private int _mouseStartX, _mouseStartY;
        /// <summary>
        /// Live and saved rotation angles and distance. The S copies hold the values from the end
        /// of the last drag, so the next drag adds to them instead of starting over.
        /// </summary>
        private float angleY, angleYS, angleX, angleXS, distance = 5, distanceS = 5;

        /// <summary>
        /// Rotate mode and pan mode are kept mutually exclusive by Pan_Click and
        /// ThreeDRotate_Click.
        /// </summary>
        private bool m_bl3DRatate;
        public bool m_blBarOpened = false;
        public bool m_blIncludeUndeformedMesh = false;
        /// <summary>
        /// Set at the end of Window_Loaded and in glcDef_Load. Guarded handlers that fire while the
        /// controls are being set up return early until then.
        /// </summary>
        private bool m_blLoaded;
        private bool m_blPan;
        private bool m_blPlaying;

        public bool m_blShowXMotion = false;
        public bool m_blShowYMotion = false;
        public bool m_blShowZMotion = false;
        /// <summary>
        /// Legend range passed to the bar window before each Refresh. This file only passes m_dbMax
        /// and m_dbMin on.
        /// </summary>
        public double m_dbMax = 1.0;
        public double m_dbMin;
        /// <summary>
        /// Peak accelerations for each axis: rows 0, 1 and 2 are X, Y and Z, column 0 is the
        /// minimum and column 1 the maximum. It is allocated only for the analysis types that show
        /// motion plots.
        /// </summary>
        public double[,] m_dbMotionPeakAcc;
        /// <summary>
        /// Causes a one-time window resize on the first paint.
        /// </summary>
        private bool firstTimeGL = true;

        /// <summary>
        /// Builds the binding context and seeds each axis plot with three initial points, which the
        /// Plot methods replace later. All three plots are styled alike: a blue line for the record
        /// and a red circle marker for the current-step point. Only the y-axis title differs from
        /// axis to axis.
        /// </summary>
        public DeformedMesh()
        {
            InitializeComponent();

            defMeshData = new DefMeshData();
            // Initial scale factor. Window_Loaded replaces it with the value the view computes.
            defMeshData.ScaleFactor = 10;
            defMeshData.CurrentStep = 0;
            // This large maximum keeps Valid true until Window_Loaded sets the real last step.
            defMeshData.MaxNumOfSteps = 100000000;
            DataContext = defMeshData;

            defMeshData.PointsX = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.Points2X = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.XTitleX = "Time (sec)";
            defMeshData.YTitleX = "Long. Acc. (g)";
            Line1X.Color = Colors.Blue;
            Line1X.Width = 3;
            Line2X.Color = Colors.Red;
            Line2X.Width = 3;
            Line2X.MarkerFill = Colors.Red;
            Line2X.MarkerStroke = Colors.Red;
            Line2X.MarkerType = OxyPlot.MarkerType.Circle;
            Line2X.MarkerSize = 5;
            // A stroke thickness of zero hides the connecting line, so the current-step series
            // appears as a single red marker.
            Line2X.StrokeThickness = 0;

            XAxisX.Font = "Microsoft Sans Serif";
            XAxisX.FontSize = 12;
            XAxisX.FontWeight = FontWeights.Regular;
            XAxisX.TitleFont = "Microsoft Sans Serif";
            XAxisX.TitleColor = Colors.Black;
            XAxisX.TitleFontSize = 12;
            XAxisX.TitleFontWeight = FontWeights.Regular;
            // The time-axis title sits flush against the axis, while the acceleration title below
            // is kept 15 units away.
            XAxisX.AxisTitleDistance = 0;
            XAxisX.MajorGridlineColor = Colors.Gainsboro;
            XAxisX.MajorGridlineThickness = 1d;
            XAxisX.MajorGridlineStyle = LineStyle.Solid;
            XAxisX.MinorGridlineStyle = LineStyle.Dot;
            YAxisX.Font = "Microsoft Sans Serif";
            YAxisX.FontSize = 12;
            YAxisX.FontWeight = FontWeights.Regular;
            YAxisX.TitleFont = "Microsoft Sans Serif";
            YAxisX.TitleColor = Colors.Black;
            YAxisX.TitleFontSize = 12;
            YAxisX.TitleFontWeight = FontWeights.Regular;
            YAxisX.AxisTitleDistance = 15;
            YAxisX.MajorGridlineColor = Colors.Gainsboro;
            YAxisX.MajorGridlineThickness = 1d;
            YAxisX.MajorGridlineStyle = LineStyle.Solid;
            YAxisX.MinorGridlineStyle = LineStyle.Dot;
            oxyModelXMotion.PlotAreaBackground = Brushes.White;

            defMeshData.PointsY = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.Points2Y = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.XTitleY = "Time (sec)";
            defMeshData.YTitleY = "Tran. Acc. (g)";
            Line1Y.Color = Colors.Blue;
            Line1Y.Width = 3;
            Line2Y.Color = Colors.Red;
            Line2Y.Width = 3;
            Line2Y.MarkerFill = Colors.Red;
            Line2Y.MarkerStroke = Colors.Red;
            Line2Y.MarkerType = OxyPlot.MarkerType.Circle;
            Line2Y.MarkerSize = 5;
            Line2Y.StrokeThickness = 0;

            XAxisY.Font = "Microsoft Sans Serif";
            XAxisY.FontSize = 12;
            XAxisY.FontWeight = FontWeights.Regular;
            XAxisY.TitleFont = "Microsoft Sans Serif";
            XAxisY.TitleColor = Colors.Black;
            XAxisY.TitleFontSize = 12;
            XAxisY.TitleFontWeight = FontWeights.Regular;
            XAxisY.AxisTitleDistance = 0;
            XAxisY.MajorGridlineColor = Colors.Gainsboro;
            XAxisY.MajorGridlineThickness = 1d;
            XAxisY.MajorGridlineStyle = LineStyle.Solid;
            XAxisY.MinorGridlineStyle = LineStyle.Dot;
            YAxisY.Font = "Microsoft Sans Serif";
            YAxisY.FontSize = 12;
            YAxisY.FontWeight = FontWeights.Regular;
            YAxisY.TitleFont = "Microsoft Sans Serif";
            YAxisY.TitleColor = Colors.Black;
            YAxisY.TitleFontSize = 12;
            YAxisY.TitleFontWeight = FontWeights.Regular;
            YAxisY.AxisTitleDistance = 15;
            YAxisY.MajorGridlineColor = Colors.Gainsboro;
            YAxisY.MajorGridlineThickness = 1d;
            YAxisY.MajorGridlineStyle = LineStyle.Solid;
            YAxisY.MinorGridlineStyle = LineStyle.Dot;

            defMeshData.PointsZ = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.Points2Z = new List<DataPoint>
            {
                new DataPoint(0, 4),
                new DataPoint(10, 13),
                new DataPoint(20, 15)
            };
            defMeshData.XTitleZ = "Time (sec)";
            defMeshData.YTitleZ = "Vert. Acc. (g)";
            Line1Z.Color = Colors.Blue;
            Line1Z.Width = 3;
            Line2Z.Color = Colors.Red;
            Line2Z.Width = 3;
            Line2Z.MarkerFill = Colors.Red;
            Line2Z.MarkerStroke = Colors.Red;
            Line2Z.MarkerType = OxyPlot.MarkerType.Circle;
            Line2Z.MarkerSize = 5;
            Line2Z.StrokeThickness = 0;

            XAxisZ.Font = "Microsoft Sans Serif";
            XAxisZ.FontSize = 12;
            XAxisZ.FontWeight = FontWeights.Regular;
            XAxisZ.TitleFont = "Microsoft Sans Serif";
            XAxisZ.TitleColor = Colors.Black;
            XAxisZ.TitleFontSize = 12;
            XAxisZ.TitleFontWeight = FontWeights.Regular;
            XAxisZ.AxisTitleDistance = 0;
            XAxisZ.MajorGridlineColor = Colors.Gainsboro;
            XAxisZ.MajorGridlineThickness = 1d;
            XAxisZ.MajorGridlineStyle = LineStyle.Solid;
            XAxisZ.MinorGridlineStyle = LineStyle.Dot;
            YAxisZ.Font = "Microsoft Sans Serif";
            YAxisZ.FontSize = 12;
            YAxisZ.FontWeight = FontWeights.Regular;
            YAxisZ.TitleFont = "Microsoft Sans Serif";
            YAxisZ.TitleColor = Colors.Black;
            YAxisZ.TitleFontSize = 12;
            YAxisZ.TitleFontWeight = FontWeights.Regular;
            YAxisZ.AxisTitleDistance = 15;
            YAxisZ.MajorGridlineColor = Colors.Gainsboro;
            YAxisZ.MajorGridlineThickness = 1d;
            YAxisZ.MajorGridlineStyle = LineStyle.Solid;
            YAxisZ.MinorGridlineStyle = LineStyle.Dot;

            oxyModelXMotion.PlotAreaBackground = Brushes.White;
            oxyModelYMotion.PlotAreaBackground = Brushes.White;
            oxyModelZMotion.PlotAreaBackground = Brushes.White;

            // The timer is created here but not started. Its Tick handler and interval are
            // attached in Window_Loaded.
            dispatcherTimer = new DispatcherTimer();
            m_blPlaying = false;
            m_blLoaded = false;
            m_blBarOpened = false;
            m_blShowXMotion = false;
            m_blShowYMotion = false;
            m_blShowZMotion = false;
        }

        /// <summary>
        /// Does the real setup once the owner has assigned msbDoc. It hides the plot parts,
        /// computes the motion peaks, fills the stage list, creates and wires the GL control,
        /// configures the step slider and playback speed, and opens the legend if needed. msbDoc is
        /// read without a null check, so it must be set before the window loads. m_blLoaded is set
        /// last, so guarded handlers triggered by these changes return early.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            defMeshView = new DefMeshView();

            //hide plot
            pnlShowMotion.Visibility = Visibility.Hidden;
            // Each element is set Hidden and then Collapsed, so it ends up collapsed and takes no
            // layout space.
            pnlShowMotion.Visibility = Visibility.Collapsed;
            grdspXMotion.Visibility = Visibility.Hidden;
            grdspXMotion.Visibility = Visibility.Collapsed;

            oxyModelXMotion.Visibility = Visibility.Hidden;
            oxyModelXMotion.Visibility = Visibility.Collapsed;
            oxyModelYMotion.Visibility = Visibility.Hidden;
            oxyModelYMotion.Visibility = Visibility.Collapsed;
            oxyModelZMotion.Visibility = Visibility.Hidden;
            oxyModelZMotion.Visibility = Visibility.Collapsed;
            txtCurrStep.Visibility = Visibility.Hidden;
            txtCurrStep.Visibility = Visibility.Collapsed;
            pnlCurrTime.Visibility = Visibility.Hidden;
            pnlCurrTime.Visibility = Visibility.Collapsed;
            grpShowMotion.Visibility = Visibility.Hidden;
            grpShowMotion.Visibility = Visibility.Collapsed;
            grdMotions.Visibility = Visibility.Hidden;
            grdMotions.Visibility = Visibility.Collapsed;

            var MotionPeakAcc = new double[2];
            // Only analysis type 2, or type 3 with the multi-support or advanced seismic option,
            // gets the motion panels and peak values. For any other type, m_dbMotionPeakAcc is not
            // allocated here.
            if (msbDoc.m_intFEAType == 2 || (msbDoc.m_intFEAType == 3 &&
                (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
            {
                pnlCurrTime.Visibility = Visibility.Visible;
                pnlShowMotion.Visibility = Visibility.Visible;
                grpShowMotion.Visibility = Visibility.Visible;

                m_dbMotionPeakAcc = new double[3, 2];
                // FindMinMax fills a shared two-element buffer, so the values are copied out after
                // each call before the next call overwrites them. ShowXTitle reads element 0 as
                // the minimum and element 1 as the maximum.
                defMeshView.FindMinMax(msbDoc.m_dbAccValueX, msbDoc.m_dbAccValueX.Length, ref MotionPeakAcc);
                m_dbMotionPeakAcc[0, 0] = MotionPeakAcc[0];
                m_dbMotionPeakAcc[0, 1] = MotionPeakAcc[1];
                defMeshView.FindMinMax(msbDoc.m_dbAccValueY, msbDoc.m_dbAccValueY.Length, ref MotionPeakAcc);
                m_dbMotionPeakAcc[1, 0] = MotionPeakAcc[0];
                m_dbMotionPeakAcc[1, 1] = MotionPeakAcc[1];
                defMeshView.FindMinMax(msbDoc.m_dbAccValueZ, msbDoc.m_dbAccValueZ.Length, ref MotionPeakAcc);
                m_dbMotionPeakAcc[2, 0] = MotionPeakAcc[0];
                m_dbMotionPeakAcc[2, 1] = MotionPeakAcc[1];
                // The axis flags are false on a fresh window, so these branches only show plots
                // when a caller has set the flags before loading.
                if (m_blShowXMotion || m_blShowYMotion || m_blShowZMotion)
                {
                    grdspXMotion.Visibility = Visibility.Visible;
                    grdMotions.Visibility = Visibility.Visible;
                }
                if (m_blShowXMotion)
                {
                    oxyModelXMotion.Visibility = Visibility.Visible;
                }
                if (m_blShowYMotion)
                {
                    oxyModelYMotion.Visibility = Visibility.Visible;
                }

                if (m_blShowZMotion)
                {
                    oxyModelZMotion.Visibility = Visibility.Visible;
                }
            }

            // The response type starts at index 2, and m_intGraphType is taken from it.
            cboResponseType.SelectedIndex = 2;
            m_intGraphType = cboResponseType.SelectedIndex;

            // Type 1 presents its steps as modes: the response-type group is hidden, and the group
            // header, label and title say Mode.
            if (msbDoc.m_intFEAType == 1)
            {
                grpResponseType.Visibility = Visibility.Hidden;
                grpResponseType.Visibility = Visibility.Collapsed;
                grpCurrStep.Header = "Current Mode";
                lblStep.Content = "Mode";
                Title = "Mode Shapes";
            }

            // The stage list depends on the analysis type. When there are two entries the second
            // is preselected; when there is one, that entry is selected.
            cboAnalysisStage.Items.Clear();
            if (msbDoc.m_intFEAType == (int)FEAType.STATIC_PUSHOVER)
            {
                cboAnalysisStage.Items.Add("Due to Gravity");
                cboAnalysisStage.Items.Add("Due to Pushover");
                cboAnalysisStage.SelectedIndex = 1;
            }
            else if (msbDoc.m_intFEAType == (int)FEAType.EIGENVALUE_ANALYSIS)
            {
                cboAnalysisStage.Items.Add("Mode Shape");
                cboAnalysisStage.SelectedIndex = 0;
            }
            else if (msbDoc.m_intFEAType == (int)FEAType.DYNAMIC_ANALYSIS)
            {
                cboAnalysisStage.Items.Add("Due to Gravity");
                cboAnalysisStage.Items.Add("Due to Shaking");
                cboAnalysisStage.SelectedIndex = 1;
            }
            else if (msbDoc.m_intFEAType == (int)FEAType.MPA_ANALYSIS)
            {
                cboAnalysisStage.Items.Add("Due to Gravity");
                cboAnalysisStage.Items.Add("Due to Displacement Input");
                cboAnalysisStage.SelectedIndex = 1;
            }

            // For type 1, m_intDefMesh is set to 1 regardless of the list selection.
            m_intDefMesh = cboAnalysisStage.SelectedIndex;
            if (msbDoc.m_intFEAType == 1)
                m_intDefMesh = 1;

            // The GL control and the document are given to the view before
            // TransferDisplacementOutput and FindMaxDisp run. The scale factor is read back from
            // the view only after both calls.
            glcDef = new GLControl();
            defMeshView.glcDef = glcDef;
            defMeshView.msbDoc = msbDoc;

            defMeshView.m_blDeformedMesh = true;
            defMeshView.defMeshData = defMeshData;
            defMeshView.deformedMesh = this;
            defMeshView.m_intGrav = m_intDefMesh;
            defMeshView.TransferDisplacementOutput();
            defMeshView.FindMaxDisp();
            defMeshData.ScaleFactor = defMeshView.m_dbScaleFactor;

            defMeshView.m_intGraphType = m_intGraphType;

            // Buffer for deformed beam node coordinates, with one row of x, y and z per beam node.
            // It is allocated again on every load.
            msbDoc.m_dbDeformedBeamCoor = new double[msbDoc.m_intNumBeamNodes, 3];

            //Events
            glcDef.Load += glcDef_Load;
            glcDef.Paint += glcDef_Paint;
            glcDef.MouseMove += glcDef_MouseMove;
            glcDef.MouseDown += glcDef_MouseDown;
            glcDef.MouseUp += glcDef_MouseUp;
            glcDef.MouseWheel += glcDef_MouseWheel;
            // The handlers are attached before the control is placed in the host, so the Load
            // event already has a handler when the control is first shown.
            host.Child = glcDef;

            // Steps run from 0 to m_intNumOutSteps - 1, and the slider starts on the last step.
            // Type 1 starts at step 1, and its minimum is raised to 1 further down.
            sldCurrStep.Minimum = 0;
            m_intNumOutSteps = msbDoc.m_intNumOutStepsActual;
            sldCurrStep.Maximum = m_intNumOutSteps - 1;
            sldCurrStep.Value = sldCurrStep.Maximum;
            if (msbDoc.m_intFEAType == 1)
                sldCurrStep.Value = 1;
            // MaxNumOfSteps now equals the slider maximum, so Valid covers exactly the slider
            // range.
            defMeshData.MaxNumOfSteps = m_intNumOutSteps - 1;
            m_intCurrStep = (int)sldCurrStep.Value;
            defMeshView.m_intCurrStep = m_intCurrStep;
            txtCurrStep.Text = $"{m_intCurrStep:d}";
            sldSpeed.Minimum = 1;
            sldSpeed.Maximum = 100;
            sldSpeed.Value = 100;

            // The interval set here from the slider value is replaced at once by
            // RecalculateSliderSpeed, which maps a slider value of 100 to 1 ms.
            var sval = (int)sldSpeed.Value;
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, sval);

            defMeshView.RecalcOrtho();
            RecalculateSliderSpeed();

            double modal_freq, period;
            // For type 1, the first column of m_dbDisp at the step row is read as a frequency, and
            // its reciprocal as the period; both are rounded to 4 places. For example, 2.5 gives a
            // period of 0.4. The format string places the period (argument 2) before the frequency
            // (argument 1). The scale factor comes from the per-mode array at index 0.
            if (msbDoc.m_intFEAType == 1)
            {
                sldCurrStep.Minimum = 1;
                defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[0];
                modal_freq = Math.Round(msbDoc.m_dbDisp[m_intCurrStep, 0], 4);
                period = Math.Round(1 / msbDoc.m_dbDisp[m_intCurrStep, 0], 4);
                Title = String.Format("Deformed Shape - Mode {0:d} - Period = {2:g} sec; Frequency = {1:g} Hz",
                    m_intCurrStep, modal_freq, period);
            }

            glcDef.Invalidate();

            m_intUnit = msbDoc.m_intUnit;

            // A bar is created here even if it is never shown. OpenLegendBar and the paint handler
            // create a fresh bar whenever m_blBarOpened is false.
            deformedMeshBar = new DeformedMeshBar();
            deformedMeshBar.Owner = this;
            deformedMeshBar.deformedMesh = this;

            if (chkShowLegend.IsChecked == true && msbDoc.m_intFEAType != 1)
            {
                if (m_intGraphType > 0)
                {
                    OpenLegendBar();
                }
            }

            // The window starts with the undeformed mesh included and pan mode on, with rotate
            // mode off.
            m_blIncludeUndeformedMesh = true;
            chkUndeformedMesh.IsChecked = m_blIncludeUndeformedMesh;
            btnThreeDRotate.IsChecked = false;
            m_bl3DRatate = false;
            btnPan.IsChecked = true;
            m_blPan = true;
            glcDef.Cursor = System.Windows.Forms.Cursors.Hand;
            m_blLoaded = true;
        }

        /// <summary>
        /// Clears to white, builds the viewport from the document's current ortho bounds, and makes
        /// this control's GL context current.
        /// </summary>
        private void glcDef_Load(object sender, EventArgs e)
        {
            m_blLoaded = true;
            GL.ClearColor(Color.White);
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);

            glcDef.MakeCurrent();
        }

        /// <summary>
        /// Rebuilds the viewport from the current ortho bounds and requests a redraw.
        /// </summary>
        private void glcDef_Resize(object sender, EventArgs e)
        {
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        /// <summary>
        /// Records where the drag starts. e is cast to WinForms mouse arguments because the GL
        /// control raises WinForms events.
        /// </summary>
        private void glcDef_MouseDown(object sender, EventArgs e)
        {
            var eventArgs = e as MouseEventArgs;
            _mouseStartX = eventArgs.X;
            _mouseStartY = eventArgs.Y;
        }

        /// <summary>
        /// Ends a drag by saving the live angles and distance as the base for the next drag. In
        /// rotate mode the angles are written to the document's view offsets. In pan mode, a
        /// left-button drag shifts the ortho bounds once, on release, by the drag converted from
        /// pixels to world units.
        /// </summary>
        private void glcDef_MouseUp(object sender, EventArgs e)
        {
            float newX, newY;
            MouseEventArgs eventArgs = e as MouseEventArgs;
            newX = newY = 0;

            angleXS = angleX;
            angleYS = angleY;
            distanceS = distance;

            if (m_bl3DRatate)
            {
                msbDoc.m_dbOffsetPhiDef = angleYS;
                msbDoc.m_dbOffsetThetaDef = angleXS;

                var newLookAt = msbDoc.m_dbaOrthoDef;
                defMeshView.SetupViewport(newLookAt);
                glcDef.Invalidate();
            }
            else if (m_blPan && eventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                newX = eventArgs.X - _mouseStartX;
                newY = eventArgs.Y - _mouseStartY;

                glcDef.Cursor = System.Windows.Forms.Cursors.SizeAll;

                // Shift the origin of the ortho projection matrix.
                var panningViewX = (Math.Abs(msbDoc.m_dbaOrthoDef[1] - msbDoc.m_dbaOrthoDef[0])) /
                                   (float)glcDef.Width * newX;
                var panningViewY = (Math.Abs(msbDoc.m_dbaOrthoDef[3] - msbDoc.m_dbaOrthoDef[2])) /
                                   (float)glcDef.Height * newY;

                msbDoc.m_dbaOrthoDef[0] -= 1 * panningViewX;
                msbDoc.m_dbaOrthoDef[1] -= 1 * panningViewX;
                msbDoc.m_dbaOrthoDef[2] += 1 * panningViewY;
                msbDoc.m_dbaOrthoDef[3] += 1 * panningViewY;
                var newLookAt = msbDoc.m_dbaOrthoDef;
                defMeshView.SetupViewport(newLookAt);
                glcDef.Invalidate();
            }
        }

        /// <summary>
        /// While the left button is held, the angles follow the drag at 0.5 per pixel: horizontal
        /// movement drives theta and vertical movement drives phi, so 40 px to the right adds 20 to
        /// the saved X angle. Only rotate mode pushes the angles to the document and redraws. The
        /// right button changes the distance by a tenth of the vertical drag, never below 2.9;
        /// starting from 5, a 30 px drag upward gives 2, which is raised to 2.9.
        /// </summary>
        private void glcDef_MouseMove(object sender, EventArgs e)
        {
            var eventArgs = e as MouseEventArgs;
            float sensitivity = 0.5f;
            float newX = 0;
            float newY = 0;

            if (eventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                newX = eventArgs.X - _mouseStartX;
                newY = eventArgs.Y - _mouseStartY;


                angleX = angleXS + newX * sensitivity;
                angleY = angleYS + newY * sensitivity;

                if (m_bl3DRatate)
                {
                    glcDef.Cursor = System.Windows.Forms.Cursors.Hand;

                    msbDoc.m_dbOffsetPhiDef = angleY;
                    msbDoc.m_dbOffsetThetaDef = angleX;
                    var newLookAt = msbDoc.m_dbaOrthoDef;
                    defMeshView.SetupViewport(newLookAt);
                    glcDef.Invalidate();
                }
            }

            if (eventArgs.Button == System.Windows.Forms.MouseButtons.Right)
            {
                distance = Math.Max(2.9f, distanceS + (eventArgs.Y - _mouseStartY) / 10f);
            }
        }

        private void ZoomOriginal_Click(object sender, EventArgs e)
        {
            ZoomOriginal();
        }

        /// <summary>
        /// Copies all six ortho bounds back from the saved original array, element by element, and
        /// resets the zoom factor to 1.
        /// </summary>
        private void ZoomOriginal()
        {
            msbDoc.m_dbZoomFactorDef = 1.0f;
            for (var i = 0; i < 6; i++)
                msbDoc.m_dbaOrthoDef[i] = msbDoc.m_dbaOrthoOrgDef[i];

            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void ZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }

        /// <summary>
        /// Raises the zoom factor by 0.1 per call. Only the zoom factor changes; the ortho bounds
        /// are passed to SetupViewport unchanged.
        /// </summary>
        private void ZoomIn()
        {
            msbDoc.m_dbZoomFactorDef = msbDoc.m_dbZoomFactorDef + .1f;

            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void ZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }

        /// <summary>
        /// Lowers the zoom factor by 0.1 with a floor of 0.01. For example, from 0.05 the result of
        /// -0.05 is raised to 0.01.
        /// </summary>
        private void ZoomOut()
        {
            msbDoc.m_dbZoomFactorDef = msbDoc.m_dbZoomFactorDef - .1f;
            if (msbDoc.m_dbZoomFactorDef < 0.01f)
                msbDoc.m_dbZoomFactorDef = 0.01f;

            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }


        /// <summary>
        /// Turning pan on also turns rotate off and shows the move cursor. Turning pan off leaves
        /// both modes off with the default cursor.
        /// </summary>
        private void Pan_Click(object sender, EventArgs e)
        {
            m_blPan = btnPan.IsChecked == true;
            glcDef.Cursor = System.Windows.Forms.Cursors.Default;

            if (m_blPan)
            {
                glcDef.Cursor = System.Windows.Forms.Cursors.SizeAll;
                btnThreeDRotate.IsChecked = false;
                m_bl3DRatate = false;
            }
        }

        /// <summary>
        /// Turning rotate on also turns pan off and shows the hand cursor. Turning rotate off
        /// leaves both modes off.
        /// </summary>
        private void ThreeDRotate_Click(object sender, EventArgs e)
        {
            m_bl3DRatate = btnThreeDRotate.IsChecked == true;
            glcDef.Cursor = System.Windows.Forms.Cursors.Default;

            if (m_bl3DRatate)
            {
                glcDef.Cursor = System.Windows.Forms.Cursors.Hand;
                btnPan.IsChecked = false;
                m_blPan = false;
            }
        }

        /// <summary>
        /// Preset angles of phi -60, theta 0 and kappa 20 give an oblique view. The plane views
        /// below use combinations of 0, -90 and 90 and keep the current ortho bounds.
        /// </summary>
        private void ThreeDView_Click(object sender, EventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef = -60;
            msbDoc.m_dbOffsetThetaDef = 0;
            msbDoc.m_dbOffsetKappaDef = 20;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void XYView_Click(object sender, EventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef = 0;
            msbDoc.m_dbOffsetThetaDef = 0;
            msbDoc.m_dbOffsetKappaDef = 0;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void XZView_Click(object sender, EventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef = -90;
            msbDoc.m_dbOffsetThetaDef = 0;
            msbDoc.m_dbOffsetKappaDef = 0;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void YZView_Click(object sender, EventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef = -90;
            msbDoc.m_dbOffsetThetaDef = 0;
            msbDoc.m_dbOffsetKappaDef = 90;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        /// <summary>
        /// Skips drawing until the window is loaded. It pushes the current scale factor to the view
        /// and draws the mesh. It then keeps the legend bar in step: a new bar is shown if none is
        /// open, otherwise the open bar receives the current range and is refreshed.
        /// </summary>
        private void glcDef_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!m_blLoaded)
                return;


            if (firstTimeGL)
            {
                // On the first paint only, the window grows by 10 units, which makes WPF lay out
                // the window and its hosted control again.
                var height = (int)Height;
                Height = height + 10;
                firstTimeGL = false;
            }

            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;


            defMeshView.DrawFiniteElementMesh();

            if (chkShowLegend.IsChecked == true && msbDoc.m_intFEAType != 1)
            {
                if (m_intGraphType > 0)
                {
                    if (!m_blBarOpened)
                    {
                        deformedMeshBar = new DeformedMeshBar();
                        deformedMeshBar.Owner = this;
                        deformedMeshBar.deformedMesh = this;
                        deformedMeshBar.Show();
                    }
                    else
                    {
                        deformedMeshBar.m_dbMax = m_dbMax;
                        deformedMeshBar.m_dbMin = m_dbMin;
                        deformedMeshBar.Owner = this;
                        deformedMeshBar.Refresh();
                        if (!deformedMeshBar.IsVisible)
                        {
                            deformedMeshBar.Activate();
                        }
                    }


                    if (m_intGraphType <= 0)
                    {
                        if (m_blBarOpened)
                        {
                            deformedMeshBar.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the document flag that records this window as open.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            msbDoc.m_blOutputDeformedMeshOpened = false;
        }

        /// <summary>
        /// Applies a slider step. It updates the view's step; for type 1 it also sets the per-mode
        /// scale factor (mode n uses index n-1) and the mode title. It then updates the step and
        /// time displays, the bound CurrentStep, the spinner and the markers of the visible motion
        /// plots, and finally redraws.
        /// </summary>
        private void sldCurrStep_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            m_intCurrStep = (int)sldCurrStep.Value;
            defMeshView.m_intCurrStep = m_intCurrStep;
            if (msbDoc.m_intFEAType == 1)
            {
                defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[m_intCurrStep - 1];
                var modal_freq = Math.Round(msbDoc.m_dbDisp[m_intCurrStep, 0], 4);
                var period = Math.Round(1 / msbDoc.m_dbDisp[m_intCurrStep, 0], 4);
                Title = String.Format("Deformed Shape - Mode {0:d} - Period = {2:g} sec; Frequency = {1:g} Hz",
                    m_intCurrStep, modal_freq, period);
            }

            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            txtCurrStep.Text = $"{m_intCurrStep:d}";
            txtCurrTime.Text = $"{defMeshView.m_dbTime[m_intCurrStep]:g}";
            defMeshData.CurrentStep = m_intCurrStep;
            sbtCurrStep.Content = m_intCurrStep;

            if (m_blShowXMotion)
            {
                MovingXMotion();
            }

            if (m_blShowYMotion)
            {
                MovingYMotion();
            }

            if (m_blShowZMotion)
            {
                MovingZMotion();
            }

            glcDef.Invalidate();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            glcDef.Invalidate();
        }


        /// <summary>
        /// Applies a typed step. Text that cannot be converted to an integer is ignored and the
        /// previous step is kept. Valid tests the step stored before this edit. For type 1, the
        /// title values here are rounded to 6 places instead of 4.
        /// </summary>
        private void txtCurrStep_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (defMeshData.Valid)
            {
                try
                {
                    m_intCurrStep = Convert.ToInt32(txtCurrStep.Text);
                }
                catch (Exception)
                {
                    return;
                }

                sldCurrStep.Value = m_intCurrStep;
                defMeshView.m_intCurrStep = m_intCurrStep;
                if (msbDoc.m_intFEAType == 1)
                {
                    defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorEigen[m_intCurrStep - 1];
                    var modal_freq = Math.Round(msbDoc.m_dbDisp[m_intCurrStep, 0], 6);
                    var period = Math.Round(1 / msbDoc.m_dbDisp[m_intCurrStep, 0], 6);
                    Title = String.Format("Deformed Shape - Mode {0:d} - Period = {2:g} sec; Frequency = {1:g} Hz",
                        m_intCurrStep, modal_freq, period);
                }

                defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
                txtCurrStep.Text = $"{m_intCurrStep:d}";
                defMeshData.CurrentStep = m_intCurrStep;
                glcDef.Invalidate();
            }
        }


        /// <summary>
        /// Toggles playback. Stopping re-enables the controls. Starting is refused when the step is
        /// already at or past the slider maximum and Repeat is off; otherwise the step and settings
        /// controls are disabled while the timer runs.
        /// </summary>
        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            if (m_blPlaying)
            {
                m_blPlaying = false;
                enableControls(true);
                btnPlay.Content = "Play";
                dispatcherTimer.Stop();
            }
            else
            {
                if (m_intCurrStep >= (int)sldCurrStep.Maximum && chkRepeat.IsChecked == false)
                    return;
                m_blPlaying = true;
                btnPlay.Content = "Stop";
                enableControls(false);
                dispatcherTimer.Start();
            }
        }

        /// <summary>
        /// Each tick shows m_intCurrStep and then advances it, so the end test sees one past the
        /// maximum. With a maximum of 99, the tick that shows 99 leaves the step at 100. The next
        /// tick then wraps to 0 if Repeat is on, or stops and restores the controls.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (m_intCurrStep > (int)sldCurrStep.Maximum)
            {
                if (chkRepeat.IsChecked == true)
                {
                    m_intCurrStep = 0;
                }
                else
                {
                    dispatcherTimer.Stop();
                    btnPlay.Content = "Play";
                    m_blPlaying = false;
                    enableControls(true);
                    return;
                }
            }

            sldCurrStep.Value = m_intCurrStep;
            txtCurrStep.Text = $"{m_intCurrStep:d}";
            sbtCurrStep.Content = m_intCurrStep;
            glcDef.Invalidate();
            m_intCurrStep++;
        }

        /// <summary>
        /// Disables the settings and step inputs during playback so they cannot change the step the
        /// timer is advancing.
        /// </summary>
        private void enableControls(bool enable)
        {
            grpAnalysisStage.IsEnabled = enable;
            grpResponseType.IsEnabled = enable;
            grpScaleFactor.IsEnabled = enable;
            chkRepeat.IsEnabled = enable;
            sldCurrStep.IsEnabled = enable;
            txtCurrStep.IsEnabled = enable;
            txtCurrTime.IsEnabled = enable;
        }


        private void sldSpeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            RecalculateSliderSpeed();
        }

        /// <summary>
        /// Maps the speed slider linearly onto a tick interval from 2000 ms down to 1 ms. The slope
        /// is (1 - 2000) / (100 - 1), about -20.19. A value of 1 gives 2000 ms, 100 gives 1 ms, and
        /// 50 gives 2000 - 49 × 20.19 = 1010.6, which is truncated to 1010 ms.
        /// </summary>
        private void RecalculateSliderSpeed()
        {
            double min = 1;
            double max = 2000;
            var period = (min - max) / (sldSpeed.Maximum - sldSpeed.Minimum);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, (int)((sldSpeed.Value - sldSpeed.Minimum) * period + max));
        }

        /// <summary>
        /// Changes the scale factor only when the stage index actually changes: stage 0 uses the
        /// gravity scale and disables animation, and any later stage uses the original scale and
        /// enables animation. Motion plots are shown only for stages above 0. The view then
        /// receives the graph type and scale factor and is drawn, and the legend bar is opened,
        /// refreshed or closed.
        /// </summary>
        private void cboAnalysisStage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (m_intDefMesh != cboAnalysisStage.SelectedIndex)
            {
                if (cboAnalysisStage.SelectedIndex == 0)
                {
                    defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorGrav;
                    grpAnimation.IsEnabled = false;
                }
                else
                {
                    defMeshData.ScaleFactor = defMeshView.m_dbScaleFactorOrg;
                    grpAnimation.IsEnabled = true;
                }
            }

            m_intDefMesh = cboAnalysisStage.SelectedIndex;
            defMeshView.m_intGrav = m_intDefMesh;

            m_intGraphType = cboResponseType.SelectedIndex;

            if (cboAnalysisStage.SelectedIndex > 0)
            {
                ShowMotions(true);
            }
            else
            {
                ShowMotions(false);
            }

            if (defMeshView != null)
            {
                defMeshView.m_intGraphType = m_intGraphType;
                defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
                glcDef.Invalidate();

                defMeshView.DrawFiniteElementMesh();

                if (chkShowLegend.IsChecked == true && msbDoc.m_intFEAType != 1)
                {
                    if (m_intGraphType > 0)
                    {
                        if (!m_blBarOpened)
                        {
                            deformedMeshBar = new DeformedMeshBar();
                            deformedMeshBar.Owner = this;
                            deformedMeshBar.deformedMesh = this;
                            deformedMeshBar.Show();
                        }
                        else
                        {
                            deformedMeshBar.m_dbMax = m_dbMax;
                            deformedMeshBar.m_dbMin = m_dbMin;
                            deformedMeshBar.Owner = this;
                            deformedMeshBar.Refresh();
                            deformedMeshBar.Activate();
                            deformedMeshBar.Show();
                        }
                    }
                }

                if (m_intGraphType <= 0)
                {
                    if (m_blBarOpened)
                    {
                        deformedMeshBar.Close();
                    }
                }
            }
        }

        private void chkShowLegend_Click(object sender, RoutedEventArgs e)
        {
            OpenLegendBar();
        }

        /// <summary>
        /// Shows the bar when the legend box is ticked, the type is not 1 and a response type above
        /// 0 is chosen. Otherwise an open bar is only hidden. A response type of 0 or below also
        /// closes an open bar.
        /// </summary>
        private void OpenLegendBar()
        {
            if (chkShowLegend.IsChecked == true && msbDoc.m_intFEAType != 1 && m_intGraphType > 0)
            {
                if (!m_blBarOpened)
                {
                    deformedMeshBar = new DeformedMeshBar();
                    deformedMeshBar.Owner = this;
                    deformedMeshBar.deformedMesh = this;
                    deformedMeshBar.Show();
                }
                else
                {
                    deformedMeshBar.Owner = this;
                    deformedMeshBar.Activate();
                    deformedMeshBar.Show();
                }
            }
            else
            {
                if (m_blBarOpened)
                    deformedMeshBar.Hide();
            }

            if (m_intGraphType <= 0)
            {
                if (m_blBarOpened)
                {
                    deformedMeshBar.Close();
                }
            }
        }

        /// <summary>
        /// Works like the stage handler, except that response type 5 is treated like 0: no bar is
        /// opened for it, and an open bar is closed.
        /// </summary>
        private void cboResponseType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            m_intGraphType = cboResponseType.SelectedIndex;
            if (defMeshView != null)
            {
                defMeshView.m_intGraphType = m_intGraphType;
                defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
                glcDef.Invalidate();

                defMeshView.DrawFiniteElementMesh();

                if (chkShowLegend.IsChecked == true && msbDoc.m_intFEAType != 1 && m_intGraphType > 0 &&
                    m_intGraphType != 5)
                {
                    if (!m_blBarOpened)
                    {
                        deformedMeshBar = new DeformedMeshBar();
                        deformedMeshBar.Owner = this;
                        deformedMeshBar.deformedMesh = this;
                        deformedMeshBar.Show();
                    }
                    else
                    {
                        deformedMeshBar.m_dbMax = m_dbMax;
                        deformedMeshBar.m_dbMin = m_dbMin;
                        deformedMeshBar.Owner = this;
                        deformedMeshBar.Refresh();
                        deformedMeshBar.Activate();
                        deformedMeshBar.Show();
                    }
                }

                if (m_intGraphType <= 0 || m_intGraphType == 5)
                {
                    if (m_blBarOpened)
                    {
                        deformedMeshBar.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Returns focus to the owner window and closes the legend bar if it is open. Owner is used
        /// without a check, so it must be set.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Owner.Activate();
            if (m_blBarOpened)
            {
                deformedMeshBar.Close();
            }
        }

        /// <summary>
        /// Ctrl with plus, minus or 0, on either the main row or the keypad, zooms in, zooms out or
        /// restores the original view.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || (Keyboard.IsKeyDown(Key.RightCtrl)))
            {
                if (e.Key == Key.Add || e.Key == Key.OemPlus)
                {
                    ZoomIn();
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    ZoomOut();
                }
                else if (e.Key == Key.D0 || e.Key == Key.NumPad0)
                {
                    ZoomOriginal();
                }
            }
        }

        private void chkUndeformedMesh_Click(object sender, RoutedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            // The undeformed-mesh setting changes only this public flag, and a redraw is requested
            // so the new setting takes effect.
            m_blIncludeUndeformedMesh = chkUndeformedMesh.IsChecked.Value;
            glcDef.Invalidate();
        }

        /// <summary>
        /// Steps the spinner with wrap-around. With 50 steps and a first step of 0, increasing from
        /// 49 wraps to 0 and decreasing from 0 wraps to 49. For type 1 the first step is 1, so 49
        /// wraps to 1 and 1 wraps back to 49.
        /// </summary>
        private void sbtCurrStep_Spin(Object sender, Xceed.Wpf.Toolkit.SpinEventArgs e)
        {
            var sbtCurrStep = (Xceed.Wpf.Toolkit.ButtonSpinner)sender;
            var curr_step = (int)sbtCurrStep.Content;

            var first_step = 0;
            if (msbDoc.m_intFEAType == 1)
                first_step = 1;
            var new_step = curr_step;
            if (e.Direction == Xceed.Wpf.Toolkit.SpinDirection.Increase)
            {
                new_step++;
                if (new_step >= m_intNumOutSteps)
                {
                    new_step = 0;
                    if (msbDoc.m_intFEAType == 1)
                        new_step = 1;
                }
            }
            else
            {
                new_step--;
                if (new_step < first_step)
                {
                    new_step = m_intNumOutSteps - 1;
                }
            }

            // This check keeps the result inside the valid step range. It updates the spinner, the
            // bound CurrentStep and m_intCurrStep, but does not redraw.
            if (new_step >= first_step && new_step < m_intNumOutSteps)
            {
                sbtCurrStep.Content = new_step;
                defMeshData.CurrentStep = new_step;
                m_intCurrStep = new_step;
            }
        }

        /// <summary>
        /// Re-reads the spinner content and accepts it only if it lies in the step range for the
        /// analysis type, which starts at 1 for type 1.
        /// </summary>
        private void sbtCurrStep_TextInput(Object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var sbtCurrStep = (Xceed.Wpf.Toolkit.ButtonSpinner)sender;
            var curr_step = (int)sbtCurrStep.Content;

            var first_step = 0;
            if (msbDoc.m_intFEAType == 1)
                first_step = 1;
            if (curr_step >= first_step && curr_step < m_intNumOutSteps)
            {
                sbtCurrStep.Content = curr_step;
                defMeshData.CurrentStep = curr_step;
                m_intCurrStep = curr_step;
            }
        }

        private void chkXMotion_Click(object sender, RoutedEventArgs e)
        {
            // Each axis checkbox updates its flag and then reapplies the visibility of all three
            // plots.
            m_blShowXMotion = chkXMotion.IsChecked.Value;
            ViewMotions(m_blShowXMotion, m_blShowYMotion, m_blShowZMotion);
        }


        private void chkYMotion_Click(object sender, RoutedEventArgs e)
        {
            m_blShowYMotion = chkYMotion.IsChecked.Value;
            ViewMotions(m_blShowXMotion, m_blShowYMotion, m_blShowZMotion);
        }


        private void chkZMotion_Click(object sender, RoutedEventArgs e)
        {
            m_blShowZMotion = chkZMotion.IsChecked.Value;
            ViewMotions(m_blShowXMotion, m_blShowYMotion, m_blShowZMotion);
        }

        /// <summary>
        /// Does nothing while stage 0 is selected. Otherwise the plot grid is shown if any axis is
        /// chosen. Each chosen plot is shown and refilled from the document, the other plots
        /// collapse, and the titles and the shared y range are recomputed.
        /// </summary>
        private void ViewMotions(bool viewX, bool viewY, bool viewZ)
        {
            if (cboAnalysisStage.SelectedIndex <= 0)
                return;
            grdMotions.Visibility = Visibility.Hidden;
            grdMotions.Visibility = Visibility.Collapsed;

            if (viewX || viewY || viewZ)
            {
                grdspXMotion.Visibility = Visibility.Visible;
                grdMotions.Visibility = Visibility.Visible;
            }

            if (viewX)
            {
                oxyModelXMotion.Visibility = Visibility.Visible;
                PlotXMotion();
            }
            else
            {
                oxyModelXMotion.Visibility = Visibility.Hidden;
                oxyModelXMotion.Visibility = Visibility.Collapsed;
            }

            if (viewY)
            {
                oxyModelYMotion.Visibility = Visibility.Visible;
                PlotYMotion();
            }
            else
            {
                oxyModelYMotion.Visibility = Visibility.Hidden;
                oxyModelYMotion.Visibility = Visibility.Collapsed;
            }

            if (viewZ)
            {
                oxyModelZMotion.Visibility = Visibility.Visible;
                PlotZMotion();
            }
            else
            {
                oxyModelZMotion.Visibility = Visibility.Hidden;
                oxyModelZMotion.Visibility = Visibility.Collapsed;
            }

            ShowXTitle();
        }

        /// <summary>
        /// Gives the time title only to the lowest visible plot: if Z is shown, X and Y lose it; if
        /// Y is shown without Z, X loses it. All three y axes share one range, taken as the lowest
        /// minimum and highest maximum over the shown axes. For example, X with [-0.3, 0.4] and Z
        /// with [-0.5, 0.2] gives -0.5 to 0.4. With no axis shown, the range is 0 to 0.
        /// </summary>
        private void ShowXTitle()
        {
            m_blShowXMotion = chkXMotion.IsChecked.Value;
            m_blShowYMotion = chkYMotion.IsChecked.Value;
            m_blShowZMotion = chkZMotion.IsChecked.Value;

            defMeshData.XTitleX = "Time (sec)";
            defMeshData.XTitleY = "Time (sec)";
            defMeshData.XTitleZ = "Time (sec)";
            XAxisX.AxisTitleDistance = 0;
            XAxisY.AxisTitleDistance = 0;
            XAxisZ.AxisTitleDistance = 0;
            if (m_blShowZMotion)
            {
                defMeshData.XTitleX = "";
                defMeshData.XTitleY = "";
                XAxisX.AxisTitleDistance = 0;
                XAxisY.AxisTitleDistance = 0;
            }
            else if (m_blShowYMotion)
            {
                defMeshData.XTitleX = "";
                XAxisX.AxisTitleDistance = 0;
            }

            // m_dbMotionPeakAcc is read for each checked axis, so it must already have been filled
            // in Window_Loaded.
            var dbMax = new List<double>();
            var dbMin = new List<double>();
            if (m_blShowXMotion)
            {
                dbMin.Add(m_dbMotionPeakAcc[0, 0]);
                dbMax.Add(m_dbMotionPeakAcc[0, 1]);
            }

            if (m_blShowYMotion)
            {
                dbMin.Add(m_dbMotionPeakAcc[1, 0]);
                dbMax.Add(m_dbMotionPeakAcc[1, 1]);
            }

            if (m_blShowZMotion)
            {
                dbMin.Add(m_dbMotionPeakAcc[2, 0]);
                dbMax.Add(m_dbMotionPeakAcc[2, 1]);
            }

            var pmax = 0.0;
            if (dbMax.Count > 0)
            {
                pmax = dbMax[0];
                for (var i = 0; i < dbMax.Count; i++)
                {
                    if (pmax < dbMax[i])
                    {
                        pmax = dbMax[i];
                    }
                }
            }

            var pmin = 0.0;
            if (dbMin.Count > 0)
            {
                pmin = dbMin[0];
                for (var i = 0; i < dbMin.Count; i++)
                {
                    if (pmin > dbMin[i])
                    {
                        pmin = dbMin[i];
                    }
                }
            }

            YAxisX.Minimum = pmin;
            YAxisX.Maximum = pmax;
            YAxisY.Minimum = pmin;
            YAxisY.Maximum = pmax;
            YAxisZ.Minimum = pmin;
            YAxisZ.Maximum = pmax;
        }

        /// <summary>
        /// Refills the X record from the document by pairing each time sample with the acceleration
        /// at the same index, so the value array must be at least as long as the time array. It
        /// also clears the marker, which the next step change puts back.
        /// </summary>
        private void PlotXMotion()
        {
            defMeshData.PointsX.Clear();
            defMeshData.Points2X.Clear();
            var length = msbDoc.m_dbAccTimeX.Length;
            for (var i = 0; i < length; i++)
            {
                defMeshData.PointsX.Add(new DataPoint(msbDoc.m_dbAccTimeX[i], msbDoc.m_dbAccValueX[i]));
            }

            oxyModelXMotion.InvalidatePlot();
        }


        private void PlotYMotion()
        {
            defMeshData.PointsY.Clear();
            defMeshData.Points2Y.Clear();
            var length = msbDoc.m_dbAccTimeY.Length;
            for (var i = 0; i < length; i++)
            {
                defMeshData.PointsY.Add(new DataPoint(msbDoc.m_dbAccTimeY[i], msbDoc.m_dbAccValueY[i]));
            }

            oxyModelYMotion.InvalidatePlot();
        }


        private void PlotZMotion()
        {
            defMeshData.PointsZ.Clear();
            defMeshData.Points2Z.Clear();
            var length = msbDoc.m_dbAccTimeZ.Length;
            for (var i = 0; i < length; i++)
            {
                defMeshData.PointsZ.Add(new DataPoint(msbDoc.m_dbAccTimeZ[i], msbDoc.m_dbAccValueZ[i]));
            }

            oxyModelZMotion.InvalidatePlot();
        }

        /// <summary>
        /// The step index is also used as the sample index into the acceleration record. A step
        /// outside the record leaves the marker series empty; for example, with 500 samples, step
        /// 600 shows no marker.
        /// </summary>
        private void MovingXMotion()
        {
            defMeshData.Points2X.Clear();

            var length = msbDoc.m_dbAccTimeX.Length;
            if (m_intCurrStep >= 0 && m_intCurrStep < length)
            {
                defMeshData.Points2X.Add(new DataPoint(msbDoc.m_dbAccTimeX[m_intCurrStep], msbDoc.m_dbAccValueX[m_intCurrStep]));
            }

            oxyModelXMotion.InvalidatePlot();
        }


        private void MovingYMotion()
        {
            defMeshData.Points2Y.Clear();
            var length = msbDoc.m_dbAccTimeY.Length;
            if (m_intCurrStep >= 0 && m_intCurrStep < length)
            {
                defMeshData.Points2Y.Add(new DataPoint(msbDoc.m_dbAccTimeY[m_intCurrStep], msbDoc.m_dbAccValueY[m_intCurrStep]));
            }

            oxyModelYMotion.InvalidatePlot();
        }


        private void MovingZMotion()
        {
            defMeshData.Points2Z.Clear();
            var length = msbDoc.m_dbAccTimeZ.Length;
            if (m_intCurrStep >= 0 && m_intCurrStep < length)
            {
                defMeshData.Points2Z.Add(new DataPoint(msbDoc.m_dbAccTimeZ[m_intCurrStep], msbDoc.m_dbAccValueZ[m_intCurrStep]));
            }

            oxyModelZMotion.InvalidatePlot();
        }

        /// <summary>
        /// Uses the bound ScaleFactor rather than the text itself, then redraws.
        /// </summary>
        private void txtScaleFactor_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;
            defMeshView.m_dbScaleFactor = defMeshData.ScaleFactor;
            glcDef.Invalidate();
        }

        /// <summary>
        /// Collapses all three plots, then shows each one only if its axis flag is set and show is
        /// true. The flags and checkboxes are left unchanged.
        /// </summary>
        private void ShowMotions(bool show)
        {
            oxyModelXMotion.Visibility = Visibility.Hidden;
            oxyModelXMotion.Visibility = Visibility.Collapsed;
            if (m_blShowXMotion && show)
            {
                oxyModelXMotion.Visibility = Visibility.Visible;
            }

            oxyModelYMotion.Visibility = Visibility.Hidden;
            oxyModelYMotion.Visibility = Visibility.Collapsed;
            if (m_blShowYMotion && show)
            {
                oxyModelYMotion.Visibility = Visibility.Visible;
            }

            oxyModelZMotion.Visibility = Visibility.Hidden;
            oxyModelZMotion.Visibility = Visibility.Collapsed;
            if (m_blShowZMotion && show)
            {
                oxyModelZMotion.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// A positive wheel delta zooms in by one 0.1 step, and a zero or negative delta zooms out
        /// by one step, whatever the size of the delta.
        /// </summary>
        private void glcDef_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }

            glcDef.Invalidate();
        }

        /// <summary>
        /// Each rotation button turns the view by 5 about one angle: right and left change kappa,
        /// and up and down change phi.
        /// </summary>
        private void RotateRight_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetKappaDef += 5;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void RotateLeft_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetKappaDef -= 5;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void RotateUp_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef -= 5;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }

        private void RotateDown_Click(object sender, RoutedEventArgs e)
        {
            msbDoc.m_dbOffsetPhiDef += 5;
            var newLookAt = msbDoc.m_dbaOrthoDef;
            defMeshView.SetupViewport(newLookAt);
            glcDef.Invalidate();
        }
    }
}
