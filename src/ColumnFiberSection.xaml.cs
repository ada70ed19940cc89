/*
 * Edits the fiber-section inputs of a bridge column in a WPF dialog: column steel, concrete and
 * optional jacket steel, plus the derived concrete properties and fiber geometry. The caller must
 * set bridgeColumnProperties and msbDoc before the window loads, because Window_Loaded and
 * initVariables read them at once. initVariables copies every value into this window's public
 * fields and into the bound ColumnFiberSectionData strings. RecalculateConcreteProperties then
 * derives core and cover concrete properties and the circular fiber layout. Each sub-dialog button
 * first validates, then refreshes the fields through FiberSectionUItoData and passes this window
 * to the sub-dialog, which can reach its public fields. OK writes everything back through
 * UItoData; Cancel only closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for ColumnFiberSection.xaml
    /// </summary>
    public partial class ColumnFiberSection : Window
    {
        #region " Global Variables "

        #region " User Manual Table 4-1: User Inputs "

        /// <summary>
        /// Source and destination of all values: initVariables reads it when the window loads, and
        /// only UItoData (on OK) writes it, so edits reach it only when OK succeeds.
        /// </summary>
        public BridgeColumnProperties bridgeColumnProperties;
        /// <summary>
        /// Not used by this window except to hand it to the moment-curvature dialog.
        /// </summary>
        public AnalysisEngine analysisEngine;

        /// <summary>
        /// Bound as the DataContext; its Valid flag is checked together with CheckValid before
        /// every action that reads the text boxes.
        /// </summary>
        public ColumnFiberSectionData columnFiberSectionData;

        /// <summary>
        /// Set by RecalculateConcreteProperties as π·d²/4, where d is the longitudinal bar
        /// diameter.
        /// </summary>
        public double m_dbCircularAreaOfIndividualBar;

        /// <summary>
        /// Core fiber region: the internal radius is always set to 0, so the core is a full disc
        /// out to half the core diameter.
        /// </summary>
        public double m_dbCircularCoreExternalRadius;
        public double m_dbCircularCoreInternalRadius;

        /// <summary>
        /// Cover fiber ring: its internal radius equals the core's external radius, so the two
        /// regions meet without a gap, and it extends to half the column diameter.
        /// </summary>
        public double m_dbCircularCoverExternalRadius;
        public double m_dbCircularCoverInternalRadius;

        /// <summary>
        /// Radius of the ring of longitudinal bars, set to the core radius minus half a bar
        /// diameter so the bars lie just inside the core edge.
        /// </summary>
        public double m_dbCircularReinforcingRadius;

        public double m_dbColumnDiameter;
        public double m_dbConcreteUnconfinedStrength;
        public double m_dbConcreteUnitWeight;

        public double m_dbCoreConcreteCompressiveStrength;
        public double m_dbCoreConcreteCrushingStrain;
        public double m_dbCoreConcreteCrushingStrength;
        public double m_dbCoreConcreteStrain;
        public double m_dbCoreConcreteTensileSofteningStiffness;
        public double m_dbCoreConcreteTensileStrength;
        public double m_dbCoreConcreteUnloadingRatio;
        public double m_dbCoreConcreteYoungsModulus;

        public double m_dbCoverConcreteCompressiveStrength;
        public double m_dbCoverConcreteCrushingStrain;
        public double m_dbCoverConcreteCrushingStrength;
        public double m_dbCoverConcreteStrain;
        public double m_dbCoverConcreteTensileSofteningStiffness;
        public double m_dbCoverConcreteTensileStrength;
        public double m_dbCoverConcreteUnloadingRatio;
        public double m_dbCoverConcreteYoungsModulus;

        /// <summary>
        /// Shown in the text boxes, but RecalculateConcreteProperties overwrites this and the
        /// transverse percentage with values computed from the bar layout.
        /// </summary>
        public double m_dbLongitudinalSteelPercentage;

        public double m_dbReinforcingSteelStrainAtInitStrainHardening;
        public double m_dbReinforcingSteelStrainAtPeakStress;
        public double m_dbReinforcingSteelUltimateStress;
        public double m_dbReinforcingSteelYoungModulus;
        public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening;

        /// <summary>
        /// Steel02 curve parameters are not edited in this window; they pass unchanged from
        /// bridgeColumnProperties through these fields and back, and sub-dialogs can reach them
        /// through this window.
        /// </summary>
        public double m_dbSteel02_R0;
        public double m_dbSteel02_cR1;
        public double m_dbSteel02_cR2;
        public double m_dbSteel02_a1;
        public double m_dbSteel02_a2;
        public double m_dbSteel02_a3;
        public double m_dbSteel02_a4;
        public double m_dbSteel02_sigInit;
        public double m_dbSteelStrainHardeningRatio;
        public double m_dbSteelStrainLimit;
        public double m_dbSteelUnitWeight;
        public double m_dbSteelYieldStrength;
        public double m_dbSteelYoungsModulus;

        public double m_dbTransverseBarSpacing;

        public double m_dbTransverseSteelPercentage;

        /// <summary>
        /// RecalculateConcreteProperties resets these counts every time: 20 by 5 for the core and
        /// 20 by 1 for the cover, whatever was loaded.
        /// </summary>
        public int m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
        public int m_intCircularCoreNumOfSubdivisionsInRadialDirection;

        public int m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
        public int m_intCircularCoverNumOfSubdivisionsInRadialDirection;

        public int m_intCircularNumOfReinforcingBars;

        public int m_intCoreMaterialType; // 1-Concrete01; 2-Concrete04
        public int m_intCoverMaterialType; // 1-Concrete01; 2-Concrete04

        public int m_intLongitudinalBarSizeNumber;
        public int m_intNumLongitudinalBars;
        
        /// <summary>
        /// Holds the combo box index; btnSteelMaterialProperties_Click opens SteelProperties for
        /// values up to 2, ReinforcingSteelProperties for 3, and nothing for any other value.
        /// </summary>
        public int m_intSteelMaterialType; // 1-Steel01; 2-Steel02; 3-ReinforcingSteel

        public int m_intTransverseBarSizeNumber;

        /// <summary>
        /// When true, RecalculateConcreteProperties keeps the current core and cover strengths,
        /// moduli and tension values. Geometry and steel percentages are still recomputed.
        /// </summary>
        public bool m_blManuallyModifyConcreteProperties;

        /// <summary>
        /// Controls only the jacket panel's visibility. Neither initVariables nor UItoData touches
        /// it, so the caller must set it before the window loads.
        /// </summary>
        public bool m_blSteelJacket;
        public double m_dbJacketSteelUnitWeight;
        public double m_dbJacketSteelYieldStrength;
        public int m_intJacketSteelMaterialType; // 1-Steel01; 2-Steel02; 3-ReinforcingSteel
        public double m_dbJacketSteelYoungsModulus;
        public double m_dbJacketSteelStrainHardeningRatio;
        public double m_dbJacketSteel02_R0;
        public double m_dbJacketSteel02_cR1;
        public double m_dbJacketSteel02_cR2;
        public double m_dbJacketSteel02_a1;
        public double m_dbJacketSteel02_a2;
        public double m_dbJacketSteel02_a3;
        public double m_dbJacketSteel02_a4;
        public double m_dbJacketSteel02_sigInit;
        public double m_dbJacketSteelStrainLimit;

        public double m_dbJacketReinforcingSteelUltimateStress;
        public double m_dbJacketReinforcingSteelYoungModulus;
        public double m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
        public double m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
        public double m_dbJacketReinforcingSteelStrainAtPeakStress;

        #endregion

        /// <summary>
        /// Supplies the unit system, the model lock flag, rebar diameters and the
        /// ConcreteProperties routine that the recalculation depends on.
        /// </summary>
        public DormeRexDoc msbDoc;

        #endregion

        #region " Constructor "

        /// <summary>
        /// Creates the bound data object with default strings. Window_Loaded calls initVariables,
        /// which replaces all ten strings with the values from bridgeColumnProperties, so these
        /// defaults are visible only before load.
        /// </summary>
        public ColumnFiberSection()
        {
            InitializeComponent();

            columnFiberSectionData = new ColumnFiberSectionData();
            columnFiberSectionData.LongitudinalSteelPercentage = "2.03";
            columnFiberSectionData.TransverseSteelPercentage = "1.6";

            columnFiberSectionData.SteelUnitWeight = "490";
            columnFiberSectionData.SteelYieldStrength = "66717.5";
            columnFiberSectionData.SteelStrainLimit = "0.12";
            columnFiberSectionData.ConcreteUnitWeight = "145";
            columnFiberSectionData.ConcreteUnconfinedStrength = "4000";

            columnFiberSectionData.JacketSteelUnitWeight = "490";
            columnFiberSectionData.JacketSteelYieldStrength = "66717.5";
            columnFiberSectionData.JacketSteelStrainLimit = "0.12";

            // Assigned after the defaults are filled, so the bindings read populated values when
            // they attach.
            this.DataContext = columnFiberSectionData;
        }

        #endregion

        #region " User Interface Event Handler Functions "

        /// <summary>
        /// Commits the dialog: validates, copies every value into bridgeColumnProperties and
        /// closes. An invalid entry leaves the window open and writes nothing.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Valid rejects null strings first; with ||, CheckValid runs only when all ten strings
            // are non-null.
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            UItoData();

            this.Close();
        }

        /// <summary>
        /// Closes without calling UItoData, so bridgeColumnProperties gets nothing from this
        /// window. The local fields may already have been changed by FiberSectionUItoData.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private bool CheckValid()
        {
            if (!System.Double.TryParse(txtSteelUnitWeight.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtSteelYieldStrength.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtSteelStrainLimit.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtJacketSteelUnitWeight.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtJacketSteelYieldStrength.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtJacketSteelStrainLimit.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtConcreteUnitWeight.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtConcreteUnconfinedStrength.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtLongitudinalSteelPercentage.Text, out var _))
                return false;

            if (!System.Double.TryParse(txtTransverseSteelPercentage.Text, out var _))
                return false;

            return true;
        }

        /// <summary>
        /// Refreshes the eight material scalars from the text boxes and recomputes the concrete
        /// properties, so a sub-dialog sees the current inputs. The two percentage boxes are not
        /// read here, and bridgeColumnProperties is not written.
        /// </summary>
        private void FiberSectionUItoData()
        {
            m_dbSteelUnitWeight = Convert.ToDouble(txtSteelUnitWeight.Text);
            m_dbSteelYieldStrength = System.Convert.ToDouble(txtSteelYieldStrength.Text);
            m_dbSteelStrainLimit = System.Convert.ToDouble(txtSteelStrainLimit.Text);
            m_dbJacketSteelUnitWeight = Convert.ToDouble(txtJacketSteelUnitWeight.Text);
            m_dbJacketSteelYieldStrength = System.Convert.ToDouble(txtJacketSteelYieldStrength.Text);
            m_dbJacketSteelStrainLimit = System.Convert.ToDouble(txtJacketSteelStrainLimit.Text);
            m_dbConcreteUnitWeight = System.Convert.ToDouble(txtConcreteUnitWeight.Text);
            m_dbConcreteUnconfinedStrength = System.Convert.ToDouble(txtConcreteUnconfinedStrength.Text);

            // Must follow the parsing above, because the recalculation reads the strength, unit
            // weight and yield values just stored.
            RecalculateConcreteProperties(m_blManuallyModifyConcreteProperties);
        }

        /// <summary>
        /// Writes the whole dialog state into bridgeColumnProperties. It first parses the text
        /// boxes into it, mirrors those values into the fields, recomputes, then copies the derived
        /// and material fields across.
        /// </summary>
        private void UItoData()
        {
            bridgeColumnProperties.m_dbLongitudinalSteelPercentage = System.Convert.ToDouble(txtLongitudinalSteelPercentage.Text);
            bridgeColumnProperties.m_dbTransverseSteelPercentage = System.Convert.ToDouble(txtTransverseSteelPercentage.Text);
            bridgeColumnProperties.m_dbSteelUnitWeight = System.Convert.ToDouble(txtSteelUnitWeight.Text);
            bridgeColumnProperties.m_dbSteelYieldStrength = System.Convert.ToDouble(txtSteelYieldStrength.Text);
            bridgeColumnProperties.m_dbSteelStrainLimit = System.Convert.ToDouble(txtSteelStrainLimit.Text);
            bridgeColumnProperties.m_dbConcreteUnitWeight = System.Convert.ToDouble(txtConcreteUnitWeight.Text);
            bridgeColumnProperties.m_dbConcreteUnconfinedStrength = System.Convert.ToDouble(txtConcreteUnconfinedStrength.Text);
            bridgeColumnProperties.m_dbJacketSteelUnitWeight = Convert.ToDouble(txtJacketSteelUnitWeight.Text);
            bridgeColumnProperties.m_dbJacketSteelYieldStrength = System.Convert.ToDouble(txtJacketSteelYieldStrength.Text);
            bridgeColumnProperties.m_dbJacketSteelStrainLimit = System.Convert.ToDouble(txtJacketSteelStrainLimit.Text);

            // Mirroring the parsed values into the fields before the recalculation lets
            // RecalculateConcreteProperties use the new yield strength, unit weight and concrete
            // strength.
            m_dbLongitudinalSteelPercentage = bridgeColumnProperties.m_dbLongitudinalSteelPercentage;
            m_dbTransverseSteelPercentage = bridgeColumnProperties.m_dbTransverseSteelPercentage;
            m_dbSteelUnitWeight = bridgeColumnProperties.m_dbSteelUnitWeight;
            m_dbSteelYieldStrength = bridgeColumnProperties.m_dbSteelYieldStrength;
            m_dbSteelStrainLimit = bridgeColumnProperties.m_dbSteelStrainLimit;
            m_dbConcreteUnitWeight = bridgeColumnProperties.m_dbConcreteUnitWeight;
            m_dbConcreteUnconfinedStrength = bridgeColumnProperties.m_dbConcreteUnconfinedStrength;
            // This also replaces the two percentage fields with computed values. Those fields are
            // not copied back below, so bridgeColumnProperties keeps the percentages as typed.
            RecalculateConcreteProperties(m_blManuallyModifyConcreteProperties);

            // Material types come from the combo box handlers, which store each selection's index
            // as soon as it changes.
            bridgeColumnProperties.m_intSteelMaterialType = m_intSteelMaterialType;
            bridgeColumnProperties.m_intCoverMaterialType = m_intCoverMaterialType;
            bridgeColumnProperties.m_intCoreMaterialType = m_intCoreMaterialType;

            bridgeColumnProperties.m_dbSteelYoungsModulus = m_dbSteelYoungsModulus;
            bridgeColumnProperties.m_dbSteelStrainHardeningRatio = m_dbSteelStrainHardeningRatio;
            bridgeColumnProperties.m_dbSteel02_R0 = m_dbSteel02_R0;
            bridgeColumnProperties.m_dbSteel02_cR1 = m_dbSteel02_cR1;
            bridgeColumnProperties.m_dbSteel02_cR2 = m_dbSteel02_cR2;
            bridgeColumnProperties.m_dbSteel02_a1 = m_dbSteel02_a1;
            bridgeColumnProperties.m_dbSteel02_a2 = m_dbSteel02_a2;
            bridgeColumnProperties.m_dbSteel02_a3 = m_dbSteel02_a3;
            bridgeColumnProperties.m_dbSteel02_a4 = m_dbSteel02_a4;
            bridgeColumnProperties.m_dbSteel02_sigInit = m_dbSteel02_sigInit;
            bridgeColumnProperties.m_dbReinforcingSteelUltimateStress = m_dbReinforcingSteelUltimateStress;
            bridgeColumnProperties.m_dbReinforcingSteelYoungModulus = m_dbReinforcingSteelYoungModulus;
            bridgeColumnProperties.m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
            bridgeColumnProperties.m_dbReinforcingSteelStrainAtInitStrainHardening = m_dbReinforcingSteelStrainAtInitStrainHardening;
            bridgeColumnProperties.m_dbReinforcingSteelStrainAtPeakStress = m_dbReinforcingSteelStrainAtPeakStress;
            bridgeColumnProperties.m_dbCoreConcreteCrushingStrain = m_dbCoreConcreteCrushingStrain;
            bridgeColumnProperties.m_dbCoreConcreteUnloadingRatio = m_dbCoreConcreteUnloadingRatio;
            bridgeColumnProperties.m_dbCoreConcreteTensileStrength = m_dbCoreConcreteTensileStrength;
            bridgeColumnProperties.m_dbCoreConcreteTensileSofteningStiffness = m_dbCoreConcreteTensileSofteningStiffness;
            bridgeColumnProperties.m_dbCoverConcreteStrain = m_dbCoverConcreteStrain;
            bridgeColumnProperties.m_dbCoverConcreteCrushingStrain = m_dbCoverConcreteCrushingStrain;
            bridgeColumnProperties.m_dbCoverConcreteUnloadingRatio = m_dbCoverConcreteUnloadingRatio;
            bridgeColumnProperties.m_dbCoverConcreteTensileStrength = m_dbCoverConcreteTensileStrength;
            bridgeColumnProperties.m_dbCoverConcreteTensileSofteningStiffness = m_dbCoverConcreteTensileSofteningStiffness;

            // Geometry written here is whatever the recalculation just produced, not anything the
            // user typed.
            bridgeColumnProperties.m_dbCircularAreaOfIndividualBar = m_dbCircularAreaOfIndividualBar;
            bridgeColumnProperties.m_dbCircularCoreExternalRadius = m_dbCircularCoreExternalRadius;
            bridgeColumnProperties.m_dbCircularCoreInternalRadius = m_dbCircularCoreInternalRadius;
            bridgeColumnProperties.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
            bridgeColumnProperties.m_intCircularCoreNumOfSubdivisionsInRadialDirection = m_intCircularCoreNumOfSubdivisionsInRadialDirection;

            bridgeColumnProperties.m_dbCircularCoverExternalRadius = m_dbCircularCoverExternalRadius;
            bridgeColumnProperties.m_dbCircularCoverInternalRadius = m_dbCircularCoverInternalRadius;
            bridgeColumnProperties.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
            bridgeColumnProperties.m_intCircularCoverNumOfSubdivisionsInRadialDirection = m_intCircularCoverNumOfSubdivisionsInRadialDirection;

            bridgeColumnProperties.m_intCircularNumOfReinforcingBars = m_intCircularNumOfReinforcingBars;
            bridgeColumnProperties.m_dbCircularReinforcingRadius = m_dbCircularReinforcingRadius;

            bridgeColumnProperties.m_dbCoreConcreteYoungsModulus = m_dbCoreConcreteYoungsModulus;
            bridgeColumnProperties.m_dbCoreConcreteCompressiveStrength = m_dbCoreConcreteCompressiveStrength;
            bridgeColumnProperties.m_dbCoreConcreteStrain = m_dbCoreConcreteStrain;
            bridgeColumnProperties.m_dbCoreConcreteCrushingStrength = m_dbCoreConcreteCrushingStrength;

            bridgeColumnProperties.m_dbCoverConcreteYoungsModulus = m_dbCoverConcreteYoungsModulus;
            bridgeColumnProperties.m_dbCoverConcreteCompressiveStrength = m_dbCoverConcreteCompressiveStrength;
            bridgeColumnProperties.m_dbCoverConcreteCrushingStrength = m_dbCoverConcreteCrushingStrength;

            // The jacket scalars parsed above make a round trip through the fields, then go back
            // into bridgeColumnProperties with the rest of the jacket material data.
            m_dbJacketSteelUnitWeight = bridgeColumnProperties.m_dbJacketSteelUnitWeight;
            m_dbJacketSteelYieldStrength = bridgeColumnProperties.m_dbJacketSteelYieldStrength;
            m_dbJacketSteelStrainLimit = bridgeColumnProperties.m_dbJacketSteelStrainLimit;

            bridgeColumnProperties.m_blManuallyModifyConcreteProperties = m_blManuallyModifyConcreteProperties;
            bridgeColumnProperties.m_dbJacketSteelUnitWeight = m_dbJacketSteelUnitWeight;
            bridgeColumnProperties.m_dbJacketSteelYieldStrength = m_dbJacketSteelYieldStrength;
            bridgeColumnProperties.m_intJacketSteelMaterialType = m_intJacketSteelMaterialType;
            bridgeColumnProperties.m_dbJacketSteelYoungsModulus = m_dbJacketSteelYoungsModulus;
            bridgeColumnProperties.m_dbJacketSteelStrainHardeningRatio = m_dbJacketSteelStrainHardeningRatio;
            bridgeColumnProperties.m_dbJacketSteel02_R0 = m_dbJacketSteel02_R0;
            bridgeColumnProperties.m_dbJacketSteel02_cR1 = m_dbJacketSteel02_cR1;
            bridgeColumnProperties.m_dbJacketSteel02_cR2 = m_dbJacketSteel02_cR2;
            bridgeColumnProperties.m_dbJacketSteel02_a1 = m_dbJacketSteel02_a1;
            bridgeColumnProperties.m_dbJacketSteel02_a2 = m_dbJacketSteel02_a2;
            bridgeColumnProperties.m_dbJacketSteel02_a3 = m_dbJacketSteel02_a3;
            bridgeColumnProperties.m_dbJacketSteel02_a4 = m_dbJacketSteel02_a4;
            bridgeColumnProperties.m_dbJacketSteel02_sigInit = m_dbJacketSteel02_sigInit;
            bridgeColumnProperties.m_dbJacketSteelStrainLimit = m_dbJacketSteelStrainLimit;
            bridgeColumnProperties.m_dbJacketReinforcingSteelUltimateStress = m_dbJacketReinforcingSteelUltimateStress;
            bridgeColumnProperties.m_dbJacketReinforcingSteelYoungModulus = m_dbJacketReinforcingSteelYoungModulus;
            bridgeColumnProperties.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
            bridgeColumnProperties.m_dbJacketReinforcingSteelStrainAtInitStrainHardening = m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
            bridgeColumnProperties.m_dbJacketReinforcingSteelStrainAtPeakStress = m_dbJacketReinforcingSteelStrainAtPeakStress;


        }

        /// <summary>
        /// Prepares the window: lock state, field load, combo selections, jacket panel, unit
        /// labels, then an initial recalculation so derived values exist before any sub-dialog
        /// opens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            #region " GUI Initialization "

            // A locked model disables only OK; the property and curve dialogs still open, but
            // nothing is committed from here.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;

            // Must run before the combo boxes are set and before the recalculation, both of which
            // read the fields it fills.
            initVariables();

            // The stored material type is used directly as the combo box index.
            cboSteelMaterial.SelectedIndex = m_intSteelMaterialType;
            cboCoreConcreteMaterial.SelectedIndex = m_intCoreMaterialType;
            cboCoverConcreteMaterial.SelectedIndex = m_intCoverMaterialType;

            cboJacketSteelMaterial.SelectedIndex = m_intJacketSteelMaterialType;

            // Only the last assignment matters, so the panel ends up collapsed and takes no layout
            // space unless m_blSteelJacket is set.
            pnlSteelJacket.Visibility = Visibility.Hidden;
            pnlSteelJacket.Visibility = Visibility.Collapsed;
            if (m_blSteelJacket)
                pnlSteelJacket.Visibility = Visibility.Visible;

            // Unit
            string strForceOverArea;
            string strStressUnit;
            // Unit code 0 selects SI labels; any other value gets the English labels.
            if (msbDoc.m_intUnit == 0)
            {
                strForceOverArea = "[kN/m3]";
                strStressUnit = "[kPa]";
            }
            else
            {
                strForceOverArea = "[pcf]";
                strStressUnit = "[psi]";
            }
            lblSteelUnitWeightUnit.Content = strForceOverArea;
            lblSteelYieldStrengthUnit.Content = strStressUnit;
            lblJacketSteelUnitWeightUnit.Content = strForceOverArea;
            lblJacketSteelYieldStrengthUnit.Content = strStressUnit;
            lblConcreteUnitWeightUnit.Content = strForceOverArea;
            lblConcreteUnconfinedStrengthUnit.Content = strStressUnit;

            #endregion

            // Uses the loaded manual flag, so manually set concrete values from
            // bridgeColumnProperties survive the load.
            RecalculateConcreteProperties(m_blManuallyModifyConcreteProperties);
        }

        /// <summary>
        /// Copies every column value from bridgeColumnProperties into this window. The ten edited
        /// scalars also go into the bound strings, so the text boxes show them.
        /// </summary>
        public void initVariables()
        {
            m_intNumLongitudinalBars = bridgeColumnProperties.m_intNumLongitudinalBars;
            m_dbTransverseBarSpacing = bridgeColumnProperties.m_dbTransverseBarSpacing;
            columnFiberSectionData.LongitudinalSteelPercentage = bridgeColumnProperties.m_dbLongitudinalSteelPercentage.ToString();
            columnFiberSectionData.TransverseSteelPercentage = bridgeColumnProperties.m_dbTransverseSteelPercentage.ToString();

            columnFiberSectionData.SteelUnitWeight = bridgeColumnProperties.m_dbSteelUnitWeight.ToString();
            columnFiberSectionData.SteelYieldStrength = bridgeColumnProperties.m_dbSteelYieldStrength.ToString();
            columnFiberSectionData.SteelStrainLimit = bridgeColumnProperties.m_dbSteelStrainLimit.ToString();
            columnFiberSectionData.ConcreteUnitWeight = bridgeColumnProperties.m_dbConcreteUnitWeight.ToString();
            columnFiberSectionData.ConcreteUnconfinedStrength = bridgeColumnProperties.m_dbConcreteUnconfinedStrength.ToString();

            columnFiberSectionData.JacketSteelUnitWeight = bridgeColumnProperties.m_dbJacketSteelUnitWeight.ToString();
            columnFiberSectionData.JacketSteelYieldStrength = bridgeColumnProperties.m_dbJacketSteelYieldStrength.ToString();
            columnFiberSectionData.JacketSteelStrainLimit = bridgeColumnProperties.m_dbJacketSteelStrainLimit.ToString();

            m_dbLongitudinalSteelPercentage = bridgeColumnProperties.m_dbLongitudinalSteelPercentage;
            m_dbTransverseSteelPercentage = bridgeColumnProperties.m_dbTransverseSteelPercentage;
            m_dbSteelUnitWeight = bridgeColumnProperties.m_dbSteelUnitWeight;
            m_dbSteelYieldStrength = bridgeColumnProperties.m_dbSteelYieldStrength;
            m_dbSteelStrainLimit = bridgeColumnProperties.m_dbSteelStrainLimit;
            m_dbConcreteUnitWeight = bridgeColumnProperties.m_dbConcreteUnitWeight;
            m_dbConcreteUnconfinedStrength = bridgeColumnProperties.m_dbConcreteUnconfinedStrength;

            m_intSteelMaterialType = bridgeColumnProperties.m_intSteelMaterialType;
            m_intCoverMaterialType = bridgeColumnProperties.m_intCoverMaterialType;
            m_intCoreMaterialType = bridgeColumnProperties.m_intCoreMaterialType;

            m_dbSteelYoungsModulus = bridgeColumnProperties.m_dbSteelYoungsModulus;
            m_dbSteelStrainHardeningRatio = bridgeColumnProperties.m_dbSteelStrainHardeningRatio;
            m_dbSteel02_R0 = bridgeColumnProperties.m_dbSteel02_R0;
            m_dbSteel02_cR1 = bridgeColumnProperties.m_dbSteel02_cR1;
            m_dbSteel02_cR2 = bridgeColumnProperties.m_dbSteel02_cR2;
            m_dbSteel02_a1 = bridgeColumnProperties.m_dbSteel02_a1;
            m_dbSteel02_a2 = bridgeColumnProperties.m_dbSteel02_a2;
            m_dbSteel02_a3 = bridgeColumnProperties.m_dbSteel02_a3;
            m_dbSteel02_a4 = bridgeColumnProperties.m_dbSteel02_a4;
            m_dbSteel02_sigInit = bridgeColumnProperties.m_dbSteel02_sigInit;
            m_dbReinforcingSteelUltimateStress = bridgeColumnProperties.m_dbReinforcingSteelUltimateStress;
            m_dbReinforcingSteelYoungModulus = bridgeColumnProperties.m_dbReinforcingSteelYoungModulus;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = bridgeColumnProperties.m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
            m_dbReinforcingSteelStrainAtInitStrainHardening = bridgeColumnProperties.m_dbReinforcingSteelStrainAtInitStrainHardening;
            m_dbReinforcingSteelStrainAtPeakStress = bridgeColumnProperties.m_dbReinforcingSteelStrainAtPeakStress;
            m_dbCoreConcreteCrushingStrain = bridgeColumnProperties.m_dbCoreConcreteCrushingStrain;
            m_dbCoreConcreteUnloadingRatio = bridgeColumnProperties.m_dbCoreConcreteUnloadingRatio;
            m_dbCoreConcreteTensileStrength = bridgeColumnProperties.m_dbCoreConcreteTensileStrength;
            m_dbCoreConcreteTensileSofteningStiffness = bridgeColumnProperties.m_dbCoreConcreteTensileSofteningStiffness;
            m_dbCoverConcreteStrain = bridgeColumnProperties.m_dbCoverConcreteStrain;
            m_dbCoverConcreteCrushingStrain = bridgeColumnProperties.m_dbCoverConcreteCrushingStrain;
            m_dbCoverConcreteUnloadingRatio = bridgeColumnProperties.m_dbCoverConcreteUnloadingRatio;
            m_dbCoverConcreteTensileStrength = bridgeColumnProperties.m_dbCoverConcreteTensileStrength;
            m_dbCoverConcreteTensileSofteningStiffness = bridgeColumnProperties.m_dbCoverConcreteTensileSofteningStiffness;

            m_dbCircularAreaOfIndividualBar = bridgeColumnProperties.m_dbCircularAreaOfIndividualBar;
            m_dbCircularCoreExternalRadius = bridgeColumnProperties.m_dbCircularCoreExternalRadius;
            m_dbCircularCoreInternalRadius = bridgeColumnProperties.m_dbCircularCoreInternalRadius;
            m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = bridgeColumnProperties.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
            m_intCircularCoreNumOfSubdivisionsInRadialDirection = bridgeColumnProperties.m_intCircularCoreNumOfSubdivisionsInRadialDirection;

            m_dbCircularCoverExternalRadius = bridgeColumnProperties.m_dbCircularCoverExternalRadius;
            m_dbCircularCoverInternalRadius = bridgeColumnProperties.m_dbCircularCoverInternalRadius;
            m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = bridgeColumnProperties.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
            m_intCircularCoverNumOfSubdivisionsInRadialDirection = bridgeColumnProperties.m_intCircularCoverNumOfSubdivisionsInRadialDirection;

            m_intCircularNumOfReinforcingBars = bridgeColumnProperties.m_intCircularNumOfReinforcingBars;
            m_dbCircularReinforcingRadius = bridgeColumnProperties.m_dbCircularReinforcingRadius;

            m_dbCoreConcreteYoungsModulus = bridgeColumnProperties.m_dbCoreConcreteYoungsModulus;
            m_dbCoreConcreteCompressiveStrength = bridgeColumnProperties.m_dbCoreConcreteCompressiveStrength;
            m_dbCoreConcreteStrain = bridgeColumnProperties.m_dbCoreConcreteStrain;
            m_dbCoreConcreteCrushingStrength = bridgeColumnProperties.m_dbCoreConcreteCrushingStrength;

            m_dbCoverConcreteYoungsModulus = bridgeColumnProperties.m_dbCoverConcreteYoungsModulus;
            m_dbCoverConcreteCompressiveStrength = bridgeColumnProperties.m_dbCoverConcreteCompressiveStrength;
            m_dbCoverConcreteCrushingStrength = bridgeColumnProperties.m_dbCoverConcreteCrushingStrength;

            // Column diameter, bar counts, spacing and bar sizes are read only here. They are
            // never edited in this window, but RecalculateConcreteProperties depends on them.
            m_dbColumnDiameter = bridgeColumnProperties.m_dbColumnDiameter;
            m_intLongitudinalBarSizeNumber = bridgeColumnProperties.m_intLongitudinalBarSizeNumber;
            m_intTransverseBarSizeNumber = bridgeColumnProperties.m_intTransverseBarSizeNumber;

            m_blManuallyModifyConcreteProperties = bridgeColumnProperties.m_blManuallyModifyConcreteProperties;
            m_dbJacketSteelUnitWeight = bridgeColumnProperties.m_dbJacketSteelUnitWeight;
            m_dbJacketSteelYieldStrength = bridgeColumnProperties.m_dbJacketSteelYieldStrength;
            m_intJacketSteelMaterialType = bridgeColumnProperties.m_intJacketSteelMaterialType;
            m_dbJacketSteelYoungsModulus = bridgeColumnProperties.m_dbJacketSteelYoungsModulus;
            m_dbJacketSteelStrainHardeningRatio = bridgeColumnProperties.m_dbJacketSteelStrainHardeningRatio;
            m_dbJacketSteel02_R0 = bridgeColumnProperties.m_dbJacketSteel02_R0;
            m_dbJacketSteel02_cR1 = bridgeColumnProperties.m_dbJacketSteel02_cR1;
            m_dbJacketSteel02_cR2 = bridgeColumnProperties.m_dbJacketSteel02_cR2;
            m_dbJacketSteel02_a1 = bridgeColumnProperties.m_dbJacketSteel02_a1;
            m_dbJacketSteel02_a2 = bridgeColumnProperties.m_dbJacketSteel02_a2;
            m_dbJacketSteel02_a3 = bridgeColumnProperties.m_dbJacketSteel02_a3;
            m_dbJacketSteel02_a4 = bridgeColumnProperties.m_dbJacketSteel02_a4;
            m_dbJacketSteel02_sigInit = bridgeColumnProperties.m_dbJacketSteel02_sigInit;
            m_dbJacketSteelStrainLimit = bridgeColumnProperties.m_dbJacketSteelStrainLimit;
            m_dbJacketReinforcingSteelUltimateStress = bridgeColumnProperties.m_dbJacketReinforcingSteelUltimateStress;
            m_dbJacketReinforcingSteelYoungModulus = bridgeColumnProperties.m_dbJacketReinforcingSteelYoungModulus;
            m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = bridgeColumnProperties.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
            m_dbJacketReinforcingSteelStrainAtInitStrainHardening = bridgeColumnProperties.m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
            m_dbJacketReinforcingSteelStrainAtPeakStress = bridgeColumnProperties.m_dbJacketReinforcingSteelStrainAtPeakStress;
        }

        /// <summary>
        /// Stores the index immediately; it reaches bridgeColumnProperties only through UItoData on
        /// OK.
        /// </summary>
        private void cboSteelMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_intSteelMaterialType = cboSteelMaterial.SelectedIndex;
        }

        /// <summary>
        /// Opens the material editor for the column's longitudinal steel, after validating and
        /// refreshing the fields. Material code 0 tells the sub-dialog it is editing the main steel
        /// rather than the jacket.
        /// </summary>
        private void btnSteelMaterialProperties_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            if (m_intSteelMaterialType <= 2)
            {
                SteelProperties tempDlg = new SteelProperties();
                tempDlg.msbDoc = this.msbDoc;
                tempDlg.columnFiberSection = this;
                tempDlg.m_intMaterialType = 0;
                tempDlg.Owner = this;

                tempDlg.ShowDialog();
            }
            else if (m_intSteelMaterialType == 3)
            {
                ReinforcingSteelProperties tempDlg = new ReinforcingSteelProperties();
                tempDlg.msbDoc = this.msbDoc;
                tempDlg.columnFiberSection = this;
                tempDlg.m_intMaterialType = 0;
                tempDlg.Owner = this;

                tempDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Shows the stress-strain curve of the selected steel model, using the freshly
        /// recalculated fields.
        /// </summary>
        private void btnViewSteelStressStrainCurve_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            StressStrainCurve tempDlg = new StressStrainCurve();
            tempDlg.msbDoc = this.msbDoc;
            // Passes the combo box's selected value as text, so the curve dialog gets the model
            // name rather than the index.
            tempDlg.m_strUniaxialMaterial = cboSteelMaterial.SelectedValue.ToString();
            // Curve material codes used in this window: 0 column steel, 1 core concrete, 2 cover
            // concrete, 3 jacket steel.
            tempDlg.m_intMaterialType = 0;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }

        private void cboCoreConcreteMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_intCoreMaterialType = cboCoreConcreteMaterial.SelectedIndex;
        }

        /// <summary>
        /// Opens the concrete editor for the core; code 0 here means core, while the cover button
        /// passes 1.
        /// </summary>
        private void btnCoreConcreteMaterialProperties_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            ConcreteProperties tempDlg = new ConcreteProperties();
            tempDlg.msbDoc = this.msbDoc;
            tempDlg.m_intMaterialType = 0;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }

        /// <summary>
        /// Plots the selected core concrete model with code 1 after the same validation and refresh
        /// as the other buttons.
        /// </summary>
        private void btnViewCoreConcreteStressStrainCurve_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            StressStrainCurve tempDlg = new StressStrainCurve();
            tempDlg.msbDoc = this.msbDoc;
            tempDlg.m_strUniaxialMaterial = cboCoreConcreteMaterial.SelectedValue.ToString();
            tempDlg.m_intMaterialType = 1;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }

        private void cboCoverConcreteMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_intCoverMaterialType = cboCoverConcreteMaterial.SelectedIndex;
        }

        private void btnCoverConcreteMaterialProperties_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            ConcreteProperties tempDlg = new ConcreteProperties();
            tempDlg.msbDoc = this.msbDoc;
            // Code 1 for the concrete editor means cover concrete, unlike the curve dialog, where
            // cover uses 2.
            tempDlg.m_intMaterialType = 1;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }

        /// <summary>
        /// Plots the cover concrete model; the curve dialog gets code 2 for cover.
        /// </summary>
        private void btnViewCoverConcreteStressStrainCurve_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            StressStrainCurve tempDlg = new StressStrainCurve();
            tempDlg.msbDoc = this.msbDoc;
            tempDlg.m_strUniaxialMaterial = cboCoverConcreteMaterial.SelectedValue.ToString();
            tempDlg.m_intMaterialType = 2;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }

        /// <summary>
        /// Runs the moment-curvature view on the current fields. It is the only place the analysis
        /// engine is passed on.
        /// </summary>
        private void ViewMomentCurvatureResponse_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            MomentCurvatureAnalysis tempDlg = new MomentCurvatureAnalysis();
            tempDlg.msbDoc = this.msbDoc;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.analysisEngine = analysisEngine;

            tempDlg.ShowDialog();
        }


        #region " Recalculations "

        /// <summary>
        /// Derives core and cover concrete properties and the circular fiber layout through
        /// msbDoc.ConcreteProperties. It reads column diameter, bar sizes, unconfined strength,
        /// unit weights, yield strength, bar count, spacing and cover strain from the fields. It
        /// then writes the results back into the fields.
        /// </summary>
        public void RecalculateConcreteProperties(bool ManuallyModifyConcreteProperties)
        {
            // Output buffer for msbDoc.ConcreteProperties: slots 0 to 7 hold core values, 8 to 13
            // cover values, and 14 to 17 the bar diameter, core diameter and two steel
            // percentages.
            double[] _params1 = new double[18];

            // m_dbCoverConcreteStrain is an input here, and the cover strain itself is not
            // overwritten from the array.
            msbDoc.ConcreteProperties(msbDoc.m_intUnit, m_dbColumnDiameter, m_intLongitudinalBarSizeNumber, m_intTransverseBarSizeNumber, m_dbConcreteUnconfinedStrength, m_dbConcreteUnitWeight, m_dbSteelYieldStrength, m_intNumLongitudinalBars, m_dbTransverseBarSpacing, m_dbCoverConcreteStrain, _params1);

            // With the manual flag set, slots 0 to 13 are ignored and the current concrete fields
            // stay as they are.
            if (!ManuallyModifyConcreteProperties)
            {
                m_dbCoreConcreteYoungsModulus = _params1[0];
                m_dbCoreConcreteCompressiveStrength = _params1[1];
                m_dbCoreConcreteStrain = _params1[2];
                m_dbCoreConcreteCrushingStrength = _params1[3];
                m_dbCoreConcreteCrushingStrain = _params1[4];
                m_dbCoreConcreteUnloadingRatio = _params1[5];
                m_dbCoreConcreteTensileStrength = _params1[6];
                m_dbCoreConcreteTensileSofteningStiffness = _params1[7];
                m_dbCoverConcreteYoungsModulus = _params1[8];
                m_dbCoverConcreteCompressiveStrength = _params1[9];
                m_dbCoverConcreteCrushingStrength = _params1[10];
                m_dbCoverConcreteUnloadingRatio = _params1[11];
                m_dbCoverConcreteTensileStrength = _params1[12];
                m_dbCoverConcreteTensileSofteningStiffness = _params1[13];
            }

            // Slot 14 is used as the longitudinal bar diameter (it feeds π·D²/4) and slot 15 as
            // the core diameter.
            double D = _params1[14];
            double Dc = _params1[15];
            // Applied whether or not the manual flag is set.
            m_dbLongitudinalSteelPercentage = _params1[16];
            m_dbTransverseSteelPercentage = _params1[17];

            #region " Calculation of # of Reinforcing Bars, core and cover "

            // Diameter of the concrete column
            double Db = m_dbColumnDiameter;

            // No. of reinforcing bars (same for longitudinal and circumferential)
            int N = m_intNumLongitudinalBars;

            // Cross sectional area of the longitudinal reinforcing bar
            double Abl = System.Math.PI * D * D / 4;

            // Core area
            m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = 20;
            // Example: column diameter 48, core diameter 44 and bar diameter 1.128 give a core
            // disc of radius 22, a cover ring from 22 to 24, bars on a radius of 22 − 0.564 =
            // 21.436, and a bar area of about 0.999.
            m_intCircularCoreNumOfSubdivisionsInRadialDirection = 5;
            m_dbCircularCoreInternalRadius = 0;
            m_dbCircularCoreExternalRadius = Dc / 2;

            // Cover area
            m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = 20;
            m_intCircularCoverNumOfSubdivisionsInRadialDirection = 1;
            m_dbCircularCoverInternalRadius = Dc / 2;
            m_dbCircularCoverExternalRadius = Db / 2;

            m_intCircularNumOfReinforcingBars = N;
            m_dbCircularAreaOfIndividualBar = Abl; // for longitudinal bars
            m_dbCircularReinforcingRadius = Dc / 2 - D / 2;

            #endregion
        }

        /// <summary>
        /// Computes confined-concrete properties directly in this class, from the unit system,
        /// column diameter, unconfined strength, unit weight, yield strength, bar count, spacing
        /// and cover strain. Results go into the same fields that RecalculateConcreteProperties
        /// fills, along with the same 20×5 core and 20×1 cover layout. Bar diameters come from
        /// msbDoc's bar size numbers, not from this window's fields.
        /// </summary>
        public void CalculateConcreteProperties()
        {
            double Pi = System.Math.PI;

            // Diameter of the concrete column
            double Db = m_dbColumnDiameter;
            // Gross area of the column
            double Ag = Pi * Db * Db / 4;

            double longitudinalBarDiameter = msbDoc.RebarDiameter(msbDoc.m_intLongitudinalBarSizeNumber);
            double transverseBarDiameter = msbDoc.RebarDiameter(msbDoc.m_intTransverseBarSizeNumber);

            double db;
            double Fc;
            double gamma_c;
            double Ec;
            double Fy;
            double dbl;
            double dbt;

            // Unit code 0 converts inputs to MPa, kg/m³ and metres so the SI modulus formula
            // applies; any other code stays in psi, pcf and inches.
            if (msbDoc.m_intUnit == 0) // SI units 
            {
                db = 0.0381; // concrete cover, m
                Fc = m_dbConcreteUnconfinedStrength / 1000; // Convert kPa to MPa
                gamma_c = m_dbConcreteUnitWeight / 9.81 * 1000; // convert kN/m3 to kg/m3 
                // Example: 23.6 kN/m³ gives γc = 23.6 / 9.81 × 1000 ≈ 2405.7 kg/m³, and Ec =
                // 0.043·γc^1.5·√Fc in MPa.
                Ec = 0.043 * System.Math.Sqrt(gamma_c * gamma_c * gamma_c) * System.Math.Sqrt(Fc); // Ec: MPa
                Fy = m_dbSteelYieldStrength / 1000; // convert kPa to MPa
                dbl = longitudinalBarDiameter * msbDoc.inTom; // Convert inches to m
                dbt = transverseBarDiameter * msbDoc.inTom;
            }
            else // Otherwise, English units
            {
                db = 1.5; // concrete cover, inches
                Fc = m_dbConcreteUnconfinedStrength; // psi 
                gamma_c = m_dbConcreteUnitWeight; // pcf
                // Example: γc = 145 pcf and Fc = 4000 psi give √145³ ≈ 1746.0 and √4000 ≈ 63.25,
                // so Ec ≈ 33 × 1746.0 × 63.25 ≈ 3,644,000 psi.
                Ec = 33 * System.Math.Sqrt(gamma_c * gamma_c * gamma_c) * System.Math.Sqrt(Fc); // Ec: psi
                Fy = m_dbSteelYieldStrength; // psi
                dbl = longitudinalBarDiameter; // Inches
                dbt = transverseBarDiameter;
            }

            // Core diameter to the center of the transverse bars
            double D = Db - (2 * db) - dbt;

            // Area of the core
            double Ac = Pi / 4 * D * D;
            // Area of the longitudinal steel reinforcing bar
            double Abl = Pi * dbl * dbl / 4;
            // D is the column diameter less two covers and one transverse bar diameter. Example in
            // inches: 48 − 3 − 0.5 = 44.5, so Ac = π/4 × 44.5² ≈ 1555.3.
            int N = m_intNumLongitudinalBars;

            // Longitudinal steel ratio
            double rho_l = N * Abl / Ag;
            // Example: N = 20 bars of diameter 1.128 give Abl ≈ 0.9993. With Ag ≈ 1809.6 for a
            // 48-inch column, ρl ≈ 0.011045; rounding to six places before ×100 leaves about
            // 1.1045 percent.
            m_dbLongitudinalSteelPercentage = System.Math.Round(rho_l, 6) * 100;

            // Space between transverse bars
            double Lo = m_dbTransverseBarSpacing;

            // Transverse steel ratio
            double ps = Pi * dbt * dbt / Lo / D;
            // Example: a 0.5-inch bar at spacing 4 on D = 44.5 gives ps = π × 0.25 / 4 / 44.5 ≈
            // 0.00441, stored as about 0.441 percent. A zero spacing makes this infinite.
            m_dbTransverseSteelPercentage = System.Math.Round(ps, 6) * 100;

            // Confined concrete compressive strength
            double rho_cc = rho_l * Pi / 4 * Db * Db / Ac;
            // ρcc equals N·Abl / Ac, the longitudinal steel measured against the core rather than
            // the gross area. The effectiveness factor falls as spacing grows relative to D.
            double kappa_a = (1 - Lo / 2 / D) * (1 - Lo / 2 / D) / (1 - rho_cc);
            // Lateral confining stress: half of effectiveness × transverse ratio × yield strength,
            // in the working units chosen above.
            double fl = 0.5 * kappa_a * ps * Fy;
            // With fl = 0 the bracket is −1.254 + 2.254 − 0 = 1, so FccU equals Fc; any
            // confinement raises it above Fc.
            double FccU = Fc * (-1.254 + 2.254 * System.Math.Sqrt(1 + 7.94 * fl / Fc) - 2 * fl / Fc);

            // Strains and crushing strength of the confined concrete
            double epsilonSU = 0.12;
            // This strain is also the divisor of the core tension-softening slope below.
            double epsilonCoreU = 2 * FccU / Ec;
            // When FccU equals Fc, the bracket is 1 and εcc equals 2Fc/Ec.
            double epsilonCC = epsilonCoreU * (1 + 5 * (FccU / Fc - 1));
            // When FccU equals Fc, FccU/εcc = Ec/2, so r = 2; stronger confinement lowers the
            // secant modulus and moves r toward 1.
            double r = Ec / (Ec - FccU / epsilonCC);
            // Uses a fixed strain of 0.12, not m_dbSteelStrainLimit. Example: Fy = 60000, Fc =
            // 4000 and ps = 0.0044 give εU ≈ 0.004 + 0.12 × 15 × 0.0044 ≈ 0.0119.
            double epsilonU = 0.004 + epsilonSU * Fy / Fc * ps;
            // Evaluates the same confined curve (shape set by r and εcc) at εU to get the stress
            // at the ultimate strain.
            double FcoreU = FccU * epsilonU / epsilonCC * (r / (r - 1 + System.Math.Pow(epsilonU / epsilonCC, r)));

            // Cover concrete inputs
            double RU = 0.1;
            // Cover tension strength is 14 percent of Fc, with a fixed unloading ratio of 0.1.
            double fltU = 0.14 * Fc;
            // The cover softening value is the tension strength over the cover strain, negated. A
            // zero cover strain makes it infinite or NaN.
            double epsilon_frac = -fltU / m_dbCoverConcreteStrain;

            // Core concrete inputs
            double coreUnloadingRatio = 0.1;
            // Core tension uses 14 percent of the confined strength and the same 0.1 unloading
            // ratio as the cover.
            double coreTensileStrength = 0.14 * FccU;
            double coreTensileSofteningStiffness = coreTensileStrength / epsilonCoreU; // slope for tension softening branch of concrete

            // SI units: results are in MPa but are needed in kPa
            double unit_correction = 1;
            // Stresses were computed in MPa for SI, so a factor of 1000 returns them to the kPa
            // used in the fields; strains and ratios are not scaled.
            if (msbDoc.m_intUnit == 0)
            {
                unit_correction = 1000;
            }
            // Compressive strengths and strains are stored as negative numbers and tension values
            // as positive, so downstream code reads compression from the sign.
            m_dbCoreConcreteCompressiveStrength = -FccU * unit_correction;
            m_dbCoreConcreteStrain = -epsilonCoreU;
            m_dbCoreConcreteCrushingStrength = -FcoreU * unit_correction;
            m_dbCoreConcreteCrushingStrain = -epsilonU;
            m_dbCoreConcreteYoungsModulus = Ec * unit_correction;
            // The cover uses the same modulus as the core.
            m_dbCoverConcreteYoungsModulus = Ec * unit_correction;
            m_dbCoreConcreteUnloadingRatio = coreUnloadingRatio;
            m_dbCoreConcreteTensileStrength = coreTensileStrength * unit_correction;
            m_dbCoreConcreteTensileSofteningStiffness = coreTensileSofteningStiffness * unit_correction;

            // Stresses and moduli are rounded to three decimals and strains to seven. The cover
            // tension values set below are not rounded.
            m_dbCoreConcreteYoungsModulus = System.Math.Round(m_dbCoreConcreteYoungsModulus * 1000) / 1000;
            m_dbCoverConcreteYoungsModulus = System.Math.Round(m_dbCoverConcreteYoungsModulus * 1000) / 1000;
            m_dbCoreConcreteCompressiveStrength = System.Math.Round(m_dbCoreConcreteCompressiveStrength * 1000) / 1000;
            m_dbCoreConcreteCrushingStrength = System.Math.Round(m_dbCoreConcreteCrushingStrength * 1000) / 1000;
            m_dbCoreConcreteStrain = System.Math.Round(m_dbCoreConcreteStrain * 10000000) / 10000000;
            m_dbCoreConcreteCrushingStrain = System.Math.Round(m_dbCoreConcreteCrushingStrain * 10000000) / 10000000;
            m_dbCoreConcreteTensileStrength = System.Math.Round(m_dbCoreConcreteTensileStrength * 1000) / 1000;
            m_dbCoreConcreteTensileSofteningStiffness = System.Math.Round(m_dbCoreConcreteTensileSofteningStiffness * 1000) / 1000;

            m_dbCoverConcreteUnloadingRatio = RU;
            m_dbCoverConcreteTensileStrength = fltU * unit_correction;
            m_dbCoverConcreteTensileSofteningStiffness = epsilon_frac * unit_correction;

            #region " Calculations for subdivisions "

            // Core area
            m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = 20;
            // Same layout as in RecalculateConcreteProperties, but here the core diameter is the
            // locally computed D.
            m_intCircularCoreNumOfSubdivisionsInRadialDirection = 5;
            m_dbCircularCoreInternalRadius = 0;
            m_dbCircularCoreExternalRadius = D / 2;

            // Cover area
            m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = 20;
            m_intCircularCoverNumOfSubdivisionsInRadialDirection = 1;
            m_dbCircularCoverInternalRadius = D / 2;
            m_dbCircularCoverExternalRadius = Db / 2;

            m_intCircularNumOfReinforcingBars = N;
            m_dbCircularAreaOfIndividualBar = Abl; // for longitudinal bars
            // Bars sit half a bar diameter inside the core edge. Example: D = 44.5 and dbl = 1.128
            // give a radius of about 21.686.
            m_dbCircularReinforcingRadius = D / 2 - dbl / 2;

            #endregion

            #region " Calculations for cover strength "

            // The cover takes the unconfined strength as given, negated, without the SI factor,
            // since the field is already in kPa or psi; its crushing strength is set to 0.
            m_dbCoverConcreteCompressiveStrength = -m_dbConcreteUnconfinedStrength;
            m_dbCoverConcreteCrushingStrength = 0;

            #endregion
        }

        #endregion

        #endregion

        /// <summary>
        /// Stores the jacket steel index right away; it reaches bridgeColumnProperties only through
        /// UItoData.
        /// </summary>
        private void cboJacketSteelMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_intJacketSteelMaterialType = cboJacketSteelMaterial.SelectedIndex;
        }

        /// <summary>
        /// Same branching as the column steel button, but with material code 1 so the editors work
        /// on the jacket fields.
        /// </summary>
        private void btnJacketSteelMaterialProperties_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            if (m_intJacketSteelMaterialType <= 2)
            {
                SteelProperties tempDlg = new SteelProperties();
                tempDlg.msbDoc = this.msbDoc;
                tempDlg.columnFiberSection = this;
                tempDlg.m_intMaterialType = 1;
                tempDlg.Owner = this;

                tempDlg.ShowDialog();
            }
            else if (m_intJacketSteelMaterialType == 3)
            {
                ReinforcingSteelProperties tempDlg = new ReinforcingSteelProperties();
                tempDlg.msbDoc = this.msbDoc;
                tempDlg.columnFiberSection = this;
                tempDlg.m_intMaterialType = 1;
                tempDlg.Owner = this;

                tempDlg.ShowDialog();
            }
        }

        /// <summary>
        /// Plots the jacket steel model with curve code 3 after validating and refreshing the
        /// fields.
        /// </summary>
        private void btnViewJacketSteelStressStrainCurve_Click(object sender, RoutedEventArgs e)
        {
            if (columnFiberSectionData.Valid == false || CheckValid() == false)
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            FiberSectionUItoData();

            StressStrainCurve tempDlg = new StressStrainCurve();
            tempDlg.msbDoc = this.msbDoc;
            tempDlg.m_strUniaxialMaterial = cboJacketSteelMaterial.SelectedValue.ToString();
            tempDlg.m_intMaterialType = 3;
            tempDlg.columnFiberSection = this;
            tempDlg.Owner = this;

            tempDlg.ShowDialog();
        }
    }

    /// <summary>
    /// Holds the ten edited values as strings, so the text boxes can show any text; each setter
    /// raises PropertyChanged so bound controls update when initVariables rewrites them.
    /// </summary>
    public class ColumnFiberSectionData : System.ComponentModel.INotifyPropertyChanged
    {
        private string m_strLongitudinalSteelPercentage;
        private string m_strTransverseSteelPercentage;
        private string m_strSteelUnitWeight;
        private string m_strSteelYieldStrength;
        private string m_strSteelStrainLimit;
        private string m_strConcreteUnitWeight;
        private string m_strConcreteUnconfinedStrength;
        private string m_strJacketSteelUnitWeight;
        private string m_strJacketSteelYieldStrength;
        private string m_strJacketSteelStrainLimit;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string LongitudinalSteelPercentage
        {
            get { return m_strLongitudinalSteelPercentage; }
            set { m_strLongitudinalSteelPercentage = value; OnPropertyChanged("LongitudinalSteelPercentage"); }
        }

        public string TransverseSteelPercentage
        {
            get { return m_strTransverseSteelPercentage; }
            set { m_strTransverseSteelPercentage = value; OnPropertyChanged("TransverseSteelPercentage"); }
        }

        public string SteelUnitWeight
        {
            get { return m_strSteelUnitWeight; }
            set { m_strSteelUnitWeight = value; OnPropertyChanged("SteelUnitWeight"); }
        }

        public string SteelYieldStrength
        {
            get { return m_strSteelYieldStrength; }
            set { m_strSteelYieldStrength = value; OnPropertyChanged("SteelYieldStrength"); }
        }

        public string SteelStrainLimit
        {
            get { return m_strSteelStrainLimit; }
            set { m_strSteelStrainLimit = value; OnPropertyChanged("SteelStrainLimit"); }
        }

        public string ConcreteUnitWeight
        {
            get { return m_strConcreteUnitWeight; }
            set { m_strConcreteUnitWeight = value; OnPropertyChanged("ConcreteUnitWeight"); }
        }

        public string ConcreteUnconfinedStrength
        {
            get { return m_strConcreteUnconfinedStrength; }
            set { m_strConcreteUnconfinedStrength = value; OnPropertyChanged("ConcreteUnconfinedStrength"); }
        }

        public string JacketSteelUnitWeight
        {
            get { return m_strJacketSteelUnitWeight; }
            set { m_strJacketSteelUnitWeight = value; OnPropertyChanged("JacketSteelUnitWeight"); }
        }

        public string JacketSteelYieldStrength
        {
            get { return m_strJacketSteelYieldStrength; }
            set { m_strJacketSteelYieldStrength = value; OnPropertyChanged("JacketSteelYieldStrength"); }
        }

        public string JacketSteelStrainLimit
        {
            get { return m_strJacketSteelStrainLimit; }
            set { m_strJacketSteelStrainLimit = value; OnPropertyChanged("JacketSteelStrainLimit"); }
        }

        /// <summary>
        /// True only when all ten strings are non-null. An empty or non-numeric string still
        /// passes, which is why callers also run CheckValid.
        /// </summary>
        public bool Valid
        {
            get
            {
                return (m_strLongitudinalSteelPercentage != null)
                    && (m_strTransverseSteelPercentage != null)
                    && (m_strSteelUnitWeight != null)
                    && (m_strSteelYieldStrength != null)
                    && (m_strSteelStrainLimit != null)
                    && (m_strConcreteUnitWeight != null)
                    && (m_strConcreteUnconfinedStrength != null)
                    && (m_strJacketSteelUnitWeight != null)
                    && (m_strJacketSteelYieldStrength != null)
                    && (m_strJacketSteelStrainLimit != null);
            }
        }

        /// <summary>
        /// Raises PropertyChanged with the given property name; without subscribers it does
        /// nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null dereference.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
