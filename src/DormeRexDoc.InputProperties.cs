/*
 * Declares a large block of DormeRexDoc state as public read-write auto-properties with no bodies,
 * initializers or checks. The members are scalars, flags, strings, lists and arrays covering
 * column materials, user-defined section response, foundations, abutments, deck hinges and
 * bearings, jackets, skew, analysis and solver settings, paired unit conversion factors, and
 * generated mesh counts, coordinates and connectivity. Nothing here orders calls, derives one
 * value from another, or ties a count to the array it describes, so any agreement between them
 * rests on the code that assigns both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.Windows.Markup;
using System.Collections.Specialized;
using System.Security.Cryptography;

namespace DormeRex
{
    public partial class DormeRexDoc
    {
        // Circular column
        public Double m_dbReinforcingSteelStrainAtInitStrainHardening { get; set; }
        /// <summary>
        /// Kept apart from the strain at initial strain hardening just above; nothing here requires
        /// this peak-stress strain to exceed that one.
        /// </summary>
        public Double m_dbReinforcingSteelStrainAtPeakStress { get; set; }
        /// <summary>
        /// Core and cover concrete each get their own parallel set of crushing strain, unloading
        /// ratio, tensile strength and softening stiffness, so assigning a core value never touches
        /// the matching cover value.
        /// </summary>
        public Double m_dbCoreConcreteCrushingStrain { get; set; }
        public Double m_dbCoreConcreteUnloadingRatio { get; set; }
        public Double m_dbCoreConcreteTensileStrength { get; set; }
        public Double m_dbCoreConcreteTensileSofteningStiffness { get; set; }
        public Double m_dbCoverConcreteStrain { get; set; }
        public Double m_dbCoverConcreteCrushingStrain { get; set; }
        public Double m_dbCoverConcreteUnloadingRatio { get; set; }
        public Double m_dbCoverConcreteTensileStrength { get; set; }
        public Double m_dbCoverConcreteTensileSofteningStiffness { get; set; }
        public Double m_dbCircularAreaOfIndividualBar { get; set; }
        /// <summary>
        /// Each radius is an independent Double, so nothing keeps an internal radius below its
        /// external radius; a core with external radius 0.5 and internal radius 0.6 is stored as
        /// given.
        /// </summary>
        public Double m_dbCircularCoreExternalRadius { get; set; }
        public Double m_dbCircularCoreInternalRadius { get; set; }
        /// <summary>
        /// Subdivision counts are signed ints with no check, so zero or a negative count is stored
        /// exactly as assigned.
        /// </summary>
        public int m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoreNumOfSubdivisionsInRadialDirection { get; set; }
        public Double m_dbCircularCoverExternalRadius { get; set; }
        public Double m_dbCircularCoverInternalRadius { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection { get; set; }
        public int m_intCircularCoverNumOfSubdivisionsInRadialDirection { get; set; }
        /// <summary>
        /// Bar count and single-bar area are stored separately and no total is kept; 16 bars of
        /// 0.001 give a total area of 0.016 only where some code multiplies them.
        /// </summary>
        public int m_intCircularNumOfReinforcingBars { get; set; }
        public Double m_dbCircularReinforcingRadius { get; set; }

        /// <summary>
        /// The fiber-section flag and the two Tcl snippets are independent: setting the flag
        /// neither fills nor clears the strings, which are held as raw text with no parsing here.
        /// </summary>
        public bool m_blUserDefinedFiberSection { get; set; }
        public string m_strMaterialTclCodeSnippet { get; set; }
        public string m_strFiberSectionTclCodeSnippet { get; set; }
                
        // User-Defined moment-curvature             
        public bool m_blUserDefinedMomentCurvature { get; set; }
        public string m_strUserDefinedMomentCurvatureAboutLong { get; set; }
        /// <summary>
        /// Clearing this flag leaves the transverse string below at its last value; neither
        /// property changes the other.
        /// </summary>
        public bool m_blDiffUserDefinedMomentCurvatureAboutTrans { get; set; }
        public string m_strUserDefinedMomentCurvatureAboutTrans { get; set; }
        /// <summary>
        /// The transverse shear rigidity has its own flag and value, like the transverse
        /// moment-curvature, and they change independently.
        /// </summary>
        public Double m_dbUserDefinedShearRigidityAboutLong { get; set; }
        public bool m_blDiffUserDefinedShearRigidityAboutTrans { get; set; }
        public Double m_dbUserDefinedShearRigidityAboutTrans { get; set; }
        public Double m_dbUserDefinedTorsionalRigidity { get; set; }
        public Double m_dbUserDefinedAxialRigidity { get; set; }

        // Foundation Properties
        public int m_intFoundationType { get; set; }
        /// <summary>
        /// Two separate StringCollections, which accept null and duplicate entries; nothing keeps
        /// the depth list and the info list the same length or pairs their entries by index.
        /// </summary>
        public StringCollection m_strArrSoilSpringDepths { get; set; }
        public StringCollection m_strArrSoilSpringInfo { get; set; }
        public int m_intGlobalSoilSpringBentNo { get; set; }

        /// <summary>
        /// Each per-span array has its own length, and nothing makes them equal; the getter returns
        /// the array itself, so writing an element changes stored data without the setter.
        /// </summary>
        public int[] m_intMultiSpanNoShaftFoundation { get; set; }
        public Double[] m_dbMultiSpanAbutmentWallHeight { get; set; }
        public int[] m_intMultiSpanNumOfPilesX { get; set; }
        public int[] m_intMultiSpanNumOfPilesY { get; set; }
        public Double[] m_dbMultiSpanSpacingX { get; set; }
        public Double[] m_dbMultiSpanSpacingY { get; set; }
        public Double[] m_dbMultiSpanPileDiameter { get; set; }
        public Double[] m_dbMultiSpanPileYoungsModulus { get; set; }
        /// <summary>
        /// Nothing bounds this number against the per-span arrays; using a value past their length
        /// as an index throws IndexOutOfRangeException.
        /// </summary>
        public int m_intMultiSpanGlobalPileFoundationBentNo { get; set; }

        public string m_strUserpy { get; set; }
        /// <summary>
        /// A rectangular array whose two dimensions are fixed at creation; resizing means assigning
        /// a new array, and GetLength(0) and GetLength(1) give its extents.
        /// </summary>
        public Double[,] m_dbFoundationMatrix { get; set; }
        public int m_intGlobalFoundationMatrixBentNo { get; set; }
        /// <summary>
        /// This int selector sits beside the SDC2004, SDC2010, ElasticPPGap, hyperbolic gap, GHFD
        /// and spring model parameter groups below; assigning it clears none of them, so every
        /// group keeps its values.
        /// </summary>
        public int m_intAbutmentModelType { get; set; }
        public int m_intNumMultiSpanSprings { get; set; }
        public Double m_dbLongitudinalGap { get; set; }
        public Double m_dbLongitudinalTangent { get; set; }
        public Double m_dbTransverseTangent { get; set; }
        public Double m_dbVerticalTangent { get; set; }
        public Double m_dbAbutmentDOF4Stiffness { get; set; }
        public Double m_dbAbutmentDOF5Stiffness { get; set; }
        public Double m_dbAbutmentDOF6Stiffness { get; set; }
        public int m_intAbutmentNumberOfBearings { get; set; }
        public Double m_dbAbutmentBearingHeight { get; set; }
        public Double m_dbBearingPadLength { get; set; }
        public Double m_dbBearingPadShearModulus { get; set; }
        public Double m_dbBearingPadYoungsModulus { get; set; }
        public Double m_dbBearingPadVerticalYieldStrength { get; set; }
        public Double m_dbBearingPadYieldStrain { get; set; }
        public int m_intAbutmentNumberOfShearKeys { get; set; }
        public Double m_dbShearKeyElasticStiffness { get; set; }
        public Double m_dbShearKeyUltimateCapacityRatio { get; set; }
        public Double m_dbShearKeyGap { get; set; }
        public Double m_dbBackwallWidth { get; set; }
        public Double m_dbBackwallDepth { get; set; }
        /// <summary>
        /// These are stored values, not computed properties; reading one does not recompute it from
        /// the backwall dimensions above.
        /// </summary>
        public Double m_dbSDC2004ModelInitialStiffness { get; set; }
        public Double m_dbSDC2004ModelUltimateStrength { get; set; }
        public Double m_dbSDC2010SandModelInitialStiffness { get; set; }
        public Double m_dbSDC2010SandModelUltimateStrength { get; set; }
        public Double m_dbSDC2010ClayModelInitialStiffness { get; set; }
        public Double m_dbSDC2010ClayModelUltimateStrength { get; set; }
        public Double m_dbElasticPPGapModelInitialStiffness { get; set; }
        public Double m_dbElasticPPGapModelUltimateStrength { get; set; }
        public Double m_dbHyperbolicGapAbutModelWallHeight { get; set; }
        /// <summary>
        /// The soil-type selector sits beside full max, K50 and Fult triples for sand, clay and
        /// USoil, and all three triples are held at once whatever its value.
        /// </summary>
        public int m_intHyperbolicGapAbutModelSoilType { get; set; }
        public Double m_dbHyperbolicGapAbutModelSandymax { get; set; }
        public Double m_dbHyperbolicGapAbutModelSandK50 { get; set; }
        public Double m_dbHyperbolicGapAbutModelSandFult { get; set; }
        public Double m_dbHyperbolicGapAbutModelClayymax { get; set; }
        public Double m_dbHyperbolicGapAbutModelClayK50 { get; set; }
        public Double m_dbHyperbolicGapAbutModelClayFult { get; set; }
        public Double m_dbHyperbolicGapAbutModelUSoilmax { get; set; }
        public Double m_dbHyperbolicGapAbutModelUSoilK50 { get; set; }
        public Double m_dbHyperbolicGapAbutModelUSoilFult { get; set; }
        public Double m_dbGHFDGap { get; set; }
        public Double m_dbGHFDSkewAngle { get; set; }
        public Double m_dbGHFDCohesion { get; set; }
        public Double m_dbGHFDFrictionAngle { get; set; }
        public Double m_dbGHFDUnitWeight { get; set; }
        public Double m_dbGHFDStrain50 { get; set; }
        public Double m_dbGHFDDelta { get; set; }
        public Double m_dbWingwallWidth { get; set; }
        public Double m_dbTransverseFillPressureFactor { get; set; }
        public Double m_dbSpringModelSoilMassDensity { get; set; }
        public Double m_dbSpringModelSoilVs { get; set; }
        public Double m_dbSpringModelEmbankmentSlope { get; set; }
        public Double m_dbEmbankmentTopWidth { get; set; }
        public Double m_dbEmbankmentHeight { get; set; }
        public Double m_dbEmbankmentVerticalStiffness { get; set; }

        // Deck Hinge and Deck Bearing Properties
        public int m_intMultiSpanNumberOfDeckHinges { get; set; }
        /// <summary>
        /// Hinge activation is an int array rather than bool, so any int fits per hinge; the hinge
        /// count above is a separate int, not tied to this or any other hinge array's length.
        /// </summary>
        public int[] m_intMultiSpanActivateDeckHinge { get; set; }
        public Double[] m_dbMultiSpanDeckHingeBeginLength { get; set; }
        public Double[] m_dbMultiSpanDeckHingeWidth { get; set; }
        public Double[] m_dbMultiSpanDeckHingeSkewAngle { get; set; }
        public int[] m_intMultiSpanDeckHingeNumberOfCables { get; set; }
        public Double[] m_dbMultiSpanDeckHingeCableSpacing { get; set; }
        public Double[] m_dbMultiSpanDeckHingeCompressionStiffness { get; set; }
        public Double[] m_dbMultiSpanDeckHingeYieldForce { get; set; }
        public Double[] m_dbMultiSpanDeckHingeGap { get; set; }
        public Double[] m_dbMultiSpanDeckHingeCableStiffness { get; set; }
        public Double[] m_dbMultiSpanDeckHingeCableYieldForce { get; set; }
        public Double[] m_dbMultiSpanDeckHingeCableGap { get; set; }
        public Double[] m_dbMultiSpanDeckHingeBearingStiffness { get; set; }
        public int[] m_intMultiSpanDeckHingeActivateShearkeys { get; set; }
        /// <summary>
        /// A three-dimensional array whose extents are fixed at creation, so changing the number of
        /// hinges or properties means allocating and assigning a new array.
        /// </summary>
        public Double[,,] m_dbMultiSpanDeckHingeShearkeyProperties { get; set; }
        public int[] m_intMultiSpanActivateBearing { get; set; }
        public int[] m_intMultiSpanNumberOfBearings { get; set; }
        public Double[] m_dbMultiSpanBearingSpacing { get; set; }
        public Double[] m_dbMultiSpanBearingFy { get; set; }
        public Double[] m_dbMultiSpanBearingKinit { get; set; }
        public Double[] m_dbMultiSpanBearingAlpha { get; set; }

        // Shear Jacket Properties
        public Double[] m_dbMultiSpanJacketLength { get; set; }
        /// <summary>
        /// Jacket length, bottom location and thickness are separate arrays with no check on equal
        /// lengths or on values such as a negative thickness.
        /// </summary>
        public Double[] m_dbMultiSpanJacketBottomLocation { get; set; }
        public Double[] m_dbMultiSpanJacketThickness { get; set; }

        // Multi-Span Geometry Properties
        public Double m_dbGlobalSkewAngle { get; set; }
        /// <summary>
        /// The global skew, this flag, the span and right-abutment skews and the per-bent array all
        /// coexist; switching the flag discards none of them.
        /// </summary>
        public bool m_blUseIndividualSkewAngles { get; set; }
        public Double m_dbMultiSpanSkewAngle { get; set; }
        public Double m_dbMultiSpanRightAbutSkewAngle { get; set; }
        public Double[] m_dbMultiSpanBentSkewAngles { get; set; }

        // Analysis Parameters
        public int m_intNumColumnElesAboveGrade { get; set; }
        public int m_intNumOfDeckBeamElements { get; set; }
        public int m_intNumberOfElementsBetweenColumns { get; set; }
        public int m_intPushoverType { get; set; }
        public int m_intNumberOfStepsPerCycle { get; set; }
        public int m_intNumberOfIncreasingStepsPerCycle { get; set; }
        /// <summary>
        /// The flag sits beside a full force and moment set and a full displacement and rotation
        /// set, twelve Doubles in all, and toggling it keeps both sets.
        /// </summary>
        public bool m_blForceBasedPushover { get; set; }
        public String m_strUPushInfo { get; set; }
        public Double m_dbForceX { get; set; }
        public Double m_dbForceY { get; set; }
        public Double m_dbForceZ { get; set; }
        public Double m_dbMomentX { get; set; }
        public Double m_dbMomentY { get; set; }
        public Double m_dbMomentZ { get; set; }
        public Double m_dbDisplacementX { get; set; }
        public Double m_dbDisplacementY { get; set; }
        public Double m_dbDisplacementZ { get; set; }
        public Double m_dbRotationX { get; set; }
        public Double m_dbRotationY { get; set; }
        public Double m_dbRotationZ { get; set; }
        public int m_intPushoverLocation { get; set; }

        /// <summary>
        /// No step count is stored; a multi-motion total time of 20.0 with a step of 0.01 implies
        /// 2000 steps, but that figure is not kept here.
        /// </summary>
        public Double m_dbTotalLoadingTime { get; set; }
        public string m_strMultiMotion_motionFolder { get; set; }
        public Double m_dbScaleFactor { get; set; }
        public Double m_dbScaleFactorY { get; set; }
        public Double m_dbScaleFactorZ { get; set; }
        public int m_intMultiMotion_ComputeResponseType { get; set; }
        public Double m_dbMultiMotion_FreeVibrationDuration { get; set; }
        public Double m_dbComputeStartTime { get; set; }
        public Double m_dbMultiMotion_TotalTime { get; set; }
        public Double m_dbMultiMotion_TimeStep { get; set; }
        public int m_intMultiMotion_numOfThreads { get; set; }
        /// <summary>
        /// The ratio flag sits beside the ratios, frequencies, Am and Ak; assigning a ratio
        /// recomputes nothing, so Am and Ak stay as they were.
        /// </summary>
        public bool m_blByDampingRatios { get; set; }
        public Double m_dbDampingratio1 { get; set; }
        public Double m_dbDampingratio2 { get; set; }
        public Double m_dbFrequency1 { get; set; }
        public Double m_dbFrequency2 { get; set; }
        public Double m_dbAm { get; set; }
        public Double m_dbAk { get; set; }

        public Double m_dbEquiStaticPushoverLoad { get; set; }
        public Double m_dbESALongitudinalPushoverLoad { get; set; }
        public int m_intESABentNo { get; set; }
        public Double m_dbESATransversePushoverLoad { get; set; }
        /// <summary>
        /// Each direction's spectrum is a flag plus a raw string, and the string keeps its content
        /// when the flag is cleared.
        /// </summary>
        public bool m_blESALongitudinalUserDefinedAccSpectrum { get; set; }
        public string m_strESALongitudinalUserDefinedAccSpectrum { get; set; }
        public bool m_blESATransverseUserDefinedAccSpectrum { get; set; }
        public string m_strESATransverseUserDefinedAccSpectrum { get; set; }

        /// <summary>
        /// The algorithm, constraints, integrator, numberer, system and test choices are int
        /// selectors, not text; the alpha, gamma, iteration and tolerance values that follow have
        /// no range check.
        /// </summary>
        public int m_intOpenSees_algorithm { get; set; }
        public int m_intOpenSees_constraints { get; set; }
        public int m_intOpenSees_integrator { get; set; }
        public int m_intOpenSees_numberer { get; set; }
        public int m_intOpenSees_system { get; set; }
        public int m_intOpenSees_test { get; set; }
        public Double m_dbOpenSees_alphaMP { get; set; }
        public Double m_dbOpenSees_alphaSP { get; set; }
        public Double m_dbOpenSees_gamma { get; set; }
        public int m_intOpenSees_maxNumIter { get; set; }
        public Double m_dbOpenSees_tol { get; set; }

        // Model Builder's Tool for Model Development Properties 
        public int m_intAlignmentBeginData { get; set; }
        public Double m_dbAlignmentBeginningAngle { get; set; }
        public Double m_dbEmbankmentPostYieldStiffnessRatio { get; set; }
        /// <summary>
        /// Six independent fixity flags, three U and three R; any combination, from none to all
        /// six, can be stored.
        /// </summary>
        public bool m_blDeckendFixedU1 { get; set; }
        public bool m_blDeckendFixedU2 { get; set; }
        public bool m_blDeckendFixedU3 { get; set; }
        public bool m_blDeckendFixedR1 { get; set; }
        public bool m_blDeckendFixedR2 { get; set; }
        public bool m_blDeckendFixedR3 { get; set; }

        // Shearkey                
        public bool m_blShearKeyUseElasticPPGap { get; set; }
        /// <summary>
        /// Independent of the ElasticPPGap flag above, so this force stays stored when the flag is
        /// false.
        /// </summary>
        public Double m_dbShearKeyYieldForce { get; set; }
        public bool m_blMultiSpanBearingCouple2Directions { get; set; }
        public Double m_dbMultiSpanBentcapOverhangLength { get; set; }

        public Double m_dbMultiSpanDeckOffset { get; set; }
        /// <summary>
        /// The six spring DOF stiffnesses and the spring offset keep their values whichever
        /// connection type this int holds.
        /// </summary>
        public int m_intMultiSpanDeckCapConnection { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF1 { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF2 { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF3 { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF4 { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF5 { get; set; }
        public Double m_dbMultiSpanDeckCapSpringDOF6 { get; set; }
        public Double m_dbMultiSpanDeckCapConnectionSpringOffset { get; set; }
        public int m_intUniformColumnLayout { get; set; }
        /// <summary>
        /// Oblong widths and spacing are Doubles while bar numbers and counts are ints, with no
        /// check between them.
        /// </summary>
        public Double m_dbOblongColumnLongitudinalWidth { get; set; }
        public Double m_dbOblongColumnTransverseWidth { get; set; }
        public int m_intOblongOuterZoneColumnLongitudinalBarNumber { get; set; }
        public int m_intOblongOuterZoneColumnNumberOfBars { get; set; }
        public int m_intOblongInnerZoneColumnLongitudinalBarNumber { get; set; }
        public int m_intOblongInnerZoneColumnNumberOfBars { get; set; }
        public int m_intOblongColumnTransverseBarNumber { get; set; }
        public Double m_dbOblongColumnTransverseReinforcementSpacing { get; set; }

        /// <summary>
        /// Three independent bools; turning the jacket off leaves its thickness and the confinement
        /// and fiber flags unchanged.
        /// </summary>
        public bool m_blActivateSteelJacket { get; set; }
        public Double m_dbSteelJacketThickness { get; set; }
        public bool m_blConsiderJacketConfinement { get; set; }
        public bool m_blConsiderJacketAsFibers { get; set; }

        public string m_strLeftAbutmentShaftSectionName { get; set; }
        public string m_strRightAbutmentShaftSectionName { get; set; }
        
        public Double[] m_dbMultiSpanDeckHingeBearingYieldForce { get; set; }
        public bool m_blMultiSpanDeckHingeBearingCouple2Directions { get; set; }
        public bool m_blManuallyModifyConcreteProperties { get; set; }
        public Double m_dbJacketSteelUnitWeight { get; set; }
        public Double m_dbJacketSteelYieldStrength { get; set; }
        /// <summary>
        /// Both material groups below are stored whatever this selector holds, and nothing rejects
        /// a value outside the two listed.
        /// </summary>
        public int m_intJacketSteelMaterialType { get; set; } // Menegotto1973 = 0, Abdel2003 = 1
        public Double m_dbJacketSteelYoungsModulus { get; set; }
        public Double m_dbJacketSteelStrainHardeningRatio { get; set; }

        //  m_intJacketSteelMaterialType = Menegotto1973
        // R0:    Parameter that controls the transition from elastic to plastic branch
        // cR1:   Parameter that controls the transition curves from elastic to plastic branch
        // cR2:   Parameter that controls the transition curves from elastic to plastic branch
        public Double m_dbJacketSteel02_R0 { get; set; }
        public Double m_dbJacketSteel02_cR1 { get; set; }
        public Double m_dbJacketSteel02_cR2 { get; set; }
        /// <summary>
        /// The strain limit is grouped with the Menegotto1973 parameters but, like them, is kept
        /// whichever material type is chosen.
        /// </summary>
        public Double m_dbJacketSteelStrainLimit { get; set; }

        //  m_intJacketSteelMaterialType = Abdel2003
        public Double m_dbJacketReinforcingSteelUltimateStress { get; set; }
        /// <summary>
        /// Separate from m_dbJacketSteelYoungsModulus above, so either modulus can change without
        /// the other.
        /// </summary>
        public Double m_dbJacketReinforcingSteelYoungModulus { get; set; }
        public Double m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening { get; set; }
        public Double m_dbJacketReinforcingSteelStrainAtInitStrainHardening { get; set; }
        public Double m_dbJacketReinforcingSteelStrainAtPeakStress { get; set; }

        /// <summary>
        /// Behaves like the two soil-spring collections above: null and duplicates are accepted,
        /// and its size is tied to no count.
        /// </summary>
        public StringCollection m_strArrVerticalSoilSpringInfo { get; set; }
        public string m_strUsertz { get; set; }
        public string m_strUserQz { get; set; }
        /// <summary>
        /// The lists have no initializer; the getter returns the list itself, so Add, Remove or
        /// Clear change stored state without the setter.
        /// </summary>
        public List<PILEFOUNDATION> m_lstPileFoundation { get; set; }
        public List<QZSOILSPRING> m_lstQzSoilSprings { get; set; }

        public string m_strLeftAbutmentStemwallSectionName { get; set; }
        public string m_strRightAbutmentStemwallSectionName { get; set; }

        public Double m_dbPileTopVerticalLoad { get; set; }

        public List<BENTCAP> m_lstBentcaps { get; set; }
        public List<DECK> m_lstDecks { get; set; }
        public List<SECTION> m_lstSections { get; set; }
        public List<SPANSECTIONS> m_lstSpanSections { get; set; }
        public List<BENTSECTIONS> m_lstBentSections { get; set; }
        public List<FOUNDATIONMATRIX> m_lstFoundationMatrices { get; set; }
        public List<MULTILINEARMAT> m_lstMultiLinearMats { get; set; }
        public List<PILECAP> m_lstPilecap { get; set; }

        public bool m_blAutomaticSwitchTimeIntegration { get; set; }

        public List<BENTMESHDATA> m_lstBentMeshData { get; set; }

        public Double m_dbColumnTopRigidLinkHeight { get; set; }
        public bool m_blPDelta { get; set; }
        public bool m_blIncludeRayleighDampingForAbutmentModel { get; set; }

        // Soil spring time-history input option
        public int m_intSoilSpringTimeHistoryInputType { get; set; }

        /// <summary>
        /// Independent flags, so none, one, two or all three directions can be true at once.
        /// </summary>
        public bool m_blSoilSpringTimeHistoryInputDirectionX { get; set; }
        public bool m_blSoilSpringTimeHistoryInputDirectionY { get; set; }
        public bool m_blSoilSpringTimeHistoryInputDirectionZ { get; set; }

        public int m_intSoilSpringTimeHistoryInputLayoutType { get; set; }

        public List<TIMEHISTORYFUNCTION> m_lstTimeHistoryFunctions { get; set; }

        public List<SOILSPRINGTIMEHISTORYINPUTLAYOUT> m_lstSoilSpringTimeHistoryInputLayout { get; set; }
        public List<SOILSPRINGTIMEHISTORYINPUTBENT> m_lstSoilSpringTimeHistoryInputBent { get; set; }
        /// <summary>
        /// A jagged array of rectangular string arrays; each outer entry has its own shape or may
        /// be null, and indexing a null entry throws NullReferenceException.
        /// </summary>
        public string[][,] m_strSoilSpringNodeTimeHistoryInputFunctionNames { get; set; }

        public List<DISPHISTINFO> m_lstDispHistInfo { get; set; }

        public bool m_blTclUseSI { get; set; }
        /// <summary>
        /// A plain bool: assigning it neither builds nor clears the mesh arrays below, and filling
        /// them does not set it.
        /// </summary>
        public bool m_blMeshGenerated { get; set; }

        // Unit conversion
        public Double kPaTopsf { get; set; }
        /// <summary>
        /// Each direction is its own settable Double; assigning mToft leaves ftTom unchanged, so a
        /// pair stays reciprocal only if both are set together.
        /// </summary>
        public Double psfTokPa { get; set; }
        public Double kPaToksf { get; set; }
        public Double ksfTokPa { get; set; }
        public Double kPaTopsi { get; set; }
        public Double psiTokPa { get; set; }
        public Double kPaToksi { get; set; }
        public Double ksiTokPa { get; set; }
        public Double mToft { get; set; }
        public Double ftTom { get; set; }
        public Double m2Toft2 { get; set; }
        public Double ft2Tom2 { get; set; }
        public Double m4Toft4 { get; set; }
        public Double ft4Tom4 { get; set; }
        public Double mToin { get; set; }
        public Double inTom { get; set; }
        public Double kNTokip { get; set; }
        public Double kipTokN { get; set; }
        public Double kNmTokipft { get; set; }
        public Double kipftTokNm { get; set; }
        public Double kNmTokipin { get; set; }
        public Double kipinTokNm { get; set; }
        public Double ton_m3Topcf { get; set; }
        public Double pcfToton_m3 { get; set; }
        public Double kN_m3Topcf { get; set; }
        public Double pcfTokN_m3 { get; set; }
        public Double MgTolbm { get; set; }
        public Double lbmToMg { get; set; }
        public Double kg_m3Topcf { get; set; }
        public Double pcfTokg_m3 { get; set; }
        public Double kN_mTokip_ft { get; set; }
        public Double kip_ftTokN_m { get; set; }
        public Double kN_mTokip_in { get; set; }
        public Double kip_inTokN_m { get; set; }
        public Double ton_mTokip_ft { get; set; }
        public Double kip_ftToton_m { get; set; }

        /// <summary>
        /// Undeformed and deformed coordinates are separate arrays, and the node count below is its
        /// own int; a count of 10 beside an 8-row array is stored without complaint.
        /// </summary>
        public Double[,] m_dbBeamCoor { get; set; }
        public Double[,] m_dbDeformedBeamCoor { get; set; }
        public int m_intNumBeamNodes { get; set; }

        /// <summary>
        /// Each mesh group pairs an int count with an array; the count is a stored value, not read
        /// from GetLength(0).
        /// </summary>
        public int m_intNumMultiSpanColumnNodes { get; set; }
        public Double[,] m_dbMultiSpanColumnNodeCoor { get; set; }

        public int m_intNumMultiSpanColumnElements { get; set; }
        public int[,] m_intMultiSpanColumnElementNodes { get; set; }

        public int m_intNumMultiSpanBentcapNodes { get; set; }
        public Double[,] m_dbMultiSpanBentcapNodeCoor { get; set; }

        public int m_intNumMultiSpanBentcapElements { get; set; }
        public int[,] m_intMultiSpanBentcapElementNodes { get; set; }

        public int m_intNumMultiSpanDeckNodes { get; set; }
        public Double[,] m_dbMultiSpanDeckNodeCoor { get; set; }

        public int m_intNumMultiSpanDeckElements { get; set; }
        public int[,] m_intMultiSpanDeckElementNodes { get; set; }

        public int m_intMultiSpanLeftDeckendNodeNo { get; set; }
        public int m_intMultiSpanRightDeckendNodeNo { get; set; }
        public int m_intMultiSpanLeftAbutNodeNo { get; set; }
        public int m_intMultiSpanRightAbutNodeNo { get; set; }

        public Double m_dbRightAbutCurveAngle { get; set; } // (deg)
        
        public int m_intNumMultiSpanTiedNodes { get; set; }
        public int[,] m_intMultiSpanTiedNodes { get; set; }

        /// <summary>
        /// These totals are stored, not sums of the group counts, so adding a group's nodes without
        /// updating them leaves them stale.
        /// </summary>
        public int m_intNumMultiSpanNodes { get; set; }
        public int m_intNumMultiSpanElements { get; set; }

        public int m_intNumNodesEachColumn { get; set; }

        public int m_intNumColumnEles { get; set; }
        public int[,] m_intColumnEles { get; set; }

        public int m_TotalPileCapLinks { get; set; }
        /// <summary>
        /// Follows the same count-plus-array pattern without the type prefix; the count is not
        /// derived from the array.
        /// </summary>
        public int[,] m_ElePileCapLink { get; set; }

        public int m_intNumMultiSpanBaseNodes { get; set; }
        public int[] m_intMultiSpanBaseNodes { get; set; }

        public int m_intNumMultiSpanLeftDeckendNodes { get; set; }
        public Double[,] m_dbMultiSpanLeftDeckendNodeCoor { get; set; }

        public int m_intNumMultiSpanLeftDeckendElements { get; set; }
        public int[,] m_intMultiSpanLeftDeckendElementNodes { get; set; }

        public int m_intNumMultiSpanRightDeckendNodes { get; set; }
        public Double[,] m_dbMultiSpanRightDeckendNodeCoor { get; set; }

        public int m_intNumMultiSpanRightDeckendElements { get; set; }
        public int[,] m_intMultiSpanRightDeckendElementNodes { get; set; }

        public int m_intNumMultiSpanLeftAbutNodes { get; set; }
        public Double[,] m_dbMultiSpanLeftAbutNodeCoor { get; set; }

        public int m_intNumMultiSpanLeftAbutElements { get; set; }
        public int[,] m_intMultiSpanLeftAbutElementNodes { get; set; }

        public int m_intNumMultiSpanRightAbutNodes { get; set; }
        public Double[,] m_dbMultiSpanRightAbutNodeCoor { get; set; }
        public int m_intNumMultiSpanRightAbutElements { get; set; }
        public int[,] m_intMultiSpanRightAbutElementNodes { get; set; }

        public int m_intNumMultiSpanSoilSpringNodes { get; set; }
        public Double[,] m_dbMultiSpanSoilSpringCoor { get; set; }
        public int m_intNumMultiSpanSoilSpringElements { get; set; }
        public int[,] m_intMultiSpanSoilSpringElementNodes { get; set; }

        public int m_intNumMultiSpanPileElements { get; set; }
        public int[,] m_intMultiSpanPileElementNodes { get; set; }

        public int m_intNumMultiSpanPileHeadNodes { get; set; }
        public int[,] m_intMultiSpanPileHeadColumnBaseNodes { get; set; }
        public int[] m_intMultiSpanPileToeNodes { get; set; }

        public int m_intNumMultiSpanBentcapConnectionNodes { get; set; }
        public int m_intNumMultiSpanBentcapConnectionElements { get; set; }
        public int[,] m_intMultiSpanBentcapConnectionElementNodes { get; set; }
        public int m_intNumMultiSpanBentcapConnectionSpringElements { get; set; }
        public int[,] m_intMultiSpanBentcapConnectionSpringElementNodes { get; set; }

        /// <summary>
        /// The maximum and total are stored, not derived from the per-bent array below; per-bent
        /// counts of 3, 5 and 4 match a maximum of 5 and a total of 12 only if the assigning code
        /// sets them so.
        /// </summary>
        public int m_intMultiSpanMaxNumOfSoilSpringDepths { get; set; }
        public int m_intMultiSpanTotalNumOfSoilSpringDepthsForBents { get; set; }
        public int[] m_intMultiSpanNumOfSoilSpringDepths { get; set; }
        public int[] m_intMultiSpanNumOfSoilSpringDepths_AllBentsAndAbutments { get; set; }
        /// <summary>
        /// Rectangular, so every row has the same width; with a width equal to the maximum count
        /// above, rows with fewer depths leave trailing cells unused.
        /// </summary>
        public Double[,] m_dbMultiSpanSoilSpringDepths { get; set; }

        public int m_intMultiSpanTotalNumOfPileElements { get; set; }

        /// <summary>
        /// The left abutment repeats the count-and-array pattern with its own counts, so bent and
        /// abutment figures stay apart.
        /// </summary>
        public int m_intNumMultiSpanLeftAbutSoilSpringNodes { get; set; }
        public Double[,] m_dbMultiSpanLeftAbutSoilSpringCoor { get; set; }
        public int m_intNumMultiSpanLeftAbutSoilSpringElements { get; set; }
        public int[,] m_intMultiSpanLeftAbutSoilSpringElementNodes { get; set; }

        public int m_intNumMultiSpanLeftAbutPileElements { get; set; }
        public int[,] m_intMultiSpanLeftAbutPileElementNodes { get; set; }
        public int m_intNumMultiSpanLeftAbutPileToeNodes { get; set; }
        public int[] m_intMultiSpanLeftAbutPileToeNodes { get; set; }

        /// <summary>
        /// A stored int like the left-abutment count, computed from no array.
        /// </summary>
        public int m_intNumMultiSpanRightAbutSoilSpringNodes { get; set; }
    }
}
