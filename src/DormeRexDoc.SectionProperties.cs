/*
 * Computes concrete material parameters, a fiber-mesh layout and gross section properties for
 * column cross-sections, checks pasted numeric tables, and finds ground-motion folders and their
 * saved selection. The recalculate methods work on the document's own fields, and the
 * CalculateSectionList methods do the same for one entry of m_lstSections. Both concrete paths
 * call ConcreteProperties, which fills an 18-slot array that the caller copies out. The
 * document-wide m_intUnit decides the units for every path, including per-section ones.
 * CheckMultiLinear relies on ConvertStringToNumbers, and ReReadMotions clears its collections
 * before SearchDirectory appends to them, then reads the selection file.
 */
using System;
using System.Windows;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DormeRex
{
    public partial class DormeRexDoc
    {
        /// <summary>
        /// Picks the width and bar size that stand in for a diameter according to the cross-section
        /// type, runs ConcreteProperties, and copies the results into the document's concrete
        /// fields. It also rebuilds the circular fiber layout from the returned core diameter.
        /// </summary>
        public void RecalculateConcreteProperties()
        {
            // ConcreteProperties fills slots 0–7 for core concrete and 8–13 for cover concrete.
            // Slot 14 holds the longitudinal bar diameter, 15 the core diameter, and 16–17 the
            // steel percentages.
            double[] dbProp = new double[18];             // Concrete Properties;

            // For types 3 and 4 the longitudinal width replaces the diameter, so
            // ConcreteProperties treats that width as if it were a circular diameter.
            double dbLongitudinalBarDiameter = m_dbColumnDiameter;
            int intLongitudinalBarNumber = m_intLongitudinalBarSizeNumber;
            if (m_intColumnCrossSectionType == 3)
            { // Rectangle;
                dbLongitudinalBarDiameter = m_dbRecColumnLongitudinalWidth;
                intLongitudinalBarNumber = m_intRecColumnLongitudinalBarNumber;
            }
            else if (m_intColumnCrossSectionType == 4)
            { // oblong;
                dbLongitudinalBarDiameter = m_dbOblongColumnLongitudinalWidth;
                intLongitudinalBarNumber = m_intOblongOuterZoneColumnLongitudinalBarNumber;
            }
            // The argument order must match ConcreteProperties' parameter list. The last argument
            // is written in place.
            ConcreteProperties(m_intUnit, dbLongitudinalBarDiameter, intLongitudinalBarNumber, m_intTransverseBarSizeNumber,
                m_dbConcreteUnconfinedStrength, m_dbConcreteUnitWeight, m_dbSteelYieldStrength,
                m_intNumLongitudinalBars, m_dbTransverseBarSpacing,
                m_dbCoverConcreteStrain, dbProp);

            // When the user edits the material values by hand, these fields are kept. The steel
            // percentages and mesh geometry below are still overwritten.
            if (!m_blManuallyModifyConcreteProperties)
            {
                m_dbCoreConcreteYoungsModulus = dbProp[0];
                m_dbCoreConcreteCompressiveStrength = dbProp[1];
                m_dbCoreConcreteStrain = dbProp[2];
                m_dbCoreConcreteCrushingStrength = dbProp[3];
                m_dbCoreConcreteCrushingStrain = dbProp[4];
                m_dbCoreConcreteUnloadingRatio = dbProp[5];
                m_dbCoreConcreteTensileStrength = dbProp[6];
                m_dbCoreConcreteTensileSofteningStiffness = dbProp[7];

                m_dbCoverConcreteYoungsModulus = dbProp[8];
                m_dbCoverConcreteCompressiveStrength = dbProp[9];
                m_dbCoverConcreteCrushingStrength = dbProp[10];
                m_dbCoverConcreteUnloadingRatio = dbProp[11];
                m_dbCoverConcreteTensileStrength = dbProp[12];
                m_dbCoverConcreteTensileSofteningStiffness = dbProp[13];
            }

            // Slot 15 holds the core diameter (cc_del in ConcreteProperties), not a bar diameter.
            // The radii below depend on that.
            double dbLongBarDiameter = dbProp[14];
            double dbTransDiameter = dbProp[15];
            m_dbLongitudinalSteelPercentage = dbProp[16];
            m_dbTransverseSteelPercentage = dbProp[17];



            int intNumOfLongitudinalBars = m_intNumLongitudinalBars;
            // The area of one bar, in the units of slot 14: metres for metric, inches for English.
            // For example, a 1.0 in bar gives π·1/4 ≈ 0.7854.
            double dbAreaOfIndividualLBar = Math.Acos(-1.0) * dbLongBarDiameter * dbLongBarDiameter / 4.0;

            // The core is a full disc from radius 0 to half the core diameter, split into 20
            // circumferential by 5 radial cells.
            m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = 20;
            m_intCircularCoreNumOfSubdivisionsInRadialDirection = 5;
            m_dbCircularCoreInternalRadius = 0.0;
            m_dbCircularCoreExternalRadius = dbTransDiameter / 2.0;

            // The cover is a single radial ring that lies between the core edge and the outer
            // boundary.
            m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = 20;
            m_intCircularCoverNumOfSubdivisionsInRadialDirection = 1;
            m_dbCircularCoverInternalRadius = dbTransDiameter / 2.0;
            // The outer radius is half of the value used as DL, so for rectangle and oblong
            // sections it is half the longitudinal width.
            m_dbCircularCoverExternalRadius = dbLongitudinalBarDiameter / 2.0; ;

            m_intCircularNumOfReinforcingBars = intNumOfLongitudinalBars;
            m_dbCircularAreaOfIndividualBar = dbAreaOfIndividualLBar;
            // Bar centres sit half a bar diameter inside the core edge. For example, a core
            // diameter of 32.375 and a 1.0 bar give 16.1875 − 0.5 = 15.6875.
            m_dbCircularReinforcingRadius = dbTransDiameter / 2.0 - dbLongBarDiameter / 2.0;

        }

        /// <summary>
        /// Derives core and cover concrete parameters from the section diameter, bar sizes,
        /// strengths and hoop spacing. It writes all 18 slots of prop, so prop must have length of
        /// at least 18. Compressive strengths and strains are stored as negative numbers. The unit
        /// factor is taken from the field m_intUnit, while the Unit parameter chooses the cover and
        /// the conversions.
        /// </summary>
        public void ConcreteProperties(int Unit, double DL, int BarSizeL, int BarSizeT, double ConcreteUnconfinedStrength, double ConcreteUnitWeight,
            double SteelYieldStrength, int NumLongBars, double TransBarSpacing,
            double CoverConcreteStrain, double[] prop)
        {

            double UnitWeight_Del, FY_Spec, DB1_def, Ec, AG,
                A_Long, LongBarDiameter, TransBarDiameter,
                LongteduinalSteelPercentage, TransSpacing, TransSteelAreaRatio,
                cc_del, AC, DC_trans, KE, fLr, fll, cc9,
                un_def, Eu, Et, Ets, KEU, KECR, DC_long,
                FPC1, EPS1, EPS, kkk, fpRsp, ksp;

            /* for core concrete */
            double pi = Math.Acos(-1.0);
            // The gross area treats DL as a circle's diameter whatever the section shape.
            AG = pi * DL * DL / 4.0;   // gross section area

            KEU = 0.1;
            KECR = 5.0;

            // Bar size numbers are turned into diameters by RebarDiameter. In metric mode those
            // diameters are then scaled by inTom.
            double dbLongRebarSize = RebarDiameter(BarSizeL);
            double dbTransRebarSize = RebarDiameter(BarSizeT);

            //-------------- default cover DB1_def (1.5 inch = 0.0381 m)
            if (Unit == 0)
            { // Metric unit
                DB1_def = 0.0381; // m
                // In metric mode the inputs are divided by 1000 and 9.81 so that Ec comes out in
                // MPa. FACT later multiplies stresses by 1000 again.
                cc9 = ConcreteUnconfinedStrength / 1000.0; // MPa
                UnitWeight_Del = ConcreteUnitWeight / 9.81 * 1000.0;  // kg/m3
                // The modulus grows with unit weight to the power 1.5 and with the square root of
                // strength. For example, 23.5 as the weight input gives about 2395.5 kg/m3, and
                // with 30 MPa strength Ec is about 27,600 MPa.
                Ec = 0.043 * Math.Sqrt(UnitWeight_Del * UnitWeight_Del * UnitWeight_Del) * Math.Sqrt(cc9);
                FY_Spec = SteelYieldStrength / 1000.0;

                LongBarDiameter = dbLongRebarSize * inTom; // m
                TransBarDiameter = dbTransRebarSize * inTom; // m
            }
            else
            { // English unit
                DB1_def = 1.5; // inch
                cc9 = ConcreteUnconfinedStrength;
                UnitWeight_Del = ConcreteUnitWeight; // #/Ft3
                // The same form as the metric formula, with an English coefficient, in the input's
                // own stress unit.
                Ec = 33.0 * Math.Sqrt(UnitWeight_Del * UnitWeight_Del * UnitWeight_Del) * Math.Sqrt(cc9);
                FY_Spec = SteelYieldStrength;

                LongBarDiameter = dbLongRebarSize; // inch
                TransBarDiameter = dbTransRebarSize; // inch
            }

            // The core diameter runs to the hoop centreline: the outer diameter minus cover on
            // both sides minus one hoop diameter. For example, 36 − 3 − 0.625 = 32.375 in.
            cc_del = DL - 2.0 * DB1_def - TransBarDiameter;

            AC = pi / 4.0 * cc_del * cc_del;

            A_Long = pi * LongBarDiameter * LongBarDiameter / 4.0;

            // The ratio of total longitudinal bar area to gross area. Slot 16 later stores it
            // ×100.
            LongteduinalSteelPercentage = NumLongBars * A_Long / AG;

            TransSpacing = TransBarSpacing;

            // The volumetric hoop ratio: the area of one hoop bar ×4 over core diameter times
            // spacing, which simplifies to π·dt²/(s·cc_del).
            DC_trans = pi * TransBarDiameter * TransBarDiameter / TransSpacing / cc_del;

            // Gross area cancels here, so the value equals the total longitudinal bar area divided
            // by the core area AC.
            TransSteelAreaRatio = LongteduinalSteelPercentage * pi / 4.0 * DL * DL / AC;

            // The effectiveness factor falls as spacing grows against the core diameter. For
            // example, with s = 4 and cc_del = 32.375 it is (1 − 0.0618)² ≈ 0.880, divided by (1 −
            // ratio).
            KE = (1 - TransSpacing / 2 / cc_del) * (1 - TransSpacing / 2 / cc_del) / (1 - TransSteelAreaRatio);

            // The lateral confining stress is half of KE × hoop ratio × steel yield.
            fLr = 0.5 * KE * DC_trans * FY_Spec;
            // The confined strength grows from cc9 with the ratio fLr/cc9. When fLr is 0, the
            // bracket gives −1.254 + 2.254 = 1, so fll equals cc9.
            fll = cc9 * (-1.254 + 2.254 * Math.Sqrt(1 + 7.94 * fLr / cc9) - 2 * fLr / cc9);

            un_def = 0.12;

            // Eu is the strain at which the initial modulus reaches twice the confined strength.
            // Et scales it up by 5 times the strength gain, and Ets is Ec over (Ec − secant
            // modulus).
            Eu = 2.0 * fll / Ec;
            Et = Eu * (1.0 + KECR * (fll / cc9 - 1.0));
            Ets = Ec / (Ec - fll / Et);

            // The crushing strain starts at 0.004 and rises with the hoop ratio and with fy/cc9.
            DC_long = 0.004 + un_def * FY_Spec / cc9 * DC_trans;
            // The stress–strain curve fll·x·r/(r−1+x^r), with x = DC_long/Et and r = Ets, is
            // evaluated at the crushing strain to give the crushing stress.
            FPC1 = fll * DC_long / Et * (Ets / (Ets - 1.0 + Math.Pow(DC_long / Et, Ets)));

            /* for cover concrete */
            EPS1 = 0.1;
            // Cover tensile strength is 14% of unconfined strength. Its softening slope is that
            // strength divided by the given cover strain, and the sign is flipped.
            EPS = 0.14 * cc9;
            kkk = -EPS / CoverConcreteStrain;

            // Core tensile strength is 14% of the confined strength. Its slope is that strength
            // over Eu.
            fpRsp = 0.14 * (fll);
            ksp = fpRsp / Eu;

            /* preparing converting units */
            double FACT = 1.0;
            // Only stresses and moduli are scaled, from MPa to kPa in metric mode. Strains and
            // ratios are left as they are.
            if (m_intUnit == 0)
            {
                FACT = 1000.0;
            }

            // Stresses and moduli are rounded to 4 decimals and strains to 6.
            int rndux = 4;
            int rndcon = 6;
            prop[0] = Math.Round(Ec * FACT, rndux);
            // A minus sign marks compression, so compressive strengths and strains go out
            // negative.
            prop[1] = Math.Round(-fll * FACT, rndux);
            prop[2] = Math.Round(-Eu, rndcon);
            prop[3] = Math.Round(-FPC1 * FACT, rndux);
            prop[4] = Math.Round(-DC_long, rndcon);
            prop[5] = Math.Round(KEU, rndux);
            prop[6] = Math.Round(fpRsp * FACT, rndux);
            prop[7] = Math.Round(ksp * FACT, rndux);

            prop[8] = Math.Round(Ec * FACT, rndux);
            // This slot takes the raw input negated, with no unit factor and no rounding. Slot 10
            // is always zero.
            prop[9] = -ConcreteUnconfinedStrength;
            prop[10] = 0.0;
            prop[11] = Math.Round(EPS1, rndux);
            prop[12] = Math.Round(EPS * FACT, rndux);
            prop[13] = Math.Round(kkk * FACT, rndux);

            prop[14] = LongBarDiameter;
            prop[15] = cc_del;
            // The ratio is rounded before it is scaled. For example, 0.023456 rounds to 0.0235 and
            // gives 2.35, not 2.3456.
            prop[16] = Math.Round(LongteduinalSteelPercentage, rndux) * 100.0;
            prop[17] = Math.Round(DC_trans, rndux) * 100.0;
        }

        /// <summary>
        /// The per-section form of RecalculateConcreteProperties, reading from and writing to
        /// m_lstSections[iList]. Units still come from the document's m_intUnit.
        /// </summary>
        public void CalculateSectionListConcreteProperties(int iList)
        {
            // An index at or past Count returns and changes nothing. Only the upper bound is
            // checked.
            if (iList >= m_lstSections.Count)
            {
                return;
            }
            double dblongbardiameter = m_lstSections[iList].m_dbColumnDiameter;
            int intlongbarnumber = m_lstSections[iList].m_intLongitudinalBarSizeNumber;
            if (m_lstSections[iList].m_intColumnCrossSectionType == 3)
            {
                dblongbardiameter = m_lstSections[iList].m_dbRecColumnLongitudinalWidth;
                intlongbarnumber = m_lstSections[iList].m_intRecColumnLongitudinalBarNumber;
            }
            else if (m_lstSections[iList].m_intColumnCrossSectionType == 4)
            {
                dblongbardiameter = m_lstSections[iList].m_dbOblongColumnLongitudinalWidth;
                intlongbarnumber = m_lstSections[iList].m_intOblongOuterZoneColumnLongitudinalBarNumber;
            }

            double[] dbarrprop = new double[18];             // Concrete Properties;
            ConcreteProperties(m_intUnit, dblongbardiameter, intlongbarnumber, m_lstSections[iList].m_intTransverseBarSizeNumber,
                m_lstSections[iList].m_dbConcreteUnconfinedStrength, m_lstSections[iList].m_dbConcreteUnitWeight, m_lstSections[iList].m_dbSteelYieldStrength,
                m_lstSections[iList].m_intNumLongitudinalBars, m_lstSections[iList].m_dbTransverseBarSpacing,
                m_lstSections[iList].m_dbCoverConcreteStrain, dbarrprop);

            // The section's manual flag protects only its material fields. Percentages and mesh
            // are always rewritten.
            if (!m_lstSections[iList].m_blManuallyModifyConcreteProperties)
            {
                m_lstSections[iList].m_dbCoreConcreteYoungsModulus = dbarrprop[0];
                m_lstSections[iList].m_dbCoreConcreteCompressiveStrength = dbarrprop[1];
                m_lstSections[iList].m_dbCoreConcreteStrain = dbarrprop[2];
                m_lstSections[iList].m_dbCoreConcreteCrushingStrength = dbarrprop[3];
                m_lstSections[iList].m_dbCoreConcreteCrushingStrain = dbarrprop[4];
                m_lstSections[iList].m_dbCoreConcreteUnloadingRatio = dbarrprop[5];
                m_lstSections[iList].m_dbCoreConcreteTensileStrength = dbarrprop[6];
                m_lstSections[iList].m_dbCoreConcreteTensileSofteningStiffness = dbarrprop[7];

                m_lstSections[iList].m_dbCoverConcreteYoungsModulus = dbarrprop[8];
                m_lstSections[iList].m_dbCoverConcreteCompressiveStrength = dbarrprop[9];
                m_lstSections[iList].m_dbCoverConcreteCrushingStrength = dbarrprop[10];
                m_lstSections[iList].m_dbCoverConcreteUnloadingRatio = dbarrprop[11];
                m_lstSections[iList].m_dbCoverConcreteTensileStrength = dbarrprop[12];
                m_lstSections[iList].m_dbCoverConcreteTensileSofteningStiffness = dbarrprop[13];
            }

            double dblongbardiameter2 = dbarrprop[14];
            double dbtransbardiameter = dbarrprop[15];
            m_lstSections[iList].m_dbLongitudinalSteelPercentage = dbarrprop[16];
            m_lstSections[iList].m_dbTransverseSteelPercentage = dbarrprop[17];

            // The bar diameter comes from slot 14, while dblongbardiameter stays the width or
            // diameter used for the cover edge.
            double dbareaofindividuallbar = Math.Acos(-1.0) * dblongbardiameter2 * dblongbardiameter2 / 4.0;

            m_lstSections[iList].m_intCircularCoreNumOfSubdivisionsInCircumferentialDirection = 20;
            m_lstSections[iList].m_intCircularCoreNumOfSubdivisionsInRadialDirection = 5;
            m_lstSections[iList].m_dbCircularCoreInternalRadius = 0.0;
            m_lstSections[iList].m_dbCircularCoreExternalRadius = dbtransbardiameter / 2.0;

            m_lstSections[iList].m_intCircularCoverNumOfSubdivisionsInCircumferentialDirection = 20;
            m_lstSections[iList].m_intCircularCoverNumOfSubdivisionsInRadialDirection = 1;
            m_lstSections[iList].m_dbCircularCoverInternalRadius = dbtransbardiameter / 2.0;
            // The outer cover radius is half the section's width or diameter.
            m_lstSections[iList].m_dbCircularCoverExternalRadius = dblongbardiameter / 2.0; ;

            m_lstSections[iList].m_intCircularNumOfReinforcingBars = m_lstSections[iList].m_intNumLongitudinalBars;
            m_lstSections[iList].m_dbCircularAreaOfIndividualBar = dbareaofindividuallbar;
            m_lstSections[iList].m_dbCircularReinforcingRadius = dbtransbardiameter / 2.0 - dblongbardiameter2 / 2.0;
        }

        /// <summary>
        /// Scales d so its leading digit sits just after the decimal point, rounds to the given
        /// number of decimals, and scales back. For example, 1234.5678 with 2 digits: floor(log10)
        /// = 3, scale = 10⁴, 0.12345678 → 0.12 → 1200.
        /// </summary>
        public double RoundToSignificantDigits(double d, int digits)
        {
            // Zero is returned unchanged because Log10(0) would be negative infinity.
            if (d == 0.0)
            {
                return d;
            }
            else
            {
                double scale = Math.Pow(10, Math.Floor(Math.Log10(d)) + 1);
                return scale * Math.Round(d / scale, digits);
            }
        }

        /// <summary>
        /// Sets gross area A, bending inertias Iy and Iz, and torsion constant Jx from the
        /// cross-section type. In English mode, inch dimensions are converted to feet first. An
        /// unknown type shows a message and leaves all four fields unchanged.
        /// </summary>
        public void RecalcuateSectionProperties()
        {
            double pi = Math.Acos(-1.0);

            double dblongbardiameter = m_dbColumnDiameter;
            // Metric inputs are used as they are. Only English mode divides by 12.
            if (m_intUnit == 1)
            { // English
                dblongbardiameter /= 12.0; // To feet;
            }

            if (m_intColumnCrossSectionType == 0)
            { // Circular;
                // The standard solid-circle values: πD²/4, πD⁴/64 for both axes, and πD⁴/32 for
                // torsion.
                m_dbColumnA = pi * dblongbardiameter * dblongbardiameter / 4.0;
                m_dbColumnIy = pi * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter / 64.0;
                m_dbColumnIz = m_dbColumnIy;
                m_dbColumnJx = pi * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter / 32.0;
            }
            else if (m_intColumnCrossSectionType == 1)
            { // 45deg rotated rectangular;
                double dbcos = Math.Cos(22.5 * pi / 180.0);
                // 2(√2−1)D² is the area of a regular octagon whose width across flats is D. The
                // inertia uses the same polygon expression as the hexagon with half of its 45°
                // central angle. Jx is a fixed coefficient times D⁴.
                m_dbColumnA = 2 * (Math.Sqrt(2.0) - 1.0) * dblongbardiameter * dblongbardiameter;
                m_dbColumnIy = m_dbColumnA / 12.0 * (dblongbardiameter * dblongbardiameter * (1 + 2.0 * dbcos * dbcos) / 4.0 / dbcos / dbcos);
                m_dbColumnIz = m_dbColumnIy;
                m_dbColumnJx = 0.1075 * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter;
            }
            else if (m_intColumnCrossSectionType == 2)
            { // Hexagon;
                double dbtan = Math.Tan(30.0 * pi / 180.0);
                double dbcos = Math.Cos(30.0 * pi / 180.0);
                // 3D²·tan30°/2 = (√3/2)·D², the area of a regular hexagon D across flats. The
                // angle is half of the 60° central angle.
                m_dbColumnA = 3.0 * dblongbardiameter * dblongbardiameter * dbtan / 2;
                m_dbColumnIy = m_dbColumnA / 12.0 * (dblongbardiameter * dblongbardiameter * (1 + 2.0 * dbcos * dbcos) / 4.0 / dbcos / dbcos);
                m_dbColumnIz = m_dbColumnIy;
                m_dbColumnJx = 0.1154 * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter;
            }
            else if (m_intColumnCrossSectionType == 3)
            { // Rectangle;
                double dblongedge = m_dbRecColumnLongitudinalWidth;
                double dbtransedge = m_dbRecColumnTransverseWidth;
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }

                // Iy is cubed in the longitudinal width and Iz is cubed in the transverse width.
                m_dbColumnA = dblongedge * dbtransedge;
                m_dbColumnIy = dbtransedge * dblongedge * dblongedge * dblongedge / 12.0;
                m_dbColumnIz = dblongedge * dbtransedge * dbtransedge * dbtransedge / 12.0;

                // The edges are re-read from the raw fields, because the variables were already
                // scaled, and then converted again. That way longedge ≥ transedge for the torsion
                // formula.
                dblongedge = Math.Max(m_dbRecColumnLongitudinalWidth, m_dbRecColumnTransverseWidth);
                dbtransedge = Math.Min(m_dbRecColumnLongitudinalWidth, m_dbRecColumnTransverseWidth);
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }
                // Rectangle torsion is a·b³·(1/3 − 0.21·(b/a)·(1 − b⁴/(12a⁴))) with a ≥ b. For a
                // square 1×1 it gives 1/3 − 0.21·(11/12) ≈ 0.1408.
                m_dbColumnJx = dblongedge * dbtransedge * dbtransedge * dbtransedge * (1.0 / 3.0 - 21.0 / 100.0 * dbtransedge / dblongedge *
                    (1.0 - dbtransedge * dbtransedge * dbtransedge * dbtransedge / 12.0 / dblongedge / dblongedge / dblongedge / dblongedge));
            }
            else if (m_intColumnCrossSectionType == 4)
            { // Oblong;
                double dblongedge = m_dbOblongColumnLongitudinalWidth;
                double dbtransedge = m_dbOblongColumnTransverseWidth;
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }

                // The oblong is a rectangle L wide and (T − L) long plus two semicircles of
                // diameter L. For example, L = 2, T = 5 gives 6 + π ≈ 9.1416.
                m_dbColumnA = dblongedge * (dbtransedge - dblongedge) + pi * dblongedge * dblongedge / 4.0;

                double dbrec_ht = dbtransedge - dblongedge;       // height of the rectangular part;
                // About the long axis, the rectangle and the two semicircles make up one full
                // circle, so their inertias add.
                m_dbColumnIy = dbrec_ht * dblongedge * dblongedge * dblongedge / 12.0 + pi * dblongedge * dblongedge * dblongedge * dblongedge / 64.0;

                // This is the inertia of one semicircle of radius L/2 about its own centroid. The
                // centroid lies 2L/(3π) from the flat edge plus half the rectangle length from the
                // section centre, for the parallel-axis term.
                double dbcir_ixx = dblongedge * dblongedge * dblongedge * dblongedge * (9.0 * pi * pi - 64) / 1152.0 / pi;
                double dbcir_area = pi * dblongedge * dblongedge / 8.0;
                double dbcir_centroid = 2.0 * dblongedge / 3.0 / pi + dbrec_ht / 2.0;
                m_dbColumnIz = dblongedge * dbrec_ht * dbrec_ht * dbrec_ht / 12.0 + 2 * (dbcir_ixx + dbcir_area * dbcir_centroid * dbcir_centroid);

                // Torsion reuses the rectangle formula, with long side max(L, T − L/2) and short
                // side min of the same pair.
                dblongedge = Math.Max(m_dbOblongColumnLongitudinalWidth, m_dbOblongColumnTransverseWidth - 0.5 * m_dbOblongColumnLongitudinalWidth);
                dbtransedge = Math.Min(m_dbOblongColumnLongitudinalWidth, m_dbOblongColumnTransverseWidth - 0.5 * m_dbOblongColumnLongitudinalWidth);
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }
                m_dbColumnJx = dblongedge * dbtransedge * dbtransedge * dbtransedge * (1.0 / 3.0 - 21.0 / 100.0 * dbtransedge / dblongedge *
                    (1.0 - dbtransedge * dbtransedge * dbtransedge * dbtransedge / 12.0 / dblongedge / dblongedge / dblongedge / dblongedge));
            }
            else
            {
                // Shows a message and returns before rounding, so types outside 0–4 keep their
                // previous values.
                System.Windows.Forms.MessageBox.Show("Failed to calculate section properties!", "DormeRex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // All four results are rounded to 8 significant digits.
            m_dbColumnA = RoundToSignificantDigits(m_dbColumnA, 8);
            m_dbColumnIy = RoundToSignificantDigits(m_dbColumnIy, 8);
            m_dbColumnIz = RoundToSignificantDigits(m_dbColumnIz, 8);
            m_dbColumnJx = RoundToSignificantDigits(m_dbColumnJx, 8);
        }

        /// <summary>
        /// The per-section form of RecalcuateSectionProperties. The unit choice comes from the
        /// document-wide m_intUnit.
        /// </summary>
        public void CalculateSectionListSectionProperties(int iList)
        {
            double pi = Math.Acos(-1.0);

            // There is no range check on iList here, so callers must pass a valid index into
            // m_lstSections.
            double dblongbardiameter = m_lstSections[iList].m_dbColumnDiameter;
            if (m_intUnit == 1)
            { // English
                dblongbardiameter /= 12.0; // To feet;
            }

            if (m_lstSections[iList].m_intColumnCrossSectionType == 0)
            { // Circular;
                m_lstSections[iList].m_dbColumnA = pi * dblongbardiameter * dblongbardiameter / 4.0;
                m_lstSections[iList].m_dbColumnIy = pi * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter / 64.0;
                m_lstSections[iList].m_dbColumnIz = m_lstSections[iList].m_dbColumnIy;
                m_lstSections[iList].m_dbColumnJx = pi * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter / 32.0;
            }
            else if (m_lstSections[iList].m_intColumnCrossSectionType == 1)
            { // 45deg rotated rectangular;
                double dbcos = Math.Cos(22.5 * pi / 180.0);
                m_lstSections[iList].m_dbColumnA = 2 * (Math.Sqrt(2.0) - 1.0) * dblongbardiameter * dblongbardiameter;
                m_lstSections[iList].m_dbColumnIy = m_lstSections[iList].m_dbColumnA / 12.0 * (dblongbardiameter * dblongbardiameter * (1 + 2.0 * dbcos * dbcos) / 4.0 / dbcos / dbcos);
                m_lstSections[iList].m_dbColumnIz = m_lstSections[iList].m_dbColumnIy;
                m_lstSections[iList].m_dbColumnJx = 0.1075 * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter;
            }
            else if (m_lstSections[iList].m_intColumnCrossSectionType == 2)
            { // Hexagon;
                double dbtan = Math.Tan(30.0 * pi / 180.0);
                double dbcos = Math.Cos(30.0 * pi / 180.0);
                m_lstSections[iList].m_dbColumnA = 3.0 * dblongbardiameter * dblongbardiameter * dbtan / 2;
                m_lstSections[iList].m_dbColumnIy = m_lstSections[iList].m_dbColumnA / 12.0 * (dblongbardiameter * dblongbardiameter * (1 + 2.0 * dbcos * dbcos) / 4.0 / dbcos / dbcos);
                m_lstSections[iList].m_dbColumnIz = m_lstSections[iList].m_dbColumnIy;
                m_lstSections[iList].m_dbColumnJx = 0.1154 * dblongbardiameter * dblongbardiameter * dblongbardiameter * dblongbardiameter;
            }
            else if (m_lstSections[iList].m_intColumnCrossSectionType == 3)
            { // Rectangle;
                double dblongedge = m_lstSections[iList].m_dbRecColumnLongitudinalWidth;
                double dbtransedge = m_lstSections[iList].m_dbRecColumnTransverseWidth;
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }

                m_lstSections[iList].m_dbColumnA = dblongedge * dbtransedge;
                m_lstSections[iList].m_dbColumnIy = dbtransedge * dblongedge * dblongedge * dblongedge / 12.0;
                m_lstSections[iList].m_dbColumnIz = dblongedge * dbtransedge * dbtransedge * dbtransedge / 12.0;

                dblongedge = Math.Max(m_lstSections[iList].m_dbRecColumnLongitudinalWidth, m_lstSections[iList].m_dbRecColumnTransverseWidth);
                dbtransedge = Math.Min(m_lstSections[iList].m_dbRecColumnLongitudinalWidth, m_lstSections[iList].m_dbRecColumnTransverseWidth);
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }
                m_lstSections[iList].m_dbColumnJx = dblongedge * dbtransedge * dbtransedge * dbtransedge * (1.0 / 3.0 - 21.0 / 100.0 * dbtransedge / dblongedge *
                    (1.0 - dbtransedge * dbtransedge * dbtransedge * dbtransedge / 12.0 / dblongedge / dblongedge / dblongedge / dblongedge));
            }
            else if (m_lstSections[iList].m_intColumnCrossSectionType == 4)
            { // Oblong;
                double dblongedge = m_lstSections[iList].m_dbOblongColumnLongitudinalWidth;
                double dbtransedge = m_lstSections[iList].m_dbOblongColumnTransverseWidth;
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }

                m_lstSections[iList].m_dbColumnA = dblongedge * (dbtransedge - dblongedge) + pi * dblongedge * dblongedge / 4.0;

                double dbrec_ht = dbtransedge - dblongedge;                    // height of the rectangular part;
                m_lstSections[iList].m_dbColumnIy = dbrec_ht * dblongedge * dblongedge * dblongedge / 12.0
                    + pi * dblongedge * dblongedge * dblongedge * dblongedge / 64.0;

                double dbcir_ixx = dblongedge * dblongedge * dblongedge * dblongedge * (9.0 * pi * pi - 64.0) / 1152.0 / pi;
                double dbcir_area = pi * dblongedge * dblongedge / 8.0;
                double dbcir_centroid = 2.0 * dblongedge / 3.0 / pi + dbrec_ht / 2.0;
                m_lstSections[iList].m_dbColumnIz = dblongedge * dbrec_ht * dbrec_ht * dbrec_ht / 12.0 + 2.0 * (dbcir_ixx
                    + dbcir_area * dbcir_centroid * dbcir_centroid);

                dblongedge = Math.Max(m_lstSections[iList].m_dbOblongColumnLongitudinalWidth, m_lstSections[iList].m_dbOblongColumnTransverseWidth - 0.5 * m_lstSections[iList].m_dbOblongColumnLongitudinalWidth);
                dbtransedge = Math.Min(m_lstSections[iList].m_dbOblongColumnLongitudinalWidth, m_lstSections[iList].m_dbOblongColumnTransverseWidth - 0.5 * m_lstSections[iList].m_dbOblongColumnLongitudinalWidth);
                if (m_intUnit == 1)
                { // English
                    dblongedge /= 12.0; // To feet;
                    dbtransedge /= 12.0; // To feet;
                }
                m_lstSections[iList].m_dbColumnJx = dblongedge * dbtransedge * dbtransedge * dbtransedge * (1.0 / 3.0 - 21.0 / 100.0 * dbtransedge / dblongedge *
                    (1.0 - dbtransedge * dbtransedge * dbtransedge * dbtransedge / 12.0 / dblongedge / dblongedge / dblongedge / dblongedge));
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Failed to calculate section properties!", "DormeRex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_lstSections[iList].m_dbColumnA = RoundToSignificantDigits(m_lstSections[iList].m_dbColumnA, 8);
            m_lstSections[iList].m_dbColumnIy = RoundToSignificantDigits(m_lstSections[iList].m_dbColumnIy, 8);
            m_lstSections[iList].m_dbColumnIz = RoundToSignificantDigits(m_lstSections[iList].m_dbColumnIz, 8);
            m_lstSections[iList].m_dbColumnJx = RoundToSignificantDigits(m_lstSections[iList].m_dbColumnJx, 8);
        }

        /* convert string into double number type; store it into the array dbNumbers; */
        public Boolean ConvertStringToNumbers(string str, int intNumColumns, ref int intNumPoints, ref double[] dbNumbers)
        {
            // Returns false when the string has no non-empty lines or any value fails to parse. On
            // success, intNumPoints is the line count and dbNumbers holds intNumColumns values per
            // line.
            char[] fsLineSeperator = { '\r', '\n' };
            // Blank lines are dropped, so the line numbers in the messages count only non-empty
            // lines.
            string[] fsLine = str.Split(fsLineSeperator, StringSplitOptions.RemoveEmptyEntries);  // split each line;
            int intNumLines = fsLine.Length;
            if (intNumLines <= 0)
            {
                return false;
            }

            // The caller's array is replaced before parsing starts, so it is already reallocated
            // even when false is returned. intNumPoints is set only on success.
            dbNumbers = new double[intNumLines * intNumColumns];
            if (intNumColumns == 1)
            {    // only one colum, no need to consider the blank space;
                for (int i = 0; i < intNumLines; i++)
                {
                    try
                    {
                        // With one column, the whole line must parse as one number, so stray
                        // spaces between two values make it fail.
                        dbNumbers[i] = Convert.ToDouble(fsLine[i]);
                    }
                    catch (Exception)
                    {
                        System.Windows.MessageBox.Show(String.Format("Invalid number in Line {0}!", i + 1), "DormeRex",
                            MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
            }
            else
            {
                for (int i = 0; i < intNumLines; i++)
                {
                    // A null separator list splits on any whitespace, and repeated spaces or tabs
                    // count as one.
                    string[] fsSubstring = fsLine[i].Split(null as string[], StringSplitOptions.RemoveEmptyEntries);
                    if (fsSubstring.Length != intNumColumns)
                    { // not enough number for i-th point;
                        System.Windows.Forms.MessageBox.Show(String.Format("Please enter {0} numbers for each line." + "\nLine {1} has {2} numbers.",
                            intNumColumns, i + 1, fsSubstring.Length),
                               "DormeRex", System.Windows.Forms.MessageBoxButtons.OK,
                               System.Windows.Forms.MessageBoxIcon.Warning);
                        return false;
                    }
                    for (int j = 0; j < intNumColumns; j++)
                    {
                        try
                        {
                            dbNumbers[i * intNumColumns + j] = Convert.ToDouble(fsSubstring[j]);
                        }
                        catch (Exception)
                        {
                            System.Windows.Forms.MessageBox.Show(String.Format("Invalid number in Line {0}!", i + 1), "DormeRex",
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            return false;
                        }
                    }
                }
            }
            intNumPoints = intNumLines;

            return true;
        }

        /// <summary>
        /// Reads dbNumbers as (x, y) pairs and returns true if any y drops below the one before it
        /// by more than 1e-10. For example, y values 10, 12, 11 return true when k = 1. The array
        /// needs at least intNumPoints·2 entries.
        /// </summary>
        public Boolean IsSofteningExisted(int intNumPoints, double[] dbNumbers)
        {
            int k;
            for (k = 0; k < intNumPoints - 1; k++)
            {
                if (dbNumbers[k * 2 + 3] < (dbNumbers[k * 2 + 1] - 1.0E-10))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses strData as two-column (x, y) points and accepts it only if the first point is
        /// positive in both values and x never decreases. Each failure shows a warning prefixed
        /// with Item and returns false.
        /// </summary>
        public Boolean CheckMultiLinear(String Item, String strData)
        {
            int intNumPoints = 0;
            double[] dbMultiLinearData = new double[1];  // just make it = 1;
            // The one-element array is only a placeholder, because ConvertStringToNumbers
            // allocates the real one. A parse failure shows that method's message and then this
            // one.
            if (!ConvertStringToNumbers(strData, 2, ref intNumPoints, ref dbMultiLinearData))
            {
                System.Windows.Forms.MessageBox.Show(String.Format("{0}: Invalid Multi-Linear data! Please correct your input and try again.", Item),
                    "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            if (intNumPoints <= 0)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("{0}: No data! Please correct your input and try again.", Item),
                    "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                return false;
            }
            // The thresholds require the first x to be greater than 1e-100 and the first y to be
            // at least 1e-100, so zero or negative values are rejected.
            if (dbMultiLinearData[0] <= 1E-100 || dbMultiLinearData[1] < 1E-100)
            {
                System.Windows.Forms.MessageBox.Show(String.Format("{0}: First point cannot be zero! Please correct your input and try again.", Item),
                    "DormeRex", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            for (int i = 1; i < intNumPoints; i++)
            {
                // Equal neighbouring x values pass. Only a strict decrease fails, for example
                // 0.002 after 0.003.
                if (dbMultiLinearData[i * 2] < dbMultiLinearData[i * 2 - 2])
                {
                    System.Windows.Forms.MessageBox.Show(String.Format("{0}: Data must be in ascending order! Please correct your input and try again.", Item),
                        "DormeRex", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks three directory levels under the root (bin, earthquake, motion) and appends one
        /// entry to each of the six collections for every qualifying motion folder. Entries share
        /// an index across the collections. Nothing is cleared here, so repeated calls keep adding.
        /// </summary>
        public void SearchDirectory(String pszRootPath, System.Collections.Specialized.StringCollection arrBinPaths,
            System.Collections.Specialized.StringCollection arrBinNames, System.Collections.Specialized.StringCollection arrEarthquakePaths,
            System.Collections.Specialized.StringCollection arrEarthquakeNames, System.Collections.Specialized.StringCollection arrFiles,
            System.Collections.Specialized.StringCollection arrNames)
        {
            int i, k;

            // An empty or whitespace-only root adds nothing.
            if (pszRootPath.Trim().Length == 0)
            {
                return;
            }



            String cszRootPath = pszRootPath;
            string[] rgszBinPaths = null;
            try
            {
                // Only the root listing is guarded, so an unreadable root returns quietly. Errors
                // in the deeper listings are not caught here.
                rgszBinPaths = Directory.GetDirectories(cszRootPath);
            }
            catch (Exception)
            {
                return;
            }


            foreach (String pszBinPath in rgszBinPaths)
            {
                foreach (String pszEarthquakePath in Directory.GetDirectories(pszBinPath))
                {
                    foreach (String pszFilePath in Directory.GetDirectories(pszEarthquakePath))
                    {
                        i = m_strFileNameSfx.Length;
                        // Folders whose name ends with m_strFileNameSfx are skipped.
                        if (pszFilePath.Substring(pszFilePath.Length - i) == m_strFileNameSfx)
                        { // macrosection;
                            continue;
                        }
                        String[] rgszFileContents = Directory.GetFiles(pszFilePath);
                        int intCountInfo = 0, intCountData = 0;
                        // The last 5 characters of each file path are compared without regard to
                        // case, so both ".info" and ".INFO" count.
                        i = 5;
                        for (k = 0; k < rgszFileContents.LongLength; k++)
                        {
                            if (rgszFileContents[k].Substring(rgszFileContents[k].Length - i).ToUpper() == ".INFO")
                            {
                                intCountInfo++;
                            }
                            if (rgszFileContents[k].Substring(rgszFileContents[k].Length - i).ToUpper() == ".DATA")
                            {
                                intCountData++;
                            }
                        }
                        // A folder qualifies only with exactly three .INFO and three .DATA files.
                        // A fourth file of either kind excludes it.
                        if (intCountInfo == 3 && intCountData == 3)
                        {
                            String szFileName;
                            arrFiles.Add(pszFilePath);
                            arrBinPaths.Add(pszBinPath);
                            arrEarthquakePaths.Add(pszEarthquakePath);
                            // Names are the text after the last backslash, so the full paths and
                            // the short names line up by index.
                            i = pszFilePath.LastIndexOf('\\');
                            szFileName = pszFilePath.Substring(i + 1);
                            arrNames.Add(szFileName);
                            i = pszBinPath.LastIndexOf('\\');
                            szFileName = pszBinPath.Substring(i + 1);
                            arrBinNames.Add(szFileName);
                            i = pszEarthquakePath.LastIndexOf('\\');
                            szFileName = pszEarthquakePath.Substring(i + 1);
                            arrEarthquakeNames.Add(szFileName);
                        }

                    }
                }
            }

        }

        /// <summary>
        /// Rebuilds the list of motions from the motion folder and restores which ones are
        /// selected. If the folder is empty or missing, the method returns before anything is
        /// touched.
        /// </summary>
        public void ReReadMotions()
        {
            if (m_strMultiMotion_motionFolder.Trim().Length == 0)
            {
                return;
            }
            else if (!Directory.Exists(m_strMultiMotion_motionFolder))
            {
                return;
            }

            // All six collections are cleared first, because SearchDirectory only appends.
            m_strArrMultiMotion_binDirs.Clear();
            m_strArrMultiMotion_binNames.Clear();
            m_strArrMultiMotion_earthquakeDirs.Clear();
            m_strArrMultiMotion_earthquakeNames.Clear();
            m_strArrMultiMotion_motionDirs.Clear();
            m_strArrMultiMotion_motionNames.Clear();

            SearchDirectory(m_strMultiMotion_motionFolder, m_strArrMultiMotion_binDirs, m_strArrMultiMotion_binNames, m_strArrMultiMotion_earthquakeDirs,
                m_strArrMultiMotion_earthquakeNames, m_strArrMultiMotion_motionDirs, m_strArrMultiMotion_motionNames);

            m_intMultiMotion_numMotions = m_strArrMultiMotion_motionDirs.Count;

            // Each array gets one slot more than the motion count, and a fresh array starts at 0.
            // Every motion therefore starts unselected unless it is set below.
            m_intMultiMotionMotion_numOfPoints = new int[m_intMultiMotion_numMotions + 1];
            m_dbMultiMotionMotion_timeStep = new double[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_numOfSteps = new int[m_intMultiMotion_numMotions + 1];
            m_intMultiMotionMotion_Selected = new int[m_intMultiMotion_numMotions + 1];
            m_intMultiMotion_runDone = new int[m_intMultiMotion_numMotions + 1];

            m_intMultiMotionMotion_numOfSelected = 0;
            m_intMultiMotion_currDisplayedMotion = 0;

            int i;
            // With no motions, the arrays have one slot each and the selection count and displayed
            // index stay 0.
            if (m_intMultiMotion_numMotions <= 0)
            {
                return;
            }
            // Receives the motion folder list together with the per-motion points, time step and
            // step arrays, indexed the same way as the folder collection.
            FindMultiMotionMotionDuring(m_intMultiMotion_numMotions, m_strArrMultiMotion_motionDirs, m_intMultiMotionMotion_numOfPoints,
                m_dbMultiMotionMotion_timeStep, m_intMultiMotionMotion_numOfSteps);


            // When no file has been named yet, only motion 0 is selected by default.
            if (m_strFileName == "" && !m_blGoodFileName)
            {
                for (i = 0; i < m_intMultiMotion_numMotions; i++)
                {
                    if (i > 0)
                    {
                        m_intMultiMotionMotion_Selected[i] = 0;
                    }
                    else
                    {
                        m_intMultiMotionMotion_Selected[i] = 1;   // Let first motion be selected as default;
                    }
                }
                m_intMultiMotionMotion_numOfSelected = 1;
                return;
            }

            string[] rgszMotionsSelection = null;
            // The selection file is looked up inside the ".EQ" folder under the document's own
            // folder, built from m_strFileName and m_strFileNameSfx.
            String szInputFile = m_strFileName + m_strFileNameSfx + "\\" + m_strFileName + ".EQ\\" + m_strMotionSelectionFilename;
            if (File.Exists(szInputFile))
            {
                // Blank lines are dropped, so line i of the result applies to motion i.
                rgszMotionsSelection = File.ReadAllLines(szInputFile)
                 .Where(line1 => line1.Trim().Length > 0)
                 .ToArray();
            }

            if (rgszMotionsSelection != null && rgszMotionsSelection.Length > 0)
            {
                // −1 marks that no selected motion has been seen yet. The first selected motion
                // becomes the one displayed.
                m_intMultiMotion_currDisplayedMotion = -1;   // Can't find any;
                int intNumOfSelected = 0;
                for (i = 0; i < rgszMotionsSelection.Length; i++)
                {
                    // Lines past the number of motions are ignored. Motions past the last line
                    // stay unselected.
                    if (i >= m_intMultiMotion_numMotions)
                    {
                        break;
                    }
                    // Only the first whitespace-separated token counts, and exactly 1 means
                    // selected. A token that is not an integer makes Convert.ToInt32 throw, and
                    // nothing here catches it.
                    if (Convert.ToInt32(rgszMotionsSelection[i].Split(null as string[], StringSplitOptions.RemoveEmptyEntries)[0]) == 1)
                    {
                        m_intMultiMotionMotion_Selected[i] = 1;
                        intNumOfSelected++;

                        if (m_intMultiMotion_currDisplayedMotion == -1)
                        {
                            m_intMultiMotion_currDisplayedMotion = i;
                        }
                    }
                    else
                    {
                        m_intMultiMotionMotion_Selected[i] = 0;
                    }
                }
                m_intMultiMotionMotion_numOfSelected = intNumOfSelected;
                // If no line selects a motion, display falls back to motion 0, while the selected
                // count stays 0.
                if (m_intMultiMotion_currDisplayedMotion == -1)
                {
                    m_intMultiMotion_currDisplayedMotion = 0;
                }
            }
            else
            {	// no file;
                // A missing or empty selection file falls back to selecting only the first motion.
                for (i = 0; i < m_intMultiMotion_numMotions; i++)
                {
                    if (i > 0)
                    {
                        m_intMultiMotionMotion_Selected[i] = 0;
                    }
                    else
                    {
                        m_intMultiMotionMotion_Selected[i] = 1;   // Let first motion be selected as default;
                    }
                }
                m_intMultiMotionMotion_numOfSelected = 1;
            }

        }
    }
}
