using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Media.Media3D;

// Office interop libraries
using Microsoft.Office.Interop.Word;
// OpenTK
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

namespace DormeRex
{
    public partial class DormeRexDoc
    {
        //---------------------------------------------------------------------
        // Following the DormeRex code for layout                            //
        //---------------------------------------------------------------------

        // Right Abutment nodes including pile, soil spring
        public double[,] m_dbMultiSpanRightAbutSoilSpringCoor { get; set; }
        public int m_intNumMultiSpanRightAbutSoilSpringElements { get; set; }
        public int[,] m_intMultiSpanRightAbutSoilSpringElementNodes { get; set; }
        public int m_intNumMultiSpanRightAbutPileElements { get; set; }
        public int[,] m_intMultiSpanRightAbutPileElementNodes { get; set; }
        public int m_intNumMultiSpanRightAbutPileToeNodes { get; set; }
        public int[] m_intMultiSpanRightAbutPileToeNodes { get; set; }

        // Deck elements of plastic hinge
        public int m_intNumMultiSpanDeckHingeElement { get; set; }
        public int[,] m_intMultiSpanDeckHingeElementNodes { get; set; }

        // Deck elements of bumper (deck-right abutment contact model)
        public int m_intNumMultiSpanDeckHingeLinkElement { get; set; }
        public int[,] m_intMultiSpanDeckHingeLinkElementNodes { get; set; }

        // Deck-cable-deck hinge
        public int m_intNumMultiSpanDeckHingeCableElement { get; set; }
        public int[,] m_intMultiSpanDeckHingeCableElementNodes { get; set; }

        // Orientation of the three hinges at both abutments and the
        // central two hinges at the deck midspan.
        // "1" for transverse, "0" for vertical, "-1" for longitudinal.
        public double[,] m_dbMultiSpanDeckHingeOrientation { get; set; }

        // Isolation bearing at the abutment
        public int m_intNumMultiSpanIsolationBearingElement { get; set; }
        public int[,] m_intNumMultiSpanIsolationBearingElementNodes { get; set; }

        // Isolation bearing including link
        public int m_intNumMultiSpanIsolationBearingLinkElement { get; set; }
        public int[,] m_intNumMultiSpanIsolationBearingLinkElementNodes { get; set; }

        // Number of steel01 uniaxial material integration points of plastic hinge
        public int m_intNumIntPointsColumn { get; set; }

        // Number of elements between soil springs
        public int m_intNumberOfPileElementsBetweenSoilSprings { get; set; }

        // "a" for sectionAggregator material, "r" for resetStrain material, "t" for not using scour-fatigue material
        public int[,] m_intPlasticHingeStatus { get; set; }

        // My new design for knowing the exact pier number that a romm-around column belong to
        public int[] m_intColumnElementColNo { get; set; }
        public int[] m_intColumnElementColGlobalNo { get; set; }

        // longitudinal steel ratio of RoundColumn sections
        public double m_dbRecColumnLongitudinalReinforcingRatio { get; set; }
        // transverse steel ratio of RoundColumn sections
        public double m_dbRecColumnTransverseReinforcingRatio { get; set; }

        // Input to OutputFile.cs
        public double[,] m_dbMultiSpanColumnNodeHeights { get; set; }
        public double[] m_dbMultiSpanColumnTopElevation { get; set; }

        public int m_intMultiMotion_numMotions { get; set; }
        public StringCollection m_strArrMultiMotion_motionDirs { get; set; }
        public StringCollection m_strArrMultiMotion_motionNames { get; set; }
        public int[] m_intMultiMotionMotion_numOfPoints { get; set; }
        public double[] m_dbMultiMotionMotion_timeStep { get; set; }
        public int[] m_intMultiMotionMotion_numOfSteps { get; set; }
        public int m_intMultiMotion_currDisplayedMotion { get; set; }
        // bin data
        public StringCollection m_strArrMultiMotion_binDirs { get; set; }
        public StringCollection m_strArrMultiMotion_binNames { get; set; }
        // earthquake data
        public StringCollection m_strArrMultiMotion_earthquakeDirs { get; set; }
        public StringCollection m_strArrMultiMotion_earthquakeNames { get; set; }

        public int[] m_intMultiMotionMotion_Selected { get; set; }
        public int m_intMultiMotionMotion_numOfSelected { get; set; }
        public int m_intCurrentMotion { get; set; }

        //---------------------------------------------------------------------
        // Variables from the OpenSees open source code                      //
        //---------------------------------------------------------------------
        // Concrete variables (unconfined and confined) of the core section
        public double m_dbCoreConcreteYoungsModulus { get; set; }
        public double m_dbCoreConcreteCompressiveStrength { get; set; }
        public double m_dbCoreConcreteStrain { get; set; }
        public double m_dbCoreConcreteCrushingStrength { get; set; }

        // Concrete variables (unconfined and unconfined) of the cover section
        public double m_dbCoverConcreteYoungsModulus { get; set; }
        public double m_dbCoverConcreteCompressiveStrength { get; set; }
        public double m_dbCoverConcreteCrushingStrength { get; set; }

        //---------------------------------------------------------------------
        // Bridge behaivor output variables                                 //
        //---------------------------------------------------------------------
        // Time histories
        public double[] m_dbTimeHist { get; set; }

        // Total number of time steps
        public int m_intNumOutSteps { get; set; }
        // Total number of time steps of which the bridge behavior has been computed
        public int m_intNumOutStepsActual { get; set; }

        // Nodal output
        // Dimension: nodes x time steps
        public double[,] m_dbDisp { get; set; }
        public double[,] m_dbDispGrav { get; set; }
        public double[,] m_dbDeckDisp { get; set; }
        public double[,] m_dbDeckAcc { get; set; }

        public double[,] m_dbColumnDisp { get; set; }
        public double[] m_dbColumnDispGrav { get; set; }

        // Column force
        public double[,] m_dbColumnForce { get; set; }
        public double[,] m_dbColumnForce2 { get; set; }

        // Column acceleration
        public double[,] m_dbColumnAcc { get; set; }

        // Column section force
        public double[,] m_dbColumnSectionForce { get; set; }
        public double[,] m_dbColumnSectionDeformation { get; set; }

        public double[,] m_dbPileDisp { get; set; }

        // "1st" pile nodal gravity response max (SSI-embedded pile)
        public double[] m_dbPileDispGrav { get; set; }

        // Pile nodal disp. at soil springs
        public double[,] m_dbSoilSpringEndDisp { get; set; }

        // "2nd" pile force
        public double[,] m_dbPileForce { get; set; }
        public double[,] m_dbPileForce2 { get; set; }

        // "3rd" pile acceleration
        public double[,] m_dbPileAcc { get; set; }

        // "4th" pile section force;
        public double[,] m_dbPileSectionForce { get; set; }

        // "5th" Pile section deformation
        public double[,] m_dbPileSectionDeformation { get; set; }

        // Input motions
        // Dimension: direction x time steps
        public double[,] m_dbPGA { get; set; }
        public double[,] m_dbPGV { get; set; }
        public double[,] m_dbPGD { get; set; }
        public double[,] m_dbSMD { get; set; }
        public double[,] m_dbCAV { get; set; }
        public double[,] m_dbAriasBracketed { get; set; }
        public double[,] m_dbSa { get; set; }
        public double[,] m_dbSv { get; set; }
        public double[,] m_dbSd { get; set; }
        public double[,] m_dbPSa { get; set; }
        public double[,] m_dbPSv { get; set; }
        public double[,] m_dbDS_Lambda { get; set; }
        public double[,] m_dbDS_Beta { get; set; }

        // PBEE parameters
        public double[,] m_dbPBEERepair_DS { get; set; }
        // Production rates
        public double[] m_dbPBEEProductionRates_Mean { get; set; }
        public double[] m_dbPBEEProductionRates_StdDev { get; set; }

        // Unit costs for reinforced concrete pile, column, bearing, and abutment
        public double[] m_dbPBEEUnitCosts_Mean { get; set; }
        public double[] m_dbPBEEUnitCosts_StdDev { get; set; }

        // Emission factors of CO2 (kg/MJ)
        public double[] m_dbPBEEEmissionFactors_Mean { get; set; }
        public double[] m_dbPBEEEmissionFactors_StdDev { get; set; }

        public double[,] m_dbHazardLevels { get; set; }

        public double[] m_dbDisaggIM { get; set; }

        /// <summary>
        /// Three-index form, paired with a two-index SRSS array that holds the combined value.
        /// </summary>
        public double[,,] m_dbMaxDriftRatio { get; set; }
        public double[,] m_dbMaxDriftRatioSRSS { get; set; }

        public double[,,] m_dbResidualDriftRatio { get; set; }
        public double[,] m_dbResidualDriftRatioSRSS { get; set; }

        public double[,,] m_dbMaxPilecapDisp { get; set; }
        public double[,] m_dbMaxPilecapDispSRSS { get; set; }

        public double[,,] m_dbResidualPilecapDisp { get; set; }
        public double[,] m_dbResidualPilecapDispSRSS { get; set; }

        public double[,,] m_dbMaxPilecapAcc { get; set; }
        public double[,] m_dbMaxBridgeAcc { get; set; }
        public double[,] m_dbMaxBridgeDisp { get; set; }
        public double[,] m_dbMaxFreefieldAcc { get; set; }

        public int m_intFreefieldNode { get; set; }
        public double[,] m_dbFreefieldAcc { get; set; }
        public double[,] m_dbFreefieldDisp { get; set; }
        public double[,] m_dbInputAcc { get; set; }

        public double[,] m_dbMaxPilecapAccSRSS { get; set; }

        public double[,,] m_dbResidualPilecapAcc { get; set; }
        public double[,] m_dbResidualPilecapAccSRSS { get; set; }
        /// <summary>
        /// One entry per motion, kept alongside the other multi-motion per-motion arrays.
        /// </summary>
        public int[] m_intMultiMotion_runDone { get; set; }

        public double[,] m_dbMaxRelDeckAbutDisp { get; set; }
        public double[] m_dbMaxRelDeckAbutDispSRSS { get; set; }

        public double[,] m_dbResidualRelDeckAbutDisp { get; set; }
        public double[] m_dbResidualRelDeckAbutDispSRSS { get; set; }


        public double[,] m_dbMaxBearingDisp { get; set; }
        public double[] m_dbMaxBearingDispSRSS { get; set; }

        public double[,] m_dbResidualBearingDisp { get; set; }
        public double[] m_dbResidualBearingDispSRSS { get; set; }

        public double[,] m_dbMaxApproachDisp { get; set; }
        public double[] m_dbMaxApproachDispSRSS { get; set; }

        public double[,] m_dbResidualApproachDisp { get; set; }
        public double[] m_dbResidualApproachDispSRSS { get; set; }

        public double[,] m_dbMaxAbutFoundDisp { get; set; }
        public double[] m_dbMaxAbutFoundDispSRSS { get; set; }

        public double[,] m_dbResidualAbutFoundDisp { get; set; }
        public double[] m_dbResidualAbutFoundDispSRSS { get; set; }

        public double[,,] m_dbMaxColForces { get; set; }
        public double[,,] m_dbMaxColBendingMoments { get; set; }
        public double[,,] m_dbMaxColBaseForces { get; set; }
        public double[,,] m_dbMaxColBaseBendingMoments { get; set; }
        public double[,] m_dbMaxAbutForces { get; set; }

        // response for second trancient loading
        public double[,] m_dbDisp2 { get; set; }
        public double[,] m_dbDispGrav2 { get; set; }
        public double[,] m_dbColumnDisp2 { get; set; }
        public double[] m_dbColumnDispGrav2 { get; set; }
        public int[,] m_intPilePlasticHinge2 { get; set; }
        public int[,] m_intPlasticHingeStatus2 { get; set; }
        public double[,] m_dbColumnAcc2 { get; set; }
        public double[,] m_dbColumnForceII { get; set; }
        public double[,] m_dbColumnForce2II { get; set; }
        public double[,] m_dbColumnSectionForce2 { get; set; }
        public double[,] m_dbColumnSectionDeformation2 { get; set; }

        public double[] m_dbTimeHist2 { get; set; }

        // Radius of circular curve (relevant only for curved bridges)
        public double m_dbMultiSpanCurveRadius { get; set; }
        // Newly input by user in the GUI.
        public double m_intMultiSpanCurveDirection { get; set; }

        public int m_intMultiMotion_currNum { get; set; }
        /// <summary>
        /// Per-motion run and thread flags, sized with the multi-motion count.
        /// </summary>
        public int[] m_intMultiMotion_RunningMotionFlag { get; set; }
        public int[] m_intMultiMotion_RunningThreadFlag { get; set; }
        public int[] m_intMultiMotion_currRunningNum { get; set; }

        // Section Modulus
        public double m_dbIy { get; set; }
        public double m_dbIz { get; set; }

        // Young's Modulus
        public double m_dbE { get; set; }

        // Shear Modulus
        public double m_dbG { get; set; }

        // Hyperbolic gap abutment backbone of back wall - soil
        public double m_dbHyperbolicGapAbutModelymax { get; set; }
        // Hyperbolic gap abutment backbone of back wall - soil
        public double m_dbHyperbolicGapAbutModelK50 { get; set; }

        // Hyperbolic gap abutment backbone of back wall - soil
        // Only used in OpenSees > 3.2.01
        public double m_dbHyperbolicGapAbutModelFult { get; set; }

        // Effective abutment yield displacement
        public double m_dbEffAbutYieldDisp { get; set; }
        // Effective abutment stiffness reduction factor
        public double dbESACurrAbutStiffReductionFactor { get; set; }

        public bool m_blActivateHyperbolicGapAbutModel { get; set; }

        // Column area mass 
        public double m_dbColumnAreaMass { get; set; }

        // Column Polar moment of inertia (m^4)
        // Parameter value only valid when m_intBeamElementType < 20 and ConcentratedPlasticity is adopted.
        public double m_dbColumnJ { get; set; }

        // True: Data of the bent is ready to be overwritten in a later motion run
        // False: Data of the bent in the next run would be PGA-contaminated
        //        (i.e., only spanwise response)
        public bool m_blBentDataReady { get; set; }

        // Comparison model data
        public int m_intNumCompareModels { get; set; }
        public string[] m_strCompareModelFile { get; set; }
        public bool[] m_blCompareModel { get; set; }

        // =====================================
        // Booleans to indicate an exisiting output file
        // =====================================

        // Single Motion Run
        public bool m_blOutputBridgeEDPOpened { get; set; }
        public bool m_blOutputBridgePeakAccOpened { get; set; }
        public bool m_blOutputBridgeMaxForcesOpened { get; set; }
        public bool m_blOutputDeformedMeshOpened { get; set; }
        public bool m_blOutputDeckResponseHistoryOpened { get; set; }
        public bool m_blOutputColumnResponseProfileOpened { get; set; }
        public bool m_blOutputColumnResponseHistoryOpened { get; set; }
        public bool m_blOutputColumnResponseRelationshipOpened { get; set; }
        //output bent abutment response history
        public bool m_blOutputAbutmentResponseHistoryOpened { get; set; }
        //output soil spring response history
        public bool m_blOutputSoilSpringResponseHistoryOpened { get; set; }
        // output hinge response history
        public bool m_blOutputDeckHingeResponseHistoryOpened { get; set; }
        // output isolation bearing response history
        public bool m_blOutputIsolationBearingResponseHistoryOpened { get; set; }

        // MultiMotion Run
        public bool m_blMultiMotionOutputDataReady { get; set; }
        public bool m_blMultiMotionOutputDataReady_MaxDispAndAcc { get; set; }
        public bool m_blMultiMotionOutputDataReady_MaxShearAndMoment { get; set; }

        // output longitudinal and transverse ESA 
        public bool m_blOutputLongitudinalESAResponseOpened { get; set; }
        public bool m_blOutputTransverseESAResponseOpened { get; set; }
        //output foundation matrix response history
        public bool m_blOutputFoundationMatrixResponseHistoryOpened { get; set; }

        public bool m_blSingleOutputDataReady { get; set; }

        // abutment response at left,right abutments and two column bases
        public double[,] m_dbAbutmentDisp { get; set; }
        public double[,] m_dbAbutmentForce { get; set; }
        // soil spring response at left,right abutments and pier soil springs
        public double[,] m_dbSoilSpringDisp { get; set; }
        public double[,] m_dbSoilSpringForce { get; set; }
        public int m_intTotalNumberOfSoilSprings { get; set; }

        // output SDC pier longitudinal and transverse ESA informations
        // foundation matrix response at four corners of a bent foundation
        public double[,] m_dbFoundationMatrixDisp { get; set; }
        public double[,] m_dbFoundationMatrixForce { get; set; }
        public int m_intTotalNumberOfFoundationMatrices { get; set; }

        // deck hinge response at left abutment,pier and right abutment
        public double[,] m_dbDeckHingeDisp { get; set; }
        public double[,] m_dbDeckHingeForce { get; set; }
        public int m_intTotalNumberOfDeckHingeOutput { get; set; }

        // isolation bearing response at left abutment and right abutment
        public double[,] m_dbIsolationBearingDisp { get; set; }
        public double[,] m_dbIsolationBearingForce { get; set; }
        public int m_intTotalNumberOfIsolationBearingOutput { get; set; }

        // updated in CPlasticHingeAssignmentDlg
        public int m_intNumBridgeNodes { get; set; }

        // 0=UDCModal, 1=UDCOnly
        public int m_intQuickCheckAnalysisType { get; set; }
        public double[] m_dbNaturalFrequencies { get; set; }

        // 0=UDCModal, 1=UDCOnly
        public int m_intEquivalentStaticAnalysisType { get; set; }

        // No longer in GUI
        public bool m_blActivateSoilSprings { get; set; }

        // Maximum accelerations for each direction generated by the equivalent static analysis.
        public double[,] m_dbMaxInputAcc { get; set; }

		public int m_intBeamElementType { get; set; }
		public double m_dbColumnHeight { get; set; }
		public int m_intNumActual { get; set; }

		// Bins
		public int[] m_intBinFirstMotion { get; set; }

		public int m_intMultiSpanNumberofSoilSprings { get; set; }

		public int m_intPointLoadNode { get; set; }

		// Deck dimensions
		public double m_dbDeckLength { get; set; }
		public double m_dbDeckWidth { get; set; }
		public double m_dbDeckDepth { get; set; }

		// Element type
		public int m_intColumnElementType { get; set; }
		public int m_intPileElementType { get; set; }

		public bool m_blLinearDeck { get; set; }
		public bool m_blLinearBentcap { get; set; }

		public int m_intBeamSectionNint { get; set; }

		// Springs & Vertical Bearings
		public double m_dbSpringModelSoilMass { get; set; }
		public double m_dbSpringModelGap { get; set; }

		// SDC 2010 Sand p-y model
		public double m_dbSDC2010SandModelSoilMassDensity { get; set; }
		public double m_dbSDC2010SandModelSoilVs { get; set; }
		public double m_dbSDC2010SandModelEmbankmentSlope { get; set; }

		public bool m_blDisplayFinalStepOnly { get; set; }

		//plastic hinge status[Bent#][Column#]
		//=0 : ConcentratedPlasticity
		//=1 : ForceBeamColumnUserSectionFixedBase
		public int[,] m_intColumnPlasticHinge { get; set; }

		public double m_dbBearingPadVerticalGap { get; set; }

		public double[] m_dbAccTimeX { get; set; }
		public double[] m_dbAccValueX { get; set; }
		public double[] m_dbAccTimeY { get; set; }
		public double[] m_dbAccValueY { get; set; }
		public double[] m_dbAccTimeZ { get; set; }
		public double[] m_dbAccValueZ { get; set; }

		public string m_strReportFileFullPath { get; set; }
		public string m_strReportFilename { get; set; }

		/// <summary>
		/// Word interop application and document used when writing the report. Both are COM
		/// objects.
		/// </summary>
		public _Application m_oWord { get; set; }
		public _Document m_oDoc { get; set; }

		public double m_dbReportXAxisSize { get; set; }
		public double m_dbReportYAxisSize { get; set; }
		public string m_strReportPlotFontSize { get; set; }

		// From CDormeRexDrawing and DormeRexLayoutAndDefineBridge and related dialog boxes

		public double[] m_dbMultiSpanBentBearings { get; set; }	// m_dbMultiSpanBentBearings[bentNumber]

		public double m_dbAlignmentRotationAngle { get; set; }
		public bool m_blUseOldBeamWithHinges { get; set; }

		public int[] m_intColumnElementSectionNo { get; set; }
		public int[] m_intColumnElementUsingSteelJacket { get; set; }
		public int[] m_intColumnElementBentNo { get; set; }
		public int[] m_intBentcapElementBentNo { get; set; }
		/// <summary>
		/// Indexed from 0 over bent pile elements only. Abutment pile elements have no entry here.
		/// </summary>
		public int[] m_intPileElementSectionNo { get; set; }
		public int[] m_ElePileCapLinkTag { get; set; }

		public int m_intTotalNumberOfColumns { get; set; }
		/// <summary>
		/// Per column across all bents, in bent-then-column order.
		/// </summary>
		public int[] m_intColumnBentNo { get; set; }
		public int[] m_intColumnSectionNo { get; set; }
		public int[] m_intEachColumnConnectionType { get; set; }
		public double[] m_dbEachColumnHeight { get; set; }

		public int m_intTotalNumberOfBentcapSegments { get; set; }

		public int m_intDeckStartNodeNo { get; set; }

		public int[] m_intHingeElementBentNo { get; set; }
		public int[] m_intHingeCableElementBentNo { get; set; }
		public double[,] m_dbDeckForce { get; set; }
		public double[,] m_dbDeckForce2 { get; set; }

		// abutment response at left,right abutments and two column bases  
		public double[,] m_dbAbutDisp { get; set; }
		public double[,] m_dbAbutAcc { get; set; }

		/// <summary>
		/// Maps every column element, column and bent pile element to an index in m_lstSections,
		/// and sets how many section outputs each element records. Fiber sections use
		/// m_intNumFiberSectionOut, user-defined moment-curvature sections use
		/// m_intNumMultiLinearSectionOut, and linear columns use 0. The linear check always runs
		/// after the moment-curvature check, so a section flagged both ways gets 0.
		/// </summary>
		public void CalculateColumnElementSectionNo()
		{
			// Section names are copied into an array so that Array.IndexOf can turn a name into a
			// list index. With duplicate names, the first match wins. A name that is not in the
			// list gives -1, which is not a valid index into m_lstSections.
			string[] strSectionNo = null;
			strSectionNo = new string[m_lstSections.Count];
			for (int i = 0; i < m_lstSections.Count; i++)
			{
				strSectionNo[i] = m_lstSections[i].m_strName;
			}
			m_intColumnElementSectionNo = new int[m_intNumMultiSpanColumnElements];
			m_intColumnSectionNo = new int[m_intTotalNumberOfColumns];

			// Every element starts with the fiber output count. In the non-uniform branch,
			// elements past the last one the bent loop reaches keep this default.
			m_intNumColumnSectionOut = new int[m_intNumMultiSpanColumnElements];
			for (int i = 0; i < m_intNumMultiSpanColumnElements; i++)
			{
				m_intNumColumnSectionOut[i] = m_intNumFiberSectionOut;
			}
			int nSectionIndex, nNumSecOutput, kk3, kk4;
			nNumSecOutput = 0;
			kk3 = 0;
			kk4 = 0;
			// Layout 0 gives every column and every column element the single uniform section.
			if (m_intUniformColumnLayout == 0)
			{
				nSectionIndex = Array.IndexOf(strSectionNo, m_strUniformColumnSectionName);
				nNumSecOutput = m_intNumFiberSectionOut;
                if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                {
                    nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                }
                // linear column should not be involved in + MomentCurvature
                if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                {
                    nNumSecOutput = 0;
                }
				for (int i = 0; i < m_intNumMultiSpanColumnElements; i++)
				{
					m_intColumnElementSectionNo[i] = nSectionIndex;
					m_intNumColumnSectionOut[i] = nNumSecOutput;
				}
				for (int i = 0; i < m_intTotalNumberOfColumns; i++)
				{
					m_intColumnSectionNo[i] = nSectionIndex;
				}
			}
			else
			{
				// There are m_intNumberOfSpans - 1 bents, so i is the bent index here and in the
				// jacket loop below.
				for (int i = 0; i < m_intNumberOfSpans - 1; i++)
				{
					for (int j = 0; j < m_lstBentMeshData[i].NumberOfColumns; j++)
					{
						nSectionIndex = Array.IndexOf(strSectionNo, m_lstBentSections[i].lstColumnSections[j].ColumnSection);
						nNumSecOutput = m_intNumFiberSectionOut;
                        if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                        {
                            nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                        }
                        // linear column should not be involved in + MomentCurvature
                        if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                        {
                            nNumSecOutput = 0;
                        }
                        // kk4 advances once per column, bent by bent, so m_intColumnSectionNo
                        // follows the same bent-then-column order as m_lstBentMeshData.
                        m_intColumnSectionNo[kk4] = nSectionIndex;
                        kk4++;
                        // kk3 gives each column m_intNumColumnElesAboveGrade consecutive element
                        // slots. For example, bents with 3 and 2 columns and 4 elements each fill
                        // slots 0-19, and column 0 of the second bent starts at slot 12.
                        // m_intNumMultiSpanColumnElements must be at least columns × elements, or
                        // the writes run past the array.
                        for (int k = 0; k < m_intNumColumnElesAboveGrade; k++)
						{
							m_intColumnElementSectionNo[kk3] = nSectionIndex;
							m_intNumColumnSectionOut[kk3] = nNumSecOutput;
							kk3++;
						}
					}
				}
			}

			// Pile section data is built only for foundation type 1. Otherwise
			// m_intPileElementSectionNo and m_intNumPileSectionOut keep whatever they held before.
			if (m_intFoundationType == 1)
			{
				m_intPileElementSectionNo = new int[m_intNumMultiSpanPileElements];
				// m_intNumPileSectionOut holds the left abutment piles first, then the bent piles,
				// then the right abutment piles. For example, with 4, 10 and 4 elements, they sit
				// at 0-3, 4-13 and 14-17. m_intPileElementSectionNo covers only the bent piles,
				// starting at 0.
				m_intNumPileSectionOut = new int[m_intNumMultiSpanLeftAbutPileElements + m_intNumMultiSpanPileElements + m_intNumMultiSpanRightAbutPileElements];
				int isoilspringindex = 0;

				if (m_intUniformColumnLayout == 0)
				{
					nSectionIndex = Array.IndexOf(strSectionNo, m_strUniformShaftSectionName);
					nNumSecOutput = m_intNumFiberSectionOut;
                    if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                    {
                        nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                    }
                    // linear column should not be involved in + MomentCurvature
                    if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                    {
                        nNumSecOutput = 0;
                    }
                    for (int i = 0; i < m_intNumMultiSpanPileElements; i++)
					{
						m_intPileElementSectionNo[i] = nSectionIndex;
						// The offset skips the left abutment block so that bent piles land in the
						// middle block.
						m_intNumPileSectionOut[m_intNumMultiSpanLeftAbutPileElements + i] = nNumSecOutput;
					}
				}
				else
				{
					isoilspringindex = 0;
					for (int j = 0; j < (m_intNumberOfSpans - 1); j++)
					{
						// Bent j reads depth entry j + 1. A bent with one depth or fewer adds no
						// pile elements and does not advance isoilspringindex, so later bents pack
						// in directly after it.
						if (m_intMultiSpanNumOfSoilSpringDepths[j + 1] > 1)
						{
							// Each column has one pile element between each pair of adjacent soil
							// spring depths, which is depths - 1 elements per column.
							for (int i = 0; i < (m_intMultiSpanNumOfSoilSpringDepths[j + 1] - 1) * m_lstBentMeshData[j].NumberOfColumns; i++)
							{
								// Integer division recovers the column from the running element
								// number. For example, with 5 depths there are 4 elements per
								// column, so i = 0-3 is column 0 and i = 4-7 is column 1.
								int iIndex = i / (m_intMultiSpanNumOfSoilSpringDepths[j + 1] - 1);
								nSectionIndex = Array.IndexOf(strSectionNo, m_lstBentSections[j].lstColumnSections[iIndex].ShaftSection);
								nNumSecOutput = m_intNumFiberSectionOut;
                                if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                                {
                                    nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                                }
                                // linear column should not be involved in + MomentCurvature
                                if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                                {
                                    nNumSecOutput = 0;
                                }
                                // isoilspringindex runs across all bents. Its final value must not
                                // exceed m_intNumMultiSpanPileElements.
                                m_intPileElementSectionNo[isoilspringindex] = nSectionIndex;
								m_intNumPileSectionOut[isoilspringindex + m_intNumMultiSpanLeftAbutPileElements] = nNumSecOutput;
								isoilspringindex++;
							}
						}
					}

				}
				// pile in left and right abutment have the same section nums and properties.
				nSectionIndex = Array.IndexOf(strSectionNo, m_strUniformShaftSectionName);
				if (m_intUniformColumnLayout != 0)
				{
					nSectionIndex = Array.IndexOf(strSectionNo, m_strLeftAbutmentShaftSectionName);
				}
				nNumSecOutput = m_intNumFiberSectionOut;
                if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                {
                    nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                }
                // linear column should not be involved in + MomentCurvature
                if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                {
                    nNumSecOutput = 0;
                }
                for (int i = 0; i < m_intNumMultiSpanLeftAbutPileElements; i++)
				{
					// Fills only the leading left abutment block, indices 0 to
					// m_intNumMultiSpanLeftAbutPileElements - 1.
					m_intNumPileSectionOut[i] = nNumSecOutput;
				}
				// right abut
				nSectionIndex = Array.IndexOf(strSectionNo, m_strUniformShaftSectionName);
				if (m_intUniformColumnLayout != 0)
				{
					nSectionIndex = Array.IndexOf(strSectionNo, m_strRightAbutmentShaftSectionName);
				}
				nNumSecOutput = m_intNumFiberSectionOut;
                if (m_lstSections[nSectionIndex].m_blUserDefinedMomentCurvature == true)
                {
                    nNumSecOutput = m_intNumMultiLinearSectionOut; // for user-defined M-kappa
                }
                // linear column should not be involved in + MomentCurvature
                if (m_lstSections[nSectionIndex].m_blLinearColumn == true)
                {
                    nNumSecOutput = 0;
                }
                for (int i = 0; i < m_intNumMultiSpanRightAbutPileElements; i++)
				{
					// The right abutment block starts after both the left abutment and bent pile
					// blocks.
					m_intNumPileSectionOut[i + m_intNumMultiSpanLeftAbutPileElements + m_intNumMultiSpanPileElements] = nNumSecOutput;
				}
			}
			// A new int array starts at 0 for every element, so only elements that fall inside a
			// jacket are set to 1.
			m_intColumnElementUsingSteelJacket = new int[m_intNumMultiSpanColumnElements];
			kk3 = 0;
			// This loop walks bents, columns and elements in the same order as the section loop,
			// so kk3 lines up element for element with m_intColumnElementSectionNo.
			for (int i = 0; i < m_intNumberOfSpans - 1; i++)
			{
				double dbColHeight = m_dbMultiSpanColumnHeights[i];
				double dblocbottom = m_dbMultiSpanJacketBottomLocation[i];
				double dblocTop = m_dbMultiSpanJacketBottomLocation[i] + m_dbMultiSpanJacketLength[i];
				// All elements of a column in bent i share one length, the column height divided
				// by the above-grade element count.
				double dheigheachele = dbColHeight / m_intNumColumnElesAboveGrade;
				for (int j = 0; j < m_lstBentMeshData[i].NumberOfColumns; j++)
				{
					//output column section array
					for (int k = 0; k < m_intNumColumnElesAboveGrade; k++)
					{
						// The element midpoint is measured from the column bottom. For example,
						// height 10 with 5 elements gives midpoints 1, 3, 5, 7 and 9. A jacket at
						// bottom 0 with length 4 covers midpoints 1 and 3, so elements 0 and 1 are
						// jacketed.
						double dmidpoint = (k + 0.5) * dheigheachele;
						//if the element midpoint lies within the jacket
						if (dmidpoint > dblocbottom && dmidpoint < dblocTop)
						{
							m_intColumnElementUsingSteelJacket[kk3] = 1;
						}
						kk3++;
					}
				}
			}
		}

		/// <summary>
		/// Empties every list-based model collection. Scalar and array properties keep their
		/// values, so they must be reset or reassigned separately before a new model is built.
		/// </summary>
		public void ResetListVariables()
        {
            m_lstBentcaps.Clear();
            m_lstDecks.Clear();
            m_lstSections.Clear();
            m_lstSpanSections.Clear();
            m_lstBentSections.Clear();
            m_lstFoundationMatrices.Clear();
            m_lstMultiLinearMats.Clear();
            m_lstPilecap.Clear();
            m_lstBentMeshData.Clear();
            m_lstTimeHistoryFunctions.Clear();
            m_lstSoilSpringTimeHistoryInputBent.Clear();
            m_lstSoilSpringTimeHistoryInputLayout.Clear();
            m_lstPileFoundation.Clear();
            m_lstDispHistInfo.Clear();
            m_lstQzSoilSprings.Clear();
        }


    }

}
