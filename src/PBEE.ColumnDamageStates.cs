/*
 * Computes damage-state quantities and fragility parameters for one column at one bent, and writes
 * them into the class arrays m_dbPBEERepair_DS, m_dbDS_Lambda and m_dbDS_Beta. It reads the
 * column's section properties and the bent's pile-foundation data from msbDoc, and rescales some
 * inputs when m_intUnit is 0. The class fields B7, B28, B30, B33, B34, B49, B63, B80, DamageE11
 * and deckWeight_ExternalAndInternalSpans are used as inputs, so they must hold values before the
 * call. Each block of rows is placed at an offset built from the column number and the total
 * column count, so calls for different columns fill separate rows.
 */
using System;



namespace DormeRex
{
public partial class PBEE
{
    public void ColumnDamageStatesAndRepairs(int columnNo, int bentNo)
    {
        double depth = 0;
        int m_intNumOfDepths = 0, pbeeColumnNum = 0;

        // The foundation lists are indexed by bentNo - 1, but the column heights below use bentNo
        // - 2, so bentNo must be at least 2.
        pbeeColumnNum = bentNo - 1;
        // depth is only read when the foundation type is 1; otherwise it stays 0. The read needs
        // at least one spring depth for this bent, or the index m_intNumOfDepths - 1 is -1.
        if (msbDoc.m_intFoundationType == 1)
        {
            m_intNumOfDepths = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[pbeeColumnNum];
            depth = Math.Abs(msbDoc.m_dbMultiSpanSoilSpringDepths[1, m_intNumOfDepths - 1]);
        }
        int pbeeTotalNumOfColumns = msbDoc.m_intTotalNumberOfColumns;
        // In test mode the column count is forced to 1. This changes intF7, a and iii, so every
        // row offset below shifts.
        if ( testPBEE == true )
        {
            pbeeTotalNumOfColumns = 1;
        }

        double pi = Math.Acos(-1.0);
        double fc, Ec, pGDepth, Wc, deltaY, Ag, Agr;
        double fpc = 0;
        double fyh;
        double fytd = 0;
        double Rou_s, D, Lambda, Rouli, Ds, Pdl, eQ, Rou_li;
        double fyt = 0;

        int ColumSectionID = msbDoc.m_intColumnSectionNo[columnNo];
        double diameter = msbDoc.m_lstSections[ColumSectionID].m_dbColumnDiameter;
        if (msbDoc.m_intUnit == 0)
        {
            diameter = diameter/msbDoc.inTom;
        }
        // Heights are converted with ftTom and diameters with inTom when m_intUnit is 0.
        double pGHeight = msbDoc.m_dbMultiSpanColumnHeights[bentNo - 2];
        if (msbDoc.m_intUnit == 0)
        {
            pGHeight = pGHeight/msbDoc.ftTom;
        }
        double Wc_TemYD3 = msbDoc.m_lstSections[ColumSectionID].m_dbConcreteUnitWeight;
        if (msbDoc.m_lstSections[ColumSectionID].m_blLinearColumn == true)
        {
            Wc_TemYD3 = msbDoc.m_lstSections[ColumSectionID].m_dbColumnRou;
        }
        if (msbDoc.m_intUnit == 0)
        {
            Wc_TemYD3 = Wc_TemYD3*6.3658803763719005;
        }
        fc = diameter;
        Ec = Wc_TemYD3;
        pGDepth = pGHeight;
        // Computes the column weight as circular area (diameter squared times pi/4, divided by
        // 144) times height times unit weight, divided by 1000. Half the deck weight is then
        // added, scaled by 0.2248 only in the unit-0 branch.
        Wc = pi*diameter*diameter/4.0/12.0/12.0*pGHeight*Wc_TemYD3/1000.0;
        if (msbDoc.m_intUnit == 0)
        {
            Wc = Wc + deckWeight_ExternalAndInternalSpans/2.0*0.2248;
        }
        else
        {
            Wc = Wc + deckWeight_ExternalAndInternalSpans/2.0;
        }
        deltaY = pi*fc/12.0*pGDepth;
        Ag = pi*diameter*diameter/4.0;
        if (msbDoc.m_intUnit == 0)
        {
            fpc = msbDoc.m_lstSections[ColumSectionID].m_dbConcreteUnconfinedStrength;
            fyh = fpc/6894.75729317;
        }
        else
        {
            fpc = msbDoc.m_lstSections[ColumSectionID].m_dbConcreteUnconfinedStrength/1000.0*6894.75729317;
            fyh = fpc/6894.75729317;
        }
        // The steel unit weight is rescaled by the same constants whatever the unit flag is.
        double gammaSD3 = msbDoc.m_lstSections[ColumSectionID].m_dbSteelUnitWeight*1000.0/4.4482216/35.31466672;
        Rou_s = msbDoc.m_lstSections[ColumSectionID].m_dbTransverseSteelPercentage;
        if (msbDoc.m_intUnit == 0)
        {
            fyt = msbDoc.m_lstSections[ColumSectionID].m_dbSteelYieldStrength;
            fytd = fyt/6894.75729317;
        }
        else
        {
            fyt = msbDoc.m_lstSections[ColumSectionID].m_dbSteelYieldStrength/1000.0*6894.75729317;
            fytd = msbDoc.m_lstSections[ColumSectionID].m_dbSteelYieldStrength/1000.0;
        }
        // D is the bar size number divided by 8. For example, bar number 8 gives D = 1.0.
        D = msbDoc.m_lstSections[ColumSectionID].m_intLongitudinalBarSizeNumber/8.0;
        Lambda = msbDoc.m_lstSections[ColumSectionID].m_dbColumnDiameter;
        if (msbDoc.m_intUnit == 1)
        {
            Lambda = msbDoc.m_lstSections[ColumSectionID].m_dbColumnDiameter*msbDoc.inTom;
        }
        Rouli = msbDoc.m_lstSections[ColumSectionID].m_dbLongitudinalSteelPercentage;
        Agr = Ag/12.0/12.0*pGHeight;
        Pdl = msbDoc.m_lstPileFoundation[pbeeColumnNum].PilecapDimension1;
        eQ = msbDoc.m_lstPileFoundation[pbeeColumnNum].PilecapDimension2;
        Rou_li = msbDoc.m_lstPileFoundation[pbeeColumnNum].PilecapDepth;
        double pileLength = msbDoc.m_lstPileFoundation[pbeeColumnNum].PileLength;
        int intB9W4 = msbDoc.m_lstPileFoundation[pbeeColumnNum].NumberOfPiles;
        Ds = msbDoc.m_lstPileFoundation[pbeeColumnNum].EnlargedPilecapDimension1;
        double enlargedPilecapDim2 = msbDoc.m_lstPileFoundation[pbeeColumnNum].EnlargedPilecapDimension2;
        double embedmentDepth = msbDoc.m_lstPileFoundation[pbeeColumnNum].PilecapEmbedmentDepth;

        int intF7, a, b, ii;

        // Row layout example with 3 columns and columnNo 1: b = 4, so the first block uses rows 4
        // to 7. The second block starts at (3-1)*4 + 4 + 4 = 16. iii = 16, so the shared rows are
        // 41, 42, 45 and 46, and the foundation rows are 16 + 4 + 40 = 60 and 61.
        intF7 = pbeeTotalNumOfColumns;

        a = (pbeeTotalNumOfColumns - 1)*2;
        b = columnNo*4;

        ii = columnNo*4;
        int iii;

        iii = (pbeeTotalNumOfColumns - 1)*2*4;

        // Rows 0 and 1 of the column block hold scaled depth and deltaY values in columns 10 and
        // 11. Row 1 uses larger factors (4.0 and 0.25) than row 0 (2.0 and 0.1).
        m_dbPBEERepair_DS[0 + b, 10] = 2.0*pGDepth;
        m_dbPBEERepair_DS[0 + b, 11] = 0.1*deltaY;
        m_dbPBEERepair_DS[1 + b, 10] = 4.0*pGDepth;
        m_dbPBEERepair_DS[1 + b, 11] = 0.25*deltaY;
        // Column 0 is pi times the square of (fc/72 + 4/3). Column 1 repeats that value.
        m_dbPBEERepair_DS[2 + b, 0] = pi*(fc/12.0/3.0/2.0 + 40.0/30.0)*(fc/12.0/3.0/2.0 + 40.0/30.0);
        m_dbPBEERepair_DS[2 + b, 1] = m_dbPBEERepair_DS[2 + b, 0];
        m_dbPBEERepair_DS[2 + b, 2] = (B33 + B34)/2.0;
        m_dbPBEERepair_DS[2 + b, 4] = pGDepth/3.0*pi/4.0*(fc/12.0/3.0/1.0)*(fc/12.0/3.0/1.0);
        m_dbPBEERepair_DS[2 + b, 8] = Ag/12.0/12.0*pGDepth*16.72;
        m_dbPBEERepair_DS[2 + b, 21] = m_dbPBEERepair_DS[2 + b, 4];
        // Row 3 copies row 2 column by column, so both states carry identical quantities for
        // columns 0, 1, 2, 4, 8 and 21.
        m_dbPBEERepair_DS[3 + b, 0] = m_dbPBEERepair_DS[2 + b, 0];
        m_dbPBEERepair_DS[3 + b, 1] = m_dbPBEERepair_DS[2 + b, 1];
        m_dbPBEERepair_DS[3 + b, 2] = m_dbPBEERepair_DS[2 + b, 2];
        m_dbPBEERepair_DS[3 + b, 4] = m_dbPBEERepair_DS[2 + b, 4];
        m_dbPBEERepair_DS[3 + b, 8] = m_dbPBEERepair_DS[2 + b, 8];
        m_dbPBEERepair_DS[3 + b, 21] = m_dbPBEERepair_DS[2 + b, 21];
        // The second block uses two thirds of the row-2 column-0 expression and halves B33 and B34
        // before averaging them.
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 0] = pi*(fc/12.0/3.0/2.0 + 40.0/30.0)*(fc/12.0/3.0/2.0 + 40.0/30.0)*2.0/3.0;
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 1] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 0];
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 2] = (B33/2.0 + B34/2.0)/2.0;
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 8] = 0.05*Agr*16.72;
        // Column 12 is an annulus area: the difference of two squared diameters that differ by
        // 2*B7. It is divided by 144, then multiplied by depth and gammaSD3.
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 12] = pi/4.0*((fc + 1.5 + DamageE11/100.0*pGDepth*12.0 + 2.0*B7)*(fc + 1.5 + DamageE11/100.0*pGDepth*12.0 + 2.0*B7) - (fc + 1.5 + DamageE11/100.0*pGDepth*12.0)*(fc + 1.5 + DamageE11/100.0*pGDepth*12.0))/144.0*pGDepth*gammaSD3;
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 27] = B30/2.0;
        m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 28] = 0.0;
        // Row 1 repeats row 0, except that column 27 gets the full B30 and column 28 is set to
        // 1.0. Rows 2 and 3 then set only a few columns, with row 3 getting twice B30.
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 0] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 0];
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 1] = m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 0];
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 2] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 2];
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 8] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 8];
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 12] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 12];
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 27] = B30;
        m_dbPBEERepair_DS[1 + (intF7 - 1)*4 + b + 4, 28] = 1.0;
        m_dbPBEERepair_DS[2 + (intF7 - 1)*4 + b + 4, 2] = m_dbPBEERepair_DS[0 + (intF7 - 1)*4 + b + 4, 2];
        m_dbPBEERepair_DS[2 + (intF7 - 1)*4 + b + 4, 27] = B30;
        m_dbPBEERepair_DS[3 + (intF7 - 1)*4 + b + 4, 27] = B30*2.0;
        // These four rows depend only on the column count, not on columnNo, so each call writes
        // the same cells. The second and fourth rows use 0.2 where the first and third use 0.1.
        m_dbPBEERepair_DS[0 + iii + 25, 20] = 0.1*pGDepth/3.0*(B28/3.0 + pGDepth/3.0/B63)*B49/3.0;
        m_dbPBEERepair_DS[0 + iii + 26, 20] = 0.2*pGDepth/3.0*(B28/3.0 + pGDepth/3.0/B63)*B49/3.0;
        m_dbPBEERepair_DS[0 + iii + 29, 20] = 0.1*pGDepth/3.0*(B28/3.0 + pGDepth/3.0/B63)*B49/3.0;
        m_dbPBEERepair_DS[0 + iii + 30, 20] = 0.2*pGDepth/3.0*(B28/3.0 + pGDepth/3.0/B63)*B49/3.0;
        // Column 0 holds the larger volume and column 1 the smaller. Their difference goes into
        // column 5 and is multiplied by 27 and B80 for column 9.
        m_dbPBEERepair_DS[0 + iii + ii + 40, 0] = ((Ds + 2.0)*(enlargedPilecapDim2 + 2.0) - Pdl*eQ)/9.0*Rou_li/3.0 + ((Ds + 2.0)*(enlargedPilecapDim2 + 2.0) - Ag/144.0)/9.0*embedmentDepth/3.0;
        m_dbPBEERepair_DS[0 + iii + ii + 40, 1] = ((Ds + 2.0)*(enlargedPilecapDim2 + 2.0) - Ds*enlargedPilecapDim2)/9.0*(Rou_li + 1.0)/3.0 + ((Ds + 2.0)*(enlargedPilecapDim2 + 2.0) - Ag/144.0)/9.0*1.0/3.0;
        m_dbPBEERepair_DS[0 + iii + ii + 40, 5] = m_dbPBEERepair_DS[0 + iii + ii + 40, 0] - m_dbPBEERepair_DS[0 + iii + ii + 40, 1];
        m_dbPBEERepair_DS[0 + iii + ii + 40, 9] = m_dbPBEERepair_DS[0 + iii + ii + 40, 5]*27.0*B80;
        m_dbPBEERepair_DS[0 + iii + ii + 40, 15] = Pdl*eQ/4.0*16.0/12.0;
        m_dbPBEERepair_DS[0 + iii + ii + 40, 18] = intB9W4;
        m_dbPBEERepair_DS[0 + iii + ii + 40, 16] = m_dbPBEERepair_DS[0 + iii + ii + 40, 18]*pileLength;
        // The second foundation row scales the first row's columns 0 and 1 by 1.25, then
        // recomputes the difference and product the same way.
        m_dbPBEERepair_DS[1 + iii + ii + 40, 0] = m_dbPBEERepair_DS[0 + iii + ii + 40, 0]*1.25;
        m_dbPBEERepair_DS[1 + iii + ii + 40, 1] = m_dbPBEERepair_DS[0 + iii + ii + 40, 1]*1.25;
        m_dbPBEERepair_DS[1 + iii + ii + 40, 5] = m_dbPBEERepair_DS[1 + iii + ii + 40, 0] - m_dbPBEERepair_DS[1 + iii + ii + 40, 1];
        m_dbPBEERepair_DS[1 + iii + ii + 40, 9] = m_dbPBEERepair_DS[1 + iii + ii + 40, 5]*27.0*B80;
        m_dbPBEERepair_DS[1 + iii + ii + 40, 15] = Pdl*eQ/4.0*16.0/12.0;
        m_dbPBEERepair_DS[1 + iii + ii + 40, 18] = intB9W4;
        m_dbPBEERepair_DS[1 + iii + ii + 40, 16] = m_dbPBEERepair_DS[1 + iii + ii + 40, 18]*pileLength;

        // Each row of m_dbDS_Lambda has a matching m_dbDS_Beta row with four states. Row columnNo
        // gets three computed values and one regression-style expression. Row intF7 + columnNo
        // gets fixed values, but its fourth state copies the first row.
        m_dbDS_Lambda[columnNo, 0] = 7.5/(fc/2.0*(33.0*Math.Sqrt(Ec*Ec*Ec)))*(pGDepth*pGDepth*pGDepth/24.0)*100.0;
        m_dbDS_Lambda[columnNo, 1] = 1.6*(1.0 - Wc/(Ag*fyh))*(1.0 + pGDepth*12.0/2.0/(10.0*fc));
        m_dbDS_Lambda[columnNo, 2] = 3.25*(1.0 + 1.50*Rou_s*(fytd/fyh)*(D/fc))*(1.0 - Wc/(Ag*fyh))*(1.0 + pGDepth*12.0/(20.0*fc));
        m_dbDS_Lambda[columnNo, 3] = 16.5 + 0.355*(pGDepth*12.0*msbDoc.inTom) - 1.5*Lambda - 0.38e-4*fpc - 0.28e-4*fyt + 1.7*Rou_s + 1.9*Rouli - 12.0*Wc/(Ag*fyh);
        m_dbDS_Beta[columnNo, 0] = 0.30;
        m_dbDS_Beta[columnNo, 1] = 0.33;
        m_dbDS_Beta[columnNo, 2] = 0.25;
        m_dbDS_Beta[columnNo, 3] = 0.35;
        m_dbDS_Lambda[intF7 + columnNo, 0] = 0.50;
        m_dbDS_Lambda[intF7 + columnNo, 1] = 1.25;
        m_dbDS_Lambda[intF7 + columnNo, 2] = 2.0;
        m_dbDS_Lambda[intF7 + columnNo, 3] = m_dbDS_Lambda[columnNo, 3];
        m_dbDS_Beta[intF7 + columnNo, 0] = 0.30;
        m_dbDS_Beta[intF7 + columnNo, 1] = 0.40;
        m_dbDS_Beta[intF7 + columnNo, 2] = 0.40;
        m_dbDS_Beta[intF7 + columnNo, 3] = m_dbDS_Beta[columnNo, 3];
        // a is reused here as a row index, 10 + 2*(count - 1) + columnNo. For example, 3 columns
        // and columnNo 1 give row 15. Only the first two beta states are set on that row.
        a = 10 + a + columnNo;
        m_dbDS_Beta[a, 0] = 0.40;
        m_dbDS_Beta[a, 1] = 0.40;
        return;
    }
}
}
