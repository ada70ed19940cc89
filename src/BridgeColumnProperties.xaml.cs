using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for BridgeColumnProperties.xaml: the named column cross sections (msbDoc.m_lstSections), as BridgeDeck does for deck sections.
    /// The sub-dialogs (ColumnFiberSection, ColumnElasticProperties, ColumnSectionProperties, UserDefinedMomentCurvature)
    /// read and write the selected section's values as the fields below, named as the SECTION members.
    /// </summary>
    public partial class BridgeColumnProperties : Window
    {
        /// <summary>
        /// Must be set by the caller before the window is shown, since Window_Loaded reads the
        /// model lock, the units and the section list from it.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Passed on only to ColumnFiberSection.
        /// </summary>
        public AnalysisEngine analysisEngine;

        /// <summary>
        /// The dialog's working list. All edits land here, and msbDoc.m_lstSections is replaced by
        /// it only in StoreSections, on OK.
        /// </summary>
        public List<SECTION> m_lstSections;
        /// <summary>
        /// Kept index-aligned with m_lstSections, so entry i is always the name of section i. Every
        /// insert, remove and rename below must touch both lists.
        /// </summary>
        public ObservableCollection<string> sectionNames;
        /// <summary>
        /// The section whose values are now in the mirror fields and text boxes. A selection change
        /// stores into this index before loading the new one.
        /// </summary>
        public int m_intPreviousSectionIndex;
        /// <summary>
        /// Log of renames in the order made, handed to msbDoc.UpdateColumnSectionNames on OK. A
        /// chain such as A to B, then B to C, leaves two entries.
        /// </summary>
        private List<NAME> lstNames;
        /// <summary>
        /// While false, lbxSectionNames_SelectionChanged ignores the event, so selection changes
        /// made by code neither store nor load values.
        /// </summary>
        private bool m_blLoaded;

        /// <summary>
        /// Mirror of the selected section's members. Sub-dialogs read and write these, and they
        /// reach the section only when DataToList runs for it, so a sub-dialog's changes are lost
        /// if the section is removed first.
        /// </summary>
        public double m_dbColumnE, m_dbColumnG, m_dbColumnRou, m_dbColumnA, m_dbColumnIy, m_dbColumnIz, m_dbColumnJx, m_dbColumnCrackedAFactor;
        public double m_dbColumnCrackedIyFactor, m_dbColumnCrackedIzFactor, m_dbColumnCrackedJxFactor, m_dbColumnDiameter, m_dbTransverseBarSpacing;
        public double m_dbUserDefinedShearRigidityAboutLong, m_dbUserDefinedShearRigidityAboutTrans, m_dbUserDefinedTorsionalRigidity;
        public double m_dbUserDefinedAxialRigidity, m_dbLongitudinalSteelPercentage, m_dbTransverseSteelPercentage, m_dbSteelUnitWeight;
        public double m_dbSteelYieldStrength, m_dbSteelStrainLimit, m_dbConcreteUnitWeight, m_dbConcreteUnconfinedStrength, m_dbSteelYoungsModulus;
        public double m_dbSteelStrainHardeningRatio, m_dbSteel02_R0, m_dbSteel02_cR1, m_dbSteel02_cR2, m_dbSteel02_a1, m_dbSteel02_a2;
        public double m_dbSteel02_a3, m_dbSteel02_a4, m_dbSteel02_sigInit, m_dbReinforcingSteelUltimateStress, m_dbReinforcingSteelYoungModulus;
        public double m_dbReinforcingSteelYoungModulusAtInitStrainHardening, m_dbReinforcingSteelStrainAtInitStrainHardening, m_dbReinforcingSteelStrainAtPeakStress;
        public double m_dbCoreConcreteCrushingStrain, m_dbCoreConcreteUnloadingRatio, m_dbCoreConcreteTensileStrength, m_dbCoreConcreteTensileSofteningStiffness;
        public double m_dbCoverConcreteStrain, m_dbCoverConcreteCrushingStrain, m_dbCoverConcreteUnloadingRatio, m_dbCoverConcreteTensileStrength;
        public double m_dbCoverConcreteTensileSofteningStiffness, m_dbCircularAreaOfIndividualBar, m_dbCircularCoreExternalRadius, m_dbCircularCoreInternalRadius;
        public double m_dbCircularCoverExternalRadius, m_dbCircularCoverInternalRadius, m_dbCircularReinforcingRadius, m_dbCoreConcreteYoungsModulus;
        public double m_dbCoreConcreteCompressiveStrength, m_dbCoreConcreteStrain, m_dbCoreConcreteCrushingStrength, m_dbCoverConcreteYoungsModulus;
        public double m_dbCoverConcreteCompressiveStrength, m_dbCoverConcreteCrushingStrength, m_dbJacketSteelUnitWeight, m_dbJacketSteelYieldStrength;
        public double m_dbJacketSteelYoungsModulus, m_dbJacketSteelStrainHardeningRatio, m_dbJacketSteel02_R0, m_dbJacketSteel02_cR1, m_dbJacketSteel02_cR2;
        public double m_dbJacketSteel02_a1, m_dbJacketSteel02_a2, m_dbJacketSteel02_a3, m_dbJacketSteel02_a4, m_dbJacketSteel02_sigInit;
        public double m_dbJacketSteelStrainLimit, m_dbJacketReinforcingSteelUltimateStress, m_dbJacketReinforcingSteelYoungModulus, m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
        public double m_dbJacketReinforcingSteelStrainAtInitStrainHardening, m_dbJacketReinforcingSteelStrainAtPeakStress;
        /// <summary>
        /// The first four here, like m_dbColumnDiameter, m_dbTransverseBarSpacing and
        /// m_intColumnCrossSectionType, are parsed from the controls in DataToList. A value a
        /// sub-dialog writes into them is replaced by what the control shows.
        /// </summary>
        public int m_intLongitudinalBarSizeNumber, m_intNumLongitudinalBars, m_intTransverseBarSizeNumber, m_intSteelMaterialType, m_intCoverMaterialType;
        public int m_intCoreMaterialType, m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection, m_intCircularCoreNumOfSubdivisionsInRadialDirection;
        public int m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection, m_intCircularCoverNumOfSubdivisionsInRadialDirection;
        public int m_intCircularNumOfReinforcingBars, m_intJacketSteelMaterialType, m_intColumnCrossSectionType;
        public bool m_blDiffUserDefinedMomentCurvatureAboutTrans, m_blManuallyModifyConcreteProperties;
        public string m_strUserDefinedMomentCurvatureAboutLong, m_strUserDefinedMomentCurvatureAboutTrans;

        public BridgeColumnProperties()
        {
            InitializeComponent();

            m_lstSections = new List<SECTION>();
            sectionNames = new ObservableCollection<string>();
            lbxSectionNames.ItemsSource = sectionNames;
            lstNames = new List<NAME>();
            m_blLoaded = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // A locked model can still be browsed and edited here, but OK stays disabled, so
            // nothing reaches msbDoc.
            btnOK.IsEnabled = !msbDoc.m_blModelLocked;
            // An m_intUnit of 0 shows "[m]" and any other value "[in]". Every length label on the
            // next line copies this one.
            lblColumnDiameterUnit.Content = lblTransverseBarSpacingUnit.Content = (msbDoc.m_intUnit == 0) ? "[m]" : "[in]";
            lblRecColumnLongitudinalWidthUnit.Content = lblRecColumnTransverseWidthUnit.Content = lblRecColumnTransverseReinforcementSpacingUnit.Content = lblOblongColumnLongitudinalWidthUnit.Content = lblOblongColumnTransverseWidthUnit.Content = lblOblongColumnTransverseReinforcementSpacingUnit.Content = lblColumnDiameterUnit.Content;

            // copy from msbDoc
            m_lstSections.Clear();
            // Each section goes through Copy(), and its name goes into sectionNames at the same
            // index, which keeps the two lists aligned.
            for (int i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                m_lstSections.Add(msbDoc.m_lstSections[i].Copy());
                sectionNames.Add(m_lstSections[i].m_strName);
            }

            // SelectedIndex is set while m_blLoaded is still false, so the handler does not store
            // the controls' initial contents into section 0. ListToData fills them instead. With
            // no sections, ListToData returns and the fields keep their defaults.
            m_intPreviousSectionIndex = 0;
            lbxSectionNames.SelectedIndex = 0;
            ListToData(0);

            // From here on, user selection changes store and load sections.
            m_blLoaded = true;
        }

        /// <summary>
        /// Loads section i into the mirror fields and the controls. An index out of range leaves
        /// both untouched.
        /// </summary>
        private void ListToData(int i)
        {
            if (i < 0 || i >= m_lstSections.Count)
                return;

            m_dbColumnE = m_lstSections[i].m_dbColumnE;
            m_dbColumnG = m_lstSections[i].m_dbColumnG;
            m_dbColumnRou = m_lstSections[i].m_dbColumnRou;
            m_dbColumnA = m_lstSections[i].m_dbColumnA;
            m_dbColumnIy = m_lstSections[i].m_dbColumnIy;
            m_dbColumnIz = m_lstSections[i].m_dbColumnIz;
            m_dbColumnJx = m_lstSections[i].m_dbColumnJx;
            m_dbColumnCrackedAFactor = m_lstSections[i].m_dbColumnCrackedAFactor;
            m_dbColumnCrackedIyFactor = m_lstSections[i].m_dbColumnCrackedIyFactor;
            m_dbColumnCrackedIzFactor = m_lstSections[i].m_dbColumnCrackedIzFactor;
            m_dbColumnCrackedJxFactor = m_lstSections[i].m_dbColumnCrackedJxFactor;
            m_dbColumnDiameter = m_lstSections[i].m_dbColumnDiameter;
            m_dbTransverseBarSpacing = m_lstSections[i].m_dbTransverseBarSpacing;
            m_dbUserDefinedShearRigidityAboutLong = m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong;
            m_dbUserDefinedShearRigidityAboutTrans = m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans;
            m_dbUserDefinedTorsionalRigidity = m_lstSections[i].m_dbUserDefinedTorsionalRigidity;
            m_dbUserDefinedAxialRigidity = m_lstSections[i].m_dbUserDefinedAxialRigidity;
            m_dbLongitudinalSteelPercentage = m_lstSections[i].m_dbLongitudinalSteelPercentage;
            m_dbTransverseSteelPercentage = m_lstSections[i].m_dbTransverseSteelPercentage;
            m_dbSteelUnitWeight = m_lstSections[i].m_dbSteelUnitWeight;
            m_dbSteelYieldStrength = m_lstSections[i].m_dbSteelYieldStrength;
            m_dbSteelStrainLimit = m_lstSections[i].m_dbSteelStrainLimit;
            m_dbConcreteUnitWeight = m_lstSections[i].m_dbConcreteUnitWeight;
            m_dbConcreteUnconfinedStrength = m_lstSections[i].m_dbConcreteUnconfinedStrength;
            m_dbSteelYoungsModulus = m_lstSections[i].m_dbSteelYoungsModulus;
            m_dbSteelStrainHardeningRatio = m_lstSections[i].m_dbSteelStrainHardeningRatio;
            m_dbSteel02_R0 = m_lstSections[i].m_dbSteel02_R0;
            m_dbSteel02_cR1 = m_lstSections[i].m_dbSteel02_cR1;
            m_dbSteel02_cR2 = m_lstSections[i].m_dbSteel02_cR2;
            m_dbSteel02_a1 = m_lstSections[i].m_dbSteel02_a1;
            m_dbSteel02_a2 = m_lstSections[i].m_dbSteel02_a2;
            m_dbSteel02_a3 = m_lstSections[i].m_dbSteel02_a3;
            m_dbSteel02_a4 = m_lstSections[i].m_dbSteel02_a4;
            m_dbSteel02_sigInit = m_lstSections[i].m_dbSteel02_sigInit;
            m_dbReinforcingSteelUltimateStress = m_lstSections[i].m_dbReinforcingSteelUltimateStress;
            m_dbReinforcingSteelYoungModulus = m_lstSections[i].m_dbReinforcingSteelYoungModulus;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
            m_dbReinforcingSteelStrainAtInitStrainHardening = m_lstSections[i].m_dbReinforcingSteelStrainAtInitStrainHardening;
            m_dbReinforcingSteelStrainAtPeakStress = m_lstSections[i].m_dbReinforcingSteelStrainAtPeakStress;
            m_dbCoreConcreteCrushingStrain = m_lstSections[i].m_dbCoreConcreteCrushingStrain;
            m_dbCoreConcreteUnloadingRatio = m_lstSections[i].m_dbCoreConcreteUnloadingRatio;
            m_dbCoreConcreteTensileStrength = m_lstSections[i].m_dbCoreConcreteTensileStrength;
            m_dbCoreConcreteTensileSofteningStiffness = m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness;
            m_dbCoverConcreteStrain = m_lstSections[i].m_dbCoverConcreteStrain;
            m_dbCoverConcreteCrushingStrain = m_lstSections[i].m_dbCoverConcreteCrushingStrain;
            m_dbCoverConcreteUnloadingRatio = m_lstSections[i].m_dbCoverConcreteUnloadingRatio;
            m_dbCoverConcreteTensileStrength = m_lstSections[i].m_dbCoverConcreteTensileStrength;
            m_dbCoverConcreteTensileSofteningStiffness = m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness;
            m_dbCircularAreaOfIndividualBar = m_lstSections[i].m_dbCircularAreaOfIndividualBar;
            m_dbCircularCoreExternalRadius = m_lstSections[i].m_dbCircularCoreExternalRadius;
            m_dbCircularCoreInternalRadius = m_lstSections[i].m_dbCircularCoreInternalRadius;
            m_dbCircularCoverExternalRadius = m_lstSections[i].m_dbCircularCoverExternalRadius;
            m_dbCircularCoverInternalRadius = m_lstSections[i].m_dbCircularCoverInternalRadius;
            m_dbCircularReinforcingRadius = m_lstSections[i].m_dbCircularReinforcingRadius;
            m_dbCoreConcreteYoungsModulus = m_lstSections[i].m_dbCoreConcreteYoungsModulus;
            m_dbCoreConcreteCompressiveStrength = m_lstSections[i].m_dbCoreConcreteCompressiveStrength;
            m_dbCoreConcreteStrain = m_lstSections[i].m_dbCoreConcreteStrain;
            m_dbCoreConcreteCrushingStrength = m_lstSections[i].m_dbCoreConcreteCrushingStrength;
            m_dbCoverConcreteYoungsModulus = m_lstSections[i].m_dbCoverConcreteYoungsModulus;
            m_dbCoverConcreteCompressiveStrength = m_lstSections[i].m_dbCoverConcreteCompressiveStrength;
            m_dbCoverConcreteCrushingStrength = m_lstSections[i].m_dbCoverConcreteCrushingStrength;
            m_dbJacketSteelUnitWeight = m_lstSections[i].m_dbJacketSteelUnitWeight;
            m_dbJacketSteelYieldStrength = m_lstSections[i].m_dbJacketSteelYieldStrength;
            m_dbJacketSteelYoungsModulus = m_lstSections[i].m_dbJacketSteelYoungsModulus;
            m_dbJacketSteelStrainHardeningRatio = m_lstSections[i].m_dbJacketSteelStrainHardeningRatio;
            m_dbJacketSteel02_R0 = m_lstSections[i].m_dbJacketSteel02_R0;
            m_dbJacketSteel02_cR1 = m_lstSections[i].m_dbJacketSteel02_cR1;
            m_dbJacketSteel02_cR2 = m_lstSections[i].m_dbJacketSteel02_cR2;
            m_dbJacketSteel02_a1 = m_lstSections[i].m_dbJacketSteel02_a1;
            m_dbJacketSteel02_a2 = m_lstSections[i].m_dbJacketSteel02_a2;
            m_dbJacketSteel02_a3 = m_lstSections[i].m_dbJacketSteel02_a3;
            m_dbJacketSteel02_a4 = m_lstSections[i].m_dbJacketSteel02_a4;
            m_dbJacketSteel02_sigInit = m_lstSections[i].m_dbJacketSteel02_sigInit;
            m_dbJacketSteelStrainLimit = m_lstSections[i].m_dbJacketSteelStrainLimit;
            m_dbJacketReinforcingSteelUltimateStress = m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress;
            m_dbJacketReinforcingSteelYoungModulus = m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus;
            m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
            m_dbJacketReinforcingSteelStrainAtInitStrainHardening = m_lstSections[i].m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
            m_dbJacketReinforcingSteelStrainAtPeakStress = m_lstSections[i].m_dbJacketReinforcingSteelStrainAtPeakStress;
            m_intLongitudinalBarSizeNumber = m_lstSections[i].m_intLongitudinalBarSizeNumber;
            m_intNumLongitudinalBars = m_lstSections[i].m_intNumLongitudinalBars;
            m_intTransverseBarSizeNumber = m_lstSections[i].m_intTransverseBarSizeNumber;
            m_intSteelMaterialType = m_lstSections[i].m_intSteelMaterialType;
            m_intCoverMaterialType = m_lstSections[i].m_intCoverMaterialType;
            m_intCoreMaterialType = m_lstSections[i].m_intCoreMaterialType;
            m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
            m_intCircularCoreNumOfSubdivisionsInRadialDirection = m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInRadialDirection;
            m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
            m_intCircularCoverNumOfSubdivisionsInRadialDirection = m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInRadialDirection;
            m_intCircularNumOfReinforcingBars = m_lstSections[i].m_intCircularNumOfReinforcingBars;
            m_intJacketSteelMaterialType = m_lstSections[i].m_intJacketSteelMaterialType;
            m_blDiffUserDefinedMomentCurvatureAboutTrans = m_lstSections[i].m_blDiffUserDefinedMomentCurvatureAboutTrans;
            m_blManuallyModifyConcreteProperties = m_lstSections[i].m_blManuallyModifyConcreteProperties;
            m_strUserDefinedMomentCurvatureAboutLong = m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong;
            m_strUserDefinedMomentCurvatureAboutTrans = m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans;
            m_intColumnCrossSectionType = m_lstSections[i].m_intColumnCrossSectionType;

            // Rectangular and oblong values have no mirror field. They go straight from the
            // section to the text boxes, and DataToList reads them back the same way.
            cboColumnCrossSectionType.SelectedIndex = m_intColumnCrossSectionType;
            txtColumnDiameter.Text = m_dbColumnDiameter.ToString();
            txtLongitudinalBarSizeNumber.Text = m_intLongitudinalBarSizeNumber.ToString();
            txtNumLongitudinalBars.Text = m_intNumLongitudinalBars.ToString();
            txtTransverseBarSizeNumber.Text = m_intTransverseBarSizeNumber.ToString();
            txtTransverseBarSpacing.Text = m_dbTransverseBarSpacing.ToString();
            txtRecColumnLongitudinalWidth.Text = m_lstSections[i].m_dbRecColumnLongitudinalWidth.ToString();
            txtRecColumnTransverseWidth.Text = m_lstSections[i].m_dbRecColumnTransverseWidth.ToString();
            txtRecColumnLongitudinalBarNumber.Text = m_lstSections[i].m_intRecColumnLongitudinalBarNumber.ToString();
            txtRecColumnNumberOfBars.Text = m_lstSections[i].m_intRecColumnNumberOfBars.ToString();
            txtRecColumnTransverseBarNumber.Text = m_lstSections[i].m_intRecColumnTransverseBarNumber.ToString();
            txtRecColumnTransverseReinforcementSpacing.Text = m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing.ToString();
            txtOblongColumnLongitudinalWidth.Text = m_lstSections[i].m_dbOblongColumnLongitudinalWidth.ToString();
            txtOblongColumnTransverseWidth.Text = m_lstSections[i].m_dbOblongColumnTransverseWidth.ToString();
            txtOblongOuterZoneColumnLongitudinalBarNumber.Text = m_lstSections[i].m_intOblongOuterZoneColumnLongitudinalBarNumber.ToString();
            txtOblongOuterZoneColumnNumberOfBars.Text = m_lstSections[i].m_intOblongOuterZoneColumnNumberOfBars.ToString();
            txtOblongInnerZoneColumnLongitudinalBarNumber.Text = m_lstSections[i].m_intOblongInnerZoneColumnLongitudinalBarNumber.ToString();
            txtOblongInnerZoneColumnNumberOfBars.Text = m_lstSections[i].m_intOblongInnerZoneColumnNumberOfBars.ToString();
            txtOblongColumnTransverseBarNumber.Text = m_lstSections[i].m_intOblongColumnTransverseBarNumber.ToString();
            txtOblongColumnTransverseReinforcementSpacing.Text = m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing.ToString();

            grpSectionProp.Header = "Section Properties for: " + m_lstSections[i].m_strName;
            // Linear wins over user-defined: a section with both flags set shows as linear. Fiber
            // is shown only when both flags are false.
            rbtLinear.IsChecked = m_lstSections[i].m_blLinearColumn;
            rbtUserDefined.IsChecked = !m_lstSections[i].m_blLinearColumn && m_lstSections[i].m_blUserDefinedMomentCurvature;
            rbtFiber.IsChecked = !m_lstSections[i].m_blLinearColumn && !m_lstSections[i].m_blUserDefinedMomentCurvature;
            chkSteelJacket.IsChecked = m_lstSections[i].m_blActivateSteelJacket;
            // Setting IsChecked from code does not raise Click, so rbtColumnType_Click will not
            // run. The button states are refreshed here instead.
            ShowControls();
        }

        /// <summary>
        /// Stores the controls and mirror fields into section i. Convert throws FormatException on
        /// text that does not parse, so callers must pass CheckValid first. An index out of range
        /// stores nothing.
        /// </summary>
        private void DataToList(int i)
        {
            if (i < 0 || i >= m_lstSections.Count)
                return;

            // The controls are parsed into the mirror fields before those are copied below, so for
            // these six values the controls win over anything a sub-dialog wrote.
            m_intColumnCrossSectionType = cboColumnCrossSectionType.SelectedIndex;
            m_dbColumnDiameter = Convert.ToDouble(txtColumnDiameter.Text);
            m_intLongitudinalBarSizeNumber = Convert.ToInt32(txtLongitudinalBarSizeNumber.Text);
            m_intNumLongitudinalBars = Convert.ToInt32(txtNumLongitudinalBars.Text);
            m_intTransverseBarSizeNumber = Convert.ToInt32(txtTransverseBarSizeNumber.Text);
            m_dbTransverseBarSpacing = Convert.ToDouble(txtTransverseBarSpacing.Text);
            m_lstSections[i].m_dbRecColumnLongitudinalWidth = Convert.ToDouble(txtRecColumnLongitudinalWidth.Text);
            m_lstSections[i].m_dbRecColumnTransverseWidth = Convert.ToDouble(txtRecColumnTransverseWidth.Text);
            m_lstSections[i].m_intRecColumnLongitudinalBarNumber = Convert.ToInt32(txtRecColumnLongitudinalBarNumber.Text);
            m_lstSections[i].m_intRecColumnNumberOfBars = Convert.ToInt32(txtRecColumnNumberOfBars.Text);
            m_lstSections[i].m_intRecColumnTransverseBarNumber = Convert.ToInt32(txtRecColumnTransverseBarNumber.Text);
            m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing = Convert.ToDouble(txtRecColumnTransverseReinforcementSpacing.Text);
            m_lstSections[i].m_dbOblongColumnLongitudinalWidth = Convert.ToDouble(txtOblongColumnLongitudinalWidth.Text);
            m_lstSections[i].m_dbOblongColumnTransverseWidth = Convert.ToDouble(txtOblongColumnTransverseWidth.Text);
            m_lstSections[i].m_intOblongOuterZoneColumnLongitudinalBarNumber = Convert.ToInt32(txtOblongOuterZoneColumnLongitudinalBarNumber.Text);
            m_lstSections[i].m_intOblongOuterZoneColumnNumberOfBars = Convert.ToInt32(txtOblongOuterZoneColumnNumberOfBars.Text);
            m_lstSections[i].m_intOblongInnerZoneColumnLongitudinalBarNumber = Convert.ToInt32(txtOblongInnerZoneColumnLongitudinalBarNumber.Text);
            m_lstSections[i].m_intOblongInnerZoneColumnNumberOfBars = Convert.ToInt32(txtOblongInnerZoneColumnNumberOfBars.Text);
            m_lstSections[i].m_intOblongColumnTransverseBarNumber = Convert.ToInt32(txtOblongColumnTransverseBarNumber.Text);
            m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing = Convert.ToDouble(txtOblongColumnTransverseReinforcementSpacing.Text);

            m_lstSections[i].m_dbColumnE = m_dbColumnE;
            m_lstSections[i].m_dbColumnG = m_dbColumnG;
            m_lstSections[i].m_dbColumnRou = m_dbColumnRou;
            m_lstSections[i].m_dbColumnA = m_dbColumnA;
            m_lstSections[i].m_dbColumnIy = m_dbColumnIy;
            m_lstSections[i].m_dbColumnIz = m_dbColumnIz;
            m_lstSections[i].m_dbColumnJx = m_dbColumnJx;
            m_lstSections[i].m_dbColumnCrackedAFactor = m_dbColumnCrackedAFactor;
            m_lstSections[i].m_dbColumnCrackedIyFactor = m_dbColumnCrackedIyFactor;
            m_lstSections[i].m_dbColumnCrackedIzFactor = m_dbColumnCrackedIzFactor;
            m_lstSections[i].m_dbColumnCrackedJxFactor = m_dbColumnCrackedJxFactor;
            m_lstSections[i].m_dbColumnDiameter = m_dbColumnDiameter;
            m_lstSections[i].m_dbTransverseBarSpacing = m_dbTransverseBarSpacing;
            m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong = m_dbUserDefinedShearRigidityAboutLong;
            m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans = m_dbUserDefinedShearRigidityAboutTrans;
            m_lstSections[i].m_dbUserDefinedTorsionalRigidity = m_dbUserDefinedTorsionalRigidity;
            m_lstSections[i].m_dbUserDefinedAxialRigidity = m_dbUserDefinedAxialRigidity;
            m_lstSections[i].m_dbLongitudinalSteelPercentage = m_dbLongitudinalSteelPercentage;
            m_lstSections[i].m_dbTransverseSteelPercentage = m_dbTransverseSteelPercentage;
            m_lstSections[i].m_dbSteelUnitWeight = m_dbSteelUnitWeight;
            m_lstSections[i].m_dbSteelYieldStrength = m_dbSteelYieldStrength;
            m_lstSections[i].m_dbSteelStrainLimit = m_dbSteelStrainLimit;
            m_lstSections[i].m_dbConcreteUnitWeight = m_dbConcreteUnitWeight;
            m_lstSections[i].m_dbConcreteUnconfinedStrength = m_dbConcreteUnconfinedStrength;
            m_lstSections[i].m_dbSteelYoungsModulus = m_dbSteelYoungsModulus;
            m_lstSections[i].m_dbSteelStrainHardeningRatio = m_dbSteelStrainHardeningRatio;
            m_lstSections[i].m_dbSteel02_R0 = m_dbSteel02_R0;
            m_lstSections[i].m_dbSteel02_cR1 = m_dbSteel02_cR1;
            m_lstSections[i].m_dbSteel02_cR2 = m_dbSteel02_cR2;
            m_lstSections[i].m_dbSteel02_a1 = m_dbSteel02_a1;
            m_lstSections[i].m_dbSteel02_a2 = m_dbSteel02_a2;
            m_lstSections[i].m_dbSteel02_a3 = m_dbSteel02_a3;
            m_lstSections[i].m_dbSteel02_a4 = m_dbSteel02_a4;
            m_lstSections[i].m_dbSteel02_sigInit = m_dbSteel02_sigInit;
            m_lstSections[i].m_dbReinforcingSteelUltimateStress = m_dbReinforcingSteelUltimateStress;
            m_lstSections[i].m_dbReinforcingSteelYoungModulus = m_dbReinforcingSteelYoungModulus;
            m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_dbReinforcingSteelYoungModulusAtInitStrainHardening;
            m_lstSections[i].m_dbReinforcingSteelStrainAtInitStrainHardening = m_dbReinforcingSteelStrainAtInitStrainHardening;
            m_lstSections[i].m_dbReinforcingSteelStrainAtPeakStress = m_dbReinforcingSteelStrainAtPeakStress;
            m_lstSections[i].m_dbCoreConcreteCrushingStrain = m_dbCoreConcreteCrushingStrain;
            m_lstSections[i].m_dbCoreConcreteUnloadingRatio = m_dbCoreConcreteUnloadingRatio;
            m_lstSections[i].m_dbCoreConcreteTensileStrength = m_dbCoreConcreteTensileStrength;
            m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness = m_dbCoreConcreteTensileSofteningStiffness;
            m_lstSections[i].m_dbCoverConcreteStrain = m_dbCoverConcreteStrain;
            m_lstSections[i].m_dbCoverConcreteCrushingStrain = m_dbCoverConcreteCrushingStrain;
            m_lstSections[i].m_dbCoverConcreteUnloadingRatio = m_dbCoverConcreteUnloadingRatio;
            m_lstSections[i].m_dbCoverConcreteTensileStrength = m_dbCoverConcreteTensileStrength;
            m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness = m_dbCoverConcreteTensileSofteningStiffness;
            m_lstSections[i].m_dbCircularAreaOfIndividualBar = m_dbCircularAreaOfIndividualBar;
            m_lstSections[i].m_dbCircularCoreExternalRadius = m_dbCircularCoreExternalRadius;
            m_lstSections[i].m_dbCircularCoreInternalRadius = m_dbCircularCoreInternalRadius;
            m_lstSections[i].m_dbCircularCoverExternalRadius = m_dbCircularCoverExternalRadius;
            m_lstSections[i].m_dbCircularCoverInternalRadius = m_dbCircularCoverInternalRadius;
            m_lstSections[i].m_dbCircularReinforcingRadius = m_dbCircularReinforcingRadius;
            m_lstSections[i].m_dbCoreConcreteYoungsModulus = m_dbCoreConcreteYoungsModulus;
            m_lstSections[i].m_dbCoreConcreteCompressiveStrength = m_dbCoreConcreteCompressiveStrength;
            m_lstSections[i].m_dbCoreConcreteStrain = m_dbCoreConcreteStrain;
            m_lstSections[i].m_dbCoreConcreteCrushingStrength = m_dbCoreConcreteCrushingStrength;
            m_lstSections[i].m_dbCoverConcreteYoungsModulus = m_dbCoverConcreteYoungsModulus;
            m_lstSections[i].m_dbCoverConcreteCompressiveStrength = m_dbCoverConcreteCompressiveStrength;
            m_lstSections[i].m_dbCoverConcreteCrushingStrength = m_dbCoverConcreteCrushingStrength;
            m_lstSections[i].m_dbJacketSteelUnitWeight = m_dbJacketSteelUnitWeight;
            m_lstSections[i].m_dbJacketSteelYieldStrength = m_dbJacketSteelYieldStrength;
            m_lstSections[i].m_dbJacketSteelYoungsModulus = m_dbJacketSteelYoungsModulus;
            m_lstSections[i].m_dbJacketSteelStrainHardeningRatio = m_dbJacketSteelStrainHardeningRatio;
            m_lstSections[i].m_dbJacketSteel02_R0 = m_dbJacketSteel02_R0;
            m_lstSections[i].m_dbJacketSteel02_cR1 = m_dbJacketSteel02_cR1;
            m_lstSections[i].m_dbJacketSteel02_cR2 = m_dbJacketSteel02_cR2;
            m_lstSections[i].m_dbJacketSteel02_a1 = m_dbJacketSteel02_a1;
            m_lstSections[i].m_dbJacketSteel02_a2 = m_dbJacketSteel02_a2;
            m_lstSections[i].m_dbJacketSteel02_a3 = m_dbJacketSteel02_a3;
            m_lstSections[i].m_dbJacketSteel02_a4 = m_dbJacketSteel02_a4;
            m_lstSections[i].m_dbJacketSteel02_sigInit = m_dbJacketSteel02_sigInit;
            m_lstSections[i].m_dbJacketSteelStrainLimit = m_dbJacketSteelStrainLimit;
            m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress = m_dbJacketReinforcingSteelUltimateStress;
            m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus = m_dbJacketReinforcingSteelYoungModulus;
            m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
            m_lstSections[i].m_dbJacketReinforcingSteelStrainAtInitStrainHardening = m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
            m_lstSections[i].m_dbJacketReinforcingSteelStrainAtPeakStress = m_dbJacketReinforcingSteelStrainAtPeakStress;
            m_lstSections[i].m_intLongitudinalBarSizeNumber = m_intLongitudinalBarSizeNumber;
            m_lstSections[i].m_intNumLongitudinalBars = m_intNumLongitudinalBars;
            m_lstSections[i].m_intTransverseBarSizeNumber = m_intTransverseBarSizeNumber;
            m_lstSections[i].m_intSteelMaterialType = m_intSteelMaterialType;
            m_lstSections[i].m_intCoverMaterialType = m_intCoverMaterialType;
            m_lstSections[i].m_intCoreMaterialType = m_intCoreMaterialType;
            m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
            m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInRadialDirection = m_intCircularCoreNumOfSubdivisionsInRadialDirection;
            m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
            m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInRadialDirection = m_intCircularCoverNumOfSubdivisionsInRadialDirection;
            m_lstSections[i].m_intCircularNumOfReinforcingBars = m_intCircularNumOfReinforcingBars;
            m_lstSections[i].m_intJacketSteelMaterialType = m_intJacketSteelMaterialType;
            m_lstSections[i].m_blDiffUserDefinedMomentCurvatureAboutTrans = m_blDiffUserDefinedMomentCurvatureAboutTrans;
            m_lstSections[i].m_blManuallyModifyConcreteProperties = m_blManuallyModifyConcreteProperties;
            m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong = m_strUserDefinedMomentCurvatureAboutLong;
            m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans = m_strUserDefinedMomentCurvatureAboutTrans;
            m_lstSections[i].m_intColumnCrossSectionType = m_intColumnCrossSectionType;

            // Fiber is not stored; it is read back as neither linear nor user-defined. The jacket
            // flag is stored even while its box is disabled for linear sections.
            m_lstSections[i].m_blLinearColumn = (rbtLinear.IsChecked == true);
            m_lstSections[i].m_blUserDefinedMomentCurvature = (rbtUserDefined.IsChecked == true);
            m_lstSections[i].m_blActivateSteelJacket = (chkSteelJacket.IsChecked == true);
        }

        /// <summary>
        /// Linear enables the elastic and section property dialogs, while fiber and user-defined
        /// each enable their own. The steel jacket box is disabled for linear, but its checked
        /// state is kept.
        /// </summary>
        private void ShowControls()
        {
            btnElasticProperties.IsEnabled = (rbtLinear.IsChecked == true);
            btnSectionProperties.IsEnabled = (rbtLinear.IsChecked == true);
            btnFiberSection.IsEnabled = (rbtFiber.IsChecked == true);
            btnUserDefinedMomentCurvature.IsEnabled = (rbtUserDefined.IsChecked == true);
            chkSteelJacket.IsEnabled = (rbtLinear.IsChecked != true);
        }

        private void rbtColumnType_Click(object sender, RoutedEventArgs e)
        {
            ShowControls();
        }

        /// <summary>
        /// Must test exactly the text boxes DataToList converts, with the same type, or a box added
        /// there can throw on bad input. Both this and Convert use the current culture, so text
        /// accepted here converts the same way. Integer boxes reject decimals such as "3.0", while
        /// zero and negative values pass.
        /// </summary>
        private bool CheckValid()
        {
            return Double.TryParse(txtColumnDiameter.Text, out var _) && Int32.TryParse(txtLongitudinalBarSizeNumber.Text, out var _)
                && Int32.TryParse(txtNumLongitudinalBars.Text, out var _) && Int32.TryParse(txtTransverseBarSizeNumber.Text, out var _)
                && Double.TryParse(txtTransverseBarSpacing.Text, out var _)
                && Double.TryParse(txtRecColumnLongitudinalWidth.Text, out var _)
                && Double.TryParse(txtRecColumnTransverseWidth.Text, out var _)
                && Int32.TryParse(txtRecColumnLongitudinalBarNumber.Text, out var _)
                && Int32.TryParse(txtRecColumnNumberOfBars.Text, out var _)
                && Int32.TryParse(txtRecColumnTransverseBarNumber.Text, out var _)
                && Double.TryParse(txtRecColumnTransverseReinforcementSpacing.Text, out var _)
                && Double.TryParse(txtOblongColumnLongitudinalWidth.Text, out var _)
                && Double.TryParse(txtOblongColumnTransverseWidth.Text, out var _)
                && Int32.TryParse(txtOblongOuterZoneColumnLongitudinalBarNumber.Text, out var _)
                && Int32.TryParse(txtOblongOuterZoneColumnNumberOfBars.Text, out var _)
                && Int32.TryParse(txtOblongInnerZoneColumnLongitudinalBarNumber.Text, out var _)
                && Int32.TryParse(txtOblongInnerZoneColumnNumberOfBars.Text, out var _)
                && Int32.TryParse(txtOblongColumnTransverseBarNumber.Text, out var _)
                && Double.TryParse(txtOblongColumnTransverseReinforcementSpacing.Text, out var _);
        }

        /// <summary>
        /// Both checks run before anything is stored, so a rejected OK leaves the working list and
        /// msbDoc as they were.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Names are trimmed and upper-cased before the check, so "Pier 1" and " pier 1" count
            // as duplicates.
            string[] strNames = new string[sectionNames.Count];
            for (int i = 0; i < sectionNames.Count; i++)
            {
                strNames[i] = sectionNames[i].Trim().ToUpper();
            }

            if (!msbDoc.CheckUniqueness(strNames))
            {
                MessageBox.Show("Duplicated section names entered! Please make sure you use unique section names (case insensitive).", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // The selected section's on-screen values reach the list only on a selection change,
            // so they are stored here before the list goes to msbDoc.
            DataToList(lbxSectionNames.SelectedIndex);
            StoreSections();

            DialogResult = true;
            Close();
        }

        // the sections into msbDoc, each one's section properties and concrete values recomputed as TransferParams does after reading a model
        private void StoreSections()
        {
            // The list itself is handed over, not a copy of it, so msbDoc now holds the same
            // section objects this dialog edited.
            msbDoc.m_lstSections = m_lstSections;
            for (int j = 0; j < msbDoc.m_lstSections.Count; j++)
            {
                // Every section is recomputed, whether it was edited or not.
                msbDoc.CalculateSectionListConcreteProperties(j);
                msbDoc.CalculateSectionListSectionProperties(j);
            }

            msbDoc.m_blIsModified = true;

            // Renames are applied after the new list is in place. The log can name sections added
            // or deleted in this session.
            msbDoc.UpdateColumnSectionNames(lstNames);
        }

        private void lbxSectionNames_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!m_blLoaded)
                return;

            if (lbxSectionNames.SelectedIndex < 0 || lbxSectionNames.SelectedIndex >= m_lstSections.Count)
                return;

            // The revert below changes SelectedIndex from code, so m_blLoaded is dropped around it
            // to keep this handler from running again. The previous section stays on screen with
            // its invalid text.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                m_blLoaded = false;
                lbxSectionNames.SelectedIndex = m_intPreviousSectionIndex;
                m_blLoaded = true;
                return;
            }

            // Order matters here. The text boxes still show the previous section, so they must be
            // stored before ListToData overwrites them with the new one, and the index is updated
            // last.
            DataToList(m_intPreviousSectionIndex);
            ListToData(lbxSectionNames.SelectedIndex);
            m_intPreviousSectionIndex = lbxSectionNames.SelectedIndex;
        }

        private void btnAddSection_Click(object sender, RoutedEventArgs e)
        {
            // DataToList below converts the text boxes, so invalid text would throw there.
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input before adding a new column section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Cancel and No both abort.
            if (MessageBox.Show("Do you want to add a column section?", "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // With no selection, the copy is made from the last section.
            int index = lbxSectionNames.SelectedIndex;
            if (index < 0 || index >= m_lstSections.Count)
                index = m_lstSections.Count - 1;

            // Storing first makes the copy carry the edits now on screen.
            DataToList(index);
            SECTION section = m_lstSections[index].Copy();
            // A copy starts unused, so it can be deleted before anything refers to it.
            section.m_blBeingUsed = false;
            // "Pier" gives "Pier (2)". Adding from "Pier" again gives a second "Pier (2)", which
            // only the uniqueness check on OK rejects.
            section.m_strName = string.Format("{0} (2)", m_lstSections[index].m_strName);
            // Inserted after the source, so the selected index and m_intPreviousSectionIndex still
            // point at the source section.
            m_lstSections.Insert(index + 1, section);
            sectionNames.Insert(index + 1, section.m_strName);
        }

        private void btnDeleteSection_Click(object sender, RoutedEventArgs e)
        {
            int index = lbxSectionNames.SelectedIndex;
            if (index < 0 || index >= m_lstSections.Count)
            {
                MessageBox.Show("Please choose a column section.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Index 0 is never removed, so the list always keeps its first section.
            if (index == 0)
            {
                MessageBox.Show("Cannot remove the first item!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Sections added in this dialog start with this flag false.
            if (m_lstSections[index].m_blBeingUsed)
            {
                MessageBox.Show("Cannot remove! This column section is being used.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            if (MessageBox.Show(string.Format("Are you sure you want to delete column section '{0}'?", sectionNames[index]), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
                return;

            // Removing the selected entry changes the selection. With m_blLoaded false, that
            // change does not store the on-screen values into whatever section now sits at the old
            // index.
            m_blLoaded = false;
            sectionNames.RemoveAt(index);
            m_lstSections.RemoveAt(index);
            m_blLoaded = true;

            // Deleting the last of three sections (index 2) selects index 1; otherwise the next
            // section takes the removed one's index. Since index 0 is never removed, newIndex is
            // at least 0.
            int newIndex = Math.Min(index, m_lstSections.Count - 1);
            // the removed section's values must not be stored into the section that moved into its slot
            ListToData(newIndex);
            // Set before SelectedIndex, so a selection change raised next stores the just-loaded
            // values back into the same section.
            m_intPreviousSectionIndex = newIndex;
            lbxSectionNames.SelectedIndex = newIndex;
        }

        private void btnChangeSectionName_Click(object sender, RoutedEventArgs e)
        {
            int itemIndex = lbxSectionNames.SelectedIndex;
            if (itemIndex < 0 || itemIndex >= m_lstSections.Count)
                return;

            ChangeName changeNameWindow = new ChangeName();
            changeNameWindow.m_strName = m_lstSections[itemIndex].m_strName;
            changeNameWindow.Owner = this;
            changeNameWindow.ShowDialog();

            // The new name is not checked for duplicates here; the check on OK covers it. If the
            // window closes without OK, the log is dropped along with it.
            if (changeNameWindow.DialogResult == true)
            {
                lstNames.Add(new NAME()
                {
                    OldName = m_lstSections[itemIndex].m_strName,
                    NewName = changeNameWindow.m_strName
                });

                // The name changes in both the section and sectionNames, keeping them aligned.
                m_lstSections[itemIndex].m_strName = changeNameWindow.m_strName;
                grpSectionProp.Header = "Section Properties for: " + changeNameWindow.m_strName;
                sectionNames[itemIndex] = changeNameWindow.m_strName;
                // Re-selects the same section after its list entry is replaced.
                lbxSectionNames.SelectedIndex = itemIndex;
            }
        }

        /// <summary>
        /// Opened without storing the text boxes first. The sub-dialog works on the mirror fields,
        /// which reach the section on the next DataToList.
        /// </summary>
        private void btnElasticProperties_Click(object sender, RoutedEventArgs e)
        {
            new ColumnElasticProperties { msbDoc = msbDoc, bridgeColumnProperties = this, Owner = this }.ShowDialog();
        }

        private void btnSectionProperties_Click(object sender, RoutedEventArgs e)
        {
            new ColumnSectionProperties { msbDoc = msbDoc, bridgeColumnProperties = this, Owner = this }.ShowDialog();
        }

        private void btnFiberSection_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckValid())
            {
                MessageBox.Show("Invalid input! Please correct your input and try again.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            DataToList(lbxSectionNames.SelectedIndex); // the fiber section computes its concrete from the geometry entered here
            new ColumnFiberSection { msbDoc = msbDoc, bridgeColumnProperties = this, analysisEngine = analysisEngine,
                m_blSteelJacket = (chkSteelJacket.IsChecked == true), Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Opened with no validity check or store, unlike the fiber dialog.
        /// </summary>
        private void btnUserDefinedMomentCurvature_Click(object sender, RoutedEventArgs e)
        {
            new UserDefinedMomentCurvature { msbDoc = msbDoc, bridgeColumnProperties = this, Owner = this }.ShowDialog();
        }
    }
}
