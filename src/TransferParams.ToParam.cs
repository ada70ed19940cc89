/*
 * Flattens the model settings held on msbDoc into the string array msbDoc.m_strParam, one value
 * per element. It walks a fixed sequence of scalars, arrays sized by m_intDormeRexModelSize, and
 * variable-length lists. One running index advances after every write, so each value's meaning
 * comes only from its position. Integers use {0:d} or ToString, floating values use {0:g} or
 * ToString under the current culture, booleans become "1" or "0", and strings are stored as they
 * are. Lists carry their Count ahead of their records; the per-span arrays carry no length. All
 * reads and writes go through msbDoc, and nothing is returned.
 */
using System;
using System.Linq;
using System.Windows;

namespace DormeRex
{
    public partial class TransferParams
    {
        /// <summary>
        /// The result exists only as a side effect on msbDoc.m_strParam. msbDoc must already be
        /// populated with every array allocated. No array or list read here is checked for null or
        /// length, so a short or null one throws partway through. That leaves m_strParam blanked by
        /// the first loop and only partly refilled up to the failing slot.
        /// </summary>
        public void TransferToParam()
        {
            // m_intTempNumber is the write cursor into m_strParam. i, j, k and m are plain loop
            // counters shared by the independent blocks below, and each for statement resets its
            // counter, so no value carries from one block to the next.
            int m_intTempNumber, i, j, k, m;
            // Blanks the first m_intNUMBEROFSTRINGS slots before refilling. Slots past the last
            // one written in this call then hold "" rather than values left by an earlier, longer
            // transfer. This assumes m_strParam has at least that many elements. The writes below
            // also need the array to be at least as long as the total number of values emitted, or
            // an IndexOutOfRangeException ends the method midway.
            for (m = 0; m < msbDoc.m_intNUMBEROFSTRINGS; m++)
            {
                msbDoc.m_strParam[m] = "";
            }

            // Every write below uses m_intTempNumber++, which stores into the current slot and
            // then advances by one, so slot n holds the (n+1)th value emitted. No names or keys
            // are stored, so adding, removing or reordering a single write shifts every later
            // value to a different position.
            m_intTempNumber = 0;
            // {0:d} renders an integral value in plain decimal without group separators, so a unit
            // setting of 1 is stored as "1" and 12000 as "12000", not "12,000".
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intUnit);

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intFEAType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfNaturalFrequencies);
            
            // The span count and the equal-span setting are stored as integers, then a single span
            // length. The per-span lengths after them are written whatever these settings hold.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfSpans);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intEqualSpanLengths);
            // {0:g} writes a floating value in general format using the current culture's decimal
            // separator. A span length of 30.5 becomes "30.5" under a culture with a period
            // separator but "30,5" under one that uses a comma.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSpanLength);
            // Writes exactly m_intDormeRexModelSize span lengths, independent of the
            // m_intNumberOfSpans value just stored. The model size itself is never put into
            // m_strParam, so the length of this block is set only by m_intDormeRexModelSize at the
            // time of the call. A model size of 4 gives four consecutive slots here.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanLengths[j]);
            }

            // Booleans are stored as "1" for true and "0" for false rather than the bool's own
            // text. Each flag therefore takes one single-character slot; the same mapping is used
            // for every flag in this method.
            if (msbDoc.m_blMultiSpanActivateHorizontalAlignment == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }
            // The horizontal curve count is stored, but the loop below still emits curve data for
            // all m_intDormeRexModelSize indices, not just the counted curves.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumberofHorizontalCurves);
            // Values are grouped by index, not by property: begin length, radius, direction and
            // curve length for index 0, then the same four for index 1, and so on. A model size of
            // 3 therefore takes 12 slots in that interleaved order. The direction entry is an
            // integer and uses {0:d}.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanHoriBeginCurveLength[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanHoriRadius[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanHoriCurveDirection[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanHoriCurveLength[j]);
            }

            // The vertical alignment flag, the vertical curve count and the beginning slope are
            // written whatever the flag holds, keeping the slot count fixed.
            if (msbDoc.m_blMultiSpanActivateVerticalAlignment == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumberofVerticalCurves);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBeginningSlope);
            // Three values per index, interleaved like the horizontal block: begin length, curve
            // length and end slope. A model size of 3 takes 9 slots.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanVertBeginCurveLength[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanVertCurveLength[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanVertEndCurveSlope[j]);
            }

            // These 28 scalar deck values appear again, field for field and in the same order,
            // inside each m_lstDecks record further down. They are separate slots, and nothing in
            // this method copies one set from the other.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckE);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckG);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBoxGirderRho);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckA);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckIy);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckIz);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckJx);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBeamDeckWeightPerUnitLength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBoxWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBoxDepth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTopSlabThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBottomSlabThickness);
            // The interior web count is an integer among floating values and so uses {0:d}. That
            // specifier only applies to integral types; if the field held a floating type,
            // string.Format would throw a FormatException here.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfInteriorWebs);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbInteriorWebThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbExteriorWebThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbExteriorWebOffset);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOverhangWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOutsideThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbInsideThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTopFilletWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTopFilletDepth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRightExteriorWebThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRightExteriorWebOffset);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRightOverhangWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRightOutsideThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRightInsideThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBottomFilletWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBottomFilletDepth);

            // The ten bent cap values here match, in order, the ten numeric fields written for
            // each m_lstBentcaps record later on.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapE);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapG);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapRho);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapA);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapIy);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapIz);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapJx);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapWeightPerUnitLength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapHorizontalWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBentcapVerticalHeight);
            // The column count, column spacing and top-connection code come before the per-index
            // heights, and the height loop runs over the model size, not over the column count.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfColumns);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnSpacing);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intColumnTopConnection);
            // One column height per index, m_intDormeRexModelSize slots in all, with no count
            // stored ahead of them.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanColumnHeights[j]);
            }
            // The linear-column flag is written before all column material fields. Both linear and
            // nonlinear column properties follow whatever the flag holds.
            if (msbDoc.m_blLinearColumn == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else { 
                msbDoc.m_strParam[m_intTempNumber++] = "0"; 
            }
            // Column stiffness, cracked-section factors, cross-section, reinforcement, material
            // and concrete fields run from here to the cover-concrete softening stiffness. Each
            // m_lstSections record later writes the same fields, but it places the oblong and
            // jacket fields before the nonlinear element type. The scalar block keeps those oblong
            // and jacket fields much further down, so the two orders differ.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnE);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnG);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnRou);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnA);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnIy);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnIz);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnJx);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnCrackedAFactor);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnCrackedIyFactor);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnCrackedIzFactor);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnCrackedJxFactor);
            // The cross-section type is an integer code. Circular, rectangular and, further down,
            // oblong geometry are all written whatever code it holds.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intColumnCrossSectionType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnDiameter);
            // Bar size numbers and bar counts are integers and use {0:d}; bar spacings are
            // floating values and use {0:g}.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intLongitudinalBarSizeNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumLongitudinalBars);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intTransverseBarSizeNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTransverseBarSpacing);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRecColumnLongitudinalWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRecColumnTransverseWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intRecColumnLongitudinalBarNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intRecColumnNumberOfBars);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intRecColumnTransverseBarNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRecColumnTransverseReinforcementSpacing);
            // The nonlinear element type code is followed by reinforcement percentages and unit
            // weights and strengths, then the steel and concrete material model parameters.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNonlinearColumnElementType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbLongitudinalSteelPercentage);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTransverseSteelPercentage);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelUnitWeight);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelYieldStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbConcreteUnitWeight);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbConcreteUnconfinedStrength);
            // Three integer material-type codes for steel, cover and core. The parameters of every
            // steel and concrete model follow after them regardless of which types are chosen.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intSteelMaterialType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intCoverMaterialType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intCoreMaterialType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelYoungsModulus);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelStrainHardeningRatio);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteel02_R0);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteel02_cR1);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteel02_cR2);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelStrainLimit);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbReinforcingSteelUltimateStress);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbReinforcingSteelYoungModulus);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbReinforcingSteelYoungModulusAtInitStrainHardening);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbReinforcingSteelStrainAtInitStrainHardening);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbReinforcingSteelStrainAtPeakStress);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoreConcreteCrushingStrain);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoreConcreteUnloadingRatio);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoreConcreteTensileStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoreConcreteTensileSofteningStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoverConcreteStrain);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoverConcreteCrushingStrain);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoverConcreteUnloadingRatio);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoverConcreteTensileStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbCoverConcreteTensileSofteningStiffness);
            // The foundation type is an integer code. The soil spring, pile and matrix blocks
            // after it are written whatever type is chosen.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intFoundationType);

            // m_intArrSoilSpringDepths receives, through its ref argument, the count that
            // ConvertStringToNumbers reports for one depth string. m_dbArrSoilSpringDepths is
            // passed alongside but is not read again in this method. m_intSoilSpringInfoRecordSize
            // is the running sum of those counts and starts at zero.
            int m_intArrSoilSpringDepths = 0;
            double[] m_dbArrSoilSpringDepths = null;
            int m_intSoilSpringInfoRecordSize, count;
            m_intSoilSpringInfoRecordSize = 0;
            // Each depth string is stored verbatim and then passed to ConvertStringToNumbers only
            // to learn its count. For example, a model size of 3 whose strings report 2, 0 and 3
            // gives a total of 5. Five soil spring info strings then follow, and five vertical
            // soil spring strings are written near the end from the same total.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strArrSoilSpringDepths[i];
                msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref m_intArrSoilSpringDepths, ref m_dbArrSoilSpringDepths);
                m_intSoilSpringInfoRecordSize += m_intArrSoilSpringDepths;
            }
            // count freezes the total, so the copy below takes exactly that many entries from
            // m_strArrSoilSpringInfo, starting at index 0; that array must hold at least that
            // many. A total of 0 writes nothing, and the bent number follows the depth strings
            // directly.
            count = m_intSoilSpringInfoRecordSize;
            for (i = 0; i < count; i++)
            {
                // Info strings are copied by reference without formatting, so a null element lands
                // in m_strParam as null.
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strArrSoilSpringInfo[i];
            }
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intGlobalSoilSpringBentNo);

            // These arrays are read at indices 0 through m_intDormeRexModelSize inclusive, one
            // more than the span arrays above, so each needs at least size + 1 elements. Five
            // values are interleaved per index, giving 5 × (size + 1) slots: a model size of 3
            // yields 20.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize + 1; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNoShaftFoundation[i]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanSpacingX[i]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanSpacingY[i]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanPileDiameter[i]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanPileYoungsModulus[i]);
            }

            // Exactly two abutment wall heights, indices 0 and 1, whatever the model size.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanAbutmentWallHeight[0]);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanAbutmentWallHeight[1]);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanGlobalPileFoundationBentNo);
            // {0} with a string argument stores its text unchanged, and string.Format turns a null
            // argument into "". Slots filled by direct assignment elsewhere would keep a null
            // instead.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUserpy);
            // The two-dimensional foundation matrix is written row by row, eight columns per row,
            // for size + 1 rows. A model size of 2 yields 24 slots: [0,0] through [0,7], then
            // [1,0] through [1,7], then row 2.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize + 1; i++)
            {
                for (j = 0; j < 8; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbFoundationMatrix[i, j]);
                }
            }
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intGlobalFoundationMatrixBentNo);
            // The abutment model type is stored as a code. The parameters of every abutment
            // variant that follow are written unconditionally, so the slot count does not depend
            // on the type chosen.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intAbutmentModelType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumMultiSpanSprings);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbLongitudinalGap);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbLongitudinalTangent);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTransverseTangent);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbVerticalTangent);
            // Three rotational abutment stiffnesses for DOF 4, 5 and 6, in that order.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAbutmentDOF4Stiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAbutmentDOF5Stiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAbutmentDOF6Stiffness);
            // The bearing count, then bearing height and the pad geometry and material values. The
            // count does not repeat any values; it is just one more slot.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intAbutmentNumberOfBearings);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAbutmentBearingHeight);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBearingPadLength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBearingPadShearModulus);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBearingPadYoungsModulus);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBearingPadVerticalYieldStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBearingPadYieldStrain);
            // The shear key count is an integer, followed by three floating shear key parameters
            // and the backwall width and depth.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intAbutmentNumberOfShearKeys);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbShearKeyElasticStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbShearKeyUltimateCapacityRatio);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbShearKeyGap);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBackwallWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbBackwallDepth);
            // Initial stiffness and ultimate strength pairs for each named abutment backfill
            // model, always all four pairs, in a fixed order.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2004ModelInitialStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2004ModelUltimateStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010SandModelInitialStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010SandModelUltimateStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010ClayModelInitialStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010ClayModelUltimateStrength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbElasticPPGapModelInitialStiffness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbElasticPPGapModelUltimateStrength);
            // A soil type code, then sand, clay and third-soil hyperbolic parameter triples, all
            // nine values present whatever the code.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intHyperbolicGapAbutModelSoilType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelSandymax);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelSandK50);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelSandFult);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelClayymax);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelClayK50);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelClayFult);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelUSoilmax);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelUSoilK50);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbHyperbolicGapAbutModelUSoilFult);
            // Seven floating parameters of the GHFD group are stored in a fixed order, gap first
            // and delta last.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDGap);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDSkewAngle);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDCohesion);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDFrictionAngle);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDUnitWeight);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDStrain50);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGHFDDelta);

            // Wingwall, fill pressure, sand model soil and embankment values follow the backfill
            // groups, ending with the embankment vertical stiffness.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbWingwallWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTransverseFillPressureFactor);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010SandModelSoilMassDensity);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010SandModelSoilVs);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSDC2010SandModelEmbankmentSlope);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbEmbankmentTopWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbEmbankmentHeight);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbEmbankmentVerticalStiffness);
            // The deck-hinge count is stored, but the hinge loop below runs over
            // m_intDormeRexModelSize entries, not over this count.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumberOfDeckHinges);

            // Twelve values per index, interleaved: activation, begin length, width, cable
            // spacing, cable count, then compression, yield, gap, cable and bearing properties. A
            // model size of 3 gives 36 slots. The activation and cable count are integers and use
            // {0:d}.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanActivateDeckHinge[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeBeginLength[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeWidth[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeCableSpacing[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanDeckHingeNumberOfCables[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeCompressionStiffness[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeYieldForce[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeGap[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeCableStiffness[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeCableYieldForce[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeCableGap[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeBearingStiffness[j]);
            }

            // Six values per index for intermediate bearings: activation, count, spacing, yield
            // force, initial stiffness and alpha.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanActivateBearing[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumberOfBearings[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBearingSpacing[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBearingFy[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBearingKinit[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBearingAlpha[j]);
            }

            // Three jacket values per index: length, bottom location and thickness.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanJacketLength[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanJacketBottomLocation[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanJacketThickness[j]);
            }

            // The global skew, the individual-skew flag, and the span and right-abutment skews are
            // all written whatever the flag holds. The per-index loop below then adds two skews
            // per index, bent then hinge.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbGlobalSkewAngle);
            if (msbDoc.m_blUseIndividualSkewAngles == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else { msbDoc.m_strParam[m_intTempNumber++] = "0"; }

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanSkewAngle);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanRightAbutSkewAngle);
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBentSkewAngles[j]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeSkewAngle[j]);
            }

            // Mesh sizing counts and pushover control integers, stored in decimal.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumColumnElesAboveGrade);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumOfDeckBeamElements);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfElementsBetweenColumns);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intPushoverType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfStepsPerCycle);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intNumberOfIncreasingStepsPerCycle);
            if (msbDoc.m_blForceBasedPushover == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else { msbDoc.m_strParam[m_intTempNumber++] = "0"; }

            // The pushover info string goes through {0}, so a null value is stored as "".
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUPushInfo);
            // Six force and moment components, then six displacement and rotation components, each
            // in X, Y, Z order.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbForceX);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbForceY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbForceZ);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMomentX);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMomentY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMomentZ);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbDisplacementX);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbDisplacementY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbDisplacementZ);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRotationX);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRotationY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbRotationZ);
            // The pushover location code and the total loading time close the pushover settings.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intPushoverLocation);

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTotalLoadingTime);

            // The motion folder path is stored as text through {0}, so null becomes "". The three
            // scale factors after it are in X, Y, Z order: m_dbScaleFactor serves as the X entry
            // alongside the Y and Z ones.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strMultiMotion_motionFolder);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbScaleFactor);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbScaleFactorY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbScaleFactorZ);
            // Response type, free vibration duration, start time, total time, step and thread
            // count for the multi-motion run.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiMotion_ComputeResponseType);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiMotion_FreeVibrationDuration);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbComputeStartTime);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiMotion_TotalTime);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiMotion_TimeStep);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiMotion_numOfThreads);
            // The damping-ratio flag comes first. Both damping ratios, both frequencies and the
            // mass and stiffness coefficients follow whatever it holds, so the slot count stays
            // constant.
            if (msbDoc.m_blByDampingRatios == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else { msbDoc.m_strParam[m_intTempNumber++] = "0"; }

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbDampingratio1);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbDampingratio2);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbFrequency1);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbFrequency2);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAm);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAk);

            // Equivalent static pushover loads and the ESA bent number, longitudinal before
            // transverse.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbEquiStaticPushoverLoad);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbESALongitudinalPushoverLoad);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intESABentNo);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbESATransversePushoverLoad);
            // Six solver selections stored as integer codes, named after the OpenSees analysis
            // command groups. Three floating integrator parameters, an integer iteration limit and
            // a floating tolerance follow.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_algorithm);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_constraints);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_integrator);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_numberer);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_system);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_test);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOpenSees_alphaMP);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOpenSees_alphaSP);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOpenSees_gamma);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOpenSees_maxNumIter);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOpenSees_tol);
            
            // The alignment start code and beginning angle, then the embankment post-yield
            // stiffness ratio.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intAlignmentBeginData);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbAlignmentBeginningAngle);

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbEmbankmentPostYieldStiffnessRatio);

            // Six deck-end fixity flags, one slot each, in U1, U2, U3, R1, R2, R3 order.
            if (msbDoc.m_blDeckendFixedU1 == true) {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            if (msbDoc.m_blDeckendFixedU2 == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            if (msbDoc.m_blDeckendFixedU3 == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            if (msbDoc.m_blDeckendFixedR1 == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            if (msbDoc.m_blDeckendFixedR2 == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            if (msbDoc.m_blDeckendFixedR3 == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            // The elastic-perfectly-plastic gap flag for shear keys is followed by the shear key
            // yield force, written whatever the flag holds.
            if (msbDoc.m_blShearKeyUseElasticPPGap == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbShearKeyYieldForce);

            // The bearing direction-coupling flag, then the bent cap overhang and the deck offset.
            if (msbDoc.m_blMultiSpanBearingCouple2Directions == true)
            {
                msbDoc.m_strParam[m_intTempNumber++] = "1";
            }
            else
            {
                msbDoc.m_strParam[m_intTempNumber++] = "0";
            }

            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanBentcapOverhangLength);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckOffset);
            // The deck-cap connection code, then six spring values for DOF 1 through 6 and the
            // connection spring offset. All of them are written regardless of the connection code.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanDeckCapConnection);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF1);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF2);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF3);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF4);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF5);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapSpringDOF6);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset);

            // Per index, the shear key activation integer comes first. Then a 3 × 2 property block
            // is flattened with the last index varying fastest: [i,0,0], [i,0,1], [i,1,0],
            // [i,1,1], [i,2,0], [i,2,1]. That makes seven slots per index, 21 for a model size of
            // 3.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanDeckHingeActivateShearkeys[i]);
                for (j = 0; j < 3; j++)
                {
                    for (k = 0; k < 2; k++)
                    {
                        msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeShearkeyProperties[i, j, k]);
                    }
                }
            }

            // Oblong column geometry, zone bar data and transverse spacing, stored as scalars here
            // and again inside each section record later.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOblongColumnLongitudinalWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOblongColumnTransverseWidth);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOblongOuterZoneColumnLongitudinalBarNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOblongOuterZoneColumnNumberOfBars);            
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOblongInnerZoneColumnLongitudinalBarNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOblongInnerZoneColumnNumberOfBars);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intOblongColumnTransverseBarNumber);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbOblongColumnTransverseReinforcementSpacing);
            // {0:g} has no effect on a string argument, because string does not implement
            // IFormattable. The slot therefore receives exactly the "1" or "0" chosen by the
            // conditional, like the other flags.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_blActivateSteelJacket == true ? "1" : "0");
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSteelJacketThickness);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_blConsiderJacketConfinement == true ? "1" : "0");
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_blConsiderJacketAsFibers == true ? "1" : "0");
            
            // The uniform column layout code precedes the lists that start just below.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intUniformColumnLayout);
            // Each list is written as its Count first and then that many fixed-width records. The
            // number of records can therefore be recovered from the slot ahead of them. Every deck
            // record takes 30 slots: the used flag, the name, and the 28 fields mirroring the
            // scalar deck block. Two decks therefore add 61 slots, counting the Count slot.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstDecks.Count);
            for (i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                // Names are stored by direct assignment, so a null m_strName goes into m_strParam
                // as null rather than "".
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstDecks[i].m_blBeingUsed == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstDecks[i].m_strName;

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckE);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckG);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBoxGirderRho);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckA);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckIy);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckIz);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckJx);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBeamDeckWeightPerUnitLength);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBoxWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBoxDepth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbTopSlabThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBottomSlabThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstDecks[i].m_intNumberOfInteriorWebs);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbInteriorWebThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbExteriorWebThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbExteriorWebOffset);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbOverhangWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbOutsideThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbInsideThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbTopFilletWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbTopFilletDepth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbRightExteriorWebThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbRightExteriorWebOffset);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbRightOverhangWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbRightOutsideThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbRightInsideThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBottomFilletWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstDecks[i].m_dbBottomFilletDepth);
            }

            // Bent cap records take 12 slots each: the used flag, the name and ten numeric fields.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstBentcaps.Count);
            for (i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentcaps[i].m_blBeingUsed == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentcaps[i].m_strName;

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapE);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapG);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapRho);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapA);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapIy);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapIz);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapJx);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapWeightPerUnitLength);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapHorizontalWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentcaps[i].m_dbBentcapVerticalHeight);
            }

            // Each section record takes 68 slots: used flag, name and linear-column flag, then
            // material, cracked factors, circular, rectangular, oblong and jacket data, then the
            // material models. More per-section data appears in later loops instead of here: fiber
            // snippets, moment-curvature input, jacket steel and extra Steel02 values. Those loops
            // rely on this same Count without storing it again.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections.Count);
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blBeingUsed == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_strName;

                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blLinearColumn == true ? "1" : "0";

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnE);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnG);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnRou);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnA);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnIy);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnIz);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnJx);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnCrackedAFactor);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnCrackedIyFactor);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnCrackedIzFactor);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnCrackedJxFactor);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intColumnCrossSectionType);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbColumnDiameter);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intLongitudinalBarSizeNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intNumLongitudinalBars);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intTransverseBarSizeNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbTransverseBarSpacing);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbRecColumnLongitudinalWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbRecColumnTransverseWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intRecColumnLongitudinalBarNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intRecColumnNumberOfBars);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intRecColumnTransverseBarNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbRecColumnTransverseReinforcementSpacing);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbOblongColumnLongitudinalWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbOblongColumnTransverseWidth);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intOblongOuterZoneColumnLongitudinalBarNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intOblongOuterZoneColumnNumberOfBars);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intOblongInnerZoneColumnLongitudinalBarNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intOblongInnerZoneColumnNumberOfBars);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intOblongColumnTransverseBarNumber);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbOblongColumnTransverseReinforcementSpacing);
                // As with the scalar jacket flags, {0:g} leaves these conditional strings
                // unchanged, so each of the three slots is "1" or "0".
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_blActivateSteelJacket == true ? "1" : "0");
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelJacketThickness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_blConsiderJacketConfinement == true ? "1" : "0");
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_blConsiderJacketAsFibers == true ? "1" : "0");

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intNonlinearColumnElementType);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbLongitudinalSteelPercentage);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbTransverseSteelPercentage);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelUnitWeight);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelYieldStrength);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbConcreteUnitWeight);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbConcreteUnconfinedStrength);

                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intSteelMaterialType);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intCoverMaterialType);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSections[i].m_intCoreMaterialType);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelYoungsModulus);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelStrainHardeningRatio);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteel02_R0);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteel02_cR1);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteel02_cR2);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbSteelStrainLimit);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbReinforcingSteelUltimateStress);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbReinforcingSteelYoungModulus);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbReinforcingSteelYoungModulusAtInitStrainHardening);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbReinforcingSteelStrainAtInitStrainHardening);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbReinforcingSteelStrainAtPeakStress);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoreConcreteCrushingStrain);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoreConcreteUnloadingRatio);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoreConcreteTensileStrength);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoreConcreteTensileSofteningStiffness);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoverConcreteStrain);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoverConcreteCrushingStrain);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoverConcreteUnloadingRatio);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoverConcreteTensileStrength);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstSections[i].m_dbCoverConcreteTensileSofteningStiffness);
            }

            // Span sections: the Count, then one deck section name per entry, stored as a raw
            // string.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSpanSections.Count);
            for (i = 0; i < msbDoc.m_lstSpanSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSpanSections[i].DeckSection;
            }

            // Bent sections nest a list. Each bent stores its bent cap section name and its own
            // column Count. Then come six slots per column: offset, height, section name,
            // connection code, shaft height and shaft section name. A bent with 2 columns takes 2
            // + 12 = 14 slots.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstBentSections.Count);
            for (i = 0; i < msbDoc.m_lstBentSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentSections[i].BentcapSection;
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstBentSections[i].lstColumnSections.Count);
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnOffset);
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnHeight);
                    msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnSection;
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnConnection);
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentSections[i].lstColumnSections[j].ShaftHeight);
                    msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentSections[i].lstColumnSections[j].ShaftSection;
                }
            }

            // Foundation matrix records take 10 slots each: the used flag, the name, and K1
            // through K8.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstFoundationMatrices.Count);
            for (i = 0; i < msbDoc.m_lstFoundationMatrices.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstFoundationMatrices[i].m_blBeingUsed == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstFoundationMatrices[i].m_strName;
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK1);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK2);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK3);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK4);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK5);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK6);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK7);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstFoundationMatrices[i].m_dbK8);
            }
            // Five uniform section and matrix names go through {0}, so any null among them is
            // stored as "".
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUniformDeckSectionName);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUniformBentcapSectionName);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUniformColumnSectionName);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUniformShaftSectionName);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0}", msbDoc.m_strUniformFoundationMatrixName);

            // Pile caps: the Count, then four slots per cap, mass followed by rotation fixity
            // flags about X, Y and Z.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstPilecap.Count);
            for (i = 0; i < msbDoc.m_lstPilecap.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstPilecap[i].Mass);
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPilecap[i].FixRotationAroundX == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPilecap[i].FixRotationAroundY == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPilecap[i].FixRotationAroundZ == true ? "1" : "0";
            }

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blAutomaticSwitchTimeIntegration == true ? "1" : "0";

            // Per-column foundation matrix names for every column of every bent, in
            // bent-then-column order, with no Count ahead. The slot count equals the sum of the
            // column Counts stored in the bent-section block. Those lists must not change in
            // between: bents with 2 and 3 columns add exactly 5 slots here.
            for (i = 0; i < msbDoc.m_lstBentSections.Count; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstBentSections[i].lstColumnSections[j].FoundationMatrix;
                }
            }

            // Base offsets walk the same bents and columns in the same order, so this block has
            // the same length as the foundation names above.
            for (i = 0; i < msbDoc.m_lstBentSections.Count; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentSections[i].lstColumnSections[j].BaseOffset);
                }
            }
            // Three more slots per section, placed after the section records rather than inside
            // them: the user-defined fiber flag and two Tcl code snippets stored verbatim. Their
            // number is fixed by the section Count written earlier.
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blUserDefinedFiberSection == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_strMaterialTclCodeSnippet;
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_strFiberSectionTclCodeSnippet;
            }

            // Left and right abutment shaft section names by direct assignment, then the global
            // column-top rigid link height.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strLeftAbutmentShaftSectionName;
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strRightAbutmentShaftSectionName;
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbColumnTopRigidLinkHeight);

            // Per-column rigid link heights, again walking bents then columns with no Count,
            // matching the two column walks above.
            for (i = 0; i < msbDoc.m_lstBentSections.Count; i++)
            {
                for (j = 0; j < msbDoc.m_lstBentSections[i].lstColumnSections.Count; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_lstBentSections[i].lstColumnSections[j].ColumnTopRigidLinkHeight);
                }
            }

            // Flags for P-Delta and for Rayleigh damping in the abutment model.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blPDelta == true ? "1" : "0";

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blIncludeRayleighDampingForAbutmentModel == true ? "1" : "0";

            // Pile counts in X and Y, two per index over indices 0 through m_intDormeRexModelSize.
            // This matches the range of the earlier per-foundation arrays, so a model size of 3
            // gives 8 slots.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize + 1; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumOfPilesX[i]);
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intMultiSpanNumOfPilesY[i]);
            }
            // Time-history input settings: time, step, pseudo-static flag, input type, three
            // direction flags, three factors and the layout type.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTimeHistoryInputComputationTime);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbTimeHistoryInputTimeStep);
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intSoilSpringTimeHistoryInputType);
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blSoilSpringTimeHistoryInputDirectionX == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blSoilSpringTimeHistoryInputDirectionY == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blSoilSpringTimeHistoryInputDirectionZ == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSoilSpringTimeHistoryInputFactorX);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSoilSpringTimeHistoryInputFactorY);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbSoilSpringTimeHistoryInputFactorZ);
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_intSoilSpringTimeHistoryInputLayoutType);
            // Time-history functions: the Count, then the name and the function text for each
            // entry.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstTimeHistoryFunctions.Count);
            for (i = 0; i < msbDoc.m_lstTimeHistoryFunctions.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstTimeHistoryFunctions[i].m_strName;
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstTimeHistoryFunctions[i].Function;
            }
            // A two-level list: the layout Count, then for each layout its entry Count followed by
            // that many names. Layouts holding 1 and 3 entries produce 1 + (1 + 1) + (1 + 3) = 7
            // slots.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Count);
            for (i = 0; i < msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput.Count);
                for (j = 0; j < msbDoc.m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput.Count; j++)
                {
                    msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSoilSpringTimeHistoryInputLayout[i].lstSoilSpringTimeHistoryInput[j].m_strName;
                }
            }

            // One deck-hinge bearing yield force per index, then the coupling flag and the two
            // user-defined spectrum strings.
            for (i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:g}", msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce[i]);
            }

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blMultiSpanDeckHingeBearingCouple2Directions == true ? "1" : "0";

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strESALongitudinalUserDefinedAccSpectrum;
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strESATransverseUserDefinedAccSpectrum;

            // Eight more slots per section for user-defined moment-curvature and rigidity input.
            // These floating values use ToString, which matches "G", rather than {0:g}. The case
            // of the specifier sets the case of the exponent letter, so 0.0000001 gives "1E-07"
            // here but "1e-07" from {0:g}. Both use the current culture.
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blUserDefinedMomentCurvature == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_strUserDefinedMomentCurvatureAboutLong;

                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blDiffUserDefinedMomentCurvatureAboutTrans == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_strUserDefinedMomentCurvatureAboutTrans;

                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbUserDefinedShearRigidityAboutLong).ToString();

                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blDiffUserDefinedShearRigidityAboutTrans == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbUserDefinedShearRigidityAboutTrans).ToString();

                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbUserDefinedTorsionalRigidity).ToString();

                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbUserDefinedAxialRigidity).ToString();

            }

            // Thirty-five slots per section: the manual-concrete flag, jacket steel model values,
            // core and cover concrete values, and circular fiber layout values. The longitudinal
            // and transverse steel percentages are written again here even though each section
            // record already holds them.
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_blManuallyModifyConcreteProperties == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteelUnitWeight).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteelYieldStrength).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intJacketSteelMaterialType).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteelYoungsModulus).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteelStrainHardeningRatio).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteel02_R0).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteel02_cR1).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteel02_cR2).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketSteelStrainLimit).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketReinforcingSteelUltimateStress).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketReinforcingSteelYoungModulus).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketReinforcingSteelStrainAtInitStrainHardening).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbJacketReinforcingSteelStrainAtPeakStress).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoreConcreteYoungsModulus).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoreConcreteCompressiveStrength).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoreConcreteCrushingStrength).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoreConcreteStrain).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoverConcreteYoungsModulus).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoverConcreteCompressiveStrength).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCoverConcreteCrushingStrength).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbLongitudinalSteelPercentage).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbTransverseSteelPercentage).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intCircularCoreNumOfSubdivisionsInRadialDirection).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularCoreInternalRadius).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularCoreExternalRadius).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intCircularCoverNumOfSubdivisionsInRadialDirection).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularCoverInternalRadius).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularCoverExternalRadius).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_intCircularNumOfReinforcingBars).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularAreaOfIndividualBar).ToString();
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstSections[i].m_dbCircularReinforcingRadius).ToString();
            }

            // Reuses the soil spring total computed near the start, so
            // m_strArrVerticalSoilSpringInfo supplies as many strings as m_strArrSoilSpringInfo
            // did. With the earlier example total of 5, five more slots are written here. The
            // depth strings are not parsed again, so the total reflects them as they were at the
            // start of this call.
            count = m_intSoilSpringInfoRecordSize;
            for (i = 0; i < count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strArrVerticalSoilSpringInfo[i];
            }

            // User t-z and Q-z strings are assigned directly, so a null stays null.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strUsertz;
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strUserQz;

            // ESA yield curvatures and quick-check drift and step settings, each converted with
            // ToString in the current culture.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.longEsaYieldCurvature.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.transEsaYieldCurvature.ToString();

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbQuickCheckLongitudinalMaxDrift.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intQuickCheckLongitudinalNumPushoverSteps.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbQuickCheckTransverseMaxDrift.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intQuickCheckTransverseNumPushoverSteps.ToString();

            // Loading step counts for gravity and both ESA directions, then the output interval.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumLoadingStepsForGravity.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumLoadingStepsForLongESA.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumLoadingStepsForTranESA.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbOutputInterval.ToString();

            // m_strOpenSees_System is a string with its own slot, separate from the integer
            // m_intOpenSees_system stored earlier among the solver codes.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strOpenSees_System;

            // The advanced-analysis flag and the user displacement string, then the deck-hinge
            // rotation flag and the ESA spectrum and pushover options.
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blAdvancedSeismicAnalysis == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strUserDefinedDisplacement;

            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blDeckHingeDeckRotationUnrestrict == true) ? "1" : "0";

            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blESALongitudinalUserDefinedAccSpectrum == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blESATransverseUserDefinedAccSpectrum == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blLongESADisplacementBasedPushover == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blTranESADisplacementBasedPushover == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbLongESAPushoverDisplacement.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbTranESAPushoverDisplacement.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blLongESAAdjustAbutmentStiffness == true) ? "1" : "0";

            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blSimpleElasticPPGapAbutment == true) ? "1" : "0";

            // Both multilinear flags come before both multilinear data strings, rather than each
            // flag sitting next to its string.
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blLongitudinalMultiLinear == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blTransverseMultiLinear == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strLongitudinalMultiLinear;
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strTransverseMultiLinear;

            // Soil spring, element force and damping flags, then the pile element type code via
            // ToString.
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blLinearSoilSprings == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blColumnElementForcesInGlobalCoordinateSystem == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blSoilSpringsWithRayleighDamping == true) ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_intPileElementType).ToString();
            // The individual-factor flag is followed by one factor per index whatever it holds,
            // m_intDormeRexModelSize slots.
            msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_blIndividualBentDisplacementFactors == true) ? "1" : "0";
            for (i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_dbBentDisplacementFactors[i].ToString());
            }

            // Six more slots per foundation matrix, three flags then three strings, with no Count.
            // The Count stored with the foundation matrix records fixes how many groups appear.
            for (i = 0; i < msbDoc.m_lstFoundationMatrices.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir1 == true) ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir2 == true) ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_blMultiLinearDir3 == true) ? "1" : "0";

                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir1);
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir2);
                msbDoc.m_strParam[m_intTempNumber++] = (msbDoc.m_lstFoundationMatrices[i].m_strMultiLinearDir3);
            }

            // Multilinear materials: the Count, then the used flag, name and raw data string for
            // each, three slots per material.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstMultiLinearMats.Count);
            for (i = 0; i < msbDoc.m_lstMultiLinearMats.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstMultiLinearMats[i].m_blBeingUsed == true ? "1" : "0";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstMultiLinearMats[i].m_strName;
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstMultiLinearMats[i].m_strMultiLinearData;
            }

            // The test is written the other way round, but the mapping is unchanged: true gives
            // "1" and false gives "0".
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blMultiSupport == false ? "0" : "1";

            // Pile foundation records take 26 slots each. Fifteen values come first, then the
            // pipe-pile flag, then ten more ending with five extra parameters. All are converted
            // with ToString.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstPileFoundation.Count);
            for (i = 0; i < msbDoc.m_lstPileFoundation.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapDimension1.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapDimension2.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapDepth.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapSteelReinforcement.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapVolume.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PileDiameter.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PileThickness.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].Pilefye.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PileSpacing.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PileLength.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].NumberOfPiles.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].EnlargedPilecapDimension1.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].EnlargedPilecapDimension2.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].PilecapEmbedmentDepth.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].SteelWeightEstimateFooting.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].IsPipePile == false ? "0" : "1";
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].AxialForce.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].YoungsModulus.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].MomentOfInertia.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].CriticalLiquefactionLayerThickness.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].AreaOfLongitudinalReinforcingSteel.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].ExtraParameter1.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].ExtraParameter2.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].ExtraParameter3.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].ExtraParameter4.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstPileFoundation[i].ExtraParameter5.ToString();
            }

            // Q-z soil spring points: the Count, then displacement and force per point, so 4
            // points take 9 slots.
            msbDoc.m_strParam[m_intTempNumber++] = string.Format("{0:d}", msbDoc.m_lstQzSoilSprings.Count);
            for (i = 0; i < msbDoc.m_lstQzSoilSprings.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstQzSoilSprings[i].Displacement.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstQzSoilSprings[i].Force.ToString();
            }

            // Gravity nodal mass location code and the deck and pile cap masses, then the
            // double-node flag and two abutment pile flags.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intGravityNodalMassLocation.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbDeckGravityNodalMass.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPilecapGravityNodalMass.ToString();

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blDoubleNodesAtPileTop == true ? "1" : "0";

            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blLeftAbutmentPiles_ZeroShearUponTension == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blRightAbutmentPiles_ZeroShearUponTension == true ? "1" : "0";

            // Six fiber subdivision counts, circumferential then radial for the inner core, outer
            // core and cover, then the EDP-only output flag.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumSubdivCirc_CoreInnerLayer.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNnumSubdivRad_CoreInnerLayer.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumSubdivCirc_CoreOuterLayer.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNnumSubdivRad_CoreOuterLayer.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNumSubdivCirc_Cover.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intNnumSubdivRad_Cover.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blOutputForEDPOnly == true ? "1" : "0";

            // Stemwall section names are assigned directly, left then right.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strLeftAbutmentStemwallSectionName;
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_strRightAbutmentStemwallSectionName;

            // Ten extra Steel02 values per section, five for the reinforcing steel and five for
            // the jacket steel. Their number is again fixed only by the section Count stored with
            // the records.
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbSteel02_a1.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbSteel02_a2.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbSteel02_a3.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbSteel02_a4.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbSteel02_sigInit.ToString();

                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbJacketSteel02_a1.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbJacketSteel02_a2.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbJacketSteel02_a3.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbJacketSteel02_a4.ToString();
                msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_lstSections[i].m_dbJacketSteel02_sigInit.ToString();
            }

            // Pile analysis inputs: loads, fixity flag, imposed displacement and height, liquefied
            // thickness and step count.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPileTopVerticalLoad.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPileheadShear.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPileheadMoment.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blFixedPilehead == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbImposedDisplacement.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbImposedHeight.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbLiquefiedLayerThickness.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intPileAnalysisNumSteps.ToString();
            // Moment-curvature run settings and the p-y group are read from msbDoc members without
            // the m_ prefix and converted with ToString like the rest of this tail.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.MomentCurvatureDirection.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.AxialLoad.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.MaximumCurvature.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.NumberOfLoadingSteps.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.NumberOfUnloadingSteps.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPileWidth.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pySubmergedUnitWeight.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyE50.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyKpy.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyNumberOfLoadingCycles.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pySoilType.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyLoadingType.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyNumberOfLineSegments.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyShearStrengthProfile.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyFrictionAngle.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPara1.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPara2.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPara3.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPara4.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyPara5.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.pyNumOfDepthSegments.ToString();
            // The pile-head displacement flag and its value, the flag for reusing p-y depths for
            // pile nodes, and the pile-head rotational stiffness.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_blPileheadDisplacement == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPileheadDisplacement.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.usingpyDepthsToRecreatePileNodes == true ? "1" : "0";
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbPileheadRatationalStiffness.ToString();
            // The model type code comes first, then three five-value sets (beta, xee, psi, mu,
            // kappa) for HSR, HWY and User, all written whatever the code. This is the last write;
            // m_intTempNumber now equals the number of slots filled, but it is a local and is
            // discarded on return.
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_intSHFDModelType.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HSR_beta.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HSR_xee.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HSR_psi.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HSR_mu.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HSR_kappa.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HWY_beta.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HWY_xee.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HWY_psi.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HWY_mu.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_HWY_kappa.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_User_beta.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_User_xee.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_User_psi.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_User_mu.ToString();
            msbDoc.m_strParam[m_intTempNumber++] = msbDoc.m_dbSHFD_User_kappa.ToString();
        }
    }
}
