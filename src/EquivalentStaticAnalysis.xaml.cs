/*
 * Runs and displays an equivalent static analysis (ESA) of the model in one direction:
 * longitudinal when m_intEquivalentStaticAnalysisType is 0, transverse when it is 1. When the
 * window loads, it builds 5%-damped pseudo-acceleration spectra for each selected ground motion,
 * or samples a user-defined spectrum instead. It then reads the pushover output in the temp folder
 * to find the first-yield step, derives an effective stiffness and period from it, and turns the
 * spectral value at that period into an elastic displacement demand for each motion. For
 * longitudinal runs it can first compute abutment stiffness reduction factors and rerun OpenSees
 * per motion before reading results. The demands are plotted against a chosen intensity measure,
 * and the owner must set msbDoc, mainWindow, groundMotions and analysisEngine before the window
 * loads.
 */
using System;
using System.Linq;
using System.IO;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using System.Windows.Interop;
using System.Diagnostics;

namespace DormeRex
{
    public partial class EquivalentStaticAnalysis : System.Windows.Window
    {   
        /// <summary>
        /// 0 selects the longitudinal analysis and 1 the transverse one. Nearly every branch in the
        /// class tests it, so it must be set before the window loads.
        /// </summary>
        public int m_intEquivalentStaticAnalysisType;
        /// <summary>
        /// Column index into the msbDoc intensity-measure arrays: 0 for longitudinal, 1 for
        /// transverse. Window_Loaded sets it from the analysis type.
        /// </summary>
        private int   m_intDirection;

        public AnalysisEngine analysisEngine;
        public DormeRexDoc msbDoc;
        private int m_intIM;

        /// <summary>
        /// Pushover load at the yield step, shown in the pushover load box. NeedAdjustAbutStiff and
        /// ReadOutput both recompute it, and after ReadOutput it holds the value of the last motion
        /// processed.
        /// </summary>
        private double m_dbEquiStaticPushoverLoad;

        /// <summary>
        /// Total tributary weight divided by g, set once in Window_Loaded and used in every period
        /// and demand formula.
        /// </summary>
        public double m_dbEffectiveMass;
        public double m_dbEffectivePeriod;
        public double m_dbEffectiveDisplacement;
        public double m_dbEffectiveStiffness;
        /// <summary>
        /// Ratio of elastic displacement demand to msbDoc.m_dbEffAbutYieldDisp, left from the last
        /// motion processed in NeedAdjustAbutStiff.
        /// </summary>
        public double m_dbRA;
        public double m_dbEffAbutYieldDisp;
        public double m_dbLongitudinalTotalTributaryWeight;
        public double m_dbTransverseTotalTributaryWeight;
        /// <summary>
        /// Yield curvature taken from msbDoc. When it is positive, ReadOutput finds the yield step
        /// from curvature output files; otherwise it uses the initYield flag files.
        /// </summary>
        private double m_dbYieldCurvature;

        double[] m_dbAbutStiffReductionFactor;
        /// <summary>
        /// Per-motion abutment stiffness reduction factors, sized [motions, 2] and initialised to
        /// 1.0; only column 0 is written and read. A value below 1 marks a motion that gets its own
        /// OpenSees rerun.
        /// </summary>
        public double[,] dbAbutStiffReductionFactor;

        public OxyPlotBinData oxyPlotBinData;
        /// <summary>
        /// Period grid for the spectra: 0.01 s to 10.0 s in 0.01 s steps, so m_intNumPeriods is
        /// 1000.
        /// </summary>
        private double[] m_dbPeriods;
        private int m_intNumPeriods;
        /// <summary>
        /// Pseudo-spectral acceleration in g, indexed [motion, period index]. Rows for unselected
        /// motions stay zero.
        /// </summary>
        private double[,] m_dbPSa;
        public int m_intNumOfMotions;  //Number of Motions defined in Multi Motion Input
        public int m_intNumOfSelectedMotions;   //Number of selected Motions in Multi Motion Input
        /// <summary>
        /// Index of the first motion whose selection flag is nonzero. It stays 0 when a
        /// user-defined spectrum is used, and CalculateResponseSpectra writes the user spectrum
        /// into this row.
        /// </summary>
        public int m_int1stSelectedMotionNum;
        /// <summary>
        /// Elastic displacement demand per motion index. ReadOutput fills it, and each entry
        /// becomes the x value of that motion's plotted point.
        /// </summary>
        public double[] m_dbElasticDispDemand;
        public int m_intCurrDirection;
        public int[] NumColumnSectionOut;
        public PlotModel MyPlotModel;
        /// <summary>
        /// One marker-only series per selected motion, in the order motions are visited, so a
        /// series' index equals the number of selected motions before it.
        /// </summary>
        public LineSeries[] binLines;
        private bool m_blLoaded = false;
        private double maxX;
        private double minX;
        private double maxY;
        private double minY;
        /// <summary>
        /// m_numLines is the number of plotted series and m_N the number of points per series
        /// (always 1); together they size m_x for the report figure.
        /// </summary>
        private int m_numLines, m_N;
        private string m_figTitle;
        private bool m_LogXAxis;
        private string[] m_lineTitle;
        private string[] m_axisLabel;
        /// <summary>
        /// Plot points kept for the report figure, indexed [series, point, 0 for x or 1 for y].
        /// </summary>
        private double[, ,] m_x;

        public  LinearAxis[] linearAxis;

        /// <summary>
        /// Number of load steps in the pushover. The yield step divided by it gives the fraction of
        /// the full pushover load or displacement reached at yield.
        /// </summary>
        private int m_intNumPushoverSteps;

        public DormeRexMainWindow mainWindow;

        public GroundMotions groundMotions;

        /// <summary>
        /// Latched true by NeedAdjustAbutStiff, so the abutment check and the reruns happen at most
        /// once for this window.
        /// </summary>
        public bool m_blNoNeedToCheckRA = false;

        /// <summary>
        /// Decides per motion whether the abutment stiffness should be reduced, and fills
        /// dbAbutStiffReductionFactor. It reads the longitudinal pushover output at the first-yield
        /// step and computes stiffness and period from it. It then looks up each selected motion's
        /// spectrum at that period, converts it to a displacement demand and compares that with the
        /// abutment yield displacement. Returns true when any factor falls below 1, which makes
        /// Window_Loaded call NextRun.
        /// </summary>
        public bool NeedAdjustAbutStiff()
        {
            // Only the longitudinal analysis checks the abutments.
            if (m_intEquivalentStaticAnalysisType == 1)
                return false;
            if (m_blNoNeedToCheckRA == true)
                return false;
            // Only abutment model types 2 through 6 take part in the check.
            if (msbDoc.m_intAbutmentModelType <= 1 || msbDoc.m_intAbutmentModelType >= 7)
                return false;

            // Latched before any file is read, so a missing file or an unusable yield step also
            // prevents a second check.
            m_blNoNeedToCheckRA = true;

            string strDir = msbDoc.m_strTempFolder + "\\";
            // Displacement-based pushovers write reactions to .esareact instead of displacements
            // to .esadsp. Either file holds one nonblank line per load step.
            string inPathName = strDir + msbDoc.m_strLongESAFileName + ".esadsp";
            if (msbDoc.m_blLongESADisplacementBasedPushover)
                inPathName = strDir + msbDoc.m_strLongESAFileName + ".esareact";
            string outPathName = strDir + "ESA.txt";

            double[] PGA = new double[6];
            // Accel is g in m/s², or 386.4 in/s² for US units; it turns a spectral value in g into
            // an acceleration.
            double Accel = 9.81, Re, Pi;

            Pi = Math.Acos(-1.0);
            if (msbDoc.m_intUnit == 1)
                Accel = 386.4;

            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return false;
            }

            var tempLines = lines.Where(line1 => line1.Trim().Length > 0);
            string[] lines1 = tempLines.ToArray();
            int numLines = lines1.Length;

            string ExtraFileName = "";
            // Here the yield step always comes from the initYield flag files, even when a yield
            // curvature is set.
            int yieldStep = getYieldStep(ExtraFileName, msbDoc.m_strLongESAFileName);

            // A yield step of 0 or one past the end of the output gives no usable result, so no
            // reduction is requested.
            if (yieldStep <= 0 || yieldStep > numLines) return false;

            // Scales the full pushover load by the fraction of steps reached. For example, a load
            // of 1000 with yield at step 25 of 100 gives 250.
            m_dbEquiStaticPushoverLoad = msbDoc.m_dbEquiStaticPushoverLoad * yieldStep / m_intNumPushoverSteps;
            double Disp;
            // Splitting with null separators breaks on any run of whitespace. Column 1 holds the
            // longitudinal value and column 2 the transverse one.
            string[] tp = lines1[yieldStep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            int columnNum = 1;
            if (m_intEquivalentStaticAnalysisType == 1)
                columnNum = 2;
            Disp = Convert.ToDouble(tp[columnNum]);
            // In a displacement-based pushover the column is a force, converted from kN to kip for
            // US units. The displacement then follows from the prescribed pushover displacement
            // scaled by the step fraction.
            if (msbDoc.m_blLongESADisplacementBasedPushover)
            {
                if (msbDoc.m_intUnit == 1)
                    Disp *= msbDoc.kNTokip;
                m_dbEquiStaticPushoverLoad = Disp;
                m_dbEffectiveDisplacement = msbDoc.m_dbLongESAPushoverDisplacement * yieldStep / m_intNumPushoverSteps;
            }
            else
            {
                // In a load-based pushover the column is the displacement, converted from metres
                // to inches for US units, and the load is the step fraction of the full load.
                if (msbDoc.m_intUnit == 1)
                    Disp *= msbDoc.mToin;
                m_dbEffectiveDisplacement = Disp;
                m_dbEquiStaticPushoverLoad = msbDoc.m_dbEquiStaticPushoverLoad * yieldStep / m_intNumPushoverSteps;
            }
            // Secant stiffness at yield. A zero displacement would make it infinite and the period
            // zero.
            m_dbEffectiveStiffness = m_dbEquiStaticPushoverLoad / m_dbEffectiveDisplacement;
            // T = 2π√(m/k); for example m = 10 and k = 400 give T ≈ 0.99 s. The result is kept
            // local, so m_dbEffectivePeriod is left for ReadOutput to set.
            double effectivePeriod = 2.0 * Pi * Math.Sqrt(m_dbEffectiveMass / m_dbEffectiveStiffness);

            int i = 0;
            int j, inIM;
            double period, PSA, elasticDispDemand;
            bool blNeedReduceAbutStiff = false;

            double[] XData = new double[m_intNumPeriods];

            // With a user-defined spectrum m_intNumOfMotions is 1, so this loop runs once on row 0
            // without checking selection flags.
            for (i = 0; i < m_intNumOfMotions; i++)
            {
                if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                        continue;
                }

                // Runs once; only column 0 of the reduction factors is used.
                for (j = 0; j < 1; j++)
                {
                    for (inIM = 0; inIM < m_intNumPeriods; inIM++)
                    {
                        XData[inIM] = m_dbPSa[i, inIM];
                    }
                    period = effectivePeriod;
                    // Looks up this motion's spectral acceleration in g at the effective period on
                    // the 0.01–10 s grid through msbDoc.Interp.
                    PSA = msbDoc.Interp(m_dbPeriods, XData, period, m_intNumPeriods);
                    // Demand = m·PSA·g/k, which is PSA·g/ω². For example, PSA 0.5 g with Accel
                    // 9.81 and m = 10, k = 400 gives 0.123 m.
                    elasticDispDemand = m_dbEffectiveMass * PSA * Accel / m_dbEffectiveStiffness;
                    m_dbRA = elasticDispDemand / msbDoc.m_dbEffAbutYieldDisp;

                    double reductionFactor;

                    // Piecewise-linear factor: 1.0 up to RA 2, 0.10 from RA 4, and 1 − 0.45·(RA −
                    // 2) in between. For example, RA 3 gives 0.55.
                    if (m_dbRA <= 2.0)
                        reductionFactor = 1.0;
                    else if (m_dbRA >= 4.0)
                        reductionFactor = 0.10;
                    else
                        reductionFactor = -1.0 * 0.90 / 2.0 * (m_dbRA - 2.0) + 1.0;

                    if (reductionFactor < 1)
                        blNeedReduceAbutStiff = true;

                    // Motions skipped by the selection check keep their initial factor of 1.0, so
                    // NextRun and ReadOutput treat them as needing no rerun.
                    dbAbutStiffReductionFactor[i, j] = reductionFactor;
                }
            }

            return blNeedReduceAbutStiff;
        }
        
        /// <summary>
        /// Reruns OpenSees for every selected motion whose reduction factor is below 1. Each run
        /// writes inputs named &lt;longitudinal ESA name&gt;_&lt;motion&gt;_0, the suffix
        /// ReadOutput later uses to find that run's output. The runs are synchronous, one process
        /// at a time. Returns false without doing anything only when no selected motion was found.
        /// </summary>
        public bool NextRun()
        {
            // m_int1stSelectedMotionNum reaches m_intNumOfMotions when no motion is selected.
            if (m_int1stSelectedMotionNum >= m_intNumOfMotions)
                return false;

            string strDir = msbDoc.m_strTempFolder;
            string oriCurrDir = Directory.GetCurrentDirectory();
            // OpenSees is started with a relative .tcl name, so the working directory must be the
            // temp folder; it is restored before returning.
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string ESAFilename = "";
            string TCLFilename = "";
            int i, j;

            // The solver executable is expected in m_appParentPath.
            string path = msbDoc.m_appParentPath + "\\openSees.exe";

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = true;
            procStartInfo.UseShellExecute = false;
            procStartInfo.FileName = path;
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            for (j = 0; j < m_intNumOfMotions; j++)
            {
                if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[j] == 0)
                        continue;
                }

                for (i = 0; i < 1; i++)
                {
                    if (dbAbutStiffReductionFactor[j, i] < 1)
                    {
                        // For example, base name LongESA with motion 3 gives LongESA_3_0 and
                        // LongESA_3_0.tcl.
                        ESAFilename = string.Format("{0}_{1:d}_{2:d}", msbDoc.m_strLongESAFileName, j, i);
                        TCLFilename = string.Format("{0}.tcl", ESAFilename);

                        // The factor reaches the model writer through msbDoc, so it must be set
                        // before CreateOpenSeesInputFiles is called with -5 and this motion's
                        // name.
                        msbDoc.dbESACurrAbutStiffReductionFactor = dbAbutStiffReductionFactor[j, i];
                        analysisEngine.CreateOpenSeesInputFiles(-5, ESAFilename);

                        procStartInfo.Arguments = TCLFilename;
                        try
                        {
                            // Waiting keeps the runs sequential, because each later run overwrites
                            // msbDoc.dbESACurrAbutStiffReductionFactor. If the start throws, the
                            // exception is dropped and that motion has no rerun output, which
                            // makes ReadOutput return early when it reaches that motion.
                            msbDoc.m_exeProcess = System.Diagnostics.Process.Start(procStartInfo);
                            msbDoc.m_exeProcess.WaitForExit();
                        }
                        catch (Exception e)
                        {
                            ;
                        }
                    }
                }
                // With a longitudinal user-defined spectrum only the first pass is made.
                if (msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == true)
                    break;
            }

            Directory.SetCurrentDirectory(oriCurrDir);
            return true;
        }

        /// <summary>
        /// Builds an empty plot model with two linear axes and binds it through oxyPlotBinData as
        /// the DataContext. No analysis happens here, since msbDoc and the other references are not
        /// set by the constructor.
        /// </summary>
        public EquivalentStaticAnalysis()
        {
            InitializeComponent();
            m_intDirection = 0;
            m_blLoaded = false;

            oxyPlotBinData = new OxyPlotBinData();
            MyPlotModel = new PlotModel();
            MyPlotModel.PlotAreaBackground = OxyPlot.OxyColors.White;
            MyPlotModel.LegendBackground = OxyColor.FromArgb(255, 255, 255, 255);
            MyPlotModel.LegendBorder = OxyPlot.OxyColors.Black;
            MyPlotModel.LegendPlacement = LegendPlacement.Outside;

            // Axis 0 is the bottom axis for displacement and axis 1 the left axis for the
            // intensity measure; later code titles them by these indices.
            linearAxis = new LinearAxis[2];

            linearAxis[0] = new LinearAxis();
            linearAxis[0].Position = AxisPosition.Bottom;
            MyPlotModel.Axes.Add(linearAxis[0]);
            linearAxis[1] = new LinearAxis();
            linearAxis[1].Position = AxisPosition.Left;
            MyPlotModel.Axes.Add(linearAxis[1]);

            oxyPlotBinData.MyPlotModel = MyPlotModel;
            this.DataContext = oxyPlotBinData;
            
            for (int k = 0; k < 2; k++)
            {
                linearAxis[k].Font = "Microsoft Sans Serif";
                linearAxis[k].FontSize = 12;
                linearAxis[k].FontWeight = 1;
                linearAxis[k].TitleFont = "Microsoft Sans Serif";
                linearAxis[k].TitleColor = OxyPlot.OxyColors.Black;
                linearAxis[k].TitleFontSize = 14;
                linearAxis[k].TitleFontWeight = 0;
                linearAxis[k].AxisTitleDistance = 15;
                linearAxis[k].MajorGridlineColor = OxyPlot.OxyColors.Gainsboro;
                linearAxis[k].MajorGridlineThickness = 1;
                linearAxis[k].MajorGridlineStyle = LineStyle.Solid;
            }

            m_dbEquiStaticPushoverLoad = 0;
        }

        /// <summary>
        /// Performs the whole analysis while a wait message is shown. It sets the motion counts,
        /// period grid and default reduction factors, then computes the effective mass, intensity
        /// measures and spectra. It optionally checks the abutments and reruns OpenSees, then reads
        /// the outputs. Finally it creates one series per selected motion, plots them, fills the
        /// result boxes and units, and enables IM changes by setting m_blLoaded.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            linearAxis[0].TickStyle = OxyPlot.Axes.TickStyle.Inside;
            linearAxis[1].TickStyle = OxyPlot.Axes.TickStyle.Inside;
            MyPlotModel.PlotAreaBorderThickness = new OxyThickness(msbDoc.m_intPlotAreaBorderThickness_bottom,
                                                                    msbDoc.m_intPlotAreaBorderThickness_left,
                                                                    msbDoc.m_intPlotAreaBorderThickness_right,
                                                                    msbDoc.m_intPlotAreaBorderThickness_top);

            Splash.BeginDisplayOwner(this);
            Splash.Loading("Conducting ESA...\n\nThis may take some time, please wait...");

            // The result panel, compare button and IM selector stay collapsed until the results
            // are ready.
            pnlESAParameters.Visibility = System.Windows.Visibility.Hidden;
            pnlESAParameters.Visibility = System.Windows.Visibility.Collapsed;
            btnCompareWithTHA.Visibility = System.Windows.Visibility.Hidden;
            btnCompareWithTHA.Visibility = System.Windows.Visibility.Collapsed;
            cboIM.Visibility = System.Windows.Visibility.Hidden;
            cboIM.Visibility = System.Windows.Visibility.Collapsed;

            // A user-defined spectrum replaces the ground-motion set with a single entry.
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == true) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == true))
            {
                m_intNumOfMotions = 1;
                m_intNumOfSelectedMotions = 1;
            }
            else
            {
                m_intNumOfMotions = msbDoc.m_intMultiMotion_numMotions;
                m_intNumOfSelectedMotions = msbDoc.m_intMultiMotionMotion_numOfSelected; 
            }

            m_numLines = m_intNumOfSelectedMotions;
            m_lineTitle = new string[m_numLines];
            m_axisLabel = new string[2];
            // Arrays indexed by motion are sized by all motions, so raw motion indices can be used
            // directly.
            m_dbElasticDispDemand = new double[m_intNumOfMotions];

            m_int1stSelectedMotionNum = 0;
            m_intCurrDirection = 0;
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
            {
                // Finds the first selected motion. User-defined spectra skip this search and keep
                // index 0.
                while (msbDoc.m_intMultiMotionMotion_Selected[m_int1stSelectedMotionNum] == 0 && m_int1stSelectedMotionNum < m_intNumOfMotions)
                {
                    m_int1stSelectedMotionNum++;
                }
            }

            int i;
            double dt = 0.01;
            double tfinal = 10.0;
            // 10.0 / 0.01 gives 1000 periods. The grid starts at 0.01 s, so no period is zero in
            // the 2π/T terms.
            m_intNumPeriods = (int)(tfinal / dt);

            m_dbPSa = new double[m_intNumOfMotions, m_intNumPeriods];

            m_dbPeriods = new double[m_intNumPeriods];
            for (i = 0; i < m_intNumPeriods; i++)
            {
                m_dbPeriods[i] = dt * (i + 1);
            }

            m_dbAbutStiffReductionFactor = new double[m_intNumOfMotions];
            // Every factor starts at 1.0, meaning no reduction and no rerun.
            dbAbutStiffReductionFactor = new double[m_intNumOfMotions, 2];
            for (i = 0; i < m_intNumOfMotions; i++)
            {
                dbAbutStiffReductionFactor[i, 0] = 1.0;
                dbAbutStiffReductionFactor[i, 1] = 1.0;
            }

            // The entries follow the m_intIM codes 0–10 used by updatePlot and PlotMotion.
            string[] IMTitleStrings = new string[11] { "PGA", "PGV", "PGD", "D(5-95)", "CAV", "Arias Intensity", 
                        "SA (Period = 1 sec)", "SV (Period = 1 sec)", "SD (Period = 1 sec)", "PSA (Period = 1 sec)", "PSV (Period = 1 sec)" };
            cboIM.Items.Clear();
            for (i = 0; i < 11; i++)
            {
                cboIM.Items.Add(IMTitleStrings[i]);
            }
            cboIM.SelectedIndex = 0;
            // m_blLoaded is still false, so the SelectionChanged event raised by setting the index
            // does not redraw.
            m_intIM = cboIM.SelectedIndex;

            if (m_intEquivalentStaticAnalysisType == 0)
            {
                Title = "Longitudinal ESA";
                m_intDirection = 0;
            }
            else
            {
                // The title shows msbDoc.m_intESABentNo + 2 as the bent number.
                Title = string.Format( "Transverse ESA for Bent {0:d}",(msbDoc.m_intESABentNo + 2));
                m_intDirection = 1;
            }

            m_dbYieldCurvature = 0.0;
            if (m_intEquivalentStaticAnalysisType == 0)
            {
                // The effective mass, yield-curvature threshold, section output layout and step
                // count all come from the direction-specific msbDoc settings.
                m_dbEffectiveMass = LongitudinalEffectiveMass();
                m_dbYieldCurvature = msbDoc.longEsaYieldCurvature;
                NumColumnSectionOut = msbDoc.m_intNumColumnSectionOut;
                m_intNumPushoverSteps = msbDoc.m_intNumLoadingStepsForLongESA;
            }
            else if (m_intEquivalentStaticAnalysisType == 1)
            {
                m_dbEffectiveMass = TransverseEffectiveMass();
                m_dbYieldCurvature = msbDoc.transEsaYieldCurvature;
                NumColumnSectionOut = msbDoc.m_intNumESABentColumnSectionOut;
                m_intNumPushoverSteps = msbDoc.m_intNumLoadingStepsForTranESA;
            }

            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
            {
                // Intensity measures are computed only for recorded motions; they supply the
                // plot's y values.
                groundMotions.CalculateMultiMotionIM();
            }

            CalculateResponseSpectra();

            // The abutment check runs only when it is enabled in msbDoc and has not already run.
            // NextRun must finish before ReadOutput so that the rerun outputs exist.
            if (msbDoc.m_blLongESAAdjustAbutmentStiffness == true && m_blNoNeedToCheckRA == false && NeedAdjustAbutStiff() == true)
            {
                NextRun();
            }
            // Fills m_dbElasticDispDemand and the effective values shown below.
            ReadOutput();

            string XtitleString = "Displacement";
            string XUnitString = "(in)";
            if (msbDoc.m_intUnit == 0)
            {
                XUnitString = "(m)";
            }
            string s = XtitleString + " " + XUnitString;
            linearAxis[0].Title = s;
            m_axisLabel[0] = s;

            s = "PGA (g)";
            m_axisLabel[1] = s;

            m_figTitle = Title;
            int count = 0;

            string LineTitle = "ESA";
            // Sized by the selected count; the loop fills series in motion order, using count as
            // the index.
            binLines = new LineSeries[m_intNumOfSelectedMotions];
           
            for (i = 0; i < m_intNumOfMotions; i++)
            {
                if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                        continue;

                    // Recorded motions are titled by their bin name; a user spectrum keeps the
                    // title ESA.
                    LineTitle = msbDoc.m_strArrMultiMotion_binNames[i];
                }
                binLines[count] = new LineSeries();
                binLines[count].Title = LineTitle;
                binLines[count].MarkerFill = OxyPlot.OxyColors.Red;
                binLines[count].MarkerStroke = OxyPlot.OxyColors.Red;
                binLines[count].MarkerType = MarkerType.Circle;
                binLines[count].MarkerSize = 5;
                // A zero stroke thickness draws markers only, one point per series.
                binLines[count].StrokeThickness = 0;
                oxyPlotBinData.MyPlotModel.Series.Add(binLines[count]);

                m_lineTitle[count] = LineTitle;

                count++;
            }

            // updatePlot sets each series' colour and marker and adds its point.
            updatePlot();

            if (m_intEquivalentStaticAnalysisType == 0)
            {
                // g6 shows up to six significant digits.
                txtTotalTributaryWeight.Text = string.Format("{0:g6}", m_dbLongitudinalTotalTributaryWeight);
            }
            else if (m_intEquivalentStaticAnalysisType == 1)
            {
                txtTotalTributaryWeight.Text = string.Format("{0:g6}", m_dbTransverseTotalTributaryWeight);
            }
            txtEffectiveMass.Text = string.Format("{0:g6}", m_dbEffectiveMass);
            txtPushoverLoad.Text = string.Format("{0:g6}", m_dbEquiStaticPushoverLoad);
            txtDisplacement.Text = string.Format("{0:g6}", m_dbEffectiveDisplacement);
            txtEffectiveStiffness.Text = string.Format("{0:g6}", m_dbEffectiveStiffness);
            txtPeriod.Text = string.Format("{0:g6}", m_dbEffectivePeriod);

            txtTotalTributaryWeight.Background = System.Windows.Media.Brushes.LightGray;
            txtEffectiveMass.Background = System.Windows.Media.Brushes.LightGray;
            txtPushoverLoad.Background = System.Windows.Media.Brushes.LightGray;
            txtDisplacement.Background = System.Windows.Media.Brushes.LightGray;
            txtEffectiveStiffness.Background = System.Windows.Media.Brushes.LightGray;
            txtPeriod.Background = System.Windows.Media.Brushes.LightGray;

            // Flags the window as open in msbDoc; Window_Unloaded clears the flag.
            if (m_intEquivalentStaticAnalysisType == 0)
            {
                msbDoc.m_blOutputLongitudinalESAResponseOpened = true;
            }
            else if (m_intEquivalentStaticAnalysisType == 1)
            {
                msbDoc.m_blOutputTransverseESAResponseOpened = true;
            }

            // Unit labels follow msbDoc.m_intUnit: 0 selects SI and 1 US units, and any other
            // value leaves them empty.
            string LenUnit = "", ForceUnit = "", StiffnessUnit = "", MassUnit = "";
            if (msbDoc.m_intUnit == 0)
            {
                LenUnit = "[m]";
                ForceUnit = "[kN]";
                StiffnessUnit = "[kN/m]";
                MassUnit = "[kg/m3]";
            }
            else if (msbDoc.m_intUnit == 1)
            {
                LenUnit = "[in]";
                ForceUnit = "[kip]";
                StiffnessUnit = "[kip/in]";
                MassUnit = "[kip-sec2/in]";
            }
            lblTotalTributaryWeightUnit.Content = ForceUnit;
            lblPushoverLoadUnit.Content = ForceUnit;
            lblDisplacementUnit.Content = LenUnit;
            lblEffectiveStiffnessUnit.Content = StiffnessUnit;
            lblEffectiveMassUnit.Content = MassUnit;
            pnlESAParameters.Visibility = System.Windows.Visibility.Visible;
            
            // The IM selector appears only for recorded motions, because a user spectrum has no
            // intensity measures. Comparison with the time-history analysis is offered only for
            // the longitudinal case.
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
            {
                cboIM.Visibility = System.Windows.Visibility.Visible;
            }
            if (m_intEquivalentStaticAnalysisType == 0)
            {
                btnCompareWithTHA.Visibility = System.Windows.Visibility.Visible;
            }
            this.Owner = mainWindow;

            Splash.EndDisplay();

            // Set last, so IM changes made before this point are ignored.
            m_blLoaded = true;
        }

        /// <summary>
        /// Fills m_dbPSa, in g, on the 0.01–10 s grid. A user-defined spectrum string is parsed as
        /// period–value pairs and sampled at each grid period into the first-selected-motion row.
        /// Otherwise, for each selected motion, the acceleration component for this direction is
        /// read and scaled, then run through groundMotions.cdm2 at 5% damping for every period.
        /// Returns false after a parse or read failure, leaving later rows unfilled.
        /// </summary>
        private bool CalculateResponseSpectra()
        {
            int NumMotion = m_intNumOfMotions;

            double RLocalDisplacement = 1.0;
            double Damping = 0.05;
            double RLocalForce = -1.0;
            double[] resp = new double[6];
            double TotalPeriod;
            string[] InFile = new string[3];
            int numData1 = 0;
            double[] xvalues1 = null;
            
            double g = 980.6;
            double Pi = Math.Acos(-1.0);
            if (msbDoc.m_intUnit == 1)
            {
                g = 386.4;
            }

            // The user-spectrum flag matching this analysis type bypasses the recorded motions.
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == true) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == true))
            {
                 string uspectrum = "";
                 if (m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum)
                     uspectrum = msbDoc.m_strESALongitudinalUserDefinedAccSpectrum;
                 else if (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum)
                     uspectrum = msbDoc.m_strESATransverseUserDefinedAccSpectrum;

                 // Parsed values alternate period and spectral value: xvalues1[2k] is a period and
                 // xvalues1[2k+1] its value.
                 if (msbDoc.ConvertStringToNumbers(uspectrum, 2, ref numData1, ref xvalues1) == false)
                     return false;
                 double[] xspectrum = new double[numData1];
                 double[] yspectrum = new double[numData1];
                 for (int k = 0; k < numData1; k++)
                 {
                     xspectrum[k] = xvalues1[2 * k];
                     yspectrum[k] = xvalues1[2 * k + 1];
                 }

                 for (int j = 0; j < m_intNumPeriods; j++)
                 {
                     TotalPeriod = m_dbPeriods[j];
                     // Sampled at every grid period. The row index is 0 here, because the
                     // selected-motion search is skipped for user spectra.
                     m_dbPSa[m_int1stSelectedMotionNum, j] = msbDoc.Interp(xspectrum, yspectrum, TotalPeriod, numData1);
                 }
                 return true;
            }

            // Unselected motions keep a zero row.
            for (int i2 = 0; i2 < NumMotion; i2++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i2] == 0)
                    continue;

                // The path is motion folder\bin\earthquake\motion; FindMotionComponents then fills
                // InFile with the component file names.
                InFile[0] = msbDoc.m_strMultiMotion_motionFolder + "\\" + msbDoc.m_strArrMultiMotion_binNames[i2] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[i2] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[i2];
                msbDoc.FindMotionComponents(InFile[0], ref InFile);
                int numInData = msbDoc.m_intMultiMotionMotion_numOfPoints[i2];
                double timeStep = msbDoc.m_dbMultiMotionMotion_timeStep[i2];

                double[] xdata = new double[numInData];

                // Read acceleration
                string[] lines;
                // The analysis type selects the component file: type 0 reads InFile[0] and type 1
                // reads InFile[1].
                int acceltype = m_intEquivalentStaticAnalysisType;
                try
                {
                    lines = System.IO.File.ReadAllLines(InFile[acceltype]);
                }
                catch (Exception e)
                {
                    System.Windows.MessageBox.Show(string.Format("Error in reading file: '{0}'", e), "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    return false;
                }

                for (int i = 0; i < numInData; i++)
                {
                    try
                    {
                        // Reads exactly numInData lines, one value per line. A short file or a
                        // non-numeric line is reported with its 1-based line number and aborts the
                        // method.
                        xdata[i] = Convert.ToDouble(lines[i]);
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show(string.Format("Error in reading file: '{0}': Line: {1:d}", e, i + 1), "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                        return false;
                    }

                    // Scale the ground motions if necessary
                    if (acceltype == 0)
                    {
                        xdata[i] *= msbDoc.m_dbScaleFactor;
                    }
                    else if (acceltype == 1)
                    {
                        xdata[i] *= msbDoc.m_dbScaleFactorY;
                    }
                }


                for (int j = 0; j < m_intNumPeriods; j++)
                {
                    TotalPeriod = m_dbPeriods[j];
                    RLocalForce = -1.0;

                    // cdm2 writes into resp, and only resp[0] is used below. RLocalForce is reset
                    // to −1 before each call.
                    groundMotions.cdm2(xdata, TotalPeriod, timeStep, numInData, ref resp, RLocalDisplacement, Damping, RLocalForce, g);

                    // Multiplies resp[0] by ω² = (2π/T)² and divides by g; for example, T = 0.5 s
                    // gives ω² ≈ 157.9.
                    m_dbPSa[i2, j] = (resp[0] * (2.0 * Pi / TotalPeriod) * (2.0 * Pi / TotalPeriod)) / g;
                }
            }

            return true;
        }

        /// <summary>
        /// Finds the 1-based pushover step at which yield first appears, using flag files. A
        /// nonblank line counts as yielded when any token after the first equals "1". The earliest
        /// such line is taken from &lt;name&gt;&lt;extra&gt;.initYield1 and from .initYield5 (or
        /// .initYield2 when msbDoc.m_intNonlinearColumnElementType is 0), and the smaller nonzero
        /// step wins. If neither file flags yield, the line count of the second file is used. A
        /// missing first file gives 0, and a missing second file gives the first file's result.
        /// </summary>
        private int getYieldStep(string extraName, string ESAFilename)
        {
            int yieldStep = 0;
            string strDir = msbDoc.m_strTempFolder + "\\";
            string inPathName = strDir + string.Format("{0}{1}.initYield1", ESAFilename, extraName);

            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return yieldStep;
            }

            var tempLines = lines.Where(line1 => line1.Trim().Length > 0);
            string[] lines1 = tempLines.ToArray();
            int numLines = lines1.Length;

            yieldStep = 0;
            string[] tp;

            // Blank lines were dropped, so i + 1 counts nonblank lines, matching the nonblank-line
            // indexing used on the output files.
            for (int i = 0; i < numLines; i++)
            {
                tp = lines1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); // Multiple space exists

                if (tp.Length <= 1)
                    continue;

                // Token 0 is skipped; any later token equal to "1" marks yield.
                for (int j = 1; j < tp.Length; j++)
                {
                    if (tp[j] == "1")
                    {
                        yieldStep = i + 1;
                        break;
                    }
                }
                if (yieldStep > 0)
                    break;
            }

            inPathName = strDir + string.Format("{0}{1}.initYield5", ESAFilename, extraName);
            if (msbDoc.m_intNonlinearColumnElementType == 0)
                inPathName = strDir + string.Format("{0}{1}.initYield2", ESAFilename, extraName);
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return yieldStep;
            }

            var tempLines1 = lines.Where(line1 => line1.Trim().Length > 0);
            lines1 = tempLines1.ToArray();

            int yieldStep1 = 0;
            for (int i = 0; i < lines1.Length; i++)
            {
                tp = lines1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); // Multiple space exists

                if (tp.Length <= 1)
                    continue;

                for (int j = 1; j < tp.Length; j++)
                {
                    if (tp[j] == "1")
                    {
                        yieldStep1 = i + 1;
                        break;
                    }
                }
                if (yieldStep1 > 0)
                    break;
            }

            // For example, steps 12 and 9 give 9, steps 12 and 0 give 12, and steps 0 and 9 give
            // 9.
            if (yieldStep == 0)
                yieldStep = yieldStep1;
            else if (yieldStep1 != 0 && yieldStep > yieldStep1)
                yieldStep = yieldStep1;

            // When no yield is flagged, the step falls back to the last line of the second file.
            if (yieldStep <= 0)
                yieldStep = lines1.Length;

            return yieldStep;
        }

        /// <summary>
        /// Finds the first pushover step at which any recorded section's absolute curvature reaches
        /// m_dbYieldCurvature. It scans &lt;name&gt;&lt;extra&gt;.cdef1 and .cdef5 (or .cdef2 for
        /// element type 0) and keeps the smaller nonzero step. Returns 0 when the threshold is not
        /// positive, when .cdef1 is missing, or when no section reaches it; a missing second file
        /// leaves the first file's result. Unlike getYieldStep, it has no fallback to the last
        /// step.
        /// </summary>
        private int getYieldStepBaseOnCurvature(string extraName, string ESAFilename)
        {
            if (m_dbYieldCurvature <= 0)
            {
                return 0;
            }

            int yieldStep = 0;
            string strDir = msbDoc.m_strTempFolder + "\\";
            string inPathName = strDir + string.Format("{0}{1}.cdef1", ESAFilename, extraName);

            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return yieldStep;
            }

            var tempLines = lines.Where(line1 => line1.Trim().Length > 0);
            string[] lines1 = tempLines.ToArray();
            int numLines = lines1.Length;
            string[] tp;

            int ColumnNumSectionOut = 5;
            // Curvature values start at token 2 for longitudinal output and token 3 for transverse
            // output; each later section is reached by adding its own entry in
            // NumColumnSectionOut.
            int firstSectionCol = 3;
            if (m_intEquivalentStaticAnalysisType == 0)
                firstSectionCol = 2;

            double cur;
            int iSectionOut = 0, i, j;

            yieldStep = 0;
            for (i = 0; i < numLines; i++)
            {
                tp = lines1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); // Multiple space exists
                iSectionOut = 0;
                // A line is scanned only when it has more tokens than the first section's column
                // count.
                ColumnNumSectionOut = NumColumnSectionOut[iSectionOut];
                if (tp.Length > ColumnNumSectionOut)
                {
                    // Each step adds the count of the next section. For example, a start of 2 with
                    // counts {5,5,4} reads tokens 2, 7 and 11; once the counts run out, the last
                    // count keeps being used.
                    for (j = firstSectionCol; j < tp.Length; j += ColumnNumSectionOut)
                    {
                        cur = Math.Abs(Convert.ToDouble(tp[j]));

                        if (msbDoc.m_intUnit == 1)
                            cur /= msbDoc.mToin;

                        if (cur >= m_dbYieldCurvature)
                        {
                            yieldStep = i + 1;
                            break;
                        }

                        iSectionOut++;
                        if( iSectionOut < NumColumnSectionOut.Length)
                            ColumnNumSectionOut = NumColumnSectionOut[iSectionOut];
                    }
                    if (yieldStep > 0)
                    break;
                }
            }

            inPathName = strDir + string.Format("{0}{1}.cdef5", ESAFilename, extraName);
            if (msbDoc.m_intNonlinearColumnElementType == 0)
                inPathName = strDir + string.Format("{0}{1}.cdef2", ESAFilename, extraName);
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return yieldStep;
            }

            var tempLines1 = lines.Where(line1 => line1.Trim().Length > 0);
            lines1 = tempLines1.ToArray();

            int yieldStep1 = 0;

            for (i = 0; i < lines1.Length; i++)
            {
                tp = lines1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); // Multiple space exists
                iSectionOut = 0;
                ColumnNumSectionOut = NumColumnSectionOut[iSectionOut];

                if (tp.Length > ColumnNumSectionOut)
                {
                    for (j = firstSectionCol; j < tp.Length; j += ColumnNumSectionOut)
                    {
                        cur = Math.Abs(Convert.ToDouble(tp[j]));

                        if (msbDoc.m_intUnit == 1)
                            cur /= msbDoc.mToin;

                        if (cur >= m_dbYieldCurvature)
                        {
                            yieldStep1 = i + 1;
                            break;
                        }
                        iSectionOut++;
                        if (iSectionOut < NumColumnSectionOut.Length)
                            ColumnNumSectionOut = NumColumnSectionOut[iSectionOut];
                    }
                    if (yieldStep1 > 0)
                            break;
                }
            }

            // Same merge as in getYieldStep: the smaller nonzero step wins.
            if (yieldStep == 0)
                yieldStep = yieldStep1;
            else if (yieldStep1 != 0 && yieldStep > yieldStep1)
                yieldStep = yieldStep1;

            return yieldStep;
        }

        /// <summary>
        /// Computes the effective load, displacement, stiffness and period at first yield from this
        /// direction's pushover output, then one elastic displacement demand per selected motion
        /// into m_dbElasticDispDemand. For a longitudinal motion whose factor is below 1, it
        /// rereads that motion's rerun output (suffix _&lt;motion&gt;_0) and uses that run's
        /// stiffness and period. It returns early, leaving later demands at 0, when a file is
        /// missing or a yield step is out of range.
        /// </summary>
        private void ReadOutput()
        {
            string ESAFilename = msbDoc.m_strLongESAFileName;
            if (m_intEquivalentStaticAnalysisType == 1)
                ESAFilename = msbDoc.m_strTranESAFileName;
            string strDir = msbDoc.m_strTempFolder + "\\";

            string inPathName = strDir + ESAFilename + ".esadsp";
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blLongESADisplacementBasedPushover) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blTranESADisplacementBasedPushover))
                inPathName = strDir + ESAFilename + ".esareact";
            string outPathName = strDir + "ESA.txt";

            double[] PGA = new double[6];
            double PSA;

            double Disp;
            double Accel = 9.81, Re, Pi;

            Pi = Math.Acos(-1.0);
            if (msbDoc.m_intUnit == 1)
            {
                Accel = 386.4;
            }

            // Read output data
            string[] lines;
            try
            {
                lines = System.IO.File.ReadAllLines(inPathName);
            }
            catch (Exception e)
            {
                return;
            }

            var tempLines = lines.Where(line1 => line1.Trim().Length > 0);
            string[] lines1 = tempLines.ToArray();
            int numLines = lines1.Length;

            string ExtraFileName = "";
            // Curvature-based yield is used when a positive yield curvature is set; otherwise the
            // flag files decide.
            int yieldStep = 0;
            if (m_dbYieldCurvature > 0)
            {
                yieldStep = getYieldStepBaseOnCurvature(ExtraFileName, ESAFilename);
            }
            else
            {
                yieldStep = getYieldStep(ExtraFileName, ESAFilename);
            }

            // An out-of-range yield step leaves every demand at 0 and the effective values
            // unchanged.
            if (yieldStep <= 0 || yieldStep > numLines)
                return;

            string[] tp = lines1[yieldStep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            int columnNum = 1;
            if (m_intEquivalentStaticAnalysisType == 1)
                columnNum = 2;
            Disp = Convert.ToDouble(tp[columnNum]);

            // Displacement-based: the column is a reaction force, and displacement is this
            // direction's prescribed pushover displacement times the step fraction. Load-based:
            // the column is the displacement, and load is the step fraction of the full load.
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blLongESADisplacementBasedPushover) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blTranESADisplacementBasedPushover))
            {
                if (msbDoc.m_intUnit == 1)
                    Disp *= msbDoc.kNTokip;
                m_dbEquiStaticPushoverLoad = Disp;
                if (m_intEquivalentStaticAnalysisType == 0)
                    m_dbEffectiveDisplacement = msbDoc.m_dbLongESAPushoverDisplacement * yieldStep / m_intNumPushoverSteps;
                else
                    m_dbEffectiveDisplacement = msbDoc.m_dbTranESAPushoverDisplacement * yieldStep / m_intNumPushoverSteps;
            }
            else
            {
                if (msbDoc.m_intUnit == 1)
                    Disp *= msbDoc.mToin;
                m_dbEffectiveDisplacement = Disp;
                m_dbEquiStaticPushoverLoad = msbDoc.m_dbEquiStaticPushoverLoad * yieldStep / m_intNumPushoverSteps;
            }

            m_dbEffectiveStiffness = m_dbEquiStaticPushoverLoad / m_dbEffectiveDisplacement;
            m_dbEffectivePeriod = 2.0 * Pi * Math.Sqrt(m_dbEffectiveMass / m_dbEffectiveStiffness);

            int i = 0;
            int j, inIM;
            double period, elasticDispDemand;
            // The base values are saved so each motion starts from them; only motions with their
            // own rerun replace them.
            double baseLoad = m_dbEquiStaticPushoverLoad, baseDisp = m_dbEffectiveDisplacement;
            double baseStiffness = m_dbEffectiveStiffness, basePeriod = m_dbEffectivePeriod;

            double[] XData = new double[m_intNumPeriods];
            for (i = 0; i < m_intNumOfMotions; i++)
            {
                if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                        continue;
                }

                for (j = 0; j < 1; j++)
                {
                    m_dbEquiStaticPushoverLoad = baseLoad;
                    m_dbEffectiveDisplacement = baseDisp;
                    m_dbEffectiveStiffness = baseStiffness;
                    m_dbEffectivePeriod = basePeriod;

                    // Only longitudinal motions with a factor below 1 read a rerun output, named
                    // with the same _<motion>_0 suffix that NextRun used.
                    if (m_intEquivalentStaticAnalysisType == 0 && dbAbutStiffReductionFactor[i, j] < 1)
                    {
                        string s = string.Format("_{0:d}_{1:d}", i, j);
                        inPathName = string.Format("{0}{1}{2}.esadsp", strDir, ESAFilename, s);
                        if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blLongESADisplacementBasedPushover) ||
                            (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blTranESADisplacementBasedPushover))
                            inPathName = string.Format("{0}{1}{2}.esareact", strDir, ESAFilename, s);

                        // Read output data
                        try
                        {
                            lines = System.IO.File.ReadAllLines(inPathName);
                        }
                        catch (Exception e)
                        {
                            return;
                        }

                        tempLines = lines.Where(line1 => line1.Trim().Length > 0);
                        lines1 = tempLines.ToArray();
                        numLines = lines1.Length;
                        // For reruns the yield step comes from the suffixed initYield flag files,
                        // even when a yield curvature is set.
                        yieldStep = getYieldStep(s, ESAFilename);

                        if (yieldStep <= 0 || yieldStep > numLines)
                            return;

                        // Uses the same column index chosen for the base output.
                        m_dbEquiStaticPushoverLoad = msbDoc.m_dbEquiStaticPushoverLoad * yieldStep / m_intNumPushoverSteps;
                        Disp = Convert.ToDouble(lines1[yieldStep - 1].Split((string[])null, StringSplitOptions.RemoveEmptyEntries)[columnNum]);

                        if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blLongESADisplacementBasedPushover) ||
                            (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blTranESADisplacementBasedPushover))
                        {
                            if (msbDoc.m_intUnit == 1)
                                Disp *= msbDoc.kNTokip;
                            m_dbEquiStaticPushoverLoad = Disp;
                            if (m_intEquivalentStaticAnalysisType == 0)
                                m_dbEffectiveDisplacement = msbDoc.m_dbLongESAPushoverDisplacement * yieldStep / m_intNumPushoverSteps;
                            else
                                m_dbEffectiveDisplacement = msbDoc.m_dbTranESAPushoverDisplacement * yieldStep / m_intNumPushoverSteps;
                        }
                        else
                        {
                            if (msbDoc.m_intUnit == 1)
                                Disp *= msbDoc.mToin;
                            m_dbEffectiveDisplacement = Disp;
                            m_dbEquiStaticPushoverLoad = msbDoc.m_dbEquiStaticPushoverLoad * yieldStep / m_intNumPushoverSteps;
                        }

                        m_dbEffectiveStiffness = m_dbEquiStaticPushoverLoad / m_dbEffectiveDisplacement;
                        m_dbEffectivePeriod = 2.0 * Pi * Math.Sqrt(m_dbEffectiveMass / m_dbEffectiveStiffness);
                    }

                    // With a user spectrum, the only filled row is m_int1stSelectedMotionNum,
                    // which is 0 in that case.
                    for (inIM = 0; inIM < m_intNumPeriods; inIM++)
                    {
                        if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == true) ||
                            (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == true))
                        {
                            XData[inIM] = m_dbPSa[m_int1stSelectedMotionNum, inIM];
                        }
                        else
                            XData[inIM] = m_dbPSa[i, inIM];
                    }
                    period = m_dbEffectivePeriod;
                    PSA = msbDoc.Interp(m_dbPeriods, XData, period, m_intNumPeriods);
                    string sData = string.Format("Period = {0:g} sec\nPSA = {1:g} g\n", period, PSA);
                    // Demand = m·PSA·Accel/k. For example, PSA 0.4 g with m/k = 0.01 s² and Accel
                    // 386.4 gives 1.55 in.
                    elasticDispDemand = m_dbEffectiveMass * PSA * Accel / m_dbEffectiveStiffness;

                    m_dbElasticDispDemand[i] = elasticDispDemand;
                }
            }
        }

        /// <summary>
        /// Effective mass = transverse tributary weight / g (9.81 for SI, 386.4 for US units). The
        /// weight is also kept for display.
        /// </summary>
        private double TransverseEffectiveMass()
        {
            double EffectiveMass = 0.0, TotalWeight;
            TotalWeight = mainWindow.TransverseTotalTributaryWeight();
            m_dbTransverseTotalTributaryWeight = TotalWeight;
            if (msbDoc.m_intUnit == 0)
            {
                EffectiveMass = TotalWeight / 9.81;
            }
            else
            {
                EffectiveMass = TotalWeight / 386.4;
            }

            return EffectiveMass;
        }

        /// <summary>
        /// Same calculation as the transverse version, using the longitudinal tributary weight; for
        /// example, 3864 kip in US units gives 10 kip·s²/in.
        /// </summary>
        private double LongitudinalEffectiveMass()
        {
            double EffectiveMass;
            double TotalWeight = mainWindow.LongitudinalTotalTributaryWeight();

            if (msbDoc.m_intUnit == 0)
            {
                EffectiveMass = TotalWeight / 9.81;
            }
            else
            {
                EffectiveMass = TotalWeight / 386.4;
            }

            m_dbLongitudinalTotalTributaryWeight = TotalWeight;

            return EffectiveMass;
        }

        /// <summary>
        /// Rebuilds the plot for the current m_intIM. It sets the y-axis title and units and resets
        /// the bounds, m_strData and m_x. It then restyles each selected motion's series and adds
        /// its single point through PlotMotion before redrawing. With a user-defined spectrum the
        /// axis title is N/A and every y value is 0.
        /// </summary>
        private void updatePlot()
        {
            string xstr = "N/A";
            string ustr = "";

            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
            {
                if (m_intIM == 0)
                {
                    xstr = "PGA";
                    ustr = "(g)";
                }
                else if (m_intIM == 1)
                {
                    xstr = "PGV";
                    ustr = "(cm/s)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in/s)";
                    }
                }
                else if (m_intIM == 2)
                {
                    xstr = "PGD";
                    ustr = "(cm)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in)";
                    }
                }
                else if (m_intIM == 3)
                {
                    xstr = "D(5-95)";
                    ustr = "(sec)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(sec)";
                    }
                }
                else if (m_intIM == 4)
                {
                    xstr = "CAV";
                    ustr = "(cm/s)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in/s)";
                    }
                }
                else if (m_intIM == 5)
                {
                    xstr = "Arias Intensity";
                    ustr = "(cm/s)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in/s)";
                    }
                }
                else if (m_intIM == 6)
                {
                    xstr = "SA";
                    ustr = "(g)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(g)";
                    }
                }
                else if (m_intIM == 7)
                {
                    xstr = "SV";
                    ustr = "(cm/s)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in/s)";
                    }
                }
                else if (m_intIM == 8)
                {
                    xstr = "SD";
                    ustr = "(cm)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in)";
                    }
                }
                else if (m_intIM == 9)
                {
                    xstr = "PSA";
                    ustr = "(g)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(g)";
                    }
                }
                else if (m_intIM == 10)
                {
                    xstr = "PSV";
                    ustr = "(cm/s)";
                    if (msbDoc.m_intUnit == 1)
                    {
                        ustr = "(in/s)";
                    }
                }
            }

            string YtitleString = string.Format("{0} {1}", xstr, ustr);
            linearAxis[1].Title = YtitleString;
            m_axisLabel[1] = YtitleString;

            int j = 0;
            maxX = 0; minX = 0; maxY = 0; minY = 0;
            int count = 0;

            // m_strData is rebuilt on each call, so View Data always shows the current IM.
            m_strData = "";
            m_N = 1;
            // One point per series; m_x is recreated to match the current m_numLines.
            m_x = new double[m_numLines, m_N, 2];

            for (int i = 0; i < m_intNumOfMotions; i++)
            {
                if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                    (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                        continue;
                }

                // Colour comes from count / 7 and marker from count % 7; for example, series 9 is
                // blue with a diamond. Eleven colours times seven markers give 77 distinct styles,
                // after which colours fall back to red.
                int i1 = count / 7;
                int j1 = count % 7;
                if (i1 == 0)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Red;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Red;
                }
                else if (i1 == 1)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Blue;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Blue;
                }
                else if (i1 == 2)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Green;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Green;
                }
                else if (i1 == 3)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Olive;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Olive;
                }
                else if (i1 == 4)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Gray;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Gray;
                }
                else if (i1 == 5)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Pink;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Pink;
                }
                else if (i1 == 6)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Brown;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Brown;
                }
                else if (i1 == 7)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Orange;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Orange;
                }
                else if (i1 == 8)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Yellow;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Yellow;
                }
                else if (i1 == 9)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Cyan;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Cyan;
                }
                else if (i1 == 10)
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Violet;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Violet;
                }
                else
                {
                    binLines[count].MarkerFill = OxyPlot.OxyColors.Red;
                    binLines[count].MarkerStroke = OxyPlot.OxyColors.Red;
                }
                if (j1 == 0)
                {
                    binLines[count].MarkerType = MarkerType.Circle;
                }
                else if (j1 == 1)
                {
                    binLines[count].MarkerType = MarkerType.Cross;
                }
                else if (j1 == 2)
                {
                    binLines[count].MarkerType = MarkerType.Diamond;
                }
                else if (j1 == 3)
                {
                    binLines[count].MarkerType = MarkerType.Plus;
                }
                else if (j1 == 4)
                {
                    binLines[count].MarkerType = MarkerType.Square;
                }
                else if (j1 == 5)
                {
                    binLines[count].MarkerType = MarkerType.Star;
                }
                else if (j1 == 6)
                {
                    binLines[count].MarkerType = MarkerType.Triangle;
                }
                else
                {
                    binLines[count].MarkerType = MarkerType.Circle;
                }

                // Clearing first keeps exactly one point per series when the IM changes.
                binLines[count].Points.Clear();
                PlotMotion(i, count);
                count++;
            }
            // Redraws the plot control with the updated data.
            oxyModel.InvalidatePlot(true);
        }

        /// <summary>
        /// Adds one point for motion i to series iFig. The x value is the motion's elastic
        /// displacement demand, and the y value is the intensity measure picked by m_intIM for
        /// direction m_intDirection from the msbDoc arrays. It also appends the pair to m_strData,
        /// stores it in m_x for the report figure and updates the x/y bounds. Always returns true.
        /// </summary>
        private bool PlotMotion(int i, int iFig) // i:Motion
        {
            double xval = 0;
            double yval = 0;

            int k = m_intDirection;

            xval = m_dbElasticDispDemand[i];
            yval = 0;
            if ((m_intEquivalentStaticAnalysisType == 0 && msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == false) ||
                (m_intEquivalentStaticAnalysisType == 1 && msbDoc.m_blESATransverseUserDefinedAccSpectrum == false))
            {
                if (m_intIM == 0)
                {
                    yval = msbDoc.m_dbPGA[i, k];
                }
                else if (m_intIM == 1)
                {
                    yval = msbDoc.m_dbPGV[i, k];
                }
                else if (m_intIM == 2)
                {
                    yval = msbDoc.m_dbPGD[i, k];
                }
                else if (m_intIM == 3)
                {
                    yval = msbDoc.m_dbSMD[i, k];
                }
                else if (m_intIM == 4)
                {
                    yval = msbDoc.m_dbCAV[i, k];
                }
                else if (m_intIM == 5)
                {
                    yval = msbDoc.m_dbAriasBracketed[i, k];
                }
                else if (m_intIM == 6)
                {
                    yval = msbDoc.m_dbSa[i, k];
                }
                else if (m_intIM == 7)
                {
                    yval = msbDoc.m_dbSv[i, k];
                }
                else if (m_intIM == 8)
                {
                    yval = msbDoc.m_dbSd[i, k];
                }
                else if (m_intIM == 9)
                {
                    yval = msbDoc.m_dbPSa[i, k];
                }
                else if (m_intIM == 10)
                {
                    yval = msbDoc.m_dbPSv[i, k];
                }
            }

            // Non-positive demands become 1e-50, so the plotted x value stays strictly positive.
            if (xval <= 0)
                xval = 1e-50;

            binLines[iFig].Points.Add(new OxyPlot.DataPoint(xval, yval));

            m_strData += string.Format("{0:g}  {1:g}\r\n", xval, yval);
            m_x[iFig, 0, 0] = xval;
            m_x[iFig, 0, 1] = yval;

            // The first series seeds the bounds; later series widen them.
            if (iFig == 0)
            {
                maxX = xval; minX = xval; maxY = yval; minY = yval;
            }
            else
            {
                if (maxX < xval) maxX = xval;
                if (minX > xval) minX = xval;
                if (maxY < yval) maxY = yval;
                if (minY > yval) minY = yval;
            }

            return true;
        }

        /// <summary>
        /// Opens the ESA/time-history comparison dialog modally and passes it this window, but only
        /// when the main analysis engine reports its output ready.
        /// </summary>
        private void btnCompareWithTHA_Click( object sender, System.Windows.RoutedEventArgs e)
        {
            if (!mainWindow.analysisEngine.OutputReady(false))
            {
                return;
            }

            ComparisonESA_THA comparisonESA_THA = new ComparisonESA_THA();
            comparisonESA_THA.msbDoc = msbDoc;
            comparisonESA_THA.ESA = this;
            comparisonESA_THA.Owner = this;
            comparisonESA_THA.ShowDialog();
        }

        /// <summary>
        /// Redraws for the newly picked intensity measure. Ignored until Window_Loaded finishes,
        /// and when the selection is cleared (index -1).
        /// </summary>
        private void cboIM_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (cboIM.SelectedIndex >= 0)
            {
                m_intIM = cboIM.SelectedIndex;
                updatePlot();
            }
        }

        /// <summary>
        /// Clears this direction's opened flag set in Window_Loaded and returns focus to the main
        /// window.
        /// </summary>
        private void Window_Unloaded( object sender, System.Windows.RoutedEventArgs e)
        {
            if (m_intEquivalentStaticAnalysisType == 0)
            {
                msbDoc.m_blOutputLongitudinalESAResponseOpened = false;
            }
            else if (m_intEquivalentStaticAnalysisType == 1)
            {
                msbDoc.m_blOutputTransverseESAResponseOpened = false;
            }
            mainWindow.Activate();
        }

        /// <summary>
        /// Text of the plotted points, one "x  y" pair per line, rebuilt by updatePlot and shown by
        /// btnViewData_Click.
        /// </summary>
        public string m_strData="";
        private void btnViewData_Click( object sender, System.Windows.RoutedEventArgs e)
        {
            ViewData viewData = new ViewData();
            viewData.Owner = this;
            viewData.m_strData = m_strData;
            viewData.ShowDialog();
        }

        /// <summary>
        /// Exports the current plot points as a report figure through
        /// mainWindow.createGNUPLOTepsMultiLines. It first requires a report session: the report
        /// path must be set and m_oWord and m_oDoc must be present.
        /// </summary>
        private void btnAddFigureToReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (msbDoc.m_strReportFileFullPath.Length == 0 || msbDoc.m_oWord == null || msbDoc.m_oDoc == null)
            {
                System.Windows.MessageBox.Show("Please start Report Session first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }

            // Works in the folder named model folder\file name plus suffix; afterwards the working
            // directory is set to the model folder.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);

            m_LogXAxis = false;
            bool m_bUseColor = true;

            // Passes m_x together with the series titles and axis labels built by Window_Loaded
            // and updatePlot, with a linear x axis and colour enabled.
            if (mainWindow.createGNUPLOTepsMultiLines(
                m_x,
                m_lineTitle,
                m_numLines,
                m_N,
                m_axisLabel,
                m_figTitle,
                m_LogXAxis,
                m_bUseColor) == false)
            {
                System.Windows.MessageBox.Show("Failed to create figure.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }
            else
            {
                System.Windows.MessageBox.Show("Figure has been created and added into Report File successfully.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
            }

            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }    
    }
}
