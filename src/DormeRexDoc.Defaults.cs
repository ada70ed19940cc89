/*
 * Resets a DormeRex document to a fixed default bridge model. InitVariables first replaces the
 * model's object lists with new empty ones. When initAll is true it also resets the file-name,
 * path, lock, mesh and 3D-view state. It then overwrites geometry, material, foundation, abutment,
 * analysis, output and unit-conversion settings with constant values. Several assignments copy
 * values set earlier (deck width, column heights, default section names, spring indices), so the
 * order of the statements matters. The method ends by recomputing section properties, running the
 * usage checks and building the displacement-history filename format from the finished state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Media3D;

namespace DormeRex
{
    public partial class DormeRexDoc
    {
        /// <summary>
        /// With initAll false, the file identity, modified flag, model lock, mesh flag and view
        /// offsets and zoom are kept, while every list and every other setting is still reset. With
        /// initAll true those are reset too. m_intVersion is read but never set here, and a value
        /// of 0 selects smaller span and column counts. Arrays such as m_dbMultiSpanLengths, and
        /// the string collections cleared further down, are written by index or cleared rather than
        /// allocated. They must therefore already exist, with at least m_intDormeRexModelSize
        /// slots, or m_intDormeRexModelSize + 1 for the per-bent foundation arrays.
        /// </summary>
        public void InitVariables(bool initAll)
        {
            // New lists are created instead of clearing the old ones, so any reference held
            // elsewhere to a previous list keeps its old contents. The Default*List helpers and
            // the time-history additions below append to these lists, so they must be created
            // before those calls.
            m_lstBentcaps       = new List<BENTCAP>();
            m_lstDecks          = new List<DECK>();
            m_lstSections       = new List<SECTION>();
            m_lstSpanSections   = new List<SPANSECTIONS>();
            m_lstBentSections   = new List<BENTSECTIONS>();
            m_lstFoundationMatrices = new List<FOUNDATIONMATRIX>();
            m_lstMultiLinearMats = new List<MULTILINEARMAT>();
            m_lstPilecap        = new List<PILECAP>();
            m_lstBentMeshData   = new List<BENTMESHDATA>();
            m_lstTimeHistoryFunctions = new List<TIMEHISTORYFUNCTION>();
            m_lstSoilSpringTimeHistoryInputBent = new List<SOILSPRINGTIMEHISTORYINPUTBENT>();
            m_lstSoilSpringTimeHistoryInputLayout = new List<SOILSPRINGTIMEHISTORYINPUTLAYOUT>();
            m_lstPileFoundation = new List<PILEFOUNDATION>();
            m_lstDispHistInfo   = new List<DISPHISTINFO>();
            m_lstQzSoilSprings  = new List<QZSOILSPRING>();
            // Three slots, each left null until something else fills them.
            m_strLowermostDepthDisplacementFile = new string[3];
            if (initAll)
            {
                // This block runs only for a full reset: file naming, paths and the current view
                // orientation.
                m_blIsModified          = false;
                m_blGoodFileName        = false;
                m_strFileNameSfx        = "_brfiles";
                m_strFileName           = "";
                m_strModelFullPath      = "";
                m_strModelFolder        = "";
                m_strModelWorkingFolder = "";
                m_strWorkingFilename    = "";
                m_strLocalUserAppDataPath = "";
                m_strTempFolder         = "";
                // The motion-selection file name is a fixed default and is not derived from
                // m_strFileName.
                m_strMotionSelectionFilename = "DormeRex.Selection";

                m_blModelLocked = false;
                m_blMeshGenerated = false;
                // The current view offsets and zoom start equal to their ...Def counterparts, so a
                // full reset leaves the view at its default orientation.
                m_dbOffsetPhi           = -60.0f;
                m_dbOffsetTheta         = 0.0f;
                m_dbOffsetKappa         = 20.0f;
                m_dbZoomFactor          = 1.0f;
                m_dbOffsetPhiDef        = -60.0f;
                m_dbOffsetThetaDef      = 0.0f;
                m_dbOffsetKappaDef      = 20.0f;
                m_dbZoomFactorDef       = 1.0f;
            }

            // Options
            m_blUseOldBeamWithHinges    = false;
            // Only the hyperbolic gap abutment option starts enabled. Every output-window flag and
            // data-ready flag below starts false, so after a reset no result view counts as open
            // and no result data counts as available.
            m_blActivateHyperbolicGapAbutModel  = true;
            m_blOutputBridgeEDPOpened           = false;
            m_blOutputBridgePeakAccOpened       = false;
            m_blOutputBridgeMaxForcesOpened     = false;
            m_blOutputDeformedMeshOpened        = false;
            m_blOutputDeckResponseHistoryOpened = false;
            m_blOutputColumnResponseProfileOpened = false;
            m_blOutputColumnResponseHistoryOpened = false;
            m_blOutputColumnResponseRelationshipOpened = false;
            m_blOutputAbutmentResponseHistoryOpened   = false;
            m_blOutputSoilSpringResponseHistoryOpened = false;
            m_blOutputFoundationMatrixResponseHistoryOpened = false;
            m_blOutputDeckHingeResponseHistoryOpened = false;
            m_blOutputIsolationBearingResponseHistoryOpened = false;
            m_blOutputLongitudinalESAResponseOpened = false;
            m_blOutputTransverseESAResponseOpened = false;
            m_blMultiMotionOutputDataReady = false;
            m_blMultiMotionOutputDataReady_MaxDispAndAcc = false;
            m_blMultiMotionOutputDataReady_MaxShearAndMoment = false;
            m_blSingleOutputDataReady = false;

            m_intQuickCheckAnalysisType         = 0;
            m_intEquivalentStaticAnalysisType   = 0;

            m_blActivateSoilSprings             = false;

            m_intBeamElementType = 2;
            m_dbColumnHeight = 0.0;

            m_intNumActual = 0;

            m_intMultiSpanNumberofSoilSprings = 10;

            // m_dbDeckLength keeps 90.0. m_dbDeckDepth is overwritten near the end of the method
            // with m_dbBoxDepth (6.0), so the 1.83 set here does not survive the call.
            m_dbDeckLength      = 90.0;
            m_dbDeckDepth       = 1.83;

            m_intColumnElementType = 0;
            m_intPileElementType = 1;
            m_blLinearDeck      = false;
            m_blLinearBentcap   = false;

            m_intBeamSectionNint = 3;

            m_dbSpringModelSoilMass = 0.0;

            AxialLoad = -10.0;
            MaximumCurvature = 0.002;
            NumberOfLoadingSteps = 500;
            NumberOfUnloadingSteps = 0;
            MomentCurvatureDirection = 0;
            pySoilType = 0;
            pyLoadingType = 0;
            pyNumberOfLineSegments = 20;
            // Two CRLF-separated lines of two numbers each. This is the same multi-line text
            // format used by the other string defaults in this method.
            pyShearStrengthProfile = "0 3.4\r\n50 5.6";
            pyFrictionAngle = 30.0;
            pyPara1 = 60.0;
            pyPara2 = 63.64;
            pyPara3 = 0.02;
            pyPara4 = 200000.0;
            pyPara5 = 100.0;
            pyNumOfDepthSegments = 2;
            updateSoilSpringSelection = 0;
            updateVerticalSoilSpringSelection = 0;
            transEsaYieldCurvature = 0.0;
            longEsaYieldCurvature = 0.0;
            m_dbSDC2010SandModelSoilMassDensity = 109.87; // 109.87 = 70 pcf
            m_dbSDC2010SandModelSoilVs = 492.13; // 492.13 = 100 ft/sec
            m_dbSDC2010SandModelEmbankmentSlope = 0.5; // 0.5 = 2 (H): 1 (V)
            m_blDisplayFinalStepOnly = false;
            m_dbBearingPadVerticalGap = 2.0;
            m_blTclUseSI    = true;
            m_intNumIntPointsColumn = 5;

            m_intUnit = 1; // English
            m_intFEAType = 2; // Opensees software
            m_intNumberOfNaturalFrequencies = 10;

            // Version 0 uses 3 spans instead of 4. This count also drives the default number of
            // deck hinges and marks the second end bent in the soil-spring loop.
            m_intNumberOfSpans = 4;
            if(m_intVersion==0)
                m_intNumberOfSpans = 3;
            m_intEqualSpanLengths = 0;
            m_dbSpanLength = 100.0;
            // Every slot up to m_intDormeRexModelSize gets 100.0, not just the active spans, so
            // raising the span count later finds filled lengths.
            for(int i=0;i<m_intDormeRexModelSize;i++)
                m_dbMultiSpanLengths[i] = 100.0;
            
            m_blMultiSpanActivateHorizontalAlignment = false;
            m_intMultiSpanNumberofHorizontalCurves = 2;

            // Curve i starts at i*200 and runs 200, so consecutive curves are back to back. With
            // the default two curves, curve 0 covers 0–200 and curve 1 covers 200–400. Every slot
            // gets radius 500 and direction 1 before the next line changes one of them.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanHoriBeginCurveLength[i] = i*200;
                m_dbMultiSpanHoriRadius[i] = 500;
                m_intMultiSpanHoriCurveDirection[i] = 1;
                m_dbMultiSpanHoriCurveLength[i] = 200;
            }
            // This runs after the loop and touches only index 1, so the first two curves get
            // directions 1 and 0 and every later slot keeps 1.
            m_intMultiSpanHoriCurveDirection[1] = 0;

            m_blMultiSpanActivateVerticalAlignment = false;
            m_intMultiSpanNumberofVerticalCurves = 2;
            m_dbMultiSpanBeginningSlope = 10.0;
            // Same back-to-back layout as the horizontal curves: curve i starts at i*200 and runs
            // 200. The profile starts at slope 10.0 and each curve ends at slope -5.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanVertBeginCurveLength[i] = i*200; 
                m_dbMultiSpanVertCurveLength[i] = 200;
                m_dbMultiSpanVertEndCurveSlope[i] = -5;
            }

            // Deck
            m_dbBeamDeckE                   = 4061.0;
            m_dbBeamDeckG                   = 1667.94;
            m_dbBoxGirderRho                = 150.0;
            m_dbBeamDeckA                   = 68.111;
            m_dbBeamDeckIy                  = 356.043;
            m_dbBeamDeckIz                  = 8235.63;
            m_dbBeamDeckJx                  = 978.381;
            m_dbBeamDeckWeightPerUnitLength = 10.216;

            m_dbBoxWidth                    = 39.0;
            m_dbBoxDepth                    = 6.0;
            m_dbTopSlabThickness            = 8.0;
            m_dbBottomSlabThickness         = 6.0;
            m_intNumberOfInteriorWebs       = 3;
            m_dbInteriorWebThickness        = 12.0;

            m_dbExteriorWebThickness        = 12.0;
            m_dbExteriorWebOffset           = 0.0;
            m_dbOverhangWidth               = 36.0;
            m_dbOutsideThickness            = 8.0;
            m_dbInsideThickness             = 12.0;
            m_dbTopFilletWidth              = 4.0;
            m_dbTopFilletDepth              = 4.0;
            m_dbBottomFilletWidth           = 0.0;
            m_dbBottomFilletDepth           = 0.0;

            m_dbRightExteriorWebThickness   = 12.0;
            m_dbRightExteriorWebOffset      = 0.0;
            m_dbRightOverhangWidth          = 36.0;
            m_dbRightOutsideThickness       = 8.0;
            m_dbRightInsideThickness        = 12.0;
            m_dbRightFilletWidth            = 0.0;
            m_dbRightFilletDepth            = 0.0;

            // DefaultDeckList must add at least one entry, because index 0 is renamed next. That
            // same default name is later stored as the uniform deck section name.
            DefaultDeckList(3);
            m_lstDecks[0].m_strName         = m_strDefaultDeckSectionName;
            // The deck width is copied from the box width (39.0) here, before the deck-hinge loop
            // copies m_dbDeckWidth into every hinge width. Moving this line after that loop would
            // give the hinges a stale width.
            m_dbDeckWidth = m_dbBoxWidth;

            // Bentcap
            m_dbBentcapE                    = 4061.0;
            m_dbBentcapG                    = 1667.94;
            m_dbBentcapRho                  = 150.0;
            m_dbBentcapA                    = 24.0;
            m_dbBentcapIy                   = 32.0;
            m_dbBentcapIz                   = 72.0;
            m_dbBentcapJx                   = 75.125;
            m_dbBentcapWeightPerUnitLength  = 3.6;
            m_dbBentcapHorizontalWidth      = 6.0;
            m_dbBentcapVerticalHeight       = 4.0;
            // Same pattern as the deck: the helper fills the bentcap list, and entry 0 takes the
            // default bentcap name that is later used as the uniform bentcap name.
            DefaultBentcapList(3);
            m_lstBentcaps[0].m_strName      = m_strDefaultBentcapSectionName;

            m_intNumberOfColumns            = 2; // 1, 2, 3, 4, 5
            // Version 0 overrides the two-column default with a single column.
            if( m_intVersion == 0 )
                m_intNumberOfColumns        = 1;
            m_dbColumnSpacing               = 18.0;
            m_intColumnTopConnection        = 2; // 0 for rigid link, 1 for pin, 2 for bentcap, 3 Rigid temperary
            // Every column height is 22.0. These values are copied into the jacket lengths further
            // down, so they must be set first.
            for(int i=0; i<m_intDormeRexModelSize; i++)
                m_dbMultiSpanColumnHeights[i] = 22.0;

            m_blLinearColumn                = false;

            m_dbColumnE                     = 4350.0;
            m_dbColumnG                     = 1677.0;
            m_dbColumnRou                   = 150.0;
            m_dbColumnA                     = 19.63495;
            m_dbColumnIy                    = 30.67962;
            m_dbColumnIz                    = 30.67962;
            m_dbColumnJx                    = 61.35923;

            m_dbColumnCrackedAFactor        = 1.0;
            m_dbColumnCrackedIyFactor       = 1.0;
            m_dbColumnCrackedIzFactor       = 1.0;
            m_dbColumnCrackedJxFactor        = 1.0;

            m_intColumnCrossSectionType     = 0; // 0: circular, 1: rectangular
            m_dbColumnDiameter              = 60.0;
            m_intLongitudinalBarSizeNumber      = 10; // #10
            m_intNumLongitudinalBars            = 30;
            m_intTransverseBarSizeNumber        = 7; // #7
            m_dbTransverseBarSpacing            = 3.40;

            m_dbRecColumnLongitudinalWidth      = 48.0;
            m_dbRecColumnTransverseWidth        = 60.0;
            m_intRecColumnLongitudinalBarNumber = 10;
            m_intRecColumnNumberOfBars          = 30;
            m_intRecColumnTransverseBarNumber   = 7;
            m_dbRecColumnTransverseReinforcementSpacing = 3.40;

            m_dbOblongColumnLongitudinalWidth   = 72.0;
            m_dbOblongColumnTransverseWidth     = 108.0;
            m_intOblongOuterZoneColumnLongitudinalBarNumber = 10;
            m_intOblongOuterZoneColumnNumberOfBars = 36;
            m_intOblongInnerZoneColumnLongitudinalBarNumber = 10;
            m_intOblongInnerZoneColumnNumberOfBars = 8;
            m_intOblongColumnTransverseBarNumber = 7;
            m_dbOblongColumnTransverseReinforcementSpacing = 3.40;


            m_blActivateSteelJacket     = false;
            m_dbSteelJacketThickness    = 1; // in

            m_blConsiderJacketConfinement = false;
            m_blConsiderJacketAsFibers = false;

            m_intNonlinearColumnElementType  = 1; // OPENSEES: 0 -- elastic, 1 -- FiberSection, 2 -- ForceBeamColumn
            m_dbLongitudinalSteelPercentage  = 2.03;
            m_dbTransverseSteelPercentage    = 1.60;
            m_dbSteelUnitWeight              = 490.0;
            m_dbSteelYieldStrength           = 66.0e3; // = 66 ksi
            m_dbConcreteUnitWeight           = 150.0;
            m_dbConcreteUnconfinedStrength   = 4.0e3; // = 4 ksi

            // The material selections are stored as the integer values of the enum members, not as
            // enum-typed fields.
            m_intSteelMaterialType = (int)UC_SteelMaterial.MENEGOTTO_PINTO;
            m_intCoverMaterialType = (int)UC_ConcreteMaterial.CONCRETE04;
            m_intCoreMaterialType  = (int)UC_ConcreteMaterial.CONCRETE04;

            m_dbSteelYoungsModulus = 29000000;
            m_dbSteelStrainHardeningRatio = 0.01;
            m_dbSteel02_R0   = 15.0;
            m_dbSteel02_cR1  = 0.925;
            m_dbSteel02_cR2  = 0.15;
            m_dbSteelStrainLimit = 0.12;

            m_dbReinforcingSteelUltimateStress  = 99000;
            m_dbReinforcingSteelYoungModulus    = 29000000;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = 1200000;
            m_dbReinforcingSteelStrainAtInitStrainHardening = 0.01;
            m_dbReinforcingSteelStrainAtPeakStress = 0.09;

            m_blManuallyModifyConcreteProperties = false;

            m_dbJacketSteelUnitWeight                   = 490.0;
            m_dbJacketSteelYieldStrength                = 66.0e3; // = 66 ksi
            m_intJacketSteelMaterialType                = (int)UC_SteelMaterial.MENEGOTTO_PINTO;
            m_dbJacketSteelYoungsModulus                = 29000000;
            m_dbJacketSteelStrainHardeningRatio         = 0.01;
            m_dbJacketSteel02_R0                        = 15.0;
            m_dbJacketSteel02_cR1                       = 0.925;
            m_dbJacketSteel02_cR2                       = 0.15;
            m_dbJacketSteelStrainLimit                  = 0.12;
            m_dbJacketReinforcingSteelUltimateStress    = 99000;
            m_dbJacketReinforcingSteelYoungModulus      = 29000000;
            m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = 1200000;
            m_dbJacketReinforcingSteelStrainAtInitStrainHardening = 0.01;
            m_dbJacketReinforcingSteelStrainAtPeakStress = 0.09;

            m_dbCoreConcreteCrushingStrain          = -0.03609;
            m_dbCoreConcreteUnloadingRatio          = 0.1;
            m_dbCoreConcreteTensileStrength         = 943.49;
            m_dbCoreConcreteTensileSofteningStiffness = 255090.32;
            m_dbCoverConcreteStrain                 = -0.002;
            m_dbCoverConcreteCrushingStrain         = -0.006;
            m_dbCoverConcreteUnloadingRatio         = 0.1;
            m_dbCoverConcreteTensileStrength        = 560.0;
            m_dbCoverConcreteTensileSofteningStiffness  = 280000.0;

            m_blUserDefinedFiberSection             = false;
            m_strMaterialTclCodeSnippet             = "";
            m_strFiberSectionTclCodeSnippet         = "";
            m_blUserDefinedMomentCurvature          = false;
            // Three CRLF-separated lines of two numbers. The transverse string copies this one and
            // the "Diff" flag is false, so both directions start with identical input. The shear
            // rigidity below follows the same copy pattern.
            m_strUserDefinedMomentCurvatureAboutLong= "6e-05 4350\r\n0.0002 6200\r\n0.002 6200.1";
            m_blDiffUserDefinedMomentCurvatureAboutTrans = false;
            m_strUserDefinedMomentCurvatureAboutTrans  =  m_strUserDefinedMomentCurvatureAboutLong;
            m_dbUserDefinedShearRigidityAboutLong   = 3000000;
            m_blDiffUserDefinedShearRigidityAboutTrans   = false;
            m_dbUserDefinedShearRigidityAboutTrans  =  m_dbUserDefinedShearRigidityAboutLong;
            m_dbUserDefinedTorsionalRigidity        = 6000000.0;
            m_dbUserDefinedAxialRigidity            = 8000000.0;


            // This is called only after every steel and concrete default above has been assigned.
            RecalculateConcreteProperties();

            // The column-section list must contain at least one entry after this call, because
            // entry 0 is renamed. That name is reused below for the uniform column, shaft,
            // abutment-shaft and stemwall sections.
            DefaultSectionList(3);

            m_lstSections[0].m_strName = m_strDefaultColumnSectionName;

            m_intFoundationType = 1; // 0 for SoilSpring, 1 for MultiLinear, 2 for FoundationMatrix, 3 ShaftFoundation

            
            // Depths are CRLF-separated. The first profile lists 0 to 60 in steps of 5, which is
            // 13 depths.
            string[] defaultSoilSpringDepths = { "0\r\n5\r\n10\r\n15\r\n20\r\n25\r\n30\r\n35\r\n40\r\n45\r\n50\r\n55\r\n60", 
                                                  "0\r\n10\r\n20\r\n30\r\n40\r\n50" };
            int num = 0;
            double[] vals = null;
            int[] noOfSprings = new int[m_intDormeRexModelSize];
            int totNoOfSprings = 0;

            // These collections are cleared in place, not recreated, so they must be non-null when
            // InitVariables runs.
            m_strArrSoilSpringDepths.Clear(); ;
            // Both branches add the first profile, so every bent slot, including index 0 and index
            // m_intNumberOfSpans, gets the same depths. num is added to a running total, and
            // noOfSprings[i] stores total−1, which is the flattened index of bent i's last spring.
            // For example, parses returning 13 each give 12, 25, 38 and so on. The loop covers all
            // m_intDormeRexModelSize slots, not only the active bents.
            for (int i = 0; i < m_intDormeRexModelSize; i++)
            {
                if (i == 0 || i == m_intNumberOfSpans)
                {
                    m_strArrSoilSpringDepths.Add(defaultSoilSpringDepths[0]);
                }
                else
                {
                    m_strArrSoilSpringDepths.Add(defaultSoilSpringDepths[0]);
                }
                ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref num, ref vals);
                totNoOfSprings += num;
                noOfSprings[i] = totNoOfSprings - 1;
            }
            int totalNoSoilSprings = totNoOfSprings;

            String strSoilString1 = "1.20 424.25\r\n2.76 939.56";
            m_strArrSoilSpringInfo.Clear();
            // Each flattened spring gets the same two-line spring definition, so this list has one
            // entry per depth across all bents.
            for (int i = 0; i < totalNoSoilSprings; i++)
            {
                m_strArrSoilSpringInfo.Add(strSoilString1);
            }
            m_intGlobalSoilSpringBentNo = 0;
            // The per-bent foundation arrays run to m_intDormeRexModelSize inclusive, which is one
            // more slot than the span-indexed arrays. Each slot gets a single 1×1 pile with the
            // same spacing, diameter and modulus.
            for(int i=0; i<m_intDormeRexModelSize+1; i++)
            {
                m_intMultiSpanNoShaftFoundation[i]    = 0;
                m_intMultiSpanNumOfPilesX[i]          = 1;
                m_intMultiSpanNumOfPilesY[i]          = 1;
                m_dbMultiSpanSpacingX[i]              = 4.0;
                m_dbMultiSpanSpacingY[i]              = 6.0;
                m_dbMultiSpanPileDiameter[i]          = 48.0;
                m_dbMultiSpanPileYoungsModulus[i]     = 4500;
            }
            m_intMultiSpanNumOfPilesX[1]          = 1;
            m_intMultiSpanNumOfPilesY[1]          = 1;
            m_intMultiSpanNumOfPilesX[2]          = 1;
            m_intMultiSpanNumOfPilesY[2]          = 1;
            m_intMultiSpanNumOfPilesX[3]          = 1;
            m_intMultiSpanNumOfPilesY[3]          = 1;
            // Only the first two abutment wall heights are set here.
            m_dbMultiSpanAbutmentWallHeight[0]    = 8.0;
            m_dbMultiSpanAbutmentWallHeight[1]    = 8.0;

            // Bent number 2 is the default selection for both the pile-foundation and
            // foundation-matrix editors.
            m_intMultiSpanGlobalPileFoundationBentNo = 2;

            // Three blocks, each a single-value line (0, 10, 20) followed by three lines of two
            // numbers, all CRLF-separated.
            m_strUserpy    = "0\r\n5.0 1.0\r\n20.0 2.0\r\n50.0 2.0\r\n10\r\n5.0 1.0\r\n20.0 2.0\r\n50.0 2.0\r\n20\r\n5.0 1.0\r\n20.0 2.0\r\n50.0 2.0";
            m_strUsertz    = defaulttz;
            m_strUserQz    = defaultQz;

            // Each of the m_intDormeRexModelSize + 1 rows gets the same eight values in the same
            // order. The matrix's second dimension must hold at least 8 entries.
            double[] values = { 800.0, 800.0, 30000.0, 20000000.0, 20000000.0, 50.0, -100000.0, 100000.0 };
            for(int i=0; i<m_intDormeRexModelSize+1; i++)
            {
                for(int j=0; j<8; j++)
                {
                    m_dbFoundationMatrix[i,j] = values[j];
                }
            }
            
            m_intGlobalFoundationMatrixBentNo = 2;

            // As with the other lists, entry 0 of the foundation-matrix list must exist after the
            // helper runs, because it is renamed immediately.
            DefaultMultiLinearMatList(3);
            DefaultFoundationMatrixList(3);

            m_lstFoundationMatrices[0].m_strName = m_strDefaultColumnFoundationMatrixName;

            // All the uniform selections point at the default-named entry 0 of their lists. The
            // shaft section reuses the column section name, because there is no separate shaft
            // default.
            m_strUniformDeckSectionName         = m_strDefaultDeckSectionName;
            m_strUniformBentcapSectionName      = m_strDefaultBentcapSectionName;
            m_strUniformColumnSectionName       = m_strDefaultColumnSectionName;
            m_strUniformShaftSectionName        = m_strDefaultColumnSectionName;
            m_strUniformFoundationMatrixName    = m_strDefaultColumnFoundationMatrixName;

            // For abutment models
            m_intAbutmentModelType = 3;
            m_intNumMultiSpanSprings = 2;
            m_dbLongitudinalGap             = 1.0;
            m_dbLongitudinalTangent         = 100.0;
            m_dbTransverseTangent           = 200.0;
            m_dbVerticalTangent             = 1000.0;
            m_dbAbutmentDOF4Stiffness       = 0.0;
            m_dbAbutmentDOF5Stiffness       = 0.0;
            m_dbAbutmentDOF6Stiffness       = 0.0;

            m_intAbutmentNumberOfBearings           = 3;
            m_dbAbutmentBearingHeight               = 2.0;
            m_dbBearingPadLength                    = 20.0;
            m_dbBearingPadShearModulus              = 0.15;
            m_dbBearingPadYoungsModulus             = 5.0;
            m_dbBearingPadVerticalYieldStrength     = 2.25;
            m_dbBearingPadYieldStrain               = 150.0;

            m_intAbutmentNumberOfShearKeys          = 2;
            m_dbShearKeyElasticStiffness            = 17000.0;
            m_dbShearKeyUltimateCapacityRatio       = 0.3;
            m_dbShearKeyGap                         = 0.0;

            m_dbBackwallWidth                       = 27.0;
            m_dbBackwallDepth                       = 6.0;

            m_dbSDC2004ModelInitialStiffness        = 20.0;
            m_dbSDC2004ModelUltimateStrength        = 5.0;

            m_dbSDC2010SandModelInitialStiffness    = 50.0;
            m_dbSDC2010SandModelUltimateStrength    = 5.0;

            m_dbSDC2010ClayModelInitialStiffness    = 25.0;
            m_dbSDC2010ClayModelUltimateStrength    = 5.0;

            m_dbElasticPPGapModelInitialStiffness   = 50.0;
            m_dbElasticPPGapModelUltimateStrength   = 5.0;

            m_intHyperbolicGapAbutModelSoilType     = 0;
            m_dbHyperbolicGapAbutModelSandymax      = 3.6;
            m_dbHyperbolicGapAbutModelSandK50       = 50.0;
            m_dbHyperbolicGapAbutModelSandFult      = 5.5;
            m_dbHyperbolicGapAbutModelClayymax      = 7.2;
            m_dbHyperbolicGapAbutModelClayK50       = 25.0;
            m_dbHyperbolicGapAbutModelClayFult      = 5.5;
            m_dbHyperbolicGapAbutModelUSoilmax      = 3.6;
            m_dbHyperbolicGapAbutModelUSoilK50      = 50.0;
            m_dbHyperbolicGapAbutModelUSoilFult     = 5.5;

            m_dbGHFDGap                             = 1.0;
            m_dbGHFDSkewAngle                       = 0.0;

            m_dbGHFDCohesion                        = 1.0;
            m_dbGHFDFrictionAngle                   = 30.0;
            m_dbGHFDUnitWeight                      = 1.0;
            m_dbGHFDStrain50                        = 0.002;
            m_dbGHFDDelta                           = 30.0;


            m_dbWingwallWidth                       = 13.0;

            m_dbTransverseFillPressureFactor        = 0.9;

            m_dbSpringModelSoilMassDensity = 109.87; // 109.87 = 70 pcf
            m_dbSpringModelSoilVs = 492.13; // 492.13 = 100 ft/sec
            m_dbSpringModelEmbankmentSlope = 0.5; // 0.5 = 2 (H): 1 (V)

            m_dbEmbankmentTopWidth = 39.0;
            m_dbEmbankmentHeight = 22.0;
            m_dbEmbankmentVerticalStiffness = 9479479.287;


            // One deck-hinge slot per span: 4 hinges, or 3 when m_intVersion is 0. This must
            // follow the span-count assignment.
            m_intMultiSpanNumberOfDeckHinges = m_intNumberOfSpans;
            // Every hinge starts inactive, with width copied from m_dbDeckWidth (39.0 at this
            // point) and identical gap, cable and bearing properties.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_intMultiSpanActivateDeckHinge[i] = 0;
                m_dbMultiSpanDeckHingeBeginLength[i] = 20.0;
                m_dbMultiSpanDeckHingeWidth[i] = m_dbDeckWidth;
                m_dbMultiSpanDeckHingeCableSpacing[i] = 10.0;
                m_intMultiSpanDeckHingeNumberOfCables[i] = 2;
                m_dbMultiSpanDeckHingeCompressionStiffness[i] = 1E10;
                m_dbMultiSpanDeckHingeYieldForce[i] = -1E10;
                m_dbMultiSpanDeckHingeGap[i] = -2.0;
                m_dbMultiSpanDeckHingeCableStiffness[i] = 258.6;
                m_dbMultiSpanDeckHingeCableYieldForce[i] = 1e10;
                m_dbMultiSpanDeckHingeCableGap[i] = 0.5;
                m_dbMultiSpanDeckHingeBearingStiffness[i] = 58.0;
                m_dbMultiSpanDeckHingeBearingYieldForce[i] = 580;
            }
            m_blMultiSpanDeckHingeBearingCouple2Directions = false;


            // Intermediate bearings start inactive, two per slot, 10.0 apart, with the same Fy,
            // Kinit and alpha.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_intMultiSpanActivateBearing[i] = 0;
                m_intMultiSpanNumberOfBearings[i] = 2;
                m_dbMultiSpanBearingSpacing[i] = 10.0;
                m_dbMultiSpanBearingFy[i] = 100.0;
                m_dbMultiSpanBearingKinit[i] = 100.0;
                m_dbMultiSpanBearingAlpha[i] = 0.2;
            }

            // Each jacket length copies that slot's column height (22.0) and starts at location 0.
            // Thickness is 0.0 even though m_dbSteelJacketThickness is 1.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanJacketLength[i]        = m_dbMultiSpanColumnHeights[i];
                m_dbMultiSpanJacketBottomLocation[i]= 0.0;
                m_dbMultiSpanJacketThickness[i]     = 0.0;
            }

            m_dbGlobalSkewAngle                 = 0.0;
            m_blUseIndividualSkewAngles         = false;
            m_dbMultiSpanSkewAngle              = 0.0;
            m_dbMultiSpanRightAbutSkewAngle     = 0.0;
            // All skew angles, global and per bent or hinge, start at zero, and individual skews
            // are off.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_dbMultiSpanBentSkewAngles[i] = 0.0;
                m_dbMultiSpanDeckHingeSkewAngle[i] = 0.0;
            }

            m_intNumColumnElesAboveGrade            = 2;
            m_intNumOfDeckBeamElements              = 5;
            m_intNumberOfElementsBetweenColumns     = 4;
            m_intPushoverType = 0; // 0: Pushover , 1: Cyclic
            m_intNumberOfStepsPerCycle = 80; // 80 steps for the size of 20 steps (0 to 2 to -2 to 0)
            m_intNumberOfIncreasingStepsPerCycle = 10;
            m_blForceBasedPushover = false;

            // Forty CRLF-separated values stepping by 0.1: up to 1, back to 0, down to −1 and back
            // to 0. This makes one full cycle.
            m_strUPushInfo = "0.1\r\n0.2\r\n0.3\r\n0.4\r\n0.5\r\n0.6\r\n0.7\r\n0.8\r\n0.9\r\n1\r\n0.9\r\n0.8\r\n0.7\r\n0.6\r\n0.5\r\n0.4\r\n0.3\r\n0.2\r\n0.1\r\n0\r\n-0.1\r\n-0.2\r\n-0.3\r\n-0.4\r\n-0.5\r\n-0.6\r\n-0.7\r\n-0.8\r\n-0.9\r\n-1\r\n-0.9\r\n-0.8\r\n-0.7\r\n-0.6\r\n-0.5\r\n-0.4\r\n-0.3\r\n-0.2\r\n-0.1\r\n0";
            m_dbForceX      = 50.0;
            m_dbForceY      = 0.0;
            m_dbForceZ      = 0.0;
            m_dbMomentX     = 0.0;
            m_dbMomentY     = 0.0;
            m_dbMomentZ     = 0.0;
            m_dbDisplacementX = 0.1;
            m_dbDisplacementY = 0.0;
            m_dbDisplacementZ = 0.0;
            m_dbRotationX     = 0.0;
            m_dbRotationY     = 0.0;
            m_dbRotationZ     = 0.0;
            m_intPushoverLocation = 0;

            m_dbTotalLoadingTime = 40.0;

            m_strMultiMotion_motionFolder = "";
            m_dbScaleFactor     = 1.0;
            m_dbScaleFactorY    = 1.0;
            m_dbScaleFactorZ    = 1.0;
            m_intMultiMotion_ComputeResponseType = 0;

            m_dbMultiMotion_FreeVibrationDuration = 0.0;
            m_dbComputeStartTime = 0.0;
            m_dbMultiMotion_TotalTime  = 5.0;
            m_dbMultiMotion_TimeStep   = 0.02;
            m_intMultiMotion_numOfThreads = 2;
            m_blByDampingRatios = true; // true -- Damping; false -- Frequency
            m_dbDampingratio1   = 5.0;
            m_dbDampingratio2   = 5.0;
            m_dbFrequency1      = 1.0;
            m_dbFrequency2      = 6.0;


            // Am and Ak are assigned as fixed numbers. This method does not derive them from the
            // damping ratios or frequencies set just above.
            m_dbAm  = 0.538559;
            m_dbAk  = 0.00227364;

            
            m_dbEquiStaticPushoverLoad = 0.6;
            m_dbESALongitudinalPushoverLoad = 0.6;
            m_intESABentNo = 0;
            m_dbESATransversePushoverLoad = 0.8;

            m_blESALongitudinalUserDefinedAccSpectrum = true;
            // Thirteen lines of two numbers with a trailing CRLF. The transverse spectrum copies
            // the same text, and both user-defined flags start true.
            m_strESALongitudinalUserDefinedAccSpectrum = "0 0.6\r\n0.1 1.5\r\n0.2 2\r\n0.4 1.5\r\n0.6 1.15\r\n0.8 0.9\r\n1 0.7\r\n1.4 0.5"
                                                       + "\r\n1.6 0.4\r\n2 0.28\r\n2.4 0.2\r\n4 0.1\r\n5 0.08\r\n";
            m_blESATransverseUserDefinedAccSpectrum  = true;
            m_strESATransverseUserDefinedAccSpectrum = m_strESALongitudinalUserDefinedAccSpectrum;
            dbESACurrAbutStiffReductionFactor = 1.0;

            m_intOpenSees_algorithm = 2; // Newton
            m_intOpenSees_constraints = 0; // Plain
            m_intOpenSees_integrator = 0; // Full Display
            m_intOpenSees_numberer = 0; // Plain
            m_intOpenSees_system = 0; // ProfileSPD
            m_intOpenSees_test = 0; // Norm unbalance
            m_dbOpenSees_alphaMP = 1E18;
            m_dbOpenSees_alphaSP = 1E18;
            m_dbOpenSees_gamma   = 0.5;
            m_intOpenSees_maxNumIter = 300;
            m_dbOpenSees_tol   = 1.0e-6;

            // Alignment
            m_intAlignmentBeginData = 0; // Skew angle input

            m_dbAlignmentBeginningAngle = 0;
            m_dbEmbankmentPostYieldStiffnessRatio = 0.01;

            m_blDeckendFixedU1 = false;
            m_blDeckendFixedU2 = false;
            m_blDeckendFixedU3 = false;
            m_blDeckendFixedR1 = false;
            m_blDeckendFixedR2 = false;
            m_blDeckendFixedR3 = false;

            m_blShearKeyUseElasticPPGap = false;
            m_dbShearKeyYieldForce = 2000.0;

            m_blMultiSpanBearingCouple2Directions = false;
            m_dbMultiSpanBentcapOverhangLength = 5.0; // inch
            m_dbMultiSpanDeckOffset = 0.5;
            m_intMultiSpanDeckCapConnection = 0;
            m_dbMultiSpanDeckCapSpringDOF1 = 100000000.0;
            m_dbMultiSpanDeckCapSpringDOF2 = 100000000.0;
            m_dbMultiSpanDeckCapSpringDOF3 = 100000000.0;
            m_dbMultiSpanDeckCapSpringDOF4 = 10000000000.0;
            m_dbMultiSpanDeckCapSpringDOF5 = 10000000000.0;
            m_dbMultiSpanDeckCapSpringDOF6 = 10000000000.0;
            m_dbMultiSpanDeckCapConnectionSpringOffset = 2.0;

            // For each hinge, the table holds three rows of two values: [i,row,0] and [i,row,1].
            // The first column rises 0.10, 0.50, 1.00 across the rows. The shear keys themselves
            // start inactive.
            for(int i=0; i<m_intDormeRexModelSize; i++)
            {
                m_intMultiSpanDeckHingeActivateShearkeys[i] = 0;
                m_dbMultiSpanDeckHingeShearkeyProperties[i,0,0] = 0.10;
                m_dbMultiSpanDeckHingeShearkeyProperties[i,0,1] = 2000000.0;
                m_dbMultiSpanDeckHingeShearkeyProperties[i,1,0] = 0.50;                    
                m_dbMultiSpanDeckHingeShearkeyProperties[i,1,1] = 2100000.0;
                m_dbMultiSpanDeckHingeShearkeyProperties[i,2,0] = 1.00;
                m_dbMultiSpanDeckHingeShearkeyProperties[i,2,1] = 1200000.0;
            }

            m_strLeftAbutmentShaftSectionName = m_strDefaultColumnSectionName;
            m_strRightAbutmentShaftSectionName = m_strDefaultColumnSectionName;

            m_dbColumnTopRigidLinkHeight       = 3.0;

            m_blPDelta  = true;
            m_blIncludeRayleighDampingForAbutmentModel = false;

            m_dbTimeHistoryInputComputationTime = 10.0;
            m_dbTimeHistoryInputTimeStep        = 1.0;
            m_blTimeHistoryInputPseudoStaticAnalysis = false;

            m_intSoilSpringTimeHistoryInputType = 0; // 0 for Time History Function, 1 for Bent Displacement Factors over depth
            m_blSoilSpringTimeHistoryInputDirectionX = true;
            m_blSoilSpringTimeHistoryInputDirectionY = false;
            m_blSoilSpringTimeHistoryInputDirectionZ = false;
            m_dbSoilSpringTimeHistoryInputFactorX = 1.0;
            m_dbSoilSpringTimeHistoryInputFactorY = 0.0;
            m_dbSoilSpringTimeHistoryInputFactorZ = 0.0;
            m_intSoilSpringTimeHistoryInputLayoutType = 1; // 0 for Uniform Layout, 1 for Layout by Bent Column

            
            // The loop runs exactly once. Because the list was recreated at the top of the method,
            // it ends with "Zero Displacement" at index 0 and "Function 1" at index 1, both marked
            // unused.
            for(int i=0; i<1; i++)
            {
                m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION() {
                  m_strName = "Zero Displacement", m_blBeingUsed = false, Function = m_strDefaultZeroTimeHistoryFunction});
            }
            m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION() {
              m_strName = "Function 1", m_blBeingUsed = false, Function = m_strDefaultTimeHistoryFunction });

            // Every flattened spring first gets the standard vertical definition. Then, for each
            // bent, the entry at noOfSprings[i] is replaced with the rigid definition. That entry
            // is the last spring in the bent's block, which is the deepest listed depth. With 13
            // springs per bent, indices 12, 25, 38 and so on become rigid. This depends on both
            // spring lists having been built with the same totals.
            m_strArrVerticalSoilSpringInfo.Clear();
            for (int i = 0; i < totalNoSoilSprings; i++)
            {
                m_strArrVerticalSoilSpringInfo.Add(strVerticalSoilSpringInfo1);
            }
            for(int i = 0; i < m_intDormeRexModelSize; i++)
            {
                m_strArrVerticalSoilSpringInfo[noOfSprings[i]] = strRigidVerticalSoilSpringInfo1;
            }

            m_strUserDefinedDisplacement = m_strDefaultUserDefinedDisplacement;

            m_blLongitudinalMultiLinear = false;
            m_blTransverseMultiLinear   = false;
            m_strLongitudinalMultiLinear = m_strDefaultLongitudinalMultiLinear;
            m_strTransverseMultiLinear   = m_strDefaultTransverseMultiLinear;
            // All bent displacement factors start at zero, matching the default input type 0
            // selected above.
            for(int i=0; i<m_intDormeRexModelSize; i++)
                m_dbBentDisplacementFactors[i] = 0.0;

            m_intGravityNodalMassLocation = 0;
            m_dbDeckGravityNodalMass = 0.0;
            m_dbPilecapGravityNodalMass = 0.0;
            m_blDoubleNodesAtPileTop = false;

            m_blLeftAbutmentPiles_ZeroShearUponTension = false;
            m_blRightAbutmentPiles_ZeroShearUponTension = false;


            // These are the fiber subdivision counts used for the core inner layer, core outer
            // layer and cover of the circular section.
            m_intNumSubdivCirc_CoreInnerLayer = 10;
            m_intNnumSubdivRad_CoreInnerLayer = 2;
            m_intNumSubdivCirc_CoreOuterLayer = 20;
            m_intNnumSubdivRad_CoreOuterLayer = 5;
            m_intNumSubdivCirc_Cover          = 20;
            m_intNnumSubdivRad_Cover          = 1;

            m_blOutputForEDPOnly              = false;

            m_strLeftAbutmentStemwallSectionName            = m_strDefaultColumnSectionName;
            m_strRightAbutmentStemwallSectionName           = m_strDefaultColumnSectionName;

            m_dbPileTopVerticalLoad = 0.0;
            m_dbPileheadRatationalStiffness = 0.0;

            // The three parameter sets below are each converted into Fult, K50 and ymax, one call
            // per set.
            m_intSHFDModelType = 0; // 0 for HSR model, 1 for HWY model, 2 for userSHFD, 3 for SDC2010SoilMassD

            m_dbSHFD_HSR_beta       = 11.0;
            m_dbSHFD_HSR_xee        = 1.8;
            m_dbSHFD_HSR_psi        = 11.0;
            m_dbSHFD_HSR_mu         = 40.0;
            m_dbSHFD_HSR_kappa      = 0.04;

            m_dbSHFD_HWY_beta       = 5.5;
            m_dbSHFD_HWY_xee        = 2.37;
            m_dbSHFD_HWY_psi        = 5.5;
            m_dbSHFD_HWY_mu         = 20.0;
            m_dbSHFD_HWY_kappa      = 0.05;

            m_dbSHFD_User_beta      = 11.0;
            m_dbSHFD_User_xee       = 1.8;
            m_dbSHFD_User_psi       = 11.0;
            m_dbSHFD_User_mu        = 40.0;
            m_dbSHFD_User_kappa     = 0.04;

            // Each call uses the backwall depth (6.0) and one parameter set, and writes its
            // results through ref into the matching HSR, HWY or User fields. The User set starts
            // with the same five values as HSR, so those two calls receive identical arguments.
            // These calls must come after the backwall depth and parameter assignments.
            CalculateSHFDModel(m_dbBackwallDepth, m_dbSHFD_HSR_beta, m_dbSHFD_HSR_xee, m_dbSHFD_HSR_psi, m_dbSHFD_HSR_mu, m_dbSHFD_HSR_kappa,
                    ref m_dbHSRFult, ref m_dbHSRK50, ref m_dbHSRymax);
            CalculateSHFDModel(m_dbBackwallDepth, m_dbSHFD_HWY_beta, m_dbSHFD_HWY_xee, m_dbSHFD_HWY_psi, m_dbSHFD_HWY_mu, m_dbSHFD_HWY_kappa,
                    ref m_dbHWYFult, ref m_dbHWYK50, ref m_dbHWYymax);
            CalculateSHFDModel(m_dbBackwallDepth, m_dbSHFD_User_beta, m_dbSHFD_User_xee, m_dbSHFD_User_psi, m_dbSHFD_User_mu, m_dbSHFD_User_kappa,
                    ref m_dbUserFult, ref m_dbUserK50, ref m_dbUserymax);

            // A new collection is created on each call, so repeated resets do not stack duplicate
            // names. The selected system string starts as the first entry.
            m_lstOpenSeesSystem = new ObservableCollection<string>();
            m_lstOpenSeesSystem.Add("ProfileSPD");
            m_lstOpenSeesSystem.Add("SparseSYM");
            m_strOpenSees_System            = "ProfileSPD";

            // Also recreated on each call, holding eight algorithm names in a fixed order.
            m_lstOpenSeesAlgorithm = new ObservableCollection<string>();
            m_lstOpenSeesAlgorithm.Add("Linear");
            m_lstOpenSeesAlgorithm.Add("Newton");
            m_lstOpenSeesAlgorithm.Add("NewtonLineSearch");
            m_lstOpenSeesAlgorithm.Add("ModifiedNewton");
            m_lstOpenSeesAlgorithm.Add("KrylovNewton");
            m_lstOpenSeesAlgorithm.Add("SecantNewton");
            m_lstOpenSeesAlgorithm.Add("BFGS");
            m_lstOpenSeesAlgorithm.Add("Broyden");


            // These are the starting tag numbers kept for soil-spring materials and for vertical
            // soil-spring materials.
            soilSpringMatStartTag = 40000;
            verticalSoilSpringMatStartTag = 45000;

            m_intUniformColumnLayout = 0; // 0 for diamond form, 1 for staggered form
            // After InitAdditionalVariables returns, the deck width and depth are reassigned from
            // the box dimensions. On exit they are therefore 39.0 and 6.0, and the earlier 1.83
            // depth is replaced.
            InitAdditionalVariables();
            m_dbDeckWidth   = m_dbBoxWidth;
            m_dbDeckDepth   = m_dbBoxDepth;

            // This runs after the layout type (1) and the direction and factor settings above are
            // assigned.
            InitSoilSpringTimeHistoryInputLayoutData();
            m_blAutomaticSwitchTimeIntegration = false;

            // Both arrays are allocated fresh on each call. Only index 1 receives values, so every
            // other hazard row and disaggregation entry stays 0.
            m_dbHazardLevels = new double[11, 3];
            m_dbDisaggIM = new double[11];
            m_dbHazardLevels[1, 0] = 160;
            m_dbHazardLevels[1, 1] = 80;
            m_dbHazardLevels[1, 2] = 10;
            m_dbDisaggIM[1] = 10;

            // Each reverse factor is computed as 1.0 divided by the forward factor, so every pair
            // multiplies back to 1 within rounding. For example, psfTokPa 0.04788026 gives
            // kPaTopsf ≈ 20.885.
            psfTokPa = 0.04788026;
            kPaTopsf = 1.0 / psfTokPa;
            ksfTokPa = 47.88026;
            kPaToksf = 1.0 / ksfTokPa;
            psiTokPa = 6.8947572;
            kPaTopsi = 1.0 / psiTokPa;
            ksiTokPa = 6894.7572;
            kPaToksi = 1.0 / ksiTokPa;
            ftTom = 0.3048;
            mToft = 1.0 / ftTom;
            ft2Tom2 = 0.092903035;
            m2Toft2 = 1.0 / ft2Tom2;
            ft4Tom4 = 0.0086309739;
            m4Toft4 = 1.0 / ft4Tom4;
            inTom = 0.0254;
            mToin = 1.0 / inTom;
            kipTokN = 4.4482217;
            kNTokip = 1.0 / kipTokN;
            kipftTokNm = 1.3558179;
            kNmTokipft = 1.0 / kipftTokNm;
            kipinTokNm = 0.11298483;
            kNmTokipin = 1.0 / kipinTokNm;
            pcfToton_m3 = 0.01601846;
            ton_m3Topcf = 1.0 / pcfToton_m3;
            pcfTokg_m3 = 16.01846;
            kg_m3Topcf = 1.0 / pcfTokg_m3;
            pcfTokN_m3 = 0.15714109;
            kN_m3Topcf = 1.0 / pcfTokN_m3;
            lbmToMg = 0.00045359237;
            MgTolbm = 1.0 / lbmToMg;
            kip_ftTokN_m = 14.593904;
            kN_mTokip_ft = 1.0 / kip_ftTokN_m;
            kip_inTokN_m = 175.12684;
            kN_mTokip_in = 1.0 / kip_inTokN_m;
            // The kN/m factor is divided by 9.81 to get the per-ton value: 14.593904 / 9.81 ≈
            // 1.4877. The reverse uses 9.81 × kN_mTokip_ft ≈ 0.6722, which is its reciprocal.
            kip_ftToton_m = kip_ftTokN_m / 9.81;
            ton_mTokip_ft = 9.81 * kN_mTokip_ft;



            m_strReportFileFullPath = "";
            m_dbReportXAxisSize = 1.0;
            m_dbReportYAxisSize = 1.0;
            // The font size is stored as text, not as a number.
            m_strReportPlotFontSize = "24";
            // These calls run last, so they see the complete default state. Section properties are
            // recomputed first, then the deck, bentcap, column-section and foundation-matrix usage
            // checks run, and finally the displacement-history filename format is built.
            RecalcuateSectionProperties();
            DeckUsingCheck();
            BentcapUsingCheck();
            ColumnSectionUsingCheck();
            FoundationMatrixUsingCheck();
            CreateDispHistFilenameFormat();

        }



    }
}
