/*
 * Rescales the bridge-model data held by DormeRexDoc in place, one named conversion factor per
 * kind of quantity (ftTom for lengths, ksiTokPa and psiTokPa for stresses, pcfTokN_m3 for unit
 * weights, kipTokN for forces, and so on). Scalar fields are multiplied directly, and per-span
 * arrays are walked up to m_intDormeRexModelSize. The m_lstDecks, m_lstBentcaps, m_lstSections,
 * m_lstFoundationMatrices and related lists are converted element by element. Text tables of
 * numeric rows are parsed, scaled column by column and rebuilt as CRLF-separated lines. Every step
 * multiplies the current value, so running a conversion twice scales the data twice; the caller
 * has to make sure each method runs once per change of unit system.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DormeRex {
    public partial class DormeRexDoc {


        #region Sitoif
        /// <summary>
        /// Rescales only indices 1, 2, 4, 5, 7, 8 and 10 of the eleven hazard rows, leaving indices
        /// 0, 3, 6 and 9 unchanged. For each chosen row i, all three columns of m_dbHazardLevels[i,
        /// *] and the single entry m_dbDisaggIM[i] are multiplied by mToin / 100.0. For example, a
        /// stored 2.0 becomes 2.0 * mToin / 100.0. Both arrays need at least 11 rows, and
        /// m_dbHazardLevels needs at least 3 columns.
        /// </summary>
        public void SItoUS_initVariables() {
            for (int i = 0; i < 11; ++i) {
                // The index test picks the rows that get rescaled; any row not listed keeps its
                // value as stored.
                if (i == 1 || i == 2 || i == 4 || i == 5 || i == 7 || i == 8 || i == 10) {
                    for (int j = 0; j < 3; ++j) {
                        // The 100.0 is a double literal, so the division stays in floating point
                        // even if mToin were an integer.
                        m_dbHazardLevels[i, j] = m_dbHazardLevels[i, j] * (mToin / 100.0);
                    }
                    m_dbDisaggIM[i] = m_dbDisaggIM[i] * (mToin / 100.0);
                }
            }
        }
        #endregion
        #region U S to SI
        /// <summary>
        /// Rescales every US-unit field, array, list item and text table in place, in a fixed
        /// order. The method can return early: if either multilinear table or any entry of
        /// m_lstMultiLinearMats fails to parse, everything after that point is left unconverted,
        /// including the Qz springs, the masses, the p-y data and the pile-head values. Running it
        /// twice multiplies every value twice.
        /// </summary>
        public void UStoSI() {
            // m_dbSpanLength and the per-span geometry arrays below are read for indices 0 to
            // m_intDormeRexModelSize - 1, so each array needs at least that many slots.
            m_dbSpanLength = m_dbSpanLength * ftTom;
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                m_dbMultiSpanLengths[i] = m_dbMultiSpanLengths[i] * ftTom;
            }
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                // Horizontal curve start length, radius and curve length all count as lengths here
                // and use the same ftTom factor.
                m_dbMultiSpanHoriBeginCurveLength[i] = m_dbMultiSpanHoriBeginCurveLength[i] * ftTom;
                m_dbMultiSpanHoriRadius[i] = m_dbMultiSpanHoriRadius[i] * ftTom;
                m_dbMultiSpanHoriCurveLength[i] = m_dbMultiSpanHoriCurveLength[i] * ftTom;
            }
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                // Vertical curve lengths use ftTom too, matching the horizontal ones.
                m_dbMultiSpanVertBeginCurveLength[i] = m_dbMultiSpanVertBeginCurveLength[i] * ftTom;
                m_dbMultiSpanVertCurveLength[i] = m_dbMultiSpanVertCurveLength[i] * ftTom;
            }
            // Beam deck
            m_dbBeamDeckE = m_dbBeamDeckE * ksiTokPa;
            // Shear modulus G takes the same stress factor as Young's modulus E.
            m_dbBeamDeckG = m_dbBeamDeckG * ksiTokPa;
            // The box-girder density is scaled with the unit-weight factor pcfTokN_m3, so it is
            // treated as a weight per volume and not a mass per volume.
            m_dbBoxGirderRho = m_dbBoxGirderRho * pcfTokN_m3;
            // Section properties scale by powers of the length factor: area by ft2Tom2, and the
            // second and torsional moments Iy, Iz and Jx by ft4Tom4.
            m_dbBeamDeckA = m_dbBeamDeckA * ft2Tom2;
            m_dbBeamDeckIy = m_dbBeamDeckIy * ft4Tom4;
            m_dbBeamDeckIz = m_dbBeamDeckIz * ft4Tom4;
            m_dbBeamDeckJx = m_dbBeamDeckJx * ft4Tom4;
            // Weight per unit length is a force per length, so it takes kip_ftTokN_m.
            m_dbBeamDeckWeightPerUnitLength = m_dbBeamDeckWeightPerUnitLength * kip_ftTokN_m;
            // Box width and depth are stored in the larger length unit (ftTom), while the plate
            // thicknesses, offsets and fillets below use inTom.
            m_dbBoxWidth = m_dbBoxWidth * ftTom;
            m_dbBoxDepth = m_dbBoxDepth * ftTom;
            // All cross-section thicknesses, widths, offsets and fillet dimensions from here on,
            // left and right sides alike, use inTom.
            m_dbTopSlabThickness = m_dbTopSlabThickness * inTom;
            m_dbBottomSlabThickness = m_dbBottomSlabThickness * inTom;
            m_dbInteriorWebThickness = m_dbInteriorWebThickness * inTom;
            m_dbExteriorWebThickness = m_dbExteriorWebThickness * inTom;
            m_dbExteriorWebOffset = m_dbExteriorWebOffset * inTom;
            m_dbOverhangWidth = m_dbOverhangWidth * inTom;
            m_dbOutsideThickness = m_dbOutsideThickness * inTom;
            m_dbInsideThickness = m_dbInsideThickness * inTom;
            m_dbTopFilletWidth = m_dbTopFilletWidth * inTom;
            m_dbTopFilletDepth = m_dbTopFilletDepth * inTom;
            // The Right* fields describe the other side of the section and are scaled exactly like
            // their left-side counterparts above.
            m_dbRightExteriorWebThickness = m_dbRightExteriorWebThickness * inTom;
            m_dbRightExteriorWebOffset = m_dbRightExteriorWebOffset * inTom;
            m_dbRightOverhangWidth = m_dbRightOverhangWidth * inTom;
            m_dbRightOutsideThickness = m_dbRightOutsideThickness * inTom;
            m_dbRightInsideThickness = m_dbRightInsideThickness * inTom;
            m_dbBottomFilletWidth = m_dbBottomFilletWidth * inTom;
            m_dbBottomFilletDepth = m_dbBottomFilletDepth * inTom;
            // Bentcap
            m_dbBentcapE = m_dbBentcapE * ksiTokPa;
            // Bentcap properties follow the same pattern as the deck: moduli by ksiTokPa, unit
            // weight by pcfTokN_m3, area by ft2Tom2, inertias by ft4Tom4 and weight per length by
            // kip_ftTokN_m.
            m_dbBentcapG = m_dbBentcapG * ksiTokPa;
            m_dbBentcapRho = m_dbBentcapRho * pcfTokN_m3;
            m_dbBentcapA = m_dbBentcapA * ft2Tom2;
            m_dbBentcapIy = m_dbBentcapIy * ft4Tom4;
            m_dbBentcapIz = m_dbBentcapIz * ft4Tom4;
            m_dbBentcapJx = m_dbBentcapJx * ft4Tom4;
            m_dbBentcapWeightPerUnitLength = m_dbBentcapWeightPerUnitLength * kip_ftTokN_m;
            // The bentcap cross-section dimensions are stored in the larger length unit (ftTom).
            m_dbBentcapHorizontalWidth = m_dbBentcapHorizontalWidth * ftTom;
            m_dbBentcapVerticalHeight = m_dbBentcapVerticalHeight * ftTom;
            // Column
            m_dbColumnSpacing = m_dbColumnSpacing * ftTom;
            // The column heights array covers m_intDormeRexModelSize slots, the same as the other
            // per-span arrays.
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                m_dbMultiSpanColumnHeights[i] = m_dbMultiSpanColumnHeights[i] * ftTom;
            }
            m_dbColumnE = m_dbColumnE * ksiTokPa;
            m_dbColumnG = m_dbColumnG * ksiTokPa;
            // m_dbColumnRou is scaled as a unit weight, in line with the deck and bentcap
            // densities.
            m_dbColumnRou = m_dbColumnRou * pcfTokN_m3;
            m_dbColumnA = m_dbColumnA * ft2Tom2;
            m_dbColumnIy = m_dbColumnIy * ft4Tom4;
            m_dbColumnIz = m_dbColumnIz * ft4Tom4;
            m_dbColumnJx = m_dbColumnJx * ft4Tom4;
            // Column diameter and tie spacing are stored in the smaller length unit (inTom),
            // unlike column spacing and heights (ftTom).
            m_dbColumnDiameter = m_dbColumnDiameter * inTom;
            m_dbTransverseBarSpacing = m_dbTransverseBarSpacing * inTom;

            // Rectangular and oblong column widths and reinforcement spacings all take inTom.
            m_dbRecColumnLongitudinalWidth = m_dbRecColumnLongitudinalWidth * inTom;
            m_dbRecColumnTransverseWidth = m_dbRecColumnTransverseWidth * inTom;
            m_dbRecColumnTransverseReinforcementSpacing = m_dbRecColumnTransverseReinforcementSpacing * inTom;
            m_dbOblongColumnLongitudinalWidth = m_dbOblongColumnLongitudinalWidth * inTom;
            m_dbOblongColumnTransverseWidth = m_dbOblongColumnTransverseWidth * inTom;
            m_dbOblongColumnTransverseReinforcementSpacing = m_dbOblongColumnTransverseReinforcementSpacing * inTom;

            // Material strengths and moduli in this group use psiTokPa, not the ksiTokPa used for
            // the member E and G above.
            m_dbSteelUnitWeight = m_dbSteelUnitWeight * pcfTokN_m3;
            m_dbSteelYieldStrength = m_dbSteelYieldStrength * psiTokPa;
            m_dbConcreteUnitWeight = m_dbConcreteUnitWeight * pcfTokN_m3;
            m_dbConcreteUnconfinedStrength = m_dbConcreteUnconfinedStrength * psiTokPa;
            m_dbSteelYoungsModulus = m_dbSteelYoungsModulus * psiTokPa;
            m_dbReinforcingSteelUltimateStress = m_dbReinforcingSteelUltimateStress * psiTokPa;
            m_dbReinforcingSteelYoungModulus = m_dbReinforcingSteelYoungModulus * psiTokPa;
            m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_dbReinforcingSteelYoungModulusAtInitStrainHardening * psiTokPa;

            // The jacket steel takes the same factor for each field as the main steel above.
            m_dbJacketSteelUnitWeight = m_dbJacketSteelUnitWeight * pcfTokN_m3;
            m_dbJacketSteelYieldStrength = m_dbJacketSteelYieldStrength * psiTokPa;
            m_dbJacketSteelYoungsModulus = m_dbJacketSteelYoungsModulus * psiTokPa;
            m_dbJacketReinforcingSteelUltimateStress = m_dbJacketReinforcingSteelUltimateStress * psiTokPa;
            m_dbJacketReinforcingSteelYoungModulus = m_dbJacketReinforcingSteelYoungModulus * psiTokPa;
            m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening * psiTokPa;

            // Tensile softening stiffness is scaled with the stress factor, the same as the
            // tensile strength.
            m_dbCoreConcreteTensileStrength = m_dbCoreConcreteTensileStrength * psiTokPa;
            m_dbCoreConcreteTensileSofteningStiffness = m_dbCoreConcreteTensileSofteningStiffness * psiTokPa;
            m_dbCoverConcreteTensileStrength = m_dbCoverConcreteTensileStrength * psiTokPa;
            m_dbCoverConcreteTensileSofteningStiffness = m_dbCoverConcreteTensileSofteningStiffness * psiTokPa;

            // Young's modulus, compressive strength and crushing strength of core and cover
            // concrete all take psiTokPa.
            m_dbCoreConcreteYoungsModulus = m_dbCoreConcreteYoungsModulus * psiTokPa;
            m_dbCoreConcreteCompressiveStrength = m_dbCoreConcreteCompressiveStrength * psiTokPa;
            m_dbCoreConcreteCrushingStrength = m_dbCoreConcreteCrushingStrength * psiTokPa;
            m_dbCoverConcreteYoungsModulus = m_dbCoverConcreteYoungsModulus * psiTokPa;
            m_dbCoverConcreteCompressiveStrength = m_dbCoverConcreteCompressiveStrength * psiTokPa;
            m_dbCoverConcreteCrushingStrength = m_dbCoverConcreteCrushingStrength * psiTokPa;

            // Bar area is an area, so inTom is applied twice. For example, 1.0 becomes inTom *
            // inTom.
            m_dbCircularAreaOfIndividualBar = m_dbCircularAreaOfIndividualBar * inTom * inTom;
            // The core, cover and reinforcing radii are all lengths in inTom.
            m_dbCircularCoreExternalRadius = m_dbCircularCoreExternalRadius * inTom;
            m_dbCircularCoreInternalRadius = m_dbCircularCoreInternalRadius * inTom;
            m_dbCircularCoverExternalRadius = m_dbCircularCoverExternalRadius * inTom;
            m_dbCircularCoverInternalRadius = m_dbCircularCoverInternalRadius * inTom;
            m_dbCircularReinforcingRadius = m_dbCircularReinforcingRadius * inTom;

            // These scratch variables are shared by every text-table conversion below. Each
            // ConvertStringToNumbers call refills iNum and dataList through ref, and strResult
            // collects the rebuilt text one row at a time.
            int iNum = 0;
            double[] dataList = null;
            string strResult = "";
            string tempstr = "";
            // Each soil-spring depth entry is parsed with one value per row, every depth is scaled
            // by ftTom, and the entry is rewritten as one number per line. Entries that fail to
            // parse are skipped and keep their original text.
            for (int i = 0; i < m_strArrSoilSpringDepths.Count; ++i) {
                if (ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref iNum, ref dataList) == false) continue;
                for (int j = 0; j < iNum; ++j) {
                    dataList[j] = dataList[j] * ftTom;
                    // The first row starts a new string. Each later row is added after the text so
                    // far with a CRLF, so the result has no trailing line break. {0:g} is the
                    // general numeric format, taken from the current culture.
                    if (j == 0) tempstr = string.Format("{0:g}", dataList[j]);
                    else tempstr = String.Format("{0}\r\n{1:g}", strResult, dataList[j]);
                    strResult = tempstr;
                }
                // The entry is replaced with the rebuilt text. It holds the scaled values, not the
                // original spacing or number formatting.
                m_strArrSoilSpringDepths[i] = strResult;
            }
            // Soil-spring info entries are parsed two values per row, so row j sits at
            // dataList[2j] and dataList[2j + 1]. The first column is scaled by inTom and the
            // second by kipTokN. For example, a row "0.5 10" becomes "{0.5*inTom} {10*kipTokN}".
            for (int i = 0; i < m_strArrSoilSpringInfo.Count; ++i) {
                if (ConvertStringToNumbers(m_strArrSoilSpringInfo[i], 2, ref iNum, ref dataList) == false) continue;
                for (int j = 0; j < iNum; ++j) {
                    // iNum counts rows, not values, which is why the index is stepped by two.
                    dataList[j * 2] = dataList[j * 2] * inTom;
                    dataList[j * 2 + 1] = dataList[j * 2 + 1] * kipTokN;
                    if (j == 0) tempstr = string.Format("{0:g} {1:g}", dataList[j * 2], dataList[j * 2 + 1]);
                    else tempstr = String.Format("{0}\r\n{1:g} {2:g}", strResult, dataList[j * 2], dataList[j * 2 + 1]);
                    strResult = tempstr;
                }
                m_strArrSoilSpringInfo[i] = strResult;
            }

            // Vertical soil-spring entries use the same two-column layout and factors as the
            // lateral ones above.
            for (int i = 0; i < m_strArrVerticalSoilSpringInfo.Count; ++i) {
                if (ConvertStringToNumbers(m_strArrVerticalSoilSpringInfo[i], 2, ref iNum, ref dataList) == false) continue;
                for (int j = 0; j < iNum; ++j) {
                    dataList[j * 2] = dataList[j * 2] * inTom;
                    dataList[j * 2 + 1] = dataList[j * 2 + 1] * kipTokN;
                    if (j == 0) tempstr = string.Format("{0:g} {1:g}", dataList[j * 2], dataList[j * 2 + 1]);
                    else tempstr = String.Format("{0}\r\n{1:g} {2:g}", strResult, dataList[j * 2], dataList[j * 2 + 1]);
                    strResult = tempstr;
                }
                m_strArrVerticalSoilSpringInfo[i] = strResult;
            }

            // The support arrays (spacings, pile diameter, pile modulus) have
            // m_intDormeRexModelSize + 1 slots, one more than the per-span arrays, so they need
            // that much capacity.
            for (int i = 0; i < m_intDormeRexModelSize + 1; ++i) {
                m_dbMultiSpanSpacingX[i] = m_dbMultiSpanSpacingX[i] * ftTom;
                m_dbMultiSpanSpacingY[i] = m_dbMultiSpanSpacingY[i] * ftTom;
                m_dbMultiSpanPileDiameter[i] = m_dbMultiSpanPileDiameter[i] * inTom;
                m_dbMultiSpanPileYoungsModulus[i] = m_dbMultiSpanPileYoungsModulus[i] * ksiTokPa;
            }
            // Only the two abutment wall heights, at indices 0 and 1, are converted.
            m_dbMultiSpanAbutmentWallHeight[0] = m_dbMultiSpanAbutmentWallHeight[0] * ftTom;
            m_dbMultiSpanAbutmentWallHeight[1] = m_dbMultiSpanAbutmentWallHeight[1] * ftTom;

            // Each support's foundation row has 8 entries. Columns 0, 1, 2 and 5 take
            // kip_inTokN_m, columns 3 and 4 take kipinTokNm, and columns 6 and 7 take kipTokN.
            for (int i = 0; i < m_intDormeRexModelSize + 1; ++i) {
                for (int j = 0; j < 8; ++j) {
                    // The rows covered here match the m_intDormeRexModelSize + 1 support slots
                    // used just above.
                    if (j <= 2 || j == 5) m_dbFoundationMatrix[i, j] = m_dbFoundationMatrix[i, j] * kip_inTokN_m;
                    else if (j == 3 || j == 4) m_dbFoundationMatrix[i, j] = m_dbFoundationMatrix[i, j] * kipinTokNm;
                    else m_dbFoundationMatrix[i, j] = m_dbFoundationMatrix[i, j] * kipTokN;
                }
            }
            //abutment
            m_dbLongitudinalGap = m_dbLongitudinalGap * inTom;
            // Translational abutment stiffnesses are force per length, so the force factor is
            // divided by inTom.
            m_dbLongitudinalTangent = m_dbLongitudinalTangent * kipTokN / inTom;
            m_dbTransverseTangent = m_dbTransverseTangent * kipTokN / inTom;
            m_dbVerticalTangent = m_dbVerticalTangent * kipTokN / inTom;
            // Rotational abutment stiffnesses (DOF 4 to 6) are force times length, so the force
            // factor is multiplied by inTom instead.
            m_dbAbutmentDOF4Stiffness = m_dbAbutmentDOF4Stiffness * kipTokN * inTom;
            m_dbAbutmentDOF5Stiffness = m_dbAbutmentDOF5Stiffness * kipTokN * inTom;
            m_dbAbutmentDOF6Stiffness = m_dbAbutmentDOF6Stiffness * kipTokN * inTom;
            // The bearing height, bearing-pad length and bearing-pad vertical gap take inTom.
            m_dbAbutmentBearingHeight = m_dbAbutmentBearingHeight * inTom;
            m_dbBearingPadLength = m_dbBearingPadLength * inTom;
            // Bearing-pad moduli and vertical yield strength take ksiTokPa.
            m_dbBearingPadShearModulus = m_dbBearingPadShearModulus * ksiTokPa;
            m_dbBearingPadYoungsModulus = m_dbBearingPadYoungsModulus * ksiTokPa;
            m_dbBearingPadVerticalYieldStrength = m_dbBearingPadVerticalYieldStrength * ksiTokPa;
            m_dbBearingPadVerticalGap = m_dbBearingPadVerticalGap * inTom;
            // The shear key elastic stiffness is force per length, like the abutment tangents
            // above.
            m_dbShearKeyElasticStiffness = m_dbShearKeyElasticStiffness * kipTokN / inTom;
            m_dbShearKeyGap = m_dbShearKeyGap * inTom;
            // Backwall and wingwall dimensions are stored in the larger length unit (ftTom).
            m_dbBackwallWidth = m_dbBackwallWidth * ftTom;
            m_dbBackwallDepth = m_dbBackwallDepth * ftTom;
            // Each abutment-model initial stiffness gets an extra factor of 12 on top of ksfTokPa,
            // while its ultimate strength gets ksfTokPa alone. This pattern repeats for each SDC
            // and elastic-PP model.
            m_dbSDC2004ModelInitialStiffness = m_dbSDC2004ModelInitialStiffness * ksfTokPa * 12;
            m_dbSDC2004ModelUltimateStrength = m_dbSDC2004ModelUltimateStrength * ksfTokPa;
            m_dbSDC2010SandModelInitialStiffness = m_dbSDC2010SandModelInitialStiffness * ksfTokPa * 12;
            m_dbSDC2010SandModelUltimateStrength = m_dbSDC2010SandModelUltimateStrength * ksfTokPa;
            m_dbSDC2010ClayModelInitialStiffness = m_dbSDC2010ClayModelInitialStiffness * ksfTokPa * 12;
            m_dbSDC2010ClayModelUltimateStrength = m_dbSDC2010ClayModelUltimateStrength * ksfTokPa;
            m_dbElasticPPGapModelInitialStiffness = m_dbElasticPPGapModelInitialStiffness * ksfTokPa * 12;
            m_dbElasticPPGapModelUltimateStrength = m_dbElasticPPGapModelUltimateStrength * ksfTokPa;
            // In the hyperbolic gap models, ymax is a length (inTom), K50 is divided by both inTom
            // and ftTom, and Fult takes ksfTokPa. The sand, clay and USoil variants all follow
            // this pattern.
            m_dbHyperbolicGapAbutModelSandymax = m_dbHyperbolicGapAbutModelSandymax * inTom;
            m_dbHyperbolicGapAbutModelSandK50 = m_dbHyperbolicGapAbutModelSandK50 * kipTokN / inTom / ftTom;
            m_dbHyperbolicGapAbutModelSandFult = m_dbHyperbolicGapAbutModelSandFult * ksfTokPa;
            m_dbHyperbolicGapAbutModelClayymax = m_dbHyperbolicGapAbutModelClayymax * inTom;
            m_dbHyperbolicGapAbutModelClayK50 = m_dbHyperbolicGapAbutModelClayK50 * kipTokN / inTom / ftTom;
            m_dbHyperbolicGapAbutModelClayFult = m_dbHyperbolicGapAbutModelClayFult * ksfTokPa;
            m_dbHyperbolicGapAbutModelUSoilmax = m_dbHyperbolicGapAbutModelUSoilmax * inTom;
            m_dbHyperbolicGapAbutModelUSoilK50 = m_dbHyperbolicGapAbutModelUSoilK50 * kipTokN / inTom / ftTom;
            m_dbHyperbolicGapAbutModelUSoilFult = m_dbHyperbolicGapAbutModelUSoilFult * ksfTokPa;
            m_dbWingwallWidth = m_dbWingwallWidth * ftTom;
            // The soil mass density uses its own factor, pcfToton_m3, not the unit-weight factor
            // pcfTokN_m3 used elsewhere.
            m_dbSDC2010SandModelSoilMassDensity = m_dbSDC2010SandModelSoilMassDensity * pcfToton_m3;
            // The soil Vs value is scaled with the length factor ftTom.
            m_dbSDC2010SandModelSoilVs = m_dbSDC2010SandModelSoilVs * ftTom;
            m_dbEmbankmentTopWidth = m_dbEmbankmentTopWidth * ftTom;
            m_dbEmbankmentHeight = m_dbEmbankmentHeight * ftTom;
            // The embankment vertical stiffness is force per length, like the abutment tangents.
            m_dbEmbankmentVerticalStiffness = m_dbEmbankmentVerticalStiffness * kipTokN / inTom;
            //Deck hinge
            m_intMultiSpanNumberOfDeckHinges = m_intNumberOfSpans;
            // For each hinge, lengths and widths take ftTom, gaps take inTom, stiffnesses take
            // kip_inTokN_m and yield forces take kipTokN.
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                m_dbMultiSpanDeckHingeBeginLength[i] = m_dbMultiSpanDeckHingeBeginLength[i] * ftTom;
                m_dbMultiSpanDeckHingeWidth[i] = m_dbMultiSpanDeckHingeWidth[i] * ftTom;
                m_dbMultiSpanDeckHingeCableSpacing[i] = m_dbMultiSpanDeckHingeCableSpacing[i] * ftTom;
                m_dbMultiSpanDeckHingeCompressionStiffness[i] = m_dbMultiSpanDeckHingeCompressionStiffness[i] * kip_inTokN_m;
                m_dbMultiSpanDeckHingeYieldForce[i] = m_dbMultiSpanDeckHingeYieldForce[i] * kipTokN;
                m_dbMultiSpanDeckHingeGap[i] = m_dbMultiSpanDeckHingeGap[i] * inTom;
                m_dbMultiSpanDeckHingeCableStiffness[i] = m_dbMultiSpanDeckHingeCableStiffness[i] * kip_inTokN_m;
                m_dbMultiSpanDeckHingeCableYieldForce[i] = m_dbMultiSpanDeckHingeCableYieldForce[i] * kipTokN;
                m_dbMultiSpanDeckHingeCableGap[i] = m_dbMultiSpanDeckHingeCableGap[i] * inTom;
                m_dbMultiSpanDeckHingeBearingStiffness[i] = m_dbMultiSpanDeckHingeBearingStiffness[i] * kip_inTokN_m;
                m_dbMultiSpanDeckHingeBearingYieldForce[i] = m_dbMultiSpanDeckHingeBearingYieldForce[i] * kipTokN;
            }
            //Bearing
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                m_dbMultiSpanBearingSpacing[i] = m_dbMultiSpanBearingSpacing[i] * ftTom;
                m_dbMultiSpanBearingFy[i] = m_dbMultiSpanBearingFy[i] * kipTokN;
                m_dbMultiSpanBearingKinit[i] = m_dbMultiSpanBearingKinit[i] * kip_inTokN_m;
            }
            //Jacket
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                m_dbMultiSpanJacketLength[i] = m_dbMultiSpanJacketLength[i] * ftTom;
                m_dbMultiSpanJacketBottomLocation[i] = m_dbMultiSpanJacketBottomLocation[i] * ftTom;
                m_dbMultiSpanJacketThickness[i] = m_dbMultiSpanJacketThickness[i] * inTom;
            }

            // The applied forces, moments and displacements each take their matching factor;
            // moments use kipinTokNm.
            m_dbForceX = m_dbForceX * kipTokN;
            m_dbForceY = m_dbForceY * kipTokN;
            m_dbForceZ = m_dbForceZ * kipTokN;
            m_dbMomentX = m_dbMomentX * kipinTokNm;
            m_dbMomentY = m_dbMomentY * kipinTokNm;
            m_dbMomentZ = m_dbMomentZ * kipinTokNm;
            m_dbDisplacementX = m_dbDisplacementX * inTom;
            m_dbDisplacementY = m_dbDisplacementY * inTom;
            m_dbDisplacementZ = m_dbDisplacementZ * inTom;

            // The deck offset and bentcap overhang are lengths in ftTom.
            m_dbMultiSpanDeckOffset = m_dbMultiSpanDeckOffset * ftTom;
            m_dbMultiSpanBentcapOverhangLength = m_dbMultiSpanBentcapOverhangLength * ftTom;

            // DOF 1 to 3 of the deck-cap spring are translational (force / inTom), and DOF 4 to 6
            // are rotational (force * inTom), like the abutment stiffnesses.
            m_dbMultiSpanDeckCapSpringDOF1 = m_dbMultiSpanDeckCapSpringDOF1 * kipTokN / inTom;
            m_dbMultiSpanDeckCapSpringDOF2 = m_dbMultiSpanDeckCapSpringDOF2 * kipTokN / inTom;
            m_dbMultiSpanDeckCapSpringDOF3 = m_dbMultiSpanDeckCapSpringDOF3 * kipTokN / inTom;
            m_dbMultiSpanDeckCapSpringDOF4 = m_dbMultiSpanDeckCapSpringDOF4 * kipTokN * inTom;
            m_dbMultiSpanDeckCapSpringDOF5 = m_dbMultiSpanDeckCapSpringDOF5 * kipTokN * inTom;
            m_dbMultiSpanDeckCapSpringDOF6 = m_dbMultiSpanDeckCapSpringDOF6 * kipTokN * inTom;
            m_dbMultiSpanDeckCapConnectionSpringOffset = m_dbMultiSpanDeckCapConnectionSpringOffset * ftTom;

            // Each hinge has 3 shear-key entries, and each entry holds a pair. Index k = 0 is a
            // displacement (inTom) and k = 1 is a force (kipTokN).
            for (int i = 0; i < m_intDormeRexModelSize; ++i) {
                for (int j = 0; j < 3; ++j) {
                    for (int k = 0; k < 2; ++k) {
                        if (k == 0) {
                            m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] = m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] * inTom;
                        }
                        else {
                            m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] = m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] * kipTokN;
                        }
                    }
                }
            }

            // Each deck in m_lstDecks is converted with the same factors as the document-level
            // deck fields above, so both copies end up in the same units.
            for (int i = 0; i < m_lstDecks.Count; ++i) {
                m_lstDecks[i].m_dbBeamDeckE = m_lstDecks[i].m_dbBeamDeckE * ksiTokPa;
                m_lstDecks[i].m_dbBeamDeckG = m_lstDecks[i].m_dbBeamDeckG * ksiTokPa;
                m_lstDecks[i].m_dbBoxGirderRho = m_lstDecks[i].m_dbBoxGirderRho * pcfTokN_m3;
                m_lstDecks[i].m_dbBeamDeckA = m_lstDecks[i].m_dbBeamDeckA * ft2Tom2;
                m_lstDecks[i].m_dbBeamDeckIy = m_lstDecks[i].m_dbBeamDeckIy * ft4Tom4;
                m_lstDecks[i].m_dbBeamDeckIz = m_lstDecks[i].m_dbBeamDeckIz * ft4Tom4;
                m_lstDecks[i].m_dbBeamDeckJx = m_lstDecks[i].m_dbBeamDeckJx * ft4Tom4;
                m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength = m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength * kip_ftTokN_m;
                m_lstDecks[i].m_dbBoxWidth = m_lstDecks[i].m_dbBoxWidth * ftTom;
                m_lstDecks[i].m_dbBoxDepth = m_lstDecks[i].m_dbBoxDepth * ftTom;
                m_lstDecks[i].m_dbTopSlabThickness = m_lstDecks[i].m_dbTopSlabThickness * inTom;
                m_lstDecks[i].m_dbBottomSlabThickness = m_lstDecks[i].m_dbBottomSlabThickness * inTom;
                m_lstDecks[i].m_dbInteriorWebThickness = m_lstDecks[i].m_dbInteriorWebThickness * inTom;
                m_lstDecks[i].m_dbExteriorWebThickness = m_lstDecks[i].m_dbExteriorWebThickness * inTom;
                m_lstDecks[i].m_dbExteriorWebOffset = m_lstDecks[i].m_dbExteriorWebOffset * inTom;
                m_lstDecks[i].m_dbOverhangWidth = m_lstDecks[i].m_dbOverhangWidth * inTom;
                m_lstDecks[i].m_dbOutsideThickness = m_lstDecks[i].m_dbOutsideThickness * inTom;
                m_lstDecks[i].m_dbInsideThickness = m_lstDecks[i].m_dbInsideThickness * inTom;
                m_lstDecks[i].m_dbTopFilletWidth = m_lstDecks[i].m_dbTopFilletWidth * inTom;
                m_lstDecks[i].m_dbTopFilletDepth = m_lstDecks[i].m_dbTopFilletDepth * inTom;
                m_lstDecks[i].m_dbRightExteriorWebThickness = m_lstDecks[i].m_dbRightExteriorWebThickness * inTom;
                m_lstDecks[i].m_dbRightExteriorWebOffset = m_lstDecks[i].m_dbRightExteriorWebOffset * inTom;
                m_lstDecks[i].m_dbRightOverhangWidth = m_lstDecks[i].m_dbRightOverhangWidth * inTom;
                m_lstDecks[i].m_dbRightOutsideThickness = m_lstDecks[i].m_dbRightOutsideThickness * inTom;
                m_lstDecks[i].m_dbRightInsideThickness = m_lstDecks[i].m_dbRightInsideThickness * inTom;
                m_lstDecks[i].m_dbBottomFilletWidth = m_lstDecks[i].m_dbBottomFilletWidth * inTom;
                m_lstDecks[i].m_dbBottomFilletDepth = m_lstDecks[i].m_dbBottomFilletDepth * inTom;
            }
            // Each bentcap in m_lstBentcaps repeats the document-level bentcap conversion.
            for (int i = 0; i < m_lstBentcaps.Count; ++i) {
                m_lstBentcaps[i].m_dbBentcapE = m_lstBentcaps[i].m_dbBentcapE * ksiTokPa;
                m_lstBentcaps[i].m_dbBentcapG = m_lstBentcaps[i].m_dbBentcapG * ksiTokPa;
                m_lstBentcaps[i].m_dbBentcapRho = m_lstBentcaps[i].m_dbBentcapRho * pcfTokN_m3;
                m_lstBentcaps[i].m_dbBentcapA = m_lstBentcaps[i].m_dbBentcapA * ft2Tom2;
                m_lstBentcaps[i].m_dbBentcapIy = m_lstBentcaps[i].m_dbBentcapIy * ft4Tom4;
                m_lstBentcaps[i].m_dbBentcapIz = m_lstBentcaps[i].m_dbBentcapIz * ft4Tom4;
                m_lstBentcaps[i].m_dbBentcapJx = m_lstBentcaps[i].m_dbBentcapJx * ft4Tom4;
                m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength = m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength * kip_ftTokN_m;
                m_lstBentcaps[i].m_dbBentcapHorizontalWidth = m_lstBentcaps[i].m_dbBentcapHorizontalWidth * ftTom;
                m_lstBentcaps[i].m_dbBentcapVerticalHeight = m_lstBentcaps[i].m_dbBentcapVerticalHeight * ftTom;
            }
            // Each section in m_lstSections repeats the document-level column and material
            // conversion. It also converts a few fields that only sections have: the Steel02
            // initial stresses, the jacket thickness and the user-defined rigidities.
            for (int i = 0; i < m_lstSections.Count; ++i) {
                m_lstSections[i].m_dbColumnE = m_lstSections[i].m_dbColumnE * ksiTokPa;
                m_lstSections[i].m_dbColumnG = m_lstSections[i].m_dbColumnG * ksiTokPa;
                m_lstSections[i].m_dbColumnRou = m_lstSections[i].m_dbColumnRou * pcfTokN_m3;
                m_lstSections[i].m_dbColumnA = m_lstSections[i].m_dbColumnA * ft2Tom2;
                m_lstSections[i].m_dbColumnIy = m_lstSections[i].m_dbColumnIy * ft4Tom4;
                m_lstSections[i].m_dbColumnIz = m_lstSections[i].m_dbColumnIz * ft4Tom4;
                m_lstSections[i].m_dbColumnJx = m_lstSections[i].m_dbColumnJx * ft4Tom4;
                m_lstSections[i].m_dbColumnDiameter = m_lstSections[i].m_dbColumnDiameter * inTom;
                m_lstSections[i].m_dbTransverseBarSpacing = m_lstSections[i].m_dbTransverseBarSpacing * inTom;

                m_lstSections[i].m_dbRecColumnLongitudinalWidth = m_lstSections[i].m_dbRecColumnLongitudinalWidth * inTom;
                m_lstSections[i].m_dbRecColumnTransverseWidth = m_lstSections[i].m_dbRecColumnTransverseWidth * inTom;
                m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing = m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing * inTom;
                m_lstSections[i].m_dbOblongColumnLongitudinalWidth = m_lstSections[i].m_dbOblongColumnLongitudinalWidth * inTom;
                m_lstSections[i].m_dbOblongColumnTransverseWidth = m_lstSections[i].m_dbOblongColumnTransverseWidth * inTom;
                m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing = m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing * inTom;

                m_lstSections[i].m_dbSteelUnitWeight = m_lstSections[i].m_dbSteelUnitWeight * pcfTokN_m3;
                m_lstSections[i].m_dbSteelYieldStrength = m_lstSections[i].m_dbSteelYieldStrength * psiTokPa;
                m_lstSections[i].m_dbConcreteUnitWeight = m_lstSections[i].m_dbConcreteUnitWeight * pcfTokN_m3;
                m_lstSections[i].m_dbConcreteUnconfinedStrength = m_lstSections[i].m_dbConcreteUnconfinedStrength * psiTokPa;
                m_lstSections[i].m_dbSteelYoungsModulus = m_lstSections[i].m_dbSteelYoungsModulus * psiTokPa;
                // The Steel02 initial stress is a stress and takes psiTokPa, the same as the other
                // steel values.
                m_lstSections[i].m_dbSteel02_sigInit = m_lstSections[i].m_dbSteel02_sigInit * psiTokPa;
                m_lstSections[i].m_dbReinforcingSteelUltimateStress = m_lstSections[i].m_dbReinforcingSteelUltimateStress * psiTokPa;
                m_lstSections[i].m_dbReinforcingSteelYoungModulus = m_lstSections[i].m_dbReinforcingSteelYoungModulus * psiTokPa;
                m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening = m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening * psiTokPa;

                m_lstSections[i].m_dbJacketSteelUnitWeight = m_lstSections[i].m_dbJacketSteelUnitWeight * pcfTokN_m3;
                m_lstSections[i].m_dbJacketSteelYieldStrength = m_lstSections[i].m_dbJacketSteelYieldStrength * psiTokPa;
                m_lstSections[i].m_dbJacketSteelYoungsModulus = m_lstSections[i].m_dbJacketSteelYoungsModulus * psiTokPa;
                m_lstSections[i].m_dbJacketSteel02_sigInit = m_lstSections[i].m_dbJacketSteel02_sigInit * psiTokPa;
                m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress = m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress * psiTokPa;
                m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus = m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus * psiTokPa;
                m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening * psiTokPa;

                m_lstSections[i].m_dbCoreConcreteTensileStrength = m_lstSections[i].m_dbCoreConcreteTensileStrength * psiTokPa;
                m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness = m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness * psiTokPa;
                m_lstSections[i].m_dbCoverConcreteTensileStrength = m_lstSections[i].m_dbCoverConcreteTensileStrength * psiTokPa;
                m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness = m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness * psiTokPa;

                m_lstSections[i].m_dbCoreConcreteYoungsModulus = m_lstSections[i].m_dbCoreConcreteYoungsModulus * psiTokPa;
                m_lstSections[i].m_dbCoreConcreteCompressiveStrength = m_lstSections[i].m_dbCoreConcreteCompressiveStrength * psiTokPa;
                m_lstSections[i].m_dbCoreConcreteCrushingStrength = m_lstSections[i].m_dbCoreConcreteCrushingStrength * psiTokPa;
                m_lstSections[i].m_dbCoverConcreteYoungsModulus = m_lstSections[i].m_dbCoverConcreteYoungsModulus * psiTokPa;
                m_lstSections[i].m_dbCoverConcreteCompressiveStrength = m_lstSections[i].m_dbCoverConcreteCompressiveStrength * psiTokPa;
                m_lstSections[i].m_dbCoverConcreteCrushingStrength = m_lstSections[i].m_dbCoverConcreteCrushingStrength * psiTokPa;

                m_lstSections[i].m_dbCircularAreaOfIndividualBar = m_lstSections[i].m_dbCircularAreaOfIndividualBar * inTom * inTom;
                m_lstSections[i].m_dbCircularCoreExternalRadius = m_lstSections[i].m_dbCircularCoreExternalRadius * inTom;
                m_lstSections[i].m_dbCircularCoreInternalRadius = m_lstSections[i].m_dbCircularCoreInternalRadius * inTom;
                m_lstSections[i].m_dbCircularCoverExternalRadius = m_lstSections[i].m_dbCircularCoverExternalRadius * inTom;
                m_lstSections[i].m_dbCircularCoverInternalRadius = m_lstSections[i].m_dbCircularCoverInternalRadius * inTom;
                m_lstSections[i].m_dbCircularReinforcingRadius = m_lstSections[i].m_dbCircularReinforcingRadius * inTom;

                // The steel jacket thickness is converted here only, as a length in inTom.
                m_lstSections[i].m_dbSteelJacketThickness = m_lstSections[i].m_dbSteelJacketThickness * inTom;
                // The user-defined moment-curvature tables are text. Passing true selects the
                // US-to-SI factors in convertMomentCurvatureUnits.
                m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong = convertMomentCurvatureUnits(m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong, true);
                m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans = convertMomentCurvatureUnits(m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans, true);
                // The shear and axial rigidities take only the force factor, while the torsional
                // rigidity below also takes ftTom squared.
                m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong = m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong * kipTokN;
                m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans = m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans * kipTokN;
                m_lstSections[i].m_dbUserDefinedTorsionalRigidity = m_lstSections[i].m_dbUserDefinedTorsionalRigidity * kipTokN * ftTom * ftTom;
                m_lstSections[i].m_dbUserDefinedAxialRigidity = m_lstSections[i].m_dbUserDefinedAxialRigidity * kipTokN;
            }
            // In each foundation-matrix object, K1 to K3 take kip_inTokN_m, K4 to K6 take
            // kipinTokNm, and K7 and K8 take kipTokN. This grouping is set per field here and is
            // separate from the column grouping used for m_dbFoundationMatrix.
            for (int i = 0; i < m_lstFoundationMatrices.Count; ++i) {
                m_lstFoundationMatrices[i].m_dbK1 = m_lstFoundationMatrices[i].m_dbK1 * kip_inTokN_m;
                m_lstFoundationMatrices[i].m_dbK2 = m_lstFoundationMatrices[i].m_dbK2 * kip_inTokN_m;
                m_lstFoundationMatrices[i].m_dbK3 = m_lstFoundationMatrices[i].m_dbK3 * kip_inTokN_m;
                m_lstFoundationMatrices[i].m_dbK4 = m_lstFoundationMatrices[i].m_dbK4 * kipinTokNm;
                m_lstFoundationMatrices[i].m_dbK5 = m_lstFoundationMatrices[i].m_dbK5 * kipinTokNm;
                m_lstFoundationMatrices[i].m_dbK6 = m_lstFoundationMatrices[i].m_dbK6 * kipinTokNm;
                m_lstFoundationMatrices[i].m_dbK7 = m_lstFoundationMatrices[i].m_dbK7 * kipTokN;
                m_lstFoundationMatrices[i].m_dbK8 = m_lstFoundationMatrices[i].m_dbK8 * kipTokN;
            }
            // Pile-cap masses are mass values and take lbmToMg.
            for (int i = 0; i < m_lstPilecap.Count; ++i) {
                m_lstPilecap[i].Mass = m_lstPilecap[i].Mass * lbmToMg;
            }
            // This walks m_intNumberOfSpans - 1 bents, so with one span or fewer nothing runs.
            // m_lstBentSections needs at least that many items.
            for (int i = 0; i < m_intNumberOfSpans - 1; ++i) {
                for (int j = 0; j < m_lstBentSections[i].lstColumnSections.Count; ++j) {
                    // Column offset, height, base offset and top rigid-link height are all lengths
                    // in ftTom.
                    m_lstBentSections[i].lstColumnSections[j].ColumnOffset = m_lstBentSections[i].lstColumnSections[j].ColumnOffset * ftTom;
                    m_lstBentSections[i].lstColumnSections[j].ColumnHeight = m_lstBentSections[i].lstColumnSections[j].ColumnHeight * ftTom;
                    m_lstBentSections[i].lstColumnSections[j].BaseOffset = m_lstBentSections[i].lstColumnSections[j].BaseOffset * ftTom;
                    m_lstBentSections[i].lstColumnSections[j].ColumnTopRigidLinkHeight = m_lstBentSections[i].lstColumnSections[j].ColumnTopRigidLinkHeight * ftTom;
                }
            }

            m_dbColumnTopRigidLinkHeight = m_dbColumnTopRigidLinkHeight * ftTom;
            // The three time-history input factors are scaled by inTom as lengths.
            m_dbSoilSpringTimeHistoryInputFactorX = m_dbSoilSpringTimeHistoryInputFactorX * inTom;
            m_dbSoilSpringTimeHistoryInputFactorY = m_dbSoilSpringTimeHistoryInputFactorY * inTom;
            m_dbSoilSpringTimeHistoryInputFactorZ = m_dbSoilSpringTimeHistoryInputFactorZ * inTom;
            // The user p-y, t-z and Q-z text tables all go through the same convertToSIUserpy
            // helper.
            m_strUserpy = convertToSIUserpy(m_strUserpy);
            m_strUsertz = convertToSIUserpy(m_strUsertz);
            m_strUserQz = convertToSIUserpy(m_strUserQz);
            // If the longitudinal multilinear table fails to parse, the method returns here, and
            // every conversion below is skipped. Rows are (displacement, force) pairs scaled by
            // inTom and kipTokN.
            if (ConvertStringToNumbers(m_strLongitudinalMultiLinear, 2, ref iNum, ref dataList) == false) return;
            for (int j = 0; j < iNum; ++j) {
                dataList[j * 2] = dataList[j * 2] * inTom;
                dataList[j * 2 + 1] = dataList[j * 2 + 1] * kipTokN;
                if (j == 0) tempstr = string.Format("{0:g} {1:g}", dataList[j * 2], dataList[j * 2 + 1]);
                else tempstr = String.Format("{0}\r\n{1:g} {2:g}", strResult, dataList[j * 2], dataList[j * 2 + 1]);
                strResult = tempstr;
            }
            m_strLongitudinalMultiLinear = strResult;

            // The transverse multilinear table is handled like the longitudinal one, and a parse
            // failure here also ends the method.
            if (ConvertStringToNumbers(m_strTransverseMultiLinear, 2, ref iNum, ref dataList) == false) return;
            for (int j = 0; j < iNum; ++j) {
                dataList[j * 2] = dataList[j * 2] * inTom;
                dataList[j * 2 + 1] = dataList[j * 2 + 1] * kipTokN;
                if (j == 0) tempstr = string.Format("{0:g} {1:g}", dataList[j * 2], dataList[j * 2 + 1]);
                else tempstr = String.Format("{0}\r\n{1:g} {2:g}", strResult, dataList[j * 2], dataList[j * 2 + 1]);
                strResult = tempstr;
            }
            m_strTransverseMultiLinear = strResult;
            // Each multilinear material is converted in list order. The first entry that fails to
            // parse stops the method, leaving later materials and all remaining fields
            // unconverted.
            for (int i = 0; i < m_lstMultiLinearMats.Count; ++i) {
                if (ConvertStringToNumbers(m_lstMultiLinearMats[i].m_strMultiLinearData, 2, ref iNum, ref dataList) == false) return;
                for (int j = 0; j < iNum; ++j) {
                    dataList[j * 2] = dataList[j * 2] * inTom;
                    dataList[j * 2 + 1] = dataList[j * 2 + 1] * kipTokN;
                    if (j == 0) tempstr = string.Format("{0:g} {1:g}", dataList[j * 2], dataList[j * 2 + 1]);
                    else tempstr = String.Format("{0}\r\n{1:g} {2:g}", strResult, dataList[j * 2], dataList[j * 2 + 1]);
                    strResult = tempstr;
                }
                m_lstMultiLinearMats[i].m_strMultiLinearData = strResult;
            }
            // Each Qz spring's displacement takes inTom and its force takes kipTokN.
            for (int i = 0; i < m_lstQzSoilSprings.Count; ++i) {
                m_lstQzSoilSprings[i].Displacement = m_lstQzSoilSprings[i].Displacement * inTom;
                m_lstQzSoilSprings[i].Force = m_lstQzSoilSprings[i].Force * kipTokN;
            }
            // The gravity nodal masses take lbmToMg, like the pile-cap masses.
            m_dbDeckGravityNodalMass = m_dbDeckGravityNodalMass * lbmToMg;
            m_dbPilecapGravityNodalMass = m_dbPilecapGravityNodalMass * lbmToMg;
            m_dbPileTopVerticalLoad = m_dbPileTopVerticalLoad * kipTokN;
            AxialLoad = AxialLoad * kipTokN;
            // Curvature is per unit length, so it is divided by the length factor rather than
            // multiplied.
            MaximumCurvature = MaximumCurvature / inTom;
            string pyShearStrengthProfileR = "";
            char[] splitter = new char[] { '\r', '\n' };
            string[] split1 = null;
            // The profile text is split into lines on CR and LF, with empty entries removed, so
            // CRLF and blank lines do not create empty rows. A null profile would throw here.
            split1 = pyShearStrengthProfile.Split(splitter, StringSplitOptions.RemoveEmptyEntries);         //the string line is splitted. 
            pyShearStrengthProfileR = "";
            for (int i = 0; i < split1.Length; i++) {
                // A null separator array splits on whitespace, and empty entries are dropped, so
                // runs of spaces or tabs count as one break.
                string[] split2 = split1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); //the string number is splitted
                if (split2.Length == 2)
                    pyShearStrengthProfileR = pyShearStrengthProfileR + string.Format("{0:g} {1:g}", Convert.ToDouble(split2[0]) * ftTom, Convert.ToDouble(split2[1]) * psiTokPa);
                // A separator is added after every row except the last, even for rows that were
                // not rebuilt, so such rows become empty lines in the result.
                if (i < split1.Length - 1) pyShearStrengthProfileR += "\r\n";                                        //add the "\r\n" if its not the last value
            }
            pyShearStrengthProfile = pyShearStrengthProfileR;
            // pyPara1 takes the length factor inTom, while pyPara2 and pyPara4 take the
            // unit-weight factor pcfTokN_m3.
            pyPara1 = pyPara1 * inTom;
            pyPara2 = pyPara2 * pcfTokN_m3;
            pyPara4 = pyPara4 * pcfTokN_m3;
            // Yield curvatures are per unit length, so they are divided by inTom, like
            // MaximumCurvature.
            transEsaYieldCurvature = transEsaYieldCurvature / inTom;
            longEsaYieldCurvature = longEsaYieldCurvature / inTom;
            m_dbPileheadShear = m_dbPileheadShear * kipTokN;
            // The pile-head moment and rotational stiffness both take kipftTokNm, not the
            // kipinTokNm used for the applied moments.
            m_dbPileheadMoment = m_dbPileheadMoment * kipftTokNm;
            // The imposed displacement and pile-head displacement take inTom, while the imposed
            // height and liquefied layer thickness take ftTom.
            m_dbImposedDisplacement = m_dbImposedDisplacement * inTom;
            m_dbImposedHeight = m_dbImposedHeight * ftTom;
            m_dbLiquefiedLayerThickness = m_dbLiquefiedLayerThickness * ftTom;
            m_dbPileheadDisplacement = m_dbPileheadDisplacement * inTom;
            m_dbPileheadRatationalStiffness = m_dbPileheadRatationalStiffness * kipftTokNm;
        }

        /// <summary>
        /// Rescales a moment-curvature table held as text, one "curvature moment" pair per line.
        /// When UStoSI is true, curvature is multiplied by 1 / inTom and moment by kipTokN * ftTom.
        /// When it is false, curvature is multiplied by 1 / mToin and moment by kNTokip * mToft.
        /// Lines with a token count other than two are dropped but still leave an empty line, and
        /// the result has no trailing CRLF. A null input throws on Split.
        /// </summary>
        public string convertMomentCurvatureUnits(string strMomentCurvature, bool UStoSI) {
            char[] splitter = new char[] { '\r', '\n' };
            string[] split1 = null;
            string[] split2 = null;
            // Curvature is per unit length, so its factor is the inverse of the length factor.
            double curvCF = 1 / inTom;
            double momCF = kipTokN * ftTom;
            // The false branch replaces both factors with the ones built from mToin, kNTokip and
            // mToft.
            if (!UStoSI) {
                curvCF = 1 / mToin;
                momCF = kNTokip * mToft;
            }
            // CR and LF are both separators, and empty entries are removed, so CRLF line endings
            // and blank lines give no empty rows.
            split1 = strMomentCurvature.Split(splitter, StringSplitOptions.RemoveEmptyEntries); // the string line is splitted. 
            string strResult = "";
            for (int i = 0; i < split1.Length; i++) {
                split2 = split1[i].Split((string[])null, StringSplitOptions.RemoveEmptyEntries); // the string number is splitted
                if (split2.Length == 2) {
                    strResult = strResult + string.Format("{0:g} {1:g}", Convert.ToDouble(split2[0]) * curvCF, Convert.ToDouble(split2[1]) * momCF);
                }
                if (i < split1.Length - 1) strResult += "\r\n"; // add the "\r\n" if its not the last value
            }
            // The rebuilt string replaces the original, so spacing and number formatting follow
            // {0:g} and not the input.
            return strResult;
        }
        #endregion
    }
}
