using System;
using System.Windows;
using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;

namespace DormeRex
{
  public partial class DormeRexDoc
  {
    /// <summary>
    /// Converts every stored SI quantity of the document to US customary units by multiplying in
    /// place. No flag records the change, so a second call scales all values again; call it only
    /// while the model holds SI values. A field left out here stays in SI.
    /// </summary>
    public void SItoUS()
    {
      m_dbSpanLength *= mToft;

      for (int i = 0; i < m_intDormeRexModelSize; i++)
        m_dbMultiSpanLengths[i] *= mToft;

      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        m_dbMultiSpanHoriBeginCurveLength[i] *= mToft;
        m_dbMultiSpanHoriRadius[i] *= mToft;
        m_dbMultiSpanHoriCurveLength[i] *= mToft;
      }

      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        m_dbMultiSpanVertBeginCurveLength[i] *= mToft;
        m_dbMultiSpanVertCurveLength[i] *= mToft;
      }

      m_dbBeamDeckE *= kPaToksi;
      m_dbBeamDeckG *= kPaToksi;
      m_dbBoxGirderRho *= kN_m3Topcf;
      m_dbBeamDeckA *= m2Toft2;
      m_dbBeamDeckIy *= m4Toft4;
      m_dbBeamDeckIz *= m4Toft4;
      m_dbBeamDeckJx *= m4Toft4;
      m_dbBeamDeckWeightPerUnitLength *= kN_mTokip_ft;

      m_dbBoxWidth *= mToft;
      m_dbBoxDepth *= mToft;
      m_dbTopSlabThickness *= mToin;
      m_dbBottomSlabThickness *= mToin;
      m_dbInteriorWebThickness *= mToin;
      m_dbExteriorWebThickness *= mToin;
      m_dbExteriorWebOffset *= mToin;
      m_dbOverhangWidth *= mToin;
      m_dbOutsideThickness *= mToin;
      m_dbInsideThickness *= mToin;
      m_dbTopFilletWidth *= mToin;
      m_dbTopFilletDepth *= mToin;
      m_dbRightExteriorWebThickness *= mToin;
      m_dbRightExteriorWebOffset *= mToin;
      m_dbRightOverhangWidth *= mToin;
      m_dbRightOutsideThickness *= mToin;
      m_dbRightInsideThickness *= mToin;
      m_dbBottomFilletWidth *= mToin;
      m_dbBottomFilletDepth *= mToin;

      m_dbBentcapE *= kPaToksi;
      m_dbBentcapG *= kPaToksi;
      m_dbBentcapRho *= kN_m3Topcf;
      m_dbBentcapA *= m2Toft2;
      m_dbBentcapIy *= m4Toft4;
      m_dbBentcapIz *= m4Toft4;
      m_dbBentcapJx *= m4Toft4;
      m_dbBentcapWeightPerUnitLength *= kN_mTokip_ft;
      m_dbBentcapHorizontalWidth *= mToft;
      m_dbBentcapVerticalHeight *= mToft;

      m_dbColumnSpacing *= mToft;

      for (int i = 0; i < m_intDormeRexModelSize; i++)
        m_dbMultiSpanColumnHeights[i] *= mToft;

      m_dbColumnE *= kPaToksi;
      m_dbColumnG *= kPaToksi;
      m_dbColumnRou *= kN_m3Topcf;
      m_dbColumnA *= m2Toft2;
      m_dbColumnIy *= m4Toft4;
      m_dbColumnIz *= m4Toft4;
      m_dbColumnJx *= m4Toft4;
      m_dbColumnDiameter *= mToin;
      m_dbTransverseBarSpacing *= mToin;
      m_dbRecColumnLongitudinalWidth *= mToin;
      m_dbRecColumnTransverseWidth *= mToin;
      m_dbRecColumnTransverseReinforcementSpacing *= mToin;
      m_dbOblongColumnLongitudinalWidth *= mToin;
      m_dbOblongColumnTransverseWidth *= mToin;
      m_dbOblongColumnTransverseReinforcementSpacing *= mToin;
      m_dbSteelUnitWeight *= kN_m3Topcf;
      m_dbSteelYieldStrength *= kPaTopsi;
      m_dbConcreteUnitWeight *= kN_m3Topcf;
      m_dbConcreteUnconfinedStrength *= kPaTopsi;
      m_dbSteelYoungsModulus *= kPaTopsi;

      m_dbReinforcingSteelUltimateStress *= kPaTopsi;
      m_dbReinforcingSteelYoungModulus *= kPaTopsi;
      m_dbReinforcingSteelYoungModulusAtInitStrainHardening *= kPaTopsi;
      m_dbJacketSteelUnitWeight *= kN_m3Topcf;
      m_dbJacketSteelYieldStrength *= kPaTopsi;
      m_dbJacketSteelYoungsModulus *= kPaTopsi;

      m_dbJacketReinforcingSteelUltimateStress *= kPaTopsi;
      m_dbJacketReinforcingSteelYoungModulus *= kPaTopsi;
      m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening *= kPaTopsi;
      m_dbCoreConcreteTensileStrength *= kPaTopsi;
      m_dbCoreConcreteTensileSofteningStiffness *= kPaTopsi;

      m_dbCoverConcreteTensileStrength *= kPaTopsi;
      m_dbCoverConcreteTensileSofteningStiffness *= kPaTopsi;
      m_dbCoreConcreteYoungsModulus *= kPaTopsi;


      m_dbCoreConcreteCompressiveStrength *= kPaTopsi;
      m_dbCoreConcreteCrushingStrength *= kPaTopsi;
      m_dbCoverConcreteYoungsModulus *= kPaTopsi;

      m_dbCoverConcreteCompressiveStrength *= kPaTopsi;
      m_dbCoverConcreteCrushingStrength *= kPaTopsi;

      // Area scales with the square of the length factor, taking m² to in².
      m_dbCircularAreaOfIndividualBar *= mToin * mToin;
      m_dbCircularCoreExternalRadius *= mToin;
      m_dbCircularCoreInternalRadius *= mToin;
      m_dbCircularCoverExternalRadius *= mToin;
      m_dbCircularCoverInternalRadius *= mToin;
      m_dbCircularReinforcingRadius *= mToin;


      int nSizes = 0, i1;
      double[] pdVals = null;
      string colStr = "", colStr2 = "";

      for (int i = 0; i < m_strArrSoilSpringDepths.Count; i++)
      {
        // The second argument is the number of values per row; pdVals then holds nSizes rows laid
        // out one after another. An entry that fails to parse is skipped and stays in SI.
        if (!ConvertStringToNumbers(m_strArrSoilSpringDepths[i], 1, ref nSizes, ref pdVals))
          continue;

        for (i1 = 0; i1 < nSizes; i1++)
        {
          pdVals[i1] *= mToft;

          // The first row starts a fresh string and later rows are appended after "\r\n", so the
          // result has one row per line.
          if (i1 == 0)
            colStr2 = colStr = string.Format("{0:g}", pdVals[i1]);
          else
            colStr2 = colStr + "\r\n" + string.Format("{0:g}", pdVals[i1]);

          colStr = colStr2;
        }

        m_strArrSoilSpringDepths[i] = colStr;
      }

      for (int i = 0; i < m_strArrSoilSpringInfo.Count; i++)
      {
        if (!ConvertStringToNumbers(m_strArrSoilSpringInfo[i], 2, ref nSizes, ref pdVals))
          continue;

        for (i1 = 0; i1 < nSizes; i1++)
        {

          // In two-column rows the even index is a displacement (metres to inches) and the odd
          // index is a force (kN to kips).
          pdVals[i1 * 2] *= mToin;
          pdVals[i1 * 2 + 1] *= kNTokip;

          if (i1 == 0)
            colStr2 = colStr = string.Format("{0:g} {1:g}", pdVals[i1 * 2], pdVals[i1 * 2 + 1]);
          else
            colStr2 = colStr + "\r\n" + string.Format("{0:g} {1:g}", pdVals[i1 * 2], pdVals[i1 * 2 + 1]);

          colStr = colStr2;
        }

        m_strArrSoilSpringInfo[i] = colStr;
      }

      for (int i = 0; i < m_strArrVerticalSoilSpringInfo.Count; i++)
      {
        if (!ConvertStringToNumbers(m_strArrVerticalSoilSpringInfo[i], 2, ref nSizes, ref pdVals))
          continue;

        for (i1 = 0; i1 < nSizes; i1++)
        {

          pdVals[i1 * 2] *= mToin;
          pdVals[i1 * 2 + 1] *= kNTokip;

          if (i1 == 0)
            colStr2 = colStr = string.Format("{0:g} {1:g}", pdVals[i1 * 2], pdVals[i1 * 2 + 1]);
          else
            colStr2 = colStr + "\r\n" + string.Format("{0:g} {1:g}", pdVals[i1 * 2], pdVals[i1 * 2 + 1]);

          colStr = colStr2;
        }

        m_strArrVerticalSoilSpringInfo[i] = colStr;
      }


      // These arrays carry one more entry than m_intDormeRexModelSize, so each must be at least
      // that long.
      for (int i = 0; i < m_intDormeRexModelSize + 1; i++)
      {
        m_dbMultiSpanSpacingX[i] *= mToft;
        m_dbMultiSpanSpacingY[i] *= mToft;
        m_dbMultiSpanPileDiameter[i] *= mToin;
        m_dbMultiSpanPileYoungsModulus[i] *= kPaToksi;
      }

      // Exactly two abutment wall heights are stored, at index 0 and 1.
      m_dbMultiSpanAbutmentWallHeight[0] *= mToft;
      m_dbMultiSpanAbutmentWallHeight[1] *= mToft;

      for (int i = 0; i < m_intDormeRexModelSize + 1; i++)
        for (int j = 0; j < 8; j++)
        {
          // Columns 0 to 2 and 5 take the force-per-length factor, 3 and 4 the moment factor, and
          // 6 and 7 the force factor. Changing the column layout of m_dbFoundationMatrix means
          // changing this mapping too.
          if (j <= 2 || j == 5)
            m_dbFoundationMatrix[i, j] *= (kN_mTokip_in);
          else if ((j == 3) || (j == 4))
            m_dbFoundationMatrix[i, j] *= (kNmTokipin);
          else
            m_dbFoundationMatrix[i, j] *= (kNTokip);
        }

      m_dbLongitudinalGap *= mToin;

      // Translational stiffness is force over length, so the factor is built from its parts. A
      // value in kN/m times kNTokip gives kip/m, and dividing by mToin (inches per metre) gives
      // kip/in.
      m_dbLongitudinalTangent *= kNTokip / mToin;
      m_dbTransverseTangent *= kNTokip / mToin;
      m_dbVerticalTangent *= kNTokip / mToin;

      // Rotational stiffness is force times length, so both factors multiply, turning kN·m into
      // kip·in.
      m_dbAbutmentDOF4Stiffness *= kNTokip * mToin;
      m_dbAbutmentDOF5Stiffness *= kNTokip * mToin;
      m_dbAbutmentDOF6Stiffness *= kNTokip * mToin;

      m_dbAbutmentBearingHeight *= mToin;

      m_dbBearingPadLength *= mToin;
      m_dbBearingPadShearModulus *= kPaToksi;
      m_dbBearingPadYoungsModulus *= kPaToksi;
      m_dbBearingPadVerticalYieldStrength *= kPaToksi;
      m_dbBearingPadVerticalGap *= mToin;

      m_dbShearKeyElasticStiffness *= kNTokip / mToin;
      m_dbShearKeyGap *= mToin;

      m_dbBackwallWidth *= mToft;
      m_dbBackwallDepth *= mToft;

      // Initial stiffness uses kPaToksf divided by 12, while the paired ultimate strength uses
      // kPaToksf alone. Each pair must keep these two factors distinct.
      m_dbSDC2004ModelInitialStiffness *= kPaToksf / 12;
      m_dbSDC2004ModelUltimateStrength *= kPaToksf;

      m_dbSDC2010SandModelInitialStiffness *= kPaToksf / 12;
      m_dbSDC2010SandModelUltimateStrength *= kPaToksf;

      m_dbSDC2010ClayModelInitialStiffness *= kPaToksf / 12;
      m_dbSDC2010ClayModelUltimateStrength *= kPaToksf;

      m_dbElasticPPGapModelInitialStiffness *= kPaToksf / 12;
      m_dbElasticPPGapModelUltimateStrength *= kPaToksf;

      m_dbHyperbolicGapAbutModelSandymax *= mToin;
      // K50 is force per length per length, so the kN/m/m value becomes kip/in/ft after dividing
      // by both the inch and the foot factor.
      m_dbHyperbolicGapAbutModelSandK50 *= kNTokip / mToin / mToft;
      m_dbHyperbolicGapAbutModelSandFult *= kPaToksf;
      m_dbHyperbolicGapAbutModelClayymax *= mToin;
      m_dbHyperbolicGapAbutModelClayK50 *= kNTokip / mToin / mToft;
      m_dbHyperbolicGapAbutModelClayFult *= kPaToksf;
      m_dbHyperbolicGapAbutModelUSoilmax *= mToin;
      m_dbHyperbolicGapAbutModelUSoilK50 *= kNTokip / mToin / mToft;
      m_dbHyperbolicGapAbutModelUSoilFult *= kPaToksf;

      m_dbWingwallWidth *= mToft;

      m_dbSDC2010SandModelSoilMassDensity *= ton_m3Topcf;
      m_dbSDC2010SandModelSoilVs *= mToft;

      m_dbEmbankmentTopWidth *= mToft;
      m_dbEmbankmentHeight *= mToft;
      m_dbEmbankmentVerticalStiffness *= kNTokip / mToin;

      // This is not a unit conversion: the hinge count is reset to the span count every time this
      // method runs.
      m_intMultiSpanNumberOfDeckHinges = m_intNumberOfSpans;

      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        m_dbMultiSpanDeckHingeBeginLength[i] *= mToft;
        m_dbMultiSpanDeckHingeWidth[i] *= mToft;
        m_dbMultiSpanDeckHingeCableSpacing[i] *= mToft;
        m_dbMultiSpanDeckHingeCompressionStiffness[i] *= kN_mTokip_in;
        m_dbMultiSpanDeckHingeYieldForce[i] *= kNTokip;
        m_dbMultiSpanDeckHingeGap[i] *= mToin;

        m_dbMultiSpanDeckHingeCableStiffness[i] *= kN_mTokip_in;
        m_dbMultiSpanDeckHingeCableYieldForce[i] *= kNTokip;
        m_dbMultiSpanDeckHingeCableGap[i] *= mToin;
        m_dbMultiSpanDeckHingeBearingStiffness[i] *= kN_mTokip_in;
        m_dbMultiSpanDeckHingeBearingYieldForce[i] *= kNTokip;

      }

      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        m_dbMultiSpanBearingSpacing[i] *= mToft;
        m_dbMultiSpanBearingFy[i] *= kNTokip;
        m_dbMultiSpanBearingKinit[i] *= kN_mTokip_in;
      }

      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        m_dbMultiSpanJacketLength[i] *= mToft;
        m_dbMultiSpanJacketBottomLocation[i] *= mToft;
        m_dbMultiSpanJacketThickness[i] *= mToin;
      }

      m_dbForceX *= kNTokip;
      m_dbForceY *= kNTokip;
      m_dbForceZ *= kNTokip;
      m_dbMomentX *= kNmTokipin;
      m_dbMomentY *= kNmTokipin;
      m_dbMomentZ *= kNmTokipin;
      m_dbDisplacementX *= mToin;
      m_dbDisplacementY *= mToin;
      m_dbDisplacementZ *= mToin;

      m_dbMultiSpanDeckOffset *= mToft;
      m_dbMultiSpanBentcapOverhangLength *= mToft;
      m_dbMultiSpanDeckCapSpringDOF1 *= kNTokip / mToin;
      m_dbMultiSpanDeckCapSpringDOF2 *= kNTokip / mToin;
      m_dbMultiSpanDeckCapSpringDOF3 *= kNTokip / mToin;
      m_dbMultiSpanDeckCapSpringDOF4 *= kNTokip * mToin;
      m_dbMultiSpanDeckCapSpringDOF5 *= kNTokip * mToin;
      m_dbMultiSpanDeckCapSpringDOF6 *= kNTokip * mToin;

      m_dbMultiSpanDeckCapConnectionSpringOffset *= mToft;

      // Along the last index, 0 holds a length converted to inches and 1 holds a force converted
      // to kips, for each of the three entries per hinge.
      for (int i = 0; i < m_intDormeRexModelSize; i++)
      {
        for (int j = 0; j < 3; j++)
          for (int k = 0; k < 2; k++)
          {
            if (k == 0)
              m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] *= mToin;
            else
              m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k] *= kNTokip;
          }
      }

      // The per-deck copies are converted separately from the single-valued fields above. When a
      // property is added, both sets must be kept in step.
      for (int i = 0; i < m_lstDecks.Count; i++)
      {
        m_lstDecks[i].m_dbBeamDeckE *= kPaToksi;
        m_lstDecks[i].m_dbBeamDeckG *= kPaToksi;
        m_lstDecks[i].m_dbBoxGirderRho *= kN_m3Topcf;
        m_lstDecks[i].m_dbBeamDeckA *= m2Toft2;
        m_lstDecks[i].m_dbBeamDeckIy *= m4Toft4;
        m_lstDecks[i].m_dbBeamDeckIz *= m4Toft4;
        m_lstDecks[i].m_dbBeamDeckJx *= m4Toft4;
        m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength *= kN_mTokip_ft;
      }

      for (int i = 0; i < m_lstDecks.Count; i++)
      {
        m_lstDecks[i].m_dbBoxWidth *= mToft;
        m_lstDecks[i].m_dbBoxDepth *= mToft;
        m_lstDecks[i].m_dbTopSlabThickness *= mToin;
        m_lstDecks[i].m_dbBottomSlabThickness *= mToin;
        m_lstDecks[i].m_dbInteriorWebThickness *= mToin;
        m_lstDecks[i].m_dbExteriorWebThickness *= mToin;
        m_lstDecks[i].m_dbExteriorWebOffset *= mToin;
        m_lstDecks[i].m_dbOverhangWidth *= mToin;
        m_lstDecks[i].m_dbOutsideThickness *= mToin;
        m_lstDecks[i].m_dbInsideThickness *= mToin;
        m_lstDecks[i].m_dbTopFilletWidth *= mToin;
        m_lstDecks[i].m_dbTopFilletDepth *= mToin;
        m_lstDecks[i].m_dbRightExteriorWebThickness *= mToin;
        m_lstDecks[i].m_dbRightExteriorWebOffset *= mToin;
        m_lstDecks[i].m_dbRightOverhangWidth *= mToin;
        m_lstDecks[i].m_dbRightOutsideThickness *= mToin;
        m_lstDecks[i].m_dbRightInsideThickness *= mToin;
        m_lstDecks[i].m_dbBottomFilletWidth *= mToin;
        m_lstDecks[i].m_dbBottomFilletDepth *= mToin;
      }

      for (int i = 0; i < m_lstBentcaps.Count; i++)
      {
        m_lstBentcaps[i].m_dbBentcapE *= kPaToksi;
        m_lstBentcaps[i].m_dbBentcapG *= kPaToksi;
        m_lstBentcaps[i].m_dbBentcapRho *= kN_m3Topcf;
        m_lstBentcaps[i].m_dbBentcapA *= m2Toft2;
        m_lstBentcaps[i].m_dbBentcapIy *= m4Toft4;
        m_lstBentcaps[i].m_dbBentcapIz *= m4Toft4;
        m_lstBentcaps[i].m_dbBentcapJx *= m4Toft4;
        m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength *= kN_mTokip_ft;
        m_lstBentcaps[i].m_dbBentcapHorizontalWidth *= mToft;
        m_lstBentcaps[i].m_dbBentcapVerticalHeight *= mToft;
      }

      for (int i = 0; i < m_lstSections.Count; i++)
      {

        m_lstSections[i].m_dbColumnE *= kPaToksi;
        m_lstSections[i].m_dbColumnG *= kPaToksi;
        m_lstSections[i].m_dbColumnRou *= kN_m3Topcf;
        m_lstSections[i].m_dbColumnA *= m2Toft2;
        m_lstSections[i].m_dbColumnIy *= m4Toft4;
        m_lstSections[i].m_dbColumnIz *= m4Toft4;
        m_lstSections[i].m_dbColumnJx *= m4Toft4;
        m_lstSections[i].m_dbColumnDiameter *= mToin;
        m_lstSections[i].m_dbTransverseBarSpacing *= mToin;
        m_lstSections[i].m_dbRecColumnLongitudinalWidth *= mToin;
        m_lstSections[i].m_dbRecColumnTransverseWidth *= mToin;
        m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing *= mToin;
        m_lstSections[i].m_dbOblongColumnLongitudinalWidth *= mToin;
        m_lstSections[i].m_dbOblongColumnTransverseWidth *= mToin;
        m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing *= mToin;
        m_lstSections[i].m_dbSteelUnitWeight *= kN_m3Topcf;
        m_lstSections[i].m_dbSteelYieldStrength *= kPaTopsi;
        m_lstSections[i].m_dbConcreteUnitWeight *= kN_m3Topcf;
        m_lstSections[i].m_dbConcreteUnconfinedStrength *= kPaTopsi;
        m_lstSections[i].m_dbSteelYoungsModulus *= kPaTopsi;
        m_lstSections[i].m_dbSteel02_sigInit *= kPaTopsi;
        m_lstSections[i].m_dbReinforcingSteelUltimateStress *= kPaTopsi;
        m_lstSections[i].m_dbReinforcingSteelYoungModulus *= kPaTopsi;
        m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening *= kPaTopsi;
        m_lstSections[i].m_dbJacketSteelUnitWeight *= kN_m3Topcf;
        m_lstSections[i].m_dbJacketSteelYieldStrength *= kPaTopsi;
        m_lstSections[i].m_dbJacketSteelYoungsModulus *= kPaTopsi;
        m_lstSections[i].m_dbJacketSteel02_sigInit *= kPaTopsi;
        m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress *= kPaTopsi;
        m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus *= kPaTopsi;
        m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening *= kPaTopsi;
        m_lstSections[i].m_dbCoreConcreteTensileStrength *= kPaTopsi;
        m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness *= kPaTopsi;
        m_lstSections[i].m_dbCoverConcreteTensileStrength *= kPaTopsi;
        m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness *= kPaTopsi;
        m_lstSections[i].m_dbCoreConcreteYoungsModulus *= kPaTopsi;
        m_lstSections[i].m_dbCoreConcreteCompressiveStrength *= kPaTopsi;
        m_lstSections[i].m_dbCoreConcreteCrushingStrength *= kPaTopsi;
        m_lstSections[i].m_dbCoverConcreteYoungsModulus *= kPaTopsi;
        m_lstSections[i].m_dbCoverConcreteCompressiveStrength *= kPaTopsi;
        m_lstSections[i].m_dbCoverConcreteCrushingStrength *= kPaTopsi;
        m_lstSections[i].m_dbCircularAreaOfIndividualBar *= mToin * mToin;
        m_lstSections[i].m_dbCircularCoreExternalRadius *= mToin;
        m_lstSections[i].m_dbCircularCoreInternalRadius *= mToin;
        m_lstSections[i].m_dbCircularCoverExternalRadius *= mToin;
        m_lstSections[i].m_dbCircularCoverInternalRadius *= mToin;
        m_lstSections[i].m_dbCircularReinforcingRadius *= mToin;
        m_lstSections[i].m_dbSteelJacketThickness *= mToin;

        m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong = convertMomentCurvatureUnits(m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong, false);
        m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans = convertMomentCurvatureUnits(m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans, false);

        m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong *= kNTokip;
        m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans *= kNTokip;
        // Torsional rigidity carries length squared, so mToft enters twice, giving kip·ft².
        m_lstSections[i].m_dbUserDefinedTorsionalRigidity *= kNTokip * mToft * mToft;
        m_lstSections[i].m_dbUserDefinedAxialRigidity *= kNTokip;
      }

      for (int i = 0; i < m_lstFoundationMatrices.Count; i++)
      {
        m_lstFoundationMatrices[i].m_dbK1 *= kN_mTokip_in;
        m_lstFoundationMatrices[i].m_dbK2 *= kN_mTokip_in;
        m_lstFoundationMatrices[i].m_dbK3 *= kN_mTokip_in;
        m_lstFoundationMatrices[i].m_dbK4 *= kNmTokipin;
        m_lstFoundationMatrices[i].m_dbK5 *= kNmTokipin;
        m_lstFoundationMatrices[i].m_dbK6 *= kNmTokipin;
        m_lstFoundationMatrices[i].m_dbK7 *= kNTokip;
        m_lstFoundationMatrices[i].m_dbK8 *= kNTokip;
      }

      for (int i = 0; i < m_lstPilecap.Count; i++)
        m_lstPilecap[i].Mass *= MgTolbm;


      // There is one bent fewer than spans, so m_lstBentSections must hold at least
      // m_intNumberOfSpans - 1 entries. With zero or one span the loop does nothing.
      for (int i = 0; i < m_intNumberOfSpans - 1; i++)
        for (int j = 0; j < m_lstBentSections[i].lstColumnSections.Count; j++)
        {
          m_lstBentSections[i].lstColumnSections[j].ColumnOffset *= mToft;
          m_lstBentSections[i].lstColumnSections[j].ColumnHeight *= mToft;
          m_lstBentSections[i].lstColumnSections[j].BaseOffset *= mToft;
          m_lstBentSections[i].lstColumnSections[j].ColumnTopRigidLinkHeight *= mToft;
        }

      m_dbColumnTopRigidLinkHeight *= mToft;
      m_dbSoilSpringTimeHistoryInputFactorX *= mToin;
      m_dbSoilSpringTimeHistoryInputFactorY *= mToin;
      m_dbSoilSpringTimeHistoryInputFactorZ *= mToin;

      m_strUserpy = convertToEngUserpy(m_strUserpy);
      m_strUsertz = convertToEngUserpy(m_strUsertz);
      m_strUserQz = convertToEngUserQz(m_strUserQz);

      // A parse failure on this string returns at once. The transverse table, multi-linear
      // materials, Q-z springs, masses, loads and all later fields then keep their SI values. New
      // conversions placed below this point inherit that behaviour.
      if (!ConvertStringToNumbers(m_strLongitudinalMultiLinear, 2, ref nSizes, ref pdVals))
        return;

      for (int i = 0; i < nSizes; i++)
      {
        pdVals[i * 2] *= mToin;
        pdVals[i * 2 + 1] *= kNTokip;

        if (i == 0)
          colStr2 = colStr = string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);
        else
          colStr2 = colStr + "\r\n" + string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);

        colStr = colStr2;
      }

      m_strLongitudinalMultiLinear = colStr;

      if (!ConvertStringToNumbers(m_strTransverseMultiLinear, 2, ref nSizes, ref pdVals))
        return;

      for (int i = 0; i < nSizes; i++)
      {
        pdVals[i * 2] *= mToin;
        pdVals[i * 2 + 1] *= kNTokip;

        if (i == 0)
          colStr2 = colStr = string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);
        else
          colStr2 = colStr + "\r\n" + string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);

        colStr = colStr2;
      }

      m_strTransverseMultiLinear = colStr;

      for (int k = 0; k < m_lstMultiLinearMats.Count; k++)
      {
        // Returning here, rather than continuing, leaves this material, every later material and
        // all fields after the loop unconverted.
        if (!ConvertStringToNumbers(m_lstMultiLinearMats[k].m_strMultiLinearData, 2, ref nSizes, ref pdVals))
          return;

        for (int i = 0; i < nSizes; i++)
        {
          pdVals[i * 2] *= mToin;
          pdVals[i * 2 + 1] *= kNTokip;

          if (i == 0)
            colStr2 = colStr = string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);
          else
            colStr2 = colStr + "\r\n" + string.Format("{0:g} {1:g}", pdVals[i * 2], pdVals[i * 2 + 1]);

          colStr = colStr2;
        }

        m_lstMultiLinearMats[k].m_strMultiLinearData = colStr;
      }

      for (int i = 0; i < m_lstQzSoilSprings.Count; i++)
      {
        m_lstQzSoilSprings[i].Displacement *= mToin;
        m_lstQzSoilSprings[i].Force *= kNTokip;
      }

      m_dbDeckGravityNodalMass *= MgTolbm;
      m_dbPilecapGravityNodalMass *= MgTolbm;

      m_dbPileTopVerticalLoad *= kNTokip;
      AxialLoad *= kNTokip;
      // Curvature is per unit length, so it divides by the length factor: 1 per metre becomes
      // 1/mToin per inch.
      MaximumCurvature /= mToin;
      string str;
      char[] splitters;
      string[] values;

      str = "";
      splitters = new char[] { '\r', '\n' };
      values = null;
      values = pyShearStrengthProfile.Split(splitters, StringSplitOptions.RemoveEmptyEntries);
      str = "";
      for (int i = 0; i < values.Length; i++)
      {
        var v = values[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        if (v.Length == 2)
        {
          str += string.Format("{0:g} {1:g}", Convert.ToDouble(v[0]) * mToft, Convert.ToDouble(v[1]) * kPaTopsi);
        }

        if (i < values.Length - 1)
          str += System.Environment.NewLine;
      }

      pyShearStrengthProfile = str;

      pyPara1 *= mToin;
      pyPara2 *= kN_m3Topcf;
      pyPara4 *= kN_m3Topcf;

      transEsaYieldCurvature /= mToin;
      longEsaYieldCurvature /= mToin;

      m_dbPileheadShear *= kNTokip;
      // Pile-head moment and rotational stiffness use kip·ft, not the kip·in used for the other
      // moments in this method.
      m_dbPileheadMoment *= kNmTokipft;
      m_dbImposedDisplacement *= mToin;
      m_dbImposedHeight *= mToft;

      m_dbLiquefiedLayerThickness *= mToft;

      m_dbPileheadDisplacement *= mToin;
      m_dbPileheadRatationalStiffness *= kNmTokipft;
    }

    /// <summary>
    /// Converts a p-y or t-z table row by row. A one-value row is a depth and scales by mToft. A
    /// two-value row scales its first value by mToin and its second by kN_mTokip_in. Blank rows
    /// keep only their line break, so row positions are preserved.
    /// </summary>
    public string convertToEngUserpy(string Userpy)
    {
      string speStr = "";
      char[] splitters = new char[] { '\r', '\n' };
      string[] values = Userpy.Split(splitters, StringSplitOptions.RemoveEmptyEntries);

      bool bEnabled = true;

      for (int j = 0; j < values.Length; j++)
      {
        var v = values[j].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        if (v.Length > 0 && v[0].Trim().Length > 0)
        {
          if (v.Length == 1)
            speStr += string.Format("{0:g}", Convert.ToDouble(v[0]) * mToft);
          else if (v.Length == 2)
            speStr += string.Format("{0:g} {1:g}", Convert.ToDouble(v[0]) * mToin, Convert.ToDouble(v[1]) * kN_mTokip_in);
          else if (v.Length >= 3)
          {
            // The first two values are still converted, but the flag makes the method discard the
            // whole table below.
            speStr += string.Format("{0:g} {1:g}", Convert.ToDouble(v[0]) * mToin, Convert.ToDouble(v[1]) * kN_mTokip_in);
            bEnabled = false;
          }
        }

        if (j < values.Length - 1)
          speStr += System.Environment.NewLine;
      }

      // Any row with three or more values empties the entire result after the warning, so the
      // caller's field is overwritten with an empty string.
      if (!bEnabled)
      {
        MessageBox.Show("User-defined p-y or t-z cannot have more than 2 values for each row.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return "";
      }

      return speStr;
    }

    /// <summary>
    /// Every nonblank Q-z row must hold exactly two values, converted by mToin and kN_mTokip_in.
    /// One bad row drops the whole table after a warning. A row that is skipped still adds its line
    /// break.
    /// </summary>
    public string convertToEngUserQz(string UserQz)
    {
      string speStr = "";
      char[] splitters = new char[] { '\r', '\n' };
      string[] values = UserQz.Split(splitters, StringSplitOptions.RemoveEmptyEntries);

      bool bEnabled = true;

      for (int j = 0; j < values.Length; j++)
      {
        var v = values[j].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        if (v.Length > 0 && v[0].Trim().Length > 0)
        {
          if (v.Length == 2)
            speStr += string.Format("{0:g} {1:g}", Convert.ToDouble(v[0]) * mToin, Convert.ToDouble(v[1]) * kN_mTokip_in);
          else
          {
            bEnabled = false;
          }
        }

        if (j < values.Length - 1)
          speStr += System.Environment.NewLine;
      }

      if (!bEnabled)
      {
        MessageBox.Show("User-defined Q-z must have 2 values for each row.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        return "";
      }

      return speStr;
    }
  }
}
