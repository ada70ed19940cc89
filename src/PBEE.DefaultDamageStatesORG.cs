/*
 * Builds the damage-state and repair tables for a bridge model held in msbDoc and passes them to
 * the two PBEE writers. m_dbDS_Lambda and m_dbDS_Beta get one row per PG and four damage-state
 * columns. m_dbPBEERepair_DS gets row PG·4 + damage state and one column per repair item. The
 * method first derives column, deck, cap, foundation and bearing quantities. It then fills a base
 * layout of eleven PGs for a single column. When more than one column is counted, it copies that
 * layout out to 3n+8 PGs, repeating the column and foundation groups once per column, and rounds
 * every entry before writing.
 */
using System;
using System.Windows.Threading;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace DormeRex
{
    public partial class PBEE
    {
        /// <summary>
        /// Preconditions follow from the indices used below. m_intNumPGs must be at least 11, and
        /// at least 3·n+8 when n columns are spread. m_intPBEE_numRepair must be at least 29,
        /// because repair column 28 is written. The model needs at least two spans, because
        /// dSpanLength[1] is read. The three result arrays are reallocated on every call, so
        /// earlier contents are discarded and any cell not assigned here stays 0.
        /// </summary>
        public void DefaultDamageStatesAndRepairsORG()
        {
            int i;
            double dF_SoilSpringDepth = 0;
            int i_set_span = 1;

            // Only foundation type 1 reads a soil-spring depth. For any other type the depth stays
            // 0, which makes dB_Back_s and dB_Back_V 0 and zeroes repair column 16 in the abutment
            // and foundation rows.
            if (msbDoc.m_intFoundationType == 1)
            {
                // Multi-span
                dF_SoilSpringDepth = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i_set_span];
                // The first read stores a count from set i_set_span = 1, and the count minus one
                // is used as the column index into row 1 of the depth table, so the last depth of
                // that set is taken. For example, a count of 3 reads column 2. The absolute value
                // keeps the depth positive whatever its sign in the table.
                dF_SoilSpringDepth = Math.Abs(msbDoc.m_dbMultiSpanSoilSpringDepths[1, Convert.ToInt32(dF_SoilSpringDepth) - 1]);
            }

            // n is the number of columns to spread the base layout over. In test mode n is forced
            // to 1, so the replication blocks below are skipped and only the eleven base PGs are
            // filled.
            int i_numCols = msbDoc.m_intTotalNumberOfColumns;
            if (testPBEE == true) {
                i_numCols = 1;
            }

            // These are fresh arrays, so a PG or damage state that is never assigned below, such
            // as Lambda columns 2 and 3 of rows 4 and 5, is left at 0 and is written out as 0.
            m_dbDS_Lambda = new double[m_intNumPGs, 4];
            m_dbDS_Beta = new double[m_intNumPGs, 4];
            int numDS_Repairs = m_intNumPGs * 4;
            m_dbPBEERepair_DS = new double[numDS_Repairs, m_intPBEE_numRepair];


            double dPI = Math.Acos(-1.0);

            double dColumnDia;
            double dP_R;
            double dAc, dFpc = 0, dA2, dRouSt, dFyh, dDl, dDt;
            double dT;

            // For multispan
            double[] dSpanLength = new double[msbDoc.m_intNumberOfSpans];
            string[] strArr_DeckSectionName;
            int intDeckSectionIndex = 0;
            double dSpanLengthTotalInchOrg = 0;

            // Section Properties
            i = 0;  // regular column in bent
            // Every section property below comes from the section of column element 0. All columns
            // therefore share one set of properties, and the replicated rows are identical copies.
            int i_SectionProps_Index = msbDoc.m_intColumnElementSectionNo[i];
            double d_ColWidthInch_Org = msbDoc.m_lstSections[i_SectionProps_Index].m_dbColumnDiameter;
            double d_ColWidthInch;
            // Unit system 0 rescales the width, height and unit weight with msbDoc.inTom,
            // msbDoc.ftTom and a fixed factor before they are used. Unit system 1 uses the stored
            // values as they are.
            if (msbDoc.m_intUnit == 0)
                d_ColWidthInch_Org = d_ColWidthInch_Org / msbDoc.inTom;

            double d_ColHeightInch_Org = msbDoc.m_dbMultiSpanColumnHeights[0];
            double d_ColHeightInch;
            if (msbDoc.m_intUnit == 0)
                d_ColHeightInch_Org = d_ColHeightInch_Org / msbDoc.ftTom;

            double d_ConcreteUnitWeight_Org = msbDoc.m_lstSections[i_SectionProps_Index].m_dbConcreteUnitWeight;
            double d_ConcreteUnitWeight;
            if (msbDoc.m_intUnit == 0)
                d_ConcreteUnitWeight_Org = d_ConcreteUnitWeight_Org * 6.3658803763719005;

            // The working copies start equal to the _Org values and are not changed afterwards.
            // Later formulas use either name, with the same result.
            d_ColWidthInch = d_ColWidthInch_Org;
            d_ConcreteUnitWeight = d_ConcreteUnitWeight_Org;
            d_ColHeightInch = d_ColHeightInch_Org;

            // dP_R starts as the column self-weight: the circular area π·w²/4 divided by 144,
            // times the height, times the unit weight, divided by 1000. For example, w = 48 and a
            // height of 20 give 12.566·20 = 251.3 times the unit weight over 1000. Half the deck
            // weight of the first two spans is added to it further down.
            dP_R = (dPI* d_ColWidthInch_Org* d_ColWidthInch_Org/4.0) / 12.0 / 12.0
               * d_ColHeightInch_Org * d_ConcreteUnitWeight_Org / 1000;



            
            // When m_intEqualSpanLengths is 0, every span takes the single m_dbSpanLength. Any
            // other value reads each span from m_dbMultiSpanLengths, which must then hold at least
            // m_intNumberOfSpans entries.
            for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                if (msbDoc.m_intEqualSpanLengths == 0)
                    dSpanLength[i] = msbDoc.m_dbSpanLength;
                else
                    dSpanLength[i] = msbDoc.m_dbMultiSpanLengths[i];

                dSpanLengthTotalInchOrg += dSpanLength[i];
            }

            // The deck names are collected into an array so that Array.IndexOf can turn a section
            // name into an index into m_lstDecks. The name must match exactly, because IndexOf
            // returns -1 when it is not found.
            strArr_DeckSectionName = new string[msbDoc.m_lstDecks.Count];
            for (int j = 0; j < msbDoc.m_lstDecks.Count; j++)
            {
                strArr_DeckSectionName[j] = msbDoc.m_lstDecks[j].m_strName;
            }


            double d_Total_DeckWeightPerLFAQ = 0;
            double d_BoxPowerWeightPerLFAQ = 0;
            // The sum of the first two spans is the length used for the uniform-deck case. It is
            // the reason at least two spans are required.
            double tempSectionSpacing = (dSpanLength[0] + dSpanLength[1]);
            // When m_intUniformColumnLayout is 0, every span uses the single deck section named by
            // m_strUniformDeckSectionName. Otherwise each span looks up its own deck section.
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                // Uniform deck cross section
                intDeckSectionIndex = Array.IndexOf(strArr_DeckSectionName,msbDoc.m_strUniformDeckSectionName);
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    d_Total_DeckWeightPerLFAQ = d_Total_DeckWeightPerLFAQ + msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBeamDeckWeightPerUnitLength * dSpanLength[i];
                }
                // In the uniform case this equals the weight per length times (span 0 + span 1).
                // That is the same total the other branch builds up from its first two spans.
                d_BoxPowerWeightPerLFAQ = msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBeamDeckWeightPerUnitLength *tempSectionSpacing;
            }
            else
            {
                // Multiple span deck cross sections

                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    // intDeckSectionIndex is overwritten on every pass. After the loop it points
                    // at the deck of the last span, and that deck supplies the box depth and width
                    // used for the cap and deck-height values below.
                    intDeckSectionIndex = Array.IndexOf(strArr_DeckSectionName, msbDoc.m_lstSpanSections[i].DeckSection);
                    d_Total_DeckWeightPerLFAQ = d_Total_DeckWeightPerLFAQ + msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBeamDeckWeightPerUnitLength * dSpanLength[i];
                    // Only spans 0 and 1 contribute to the deck weight that is later halved and
                    // added to dP_R.
                    if (i <= 1)
                    {
                        d_BoxPowerWeightPerLFAQ = d_BoxPowerWeightPerLFAQ + msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBeamDeckWeightPerUnitLength * dSpanLength[i];
                    }
                }
            }

            // Both unit branches halve the two-span deck weight before adding it to dP_R, so dP_R
            // carries half of that weight. Unit 0 also applies the 0.2248 factor.
            if (msbDoc.m_intUnit == 0)
            {
                d_BoxPowerWeightPerLFAQ = d_BoxPowerWeightPerLFAQ / 2.0 * 0.2248; // N to lbs
                dP_R = dP_R + d_BoxPowerWeightPerLFAQ;

            }
            else
            {
                d_BoxPowerWeightPerLFAQ = d_BoxPowerWeightPerLFAQ / 2.0;
                dP_R = dP_R + d_BoxPowerWeightPerLFAQ;
            }

            // Column Parameters
            dColumnDia = dPI * d_ColWidthInch_Org * d_ColWidthInch_Org / 4.0;
            // dColumnDia, set just above, holds π·w²/4, the gross section area, and not a
            // diameter. It is the area that divides dP_R in the axial-load ratio
            // dP_R/(dColumnDia·dFpc) used by the column damage states.
            if (msbDoc.m_intUnit == 0)
            {
                dAc = msbDoc.m_lstSections[i_SectionProps_Index].m_dbConcreteUnconfinedStrength;
                dFpc = dAc /6894.75729317;
            }
            else
            {
                // In unit 1, dAc is the stored strength divided by 1000 and multiplied by
                // 6894.75729317, and dFpc divides the same factor back out. So dFpc equals the
                // stored strength divided by 1000. For example, 5000 gives dFpc = 5 and dAc ≈
                // 34473.8.
                dAc = msbDoc.m_lstSections[i_SectionProps_Index].m_dbConcreteUnconfinedStrength / 1000.0 * 6894.75729317;
                dFpc = dAc / 6894.75729317;
            }

            dRouSt = msbDoc.m_lstSections[i_SectionProps_Index].m_dbTransverseSteelPercentage;
            if (msbDoc.m_intUnit == 0)
            {
                // dA2 and dFyh follow the same pattern as dAc and dFpc. In unit 1, dFyh is the
                // stored yield strength divided by 1000 and dA2 is that value times 6894.75729317.
                dA2 = msbDoc.m_lstSections[i_SectionProps_Index].m_dbSteelYieldStrength;
                dFyh = dA2 / 6894.75729317;
            }
            else
            {
                dA2 = msbDoc.m_lstSections[i_SectionProps_Index].m_dbSteelYieldStrength / 1000.0 * 6894.75729317;
                dFyh = msbDoc.m_lstSections[i_SectionProps_Index].m_dbSteelYieldStrength / 1000.0;
            }
            // The bar size number divided by 8 gives dDl. For example, size 11 gives 1.375.
            dDl = msbDoc.m_lstSections[i_SectionProps_Index].m_intLongitudinalBarSizeNumber / 8.0;
            dDt = msbDoc.m_lstSections[i_SectionProps_Index].m_dbColumnDiameter;
            // dDt is multiplied by msbDoc.inTom only in unit 1, while unit 0 keeps the stored
            // diameter. This is the opposite of the width, which is rescaled only in unit 0.
            if (msbDoc.m_intUnit == 1)
                dDt = msbDoc.m_lstSections[i_SectionProps_Index].m_dbColumnDiameter * msbDoc.inTom;
            dT = msbDoc.m_lstSections[i_SectionProps_Index].m_dbLongitudinalSteelPercentage;

            double dAbutmentBearingHeight = msbDoc.m_dbAbutmentBearingHeight;
            double dLongitudinalGap = msbDoc.m_dbLongitudinalGap;

            // dMinorDisp_in is 30 times msbDoc.ftTom. It sets the Lambda values of PGs 6 and 7
            // and, through dMinorDisp_Ft, repair column 20.
            double dMinorDisp_Ft = 30;
            double dMinorDisp_in = dMinorDisp_Ft * msbDoc.ftTom;

            // This uses the deck index left by the span loop above, so it is the uniform section
            // or the last span's section.
            double dDeckHeightInch = msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBoxDepth;

            // Each sliding value lies between 0.004 and sliding_1 = 0.005: sliding_2 = 0.00402,
            // sliding_3 = 0.00425 and sliding_4 = 0.0045. They feed repair columns 7 and 19, which
            // grow with the damage state.
            double sliding_1 = 0.005;
            double sliding_2 = 0.004 + 0.02 * (sliding_1 - 0.004);
            double sliding_3 = 0.004 + 0.25 * (sliding_1 - 0.004);
            double seat_length = 1170.0;
            double sliding_4 = 0.004 + 0.5 * (sliding_1 - 0.004);
            double transll_max = dLongitudinalGap;
            // The product π·w/12·H is reused as a base quantity, scaled by 0.1 and 0.25 in repair
            // column 11 of rows 0 and 1.
            double tt_col_rot = dPI * d_ColWidthInch / 12.0 * d_ColHeightInch;  // Lateral displacement at top of column
            double steel_jacket_t = 0.375;
            double sgl_col_weight_kips_ft = msbDoc.m_lstSections[i_SectionProps_Index].m_dbSteelUnitWeight * 1000.0 / 4.4482216 / 35.31466672; // kN/m3 to kips/ft
            // This is the column's gross area divided by 144, times the height. Multiplied by
            // col_steel_ratio it gives repair column 8 of rows 2 and 3, and 5 percent of it gives
            // row 4.
            double transP_y_Org = (dColumnDia / 12.0 / 12.0) * d_ColHeightInch;
            double col_steel_ratio = 16.72;
            double cap_length = msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBoxWidth / msbDoc.ftTom;
            double cap_width = msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBoxDepth / msbDoc.ftTom;
            // SpanL averages the first two spans and divides by msbDoc.ftTom. deck_width is set
            // equal to it, so cap_width_tr and cap_length_tr both come out as SpanL·cap_length.
            double SpanL = (dSpanLength[0] + dSpanLength[1]) / 2.0 / msbDoc.ftTom;
            double deck_width = SpanL;
            double cap_width_tr = deck_width * cap_length;
            double cap_length_tr = SpanL * cap_length;
            double cap_steel_ratio = 3.37;
            double numGirders = msbDoc.m_intAbutmentNumberOfBearings;
            double colspace = 12.0;
            double cap_thickness = 10.0;
            double bent_cap_cf = 1170.0;
            double colht = 19.0;
            double colwidth = 1.0;
            double abut_seat_ht = 3.0;
            double cap_beam_width = 1.0;
            double cap_depth = msbDoc.m_lstDecks[intDeckSectionIndex].m_dbBoxDepth / msbDoc.ftTom;
            double abut_wall_ht = 8.0;
            double col_ht_div = 2.0;
            double wingw_h = 15.0;
            double wingw_l = 10.0;
            double dp_abut = 3.25;
            // Both backfill depths are the soil-spring depth divided by msbDoc.ftTom. They are 0
            // unless the foundation type is 1.
            double dB_Back_s = dF_SoilSpringDepth / msbDoc.ftTom;
            double footing_l = 27.0;
            double footing_w = 22.0;
            double footing_d = 2.0;
            double backfill_factor = 6.552;
            double backwall_l = 45.0;
            double backwall_h = 10.0;
            double dB_Back_V = dF_SoilSpringDepth / msbDoc.ftTom;

            //-----------------------------
            //Repair Sets
            m_dbPBEERepair_DS[0, 10] = 2.0 * d_ColHeightInch;
            // The row is PG·4 + damage state. Rows 0 and 1 are PG 0 damage states 0 and 1, and
            // rows 2 and 3 are its damage states 2 and 3. The second index is the repair item
            // column.
            m_dbPBEERepair_DS[0, 11] = 0.1 * tt_col_rot;
            
            m_dbPBEERepair_DS[1, 10] = 4.0 * d_ColHeightInch;
            m_dbPBEERepair_DS[1, 11] = 0.25 * tt_col_rot;
            
            // π·(w/12/3/2 + 16/12)². For w = 48 this gives π·(0.6667 + 1.3333)² = π·4 ≈ 12.566.
            // Column 1 repeats it, and column 21 repeats column 4.
            m_dbPBEERepair_DS[2, 0] = dPI * (d_ColWidthInch / 12.0 / 3.0 / 2.0 + (16.0 / 12.0)) * (d_ColWidthInch / 12.0 / 3.0 / 2.0 + (16.0 / 12.0));
            m_dbPBEERepair_DS[2, 1] = m_dbPBEERepair_DS[2, 0];
            m_dbPBEERepair_DS[2, 2] = (cap_width_tr + cap_length_tr) / 2.0;
            m_dbPBEERepair_DS[2, 4] = (d_ColHeightInch / 3.0) * dPI / 4.0 * (d_ColWidthInch / 12.0 / 3.0) * (d_ColWidthInch / 12.0 / 3.0);
            m_dbPBEERepair_DS[2, 8] = transP_y_Org * col_steel_ratio;
            m_dbPBEERepair_DS[2, 21] = m_dbPBEERepair_DS[2, 4];

            // Damage state 3 of PG 0 reuses every damage state 2 quantity unchanged, so the two
            // states differ only in their Lambda and Beta values.
            m_dbPBEERepair_DS[3, 0] = m_dbPBEERepair_DS[2, 0];
            m_dbPBEERepair_DS[3, 1] = m_dbPBEERepair_DS[2, 1];
            m_dbPBEERepair_DS[3, 2] = m_dbPBEERepair_DS[2, 2];
            m_dbPBEERepair_DS[3, 4] = m_dbPBEERepair_DS[2, 4];
            m_dbPBEERepair_DS[3, 8] = m_dbPBEERepair_DS[2, 8];
            m_dbPBEERepair_DS[3, 21] = m_dbPBEERepair_DS[2, 21];

            // PG 1 damage state 0 takes two-thirds of the PG 0 area. For w = 48 that is 12.566·2/3
            // ≈ 8.378. Column 2 uses half of each tributary term.
            m_dbPBEERepair_DS[4, 0] = dPI * (d_ColWidthInch / 12.0 / 3.0 / 2.0 + (16.0 / 12.0)) * (d_ColWidthInch / 12.0 / 3.0 / 2.0 + (16.0 / 12.0)) * 2.0 / 3.0;
            m_dbPBEERepair_DS[4, 1] = m_dbPBEERepair_DS[4, 0];
            m_dbPBEERepair_DS[4, 2] = (cap_width_tr / 2.0 + cap_length_tr / 2.0) / 2.0;
            m_dbPBEERepair_DS[4, 8] = 0.05 * transP_y_Org * col_steel_ratio;
            // This is the ring area between an outer diameter w + 1.5 + gap/100·H·12 +
            // 2·steel_jacket_t and the same diameter without the jacket thickness. The difference
            // is divided by 144 and multiplied by the column height and sgl_col_weight_kips_ft.
            m_dbPBEERepair_DS[4, 12] = dPI / 4 * ((d_ColWidthInch + 1.5 + transll_max / 100 * d_ColHeightInch * 12 + 2 * steel_jacket_t) * (d_ColWidthInch + 1.5 + transll_max / 100 * d_ColHeightInch * 12 + 2 * steel_jacket_t) - (d_ColWidthInch + 1.5 + transll_max / 100 * d_ColHeightInch * 12) * (d_ColWidthInch + 1.5 + transll_max / 100 * d_ColHeightInch * 12)) / 144 * d_ColHeightInch * sgl_col_weight_kips_ft;
            
            // Columns 27 and 28 rise through PG 1's damage states. Column 27 goes from
            // deck_width/2 to deck_width and then to 2·deck_width, and column 28 goes from 0 to 1
            // between rows 4 and 5.
            m_dbPBEERepair_DS[4, 27] = deck_width / 2.0;
            m_dbPBEERepair_DS[4, 28] = 0;
            m_dbPBEERepair_DS[5, 0] = m_dbPBEERepair_DS[4, 0];
            m_dbPBEERepair_DS[5, 1] = m_dbPBEERepair_DS[5, 0];
            m_dbPBEERepair_DS[5, 2] = m_dbPBEERepair_DS[4, 2];
            m_dbPBEERepair_DS[5, 8] = m_dbPBEERepair_DS[4, 8];
            m_dbPBEERepair_DS[5, 12] = m_dbPBEERepair_DS[4, 12];
            
            m_dbPBEERepair_DS[5, 27] = deck_width;
            m_dbPBEERepair_DS[5, 28] = 1;
            
            m_dbPBEERepair_DS[6, 2] = m_dbPBEERepair_DS[4, 2];
            m_dbPBEERepair_DS[6, 27] = deck_width;

            m_dbPBEERepair_DS[7, 27] = deck_width * 2;

            // Twice (12/12/3)·(10/12/3)·(cap_length/3) gives about 0.1852·cap_length/3. Column 22
            // repeats this value for PG 2 damage state 0.
            m_dbPBEERepair_DS[8, 4] = 2 * (colspace / 12.0 / 3.0) * (cap_thickness / 12.0 / 3.0) * (cap_length / 3.0);
            m_dbPBEERepair_DS[8, 13] = cap_length;
            m_dbPBEERepair_DS[8, 22] = m_dbPBEERepair_DS[8, 4];

            // cap_length/3·cap_width/3/3 is the damage state 1 area. Damage state 2 uses four
            // times it (·4/3), and damage state 3 uses 1.25 times damage state 2.
            m_dbPBEERepair_DS[9, 0] = cap_length / 3.0 * cap_width / 3.0 * 1.0 / 3.0;
            m_dbPBEERepair_DS[9, 1] = m_dbPBEERepair_DS[9, 0];
            m_dbPBEERepair_DS[9, 4] = m_dbPBEERepair_DS[8, 4];
            m_dbPBEERepair_DS[9, 10] = 2 * cap_depth;
            m_dbPBEERepair_DS[9, 11] = 0.1 * cap_depth * cap_length;
            m_dbPBEERepair_DS[9, 13] = cap_length;
            m_dbPBEERepair_DS[9, 22] = m_dbPBEERepair_DS[8, 4];

            // Column 6 is bent_cap_cf/27 = 1170/27 ≈ 43.33. Column 8 converts the column 4 volume
            // back with ·27 and multiplies it by cap_steel_ratio.
            m_dbPBEERepair_DS[10, 0] = cap_length / 3.0 * cap_width / 3.0 * 4.0 / 3.0;
            m_dbPBEERepair_DS[10, 1] = m_dbPBEERepair_DS[10, 0];
            m_dbPBEERepair_DS[10, 4] = cap_depth / 3.0 * cap_beam_width / 3.0 * cap_length / 3.0;
            m_dbPBEERepair_DS[10, 6] = bent_cap_cf / 27.0; // Volume of bent cap concrete
            // 0.5·0.00425·1.094·1170/9 ≈ 0.3022. Damage state 3 uses sliding_4 and doubles the
            // result.
            m_dbPBEERepair_DS[10, 7] = 0.5 * sliding_3 * 1.094 * seat_length / 3.0 / 3.0;
            m_dbPBEERepair_DS[10, 8] = m_dbPBEERepair_DS[10, 4] * 27.0 * cap_steel_ratio;
            m_dbPBEERepair_DS[10, 13] = cap_length;
            m_dbPBEERepair_DS[10, 22] = m_dbPBEERepair_DS[10, 4];
            m_dbPBEERepair_DS[10, 23] = m_dbPBEERepair_DS[10, 6];

            // Damage state 3 scales the damage state 2 areas by 1.25 and copies the other cap
            // quantities from the row above.
            m_dbPBEERepair_DS[11, 0] = m_dbPBEERepair_DS[10, 0] * 1.25;
            m_dbPBEERepair_DS[11, 1] = m_dbPBEERepair_DS[10, 1] * 1.25;
            m_dbPBEERepair_DS[11, 4] = m_dbPBEERepair_DS[10, 4];
            m_dbPBEERepair_DS[11, 6] = m_dbPBEERepair_DS[10, 6];
            m_dbPBEERepair_DS[11, 7] = 0.5 * sliding_4 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[11, 8] = m_dbPBEERepair_DS[10, 8];
            m_dbPBEERepair_DS[11, 13] = cap_length;
            m_dbPBEERepair_DS[11, 22] = m_dbPBEERepair_DS[11, 4];
            m_dbPBEERepair_DS[11, 23] = m_dbPBEERepair_DS[11, 6];
                       
            // PG 3 receives a full copy of PG 2 across every repair column. Because the copy is
            // taken here, it comes after rows 8 to 11 are complete, and any later change to PG 2
            // would not reach PG 3.
            for (i = 0; i < m_intPBEE_numRepair; i++)
            {
                m_dbPBEERepair_DS[12, i] = m_dbPBEERepair_DS[8, i];
                m_dbPBEERepair_DS[13, i] = m_dbPBEERepair_DS[9, i];
                m_dbPBEERepair_DS[14, i] = m_dbPBEERepair_DS[10, i];
                m_dbPBEERepair_DS[15, i] = m_dbPBEERepair_DS[11, i];
            }

            // PGs 4 and 5 fill only damage states 0 and 1, with half the tributary cap width and
            // the abutment bearing count. Their damage states 2 and 3 stay 0.
            m_dbPBEERepair_DS[16, 3] = cap_width_tr / 2.0;
            m_dbPBEERepair_DS[16, 14] = numGirders;

            m_dbPBEERepair_DS[17, 3] = cap_width_tr / 2.0;
            m_dbPBEERepair_DS[17, 14] = numGirders;

            m_dbPBEERepair_DS[20, 3] = cap_width_tr / 2.0;
            m_dbPBEERepair_DS[20, 14] = numGirders;

            m_dbPBEERepair_DS[21, 3] = cap_width_tr / 2.0;
            m_dbPBEERepair_DS[21, 14] = numGirders;

            // PGs 6 and 7 share one pattern over damage states 0, 1 and 2. Column 19 grows with
            // sliding_2, sliding_3 and sliding_4, and for sliding_2 it comes to about 0.5717.
            // Column 20 is 0 for damage state 0.
            m_dbPBEERepair_DS[24, 19] = 0.5 * sliding_2 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[24, 20] = 0;

            m_dbPBEERepair_DS[25, 19] = 0.5 * sliding_3 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            // Column 20 is 0.1·H/3 times (cap_length/3 + H/3/2) times 30/3. Damage state 2 doubles
            // the factor to 0.2.
            m_dbPBEERepair_DS[25, 20] = 0.1 * d_ColHeightInch / 3.0 * ((cap_length / 3.0) + (d_ColHeightInch / 3.0 / col_ht_div)) * dMinorDisp_Ft / 3.0;

            m_dbPBEERepair_DS[26, 19] = 0.5 * sliding_4 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[26, 20] = 0.2 * d_ColHeightInch / 3.0 * ((cap_length / 3.0) + (d_ColHeightInch / 3.0 / col_ht_div)) * dMinorDisp_Ft / 3.0;

            m_dbPBEERepair_DS[28, 19] = 0.5 * sliding_2 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[28, 20] = 0;

            m_dbPBEERepair_DS[29, 19] = 0.5 * sliding_3 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[29, 20] = 0.1 * d_ColHeightInch / 3.0 * ((cap_length / 3.0) + (d_ColHeightInch / 3.0 / col_ht_div)) * dMinorDisp_Ft / 3.0;

            m_dbPBEERepair_DS[30, 19] = 0.5 * sliding_4 * 1.094 * seat_length / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[30, 20] = 0.2 * d_ColHeightInch / 3.0 * ((cap_length / 3.0) + (d_ColHeightInch / 3.0 / col_ht_div)) * dMinorDisp_Ft / 3.0;
            
            // PG 8 subtracts the PG 2 damage state 2 areas from fixed totals of 490 and 365.
            // Damage state 1 subtracts the PG 2 damage state 3 areas from 612.5 and 456.25, both
            // 1.25 times the damage state 0 totals.
            m_dbPBEERepair_DS[32, 0] = 490.0 - m_dbPBEERepair_DS[10, 0];
            m_dbPBEERepair_DS[32, 1] = 365.0 - m_dbPBEERepair_DS[10, 1];
            m_dbPBEERepair_DS[32, 4] = (colwidth / 3.0) * ((abut_wall_ht + cap_depth + abut_seat_ht) / 3.0) / 2.0 * colht / 3.0 * 2.0;
            // Column 5 is the difference of columns 0 and 1. Column 9 multiplies it by 27 and
            // backfill_factor = 6.552.
            m_dbPBEERepair_DS[32, 5] = m_dbPBEERepair_DS[32, 0] - m_dbPBEERepair_DS[32, 1];
            m_dbPBEERepair_DS[32, 8] = m_dbPBEERepair_DS[32, 4] * 27.0 * cap_steel_ratio;
            m_dbPBEERepair_DS[32, 9] = m_dbPBEERepair_DS[32, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[32, 15] = backwall_l * backwall_h / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[32, 17] = 10;
            // Column 16 is the fixed count of 10 in column 17 times dB_Back_V. It is 0 whenever
            // the soil-spring depth was not read.
            m_dbPBEERepair_DS[32, 16] = m_dbPBEERepair_DS[32, 17] * dB_Back_V;

            m_dbPBEERepair_DS[33, 0] = 612.5 - m_dbPBEERepair_DS[11, 0];
            m_dbPBEERepair_DS[33, 1] = 456.25 - m_dbPBEERepair_DS[11, 1];
            m_dbPBEERepair_DS[33, 4] = (colwidth / 3.0) * ((abut_wall_ht + cap_depth + abut_seat_ht) / 3.0) / 2.0 * colht / 3.0 * 2.0;
            m_dbPBEERepair_DS[33, 5] = m_dbPBEERepair_DS[33, 0] - m_dbPBEERepair_DS[33, 1];
            m_dbPBEERepair_DS[33, 8] = m_dbPBEERepair_DS[33, 4] * 27.0 * cap_steel_ratio;
            m_dbPBEERepair_DS[33, 9] = m_dbPBEERepair_DS[33, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[33, 15] = backwall_l * backwall_h / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[33, 17] = 10;
            m_dbPBEERepair_DS[33, 16] = m_dbPBEERepair_DS[33, 17] * dB_Back_V;

            // PG 9 repeats PG 8's formulas but subtracts from the PG 3 rows 14 and 15. Those rows
            // are copies of rows 10 and 11, so the values match PG 8.
            m_dbPBEERepair_DS[36, 0] = 490 - m_dbPBEERepair_DS[14, 0];
            m_dbPBEERepair_DS[36, 1] = 365 - m_dbPBEERepair_DS[14, 1];
            m_dbPBEERepair_DS[36, 4] = (colwidth / 3.0) * ((abut_wall_ht + cap_depth + abut_seat_ht) / 3.0) / 2.0 * colht / 3.0 * 2.0;
            m_dbPBEERepair_DS[36, 5] = m_dbPBEERepair_DS[36, 0] - m_dbPBEERepair_DS[36, 1];
            m_dbPBEERepair_DS[36, 8] = m_dbPBEERepair_DS[36, 4] * 27.0 * cap_steel_ratio;
            m_dbPBEERepair_DS[36, 9] = m_dbPBEERepair_DS[36, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[36, 15] = backwall_l * backwall_h / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[36, 17] = 10;
            m_dbPBEERepair_DS[36, 16] = m_dbPBEERepair_DS[36, 17] * dB_Back_V;

            m_dbPBEERepair_DS[37, 0] = 612.5 - m_dbPBEERepair_DS[15, 0];
            m_dbPBEERepair_DS[37, 1] = 456.25 - m_dbPBEERepair_DS[15, 1];
            m_dbPBEERepair_DS[37, 4] = (colwidth / 3.0) * ((abut_wall_ht + cap_depth + abut_seat_ht) / 3.0) / 2.0 * colht / 3.0 * 2.0;
            m_dbPBEERepair_DS[37, 5] = m_dbPBEERepair_DS[37, 0] - m_dbPBEERepair_DS[37, 1];
            m_dbPBEERepair_DS[37, 8] = m_dbPBEERepair_DS[37, 4] * 27.0 * cap_steel_ratio;
            m_dbPBEERepair_DS[37, 9] = m_dbPBEERepair_DS[37, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[37, 15] = backwall_l * backwall_h / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[37, 17] = 10;
            m_dbPBEERepair_DS[37, 16] = m_dbPBEERepair_DS[37, 17] * dB_Back_V;
                        
            // Each of the two terms is an enlarged footprint (27+2)·(22+2) = 696 minus an opening,
            // divided by 9 and multiplied by a depth over 3. For w = 48: (696−150)/9·3.25/3 ≈
            // 65.72 plus (696−12.566)/9·2/3 ≈ 50.63, about 116.35. Column 1 gives about 41.37, so
            // column 5 is about 74.98.
            m_dbPBEERepair_DS[40, 0] = ((footing_l + 2.0) * (footing_w + 2.0) - wingw_h * wingw_l) / 9.0 * dp_abut / 3.0 + ((footing_l + 2.0) * (footing_w + 2.0) - dColumnDia / 144.0) / 9.0 * footing_d / 3.0;
            m_dbPBEERepair_DS[40, 1] = ((footing_l + 2.0) * (footing_w + 2.0) - footing_l * footing_w) / 9.0 * (dp_abut + 1.0) / 3.0 + ((footing_l + 2.0) * (footing_w + 2.0) - dColumnDia / 144.0) / 9.0 * 1.0 / 3.0;
            m_dbPBEERepair_DS[40, 5] = m_dbPBEERepair_DS[40, 0] - m_dbPBEERepair_DS[40, 1];
            m_dbPBEERepair_DS[40, 9] = m_dbPBEERepair_DS[40, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[40, 15] = wingw_h * wingw_l / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[40, 18] = 14.0;
            // Column 16 here uses the fixed count of 14 in column 18 times dB_Back_s, again 0
            // without a soil-spring depth.
            m_dbPBEERepair_DS[40, 16] = m_dbPBEERepair_DS[40, 18] * dB_Back_s;

            // Damage state 1 of PG 10 scales both areas by 1.25 and recomputes the differences.
            // The wingwall and count columns are unchanged.
            m_dbPBEERepair_DS[41, 0] = m_dbPBEERepair_DS[40, 0] * 1.25;
            m_dbPBEERepair_DS[41, 1] = m_dbPBEERepair_DS[40, 1] * 1.25;
            m_dbPBEERepair_DS[41, 5] = m_dbPBEERepair_DS[41, 0] - m_dbPBEERepair_DS[41, 1];
            m_dbPBEERepair_DS[41, 9] = m_dbPBEERepair_DS[41, 5] * 27.0 * backfill_factor;
            m_dbPBEERepair_DS[41, 15] = wingw_h * wingw_l / 4.0 * 16.0 / 12.0;
            m_dbPBEERepair_DS[41, 18] = 14.0;
            m_dbPBEERepair_DS[41, 16] = m_dbPBEERepair_DS[41, 18] * dB_Back_s;

            // Repeat the column and foundation repairs for every column
            if (i_numCols > 1)
            {
                // The 44 base rows, eleven PGs of four damage states, are snapshotted first. The
                // target rows overlap the source rows, so copying from the live table would read
                // values that had already been moved.
                double[,] dArr_RepairTemp = new double[44, m_intPBEE_numRepair];
                for (i = 0; i < 44; i++)
                {
                    for (int j = 0; j < m_intPBEE_numRepair; j++)
                    {
                        dArr_RepairTemp[i, j] = m_dbPBEERepair_DS[i, j];
                    }
                }
                // For n columns, PG 10 goes to PGs 2n+8 through 3n+7. For example, n = 3 sends it
                // to PGs 14, 15 and 16, so the table ends at PG 16 = 3·3+8.
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < m_intPBEE_numRepair; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            m_dbPBEERepair_DS[(i_numCols * 2 + 8 + i) * 4 + k, j] = dArr_RepairTemp[40 + k, j];
                        }
                    }
                }
                // The eight shared PGs 2 to 9 move as a block to PGs 2n through 2n+7, after the
                // two per-column groups.
                for (i = 0; i < 8; i++)
                {
                    for (int j = 0; j < m_intPBEE_numRepair; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            m_dbPBEERepair_DS[(i_numCols * 2 + i) * 4 + k, j] = dArr_RepairTemp[(2 + i) * 4 + k, j];
                        }
                    }
                }
                // PG 1 is repeated for PGs n through 2n−1. With n = 3 it fills PGs 3, 4 and 5.
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < m_intPBEE_numRepair; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            m_dbPBEERepair_DS[(i_numCols + i) * 4 + k, j] = dArr_RepairTemp[4 + k, j];
                        }
                    }
                }
                // PG 0 is repeated for PGs 0 through n−1, one copy per column.
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < m_intPBEE_numRepair; j++)
                    {
                        for (int k = 0; k < 4; k++)
                        {
                            m_dbPBEERepair_DS[i * 4 + k, j] = dArr_RepairTemp[k, j];
                        }
                    }
                }
            }

            // Damage states: column
            m_dbDS_Lambda[0, 0] = 7.5 / (d_ColWidthInch / 2.0 * (33.0 * Math.Sqrt(d_ConcreteUnitWeight * d_ConcreteUnitWeight * d_ConcreteUnitWeight))) * (d_ColHeightInch * d_ColHeightInch * d_ColHeightInch / 24.0) * 100.0;
            // For row 0, damage state 0 depends on w, unit weight and H³/24. Damage states 1 and 2
            // shrink as the ratio dP_R/(dColumnDia·dFpc) grows and grow with H·12/w. A ratio of 1
            // or more makes them 0 or negative.
            m_dbDS_Lambda[0, 1] = 1.6 * (1.0 - dP_R / (dColumnDia * dFpc)) * (1.0 + d_ColHeightInch * 12.0 / 2.0 / (10.0 * d_ColWidthInch));
            m_dbDS_Lambda[0, 2] = 3.25 * (1.0 + 1.5 * dRouSt * (dFyh / dFpc) * (dDl / d_ColWidthInch)) * (1.0 - dP_R / (dColumnDia * dFpc)) * (1.0 + d_ColHeightInch * 12.0 / (20.0 * d_ColWidthInch));
            // Damage state 3 is a linear sum of height, dDt, dAc, dA2 and both steel percentages,
            // minus 12 times the axial-load ratio. The units chosen earlier therefore change its
            // value directly.
            m_dbDS_Lambda[0, 3] = 16.5 + 0.355 * (d_ColHeightInch * 12.0 * msbDoc.inTom) - 1.5 * dDt - 3.8e-05 * dAc - 2.8e-05 * dA2 + 1.7 * dRouSt + 1.9 * dT - 12.0 * dP_R / (dColumnDia * dFpc);
            m_dbDS_Beta[0, 0] = 0.3;
            m_dbDS_Beta[0, 1] = 0.33;
            m_dbDS_Beta[0, 2] = 0.25;
            m_dbDS_Beta[0, 3] = 0.35;

            m_dbDS_Lambda[1, 0] = 0.5;
            m_dbDS_Lambda[1, 1] = 1.25;
            m_dbDS_Lambda[1, 2] = 2.0;
            // PG 1 uses fixed Lambda values 0.5, 1.25 and 2.0 for damage states 0 to 2. It shares
            // damage state 3 of both Lambda and Beta with PG 0.
            m_dbDS_Lambda[1, 3] = m_dbDS_Lambda[0, 3];
            m_dbDS_Beta[1, 0] = 0.3;
            m_dbDS_Beta[1, 1] = 0.4;
            m_dbDS_Beta[1, 2] = 0.4;
            m_dbDS_Beta[1, 3] = m_dbDS_Beta[0, 3];

            // Damage states: abutments
            m_dbDS_Lambda[2, 0] = dLongitudinalGap / 2.0;
            // The longitudinal gap sets both abutment PGs 2 and 3. For example, a gap of 2 and a
            // deck depth of 60 give Lambda values of 1, 2, 2.3 and 3.2.
            m_dbDS_Lambda[2, 1] = dLongitudinalGap;
            m_dbDS_Lambda[2, 2] = m_dbDS_Lambda[2, 1] + 0.005 * dDeckHeightInch;
            m_dbDS_Lambda[2, 3] = m_dbDS_Lambda[2, 1] + 0.02 * dDeckHeightInch;
            m_dbDS_Beta[2, 0] = 0.25;
            m_dbDS_Beta[2, 1] = 0.25;
            m_dbDS_Beta[2, 2] = 0.3;
            m_dbDS_Beta[2, 3] = 0.3;

            m_dbDS_Lambda[3, 0] = dLongitudinalGap / 2.0;
            m_dbDS_Lambda[3, 1] = dLongitudinalGap;
            m_dbDS_Lambda[3, 2] = m_dbDS_Lambda[3, 1] + 0.005 * dDeckHeightInch;
            m_dbDS_Lambda[3, 3] = m_dbDS_Lambda[3, 1] + 0.02 * dDeckHeightInch;
            m_dbDS_Beta[3, 0] = 0.25;
            m_dbDS_Beta[3, 1] = 0.25;
            m_dbDS_Beta[3, 2] = 0.3;
            m_dbDS_Beta[3, 3] = 0.3;

            i = 4;
            // PGs 4 and 5 have only two damage states, at 1.5 and 3 times the abutment bearing
            // height. Their columns 2 and 3 stay 0.
            m_dbDS_Lambda[i, 0] = 1.5 * dAbutmentBearingHeight;
            m_dbDS_Lambda[i, 1] = 3.0 * dAbutmentBearingHeight;
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;

            i = 5;
            m_dbDS_Lambda[i, 0] = 1.5 * dAbutmentBearingHeight;
            m_dbDS_Lambda[i, 1] = 3.0 * dAbutmentBearingHeight;
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;

            i = 6;
            // The three damage states divide dMinorDisp_in by 125, 62.5 and 30. The second is
            // twice the first and the third about 4.17 times the first.
            m_dbDS_Lambda[i, 0] = dMinorDisp_in / 125.0;
            m_dbDS_Lambda[i, 1] = dMinorDisp_in / 62.5;
            m_dbDS_Lambda[i, 2] = dMinorDisp_in / 30.0;
            m_dbDS_Beta[i, 0] = 0.4;
            m_dbDS_Beta[i, 1] = 0.4;
            m_dbDS_Beta[i, 2] = 0.4;

            i = 7;
            m_dbDS_Lambda[i, 0] = dMinorDisp_in / 125.0;
            m_dbDS_Lambda[i, 1] = dMinorDisp_in / 62.5;
            m_dbDS_Lambda[i, 2] = dMinorDisp_in / 30.0;
            m_dbDS_Beta[i, 0] = 0.4;
            m_dbDS_Beta[i, 1] = 0.4;
            m_dbDS_Beta[i, 2] = 0.4;

            i = 8;
            // PGs 8, 9 and 10 have two damage states each with a Beta of 0.4.
            m_dbDS_Lambda[i, 0] = 0.29;
            m_dbDS_Lambda[i, 1] = 0.49;
            m_dbDS_Beta[i, 0] = 0.4;
            m_dbDS_Beta[i, 1] = 0.4;

            i = 9;
            m_dbDS_Lambda[i, 0] = 0.83;
            m_dbDS_Lambda[i, 1] = 1.41;
            m_dbDS_Beta[i, 0] = 0.4;
            m_dbDS_Beta[i, 1] = 0.4;

            i = 10;
            m_dbDS_Lambda[i, 0] = 0.29;
            m_dbDS_Lambda[i, 1] = 0.49;
            m_dbDS_Beta[i, 0] = 0.4;
            m_dbDS_Beta[i, 1] = 0.4;

            // Bearings
            int tempRigidColumn = 1;
            // tempRigidColumn is fixed at 1, so the hollow-section branch is the one executed.
            double[] dip_bear = new double[3];
            double[] dap_bear = new double[3];
            double[] dsc_bear = new double[2];

            double dd_bear_bear_tr = 0.0;
            double dl_bear_top = 36.0;
            double dw_bear_top = 48.0;
            double dh_bear_l = 68.0; //height
            // dA_bear is 36·68·48/2 = 58752.
            double dA_bear = dl_bear_top * dh_bear_l * dw_bear_top / 2.0;
            dip_bear[0] = 280.0;
            dip_bear[1] = 320.0;
            dip_bear[2] = 280.0;
            dsc_bear[0] = 3.0;
            dsc_bear[1] = 5.0;
            double t_bear = 0.5;
            double dd_bear = 24.0;
            double dE_bear, dG_bear, dI_bear;
            if (tempRigidColumn != 0)
            {
                dE_bear = 369;
                dG_bear = 29000;
                // This is the second moment of a hollow circle: π/64·(24⁴ − 23⁴) with an outer
                // diameter of 24 and a wall of 0.5. That gives about π/64·(331776 − 279841) ≈
                // 2549.
                dI_bear = dPI / 64.0 * (dd_bear * dd_bear * dd_bear * dd_bear - (dd_bear - 2 * t_bear) * (dd_bear - 2 * t_bear) * (dd_bear - 2 * t_bear) * (dd_bear - 2 * t_bear));
                // dd_bear_bear_tr becomes 68·dI_bear/24·2, about 14446 with the inertia above. It
                // takes the place of dA_bear in this branch's formulas.
                dd_bear_bear_tr = dh_bear_l * dI_bear / dd_bear * 2.0;
                dap_bear[0] = dd_bear;
                dap_bear[1] = dd_bear;
                dap_bear[2] = dd_bear;
            }
            else
            {
                // The other branch uses a solid circle of diameter 48 and the 48 widths for
                // dap_bear, with its own dE_bear and dG_bear.
                dE_bear = 1476.0;
                dG_bear = 3605.0;
                dI_bear = dPI / 64.0 * dw_bear_top * dw_bear_top * dw_bear_top * dw_bear_top;
                dap_bear[0] = 48.0;
                dap_bear[1] = 48.0;
                dap_bear[2] = 48.0;

            }

            // Rows j are the three bearing cases from dip_bear and dap_bear, and columns k are the
            // two dsc_bear values.
            double[,] dd_bear_t = new double[3, 2];
            double[,] dd_bear_b = new double[3, 2];
            double[,] dd_bear_bear = new double[3, 2];
            double[,] dd_bear_bearT = new double[3, 2];
            if (tempRigidColumn != 0)
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        // 1 in = 0.0254 m
                        dd_bear_t[j, k] = 1 + (dip_bear[j] * dip_bear[j] * (dsc_bear[k] - 1)) / (6 * dap_bear[j] * (dip_bear[j] - dap_bear[j]));
                        // dd_bear_t for j = 0 and k = 0 is 1 + 280²·(3−1)/(6·24·(280−24)) = 1 +
                        // 156800/36864 ≈ 5.2535. The total adds this flexural term to a base term.
                        // Both terms are scaled by msbDoc.inTom.
                        dd_bear_b[j, k] = msbDoc.inTom * (dd_bear_bear_tr / (6 * dG_bear * dI_bear / dip_bear[j] / dip_bear[j] + dE_bear / 2));
                        dd_bear_bear[j, k] = msbDoc.inTom * (dd_bear_bear_tr * dap_bear[j] * (dd_bear_t[j, k] - 1) * (dip_bear[j] - dap_bear[j]) / (dG_bear * dI_bear));
                        dd_bear_bearT[j, k] = dd_bear_b[j, k] + dd_bear_bear[j, k];
                    }
                }
            }
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    for (int k = 0; k < 2; k++)
                    {
                        dd_bear_t[j, k] = 1 + (dip_bear[j] * dip_bear[j] * (dsc_bear[k] - 1)) / (6 * dap_bear[j] * (dip_bear[j] - dap_bear[j]));
                        dd_bear_b[j, k] = msbDoc.inTom * (dA_bear / (6 * dG_bear * dI_bear / dip_bear[j] / dip_bear[j] + dE_bear / 2));
                        dd_bear_bear[j, k] = msbDoc.inTom * (dA_bear * dap_bear[j] * (dd_bear_t[j, k] - 1) * (dip_bear[j] - dap_bear[j]) / (dG_bear * dI_bear));
                        dd_bear_bearT[j, k] = dd_bear_b[j, k] + dd_bear_bear[j, k];
                    }
                }
            }

            // PG 8 takes bearing case 0, PG 9 takes case 2 and PG 10 takes case 1. Column k in
            // each case fills damage state k.
            i = 8;
            m_dbDS_Lambda[i, 0] = dd_bear_bearT[0, 0];
            m_dbDS_Lambda[i, 1] = dd_bear_bearT[0, 1];
            i = 9;
            m_dbDS_Lambda[i, 0] = dd_bear_bearT[2, 0];
            m_dbDS_Lambda[i, 1] = dd_bear_bearT[2, 1];
            i = 10;
            m_dbDS_Lambda[i, 0] = dd_bear_bearT[1, 0];
            m_dbDS_Lambda[i, 1] = dd_bear_bearT[1, 1];

            // Repeat the column and foundation damage states for every column
            if (i_numCols > 1)
            {
                // Like the repair rows, the eleven base Lambda and Beta rows are snapshotted
                // before the overlapping copies. The per-PG mapping is the same as in the repair
                // block, one row per PG here.
                double[,] dArr_LambdaTemp = new double[11, 4];
                double[,] dArr_BetaTemp = new double[11, 4];
                for (i = 0; i < 11; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        dArr_LambdaTemp[i, j] = m_dbDS_Lambda[i, j];
                        dArr_BetaTemp[i, j] = m_dbDS_Beta[i, j];
                    }
                }
                // PG 10 goes to 2n+8 and on, PGs 2 to 9 go to 2n and on, PG 1 goes to n and on,
                // and PG 0 goes to 0 and on. This keeps the Lambda and Beta rows aligned with the
                // repair rows of the same PG.
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m_dbDS_Lambda[i_numCols * 2 + 8 + i, j] = dArr_LambdaTemp[10, j];
                        m_dbDS_Beta[i_numCols * 2 + 8 + i, j] = dArr_BetaTemp[10, j];
                    }
                }
                for (i = 0; i < 8; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m_dbDS_Lambda[i_numCols * 2 + i, j] = dArr_LambdaTemp[2 + i, j];
                        m_dbDS_Beta[i_numCols * 2 + i, j] = dArr_BetaTemp[2 + i, j];
                    }
                }
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m_dbDS_Lambda[i_numCols + i, j] = dArr_LambdaTemp[1, j];
                        m_dbDS_Beta[i_numCols + i, j] = dArr_BetaTemp[1, j];
                    }
                }
                for (i = 0; i < i_numCols; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        m_dbDS_Lambda[i, j] = dArr_LambdaTemp[0, j];
                        m_dbDS_Beta[i, j] = dArr_BetaTemp[0, j];
                    }
                }
            }

            // Every row of all three tables is rounded, including rows that were only copied.
            int i_round_digits = 4;
            for (i = 0; i < m_dbPBEERepair_DS.GetLength(0); i++)
            {
                for (int j = 0; j < m_intPBEE_numRepair; j++)
                {
                    // Math.Round with a digit count rounds midpoints to the even digit by default.
                    // A value of 0.12345 can therefore become 0.1234 and not 0.1235.
                    m_dbPBEERepair_DS[i, j] = Math.Round(m_dbPBEERepair_DS[i, j], i_round_digits);
                }
            }
            for (i = 0; i < m_dbDS_Lambda.GetLength(0); i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_dbDS_Lambda[i, j] = Math.Round(m_dbDS_Lambda[i, j], i_round_digits);
                }
            }
            for (i = 0; i < m_dbDS_Lambda.GetLength(0); i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    m_dbDS_Beta[i, j] = Math.Round(m_dbDS_Beta[i, j], i_round_digits);
                }
            }

            // The writers are called only after all three tables are filled, replicated and
            // rounded. Damage states are written first, then repairs.
            WritePBEEDamageStatesToFile();
            WritePBEERepairsToFile();
        }

    }// class PBEE    
}
