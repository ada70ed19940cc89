/*
 * Fills the PBEE repair-quantity table m_dbPBEERepair_DS and the damage-state median and
 * dispersion tables m_dbDS_Lambda and m_dbDS_Beta for the non-column components: bent caps,
 * abutment sockets, bearings, abutment bumpers, gravity abutments and pile foundations. It first
 * sums span lengths and deck weights from msbDoc, then derives deck-box geometry and half the
 * length of the first two spans. Every row it writes is shifted past the column rows by an offset
 * computed from the total number of columns. Pile damage-state medians come from CalculateDTotal,
 * which writes into arrays the caller supplies; one pileDtotal buffer is reused for every
 * foundation, so each result is copied into m_dbDS_Lambda before the next call. When testPBEE is
 * set, the column count is taken as one and the method returns during the first pass over the
 * interior bents.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;


using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

namespace DormeRex
{
    public partial class PBEE
    {
        // This function takes care of the damage state and repair functions for non-column components
        public void NonColumnDamageStatesAndRepairs()
        {

            int i;
            int j;
            double[] spanLength;
            double totalBridgeLength = 0.0;
            // spanLength has one entry per span. When m_intEqualSpanLengths is 0, every span takes
            // m_dbSpanLength; otherwise each span takes its own entry from m_dbMultiSpanLengths.
            // For example, spans of 30, 40 and 30 give a totalBridgeLength of 100.
            spanLength = new double[msbDoc.m_intNumberOfSpans];
            for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                if (msbDoc.m_intEqualSpanLengths == 0)
                {
                    spanLength[i] = msbDoc.m_dbSpanLength;
                }
                else
                {
                    spanLength[i] = msbDoc.m_dbMultiSpanLengths[i];
                }


                totalBridgeLength = totalBridgeLength + spanLength[i];
            }

            double deckWeight_AllSpans = 0;
            string[] deckStrings;
            // deckStrings lists the deck names in the same order as m_lstDecks, so Array.IndexOf
            // turns a section name into a deck index. A name that is not in the list yields -1,
            // and the m_lstDecks indexer then throws ArgumentOutOfRangeException.
            deckStrings = new string[msbDoc.m_lstDecks.Count];
            for (i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                deckStrings[i] = msbDoc.m_lstDecks[i].m_strName;
            }

            int deckIndex = 0;
            deckWeight_ExternalAndInternalSpans = 0;
            // Only the first two spans count as the external plus internal length, so the model
            // needs at least two spans; with one span, spanLength[1] throws
            // IndexOutOfRangeException.
            deckLength_ExternalAndInternalSpans = spanLength[0] + spanLength[1];
            // In this branch one deck section supplies the weight per unit length for every span.
            // For example, a weight of 100 per unit length with first spans of 30 and 40 gives
            // deckWeight_ExternalAndInternalSpans = 100 * 70 = 7000.
            if (msbDoc.m_intUniformColumnLayout == 0) // Uniform deck weight
            {
                deckIndex = Array.IndexOf(deckStrings, msbDoc.m_strUniformDeckSectionName);
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++) // Uniform spans
                {
                    deckWeight_AllSpans = deckWeight_AllSpans + msbDoc.m_lstDecks[deckIndex].m_dbBeamDeckWeightPerUnitLength * spanLength[i];
                }
                deckWeight_ExternalAndInternalSpans = msbDoc.m_lstDecks[deckIndex].m_dbBeamDeckWeightPerUnitLength * deckLength_ExternalAndInternalSpans;

            }
            else // Non-uniform deck layout
            {

                // Each span looks up its own deck section. Spans 0 and 1 also add to the external
                // plus internal weight. After the loop, deckIndex points at the last span's deck,
                // and that deck is the one later read for the box depth and width.
                for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
                {
                    deckIndex = Array.IndexOf(deckStrings, msbDoc.m_lstSpanSections[i].DeckSection);
                    deckWeight_AllSpans = deckWeight_AllSpans + msbDoc.m_lstDecks[deckIndex].m_dbBeamDeckWeightPerUnitLength * spanLength[i];

                    if (i <= (2 - 1))
                    {
                        deckWeight_ExternalAndInternalSpans = deckWeight_ExternalAndInternalSpans + msbDoc.m_lstDecks[deckIndex].m_dbBeamDeckWeightPerUnitLength * spanLength[i];
                    }
                }
            }

            double abutmentBearingHeight = msbDoc.m_dbAbutmentBearingHeight;
            double longGap = msbDoc.m_dbLongitudinalGap;
            B49 = 30.0;
            // gravityAbutmentLength is 30 multiplied by msbDoc.ftTom. It feeds only the gravity
            // abutment medians at rows 6 and 7 (plus testInt).
            double gravityAbutmentLength = B49 * msbDoc.ftTom;
            double boxDepth = msbDoc.m_lstDecks[deckIndex].m_dbBoxDepth;
            double driftLimit4 = 0.005;
            // The three drift limits lie between 0.004 and driftLimit4 at fractions 0.02, 0.25 and
            // 0.50 of the gap, giving 0.00402, 0.00425 and 0.0045. girderyield evaluates to 1170.
            double driftLimit1 = 0.004 + 0.02 * (driftLimit4 - 0.004);
            double driftLimit2 = 0.004 + 0.25 * (driftLimit4 - 0.004);
            double girderyield = 45.0 * 26;
            double driftLimit3 = 0.004 + 0.50 * (driftLimit4 - 0.004);




            DamageE11 = longGap; // length under compression before E11 damage state occurs
            B7 = 0.375; // From AASHTO block ratio
            // B28 and B29 are the width and depth of the chosen deck box divided by msbDoc.ftTom.
            // B28 is used as the bent cap length throughout the repair rows.
            B28 = msbDoc.m_lstDecks[deckIndex].m_dbBoxWidth / msbDoc.ftTom;
            double B29 = msbDoc.m_lstDecks[deckIndex].m_dbBoxDepth / msbDoc.ftTom;
            // halfSpanLength is half the combined length of the first two spans, divided by ftTom.
            // For example, spans of 30 and 40 give 35 / ftTom. B33 and B34 both come out as this
            // value times B28.
            double halfSpanLength = deckLength_ExternalAndInternalSpans / 2.0 / msbDoc.ftTom; // half span at the start - Final version
            B30 = halfSpanLength;
            B33 = B30 * B28;
            B34 = halfSpanLength * B28;

            double Jc = 3.37;
            // The abutment bearing count is written to column 14 of the bearing rows further down.
            double boltsAtBearings = msbDoc.m_intAbutmentNumberOfBearings;
            double shearKeyLength = 12.0; // inch
            double shearKeyWidth = 10.0; // inch
            double YieldStrengthOfGroutMaterial = 1170.0;
            double fc = 19.0;
            double shearKeysDS = 1.0;
            double numberOfShearKeys = 3.0;
            double repairDepth = 1.0;
            double bearingDepth = msbDoc.m_lstDecks[deckIndex].m_dbBoxDepth / msbDoc.ftTom;
            double flangeThickness = 8.0; //in 
            B63 = 2.0;
            B80 = 6.552; // flexural overstrength of the abutment plastic hinge 1.3*Mp over My
            double scourdepth = 45.0;
            // The starting values of scourdepth and subscourdepth are replaced by the pile-cap
            // dimensions of foundation entry 0. The values ending in 1 read entry
            // m_intNumberOfSpans, the entry used below for abutment 2, so m_lstPileFoundation
            // needs at least NumberOfSpans + 1 entries.
            scourdepth = msbDoc.m_lstPileFoundation[0].PilecapDimension1;
            double scourdepth1 = msbDoc.m_lstPileFoundation[msbDoc.m_intNumberOfSpans].PilecapDimension1;
            double subscourdepth = 10.0;
            subscourdepth = msbDoc.m_lstPileFoundation[0].PilecapDimension2;
            double subscourdepth1 = msbDoc.m_lstPileFoundation[msbDoc.m_intNumberOfSpans].PilecapDimension2;
            double K6 = 0.0;
            // For foundation type 1, the deepest soil spring depth is read at the first and the
            // last foundation. The index is the spring count minus one, and the value is taken as
            // an absolute value.
            if (msbDoc.m_intFoundationType == 1)// Partial Embedded Fixity     
            {
                int lastspringindextwo = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[0];
                double Le2 = Math.Abs(msbDoc.m_dbMultiSpanSoilSpringDepths[0, (lastspringindextwo - 1)]);
                int lastspringindex = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[msbDoc.m_intNumberOfSpans];
                K6 = Math.Abs(msbDoc.m_dbMultiSpanSoilSpringDepths[msbDoc.m_intNumberOfSpans, (lastspringindex - 1)]);
            }
            // K1 and K3 are pile lengths divided by ftTom for foundation entries 0 and
            // m_intNumberOfSpans. K2 and K7 are the matching pile counts. K1 feeds gravity
            // abutment rows 32 and 33, while K3 and K7 feed rows 36 and 37.
            double K1 = msbDoc.m_lstPileFoundation[0].PileLength / msbDoc.ftTom;
            double K2 = msbDoc.m_lstPileFoundation[0].NumberOfPiles;
            double K3 = K6 / msbDoc.ftTom;
            K3 = msbDoc.m_lstPileFoundation[msbDoc.m_intNumberOfSpans].PileLength / msbDoc.ftTom;
            double K7 = msbDoc.m_lstPileFoundation[msbDoc.m_intNumberOfSpans].NumberOfPiles;
            int intTotalNumberOfColumns;
            intTotalNumberOfColumns = msbDoc.m_intTotalNumberOfColumns;

            // With a test run the column count is forced to 1, so elementAdj and testInt both
            // become 0 and the non-column rows start right after the first column's rows.
            if (testPBEE)
            {
                intTotalNumberOfColumns = 1;
            }

            int elementAdj;
            // Each column takes 8 rows of the repair table. For example, 3 columns give elementAdj
            // = 16, so the bent cap rows start at row 24.
            elementAdj = (intTotalNumberOfColumns - 1) * 2 * 4; // 4 indexes since we have added 4 Repair mechanisms for Column aspects
            // adding bent cap repair cost in elements 8 to 11
            m_dbPBEERepair_DS[8 + elementAdj, 4] = 2.0 * (shearKeyLength / 12.0 / 3.0) * (shearKeyWidth / 12.0 / 3.0) * (B28 / 3.0);
            // Rows 8 to 11 are four bent cap damage states. Row 8, column 4 was just set from the
            // shear key size: with B28 = 30 it is 2 * (1/3) * (10/36) * 10 ≈ 1.852. Column 13
            // holds the cap length in every one of the four rows.
            m_dbPBEERepair_DS[8 + elementAdj, 13] = B28; // length of bent cap
            m_dbPBEERepair_DS[8 + elementAdj, 22] = m_dbPBEERepair_DS[8 + elementAdj, 4];
            // Rows 9 and 10 size their columns 0 and 1 from the cap width and depth, and row 10 is
            // four times row 9. For example, B28 = 30 and B29 = 6 give 6.667 for row 9, 26.667 for
            // row 10 and, scaled by 1.25, 33.333 for row 11.
            m_dbPBEERepair_DS[9 + elementAdj, 0] = (B28 / 3.0) * (B29 / 3.0) * (1.0 / 3.0);
            m_dbPBEERepair_DS[9 + elementAdj, 1] = m_dbPBEERepair_DS[9 + elementAdj, 0];
            m_dbPBEERepair_DS[9 + elementAdj, 4] = m_dbPBEERepair_DS[8 + elementAdj, 4];
            m_dbPBEERepair_DS[9 + elementAdj, 10] = 2.0 * bearingDepth;
            m_dbPBEERepair_DS[9 + elementAdj, 11] = 0.10 * bearingDepth * B28;
            m_dbPBEERepair_DS[9 + elementAdj, 13] = B28; // length of bent cap
            m_dbPBEERepair_DS[9 + elementAdj, 22] = m_dbPBEERepair_DS[8 + elementAdj, 4];
            m_dbPBEERepair_DS[10 + elementAdj, 0] = (B28 / 3.0) * (B29 / 3.0) * (4.0 / 3.0);
            m_dbPBEERepair_DS[10 + elementAdj, 1] = m_dbPBEERepair_DS[10 + elementAdj, 0];
            // Row 10, column 4 uses the box depth and repairDepth. Column 8 of row 10 is that
            // quantity times 27 times Jc, and row 11 copies it.
            m_dbPBEERepair_DS[10 + elementAdj, 4] = (bearingDepth / 3.0) * (repairDepth / 3.0) * (B28 / 3.0);
            m_dbPBEERepair_DS[10 + elementAdj, 6] = YieldStrengthOfGroutMaterial / 27.0;
            // Column 7 grows with the drift limit. Row 10 uses driftLimit2: 0.5 * 0.00425 * 1.094
            // * 1170 / 9 ≈ 0.302. Row 11 uses driftLimit3 and is doubled: ≈ 0.640.
            m_dbPBEERepair_DS[10 + elementAdj, 7] = 0.5 * driftLimit2 * 1.094 * girderyield / 3.0 / 3.0;
            m_dbPBEERepair_DS[10 + elementAdj, 8] = m_dbPBEERepair_DS[10 + elementAdj, 4] * 27.0 * Jc;
            m_dbPBEERepair_DS[10 + elementAdj, 13] = B28; // length of bent cap
            m_dbPBEERepair_DS[10 + elementAdj, 22] = m_dbPBEERepair_DS[10 + elementAdj, 4];
            m_dbPBEERepair_DS[10 + elementAdj, 23] = m_dbPBEERepair_DS[10 + elementAdj, 6];

            // Row 11 reuses row 10's grout and concrete quantities and only scales columns 0 and 1
            // by 1.25. Row 10 therefore has to be complete before these lines run.
            m_dbPBEERepair_DS[11 + elementAdj, 0] = m_dbPBEERepair_DS[10 + elementAdj, 0] * 1.25;
            m_dbPBEERepair_DS[11 + elementAdj, 1] = m_dbPBEERepair_DS[10 + elementAdj, 1] * 1.25;
            m_dbPBEERepair_DS[11 + elementAdj, 4] = m_dbPBEERepair_DS[10 + elementAdj, 4]; //  GROUT REPAIR - interior bent
            m_dbPBEERepair_DS[11 + elementAdj, 6] = m_dbPBEERepair_DS[10 + elementAdj, 6]; // concrete repair
            m_dbPBEERepair_DS[11 + elementAdj, 7] = 0.5 * driftLimit3 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[11 + elementAdj, 8] = m_dbPBEERepair_DS[10 + elementAdj, 8];
            m_dbPBEERepair_DS[11 + elementAdj, 13] = B28; // length of bent cap
            m_dbPBEERepair_DS[11 + elementAdj, 22] = m_dbPBEERepair_DS[11 + elementAdj, 4];
            m_dbPBEERepair_DS[11 + elementAdj, 23] = m_dbPBEERepair_DS[11 + elementAdj, 6];

            // for the abutment sockets the same repair mechanisms are used in other 4 repair methods
            for (i = 0; i < m_intPBEE_numRepair; i++)
            {
                // Rows 8 to 11 are copied column by column into rows 12 to 15 for all
                // m_intPBEE_numRepair columns. The copy has to follow the bent cap rows, and it
                // has to come before the gravity abutment states for abutment 2, which subtract
                // rows 14 and 15.
                m_dbPBEERepair_DS[12 + elementAdj, i] = m_dbPBEERepair_DS[8 + elementAdj, i];
                m_dbPBEERepair_DS[13 + elementAdj, i] = m_dbPBEERepair_DS[9 + elementAdj, i];
                m_dbPBEERepair_DS[14 + elementAdj, i] = m_dbPBEERepair_DS[10 + elementAdj, i];
                m_dbPBEERepair_DS[15 + elementAdj, i] = m_dbPBEERepair_DS[11 + elementAdj, i];
            }


            // E11 damage state for the first two spans
            m_dbPBEERepair_DS[16 + elementAdj, 3] = B33 / 2.0;
            // Rows 16, 17, 20 and 21 each get half of B33 in column 3 and the bearing count in
            // column 14. With halfSpanLength 35 and B28 30, column 3 is 525.
            m_dbPBEERepair_DS[16 + elementAdj, 14] = boltsAtBearings;
            m_dbPBEERepair_DS[17 + elementAdj, 3] = B33 / 2.0;
            m_dbPBEERepair_DS[17 + elementAdj, 14] = boltsAtBearings;
            m_dbPBEERepair_DS[20 + elementAdj, 3] = B33 / 2.0;
            m_dbPBEERepair_DS[20 + elementAdj, 14] = boltsAtBearings;
            m_dbPBEERepair_DS[21 + elementAdj, 3] = B33 / 2.0;
            m_dbPBEERepair_DS[21 + elementAdj, 14] = boltsAtBearings;

            // adding abutment bumpers
            m_dbPBEERepair_DS[24 + elementAdj, 19] = 0.5 * driftLimit1 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            // The bumper rows 24 to 26 and 28 to 30 put the three drift limits into column 19. Row
            // 24, for example, is 0.5 * 0.00402 * 1.094 * 1170 / 9 * 2 ≈ 0.572. Column 20 is
            // zeroed only for the first state of each bumper.
            m_dbPBEERepair_DS[24 + elementAdj, 20] = 0.0;
            m_dbPBEERepair_DS[25 + elementAdj, 19] = 0.5 * driftLimit2 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[26 + elementAdj, 19] = 0.5 * driftLimit3 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;

            m_dbPBEERepair_DS[28 + elementAdj, 19] = 0.5 * driftLimit1 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[28 + elementAdj, 20] = 0.0;
            m_dbPBEERepair_DS[29 + elementAdj, 19] = 0.5 * driftLimit2 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            m_dbPBEERepair_DS[30 + elementAdj, 19] = 0.5 * driftLimit3 * 1.094 * girderyield / 3.0 / 3.0 * 2.0;
            // Damage state for the gravity abutment 
            // DS1
            m_dbPBEERepair_DS[32 + elementAdj, 0] = 490.0 - m_dbPBEERepair_DS[10 + elementAdj, 0];
            // Gravity abutment row 32 subtracts the matching bent cap row 10 from fixed totals.
            // Row 10's columns 0 and 1 are equal, so column 5 always ends up 490 - 365 = 125. The
            // same holds for row 36, and rows 33 and 37 give 612.5 - 456.25 = 156.25.
            m_dbPBEERepair_DS[32 + elementAdj, 1] = 365 - m_dbPBEERepair_DS[10 + elementAdj, 1];
            // Column 4 is the same shear key expression in all four gravity abutment states. For
            // example, bearingDepth = 6 gives (1/3) * (17/3/2) * (19/3) * 2 ≈ 11.963. Columns 8
            // and 9 then scale columns 4 and 5 by 27 * Jc and 27 * B80.
            m_dbPBEERepair_DS[32 + elementAdj, 4] = shearKeysDS / 3.0 * (flangeThickness + bearingDepth + numberOfShearKeys) / 3.0 / 2.0 * fc / 3.0 * 2.0;
            m_dbPBEERepair_DS[32 + elementAdj, 5] = m_dbPBEERepair_DS[32 + elementAdj, 0] - m_dbPBEERepair_DS[32 + elementAdj, 1];
            m_dbPBEERepair_DS[32 + elementAdj, 8] = m_dbPBEERepair_DS[32 + elementAdj, 4] * 27.0 * Jc;
            m_dbPBEERepair_DS[32 + elementAdj, 9] = m_dbPBEERepair_DS[32 + elementAdj, 5] * 27.0 * B80;
            // Column 15 is the product of the two pile-cap dimensions divided by 4 and scaled by
            // 16/12. For example, dimensions 3 and 2 give 2.0.
            m_dbPBEERepair_DS[32 + elementAdj, 15] = scourdepth * subscourdepth / 4.0 * (16.0) / 12.0;
            // # of hinges
            m_dbPBEERepair_DS[32 + elementAdj, 17] = 10.0;
            // Column 16 is column 17 times the pile length. Rows 32 and 33 use a fixed 10 with K1,
            // while rows 36 and 37 use the abutment 2 pile count K7 with K3, so column 17 must be
            // set first.
            m_dbPBEERepair_DS[32 + elementAdj, 16] = m_dbPBEERepair_DS[32 + elementAdj, 17] * K1;
            // DS2
            m_dbPBEERepair_DS[33 + elementAdj, 0] = 612.5 - m_dbPBEERepair_DS[11 + elementAdj, 0];
            m_dbPBEERepair_DS[33 + elementAdj, 1] = 456.25 - m_dbPBEERepair_DS[11 + elementAdj, 1];
            m_dbPBEERepair_DS[33 + elementAdj, 4] = shearKeysDS / 3.0 * (flangeThickness + bearingDepth + numberOfShearKeys) / 3.0 / 2.0 * fc / 3.0 * 2.0;
            m_dbPBEERepair_DS[33 + elementAdj, 5] = m_dbPBEERepair_DS[33 + elementAdj, 0] - m_dbPBEERepair_DS[33 + elementAdj, 1];
            m_dbPBEERepair_DS[33 + elementAdj, 8] = m_dbPBEERepair_DS[33 + elementAdj, 4] * 27.0 * Jc;
            m_dbPBEERepair_DS[33 + elementAdj, 9] = m_dbPBEERepair_DS[33 + elementAdj, 5] * 27.0 * B80;
            m_dbPBEERepair_DS[33 + elementAdj, 15] = scourdepth * subscourdepth / 4.0 * (16.0) / 12.0;
            m_dbPBEERepair_DS[33 + elementAdj, 17] = 10.0;
            m_dbPBEERepair_DS[33 + elementAdj, 16] = m_dbPBEERepair_DS[33 + elementAdj, 17] * K1;
            // DS4 - Gravity abutment
            m_dbPBEERepair_DS[36 + elementAdj, 0] = 490.0 - m_dbPBEERepair_DS[14 + elementAdj, 0];
            m_dbPBEERepair_DS[36 + elementAdj, 1] = 365 - m_dbPBEERepair_DS[14 + elementAdj, 1];
            m_dbPBEERepair_DS[36 + elementAdj, 4] = shearKeysDS / 3.0 * (flangeThickness + bearingDepth + numberOfShearKeys) / 3.0 / 2.0 * fc / 3.0 * 2.0;
            m_dbPBEERepair_DS[36 + elementAdj, 5] = m_dbPBEERepair_DS[36 + elementAdj, 0] - m_dbPBEERepair_DS[36 + elementAdj, 1];
            m_dbPBEERepair_DS[36 + elementAdj, 8] = m_dbPBEERepair_DS[36 + elementAdj, 4] * 27.0 * Jc;
            m_dbPBEERepair_DS[36 + elementAdj, 9] = m_dbPBEERepair_DS[36 + elementAdj, 5] * 27.0 * B80;
            m_dbPBEERepair_DS[36 + elementAdj, 15] = scourdepth1 * subscourdepth1 / 4.0 * (16.0) / 12.0;
            m_dbPBEERepair_DS[36 + elementAdj, 17] = K7;
            m_dbPBEERepair_DS[36 + elementAdj, 16] = m_dbPBEERepair_DS[36 + elementAdj, 17] * K3;
            // DS5 - Gravity abutment
            m_dbPBEERepair_DS[37 + elementAdj, 0] = 612.5 - m_dbPBEERepair_DS[15 + elementAdj, 0];
            m_dbPBEERepair_DS[37 + elementAdj, 1] = 456.25 - m_dbPBEERepair_DS[15 + elementAdj, 1];
            m_dbPBEERepair_DS[37 + elementAdj, 4] = shearKeysDS / 3.0 * (flangeThickness + bearingDepth + numberOfShearKeys) / 3.0 / 2.0 * fc / 3.0 * 2.0;
            m_dbPBEERepair_DS[37 + elementAdj, 5] = m_dbPBEERepair_DS[37 + elementAdj, 0] - m_dbPBEERepair_DS[37 + elementAdj, 1];
            m_dbPBEERepair_DS[37 + elementAdj, 8] = m_dbPBEERepair_DS[37 + elementAdj, 4] * 27.0 * Jc;
            m_dbPBEERepair_DS[37 + elementAdj, 9] = m_dbPBEERepair_DS[37 + elementAdj, 5] * 27.0 * B80;
            m_dbPBEERepair_DS[37 + elementAdj, 15] = scourdepth1 * subscourdepth1 / 4.0 * (16.0) / 12.0;
            m_dbPBEERepair_DS[37 + elementAdj, 17] = K7;
            m_dbPBEERepair_DS[37 + elementAdj, 16] = m_dbPBEERepair_DS[37 + elementAdj, 17] * K3;

            // Structural uncertainty 
            int testInt;
            // The damage-state tables use two rows per column, so testInt shifts the non-column
            // rows. For example, 3 columns give testInt = 4, and the two bearing rows land at 6
            // and 7.
            testInt = (intTotalNumberOfColumns - 1) * 2;
            i = (2) + testInt;
            // Rows 2 and 3 take medians of half the gap, the gap, the gap plus 0.005 times the box
            // depth, and the gap plus 0.02 times the box depth. For example, a gap of 0.05 and a
            // box depth of 2 give 0.025, 0.05, 0.06 and 0.09.
            m_dbDS_Lambda[i, 0] = longGap / 2;
            m_dbDS_Lambda[i, 1] = longGap;
            m_dbDS_Lambda[i, 2] = m_dbDS_Lambda[i, 1] + driftLimit4 * boxDepth;
            m_dbDS_Lambda[i, 3] = m_dbDS_Lambda[i, 1] + 0.02 * boxDepth;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;
            m_dbDS_Beta[i, 2] = 0.3;
            m_dbDS_Beta[i, 3] = 0.3;
            i = (3) + testInt;
            m_dbDS_Lambda[i, 0] = longGap / 2;
            m_dbDS_Lambda[i, 1] = longGap;
            m_dbDS_Lambda[i, 2] = m_dbDS_Lambda[i, 1] + driftLimit4 * boxDepth;
            m_dbDS_Lambda[i, 3] = m_dbDS_Lambda[i, 1] + 0.02 * boxDepth;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;
            m_dbDS_Beta[i, 2] = 0.3;
            m_dbDS_Beta[i, 3] = 0.3;
            i = (4) + testInt;
            // Rows 4 and 5 have only two states, at 1.5 and 3 times the abutment bearing height.
            // For example, a height of 0.1 gives 0.15 and 0.3.
            m_dbDS_Lambda[i, 0] = 1.5 * abutmentBearingHeight;
            m_dbDS_Lambda[i, 1] = 3.0 * abutmentBearingHeight;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;
            i = (5) + testInt;
            m_dbDS_Lambda[i, 0] = 1.5 * abutmentBearingHeight;
            m_dbDS_Lambda[i, 1] = 3.0 * abutmentBearingHeight;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.25;
            m_dbDS_Beta[i, 1] = 0.25;
            //ASSUMPTIONS of dispersions for DS
            i = (6) + testInt;
            // Rows 6 and 7 divide the gravity abutment length by 125, 62.5 and 30. For example, a
            // length of 9 gives 0.072, 0.144 and 0.3, all with dispersion 0.40.
            m_dbDS_Lambda[i, 0] = gravityAbutmentLength / 125;
            m_dbDS_Lambda[i, 1] = gravityAbutmentLength / 62.5;
            m_dbDS_Lambda[i, 2] = gravityAbutmentLength / 30;
            m_dbDS_Beta[i, 0] = 0.40;
            m_dbDS_Beta[i, 1] = 0.40;
            m_dbDS_Beta[i, 2] = 0.40;
            i = (7) + testInt;
            m_dbDS_Lambda[i, 0] = gravityAbutmentLength / 125;
            m_dbDS_Lambda[i, 1] = gravityAbutmentLength / 62.5;
            m_dbDS_Lambda[i, 2] = gravityAbutmentLength / 30;
            m_dbDS_Beta[i, 0] = 0.40;
            m_dbDS_Beta[i, 1] = 0.40;
            m_dbDS_Beta[i, 2] = 0.40;
            i = (8) + testInt;
            // The fixed medians in rows 8 and 9 are overwritten by the pile calculations below,
            // while their 0.40 dispersions stay.
            m_dbDS_Lambda[i, 0] = 0.29;
            m_dbDS_Lambda[i, 1] = 0.49;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.40;
            m_dbDS_Beta[i, 1] = 0.40;
            i = (9) + testInt;
            m_dbDS_Lambda[i, 0] = 0.83;
            m_dbDS_Lambda[i, 1] = 1.41;
            //ASSUMPTIONS of dispersions for DS
            m_dbDS_Beta[i, 0] = 0.40;
            m_dbDS_Beta[i, 1] = 0.40;

            bool isPipePile = true;
            double[] pileFye = new double[3];
            double[] px = new double[3];
            double[] hi = new double[(2)];
            double P, Le;
            double E, I, area;
            double Lp, fy;
            double solidPileDiameter, LeSolid, pipeDiameter;
            isPipePile = true;
            Le = 0.0;
            area = 36.0;
            solidPileDiameter = 48.0;
            fy = 68.0;
            LeSolid = area * fy * solidPileDiameter / 2.0;
            pileFye[0] = 280;
            pileFye[1] = 320;
            pileFye[2] = 280;
            hi[0] = 3.0;
            hi[1] = 5.0;
            Lp = 0.5;
            pipeDiameter = 24.0;
            if (isPipePile)
            {
                // Pipe pile
                P = 369; // kips
                E = 29e+003;
                I = Math.PI / 64.0 * (Math.Pow(pipeDiameter, 4) - Math.Pow((pipeDiameter - 2.0 * Lp), 4)); // inch^4
                Le = fy * I / pipeDiameter * 2.0;
                px[0] = pipeDiameter;
                px[1] = pipeDiameter;
                px[2] = pipeDiameter;
            }
            else
            {
                P = 1476; // kips
                E = 3605;
                I = Math.PI / 64.0 * solidPileDiameter * solidPileDiameter * solidPileDiameter * solidPileDiameter;
                px[0] = 48;
                px[1] = 48;
                px[2] = 48;
            }
            double[,] muD = new double[3, 2];
            double[,] muPhi = new double[3, 2];
            double[,] Dprime = new double[3, 2];
            double[,] Dtotal = new double[3, 2];
            if (isPipePile)
            {
                for (i = 0; i < 3; i++)
                {
                    for (j = 0; j < 2; j++)
                    {
                        // For each yield value and each hi entry, muD = 1 + Fye² * (hi - 1) / (6 *
                        // px * (Fye - px)). For example, Fye 280, px 24 and hi 3 give 1 + 156800 /
                        // 36864 ≈ 5.254. muPhi and Dprime are converted with msbDoc.inTom, and
                        // Dtotal is their sum.
                        muD[i, j] = 1.0 + pileFye[i] * pileFye[i] * (hi[j] - 1.0) / (6.0 * px[i] * (pileFye[i] - px[i]));
                        muPhi[i, j] = msbDoc.inTom * (Le / (6.0 * E * I / pileFye[i] / pileFye[i] + P / 2.0));
                        Dprime[i, j] = msbDoc.inTom * (Le * px[i] * (muD[i, j] - 1.0) * (pileFye[i] - px[i]) / (E * I));
                        Dtotal[i, j] = muPhi[i, j] + Dprime[i, j];
                    }
                }
            }
            else
            {
                for (i = 0; i < 3; i++)
                {
                    for (j = 0; j < 2; j++)
                    {
                        // The solid-pile branch uses the same formulas, with LeSolid in place of
                        // Le.
                        muD[i, j] = 1.0 + pileFye[i] * pileFye[i] * (hi[j] - 1.0) / (6.0 * px[i] * (pileFye[i] - px[i]));
                        muPhi[i, j] = msbDoc.inTom * (LeSolid / (6.0 * E * I / pileFye[i] / pileFye[i] + P / 2.0));
                        Dprime[i, j] = msbDoc.inTom * (LeSolid * px[i] * (muD[i, j] - 1.0) * (pileFye[i] - px[i]) / (E * I));
                        Dtotal[i, j] = muPhi[i, j] + Dprime[i, j];
                    }
                }
            }
            double[] pileMuPhi = new double[2];
            double[] pileDe = new double[2];
            double[] pileDp = new double[2];
            double[] pileDtotal = new double[2];
            for (i = 0; i < 3; i++)
            {
                CalculateDTotal(isPipePile, pileFye[i], px[i], fy, P, E, I, area, hi, pileMuPhi, pileDe, pileDp, pileDtotal);
            }
            double criticalThickness = 0.0;
            double pileDiameter = 0.0;
            double pileFY, Pileinit;
            double pileInMomentOfInertia, pileInYoungsModulus, pileInLongitudinalSteel;

            i = (8) + testInt; // spot at which to save abutment 1 recommendation 
            // pileFye[0] and pileFye[2] are both 280, so Dtotal rows 0 and 2 are identical. These
            // medians for abutment 1 are then replaced by the foundation-based result just below.
            m_dbDS_Lambda[i, 0] = Dtotal[0, 0];
            m_dbDS_Lambda[i, 1] = Dtotal[0, 1];

            // abutment 1 Pile DS1
            int intPilelayoutrow;
            // Abutment 1 reads foundation entry 0. By position, criticalThickness becomes
            // CalculateDTotal's L, pileDiameter its Lp, pileFY its fy, and the hi array its muD
            // input.
            intPilelayoutrow = 0;
            isPipePile = msbDoc.m_lstPileFoundation[intPilelayoutrow].IsPipePile;              //[Bool] specifies whether pile is a pipe pile (true) or a solid pile (false) [-]
            criticalThickness = msbDoc.m_lstPileFoundation[intPilelayoutrow].CriticalLiquefactionLayerThickness;        //   liquefaction depth                
            pileDiameter = msbDoc.m_lstPileFoundation[intPilelayoutrow].PileDiameter;                // pile diameter
            pileFY = msbDoc.m_lstPileFoundation[intPilelayoutrow].Pilefye;                // pile yield stress
            Pileinit = msbDoc.m_lstPileFoundation[intPilelayoutrow].AxialForce;             // pile axial force
            pileInYoungsModulus = msbDoc.m_lstPileFoundation[intPilelayoutrow].YoungsModulus;     // Young's modulus
            pileInMomentOfInertia = msbDoc.m_lstPileFoundation[intPilelayoutrow].MomentOfInertia;       // moment of inertia
            pileInLongitudinalSteel = msbDoc.m_lstPileFoundation[intPilelayoutrow].AreaOfLongitudinalReinforcingSteel;   // area of longitudinal reinforcement
            CalculateDTotal(isPipePile, criticalThickness, pileDiameter, pileFY,
                            Pileinit, pileInYoungsModulus, pileInMomentOfInertia, pileInLongitudinalSteel,
                            hi, pileMuPhi, pileDe, pileDp, pileDtotal);
            m_dbDS_Lambda[8 + testInt, 0] = pileDtotal[0];
            m_dbDS_Lambda[8 + testInt, 1] = pileDtotal[1];

            // Abutment 2 pile capacity
            i = (9) + testInt;
            m_dbDS_Lambda[i, 0] = Dtotal[2, 0];
            m_dbDS_Lambda[i, 1] = Dtotal[2, 1];

            // Abutment 2 reads foundation entry m_intNumberOfSpans. Its two results go to row 9 +
            // testInt.
            intPilelayoutrow = msbDoc.m_intNumberOfSpans;
            isPipePile = msbDoc.m_lstPileFoundation[intPilelayoutrow].IsPipePile;              //[Bool] specifies whether pile is a pipe pile (true) or a solid pile (false) [-]
            criticalThickness = msbDoc.m_lstPileFoundation[intPilelayoutrow].CriticalLiquefactionLayerThickness;        //   liquefaction depth                
            pileDiameter = msbDoc.m_lstPileFoundation[intPilelayoutrow].PileDiameter;                // pile diameter
            pileFY = msbDoc.m_lstPileFoundation[intPilelayoutrow].Pilefye;                // pile yield stress
            Pileinit = msbDoc.m_lstPileFoundation[intPilelayoutrow].AxialForce;             // pile axial force
            pileInYoungsModulus = msbDoc.m_lstPileFoundation[intPilelayoutrow].YoungsModulus;     // Young's modulus
            pileInMomentOfInertia = msbDoc.m_lstPileFoundation[intPilelayoutrow].MomentOfInertia;       // moment of inertia
            pileInLongitudinalSteel = msbDoc.m_lstPileFoundation[intPilelayoutrow].AreaOfLongitudinalReinforcingSteel;   // area of longitudinal reinforcement

            CalculateDTotal(isPipePile, criticalThickness, pileDiameter, pileFY,
                            Pileinit, pileInYoungsModulus, pileInMomentOfInertia, pileInLongitudinalSteel,
                            hi, pileMuPhi, pileDe, pileDp, pileDtotal);

            m_dbDS_Lambda[9 + testInt, 0] = pileDtotal[0];
            m_dbDS_Lambda[9 + testInt, 1] = pileDtotal[1];

            int temp_foundation_index;

            temp_foundation_index = 0;
            // Interior bent rows start at 10 + testInt and take one consecutive row per column of
            // each bent. For example, 3 spans with 2 columns per interior bent fill rows 10 to 13
            // (plus testInt).
            if (testPBEE)
            {
                // calculate for a single span 
                m_dbDS_Lambda[10, 0] = Dtotal[1, 0];
                m_dbDS_Lambda[10, 1] = Dtotal[1, 1];
            }
            else
            {
                temp_foundation_index = 0;
                for (int bendcount = 0; bendcount <= msbDoc.m_intNumberOfSpans - 1 - 1; bendcount++)
                {
                    // Pile cap but not abutment
                    for (int rowcount = 0; rowcount < msbDoc.m_lstBentMeshData[bendcount].NumberOfColumns; rowcount++)
                    {
                        int columnindex;
                        columnindex = 10 + testInt + temp_foundation_index;
                        m_dbDS_Lambda[columnindex, 0] = Dtotal[1, 0];// min 
                        m_dbDS_Lambda[columnindex, 1] = Dtotal[1, 1];// max
                        temp_foundation_index = temp_foundation_index + 1;

                    } // for looping through all rows

                  }// for looping through all internal bents
            }

            // The counter is reset so this second pass overwrites, in the same order, the rows the
            // previous loop filled. Bent k reads foundation entry k + 1, which lies between the
            // two abutment entries.
            temp_foundation_index = 0;
            for (int bendcount = 0; bendcount <= msbDoc.m_intNumberOfSpans - 1 - 1; bendcount++)
            // Pile cap but not abutment
            {
                isPipePile = msbDoc.m_lstPileFoundation[bendcount + 1].IsPipePile;              //[Bool] specifies whether pile is a pipe pile (true) or a solid pile (false) [-]
                criticalThickness = msbDoc.m_lstPileFoundation[bendcount + 1].CriticalLiquefactionLayerThickness;        //   liquefaction depth                
                pileDiameter = msbDoc.m_lstPileFoundation[bendcount + 1].PileDiameter;                // pile diameter
                pileFY = msbDoc.m_lstPileFoundation[bendcount + 1].Pilefye;                // pile yield stress
                Pileinit = msbDoc.m_lstPileFoundation[bendcount + 1].AxialForce;             // pile axial force
                pileInYoungsModulus = msbDoc.m_lstPileFoundation[bendcount + 1].YoungsModulus;     // Young's modulus
                pileInMomentOfInertia = msbDoc.m_lstPileFoundation[bendcount + 1].MomentOfInertia;       // moment of inertia
                pileInLongitudinalSteel = msbDoc.m_lstPileFoundation[bendcount + 1].AreaOfLongitudinalReinforcingSteel;   // area of longitudinal reinforcement

                CalculateDTotal(isPipePile, criticalThickness, pileDiameter, pileFY,
                                Pileinit, pileInYoungsModulus, pileInMomentOfInertia, pileInLongitudinalSteel,
                                hi, pileMuPhi, pileDe, pileDp, pileDtotal);

                // In a test run, only the first interior bent's result is stored in row 10, and
                // the method exits at this point.
                if (testPBEE)
                {
                    m_dbDS_Lambda[10, 0] = pileDtotal[0];
                    m_dbDS_Lambda[10, 1] = pileDtotal[1];
                    return;
                }
                for (int rowcount = 0; rowcount < msbDoc.m_lstBentMeshData[bendcount].NumberOfColumns; rowcount++)
                {
                    int columnindex;
                    columnindex = 10 + testInt + temp_foundation_index; // Adjusted for intermediate bent columns - Seq 1
                    m_dbDS_Lambda[columnindex, 0] = pileDtotal[0];
                    m_dbDS_Lambda[columnindex, 1] = pileDtotal[1];
                    temp_foundation_index = temp_foundation_index + 1;

                } // for looping through all rows
            }// for looping through all internal bents
        }// end NonColumnDamageStatesAndRepairs

        /// <summary>
        /// For each of the two muD entries, a curvature ductility muPhi = 1 + L² * (muD - 1) / (6 *
        /// Lp * (L - Lp)) is computed. The elastic part De divides a yield term by 6EI/L² + P/2,
        /// and the plastic part Dp grows with muPhi - 1. The results go into the four caller
        /// arrays, which must each hold at least two entries. L equal to Lp divides by zero, while
        /// L = 0 with a nonzero Lp gives muPhi 1, De 0 and Dtotal 0.
        /// </summary>
        public void CalculateDTotal(bool isPipePile, double L, double Lp, double fy, double P, double E, double I, double As, double[] muD, double[] muPhi, double[] De, double[] Dp, double[] Dtotal)
        {
            int i;

            // Temperory variables for calculating D total 
            double Le = 0;
            double Fy = 0;
            if (isPipePile == true)
            {
                // The pipe yield term is fy * I / Lp * 2. For example, fy 68, I 2549.3 and Lp 24
                // give ≈ 14446.
                Le = fy * I / Lp * 2;

                for (i = 0; i < 2; i++)
                {
                    // For example, L 10, Lp 2 and muD 3 give muPhi = 1 + 100 * 2 / (6 * 2 * 8) ≈
                    // 3.083. A ductility of 1 leaves Dp at zero.
                    muPhi[i] = 1 + L * L * (muD[i] - 1.0) / (6.0 * Lp * (L - Lp));
                    De[i] = msbDoc.inTom * (Le / (6.0 * E * I / L / L + P / 2.0));
                    Dp[i] = msbDoc.inTom * (Le * Lp * (muPhi[i] - 1.0) * (L - Lp) / (E * I));
                    Dtotal[i] = De[i] + Dp[i];
                }
            }
            else
            {
                // A solid pile replaces the pipe term with As * fy * Lp / 2. For example, As 36,
                // fy 68 and Lp 48 give 58752.
                Fy = As * fy * Lp / 2.0;
                for (i = 0; i < 2; i++)
                {
                    muPhi[i] = 1 + L * L * (muD[i] - 1.0) / (6.0 * Lp * (L - Lp));
                    De[i] = msbDoc.inTom * (Fy / (6.0 * E * I / L / L + P / 2.0));
                    Dp[i] = msbDoc.inTom * (Fy * Lp * (muPhi[i] - 1.0) * (L - Lp) / (E * I));
                    Dtotal[i] = De[i] + Dp[i];
                }
            }
        }
    }//

}//
