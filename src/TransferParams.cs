/*
 * Reads a whole bridge model from the string array msbDoc.m_strParam into the fields and lists of
 * msbDoc. A single cursor walks the array in a fixed order, and the position of each entry is its
 * only identity. The array is read in three stages. First comes a fixed run of scalars and arrays
 * sized by m_intDormeRexModelSize. Then come counted blocks, each preceded by a count entry, that
 * rebuild the deck, bent cap, section, span, bent, foundation matrix and pile cap lists. Last
 * comes a tail of optional groups that take built-in or document-level defaults when their leading
 * entry is empty. Once everything is in place, section properties are recomputed, usage checks
 * run, and three SHFD results are derived from values read much earlier.
 */
using System;

namespace DormeRex
{
    public partial class TransferParams
    {
        /// <summary>
        /// The method takes no arguments and returns nothing. Its only input is m_strParam and its
        /// only output is the new state of msbDoc, so the array must be completely filled before
        /// the call. No names, tags or markers are checked, so inserting, removing or reordering
        /// one entry on the producing side shifts every later field. A Convert call that cannot
        /// parse its text throws and ends the method early. Every field assigned before that point
        /// keeps its new value, and every field after it keeps its old one.
        /// </summary>
        public void TransferFromParam()
        {
            // i is the one cursor shared by every read below, and after each read it points at the
            // next unread entry. The fixed loops and the counted blocks advance it by amounts that
            // depend on data, so the absolute index of any later field is not a constant. It
            // depends on m_intDormeRexModelSize, on the soil spring depth strings and on every
            // count read along the way.
            int i = 0;
            // The unit code is read first and kept for the whole load. Near the end, when the pile
            // analysis group is absent, the defaults branch tests this value against 1 to choose
            // which set of p-y defaults to assign.
            msbDoc.m_intUnit              = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intFEAType           = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // Convert.ToInt32 accepts an optional sign and surrounding white space. It throws
            // FormatException on text with a decimal part, such as "3.0", and OverflowException
            // outside the int range, so every integer field here must be stored as a plain whole
            // number.
            msbDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfSpans            = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intEqualSpanLengths         = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSpanLength                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            int j;
            // Per-span arrays are read with m_intDormeRexModelSize entries, not m_intNumberOfSpans
            // entries. The record therefore always carries the full fixed number of values, and
            // unused span positions still occupy their entries. With a model size of 10 and only 3
            // spans, this loop still consumes 10 entries, and the next field starts 10 entries
            // later.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
                msbDoc.m_dbMultiSpanLengths[j]   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // tmp only holds an integer code between its parse and its conversion into a boolean a
            // few statements later. No value carries from one use to the next.
            int tmp;
            // A flag read this way is true only when its entry parses to exactly 1. The values 0,
            // 2 and -1 all give false, and text that is not an integer throws instead of falling
            // back to false.
            if (Convert.ToInt32(msbDoc.m_strParam[i++]) == 1)
                msbDoc.m_blMultiSpanActivateHorizontalAlignment     = true;
            else 
                msbDoc.m_blMultiSpanActivateHorizontalAlignment     = false;
            msbDoc.m_intMultiSpanNumberofHorizontalCurves           = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // Horizontal curve data is interleaved as four values per span position: begin length,
            // radius, direction and curve length. The arrays are filled one span at a time rather
            // than one array at a time, so the loop consumes 4 × model size entries. With a size
            // of 10 that is 40 entries, and the direction value in each group of four must be a
            // whole number.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_dbMultiSpanHoriBeginCurveLength[j]         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanHoriRadius[j]                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intMultiSpanHoriCurveDirection[j]          = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanHoriCurveLength[j]              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // The vertical alignment flag follows the same integer rule: only a parsed value of 1
            // turns it on.
            if (Convert.ToInt32(msbDoc.m_strParam[i++]) == 1)
                msbDoc.m_blMultiSpanActivateVerticalAlignment = true;
            else
                msbDoc.m_blMultiSpanActivateVerticalAlignment = false;
            msbDoc.m_intMultiSpanNumberofVerticalCurves = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiSpanBeginningSlope          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // Vertical curve data uses the same interleaving with three values per span position:
            // begin length, curve length and end slope. That makes 3 × model size entries, or 30
            // for a size of 10, all parsed as doubles.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_dbMultiSpanVertBeginCurveLength[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanVertCurveLength[j]      = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanVertEndCurveSlope[j]    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // A long run of single deck, box girder, bent cap, column and material values starts
            // here, one entry each. These document-level fields are separate from the per-deck and
            // per-bent-cap lists rebuilt later in the counted blocks. Nothing in this method
            // copies these scalars into those lists.
            msbDoc.m_dbBeamDeckE                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckG                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBoxGirderRho             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckA                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckIy               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckIz               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckJx               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBeamDeckWeightPerUnitLength = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBoxWidth                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBoxDepth                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTopSlabThickness            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBottomSlabThickness         = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfInteriorWebs       = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbInteriorWebThickness        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbExteriorWebThickness        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbExteriorWebOffset           = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOverhangWidth               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOutsideThickness            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbInsideThickness             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTopFilletWidth              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTopFilletDepth              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRightExteriorWebThickness   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRightExteriorWebOffset      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRightOverhangWidth          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRightOutsideThickness       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRightInsideThickness        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBottomFilletWidth           = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBottomFilletDepth           = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapE                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapG                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapRho                  = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapA                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapIy                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapIz                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapJx                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapWeightPerUnitLength  = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapHorizontalWidth      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBentcapVerticalHeight       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfColumns            = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnSpacing               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intColumnTopConnection        = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // Column heights take one value per span position, again sized by the model size
            // rather than by the number of columns or spans.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
                msbDoc.m_dbMultiSpanColumnHeights[j]       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // This flag compares the raw text with "1" instead of parsing it. Text such as "01" or
            // " 1" therefore gives false here, while the same text would give true under the
            // Convert.ToInt32 test used for the alignment flags.
            msbDoc.m_blLinearColumn            = (msbDoc.m_strParam[i++] == "1");
            msbDoc.m_dbColumnE                 = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnG                 = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnRou               = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnA                 = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnIy                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnIz                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnJx                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnCrackedAFactor    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnCrackedIyFactor   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnCrackedIzFactor   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnCrackedJxFactor   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // cross-section information
            msbDoc.m_intColumnCrossSectionType = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbColumnDiameter          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intLongitudinalBarSizeNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumLongitudinalBars    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intTransverseBarSizeNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTransverseBarSpacing    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRecColumnLongitudinalWidth   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRecColumnTransverseWidth     = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intRecColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intRecColumnNumberOfBars   = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intRecColumnTransverseBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRecColumnTransverseReinforcementSpacing
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The nonlinear element type and the material type codes below are stored as integers
            // only. Their meaning is decided wherever they are consumed, not here.
            msbDoc.m_intNonlinearColumnElementType = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbLongitudinalSteelPercentage = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTransverseSteelPercentage   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteelUnitWeight             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteelYieldStrength          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbConcreteUnitWeight          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbConcreteUnconfinedStrength  = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intSteelMaterialType          = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intCoverMaterialType          = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intCoreMaterialType           = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteelYoungsModulus            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteelStrainHardeningRatio     = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The Steel02 parameters are stored as given, with no range checks. The same group
            // appears again inside each section entry of the section list.
            msbDoc.m_dbSteel02_R0                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteel02_cR1                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteel02_cR2                   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSteelStrainLimit              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbReinforcingSteelUltimateStress    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbReinforcingSteelYoungModulus      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbReinforcingSteelYoungModulusAtInitStrainHardening = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbReinforcingSteelStrainAtInitStrainHardening       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbReinforcingSteelStrainAtPeakStress                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoreConcreteCrushingStrain          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoreConcreteUnloadingRatio          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoreConcreteTensileStrength         = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoreConcreteTensileSofteningStiffness   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoverConcreteStrain                 = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoverConcreteCrushingStrain         = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoverConcreteUnloadingRatio         = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoverConcreteTensileStrength        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbCoverConcreteTensileSofteningStiffness  = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The foundation type is the last fixed scalar before the soil spring data. The soil
            // spring block has a variable length, so every field after it sits at an index that
            // depends on the contents of the depth strings.
            msbDoc.m_intFoundationType                         = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // find out how many pair of SMD data are there
            int strLen = 0;
            // tmpValue is passed by reference to ConvertStringToNumbers, which may replace it with
            // the parsed values. Only the count reported through NoOfNumbers is used in this
            // method.
            double[] tmpValue = null;
            // NoOfNumbers is rewritten by each ConvertStringToNumbers call and added to the
            // running total strLen. It does not accumulate by itself.
            int NoOfNumbers = 0;
            // tmpMatrixCount has one element per span position. Each element records the index,
            // within the soil spring info rows, of the last row that belongs to that position. The
            // fallback for vertical soil springs further down uses these indices to mark one row
            // per position with the rigid setting.
            int[] tmpMatrixCount = new int[msbDoc.m_intDormeRexModelSize];
            // Both soil spring lists are cleared before filling, so a second load replaces the
            // data of the first instead of appending to it.
            msbDoc.m_strArrSoilSpringDepths.Clear();
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                // Each depth string is stored verbatim and also parsed to count its numbers. The
                // running sum of those counts decides how many soil spring info rows follow the
                // depth strings in the array.
                msbDoc.m_strArrSoilSpringDepths.Add(msbDoc.m_strParam[i++]);
                msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[j],
                    1, ref NoOfNumbers, ref tmpValue);
                strLen += NoOfNumbers;
                // Example with model size 3 and depth strings holding 2, 3 and 1 numbers: strLen
                // becomes 2, 5 and 6, tmpMatrixCount becomes 1, 4 and 5, and six info rows are
                // read next. A depth string with no numbers leaves strLen unchanged. Its
                // tmpMatrixCount then repeats the previous index, or is -1 if it is the first
                // string.
                tmpMatrixCount[j] = strLen - 1;
            }
            // numMatrixRows keeps this total for the vertical soil spring fallback further down.
            // That branch has to build exactly as many rows as there are horizontal info rows when
            // the vertical entries are absent.
            int numMatrixRows = strLen;
            msbDoc.m_strArrSoilSpringInfo.Clear();
            // One info row is read per number counted in the depth strings, and each row is stored
            // as raw text without parsing.
            for (j = 0; j < numMatrixRows; j++)
                msbDoc.m_strArrSoilSpringInfo.Add(msbDoc.m_strParam[i++]);
            msbDoc.m_intGlobalSoilSpringBentNo = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // The foundation loops run over model size + 1 positions, one more than the per-span
            // arrays. Each position has five interleaved values: shaft count, X spacing, Y
            // spacing, pile diameter and pile modulus. With a size of 10 this consumes 55 entries.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize + 1; j++)
            {
                msbDoc.m_intMultiSpanNoShaftFoundation[j]
                    = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanSpacingX[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanSpacingY[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanPileDiameter[j]
                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanPileYoungsModulus[j]
                    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // Exactly two abutment wall heights are read, into index 0 and index 1, whatever the
            // model size.
            msbDoc.m_dbMultiSpanAbutmentWallHeight[0]
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiSpanAbutmentWallHeight[1]
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intMultiSpanGlobalPileFoundationBentNo
                = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // This user p-y text is kept as raw text and is not parsed here.
            msbDoc.m_strUserpy = msbDoc.m_strParam[i++];
            // The foundation matrix is filled row by row, eight values per row for each of the
            // model size + 1 positions. With a size of 10 this consumes 88 entries, in the order
            // row 0 columns 0 to 7, then row 1, and so on.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize + 1; j++)
                for (int k = 0; k < 8; k++)
                {
                    msbDoc.m_dbFoundationMatrix[j, k] 
                        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                }
            msbDoc.m_intGlobalFoundationMatrixBentNo = Convert.ToInt32(msbDoc.m_strParam[i++]);
            /*********** 2006/04/13: Abutment model type ***********/
            msbDoc.m_intAbutmentModelType = Convert.ToInt32(msbDoc.m_strParam[i++]);
            /********* General gaps *********/
            msbDoc.m_intNumMultiSpanSprings = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbLongitudinalGap = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbLongitudinalTangent = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTransverseTangent = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbVerticalTangent = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbAbutmentDOF4Stiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbAbutmentDOF5Stiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbAbutmentDOF6Stiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
            /************ Bearing Pad ***********/
            msbDoc.m_intAbutmentNumberOfBearings =
                Convert.ToInt32(msbDoc.m_strParam[i++]);
            // The bearing pad group reads one integer count followed by six doubles, and the count
            // must be a whole number.
            msbDoc.m_dbAbutmentBearingHeight =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBearingPadLength =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBearingPadShearModulus =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBearingPadYoungsModulus =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBearingPadVerticalYieldStrength =
                   Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBearingPadYieldStrain =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            /************** Shear Keys *************/
            msbDoc.m_intAbutmentNumberOfShearKeys =
                Convert.ToInt32(msbDoc.m_strParam[i++]);
            // The shear key and backwall values are read here. m_dbBackwallDepth is stored now but
            // is used only in the SHFD calculations at the very end, so those calculations depend
            // on this entry.
            msbDoc.m_dbShearKeyElasticStiffness =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbShearKeyUltimateCapacityRatio =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbShearKeyGap = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBackwallWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbBackwallDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
            /**************** General soil ****************/
            msbDoc.m_dbSDC2004ModelInitialStiffness = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            // The eight soil stiffness and strength pairs are read in a fixed order: the 2004
            // model, the 2010 sand and clay models, and then the elastic-perfectly-plastic gap
            // model.
            msbDoc.m_dbSDC2004ModelUltimateStrength = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010SandModelInitialStiffness = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010SandModelUltimateStrength = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010ClayModelInitialStiffness = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010ClayModelUltimateStrength = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbElasticPPGapModelInitialStiffness = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            msbDoc.m_dbElasticPPGapModelUltimateStrength = Convert.ToDouble(
                msbDoc.m_strParam[i++]);
            /******** HyperbolicGap ********/
            msbDoc.m_intHyperbolicGapAbutModelSoilType =
                Convert.ToInt32(msbDoc.m_strParam[i++]);
            // After the soil type integer, the hyperbolic gap group holds three triples (max, K50,
            // Fult) for sand, clay and a third soil, nine doubles in all.
            msbDoc.m_dbHyperbolicGapAbutModelSandymax =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelSandK50 =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelSandFult =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelClayymax =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelClayK50 =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelClayFult =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelUSoilmax =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelUSoilK50 =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbHyperbolicGapAbutModelUSoilFult =
                Convert.ToDouble(msbDoc.m_strParam[i++]);
            /******** Gap-HFD ********/
            msbDoc.m_dbGHFDGap                  = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The Gap-HFD values, wingwall width, fill pressure factor, sand model mass and Vs,
            // embankment slope and embankment geometry are each one double entry, all required.
            msbDoc.m_dbGHFDSkewAngle            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbGHFDCohesion             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbGHFDFrictionAngle        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbGHFDUnitWeight           = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbGHFDStrain50             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbGHFDDelta                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbWingwallWidth            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTransverseFillPressureFactor
                                                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010SandModelSoilMassDensity
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010SandModelSoilVs
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbSDC2010SandModelEmbankmentSlope
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbEmbankmentTopWidth
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbEmbankmentHeight
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbEmbankmentVerticalStiffness
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intMultiSpanNumberOfDeckHinges
                = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // Deck hinge data is interleaved as twelve values per span position, so it takes 12 ×
            // model size entries. The activation flag and the cable count among them are integers,
            // and the other ten are doubles.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_intMultiSpanActivateDeckHinge[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeBeginLength[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeWidth[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeCableSpacing[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intMultiSpanDeckHingeNumberOfCables[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeCompressionStiffness[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeYieldForce[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeGap[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeCableStiffness[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeCableYieldForce[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeCableGap[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeBearingStiffness[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // Bearing data has six values per span position. The activation flag and the bearing
            // count are integers, followed by spacing, Fy, Kinit and alpha.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_intMultiSpanActivateBearing[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intMultiSpanNumberOfBearings[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanBearingSpacing[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanBearingFy[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanBearingKinit[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanBearingAlpha[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // Jacket data has three doubles per span position: length, bottom location and
            // thickness.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_dbMultiSpanJacketLength[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanJacketBottomLocation[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanJacketThickness[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            msbDoc.m_dbGlobalSkewAngle = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The individual skew flag is true only when the entry parses to 1. The global skew
            // and the two abutment skews around it are always read, whatever the flag's value.
            tmp = Convert.ToInt32(msbDoc.m_strParam[i++]);
            if (tmp == 1)
                msbDoc.m_blUseIndividualSkewAngles = true;
            else
                msbDoc.m_blUseIndividualSkewAngles = false;
            msbDoc.m_dbMultiSpanSkewAngle = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiSpanRightAbutSkewAngle = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // Skew angles come as pairs per span position: the bent skew first, then the deck
            // hinge skew.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                msbDoc.m_dbMultiSpanBentSkewAngles[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbMultiSpanDeckHingeSkewAngle[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            msbDoc.m_intNumColumnElesAboveGrade = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumOfDeckBeamElements =          Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfElementsBetweenColumns = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intPushoverType                   = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfStepsPerCycle          = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intNumberOfIncreasingStepsPerCycle= Convert.ToInt32(msbDoc.m_strParam[i++]);
            // The force-based pushover flag uses the same integer rule, and the raw pushover text
            // read just after it is stored without parsing.
            tmp = Convert.ToInt32(msbDoc.m_strParam[i++]);
            if (tmp == 1)
                msbDoc.m_blForceBasedPushover = true;
            else
                msbDoc.m_blForceBasedPushover = false;
            msbDoc.m_strUPushInfo         = msbDoc.m_strParam[i++];
            // Six loads and six displacements are read in the order X, Y, Z for forces, then
            // moments, then displacements, then rotations.
            msbDoc.m_dbForceX             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbForceY             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbForceZ             = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMomentX            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMomentY            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMomentZ            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbDisplacementX      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbDisplacementY      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbDisplacementZ      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRotationX          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRotationY          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbRotationZ          = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intPushoverLocation = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbTotalLoadingTime   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The motion folder is stored as raw text. The scale factors, response type,
            // durations, time step and thread count that follow are all required entries.
            msbDoc.m_strMultiMotion_motionFolder = msbDoc.m_strParam[i++];
            msbDoc.m_dbScaleFactor        = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbScaleFactorY       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbScaleFactorZ       = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intMultiMotion_ComputeResponseType
            = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiMotion_FreeVibrationDuration
                = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbComputeStartTime
            = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiMotion_TotalTime = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbMultiMotion_TimeStep = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intMultiMotion_numOfThreads = Convert.ToInt32(msbDoc.m_strParam[i++]);
            tmp = Convert.ToInt32(msbDoc.m_strParam[i++]);
            // The damping flag is set from the integer rule. Both damping ratio pairs and the
            // Am/Ak coefficients are read whatever its value, so both sets are always stored.
            if (tmp == 1)
                msbDoc.m_blByDampingRatios = true;
            else
                msbDoc.m_blByDampingRatios = false;
            msbDoc.m_dbDampingratio1   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbDampingratio2   = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbFrequency1      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbFrequency2      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbAm              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbAk              = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbEquiStaticPushoverLoad = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbESALongitudinalPushoverLoad = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intESABentNo                  = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbESATransversePushoverLoad = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // The solver settings are stored as integer codes and doubles. Which algorithm or test
            // each code selects is not decided in this method.
            msbDoc.m_intOpenSees_algorithm    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_constraints    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_integrator    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_numberer    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_system    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_test    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOpenSees_alphaMP    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOpenSees_alphaSP    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOpenSees_gamma    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            msbDoc.m_intOpenSees_maxNumIter    = Convert.ToInt32(msbDoc.m_strParam[i++]);
            msbDoc.m_dbOpenSees_tol    = Convert.ToDouble(msbDoc.m_strParam[i++]);
            // This is the first optional field. From here an empty entry selects a built-in
            // default instead of throwing. The i++ after each if/else still consumes the entry, so
            // an empty value keeps every later field at its own index. The alignment begin data
            // defaults to 1, not 0.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intAlignmentBeginData = 1;
            else
                msbDoc.m_intAlignmentBeginData = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbAlignmentBeginningAngle = 0.0;
            else
                msbDoc.m_dbAlignmentBeginningAngle = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbEmbankmentPostYieldStiffnessRatio = 0.0;
            else
                msbDoc.m_dbEmbankmentPostYieldStiffnessRatio = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            // For these six end restraint flags, an empty entry means false. A non-empty entry
            // must parse as an integer, and only 1 gives true.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedU1 = false;
            else
                msbDoc.m_blDeckendFixedU1 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1)? true: false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedU2 = false;
            else
                msbDoc.m_blDeckendFixedU2 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedU3 = false;
            else
                msbDoc.m_blDeckendFixedU3 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedR1 = false;
            else
                msbDoc.m_blDeckendFixedR1 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedR2 = false;
            else
                msbDoc.m_blDeckendFixedR2 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blDeckendFixedR3 = false;
            else
                msbDoc.m_blDeckendFixedR3 = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blShearKeyUseElasticPPGap = false;
            else
                msbDoc.m_blShearKeyUseElasticPPGap = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            // An empty shear key yield force defaults to 2000. The entry is otherwise taken as
            // stored, with no unit conversion applied here.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbShearKeyYieldForce = 2000;
            else
                msbDoc.m_dbShearKeyYieldForce = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blMultiSpanBearingCouple2Directions = false;
            else
                msbDoc.m_blMultiSpanBearingCouple2Directions = (Convert.ToInt32(msbDoc.m_strParam[i]) == 1) ? true : false;
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanBentcapOverhangLength = 0.0;
            else
                msbDoc.m_dbMultiSpanBentcapOverhangLength = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckOffset = 0.0;
            else
                msbDoc.m_dbMultiSpanDeckOffset = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            // An empty deck-cap connection code defaults to 0, and the spring values that follow
            // default separately.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intMultiSpanDeckCapConnection = 0;
            else
                msbDoc.m_intMultiSpanDeckCapConnection = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            // The deck-cap spring defaults are 100 for the first three DOF entries and 1000 for
            // the last three. Each entry is tested and consumed on its own, so any mix of empty
            // and filled entries works.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF1 = 100;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF1 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF2 = 100;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF2 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF3 = 100;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF3 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF4 = 1000;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF4 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF5 = 1000;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF5 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapSpringDOF6 = 1000;
            else
                msbDoc.m_dbMultiSpanDeckCapSpringDOF6 = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset = 0.0;
            else
                msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            // Each span position has one activation entry followed by a 3 × 2 block of shear key
            // properties, read with the first index outer and the second inner. That is seven
            // entries per position, or 70 for a model size of 10.
            for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
            {
                if (msbDoc.m_strParam[i].Length == 0)
                    msbDoc.m_intMultiSpanDeckHingeActivateShearkeys[j] = 0;
                else
                    msbDoc.m_intMultiSpanDeckHingeActivateShearkeys[j] = Convert.ToInt32(msbDoc.m_strParam[i]);
                i++;
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 2; l++)
                    {
                        // An empty property entry writes nothing, so the array keeps whatever
                        // value it already holds at that position. The cursor still moves past the
                        // entry.
                        if (msbDoc.m_strParam[i].Length == 0) { ; }
                        else
                            msbDoc.m_dbMultiSpanDeckHingeShearkeyProperties[j, k, l] = Convert.ToDouble(msbDoc.m_strParam[i]);
                        i++;
                    }
                }
            }
            // The oblong column defaults for empty entries are 72.0 and 108.0 for the two widths,
            // bar numbers 10 and 10 for the outer and inner zones, bar counts 36 and 8, transverse
            // bar 7 and spacing 3.4.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbOblongColumnLongitudinalWidth = 72.0;
            else
                msbDoc.m_dbOblongColumnLongitudinalWidth = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbOblongColumnTransverseWidth = 108.0;
            else
                msbDoc.m_dbOblongColumnTransverseWidth = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intOblongOuterZoneColumnLongitudinalBarNumber = 10;
            else
                msbDoc.m_intOblongOuterZoneColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intOblongOuterZoneColumnNumberOfBars = 36;
            else
                msbDoc.m_intOblongOuterZoneColumnNumberOfBars = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intOblongInnerZoneColumnLongitudinalBarNumber = 10;
            else
                msbDoc.m_intOblongInnerZoneColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intOblongInnerZoneColumnNumberOfBars = 8;
            else
                msbDoc.m_intOblongInnerZoneColumnNumberOfBars = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intOblongColumnTransverseBarNumber = 7;
            else
                msbDoc.m_intOblongColumnTransverseBarNumber = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbOblongColumnTransverseReinforcementSpacing = 3.4;
            else
                msbDoc.m_dbOblongColumnTransverseReinforcementSpacing = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            // The jacket flags are tested the other way round from the "1" rule: only the exact
            // text "0" gives false. Any other non-empty text, such as "2", " 0" or "yes", gives
            // true.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blActivateSteelJacket = false;
            else
                msbDoc.m_blActivateSteelJacket = ((msbDoc.m_strParam[i] == "0")? false : true);
            i++;
            // An empty jacket thickness defaults to 1.0.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_dbSteelJacketThickness = 1.0;
            else
                msbDoc.m_dbSteelJacketThickness = Convert.ToDouble(msbDoc.m_strParam[i]);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blConsiderJacketConfinement = false;
            else
                msbDoc.m_blConsiderJacketConfinement = ((msbDoc.m_strParam[i] == "0")? false : true);
            i++;
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_blConsiderJacketAsFibers = false;
            else
                msbDoc.m_blConsiderJacketAsFibers = ((msbDoc.m_strParam[i] == "0")? false : true);
            i++;
            // An empty uniform column layout code defaults to 0. This is the last entry before the
            // counted list blocks.
            if (msbDoc.m_strParam[i].Length == 0)
                msbDoc.m_intUniformColumnLayout = 0;
            else
                msbDoc.m_intUniformColumnLayout = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            //2009/01/17: add multiple deck, bentcap, and section forms
            int n = 0;
            // This is the first counted block. Its count entry may be empty, which means zero
            // decks, and the entry is consumed either way. The count is kept in n because a zero
            // count later triggers the default list builders.
            if (msbDoc.m_strParam[i].Length > 0)
                n = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            // Each counted list is cleared before it is filled, so its final length equals the
            // count read from the array.
            msbDoc.m_lstDecks.Clear();
            // Each deck occupies 30 consecutive entries: the in-use flag, the name, and 28 numeric
            // values in the same order as the document-level deck fields. With n = 2, the decks
            // consume 60 entries after the count.
            for (j=0;j<n;j++)
            {
                msbDoc.m_lstDecks.Add(new DECK());
                // The in-use flag is true only for the exact text "1". The name that follows is
                // kept as raw text and may be empty.
                msbDoc.m_lstDecks[j].m_blBeingUsed = (msbDoc.m_strParam[i++] == "1")? true: false;
                msbDoc.m_lstDecks[j].m_strName = msbDoc.m_strParam[i++];
                msbDoc.m_lstDecks[j].m_dbBeamDeckE = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckG = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBoxGirderRho = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckA = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckIy = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckIz = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckJx = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBeamDeckWeightPerUnitLength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBoxWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBoxDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbTopSlabThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBottomSlabThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_intNumberOfInteriorWebs = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbInteriorWebThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbExteriorWebThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbExteriorWebOffset = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbOverhangWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbOutsideThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbInsideThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbTopFilletWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbTopFilletDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbRightExteriorWebThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbRightExteriorWebOffset = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbRightOverhangWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbRightOutsideThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbRightInsideThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBottomFilletWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstDecks[j].m_dbBottomFilletDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            int o = 0;
            // Each bent cap takes 12 entries: flag, name and ten doubles. An empty count means
            // zero bent caps.
            if (msbDoc.m_strParam[i].Length > 0)
                o = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstBentcaps.Clear();
            for (j = 0; j < o; j++)
            {
                msbDoc.m_lstBentcaps.Add(new BENTCAP());
                msbDoc.m_lstBentcaps[j].m_blBeingUsed = (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_lstBentcaps[j].m_strName = msbDoc.m_strParam[i++];
                msbDoc.m_lstBentcaps[j].m_dbBentcapE = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapG = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapRho = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapA = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapIy = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapIz = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapJx = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapWeightPerUnitLength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapHorizontalWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstBentcaps[j].m_dbBentcapVerticalHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            int p = 0;
            // Each section takes 68 entries. These cover the linear flag, stiffness and cracking
            // factors, circular, rectangular and oblong geometry, jacket flags, and the same steel
            // and concrete material values as the document-level column fields.
            if (msbDoc.m_strParam[i].Length > 0)
                p = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstSections.Clear();
            for (j=0;j<p;j++)
            {
                msbDoc.m_lstSections.Add(new SECTION());
                msbDoc.m_lstSections[j].m_blBeingUsed = (msbDoc.m_strParam[i++] == "1") ? true : false; 
                msbDoc.m_lstSections[j].m_strName = msbDoc.m_strParam[i++];
                // The linear flag and the three jacket flags inside a section use the exact "1"
                // test. They do not use the "0" test applied to the document-level jacket flags.
                msbDoc.m_lstSections[j].m_blLinearColumn = ((msbDoc.m_strParam[i++]) == "1" ? true : false);
                msbDoc.m_lstSections[j].m_dbColumnE = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnG = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnRou = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnA = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnIy = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnIz = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnJx = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnCrackedAFactor = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnCrackedIyFactor = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnCrackedIzFactor = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnCrackedJxFactor = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intColumnCrossSectionType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbColumnDiameter = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intLongitudinalBarSizeNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intNumLongitudinalBars = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intTransverseBarSizeNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbTransverseBarSpacing = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbRecColumnLongitudinalWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbRecColumnTransverseWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intRecColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intRecColumnNumberOfBars = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intRecColumnTransverseBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbRecColumnTransverseReinforcementSpacing= Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbOblongColumnLongitudinalWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbOblongColumnTransverseWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intOblongOuterZoneColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intOblongOuterZoneColumnNumberOfBars = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intOblongInnerZoneColumnLongitudinalBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intOblongInnerZoneColumnNumberOfBars = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intOblongColumnTransverseBarNumber = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbOblongColumnTransverseReinforcementSpacing = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_blActivateSteelJacket = ((msbDoc.m_strParam[i++]) == "1" ? true : false);
                msbDoc.m_lstSections[j].m_dbSteelJacketThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_blConsiderJacketConfinement = ((msbDoc.m_strParam[i++]) == "1" ? true : false);
                msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers = ((msbDoc.m_strParam[i++]) == "1" ? true : false);
                msbDoc.m_lstSections[j].m_intNonlinearColumnElementType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbLongitudinalSteelPercentage = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbTransverseSteelPercentage = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteelUnitWeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteelYieldStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbConcreteUnitWeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbConcreteUnconfinedStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intSteelMaterialType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intCoverMaterialType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_intCoreMaterialType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteelYoungsModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteelStrainHardeningRatio = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteel02_R0 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteel02_cR1 = Convert.ToDouble(msbDoc.m_strParam[i++]); 
                msbDoc.m_lstSections[j].m_dbSteel02_cR2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbSteelStrainLimit = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbReinforcingSteelUltimateStress = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbReinforcingSteelYoungModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbReinforcingSteelYoungModulusAtInitStrainHardening = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbReinforcingSteelStrainAtInitStrainHardening = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbReinforcingSteelStrainAtPeakStress = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrain = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoreConcreteUnloadingRatio = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoreConcreteTensileStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoreConcreteTensileSofteningStiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoverConcreteStrain = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrain = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoverConcreteUnloadingRatio = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoverConcreteTensileStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSections[j].m_dbCoverConcreteTensileSofteningStiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // Each span section takes one entry, the deck section name, kept as text and matched
            // against nothing here.
            int r = 0;
            if (msbDoc.m_strParam[i].Length > 0)
                r = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstSpanSections.Clear();
            for (j = 0; j < r; j++)
            {
                msbDoc.m_lstSpanSections.Add(new SPANSECTIONS());
                msbDoc.m_lstSpanSections[j].DeckSection = msbDoc.m_strParam[i++];
            }
            // Bent sections vary in size: the bent cap section name, a column count, then six
            // entries per column. A bent with 2 columns takes 2 + 12 = 14 entries. The column
            // count has no empty check, so it must be present.
            int s = 0;
            if (msbDoc.m_strParam[i].Length > 0)
                s = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstBentSections.Clear();
            for (j = 0; j < s; j++)
            {
                msbDoc.m_lstBentSections.Add(new BENTSECTIONS());
                msbDoc.m_lstBentSections[j].BentcapSection = msbDoc.m_strParam[i++];
                int columnNo = Convert.ToInt32(msbDoc.m_strParam[i++]);
                // The column list of the newly added bent is cleared before it is filled, so it
                // holds exactly columnNo entries.
                msbDoc.m_lstBentSections[j].lstColumnSections.Clear();
                for (int k = 0; k < columnNo; k++)
                {
                    msbDoc.m_lstBentSections[j].lstColumnSections.Add(new COLUMNSECTIONS());
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnOffset = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnSection = msbDoc.m_strParam[i++];
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnConnection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ShaftHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstBentSections[j].lstColumnSections[k].ShaftSection = msbDoc.m_strParam[i++];
                }
            }
            // Each foundation matrix takes 10 entries: the flag, the name and the eight values K1
            // to K8.
            int u = 0;
            if (msbDoc.m_strParam[i].Length > 0)
                u = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstFoundationMatrices.Clear();
            for (j = 0; j < u; j++)
            {
                msbDoc.m_lstFoundationMatrices.Add(new FOUNDATIONMATRIX());
                msbDoc.m_lstFoundationMatrices[j].m_blBeingUsed = (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_lstFoundationMatrices[j].m_strName = msbDoc.m_strParam[i++];
                msbDoc.m_lstFoundationMatrices[j].m_dbK1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK3 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK4 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK5 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK6 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK7 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstFoundationMatrices[j].m_dbK8 = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            // The default list builders run only when the deck count read above was zero or
            // absent. By then the bent cap, section and foundation matrix lists have already been
            // rebuilt from the array. Concrete properties are computed only for section index 0 on
            // this path. The later per-section and per-column loops iterate over whatever these
            // calls leave in the lists.
            if (n <= 0)
            {
                msbDoc.DefaultDeckList(1);
                msbDoc.DefaultBentcapList(1);
                msbDoc.DefaultSectionList(1);
                msbDoc.DefaultFoundationMatrixList(1);
                msbDoc.DefaultSpanAndBentSectionList();
                msbDoc.CalculateSectionListConcreteProperties(0);
            }
            // An empty uniform name falls back to a default name field. The shaft name falls back
            // to the default column section name, the same default the column name uses.
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strUniformDeckSectionName = msbDoc.m_strParam[i];
            else
                msbDoc.m_strUniformDeckSectionName = msbDoc.m_strDefaultDeckSectionName;
            i++;
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strUniformBentcapSectionName = msbDoc.m_strParam[i];
            else
                msbDoc.m_strUniformBentcapSectionName = msbDoc.m_strDefaultBentcapSectionName;
            i++;
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strUniformColumnSectionName = msbDoc.m_strParam[i];
            else
                msbDoc.m_strUniformColumnSectionName = msbDoc.m_strDefaultColumnSectionName;
            i++;
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strUniformShaftSectionName = msbDoc.m_strParam[i];
            else
                msbDoc.m_strUniformShaftSectionName = msbDoc.m_strDefaultColumnSectionName;
            i++;
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strUniformFoundationMatrixName = msbDoc.m_strParam[i];
            else
                msbDoc.m_strUniformFoundationMatrixName = msbDoc.m_strDefaultColumnFoundationMatrixName;
            i++;
            // Each pile cap takes four entries: a mass and three rotation flags that use the exact
            // "1" test.
            int v = 0;
            if (msbDoc.m_strParam[i].Length > 0)
                v = Convert.ToInt32(msbDoc.m_strParam[i]);
            i++;
            msbDoc.m_lstPilecap.Clear();
            for (j = 0; j < v; j++)
            {
                msbDoc.m_lstPilecap.Add(new PILECAP());
                msbDoc.m_lstPilecap[j].Mass = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_lstPilecap[j].FixRotationAroundX = (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_lstPilecap[j].FixRotationAroundY = (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_lstPilecap[j].FixRotationAroundZ = (msbDoc.m_strParam[i++] == "1") ? true : false;
            }
            // A zero or absent pile cap count calls DefaultPilecap after the list was cleared.
            if (v == 0)
                msbDoc.DefaultPilecap();
            // From here the cursor advances only inside the branch that reads. An empty entry is
            // left unconsumed, so the next group tests the same empty entry and also takes its
            // defaults. Once the array runs into empty entries, every later group falls back. This
            // particular flag has no else branch, so an empty entry leaves its previous value
            // unchanged.
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_blAutomaticSwitchTimeIntegration = (msbDoc.m_strParam[i++] == "1") ? true : false;
            // One foundation matrix name is read per column across all bents, in bent order and
            // then column order, so the entry count equals the total number of columns. The
            // fallback uses the name of the first foundation matrix in the list, so it needs that
            // list to hold at least one entry.
            if (msbDoc.m_strParam[i].Length > 0) // if we do have foundation matrices associated with each column section, we should retrieve these info
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].FoundationMatrix = msbDoc.m_strParam[i++];
            else
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].FoundationMatrix = msbDoc.m_lstFoundationMatrices[0].m_strName;
            // Base offsets follow the same bent-then-column order, one double per column. When
            // absent, every column gets 0.0.
            if (msbDoc.m_strParam[i].Length > 0)
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].BaseOffset = Convert.ToDouble(msbDoc.m_strParam[i++]);
            else
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].BaseOffset = 0.0;
            // Each section takes three entries: the user-defined fiber flag, the material Tcl
            // snippet and the fiber section Tcl snippet. When absent, the document-level values
            // are copied into every section, whatever they hold at this point.
            if (msbDoc.m_strParam[i].Length > 0)
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blUserDefinedFiberSection = (msbDoc.m_strParam[i++] == "1") ? true : false;
                    msbDoc.m_lstSections[j].m_strMaterialTclCodeSnippet = msbDoc.m_strParam[i++];
                    msbDoc.m_lstSections[j].m_strFiberSectionTclCodeSnippet = msbDoc.m_strParam[i++];
                }
            else
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blUserDefinedFiberSection = msbDoc.m_blUserDefinedFiberSection;
                    msbDoc.m_lstSections[j].m_strMaterialTclCodeSnippet = msbDoc.m_strMaterialTclCodeSnippet;
                    msbDoc.m_lstSections[j].m_strFiberSectionTclCodeSnippet = msbDoc.m_strFiberSectionTclCodeSnippet;
                }
            // The abutment shaft names come as a pair. When absent, both take the default column
            // section name. The stemwall names further down fall back to these two values, so this
            // block must run before that one.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_strLeftAbutmentShaftSectionName = msbDoc.m_strParam[i++];
                msbDoc.m_strRightAbutmentShaftSectionName = msbDoc.m_strParam[i++];
            }
            else
            {
                msbDoc.m_strLeftAbutmentShaftSectionName = msbDoc.m_strDefaultColumnSectionName;
                msbDoc.m_strRightAbutmentShaftSectionName = msbDoc.m_strDefaultColumnSectionName;
            }
            // This group has a variable length: one global rigid link height, one height per
            // column across all bents, then the P-Delta flag. Two bents with 2 and 3 columns give
            // 1 + 5 + 1 = 7 entries. When absent, all heights are 0.0 and P-Delta is switched on.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_dbColumnTopRigidLinkHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnTopRigidLinkHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_blPDelta = (msbDoc.m_strParam[i++] == "1");
            }
            else
            {
                msbDoc.m_dbColumnTopRigidLinkHeight = 0.0;
                for (j = 0; j < msbDoc.m_lstBentSections.Count; j++)
                    for (int k = 0; k < msbDoc.m_lstBentSections[j].lstColumnSections.Count; k++)
                        msbDoc.m_lstBentSections[j].lstColumnSections[k].ColumnTopRigidLinkHeight = 0.0;
                msbDoc.m_blPDelta = true;
            }
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_blIncludeRayleighDampingForAbutmentModel = (msbDoc.m_strParam[i++] == "1");
            else
                msbDoc.m_blIncludeRayleighDampingForAbutmentModel = false;
            // Pile counts come as two entries per foundation position, over model size + 1
            // positions. The cursor moves before Convert.ToInt32 can throw, so a bad entry falls
            // back to 1 and the next read still starts at the following entry.
            if (msbDoc.m_strParam[i].Length > 0)
                for (j = 0; j < msbDoc.m_intDormeRexModelSize + 1; j++)
                {
                    try
                    {
                        msbDoc.m_intMultiSpanNumOfPilesX[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    }
                    catch (Exception)
                    {
                        msbDoc.m_intMultiSpanNumOfPilesX[j] = 1;
                    }
                    try
                    {
                        msbDoc.m_intMultiSpanNumOfPilesY[j] = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    }
                    catch (Exception)
                    {
                        msbDoc.m_intMultiSpanNumOfPilesY[j] = 1;
                    }
                }
            else
            {
                // When the first entry is empty, this loop still advances the cursor by two for
                // each position, as though the entries had been read. With a model size of 10 it
                // moves 22 entries ahead, not zero.
                for (j = 0; j < msbDoc.m_intDormeRexModelSize + 1; j++)
                {
                    msbDoc.m_intMultiSpanNumOfPilesX[j] = 1;
                    msbDoc.m_intMultiSpanNumOfPilesY[j] = 1;
                    i += 2;
                }
            }
            // When present, this group holds three scalar entries and eight soil spring input
            // entries. Then comes a function count with two entries per function, and finally a
            // layout count. Each layout has its own input count followed by one name per input.
            if (msbDoc.m_strParam[i].Length > 0)      // for displacement time history analysis
            {
                msbDoc.m_dbTimeHistoryInputComputationTime = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbTimeHistoryInputTimeStep        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis = (msbDoc.m_strParam[i++]=="1")? true:false;
                msbDoc.m_intSoilSpringTimeHistoryInputType =
                    Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionX =
                    (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionY =
                    (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionZ =
                    (msbDoc.m_strParam[i++] == "1") ? true : false;
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorX =
                    Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorY =
                    Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorZ =
                    Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intSoilSpringTimeHistoryInputLayoutType =
                    Convert.ToInt32(msbDoc.m_strParam[i++]);
                int noTimeHistoryFunction = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstTimeHistoryFunctions.Clear();
                for (j = 0; j < noTimeHistoryFunction; j++)
                {
                    msbDoc.m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION());
                    msbDoc.m_lstTimeHistoryFunctions[j].m_strName = msbDoc.m_strParam[i++];
                    msbDoc.m_lstTimeHistoryFunctions[j].Function = msbDoc.m_strParam[i++];
                }
                int noTimeHistoryLayouts = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Clear();
                for (j = 0; j < noTimeHistoryLayouts; j++)
                {
                    // Each new layout's input list is appended to rather than cleared, so it holds
                    // exactly the inputs read here, provided the list starts empty.
                    msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Add(new SOILSPRINGTIMEHISTORYINPUTLAYOUT());
                    int noSoilSpringTimeHistoryInput = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    for (int k = 0; k < noSoilSpringTimeHistoryInput; k++)
                    {
                        msbDoc.m_lstSoilSpringTimeHistoryInputLayout[j].lstSoilSpringTimeHistoryInput.Add(new SOILSPRINGTIMEHISTORYINPUT());
                        msbDoc.m_lstSoilSpringTimeHistoryInputLayout[j].lstSoilSpringTimeHistoryInput[k].m_strName = msbDoc.m_strParam[i++];
                    }
                }
            }
            else
            {
                // The defaults create one function named "Function 1" that uses
                // m_strDefaultTimeHistoryFunction. They also create four layouts, which are then
                // passed to InitSoilSpringTimeHistoryInputLayoutData. That call comes after the
                // four layouts exist.
                msbDoc.m_dbTimeHistoryInputComputationTime = 0.1;
                msbDoc.m_dbTimeHistoryInputTimeStep        = 0.02;
                msbDoc.m_blTimeHistoryInputPseudoStaticAnalysis = false;
                msbDoc.m_intSoilSpringTimeHistoryInputType = 0;
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionX = true;
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionY = true;
                msbDoc.m_blSoilSpringTimeHistoryInputDirectionZ = true;
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorX = 1.0;
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorY = 1.0;
                msbDoc.m_dbSoilSpringTimeHistoryInputFactorZ = 0.0;
                msbDoc.m_intSoilSpringTimeHistoryInputLayoutType = 0;
                msbDoc.m_lstTimeHistoryFunctions.Clear();
                for (j = 0; j < 1; j++)
                {
                    msbDoc.m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION());
                    msbDoc.m_lstTimeHistoryFunctions[j].m_strName = "Function 1";
                    msbDoc.m_lstTimeHistoryFunctions[j].Function  = msbDoc.m_strDefaultTimeHistoryFunction;
                }
                msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Clear();
                for (j = 0; j < 4; j++)
                {
                    msbDoc.m_lstSoilSpringTimeHistoryInputLayout.Add(
                                 new SOILSPRINGTIMEHISTORYINPUTLAYOUT());
                }
                msbDoc.InitSoilSpringTimeHistoryInputLayoutData();
            }
            // Bearing yield forces are read one per span position, followed by one coupling flag.
            // A non-numeric entry falls back to 5.71E7 and still consumes its entry. When the
            // group is absent, every position gets the same value and coupling is off.
            if (msbDoc.m_strParam[i].Length > 0)         // deck hinge
            {
                for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
                {
                    try
                    {
                        msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce[j]
                            = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    }
                    catch (Exception)
                    {
                        msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce[j] = 5.71E7;
                    }
                }
                msbDoc.m_blMultiSpanDeckHingeBearingCouple2Directions =
                    (msbDoc.m_strParam[i++]=="1")? true:false;
            }
            else
            {
                for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
                    msbDoc.m_dbMultiSpanDeckHingeBearingYieldForce[j] = 5.71E7;
                msbDoc.m_blMultiSpanDeckHingeBearingCouple2Directions = false;
            }
            // echo (for backward compatibility testing)
            int echoSize = 200;
            string[] tmpEcho = new string[echoSize];
            for (j=0;j<echoSize;j++)
                if (msbDoc.m_strParam[j+i].Length > 0)
                {
                    tmpEcho[j] = String.Format("Line {0:d} = {1}",j+i,msbDoc.m_strParam[j+i]);
                }
            // There is no else branch here, so when the entry is empty both spectrum strings keep
            // the values they held before this call.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_strESALongitudinalUserDefinedAccSpectrum = msbDoc.m_strParam[i++];
                msbDoc.m_strESATransverseUserDefinedAccSpectrum = msbDoc.m_strParam[i++];
            }
            // The user moment-curvature data takes nine entries per section, alternating flags and
            // values. When absent, every section receives the document-level moment-curvature and
            // rigidity values.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature = (msbDoc.m_strParam[i++] == "1") ? true : false;
                    msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutLong = msbDoc.m_strParam[i++];
                    msbDoc.m_lstSections[j].m_blDiffUserDefinedMomentCurvatureAboutTrans = (msbDoc.m_strParam[i++] == "1") ? true : false;
                    msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutTrans = msbDoc.m_strParam[i++];
                    msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutLong = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_blDiffUserDefinedShearRigidityAboutTrans = (msbDoc.m_strParam[i++] == "1") ? true : false;
                    msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutTrans = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbUserDefinedTorsionalRigidity = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbUserDefinedAxialRigidity = Convert.ToDouble(msbDoc.m_strParam[i++]);
                }
            }
            else
            {
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature = msbDoc.m_blUserDefinedMomentCurvature;
                    msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutLong = msbDoc.m_strUserDefinedMomentCurvatureAboutLong;
                    msbDoc.m_lstSections[j].m_blDiffUserDefinedMomentCurvatureAboutTrans = msbDoc.m_blDiffUserDefinedMomentCurvatureAboutTrans;
                    msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutTrans = msbDoc.m_strUserDefinedMomentCurvatureAboutTrans;
                    msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutLong = msbDoc.m_dbUserDefinedShearRigidityAboutLong;
                    msbDoc.m_lstSections[j].m_blDiffUserDefinedShearRigidityAboutTrans = msbDoc.m_blDiffUserDefinedShearRigidityAboutTrans;
                    msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutTrans = msbDoc.m_dbUserDefinedShearRigidityAboutTrans;
                    msbDoc.m_lstSections[j].m_dbUserDefinedTorsionalRigidity = msbDoc.m_dbUserDefinedTorsionalRigidity;
                    msbDoc.m_lstSections[j].m_dbUserDefinedAxialRigidity = msbDoc.m_dbUserDefinedAxialRigidity;
                }
            }
            // The manual concrete group takes 35 entries per section: jacket steel material
            // values, core and cover concrete values, steel percentages, and the circular core,
            // cover and bar fiber layout. When absent, the document-level values are copied into
            // every section.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blManuallyModifyConcreteProperties = (msbDoc.m_strParam[i++] == "1") ? true : false;
                    msbDoc.m_lstSections[j].m_dbJacketSteelUnitWeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intJacketSteelMaterialType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteelStrainHardeningRatio = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_R0 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_cR1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_cR2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteelStrainLimit = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelUltimateStress = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtInitStrainHardening = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtPeakStress = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoreConcreteStrain = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbLongitudinalSteelPercentage = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbTransverseSteelPercentage = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intCircularCoreNumOfSubdivisionsInRadialDirection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularCoreInternalRadius = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularCoreExternalRadius = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intCircularCoverNumOfSubdivisionsInRadialDirection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularCoverInternalRadius = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularCoverExternalRadius = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_intCircularNumOfReinforcingBars = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularAreaOfIndividualBar = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbCircularReinforcingRadius = Convert.ToDouble(msbDoc.m_strParam[i++]);
                }
            }
            else
            {
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_blManuallyModifyConcreteProperties = msbDoc.m_blManuallyModifyConcreteProperties;
                    msbDoc.m_lstSections[j].m_dbJacketSteelUnitWeight = msbDoc.m_dbJacketSteelUnitWeight;
                    msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength = msbDoc.m_dbJacketSteelYieldStrength;
                    msbDoc.m_lstSections[j].m_intJacketSteelMaterialType = msbDoc.m_intJacketSteelMaterialType;
                    msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus = msbDoc.m_dbJacketSteelYoungsModulus;
                    msbDoc.m_lstSections[j].m_dbJacketSteelStrainHardeningRatio = msbDoc.m_dbJacketSteelStrainHardeningRatio;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_R0 = msbDoc.m_dbJacketSteel02_R0;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_cR1 = msbDoc.m_dbJacketSteel02_cR1;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_cR2 = msbDoc.m_dbJacketSteel02_cR2;
                    msbDoc.m_lstSections[j].m_dbJacketSteelStrainLimit = msbDoc.m_dbJacketSteelStrainLimit;
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelUltimateStress = msbDoc.m_dbJacketReinforcingSteelUltimateStress;
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulus = msbDoc.m_dbJacketReinforcingSteelYoungModulus;
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening = msbDoc.m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening;
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtInitStrainHardening = msbDoc.m_dbJacketReinforcingSteelStrainAtInitStrainHardening;
                    msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtPeakStress = msbDoc.m_dbJacketReinforcingSteelStrainAtPeakStress;
                    msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus = msbDoc.m_dbCoreConcreteYoungsModulus;
                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength = msbDoc.m_dbCoreConcreteCompressiveStrength;
                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrength = msbDoc.m_dbCoreConcreteCrushingStrength;
                    msbDoc.m_lstSections[j].m_dbCoreConcreteStrain = msbDoc.m_dbCoreConcreteStrain;
                    msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus = msbDoc.m_dbCoverConcreteYoungsModulus;
                    msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength = msbDoc.m_dbCoverConcreteCompressiveStrength;
                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrength = msbDoc.m_dbCoverConcreteCrushingStrength;
                    msbDoc.m_lstSections[j].m_dbLongitudinalSteelPercentage = msbDoc.m_dbLongitudinalSteelPercentage;
                    msbDoc.m_lstSections[j].m_dbTransverseSteelPercentage = msbDoc.m_dbTransverseSteelPercentage;
                    msbDoc.m_lstSections[j].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = msbDoc.m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection;
                    msbDoc.m_lstSections[j].m_intCircularCoreNumOfSubdivisionsInRadialDirection = msbDoc.m_intCircularCoreNumOfSubdivisionsInRadialDirection;
                    msbDoc.m_lstSections[j].m_dbCircularCoreInternalRadius = msbDoc.m_dbCircularCoreInternalRadius;
                    msbDoc.m_lstSections[j].m_dbCircularCoreExternalRadius = msbDoc.m_dbCircularCoreExternalRadius;
                    msbDoc.m_lstSections[j].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = msbDoc.m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection;
                    msbDoc.m_lstSections[j].m_intCircularCoverNumOfSubdivisionsInRadialDirection = msbDoc.m_intCircularCoverNumOfSubdivisionsInRadialDirection;
                    msbDoc.m_lstSections[j].m_dbCircularCoverInternalRadius = msbDoc.m_dbCircularCoverInternalRadius;
                    msbDoc.m_lstSections[j].m_dbCircularCoverExternalRadius = msbDoc.m_dbCircularCoverExternalRadius;
                    msbDoc.m_lstSections[j].m_intCircularNumOfReinforcingBars = msbDoc.m_intCircularNumOfReinforcingBars;
                    msbDoc.m_lstSections[j].m_dbCircularAreaOfIndividualBar = msbDoc.m_dbCircularAreaOfIndividualBar;
                    msbDoc.m_lstSections[j].m_dbCircularReinforcingRadius = msbDoc.m_dbCircularReinforcingRadius;
                }
            }
            if (msbDoc.m_strParam[i].Length > 0)
            {
                // When present, one vertical row is read for each horizontal soil spring info row,
                // so both lists end up the same length. The tz and Qz texts follow.
                msbDoc.m_strArrVerticalSoilSpringInfo.Clear();
                for (j = 0; j < msbDoc.m_strArrSoilSpringInfo.Count; j++)
                    msbDoc.m_strArrVerticalSoilSpringInfo.Add(msbDoc.m_strParam[i++]);
                msbDoc.m_strUsertz = msbDoc.m_strParam[i++];
                msbDoc.m_strUserQz = msbDoc.m_strParam[i++];
            }
            else
            {
                // The fallback fills numMatrixRows rows with strVerticalSoilSpringInfo1. It then
                // overwrites the last row of each span position, found through tmpMatrixCount,
                // with strRigidVerticalSoilSpringInfo1. With the earlier example of 2, 3 and 1
                // numbers, rows 1, 4 and 5 of the six become rigid.
                msbDoc.m_strArrVerticalSoilSpringInfo.Clear();
                for (j = 0; j < numMatrixRows; j++)
                    msbDoc.m_strArrVerticalSoilSpringInfo.Add(msbDoc.strVerticalSoilSpringInfo1);
                for (j = 0; j < msbDoc.m_intDormeRexModelSize; j++)
                    msbDoc.m_strArrVerticalSoilSpringInfo[tmpMatrixCount[j]]
                        = msbDoc.strRigidVerticalSoilSpringInfo1;
                msbDoc.m_strUsertz = msbDoc.defaulttz;
                msbDoc.m_strUserQz = msbDoc.defaultQz;
            }
           
            // When absent, both yield curvatures default to 0.0.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.longEsaYieldCurvature = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.transEsaYieldCurvature = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.longEsaYieldCurvature = 0.0;
                msbDoc.transEsaYieldCurvature = 0.0;
            }
            // When present, this group takes eight entries. Otherwise the drift limits default to
            // 0.05 and 0.04, the pushover step counts to 100, gravity to 10 steps, each ESA
            // direction to 100 steps, and the output interval to 0.02.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_dbQuickCheckLongitudinalMaxDrift = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intQuickCheckLongitudinalNumPushoverSteps = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbQuickCheckTransverseMaxDrift = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intQuickCheckTransverseNumPushoverSteps = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNumLoadingStepsForGravity = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNumLoadingStepsForLongESA = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNumLoadingStepsForTranESA = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbOutputInterval = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_dbQuickCheckLongitudinalMaxDrift = 0.05;
                msbDoc.m_intQuickCheckLongitudinalNumPushoverSteps = 100;
                msbDoc.m_dbQuickCheckTransverseMaxDrift = 0.04;
                msbDoc.m_intQuickCheckTransverseNumPushoverSteps = 100;
                msbDoc.m_intNumLoadingStepsForGravity = 10;
                msbDoc.m_intNumLoadingStepsForLongESA = 100;
                msbDoc.m_intNumLoadingStepsForTranESA = 100;
                msbDoc.m_dbOutputInterval = 0.02;
            }
            // When the entry is empty, the OpenSees system name defaults to the text "ProfileSPD".
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_strOpenSees_System = msbDoc.m_strParam[i++];
            else
                msbDoc.m_strOpenSees_System = "ProfileSPD";
            {
                // The brace pairs around this and the following groups only limit scope. Each
                // group still follows the rule that the cursor moves only when its leading entry
                // is non-empty.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blAdvancedSeismicAnalysis = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_strUserDefinedDisplacement = msbDoc.m_strParam[i++];
                }
                else
                {
                    msbDoc.m_blAdvancedSeismicAnalysis = false;
                    msbDoc.m_strUserDefinedDisplacement = msbDoc.m_strDefaultUserDefinedDisplacement;
                }
            }
            {
                if (msbDoc.m_strParam[i].Length > 0)
                    msbDoc.m_blDeckHingeDeckRotationUnrestrict = (msbDoc.m_strParam[i++] == "1");
                else
                    msbDoc.m_blDeckHingeDeckRotationUnrestrict = false;
            }
            {
                // Unlike most optional flags, both user-defined spectrum flags default to true
                // when absent.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blESALongitudinalUserDefinedAccSpectrum = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_blESATransverseUserDefinedAccSpectrum = (msbDoc.m_strParam[i++] == "1");
                }
                else
                {
                    msbDoc.m_blESALongitudinalUserDefinedAccSpectrum = true;
                    msbDoc.m_blESATransverseUserDefinedAccSpectrum = true;
                }
            }
            {
                // When present, this group takes five entries: two flags, two displacements and
                // the adjust-stiffness flag. When absent, both displacements take
                // m_dbDefaultESAPushoverDisplacement and the adjust flag is true.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blLongESADisplacementBasedPushover = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_blTranESADisplacementBasedPushover = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_dbLongESAPushoverDisplacement      = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_dbTranESAPushoverDisplacement      = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_blLongESAAdjustAbutmentStiffness   = (msbDoc.m_strParam[i++] == "1");
                }
                else
                {
                    msbDoc.m_blLongESADisplacementBasedPushover = false;
                    msbDoc.m_blTranESADisplacementBasedPushover = false;
                    msbDoc.m_dbLongESAPushoverDisplacement      = msbDoc.m_dbDefaultESAPushoverDisplacement;
                    msbDoc.m_dbTranESAPushoverDisplacement      = msbDoc.m_dbDefaultESAPushoverDisplacement;
                    msbDoc.m_blLongESAAdjustAbutmentStiffness   = true;
                }
            }
            {
                if (msbDoc.m_strParam[i].Length > 0)
                    msbDoc.m_blSimpleElasticPPGapAbutment = (msbDoc.m_strParam[i++] == "1");
                else
                    msbDoc.m_blSimpleElasticPPGapAbutment = false;
            }
            {
                // The multi-linear group takes two flags followed by two raw data strings. When
                // absent, both flags are off and the strings take the default multi-linear fields.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blLongitudinalMultiLinear = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_blTransverseMultiLinear = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_strLongitudinalMultiLinear = msbDoc.m_strParam[i++];
                    msbDoc.m_strTransverseMultiLinear = msbDoc.m_strParam[i++];
                }
                else
                {
                    msbDoc.m_blLongitudinalMultiLinear = false;
                    msbDoc.m_blTransverseMultiLinear = false;
                    msbDoc.m_strLongitudinalMultiLinear = msbDoc.m_strDefaultLongitudinalMultiLinear;
                    msbDoc.m_strTransverseMultiLinear = msbDoc.m_strDefaultTransverseMultiLinear;
                }
            }
            {
                if (msbDoc.m_strParam[i].Length > 0)
                    msbDoc.m_blLinearSoilSprings = (msbDoc.m_strParam[i++] == "1");
                else
                    msbDoc.m_blLinearSoilSprings = false;
            }
            {
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blColumnElementForcesInGlobalCoordinateSystem = (msbDoc.m_strParam[i++] == "1");
                    msbDoc.m_blSoilSpringsWithRayleighDamping = (msbDoc.m_strParam[i++] == "1");
                }
                else
                {
                    msbDoc.m_blColumnElementForcesInGlobalCoordinateSystem = false;
                    msbDoc.m_blSoilSpringsWithRayleighDamping = false;
                }
            }
            {
                // An empty entry sets the pile element type code to 0.
                if (msbDoc.m_strParam[i].Length > 0)
                    msbDoc.m_intPileElementType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                else
                    msbDoc.m_intPileElementType = 0;
            }
            {
                // One flag is followed by one factor per span position, model size entries in all.
                // When absent, every factor is 0.0.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    msbDoc.m_blIndividualBentDisplacementFactors = (msbDoc.m_strParam[i++]=="1")? true:false;
                    for (j=0;j<msbDoc.m_intDormeRexModelSize;j++)
                        msbDoc.m_dbBentDisplacementFactors[j] = Convert.ToDouble(msbDoc.m_strParam[i++]);
                }
                else
                {
                    msbDoc.m_blIndividualBentDisplacementFactors = false;
                    for (j=0;j<msbDoc.m_intDormeRexModelSize;j++)
                        msbDoc.m_dbBentDisplacementFactors[j] = 0.0;
                }
            }
            {
                // Six entries are read for each foundation matrix currently in the list, whether
                // that list came from the array or from the defaults: three flags, then three data
                // strings in direction order.
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    for (j = 0; j < msbDoc.m_lstFoundationMatrices.Count; j++)
                    {
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir1 = (msbDoc.m_strParam[i++] == "1");
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir2 = (msbDoc.m_strParam[i++] == "1");
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir3 = (msbDoc.m_strParam[i++] == "1");
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir1 = msbDoc.m_strParam[i++];
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir2 = msbDoc.m_strParam[i++];
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir3 = msbDoc.m_strParam[i++];
                    }
                }
                else
                {
                    for (j = 0; j < msbDoc.m_lstFoundationMatrices.Count; j++)
                    {
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir1 = false;
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir2 = false;
                        msbDoc.m_lstFoundationMatrices[j].m_blMultiLinearDir3 = false;
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir1 
                            = msbDoc.m_strDefaultFoundationMatrixMultiLinearMat;
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir2
                            = msbDoc.m_strDefaultFoundationMatrixMultiLinearMat;
                        msbDoc.m_lstFoundationMatrices[j].m_strMultiLinearDir3
                            = msbDoc.m_strDefaultFoundationMatrixMultiLinearMat;
                    }
                }
            }
            {
                // The list is cleared before the check, so an absent group leaves only what
                // DefaultMultiLinearMatList(3) provides. When present, a count is followed by
                // three entries per material: flag, name and data text.
                msbDoc.m_lstMultiLinearMats.Clear();
                int multiLinearMatNo = 0;
                if (msbDoc.m_strParam[i].Length > 0)
                {
                    multiLinearMatNo = Convert.ToInt32(msbDoc.m_strParam[i++]);
                    for (j = 0; j < multiLinearMatNo; j++)
                    {
                        msbDoc.m_lstMultiLinearMats.Add(new MULTILINEARMAT());
                        msbDoc.m_lstMultiLinearMats[j].m_blBeingUsed = (msbDoc.m_strParam[i++] == "1") ? true : false;
                        msbDoc.m_lstMultiLinearMats[j].m_strName = msbDoc.m_strParam[i++];
                        msbDoc.m_lstMultiLinearMats[j].m_strMultiLinearData = msbDoc.m_strParam[i++];
                    }
                }
                else // we provide default multi linear mat as well
                    msbDoc.DefaultMultiLinearMatList(3);
            }
            {
                if (msbDoc.m_strParam[i].Length > 0)
                    msbDoc.m_blMultiSupport = (msbDoc.m_strParam[i++] == "1");
                else
                    msbDoc.m_blMultiSupport = false;
            }
            {
                // Each pile foundation takes 26 entries. Among them, the pile count must be an
                // integer and the pipe-pile flag uses the exact "1" test. A zero, negative or
                // absent count calls DefaultPileFoundation after clearing the list.
                int NoOfPileFoundation = 0;
                if (msbDoc.m_strParam[i].Length > 0)
                    NoOfPileFoundation = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstPileFoundation.Clear();
                if (NoOfPileFoundation <= 0)
                    msbDoc.DefaultPileFoundation();
                else
                {
                    for (j = 0; j < NoOfPileFoundation; j++)
                    {
                        msbDoc.m_lstPileFoundation.Add(new PILEFOUNDATION());
                        msbDoc.m_lstPileFoundation[j].PilecapDimension1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PilecapDimension2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PilecapDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PilecapSteelReinforcement = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PilecapVolume = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PileDiameter = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PileThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].Pilefye = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PileSpacing = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PileLength = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].NumberOfPiles = Convert.ToInt32(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].EnlargedPilecapDimension1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].EnlargedPilecapDimension2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].PilecapEmbedmentDepth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].SteelWeightEstimateFooting = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].IsPipePile = (msbDoc.m_strParam[i++] == "1") ? true : false;
                        msbDoc.m_lstPileFoundation[j].AxialForce = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].YoungsModulus = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].MomentOfInertia = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].CriticalLiquefactionLayerThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].AreaOfLongitudinalReinforcingSteel = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].ExtraParameter1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].ExtraParameter2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].ExtraParameter3 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].ExtraParameter4 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstPileFoundation[j].ExtraParameter5 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    }
                }
            }
            {
                // Each Qz soil spring takes two entries, a displacement and a force. A zero,
                // negative or absent count calls DefaultQzSoilSprings.
                int NoOfQzSoilSprings =0;
                if (msbDoc.m_strParam[i].Length > 0)
                    NoOfQzSoilSprings = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_lstQzSoilSprings.Clear();
                if (NoOfQzSoilSprings <= 0)
                    msbDoc.DefaultQzSoilSprings();
                else
                {
                    for (j = 0; j < NoOfQzSoilSprings; j++)
                    {
                        msbDoc.m_lstQzSoilSprings.Add(new QZSOILSPRING());
                        msbDoc.m_lstQzSoilSprings[j].Displacement = Convert.ToDouble(msbDoc.m_strParam[i++]);
                        msbDoc.m_lstQzSoilSprings[j].Force = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    }
                }
            }
            // The gravity mass location code and the deck mass come as a pair, while the pile cap
            // mass after them is tested separately. All three default to zero.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_intGravityNodalMassLocation = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbDeckGravityNodalMass = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_intGravityNodalMassLocation = 0;
                msbDoc.m_dbDeckGravityNodalMass = 0.0;
            }
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_dbPilecapGravityNodalMass = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_dbPilecapGravityNodalMass = 0.0;
            }
            // When present, this group takes nine entries: three flags and six fiber subdivision
            // counts. Otherwise the counts default to 10 and 2 for the inner core layer, 20 and 5
            // for the outer core layer, and 20 and 1 for the cover.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_blDoubleNodesAtPileTop = (msbDoc.m_strParam[i++] == "1");
                msbDoc.m_blLeftAbutmentPiles_ZeroShearUponTension = (msbDoc.m_strParam[i++] == "1");
                msbDoc.m_blRightAbutmentPiles_ZeroShearUponTension = (msbDoc.m_strParam[i++] == "1");
                msbDoc.m_intNumSubdivCirc_CoreInnerLayer = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNnumSubdivRad_CoreInnerLayer = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNumSubdivCirc_CoreOuterLayer = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNnumSubdivRad_CoreOuterLayer = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNumSubdivCirc_Cover = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_intNnumSubdivRad_Cover = Convert.ToInt32(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_blDoubleNodesAtPileTop = false;
                msbDoc.m_blLeftAbutmentPiles_ZeroShearUponTension = false;
                msbDoc.m_blRightAbutmentPiles_ZeroShearUponTension = false;
                msbDoc.m_intNumSubdivCirc_CoreInnerLayer = 10;
                msbDoc.m_intNnumSubdivRad_CoreInnerLayer = 2;
                msbDoc.m_intNumSubdivCirc_CoreOuterLayer = 20;
                msbDoc.m_intNnumSubdivRad_CoreOuterLayer = 5;
                msbDoc.m_intNumSubdivCirc_Cover = 20;
                msbDoc.m_intNnumSubdivRad_Cover = 1;
            }
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_blOutputForEDPOnly = (msbDoc.m_strParam[i++] == "1");
            else
                msbDoc.m_blOutputForEDPOnly = false;
            // The stemwall names fall back to the abutment shaft names chosen earlier in this
            // method, not to a default section name.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_strLeftAbutmentStemwallSectionName = msbDoc.m_strParam[i++];
                msbDoc.m_strRightAbutmentStemwallSectionName = msbDoc.m_strParam[i++];
            }
            else // only need to be consistent with shaft
            {
                msbDoc.m_strLeftAbutmentStemwallSectionName = msbDoc.m_strLeftAbutmentShaftSectionName;
                msbDoc.m_strRightAbutmentStemwallSectionName = msbDoc.m_strRightAbutmentShaftSectionName;
            }
            // Each section takes ten entries: a1 to a4 and the initial stress for the main steel,
            // then the same five for the jacket steel.
            if (msbDoc.m_strParam[i].Length > 0)
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_dbSteel02_a1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbSteel02_a2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbSteel02_a3 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbSteel02_a4 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbSteel02_sigInit = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a3 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a4 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_sigInit = Convert.ToDouble(msbDoc.m_strParam[i++]);
                }
            else
                for (j = 0; j < msbDoc.m_lstSections.Count; j++)
                {
                    msbDoc.m_lstSections[j].m_dbSteel02_a1 = msbDoc.m_dbSteel02_a1;
                    msbDoc.m_lstSections[j].m_dbSteel02_a2 = msbDoc.m_dbSteel02_a2;
                    msbDoc.m_lstSections[j].m_dbSteel02_a3 = msbDoc.m_dbSteel02_a3;
                    msbDoc.m_lstSections[j].m_dbSteel02_a4 = msbDoc.m_dbSteel02_a4;
                    msbDoc.m_lstSections[j].m_dbSteel02_sigInit = msbDoc.m_dbJacketSteel02_sigInit;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a1 = msbDoc.m_dbJacketSteel02_a1;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a2 = msbDoc.m_dbJacketSteel02_a2;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a3 = msbDoc.m_dbJacketSteel02_a3;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_a4 = msbDoc.m_dbJacketSteel02_a4;
                    msbDoc.m_lstSections[j].m_dbJacketSteel02_sigInit = msbDoc.m_dbJacketSteel02_sigInit;
                }
            // An empty entry sets the pile top vertical load to 0.0.
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_dbPileTopVerticalLoad = Convert.ToDouble(msbDoc.m_strParam[i++]);
            else
                msbDoc.m_dbPileTopVerticalLoad = 0.0;
            // When present, the pile analysis group takes 28 entries. The shear strength profile
            // among them is raw text, and the curvature direction, step counts, cycle count, soil
            // type, loading type and segment counts are integers.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_dbPileheadShear = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbPileheadMoment = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_blFixedPilehead = (msbDoc.m_strParam[i++] == "1");
                msbDoc.m_dbImposedDisplacement = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbImposedHeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbLiquefiedLayerThickness = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_intPileAnalysisNumSteps = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.MomentCurvatureDirection = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.AxialLoad = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.MaximumCurvature = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.NumberOfLoadingSteps = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.NumberOfUnloadingSteps = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.pyPileWidth = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pySubmergedUnitWeight = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyE50 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyKpy = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyNumberOfLoadingCycles = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.pySoilType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.pyLoadingType = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.pyNumberOfLineSegments = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.pyShearStrengthProfile = msbDoc.m_strParam[i++];
                msbDoc.pyFrictionAngle = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyPara1 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyPara2 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyPara3 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyPara4 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyPara5 = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.pyNumOfDepthSegments = Convert.ToInt32(msbDoc.m_strParam[i++]);
            }
            else
            {
                // The defaults branch picks its p-y values by testing whether the unit code read
                // at the start equals 1. The default shear strength profile is two lines of pairs
                // separated by a carriage return and line feed.
                if (msbDoc.m_intUnit == 1)
                {
                    msbDoc.m_dbPileheadShear = 0.0;
                    msbDoc.m_dbPileheadMoment = 0.0;
                    msbDoc.m_dbImposedDisplacement = 1.0;
                    msbDoc.m_dbImposedHeight = 30.0;
                    msbDoc.m_dbLiquefiedLayerThickness = 10.0;
                    msbDoc.pyPileWidth = 60.0;
                    msbDoc.pySubmergedUnitWeight = 85.0;
                    msbDoc.pyE50 = 0.02;
                    msbDoc.pyKpy = 2000000.0;
                    msbDoc.pyShearStrengthProfile = "0 3.4\r\n50 5.6";
                    msbDoc.pyFrictionAngle = 30.0;
                    msbDoc.pyPara1 = 60.0;
                    msbDoc.pyPara2 = 85.0;
                    msbDoc.pyPara3 = 0.02;
                    msbDoc.pyPara4 = 2000000.0;
                }
                else
                {
                    msbDoc.m_dbPileheadShear = 0.0;
                    msbDoc.m_dbPileheadMoment = 0.0;
                    msbDoc.m_dbImposedDisplacement = 1.0;
                    msbDoc.m_dbImposedHeight = 30.0;
                    msbDoc.m_dbLiquefiedLayerThickness = 10.0;
                    msbDoc.pyPileWidth = 60.0;
                    msbDoc.pySubmergedUnitWeight = 85.0;
                    msbDoc.pyE50 = 0.02;
                    msbDoc.pyKpy = 2000000.0;
                    msbDoc.pyShearStrengthProfile = "0 3.4\r\n50 5.6";
                    msbDoc.pyFrictionAngle = 30.0;
                    msbDoc.pyPara1 = 60.0;
                    msbDoc.pyPara2 = 85.0;
                    msbDoc.pyPara3 = 0.02;
                    msbDoc.pyPara4 = 2000000.0;
                }
                // These defaults apply after either unit branch: a free pile head, 10 analysis
                // steps, a maximum curvature of 0.001, 500 loading steps, 100 cycles, 20 line
                // segments and 20 depth segments.
                msbDoc.m_blFixedPilehead = false;
                msbDoc.m_intPileAnalysisNumSteps = 10;
                msbDoc.MomentCurvatureDirection = 0;
                msbDoc.AxialLoad = 0.0;
                msbDoc.MaximumCurvature = 0.001;
                msbDoc.NumberOfLoadingSteps = 500;
                msbDoc.NumberOfUnloadingSteps = 0;
                msbDoc.pyNumberOfLoadingCycles = 100;
                msbDoc.pySoilType = 0;
                msbDoc.pyLoadingType = 0;
                msbDoc.pyNumberOfLineSegments = 20;
                msbDoc.pyPara5 = 0.0;
                msbDoc.pyNumOfDepthSegments = 20;
            }
            // The pile head displacement flag and its value come as a pair. When absent, the flag
            // is off and the value is 0.0.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_blPileheadDisplacement = (msbDoc.m_strParam[i++] == "1");
                msbDoc.m_dbPileheadDisplacement = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_blPileheadDisplacement = false;
                msbDoc.m_dbPileheadDisplacement = 0.0;
            }
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.usingpyDepthsToRecreatePileNodes = (msbDoc.m_strParam[i++] == "1");
            else
                msbDoc.usingpyDepthsToRecreatePileNodes = false;
            // An empty entry sets the rotational stiffness to 0.0.
            if (msbDoc.m_strParam[i].Length > 0)
                msbDoc.m_dbPileheadRatationalStiffness = Convert.ToDouble(msbDoc.m_strParam[i++]);
            else
                msbDoc.m_dbPileheadRatationalStiffness = 0.0;
            // When present, this group takes 16 entries: the model type, then beta, xee, psi, mu
            // and kappa for each of the HSR, HWY and User sets in that order. When absent, the
            // User set copies the HSR defaults.
            if (msbDoc.m_strParam[i].Length > 0)
            {
                msbDoc.m_intSHFDModelType         = Convert.ToInt32(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HSR_beta        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HSR_xee         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HSR_psi         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HSR_mu          = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HSR_kappa       = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HWY_beta        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HWY_xee         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HWY_psi         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HWY_mu          = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_HWY_kappa       = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_User_beta       = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_User_xee        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_User_psi        = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_User_mu         = Convert.ToDouble(msbDoc.m_strParam[i++]);
                msbDoc.m_dbSHFD_User_kappa      = Convert.ToDouble(msbDoc.m_strParam[i++]);
            }
            else
            {
                msbDoc.m_intSHFDModelType = 0;
                msbDoc.m_dbSHFD_HSR_beta = 11.0;
                msbDoc.m_dbSHFD_HSR_xee = 1.8;
                msbDoc.m_dbSHFD_HSR_psi = 11.0;
                msbDoc.m_dbSHFD_HSR_mu = 40.0;
                msbDoc.m_dbSHFD_HSR_kappa = 0.04;
                msbDoc.m_dbSHFD_HWY_beta = 5.5;
                msbDoc.m_dbSHFD_HWY_xee = 2.37;
                msbDoc.m_dbSHFD_HWY_psi = 5.5;
                msbDoc.m_dbSHFD_HWY_mu = 20.0;
                msbDoc.m_dbSHFD_HWY_kappa = 0.05;
                msbDoc.m_dbSHFD_User_beta = 11.0;
                msbDoc.m_dbSHFD_User_xee = 1.8;
                msbDoc.m_dbSHFD_User_psi = 11.0;
                msbDoc.m_dbSHFD_User_mu = 40.0;
                msbDoc.m_dbSHFD_User_kappa = 0.04;
            }
            // a last round for checking
            for (j = 0; j < msbDoc.m_lstSections.Count; j++)
            {
                // Concrete and section properties are recomputed for every section only after all
                // per-section data, including the optional overrides above, is in place. Moving
                // this loop earlier would compute them from values that are later replaced.
                msbDoc.CalculateSectionListConcreteProperties(j);
                msbDoc.CalculateSectionListSectionProperties(j);
            }
            // The usage checks run once every list has its final contents from the array or from
            // the defaults.
            msbDoc.DeckUsingCheck();
            msbDoc.BentcapUsingCheck();
            msbDoc.ColumnSectionUsingCheck();
            msbDoc.FoundationMatrixUsingCheck();

            // Each CalculateSHFDModel call combines the backwall depth with one five-parameter set
            // and writes Fult, K50 and ymax back into msbDoc through ref. There is one call each
            // for the HSR, HWY and User sets. The calls depend on values read both early and last,
            // so they have to stay at the end.
            msbDoc.CalculateSHFDModel(msbDoc.m_dbBackwallDepth,
                msbDoc.m_dbSHFD_HSR_beta, msbDoc.m_dbSHFD_HSR_xee,
                msbDoc.m_dbSHFD_HSR_psi, msbDoc.m_dbSHFD_HSR_mu,
                msbDoc.m_dbSHFD_HSR_kappa, ref msbDoc.m_dbHSRFult,
                ref msbDoc.m_dbHSRK50, ref msbDoc.m_dbHSRymax);
            msbDoc.CalculateSHFDModel(msbDoc.m_dbBackwallDepth,
                msbDoc.m_dbSHFD_HWY_beta, msbDoc.m_dbSHFD_HWY_xee,
                msbDoc.m_dbSHFD_HWY_psi, msbDoc.m_dbSHFD_HWY_mu,
                msbDoc.m_dbSHFD_HWY_kappa, ref msbDoc.m_dbHWYFult,
                ref msbDoc.m_dbHWYK50, ref msbDoc.m_dbHWYymax);
            msbDoc.CalculateSHFDModel(msbDoc.m_dbBackwallDepth,
                msbDoc.m_dbSHFD_User_beta, msbDoc.m_dbSHFD_User_xee,
                msbDoc.m_dbSHFD_User_psi, msbDoc.m_dbSHFD_User_mu,
                msbDoc.m_dbSHFD_User_kappa, ref msbDoc.m_dbUserFult,
                ref msbDoc.m_dbUserK50, ref msbDoc.m_dbUserymax);
        }
    }
}
