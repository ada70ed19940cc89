/*
 * Runs a moment-curvature analysis of the section being edited in ColumnFiberSection. On load the
 * controls show the document's stored direction, axial load, maximum curvature and step counts
 * with unit labels. Run checks and stores these inputs, has analysisEngine write a Tcl script in
 * the temp folder, starts openSees.exe on it, shows MomentCurvatureAnalysisProgress modally, waits
 * for the process to end, and plots the curvature and moment pairs that ReadMomentCurvature
 * returns. EditedSection builds the analysed section from Copy() of the stored SECTION, overlaid
 * with the current values of both dialogs. msbDoc, columnFiberSection and analysisEngine must be
 * set before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using OxyPlot;

namespace DormeRex
{
    /// <summary>
    /// Moment-curvature analysis of the fiber section that ColumnFiberSection edits, run in OpenSees with the
    /// document's MomentCurvatureDirection, AxialLoad, MaximumCurvature, NumberOfLoadingSteps and NumberOfUnloadingSteps;
    /// MomentCurvatureAnalysisProgress shows the run, then the moment is plotted against the curvature.
    /// </summary>
    public partial class MomentCurvatureAnalysis : Window
    {
        /// <summary>
        /// Read in Window_Loaded and written back by each run whose inputs pass the checks.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Its bridgeColumnProperties and fiber fields supply every value EditedSection overlays.
        /// </summary>
        public ColumnFiberSection columnFiberSection;
        public AnalysisEngine analysisEngine;
        /// <summary>
        /// Serves as the window's DataContext; assigning Points replaces the plotted curve.
        /// </summary>
        public OxyPlotData oxyPlotData;

        public MomentCurvatureAnalysis()
        {
            InitializeComponent();

            oxyPlotData = new OxyPlotData();
            this.DataContext = oxyPlotData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Only m_intUnit 1 gives US labels (kip, 1/in, kip-ft); any other value gives kN, 1/m
            // and kN-m. The stored values are shown as they are, with no conversion.
            bool blUS = (msbDoc.m_intUnit == 1);
            // The stored direction is used directly as the combo index.
            cboDirection.SelectedIndex = msbDoc.MomentCurvatureDirection;
            txtAxialLoad.Text = msbDoc.AxialLoad.ToString();
            txtMaximumCurvature.Text = msbDoc.MaximumCurvature.ToString();
            txtNumberOfLoadingSteps.Text = msbDoc.NumberOfLoadingSteps.ToString();
            txtNumberOfUnloadingSteps.Text = msbDoc.NumberOfUnloadingSteps.ToString();

            lblAxialLoadUnit.Content = blUS ? "kip" : "kN";
            lblMaximumCurvatureUnit.Content = blUS ? "1/in" : "1/m";
            oxyPlotData.XTitle = blUS ? "Curvature (1/in)" : "Curvature (1/m)";
            oxyPlotData.YTitle = blUS ? "Moment (kip-ft)" : "Moment (kN-m)";
        }

        private void btnRunAnalysis_Click(object sender, RoutedEventArgs e)
        {
            double dbAxialLoad, dbMaximumCurvature;
            int intLoadingSteps, intUnloadingSteps;
            // Rules: any number for the axial load, a maximum curvature above zero, at least one
            // loading step and zero or more unloading steps. Example: a curvature of 0 or 0
            // loading steps stops here. Parsing uses the current culture, and nothing is stored
            // unless every check passes.
            if (!double.TryParse(txtAxialLoad.Text, out dbAxialLoad) || !double.TryParse(txtMaximumCurvature.Text, out dbMaximumCurvature) ||
                dbMaximumCurvature <= 0 || !int.TryParse(txtNumberOfLoadingSteps.Text, out intLoadingSteps) || intLoadingSteps <= 0 ||
                !int.TryParse(txtNumberOfUnloadingSteps.Text, out intUnloadingSteps) || intUnloadingSteps < 0)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The inputs are stored and the model is marked modified before the run, so they are
            // kept even if OpenSees cannot start.
            msbDoc.MomentCurvatureDirection = cboDirection.SelectedIndex;
            msbDoc.AxialLoad = dbAxialLoad;
            msbDoc.MaximumCurvature = dbMaximumCurvature;
            msbDoc.NumberOfLoadingSteps = intLoadingSteps;
            msbDoc.NumberOfUnloadingSteps = intUnloadingSteps;
            msbDoc.m_blIsModified = true;

            // The script is written and OpenSees is started with a relative name inside
            // m_strTempFolder, so the directory must change before both. Each return below
            // restores the previous directory.
            string strCurrDir = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);

            string strFileName = "MomentCurvature";
            // no quick-check result window follows this run (MomentCurvatureAnalysisProgress opens one for types 0-3)
            msbDoc.m_intQuickCheckAnalysisType = 4;
            // When the script cannot be written, nothing runs and the plot keeps its earlier
            // points.
            if (analysisEngine.CreateMomentCurvatureTcl(strFileName, EditedSection(), msbDoc.MomentCurvatureDirection, msbDoc.AxialLoad,
                msbDoc.MaximumCurvature, msbDoc.NumberOfLoadingSteps, msbDoc.NumberOfUnloadingSteps) == true)
            {
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                // openSees.exe is taken from m_appParentPath and runs hidden, with the script name
                // as its only argument.
                startInfo.FileName = msbDoc.m_appParentPath + "\\openSees.exe";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Arguments = strFileName + ".tcl";
                try
                {
                    // The process is kept on msbDoc, which the progress window also receives. If
                    // it fails to start, a message is shown, the directory is restored and the
                    // method returns.
                    msbDoc.m_exeProcess = Process.Start(startInfo);
                }
                catch (Exception)
                {
                    MessageBox.Show("OpenSees could not be started.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Directory.SetCurrentDirectory(strCurrDir);
                    return;
                }

                MomentCurvatureAnalysisProgress progress = new MomentCurvatureAnalysisProgress();
                progress.msbDoc = msbDoc;
                progress.mainWindow = analysisEngine.mainWindow;
                progress.Owner = this;
                // ShowDialog blocks until the progress window closes; WaitForExit then makes sure
                // the process has ended before its output is read.
                progress.ShowDialog();
                msbDoc.m_exeProcess.WaitForExit();

                double[] curvature, moment;
                List<DataPoint> points = new List<DataPoint>();
                // If reading fails the list stays empty, so the plot is cleared instead of showing
                // an old curve. Curvature and moment are paired by index, so moment needs at least
                // as many values as curvature.
                if (analysisEngine.ReadMomentCurvature(strFileName, out curvature, out moment))
                {
                    for (int i = 0; i < curvature.Length; i++)
                    {
                        points.Add(new DataPoint(curvature[i], moment[i]));
                    }
                }
                oxyPlotData.Points = points;
            }

            Directory.SetCurrentDirectory(strCurrDir);
        }

        // the section being edited: the values of ColumnFiberSection, else of BridgeColumnProperties, else its stored SECTION
        private SECTION EditedSection()
        {
            BridgeColumnProperties columnProperties = columnFiberSection.bridgeColumnProperties;
            // The section starts from Copy() of the entry at m_intPreviousSectionIndex, which must
            // lie inside m_lstSections or the indexer throws.
            SECTION section = columnProperties.m_lstSections[columnProperties.m_intPreviousSectionIndex].Copy();
            // The elastic stiffness, mass density and cracked-section factors come from the
            // current fields of BridgeColumnProperties.
            section.m_dbColumnE = columnProperties.m_dbColumnE;
            section.m_dbColumnG = columnProperties.m_dbColumnG;
            section.m_dbColumnRou = columnProperties.m_dbColumnRou;
            section.m_dbColumnA = columnProperties.m_dbColumnA;
            section.m_dbColumnIy = columnProperties.m_dbColumnIy;
            section.m_dbColumnIz = columnProperties.m_dbColumnIz;
            section.m_dbColumnJx = columnProperties.m_dbColumnJx;
            section.m_dbColumnCrackedAFactor = columnProperties.m_dbColumnCrackedAFactor;
            section.m_dbColumnCrackedIyFactor = columnProperties.m_dbColumnCrackedIyFactor;
            section.m_dbColumnCrackedIzFactor = columnProperties.m_dbColumnCrackedIzFactor;
            section.m_dbColumnCrackedJxFactor = columnProperties.m_dbColumnCrackedJxFactor;
            // Geometry, concrete, steel and bar values come from ColumnFiberSection's current
            // fields and override the copied ones; any field not assigned here keeps its copied
            // value.
            section.m_dbCircularAreaOfIndividualBar = columnFiberSection.m_dbCircularAreaOfIndividualBar;
            section.m_dbCircularCoreExternalRadius = columnFiberSection.m_dbCircularCoreExternalRadius;
            section.m_dbCircularCoreInternalRadius = columnFiberSection.m_dbCircularCoreInternalRadius;
            section.m_dbCircularCoverExternalRadius = columnFiberSection.m_dbCircularCoverExternalRadius;
            section.m_dbCircularCoverInternalRadius = columnFiberSection.m_dbCircularCoverInternalRadius;
            section.m_dbCircularReinforcingRadius = columnFiberSection.m_dbCircularReinforcingRadius;
            section.m_dbColumnDiameter = columnFiberSection.m_dbColumnDiameter;
            section.m_dbConcreteUnconfinedStrength = columnFiberSection.m_dbConcreteUnconfinedStrength;
            section.m_dbConcreteUnitWeight = columnFiberSection.m_dbConcreteUnitWeight;
            section.m_dbCoreConcreteCompressiveStrength = columnFiberSection.m_dbCoreConcreteCompressiveStrength;
            section.m_dbCoreConcreteCrushingStrain = columnFiberSection.m_dbCoreConcreteCrushingStrain;
            section.m_dbCoreConcreteCrushingStrength = columnFiberSection.m_dbCoreConcreteCrushingStrength;
            section.m_dbCoreConcreteStrain = columnFiberSection.m_dbCoreConcreteStrain;
            section.m_dbCoreConcreteTensileSofteningStiffness = columnFiberSection.m_dbCoreConcreteTensileSofteningStiffness;
            section.m_dbCoreConcreteTensileStrength = columnFiberSection.m_dbCoreConcreteTensileStrength;
            section.m_dbCoreConcreteUnloadingRatio = columnFiberSection.m_dbCoreConcreteUnloadingRatio;
            section.m_dbCoreConcreteYoungsModulus = columnFiberSection.m_dbCoreConcreteYoungsModulus;
            section.m_dbCoverConcreteCompressiveStrength = columnFiberSection.m_dbCoverConcreteCompressiveStrength;
            section.m_dbCoverConcreteCrushingStrain = columnFiberSection.m_dbCoverConcreteCrushingStrain;
            section.m_dbCoverConcreteCrushingStrength = columnFiberSection.m_dbCoverConcreteCrushingStrength;
            section.m_dbCoverConcreteStrain = columnFiberSection.m_dbCoverConcreteStrain;
            section.m_dbCoverConcreteTensileSofteningStiffness = columnFiberSection.m_dbCoverConcreteTensileSofteningStiffness;
            section.m_dbCoverConcreteTensileStrength = columnFiberSection.m_dbCoverConcreteTensileStrength;
            section.m_dbCoverConcreteUnloadingRatio = columnFiberSection.m_dbCoverConcreteUnloadingRatio;
            section.m_dbCoverConcreteYoungsModulus = columnFiberSection.m_dbCoverConcreteYoungsModulus;
            section.m_dbLongitudinalSteelPercentage = columnFiberSection.m_dbLongitudinalSteelPercentage;
            section.m_dbReinforcingSteelStrainAtInitStrainHardening = columnFiberSection.m_dbReinforcingSteelStrainAtInitStrainHardening;
            section.m_dbReinforcingSteelStrainAtPeakStress = columnFiberSection.m_dbReinforcingSteelStrainAtPeakStress;
            section.m_dbReinforcingSteelUltimateStress = columnFiberSection.m_dbReinforcingSteelUltimateStress;
            section.m_dbReinforcingSteelYoungModulus = columnFiberSection.m_dbReinforcingSteelYoungModulus;
            section.m_dbReinforcingSteelYoungModulusAtInitStrainHardening = columnFiberSection.m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
            section.m_dbSteel02_R0 = columnFiberSection.m_dbSteel02_R0;
            section.m_dbSteel02_cR1 = columnFiberSection.m_dbSteel02_cR1;
            section.m_dbSteel02_cR2 = columnFiberSection.m_dbSteel02_cR2;
            section.m_dbSteel02_a1 = columnFiberSection.m_dbSteel02_a1;
            section.m_dbSteel02_a2 = columnFiberSection.m_dbSteel02_a2;
            section.m_dbSteel02_a3 = columnFiberSection.m_dbSteel02_a3;
            section.m_dbSteel02_a4 = columnFiberSection.m_dbSteel02_a4;
            section.m_dbSteel02_sigInit = columnFiberSection.m_dbSteel02_sigInit;
            section.m_dbSteelStrainHardeningRatio = columnFiberSection.m_dbSteelStrainHardeningRatio;
            section.m_dbSteelStrainLimit = columnFiberSection.m_dbSteelStrainLimit;
            section.m_dbSteelUnitWeight = columnFiberSection.m_dbSteelUnitWeight;
            section.m_dbSteelYieldStrength = columnFiberSection.m_dbSteelYieldStrength;
            section.m_dbSteelYoungsModulus = columnFiberSection.m_dbSteelYoungsModulus;
            section.m_dbTransverseBarSpacing = columnFiberSection.m_dbTransverseBarSpacing;
            section.m_dbTransverseSteelPercentage = columnFiberSection.m_dbTransverseSteelPercentage;
            section.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = columnFiberSection.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
            section.m_intCircularCoreNumOfSubdivisionsInRadialDirection = columnFiberSection.m_intCircularCoreNumOfSubdivisionsInRadialDirection;
            section.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = columnFiberSection.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
            section.m_intCircularCoverNumOfSubdivisionsInRadialDirection = columnFiberSection.m_intCircularCoverNumOfSubdivisionsInRadialDirection;
            section.m_intCircularNumOfReinforcingBars = columnFiberSection.m_intCircularNumOfReinforcingBars;
            section.m_intCoreMaterialType = columnFiberSection.m_intCoreMaterialType;
            section.m_intCoverMaterialType = columnFiberSection.m_intCoverMaterialType;
            section.m_intLongitudinalBarSizeNumber = columnFiberSection.m_intLongitudinalBarSizeNumber;
            section.m_intNumLongitudinalBars = columnFiberSection.m_intNumLongitudinalBars;
            section.m_intSteelMaterialType = columnFiberSection.m_intSteelMaterialType;
            section.m_intTransverseBarSizeNumber = columnFiberSection.m_intTransverseBarSizeNumber;
            section.m_blManuallyModifyConcreteProperties = columnFiberSection.m_blManuallyModifyConcreteProperties;
            // The jacket steel values are taken from ColumnFiberSection in the same way as the
            // main steel, whether or not the jacket is active.
            section.m_dbJacketSteelUnitWeight = columnFiberSection.m_dbJacketSteelUnitWeight;
            section.m_dbJacketSteelYieldStrength = columnFiberSection.m_dbJacketSteelYieldStrength;
            section.m_intJacketSteelMaterialType = columnFiberSection.m_intJacketSteelMaterialType;
            section.m_dbJacketSteelYoungsModulus = columnFiberSection.m_dbJacketSteelYoungsModulus;
            section.m_dbJacketSteelStrainHardeningRatio = columnFiberSection.m_dbJacketSteelStrainHardeningRatio;
            section.m_dbJacketSteel02_R0 = columnFiberSection.m_dbJacketSteel02_R0;
            section.m_dbJacketSteel02_cR1 = columnFiberSection.m_dbJacketSteel02_cR1;
            section.m_dbJacketSteel02_cR2 = columnFiberSection.m_dbJacketSteel02_cR2;
            section.m_dbJacketSteel02_a1 = columnFiberSection.m_dbJacketSteel02_a1;
            section.m_dbJacketSteel02_a2 = columnFiberSection.m_dbJacketSteel02_a2;
            section.m_dbJacketSteel02_a3 = columnFiberSection.m_dbJacketSteel02_a3;
            section.m_dbJacketSteel02_a4 = columnFiberSection.m_dbJacketSteel02_a4;
            section.m_dbJacketSteel02_sigInit = columnFiberSection.m_dbJacketSteel02_sigInit;
            section.m_dbJacketSteelStrainLimit = columnFiberSection.m_dbJacketSteelStrainLimit;
            section.m_dbJacketReinforcingSteelUltimateStress = columnFiberSection.m_dbJacketReinforcingSteelUltimateStress;
            section.m_dbJacketReinforcingSteelYoungModulus = columnFiberSection.m_dbJacketReinforcingSteelYoungModulus;
            section.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = columnFiberSection.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
            section.m_dbJacketReinforcingSteelStrainAtInitStrainHardening = columnFiberSection.m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
            section.m_dbJacketReinforcingSteelStrainAtPeakStress = columnFiberSection.m_dbJacketReinforcingSteelStrainAtPeakStress;
            // Both flags are forced false for this analysis, whatever the stored section held.
            section.m_blLinearColumn = false;
            section.m_blUserDefinedMomentCurvature = false;
            // Jacket activation comes from ColumnFiberSection's m_blSteelJacket, a field whose
            // name differs from the SECTION field it fills.
            section.m_blActivateSteelJacket = columnFiberSection.m_blSteelJacket;
            return section;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
