using System.Windows;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Writes the column transforms, hinge-length setup and all column section and material
        /// definitions to fp. It returns false only after a warning dialog for bad moment-curvature
        /// data or an unknown cross-section type, with the output up to that point already written.
        /// </summary>
        public bool CreateColumnTcl(StreamWriter fp)
        {
            double Pi = Math.Acos(-1.0);
            double I_y, I_z, J;
            double dbDiam;

            string strTransf = "Linear";
            // The P-Delta choice applies to every transform written here, including the fixed 1001
            // to 1003.
            if (msbDoc.m_blPDelta)
            {
                strTransf = "LinearWithPDelta";
            }

            // Column geometric transformations to rotate to bent orientation
            for (int ibent = 0; ibent < msbDoc.m_intNumberOfSpans - 1; ibent++)
            {
                // Bearings are indexed ibent+1 because entry 0 belongs to the first support, not
                // an interior bent. The array must hold at least m_intNumberOfSpans entries.
                // Degrees become radians with a negative sign: a bearing of 30 gives sin -0.5 and
                // cos 0.866 as the vecxz x and y.
                double angle = -msbDoc.m_dbMultiSpanBentBearings[ibent + 1] * Pi / 180;
                string strLine = string.Format("geomTransf {3} {0:d} {1,15:e6} {2,15:e6} 0\n",
                    1101 + ibent, Math.Sin(angle), Math.Cos(angle), strTransf);
                fp.Write(strLine);
            }

            // The fixed transforms use vecxz (0,1,0) and (0,0,1). 1003 below repeats the 1001
            // vector under its own tag.
            fp.Write("geomTransf {0} 1001 0 1 0\n", strTransf);
            fp.Write("geomTransf {0} 1002 0 0 1\n", strTransf);

            for (int ibent = 0; ibent < msbDoc.m_intNumberOfSpans - 1; ibent++)
            {
                // Skew is added to the bearing for the 1301 series only, so 1101+i is the bent
                // without skew and 1301+i the bent with it. The individual skew array is indexed
                // from 0 and needs m_intNumberOfSpans-1 entries. The Tcl comment numbers bents
                // from 2.
                double skew = msbDoc.m_dbGlobalSkewAngle;
                if (msbDoc.m_blUseIndividualSkewAngles)
                {
                    skew = msbDoc.m_dbMultiSpanBentSkewAngles[ibent];
                }

                double angle = -(msbDoc.m_dbMultiSpanBentBearings[ibent + 1] + skew) * Pi / 180;

                // {2,15:e6} right-aligns each component in 15 characters with six decimals. The
                // Tcl parser only needs whitespace between words, so the width is cosmetic.
                string strLine = string.Format("geomTransf {0} {1:d} {2,15:e6} {3,15:e6} 0; # Bent {4:d}\n",
                    strTransf, 1301 + ibent, Math.Sin(angle), Math.Cos(angle), ibent + 2);
                fp.Write(strLine);
            }

            fp.Write("geomTransf {0} 1003 0 1 0\n", strTransf);
            fp.Write("\n");

            fp.Write("set numIntgrPtsCol {0:d}\n", msbDoc.m_intNumIntPointsColumn);
            fp.Write("\n");

            // Cracked factors scale the document-level gross properties. The scaled J, Iy and Iz,
            // together with E and G, are written back into msbDoc, so later readers of
            // m_dbColumnJ, m_dbIy and m_dbIz see cracked values.
            double A = msbDoc.m_dbColumnCrackedAFactor * msbDoc.m_dbColumnA;
            J = msbDoc.m_dbColumnCrackedJxFactor * msbDoc.m_dbColumnJx;
            double E = msbDoc.m_dbColumnE;
            double G = msbDoc.m_dbColumnG;
            msbDoc.m_dbColumnJ = J;
            dbDiam = msbDoc.m_dbColumnDiameter;
            double Iy = msbDoc.m_dbColumnCrackedIyFactor * msbDoc.m_dbColumnIy;
            double Iz = msbDoc.m_dbColumnCrackedIzFactor * msbDoc.m_dbColumnIz;

            I_y = Iy;
            I_z = Iz;
            msbDoc.m_dbIy = I_y;
            msbDoc.m_dbIz = I_z;
            msbDoc.m_dbE = E;
            msbDoc.m_dbG = G;

            string pDistance, pArea, pInertia, pForce;
            pDistance = "";
            pArea = "";
            pInertia = "";
            pForce = "";

            // The suffixes are appended as Tcl expr text, so they multiply the numbers at script
            // run time. For an English source, lengths go through $ft or $in, areas through $ft2,
            // and inertias through $ft2 twice. With m_blTclUseSI, each length power gets another
            // $inTom. Example: an inertia of 5 ft^4 is written as
            // 5*$ft2*$ft2*$inTom*$inTom*$inTom*$inTom.
            bool useSI = msbDoc.m_blTclUseSI;
            string pLength = "";
            if (msbDoc.m_intUnit == (int)srcUnit.English)
            {
                if (useSI)
                {
                    pDistance = "*$ft*$inTom";
                    pArea = "*$ft2*$inTom*$inTom";
                    pInertia = "*$ft2*$ft2*$inTom*$inTom*$inTom*$inTom";
                    pForce = "*$ksi*$ksiTokPa";
                    pLength = "*$inTom";
                }
                else
                {
                    pDistance = "*$ft";
                    pArea = "*$ft2";
                    pInertia = "*$ft2*$ft2";
                    pForce = "*$ksi";
                    pLength = "*$in";
                }
            }
            else
            {
                // Every unit other than English leaves all suffixes empty. It defines inTom as 1
                // so that the later expressions and proc calls using $inTom still evaluate.
                fp.Write("set inTom 1.0\n");
            }

            int nNumOfSections = msbDoc.m_lstSections.Count;

            // Every tag for section j is kMaterialIDOffSet + j*kSectionIDOffSet + k. For j=2 that
            // is 2020 plus: 0 aggregated 3D section, 1 core, 2 cover, 3 steel, 4 jacket steel, 5
            // fiber section, 6 torsion material, 7 core aggregate, 9 MinMax steel or elastic
            // interior section, 10 MinMax jacket steel. Jacketed sections add 500 and
            // moment-curvature materials start at 2500. Changing any constant moves every tag the
            // script refers to.
            const int kMaterialIDOffSet = 2000, kSectionIDOffSet = 10;
            // j - section index
            if (msbDoc.m_intNonlinearColumnElementType == (int)eColumnElement.beamWithHinge)
            {
                int Col_i;
                Col_i = 0;

                fp.Write("#--------------------- Beam w/ Hinge Ele parameter LP suggested by QX  -----------\n");
                fp.Write("set colL {");
                for (int ibent = 0; ibent < msbDoc.m_intNumberOfSpans - 1; ibent++)
                {
                    // Bents with two or more columns write half the column height as LCol, and
                    // single-column bents write the full height. Example: height 30 gives 15 in a
                    // two-column bent.
                    double halfLength = 1;
                    if (msbDoc.m_lstBentMeshData[ibent].NumberOfColumns >= 2)
                    {
                        halfLength = 0.5;
                    }

                    for (int i = 0; i < msbDoc.m_lstBentMeshData[ibent].NumberOfColumns; i++)
                    {
                        fp.Write("{0:g} ", msbDoc.m_lstBentMeshData[ibent].lstColumnMeshData[i].Height * halfLength);
                    }
                }
                fp.Write("}\n");

                // colL, colLongNum and colFye are flattened in the same bent-then-column order.
                // Col_i restarts at 0 for each list so that m_intColumnSectionNo, indexed by
                // running column number, lines up across all three.
                Col_i = 0;
                fp.Write("set colLongNum {");
                for (int ibent = 0; ibent < msbDoc.m_intNumberOfSpans - 1; ibent++)
                {
                    for (int i = 0; i < msbDoc.m_lstBentMeshData[ibent].NumberOfColumns; i++)
                    {
                        // m_intColumnSectionNo needs one entry per column across all interior
                        // bents, and each entry must index m_lstSections.
                        int jj = msbDoc.m_intColumnSectionNo[Col_i];
                        fp.Write("{0:d} ", msbDoc.m_lstSections[jj].m_intLongitudinalBarSizeNumber);
                        Col_i++;
                    }
                }
                fp.Write("}\n");

                Col_i = 0;
                fp.Write("set colFye {");
                for (int ibent = 0; ibent < msbDoc.m_intNumberOfSpans - 1; ibent++)
                {
                    for (int i = 0; i < msbDoc.m_lstBentMeshData[ibent].NumberOfColumns; i++)
                    {
                        int jj = msbDoc.m_intColumnSectionNo[Col_i];
                        fp.Write("{0:g} ", msbDoc.m_lstSections[jj].m_dbSteelYieldStrength);
                        Col_i++;
                    }
                }

                fp.Write("}\n");
                fp.Write("\n");

                fp.Write("set phL {}\n");
                // The Tcl loop runs m_intTotalNumberOfColumns times, so that count must equal the
                // number of values written to the lists above. lindex past the end returns an
                // empty string, which makes the expr fail when the script runs.
                fp.Write("for {{ set i 0 }} {{ $i < {0:d} }} {{ incr i 1 }} {{\n",
                    msbDoc.m_intTotalNumberOfColumns);
                fp.Write("\tset LCol [expr [lindex $colL $i]{0}]\n", pDistance);
                fp.Write("  # bar sizes\n");

                fp.Write("\n");
                // factor turns bar diameters in inches into metres for SI sources. For English it
                // stays 1, and the conversion happens later through $in*$inTom.
                if (msbDoc.m_intUnit == (int)srcUnit.SI)
                {
                    fp.Write("  set factor 0.0254\n");
                }
                else
                {
                    fp.Write("  set factor 1.0\n");
                }

                fp.Write("\tset longnum [lindex $colLongNum $i]\n");
                fp.Write("  switch $longnum {\n");
                fp.Write("\t  18 {\n");
                fp.Write("\t\tset dbl [expr 2.257*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("    14 {\n");
                fp.Write("\t\tset dbl [expr 1.693*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("\t  11 {\n");
                fp.Write("\t\tset dbl [expr 1.410*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("\t  10 {\n");
                fp.Write("\t\tset dbl [expr 1.270*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("\t  9 {\n");
                fp.Write("\t\tset dbl [expr 1.128*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("\t  default { \n");
                // Any size not listed uses size/8 inches. Example: size 8 gives 1.0, or 0.0254
                // with the SI factor. Sizes 9, 10, 11, 14 and 18 use the fixed values above
                // instead.
                fp.Write("\t\tset dbl [expr $longnum/8.0*$factor]\n");
                fp.Write("\t  }\n");
                fp.Write("  }\n");

                if (msbDoc.m_intUnit == (int)srcUnit.SI)
                {
                    fp.Write("  set fye [lindex $colFye $i]\n");
                    fp.Write("  set bardbl [expr $dbl]\n");
                }
                else
                {
                    // English yield strengths are divided by 1000 and scaled by $ksi*$ksiTokPa so
                    // fye ends in kPa, and bardbl ends in metres. SI values are taken as already
                    // in kPa and metres, as the LP1 line expects.
                    fp.Write("  set fye [expr [lindex $colFye $i]/1000*$ksi*$ksiTokPa]\n");
                    fp.Write("  set bardbl [expr $dbl*$in*$inTom]\n");
                }

                fp.Write("\t#set LP1 [expr 0.08*$LCol + 0.15*$fye*$bardbl]; \n");
                fp.Write("\t#set LP2 [expr 0.3*$fye*$bardbl];\n");
                fp.Write("\t#SI Units\n");
                // LP1 and LP2 are worked in mm and MPa, then divided by 1000 back to metres.
                // Example: LCol 5 m, fye 414000 kPa, bardbl 0.0286 m give LP1 = 400 +
                // 0.022*414*28.6 = 660.5 mm and LP2 = 0.044*414*28.6 = 521.0 mm. So 0.6605 is
                // appended to phL.
                fp.Write("\tset LP1 [expr 0.08*$LCol*1000 + 0.022*$fye/1000*$bardbl*1000]; # fye in kPa; bardbl in m\n");
                fp.Write("\tset LP2 [expr 0.044*$fye/1000*$bardbl*1000];\n");
                // The condition is unbraced, so Tcl substitutes both values before expr evaluates
                // the comparison.
                fp.Write("\tif $LP1>$LP2 {set LP $LP1} else {set LP $LP2};  # LPin =max (LP1,LP2)\n");
                fp.Write("\tputs \"$fye $bardbl $LP1 $LP2 $LP\";\n");
                fp.Write("\tlappend phL [expr $LP/1000]\n");
                fp.Write("}\n");
                fp.Write("\n");
            }
            // end of beamWithHinge element

            List<string> lstUseSize = new List<string>();

            for (int j = 0; j < nNumOfSections; j++)
            {
                // Only used sections are written, but tag numbers and Sec names still use j, so
                // skipped sections leave gaps in both numberings.
                if (msbDoc.m_lstSections[j].m_blBeingUsed)
                {
                    fp.Write("\n# #################### Column Section: {0} ####################\n\n",
                        msbDoc.m_lstSections[j].m_strName);

                    double Es;
                    double fsy;
                    int StressID;

                    if (msbDoc.m_lstSections[j].m_blLinearColumn)
                    {
                        fp.Write("# Linear section\n");
                        fp.Write("set Iy  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnIy
                            * msbDoc.m_lstSections[j].m_dbColumnCrackedIyFactor, pInertia);
                        fp.Write("set Iz  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnIz
                            * msbDoc.m_lstSections[j].m_dbColumnCrackedIzFactor, pInertia);
                        fp.Write("set A  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnA
                            * msbDoc.m_lstSections[j].m_dbColumnCrackedAFactor, pArea);
                        fp.Write("set E  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnE, pForce);
                        fp.Write("set G  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnG, pForce);
                        fp.Write("set Jx [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnJx
                            * msbDoc.m_lstSections[j].m_dbColumnCrackedJxFactor, pInertia);

                        // For a linear section, Sec{n}Tag3D holds a property string, not a section
                        // tag, in the order elastic beam-column elements take: A E G J Iy Iz. No
                        // materials, fibers or initYield entries are written for it.
                        fp.Write("set Sec{0:d}Tag3D \"$A $E $G $Jx $Iy $Iz\"\n", j + 1);

                        fp.Write("\n# To be used by Moment-Curvature Analysis (zeroLengthSection)\n");
                        // This string follows section Elastic argument order, E A Iz Iy G J, which
                        // differs from the element order above.
                        fp.Write("set Sec{0:d}Tag3Dsection \"$E $A $Iz $Iy $G $Jx\"\n", j + 1);
                        fp.Write("\n");
                    }
                    else
                    {
                        if (msbDoc.m_intNonlinearColumnElementType ==
                            (int)eColumnElement.beamWithHinge)
                        {
                            fp.Write("# Linear section of BeamWithHinges element\n");
                            fp.Write("set Iy  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnIy
                                * msbDoc.m_lstSections[j].m_dbColumnCrackedIyFactor, pInertia);
                            fp.Write("set Iz  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnIz
                                * msbDoc.m_lstSections[j].m_dbColumnCrackedIzFactor, pInertia);
                            fp.Write("set A  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnA
                                * msbDoc.m_lstSections[j].m_dbColumnCrackedAFactor, pArea);
                            fp.Write("set E  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnE, pForce);
                            fp.Write("set G  [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnG, pForce);
                            fp.Write("set Jx [expr {0:e}{1}]\n", msbDoc.m_lstSections[j].m_dbColumnJx
                                * msbDoc.m_lstSections[j].m_dbColumnCrackedJxFactor, pInertia);

                            // The elastic interior section of the hinge element takes offset +9.
                            // Uniaxial materials and sections have separate tag spaces, so this
                            // can sit beside the +9 MinMax material.
                            fp.Write("\nset sec{0:d}TagInterior {1:d}\n", j + 1,
                                kMaterialIDOffSet + j * kSectionIDOffSet + 9);
                            fp.Write("section Elastic $sec{0:d}TagInterior $E $A $Iz $Iy $G $Jx\n", j + 1);
                        }

                        Es = msbDoc.m_lstSections[j].m_dbSteelYoungsModulus;
                        fsy = msbDoc.m_lstSections[j].m_dbSteelYieldStrength;

                        StressID = kMaterialIDOffSet + j * kSectionIDOffSet + 3;

                        double epssy;
                        // Yield strain is fsy/Es, e.g. 60/29000 = 0.002069. A zero modulus gives
                        // infinity or NaN in double arithmetic rather than an exception.
                        epssy = fsy / Es;

                        int jacketStressID = kMaterialIDOffSet + j * kSectionIDOffSet + 4;
                        double epssyJacket = msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength /
                            msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus;
                        fp.Write("\n");

                        // Tags are defined only for generated sections. User-defined fiber
                        // snippets and moment-curvature input must supply their own materials. The
                        // tag variables set here stay from the previous section in the Tcl script.
                        if (!msbDoc.m_lstSections[j].m_blUserDefinedFiberSection &&
                            !msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature)
                        {
                            fp.Write("set coreTag {0:d}\n", kMaterialIDOffSet + j * kSectionIDOffSet + 1);
                            fp.Write("set coverTag {0:d}\n", kMaterialIDOffSet + j * kSectionIDOffSet + 2);
                            fp.Write("set steelTag {0:d}\n", StressID);
                            // jacketSteelTag is set only under the same three conditions that
                            // later write the jacket material and the jacket MinMax.
                            if (msbDoc.m_lstSections[j].m_intColumnCrossSectionType ==
                                (int)eSection.eCircular &&
                                msbDoc.m_lstSections[j].m_blActivateSteelJacket &&
                                msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers)
                            {
                                fp.Write("set jacketSteelTag {0:d}\n", jacketStressID);
                            }
                            fp.Write("\n");
                        }

                        string pElasticCore, pENTCore, pElasticCover, pENTCover;
                        string pUniaxialMateria1, pUniaxialMateria1WithJacket;
                        string pConcrete01, pConcrete01Cover;
                        string pUniaxialMateria2, pUniaxialMateria2WithJacket;
                        string pConcrete02, pConcrete02Cover;
                        string pUniaxialMateria3, pUniaxialMateria3WithJacket;
                        string pUniaxialMateria4, pUniaxialMateria4WithJacket;
                        string pUniaxialMateria3_Sig = "";
                        string pUniaxialMateria3_SigWithJacket = "";

                        string pConcrete07 = "";
                        string pConcrete07Cover = "";
                        // Three sets of templates cover the same commands. For English with SI
                        // output, stresses are multiplied by $psiTokPa. For English alone, they
                        // are multiplied by $psi. Any other unit writes raw numbers. Only
                        // stress-like placeholders get a factor; strains, ratios and the Steel02
                        // a1..a4 stay bare. Each template's placeholder count must match the
                        // arguments passed below, or string.Format throws FormatException.
                        if (msbDoc.m_intUnit == (int)srcUnit.English)
                        {
                            if (useSI)
                            {
                                pElasticCore = "uniaxialMaterial Elastic $coreTag [expr {0:e}*$psiTokPa]\n";
                                pENTCore = "uniaxialMaterial ENT $coreTag [expr {0:e}*$psiTokPa]\n";
                                pElasticCover = "uniaxialMaterial Elastic $coverTag [expr {0:e}*$psiTokPa]\n";
                                pENTCover = "uniaxialMaterial ENT $coverTag [expr {0:e}*$psiTokPa]\n";
                                pUniaxialMateria1 = "uniaxialMaterial Elastic $steelTag [expr {0:e}*$psiTokPa]\n";
                                pUniaxialMateria1WithJacket = "uniaxialMaterial Elastic $jacketSteelTag [expr {0:e}*$psiTokPa]\n";
                                pConcrete01 = "uniaxialMaterial Concrete01 $coreTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] {3:e}\n";
                                pConcrete01Cover =
                                    "uniaxialMaterial Concrete01 $coverTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] {3:e}\n";
                                pUniaxialMateria2 =
                                    "uniaxialMaterial Steel01 $steelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e}\n";
                                pUniaxialMateria2WithJacket =
                                    "uniaxialMaterial Steel01 $jacketSteelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e}\n";
                                pConcrete02 = "uniaxialMaterial Concrete02 $coreTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] {3:e} {4:e} [expr {5:e}*$psiTokPa] [expr {6:e}*$psiTokPa]\n";
                                pConcrete02Cover = "uniaxialMaterial Concrete02 $coverTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] {3:e} {4:e} [expr {5:e}*$psiTokPa] [expr {6:e}*$psiTokPa]\n";
                                pUniaxialMateria3 = "uniaxialMaterial Steel02 $steelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e} {3:e} {4:e} {5:e}\n";
                                pUniaxialMateria3WithJacket =
                                    "uniaxialMaterial Steel02 $jacketSteelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e} {3:e} {4:e} {5:e}\n";
                                pUniaxialMateria3_Sig = "uniaxialMaterial Steel02 $steelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e} {3:e} {4:e} {5:e}  {6:g} {7:g} {8:g} {9:g}  [expr {10:e}*$psiTokPa]\n";
                                pUniaxialMateria3_SigWithJacket = "uniaxialMaterial Steel02 $jacketSteelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] {2:e} {3:e} {4:e} {5:e}  {6:g} {7:g} {8:g} {9:g}  [expr {10:e}*$psiTokPa]\n";
                                pUniaxialMateria4 = "uniaxialMaterial ReinforcingSteel $steelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] [expr {2:e}*$psiTokPa] [expr {3:e}*$psiTokPa] {4:e} {5:e}\n";
                                pUniaxialMateria4WithJacket =
                                    "uniaxialMaterial ReinforcingSteel $jacketSteelTag [expr {0:e}*$psiTokPa] [expr {1:e}*$psiTokPa] [expr {2:e}*$psiTokPa] [expr {3:e}*$psiTokPa] {4:e} {5:e}\n";
                                pConcrete07 = "uniaxialMaterial Concrete07 $coreTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] [expr {3:e}*$psiTokPa] {4:e} {5:e} {6:e} {7:e}\n";
                                pConcrete07Cover = "uniaxialMaterial Concrete07 $coverTag [expr {0:e}*$psiTokPa] {1:e} [expr {2:e}*$psiTokPa] [expr {3:e}*$psiTokPa] {4:e} {5:e} {6:e} {7:e}\n";
                            }
                            else
                            {
                                pElasticCore = "uniaxialMaterial Elastic $coreTag [expr {0:e}*$psi]\n";
                                pENTCore = "uniaxialMaterial ENT $coreTag [expr {0:e}*$psi]\n";
                                pElasticCover = "uniaxialMaterial Elastic $coverTag [expr {0:e}*$psi]\n";
                                pENTCover = "uniaxialMaterial ENT $coverTag [expr {0:e}*$psi]\n";
                                pUniaxialMateria1 = "uniaxialMaterial Elastic $steelTag [expr {0:e}*$psi]\n";
                                pUniaxialMateria1WithJacket = "uniaxialMaterial Elastic $jacketSteelTag [expr {0:e}*$psi]\n";
                                pConcrete01 = "uniaxialMaterial Concrete01 $coreTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] {3:e}\n";
                                pConcrete01Cover = "uniaxialMaterial Concrete01 $coverTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] {3:e}\n";
                                pUniaxialMateria2 = "uniaxialMaterial Steel01 $steelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e}\n";
                                pUniaxialMateria2WithJacket =
                                    "uniaxialMaterial Steel01 $jacketSteelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e}\n";
                                pConcrete02 = "uniaxialMaterial Concrete02 $coreTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] {3:e} {4:e} [expr {5:e}*$psi] [expr {6:e}*$psi]\n";
                                pConcrete02Cover = "uniaxialMaterial Concrete02 $coverTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] {3:e} {4:e} [expr {5:e}*$psi] [expr {6:e}*$psi]\n";
                                pUniaxialMateria3 = "uniaxialMaterial Steel02 $steelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e} {3:e} {4:e} {5:e}\n";
                                pUniaxialMateria3WithJacket =
                                    "uniaxialMaterial Steel02 $jacketSteelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e} {3:e} {4:e} {5:e}\n";
                                pUniaxialMateria3_Sig = "uniaxialMaterial Steel02 $steelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e} {3:e} {4:e} {5:e}   {6:g} {7:g} {8:g} {9:g}  [expr {10:e}*$psi]\n";
                                pUniaxialMateria3_SigWithJacket =
                                    "uniaxialMaterial Steel02 $jacketSteelTag [expr {0:e}*$psi] [expr {1:e}*$psi] {2:e} {3:e} {4:e} {5:e}   {6:g} {7:g} {8:g} {9:g}  [expr {10:e}*$psi]\n";
                                pUniaxialMateria4 = "uniaxialMaterial ReinforcingSteel $steelTag [expr {0:e}*$psi] [expr {1:e}*$psi] [expr {2:e}*$psi] [expr {3:e}*$psi] {4:e} {5:e}\n";
                                pUniaxialMateria4WithJacket =
                                    "uniaxialMaterial ReinforcingSteel $jacketSteelTag [expr {0:e}*$psi] [expr {1:e}*$psi] [expr {2:e}*$psi] [expr {3:e}*$psi] {4:e} {5:e}\n";
                                pConcrete07 = "uniaxialMaterial Concrete07 $coreTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] [expr {3:e}*$psi] {4:e} {5:e} {6:e} {7:e}\n";
                                pConcrete07Cover = "uniaxialMaterial Concrete07 $coverTag [expr {0:e}*$psi] {1:e} [expr {2:e}*$psi] [expr {3:e}*$psi] {4:e} {5:e} {6:e} {7:e}\n";
                            }
                        }
                        else
                        {
                            pElasticCore = "uniaxialMaterial Elastic $coreTag {0:e}\n";
                            pENTCore = "uniaxialMaterial ENT $coreTag {0:e}\n";
                            pElasticCover = "uniaxialMaterial Elastic $coverTag {0:e}\n";
                            pENTCover = "uniaxialMaterial ENT $coverTag {0:e}\n";
                            pUniaxialMateria1 = "uniaxialMaterial Elastic $steelTag {0:e}\n";
                            pUniaxialMateria1WithJacket = "uniaxialMaterial Elastic $jacketSteelTag {0:e}\n";
                            pConcrete01 = "uniaxialMaterial Concrete01 $coreTag {0:e} {1:e} {2:e} {3:e}\n";
                            pConcrete01Cover = "uniaxialMaterial Concrete01 $coverTag {0:e} {1:e} {2:e} {3:e}\n";
                            pUniaxialMateria2 = "uniaxialMaterial Steel01 $steelTag {0:e} {1:e} {2:e}\n";
                            pUniaxialMateria2WithJacket = "uniaxialMaterial Steel01 $jacketSteelTag {0:e} {1:e} {2:e}\n";
                            pConcrete02 = "uniaxialMaterial Concrete02 $coreTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e} {6:e}\n";
                            pConcrete02Cover = "uniaxialMaterial Concrete02 $coverTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e} {6:e}\n";
                            pUniaxialMateria3 = "uniaxialMaterial Steel02 $steelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}\n";
                            pUniaxialMateria3WithJacket = "uniaxialMaterial Steel02 $jacketSteelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}\n";
                            pUniaxialMateria3_Sig =
                                "uniaxialMaterial Steel02 $steelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}    {6:g} {7:g} {8:g} {9:g}  {10:e}\n";
                            pUniaxialMateria3_SigWithJacket = "uniaxialMaterial Steel02 $jacketSteelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}    {6:g} {7:g} {8:g} {9:g}  {10:e}\n";
                            pUniaxialMateria4 = "uniaxialMaterial ReinforcingSteel $steelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}\n";
                            pUniaxialMateria4WithJacket = "uniaxialMaterial ReinforcingSteel $jacketSteelTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e}\n";
                            pConcrete07 = "uniaxialMaterial Concrete07 $coreTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e} {6:e} {7:e}\n";
                            pConcrete07Cover = "uniaxialMaterial Concrete07 $coverTag {0:e} {1:e} {2:e} {3:e} {4:e} {5:e} {6:e} {7:e}\n";
                        }

                        if (!msbDoc.m_lstSections[j].m_blUserDefinedFiberSection &&
                            !msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature)
                        {
                            // Core concrete uniaxial material
                            if (msbDoc.m_lstSections[j].m_intCoreMaterialType == (int)eConcreteMat.linear)
                            {
                                fp.Write(pElasticCore,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoreMaterialType == (int)eConcreteMat.ENT)
                            {
                                fp.Write(pENTCore,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoreMaterialType ==
                                (int)eConcreteMat.Popovics)
                            {
                                fp.Write(pConcrete01,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrain);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoreMaterialType ==
                                (int)eConcreteMat.ModPop)
                            {
                                fp.Write(pConcrete02,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCrushingStrain,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteUnloadingRatio,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteTensileStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteTensileSofteningStiffness);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoreMaterialType == (int)eConcreteMat.SDC)
                            {
                                double E1;
                                double N;
                                E1 = msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus
                                    * msbDoc.m_lstSections[j].m_dbCoreConcreteStrain /
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength;
                                // N = E1/(E1-1), where E1 is the ratio of the initial modulus to
                                // the secant modulus at peak. Example: Ec 3605, strain 0.002, f'c
                                // 4 give E1 1.8025 and N 2.246. E1 equal to 1 divides by zero and
                                // writes infinity.
                                N = E1 / (E1 - 1.0);
                                // Concrete07 arguments are fc, epsc, Ec, ft, et, xp, xn, r. Here
                                // et = 2*ft/Ec, xp = 2 and xn = 30 for confined core, and r comes
                                // from the N computed above.
                                fp.Write(pConcrete07,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus,
                                    msbDoc.m_lstSections[j].m_dbCoreConcreteTensileStrength,
                                    2.0 * msbDoc.m_lstSections[j].m_dbCoreConcreteTensileStrength / msbDoc.m_lstSections[j].m_dbCoreConcreteYoungsModulus,
                                    2.0,
                                    30.0,
                                    N);
                            }


                            // cover concrete uniaxial material
                            if (msbDoc.m_lstSections[j].m_intCoverMaterialType == (int)eConcreteMat.linear)
                            {
                                fp.Write(pElasticCover,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoverMaterialType == (int)eConcreteMat.ENT)
                            {
                                fp.Write(pENTCover,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoverMaterialType ==
                                (int)eConcreteMat.Popovics)
                            {
                                fp.Write(pConcrete01Cover,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrain);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoverMaterialType == (int)eConcreteMat.ModPop)
                            {
                                fp.Write(pConcrete02Cover,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCrushingStrain,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteUnloadingRatio,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteTensileStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteTensileSofteningStiffness);
                            }
                            else if (msbDoc.m_lstSections[j].m_intCoverMaterialType == (int)eConcreteMat.SDC)
                            {
                                double fpcPost;
                                // The cover r parameter. A stored strength of -4000 in English
                                // units gives 4000/1000/0.75 - 1.9 = 3.433, and the sign of the
                                // stored strength flips the result. The SI branch below overwrites
                                // this, so this formula stands for every unit other than SI.
                                fpcPost = -1 * msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength / 1000.0 / 0.75 - 1.9;
                                if (msbDoc.m_intUnit == (int)srcUnit.SI)
                                {
                                    fpcPost = -1 * msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength /
                                        (0.75 * msbDoc.ksiTokPa) - 1.9;
                                }

                                // Cover uses xn 2.3 instead of the core's 30, and fpcPost as r.
                                fp.Write(pConcrete07Cover,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteCompressiveStrength,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteStrain,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus,
                                    msbDoc.m_lstSections[j].m_dbCoverConcreteTensileStrength,
                                    2.0 * msbDoc.m_lstSections[j].m_dbCoverConcreteTensileStrength / msbDoc.m_lstSections[j].m_dbCoverConcreteYoungsModulus,
                                    2.0,
                                    2.3,
                                    fpcPost);
                            }

                            if (msbDoc.m_lstSections[j].m_intSteelMaterialType ==
                                (int)eSteelMat.linear)
                            {
                                fp.Write(pUniaxialMateria1,
                                    msbDoc.m_lstSections[j].m_dbSteelYoungsModulus
                                    );
                            }
                            else if (msbDoc.m_lstSections[j].m_intSteelMaterialType ==
                                (int)eSteelMat.steel01)
                            {
                                fp.Write(pUniaxialMateria2,
                                    msbDoc.m_lstSections[j].m_dbSteelYieldStrength,
                                    msbDoc.m_lstSections[j].m_dbSteelYoungsModulus,
                                    msbDoc.m_lstSections[j].m_dbSteelStrainHardeningRatio);
                            }
                            else if (msbDoc.m_lstSections[j].m_intSteelMaterialType ==
                                (int)eSteelMat.steel02)
                            {
                                // A positive sigInit selects the eleven-argument Steel02 form with
                                // a1..a4 and initial stress. Zero or negative writes the
                                // six-argument form, and the a values are then ignored.
                                if (msbDoc.m_lstSections[j].m_dbSteel02_sigInit > 0.0)
                                {
                                    fp.Write(pUniaxialMateria3_Sig,
                                        msbDoc.m_lstSections[j].m_dbSteelYieldStrength,
                                        msbDoc.m_lstSections[j].m_dbSteelYoungsModulus,
                                        msbDoc.m_lstSections[j].m_dbSteelStrainHardeningRatio,
                                        msbDoc.m_lstSections[j].m_dbSteel02_R0,
                                        msbDoc.m_lstSections[j].m_dbSteel02_cR1,
                                        msbDoc.m_lstSections[j].m_dbSteel02_cR2,
                                        msbDoc.m_lstSections[j].m_dbSteel02_a1,
                                        msbDoc.m_lstSections[j].m_dbSteel02_a2,
                                        msbDoc.m_lstSections[j].m_dbSteel02_a3,
                                        msbDoc.m_lstSections[j].m_dbSteel02_a4,
                                        msbDoc.m_lstSections[j].m_dbSteel02_sigInit);
                                }
                                else
                                {
                                    fp.Write(pUniaxialMateria3,
                                        msbDoc.m_lstSections[j].m_dbSteelYieldStrength,
                                        msbDoc.m_lstSections[j].m_dbSteelYoungsModulus,
                                        msbDoc.m_lstSections[j].m_dbSteelStrainHardeningRatio,
                                        msbDoc.m_lstSections[j].m_dbSteel02_R0,
                                        msbDoc.m_lstSections[j].m_dbSteel02_cR1,
                                        msbDoc.m_lstSections[j].m_dbSteel02_cR2);
                                }
                            }
                            else if (msbDoc.m_lstSections[j].m_intSteelMaterialType ==
                                (int)eSteelMat.reinforcing)
                            {
                                fp.Write(pUniaxialMateria4,
                                    msbDoc.m_lstSections[j].m_dbSteelYieldStrength,
                                    msbDoc.m_lstSections[j].m_dbReinforcingSteelUltimateStress,
                                    msbDoc.m_lstSections[j].m_dbReinforcingSteelYoungModulus,
                                    msbDoc.m_lstSections[j].m_dbReinforcingSteelYoungModulusAtInitStrainHardening,
                                    msbDoc.m_lstSections[j].m_dbReinforcingSteelStrainAtInitStrainHardening,
                                    msbDoc.m_lstSections[j].m_dbReinforcingSteelStrainAtPeakStress);
                            }


                            if (msbDoc.m_lstSections[j].m_intColumnCrossSectionType ==
                                (int)eSection.eCircular &&
                                msbDoc.m_lstSections[j].m_blActivateSteelJacket &&
                                msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers)
                            {
                                if (msbDoc.m_lstSections[j].m_intJacketSteelMaterialType ==
                                    (int)eSteelMat.linear)
                                {
                                    fp.Write(pUniaxialMateria1WithJacket,
                                        msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus);
                                }
                                else if (msbDoc.m_lstSections[j].m_intJacketSteelMaterialType ==
                                    (int)eSteelMat.steel01)
                                {
                                    fp.Write(pUniaxialMateria2WithJacket,
                                        msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength,
                                        msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus,
                                        msbDoc.m_lstSections[j].m_dbJacketSteelStrainHardeningRatio);
                                }
                                else if (msbDoc.m_lstSections[j].m_intJacketSteelMaterialType ==
                                    (int)eSteelMat.steel02)
                                {
                                    if (msbDoc.m_lstSections[j].m_dbJacketSteel02_sigInit > 0.0)
                                    {
                                        fp.Write(pUniaxialMateria3_SigWithJacket,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelStrainHardeningRatio,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_R0,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_cR1,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_cR2,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_a1,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_a2,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_a3,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_a4,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_sigInit);
                                    }
                                    else
                                    {
                                        fp.Write(pUniaxialMateria3WithJacket,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelYoungsModulus,
                                            msbDoc.m_lstSections[j].m_dbJacketSteelStrainHardeningRatio,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_R0,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_cR1,
                                            msbDoc.m_lstSections[j].m_dbJacketSteel02_cR2);
                                    }
                                }
                                else if (msbDoc.m_lstSections[j].m_intJacketSteelMaterialType ==
                                    (int)eSteelMat.reinforcing)
                                {
                                    fp.Write(pUniaxialMateria4WithJacket,
                                        msbDoc.m_lstSections[j].m_dbJacketSteelYieldStrength,
                                        msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelUltimateStress,
                                        msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulus,
                                        msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelYoungModulusAtInitStrainHardening,
                                        msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtInitStrainHardening,
                                        msbDoc.m_lstSections[j].m_dbJacketReinforcingSteelStrainAtPeakStress);
                                }
                            }



                            // The range test treats every eSteelMat value from steel01 through
                            // reinforcing as nonlinear. Those sections get a MinMax wrapper, and
                            // their fiber layers use $steelTag2. Reordering the enum changes which
                            // sections are wrapped, and the same test is repeated at every layer
                            // below.
                            if (msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                (int)eSteelMat.steel01
                                && msbDoc.m_lstSections[j].m_intSteelMaterialType <=
                                (int)eSteelMat.reinforcing)
                            {
                                fp.Write("set strainLimit {0:f6}\n",
                                    msbDoc.m_lstSections[j].m_dbSteelStrainLimit);
                                fp.Write("set wrappedTag {0:d}\n", StressID);
                                // From here on StressID names the MinMax wrapper (+9), so
                                // lstUseSize records the tag whose strain limit is enforced. For
                                // linear steel the block is skipped and the raw +3 tag is
                                // recorded.
                                StressID = kMaterialIDOffSet + j * kSectionIDOffSet + 9;
                                fp.Write("set steelTag2 {0:d}\n", StressID);
                                fp.Write("uniaxialMaterial MinMax     $steelTag2  $wrappedTag  -min -$strainLimit -max $strainLimit\n");
                            }

                            // lstUseSize is a flat list of pairs: material tag, then yield strain
                            // rounded to six places. The initYield list written at the end keeps
                            // that pairing, so both values must always be added together.
                            lstUseSize.Add(string.Format("{0:d}", StressID));
                            lstUseSize.Add(string.Format("{0:g}", Math.Round(epssy, 6)));

                            // Gated on the jacket flags and on the longitudinal steel type range,
                            // matching the $jacketSteelTag2 name that the jacket proc call
                            // expects.
                            if (msbDoc.m_lstSections[j].m_intColumnCrossSectionType ==
                                (int)eSection.eCircular &&
                                msbDoc.m_lstSections[j].m_blActivateSteelJacket &&
                                msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers &&
                                msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                (int)eSteelMat.steel01
                                && msbDoc.m_lstSections[j].m_intSteelMaterialType <=
                                (int)eSteelMat.reinforcing
                                )
                            {
                                fp.Write("set jacketStrainLimit {0:f6}\n",
                                    msbDoc.m_lstSections[j].m_dbJacketSteelStrainLimit);
                                fp.Write("set jacketWrappedTag {0:d}\n", jacketStressID);
                                // The jacket MinMax takes offset +10, one past the longitudinal
                                // wrapper's +9. For j=0 that is 2010.
                                jacketStressID = kMaterialIDOffSet + j * kSectionIDOffSet + 10;
                                fp.Write("set jacketSteelTag2 {0:d}\n", jacketStressID);
                                fp.Write("uniaxialMaterial MinMax     $jacketSteelTag2  $jacketWrappedTag  -min -$jacketStrainLimit -max $jacketStrainLimit\n");

                                lstUseSize.Add(string.Format("{0:d}", jacketStressID));
                                lstUseSize.Add(string.Format("{0:g}", Math.Round(epssyJacket, 6)));
                            }
                        }


                        if (msbDoc.m_lstSections[j].m_blUserDefinedFiberSection)
                        {
                            fp.Write("\n# User-Defined Fiber Section (Materials)\n");
                            // The user's snippet is copied line by line, with CRLF or LF accepted.
                            // A null snippet makes Regex.Split throw ArgumentNullException, and an
                            // empty one writes a single blank line.
                            string[] txtline =
                                Regex.Split(msbDoc.m_lstSections[j].m_strMaterialTclCodeSnippet,
                                "\r?\n");
                            for (int ii = 0; ii < txtline.Count(); ii++)
                            {
                                fp.Write("{0}\n", txtline[ii]);
                            }
                            fp.Write("\n# User-Defined Fiber Section (Fiber)\n");
                            fp.Write("set pSection {0:d}\n", kMaterialIDOffSet +
                                j * kSectionIDOffSet + 5);
                            fp.Write("section Fiber $pSection {\n");

                            txtline = Regex.Split(
                                msbDoc.m_lstSections[j].m_strFiberSectionTclCodeSnippet,
                                "\r?\n");
                            // Fiber snippet lines are indented and placed inside the section Fiber
                            // braces, so the snippet must hold only fiber, patch and layer
                            // commands with balanced braces.
                            for (int ii = 0; ii < txtline.Count(); ii++)
                            {
                                fp.Write("    {0}\n", txtline[ii]);
                            }
                            fp.Write("}\n");
                        }
                        else if (msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature)
                        {
                            fp.Write("\n# User-Defined Moment-Curvature\n");
                            fp.Write("set pSection {0:d}\n", kMaterialIDOffSet +
                                j * kSectionIDOffSet + 5);

                            int nData = 0;
                            double[] ad = new double[1];
                            const int kMCurveMatIDOffSet = 2500;
                            // Moment-curvature materials use their own block 2500 + j*10. For j=1
                            // that is 2511 strong bending, 2512 weak bending, 2513 and 2514 shear,
                            // 2515 torsion and 2516 axial.
                            int aboutStrongAxis = kMCurveMatIDOffSet + j * kSectionIDOffSet;

                            int aboutWeakAxis = aboutStrongAxis + 1;
                            int gAs = aboutStrongAxis + 3;
                            // English input is converted with these factors. Only an SI source
                            // writes raw numbers, so any other unit value is treated like English.
                            string changeEIUnit = "/$inTom";
                            string changeMCurveUnit = "*$kipTokN*$ft*$inTom";
                            string changeGAUnit = "*$kipTokN";
                            string changeGJUnit = "*$kipTokN*$ft*$ft*$inTom*$inTom";
                            if (msbDoc.m_intUnit == (int)srcUnit.SI)
                            {
                                changeEIUnit = "";
                                changeMCurveUnit = "";
                                changeGAUnit = "";
                                changeGJUnit = "";
                            }

                            // about strong axis
                            if (!msbDoc.ConvertStringToNumbers(
                                msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutLong,
                                2, ref nData, ref ad))
                            {
                                MessageBox.Show("Error in processing user-defined moment-curvature data!",
                                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }
                            fp.Write("# E*Iy\n");
                            fp.Write("uniaxialMaterial MultiLinear {0:d} ", aboutStrongAxis + 1);
                            for (int i = 0; i < nData; i++)
                            {
                                // ad is read as nData pairs: curvature at 2i, moment at 2i+1.
                                fp.Write(" [expr {0:g}{1}]", ad[2 * i], changeEIUnit);
                                fp.Write(" [expr {0:g}{1}]", ad[2 * i + 1], changeMCurveUnit);
                            }
                            // One extra point extends the curve far past the last input. Curvature
                            // is scaled by 10000 and moment raised by 0.01 percent, so a last
                            // point of (0.002, 5000) adds (20, 5000.5). With nData 0 this index is
                            // ad[-2], which throws IndexOutOfRangeException.
                            fp.Write(" [expr {0:g}{1}] [expr {2:g}{3}]",
                                ad[2 * (nData - 1)] * 10000,
                                changeEIUnit,
                                ad[2 * (nData - 1) + 1] * 1.0001, changeMCurveUnit);
                            fp.Write("\n");

                            // about weak axis
                            if (msbDoc.m_lstSections[j].m_blDiffUserDefinedMomentCurvatureAboutTrans)
                            {
                                fp.Write("# E*Iz\n");
                                if (!msbDoc.ConvertStringToNumbers(
                                    msbDoc.m_lstSections[j].m_strUserDefinedMomentCurvatureAboutTrans,
                                    2, ref nData, ref ad))
                                {
                                    MessageBox.Show("Error in processing user-defined moment-curvature data!",
                                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                }
                                fp.Write("uniaxialMaterial MultiLinear {0:d} ", aboutStrongAxis + 2);
                                for (int i = 0; i < nData; i++)
                                {
                                    fp.Write(" [expr {0:g}{1}]", ad[2 * i], changeEIUnit);
                                    fp.Write(" [expr {0:g}{1}]", ad[2 * i + 1], changeMCurveUnit);
                                }
                                // The weak-axis extension raises the moment by only 0.0001
                                // percent, compared with 0.01 percent for the strong axis.
                                fp.Write(" [expr {0:g}{1}] [expr {2:g}{3}]",
                                    ad[2 * (nData - 1)] * 10000,
                                    changeEIUnit,
                                    ad[2 * (nData - 1) + 1] * 1.000001, changeMCurveUnit);
                                fp.Write("\n");
                                // Without separate weak-axis data, aboutWeakAxis stays strong+1,
                                // so My and Mz use the same material.
                                aboutWeakAxis = aboutStrongAxis + 2;
                            }

                            // shear
                            fp.Write("# G*Ay\n");
                            fp.Write("uniaxialMaterial Elastic {0:d}  [expr {1:e}{2}]\n",
                                aboutStrongAxis + 3,
                                msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutLong,
                                changeGAUnit);
                            if (msbDoc.m_lstSections[j].m_blDiffUserDefinedShearRigidityAboutTrans)
                            {
                                fp.Write("# G*Az\n");
                                fp.Write("uniaxialMaterial Elastic {0:d} [expr {1:e}{2}]\n",
                                    aboutStrongAxis + 4,
                                    msbDoc.m_lstSections[j].m_dbUserDefinedShearRigidityAboutTrans,
                                    changeGAUnit);
                                // Without separate transverse shear data, gAs stays strong+3, so
                                // Vz and Vy use the same material.
                                gAs = aboutStrongAxis + 4;
                            }

                            // torsion
                            fp.Write("# G*Jx\n");
                            fp.Write("uniaxialMaterial Elastic {0:d} [expr {1:e}{2}]\n",
                                aboutStrongAxis + 5,
                                msbDoc.m_lstSections[j].m_dbUserDefinedTorsionalRigidity,
                                changeGJUnit);

                            // axial rigidity
                            fp.Write("# E*A\n");
                            fp.Write("uniaxialMaterial Elastic {0:d} [expr {1:e}{2}]\n",
                                aboutStrongAxis + 6,
                                msbDoc.m_lstSections[j].m_dbUserDefinedAxialRigidity,
                                changeGAUnit);

                            // aggregator
                            fp.Write("eval \"section Aggregator $pSection {0} {6:d} P {1:d} Mz {2:d} My {5:d} T {4:d} Vz {3:d} Vy\"\n",
                                "", aboutStrongAxis + 1, aboutWeakAxis, aboutStrongAxis + 3,
                                gAs, aboutStrongAxis + 5, aboutStrongAxis + 6);
                        }
                        else if (msbDoc.m_lstSections[j].m_intColumnCrossSectionType == (int)eSection.eCircular ||
                            msbDoc.m_lstSections[j].m_intColumnCrossSectionType == (int)eSection.eOctagonal ||
                            msbDoc.m_lstSections[j].m_intColumnCrossSectionType == (int)eSection.eHexagonal)
                        {
                            fp.Write("set pSection {0:d}\n", kMaterialIDOffSet +
                                j * kSectionIDOffSet + 5);
                            if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eCircular)
                            {
                                fp.Write("# circular column\n");
                            }
                            else if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eOctagonal)
                            {
                                fp.Write("# octagonal column\n");
                            }
                            else
                            {
                                fp.Write("# hexagonal column\n");
                            }

                            fp.Write("section Fiber $pSection {\n");

                            // patch circ takes subdivisions around and through the radius, then
                            // centre, inner and outer radius, and start and end angles. The core
                            // is split into a disc to half the core radius and a ring beyond it,
                            // so each can have its own mesh counts.
                            string pCorePatch = "    patch circ $coreTag {0:d} {1:d} 0. 0. [expr {2:e}{3}] [expr {4:e}{5}] {6:e} {7:e}\n";
                            string pCoverPatch = "    patch circ $coverTag {0:d} {1:d} 0. 0. [expr {2:e}{3}] [expr {4:e}{5}] {6:e} {7:e}\n";
                            string pSteelLayer;
                            if (msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                (int)eSteelMat.steel01
                                && msbDoc.m_lstSections[j].m_intSteelMaterialType <=
                                (int)eSteelMat.reinforcing)
                            {
                                pSteelLayer =
                                    "    layer circ $steelTag2 {0:d} [expr {1:e}{2}{3}] 0. 0. [expr {4:e}{5}] {6:e} {7:e}\n";
                            }
                            else
                            {
                                pSteelLayer =
                                    "    layer circ $steelTag {0:d} [expr {1:e}{2}{3}] 0. 0. [expr {4:e}{5}] {6:e} {7:e}\n";
                            }

                            fp.Write(pCorePatch,
                                msbDoc.m_intNumSubdivCirc_CoreInnerLayer,
                                msbDoc.m_intNnumSubdivRad_CoreInnerLayer,
                                0.0,
                                pLength,
                                msbDoc.m_lstSections[j].
                                m_dbCircularCoreExternalRadius
                                / 2,
                                pLength,
                                0.0,
                                360.0);
                            fp.Write(pCorePatch,
                                msbDoc.m_intNumSubdivCirc_CoreOuterLayer,
                                msbDoc.m_intNnumSubdivRad_CoreOuterLayer,
                                msbDoc.m_lstSections[j].
                                m_dbCircularCoreExternalRadius
                                / 2,
                                pLength,
                                msbDoc.m_lstSections[j].
                                m_dbCircularCoreExternalRadius,
                                pLength,
                                0.0,
                                360.0);

                            // Only circular sections get a cover ring. Octagonal and hexagonal
                            // cover is built from quads between the circle iR and the polygon.
                            if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eCircular)
                            {
                                fp.Write(pCoverPatch,
                                    msbDoc.m_intNumSubdivCirc_Cover,
                                    msbDoc.m_intNnumSubdivRad_Cover,
                                    msbDoc.m_lstSections[j].m_dbCircularCoverInternalRadius,
                                    pLength,
                                    msbDoc.m_lstSections[j].
                                    m_dbCircularCoverExternalRadius,
                                    pLength,
                                    0.0,
                                    360.0);
                            }
                            else if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eOctagonal)
                            {
                                fp.Write("\tset iR [expr {0:g}{1}]\n",
                                    msbDoc.m_lstSections[j].m_dbCircularCoverInternalRadius,
                                    pLength);
                                fp.Write("\tset R [expr {0:g}{1}]\n",
                                    msbDoc.m_lstSections[j].m_dbCircularCoverExternalRadius,
                                    pLength);
                                fp.Write("\tset pi [expr acos(-1.0)]\n");
                                fp.Write("\tset skewA 0.0; # Skew angle already included in geomTransf. [expr {0:g}/180.0*$pi]\n", msbDoc.m_dbGlobalSkewAngle);
                                fp.Write("\tset numSlices 8\n");
                                fp.Write("\tset numSubdivIJ 1\n");
                                fp.Write("\tset numSubdivJK 2\n");
                                fp.Write("\tfor {set i 0} {$i < 8} {incr i 1} {\n");
                                // Octagon corners lie at pi/8 + i*pi/4, and R is the distance to
                                // each flat face. The outer radius R/cos(pi/8 - j*phi) is 1.0824*R
                                // at the corner (j 0) and exactly R at mid-face (j 4). endAngle is
                                // set but not read.
                                fp.Write("\t\tset startAngle [expr $i*$pi/4+$pi/8]\n");
                                fp.Write("\t\tset endAngle [expr $i*$pi/4+$pi/4]\n");
                                fp.Write("\t\tfor {set j 0} {$j < $numSlices} {incr j 1} {\n");
                                fp.Write("\t\t\tset phi [expr $pi/4/$numSlices]\n");
                                fp.Write("\t\t\tset sita1 [expr $startAngle + $j*$phi]\n");
                                fp.Write("\t\t\tset sita2 [expr $sita1 + $phi]\n");
                                // Vertices go inner at sita2, inner at sita1, outer at sita1,
                                // outer at sita2. That order is counterclockwise, as patch quadr
                                // requires. Example: sita 0 to 90, radii 1 and 2 give a positive
                                // shoelace area of 3.
                                fp.Write("\t\t\tset yI [expr $iR*cos($sita2)]\n");
                                fp.Write("\t\t\tset zI [expr $iR*sin($sita2)]\n");
                                fp.Write("\t\t\tset yJ [expr $iR*cos($sita1)]\n");
                                fp.Write("\t\t\tset zJ [expr $iR*sin($sita1)]\n");
                                fp.Write("\t\t\tset oR1 [expr $R/cos($pi/8.0 - $j*$phi)]\n");
                                fp.Write("\t\t\tset oR2 [expr $R/cos($pi/8.0 - ($j+1)*$phi)]\n");
                                fp.Write("\t\t\tset yK [expr $oR1*cos($sita1)]\n");
                                fp.Write("\t\t\tset zK [expr $oR1*sin($sita1)]\n");
                                fp.Write("\t\t\tset yL [expr $oR2*cos($sita2)]\n");
                                fp.Write("\t\t\tset zL [expr $oR2*sin($sita2)]\n");
                                fp.Write("\t\t\tset yIs [expr $yI*cos(-$skewA)-$zI*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zIs [expr $yI*sin(-$skewA)+$zI*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yJs [expr $yJ*cos(-$skewA)-$zJ*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zJs [expr $yJ*sin(-$skewA)+$zJ*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yKs [expr $yK*cos(-$skewA)-$zK*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zKs [expr $yK*sin(-$skewA)+$zK*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yLs [expr $yL*cos(-$skewA)-$zL*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zLs [expr $yL*sin(-$skewA)+$zL*cos(-$skewA)]\n");
                                fp.Write("\n");
                                fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yIs $zIs $yJs $zJs $yKs $zKs $yLs $zLs\n");
                                fp.Write("\t\t}\n");
                                fp.Write("\t}\n");
                            }
                            else if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eHexagonal)
                            {
                                fp.Write("\tset iR [expr {0:g}{1}]\n",
                                    msbDoc.m_lstSections[j].m_dbCircularCoverInternalRadius,
                                    pLength);
                                fp.Write("\tset R [expr {0:g}{1}]\n",
                                    msbDoc.m_lstSections[j].m_dbCircularCoverExternalRadius,
                                    pLength);
                                fp.Write("\tset pi [expr acos(-1.0)]\n");
                                fp.Write("\tset skewA 0.0; # Skew angle already included in geomTransf. [expr {0:g}/180.0*$pi]\n", msbDoc.m_dbGlobalSkewAngle);
                                fp.Write("\tset numSlices 8\n");
                                fp.Write("\tset numSubdivIJ 1\n");
                                fp.Write("\tset numSubdivJK 2\n");
                                fp.Write("\tfor {set i 0} {$i < 6} {incr i 1} {\n");
                                // Same construction as the octagon with six faces. Corners lie at
                                // pi/6 + i*pi/3, and the corner radius is R/cos(pi/6) = 1.1547*R.
                                fp.Write("\t\tset startAngle [expr $i*$pi/3+$pi/6]\n");
                                fp.Write("\t\tset endAngle [expr $i*$pi/3+$pi/3]\n");
                                fp.Write("\t\tfor {set j 0} {$j < $numSlices} {incr j 1} {\n");
                                fp.Write("\t\t\tset phi [expr $pi/3/$numSlices]\n");
                                fp.Write("\t\t\tset sita1 [expr $startAngle + $j*$phi]\n");
                                fp.Write("\t\t\tset sita2 [expr $sita1 + $phi]\n");
                                fp.Write("\t\t\tset yI [expr $iR*cos($sita2)]\n");
                                fp.Write("\t\t\tset zI [expr $iR*sin($sita2)]\n");
                                fp.Write("\t\t\tset yJ [expr $iR*cos($sita1)]\n");
                                fp.Write("\t\t\tset zJ [expr $iR*sin($sita1)]\n");
                                fp.Write("\t\t\tset oR1 [expr $R/cos($pi/6.0 - $j*$phi)]\n");
                                fp.Write("\t\t\tset oR2 [expr $R/cos($pi/6.0 - ($j+1)*$phi)]\n");
                                fp.Write("\t\t\tset yK [expr $oR1*cos($sita1)]\n");
                                fp.Write("\t\t\tset zK [expr $oR1*sin($sita1)]\n");
                                fp.Write("\t\t\tset yL [expr $oR2*cos($sita2)]\n");
                                fp.Write("\t\t\tset zL [expr $oR2*sin($sita2)]\n");
                                fp.Write("\t\t\tset yIs [expr $yI*cos(-$skewA)-$zI*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zIs [expr $yI*sin(-$skewA)+$zI*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yJs [expr $yJ*cos(-$skewA)-$zJ*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zJs [expr $yJ*sin(-$skewA)+$zJ*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yKs [expr $yK*cos(-$skewA)-$zK*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zKs [expr $yK*sin(-$skewA)+$zK*cos(-$skewA)]\n");
                                fp.Write("\t\t\tset yLs [expr $yL*cos(-$skewA)-$zL*sin(-$skewA)]\n");
                                fp.Write("\t\t\tset zLs [expr $yL*sin(-$skewA)+$zL*cos(-$skewA)]\n");
                                fp.Write("\n");
                                fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yIs $zIs $yJs $zJs $yKs $zKs $yLs $zLs\n");
                                fp.Write("\t\t}\n");
                                fp.Write("\t}\n");
                            }
                            else
                            {
                                // Unreachable for the three types tested above. It returns false
                                // after part of the section has already been written.
                                MessageBox.Show("Wrong column cross section type!",
                                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }

                            // Bar area gets the length suffix twice because it is an area. Bars
                            // start at 360/n and end at 360, so n bars are spaced evenly with none
                            // repeated at 0 and 360. Example: 12 bars at 30, 60 ... 360. With zero
                            // bars the double division writes infinity.
                            fp.Write(pSteelLayer,
                                msbDoc.m_lstSections[j].m_intCircularNumOfReinforcingBars,
                                msbDoc.m_lstSections[j].m_dbCircularAreaOfIndividualBar,
                                pLength,
                                pLength,
                                msbDoc.m_lstSections[j].
                                m_dbCircularReinforcingRadius,
                                pLength,
                                360.0 / msbDoc.m_lstSections[j].
                                m_intCircularNumOfReinforcingBars,
                                360.0);

                            fp.Write("}\n");

                            /* Jacketed section */
                            if (msbDoc.m_lstSections[j].
                                m_intColumnCrossSectionType == (int)eSection.eCircular)
                            {
                                if (msbDoc.m_lstSections[j].m_blActivateSteelJacket)
                                {
                                    fp.Write("\n");
                                    fp.Write("# Steel Jacket\n");
                                    fp.Write("\t# define circular fiber section for jacketed portion\n");
                                    fp.Write("set pSectionj {0:d}\n", kMaterialIDOffSet +
                                        500
                                        + j * kSectionIDOffSet + 5);
                                    fp.Write("set pSectionjcore {0:d}\n", kMaterialIDOffSet +
                                        500
                                        + j * kSectionIDOffSet + 6);
                                    // Every value this section needs is set inside the proc body,
                                    // because a Tcl proc sees only its parameters and its own
                                    // locals. This section's numbers are baked into the body text,
                                    // so each jacketed section redefines jacketSection. The calls
                                    // below must therefore come before the next section redefines
                                    // it.
                                    fp.Write("proc jacketSection {pSectionj longReinforcement coreTag coverTag steelTag2 jacketSteelTag2 inTom} {\n");
                                    fp.Write("set rebar [expr {0:g}]\n",
                                        msbDoc.m_lstSections[j].
                                        m_intLongitudinalBarSizeNumber * 1.0);
                                    fp.Write("set trans_bar [expr {0:g}]\n",
                                        msbDoc.m_lstSections[j].m_intTransverseBarSizeNumber * 1.0);
                                    fp.Write("set Dcol [expr {0:g}{1}]\n",
                                        msbDoc.m_lstSections[j].
                                        m_dbColumnDiameter, pLength);
                                    fp.Write("set ro [expr $Dcol/2.0]\n");
                                    fp.Write("set numBars {0:d}\n",
                                        msbDoc.m_lstSections[j].
                                        m_intNumLongitudinalBars);
                                    fp.Write("set barArea [expr {0:g}{1}{2}]\n",
                                        msbDoc.m_lstSections[j].
                                        m_dbCircularAreaOfIndividualBar, pLength, pLength);
                                    // Cover, bar diameters (size/8 * 0.0254) and grout are fixed
                                    // in metres inside the proc. Only Dcol, barArea and tj pass
                                    // through pLength.
                                    fp.Write("set cover 0.0381; # Use SI units in FE analysis.\n");
                                    fp.Write("set db [expr $rebar/8.0*0.0254]\n");
                                    fp.Write("set ri [expr $ro-$cover-($db/2.0)-($trans_bar/8.0*0.0254)/2]\n");
                                    fp.Write("set ric [expr $ro-$cover-($trans_bar/8.0*0.0254)/2]\n");
                                    fp.Write("set grout 0.0635; # m\n");
                                    fp.Write("# define circular fiber section\n");
                                    fp.Write("set nfCoreT 20\n");
                                    fp.Write("set nfCoreR 5\n");
                                    fp.Write("set nfCoverT 20\n");
                                    fp.Write("set nfCoverR 1\n");
                                    fp.Write("\tset tj [expr {0:g}{1}]\n",
                                        msbDoc.m_lstSections[j].
                                        m_dbSteelJacketThickness
                                        , pLength);
                                    fp.Write("\t#set Dcyl [expr $Dcol+2.0*$tj+2.0*$grout]\n");
                                    // Dcyl equals the column diameter, so the jacket of thickness
                                    // tj takes the outer tj of the section. rij = (Dcyl - 2tj)/2
                                    // is its inner radius.
                                    fp.Write("\tset Dcyl [expr $Dcol]\n");
                                    fp.Write("\tset coreTagj $coreTag\n");
                                    fp.Write("\tset coverTagj $coverTag\n");
                                    string strSteelTagArg = "$steelTag2";
                                    string strJacketSteelTagArg = "$jacketSteelTag2";
                                    if (msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                        (int)eSteelMat.steel01
                                        && msbDoc.m_lstSections[j].m_intSteelMaterialType <=
                                        (int)eSteelMat.reinforcing)
                                    {
                                        fp.Write("\tset steelTagj $steelTag2\n");
                                    }
                                    else
                                    {
                                        // Inside the proc, $steelTag2 is the parameter, not the
                                        // global variable, so both branches write the same line.
                                        // The caller picks the real tag through strSteelTagArg.
                                        // That is the plain $steelTag when no MinMax wrapper was
                                        // created for this section.
                                        fp.Write("\tset steelTagj $steelTag2\n");
                                        strSteelTagArg = "$steelTag";
                                    }

                                    if (msbDoc.m_lstSections[j].
                                        m_intColumnCrossSectionType ==
                                        (int)eSection.eCircular
                                        &&
                                        msbDoc.m_lstSections[j].m_blActivateSteelJacket
                                        &&
                                        msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers)
                                    {
                                        if (msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                            (int)eSteelMat.steel01
                                            &&
                                            msbDoc.m_lstSections[j].m_intSteelMaterialType <=
                                            (int)eSteelMat.reinforcing)
                                        {
                                            fp.Write("\tset jacketSteelTagj $jacketSteelTag2\n");
                                        }
                                        else
                                        {
                                            // Same as the longitudinal steel: $jacketSteelTag2
                                            // here is the proc parameter. The wrapped or unwrapped
                                            // jacket tag is chosen by strJacketSteelTagArg in the
                                            // call.
                                            fp.Write("\tset jacketSteelTagj $jacketSteelTag2\n");
                                            strJacketSteelTagArg = "$jacketSteelTag";
                                        }
                                    }
                                    fp.Write("\tsection Fiber $pSectionj {\n");
                                    fp.Write("\t\t# Define the jacket steel\n");
                                    fp.Write("\t\tset rij [expr ($Dcyl-2.0*$tj)/2.0]\n");
                                    fp.Write("\t\tset roj [expr $Dcyl/2.0]\n");
                                    fp.Write("\t\t# Define the inner core patch\n");
                                    fp.Write("\t\tpatch circ [expr $coreTagj]  [expr $nfCoreT/2] [expr $nfCoreR/2]  0.0 0.0  0.0 [expr $ric/2.0]  0.0 360.0\n");
                                    fp.Write("\t\t\tputs \"patch circ [expr $coreTagj]  [expr $nfCoreT/2] [expr $nfCoreR/2]  0.0 0.0  0.0 [expr $ric/2.0]  0.0 360.0\"\n");
                                    fp.Write("\t\t\n");
                                    fp.Write("\t\t# Define the outer core patch\n");
                                    fp.Write("\t\tpatch circ [expr $coreTagj]  $nfCoreT $nfCoreR  0.0 0.0  [expr $ric/2.0] $ric  0.0 360.0\n");
                                    fp.Write("\t\t\tputs \"patch circ [expr $coreTagj]  $nfCoreT $nfCoreR  0.0 0.0  [expr $ric/2.0] $ric  0.0 360.0\"\n");
                                    fp.Write("\t\t\n");
                                    fp.Write("\t\t# Define the cover patch (Use core for cover)\n");
                                    // The band between ric and rij uses the core material. The
                                    // same patch with the cover material remains commented out.
                                    fp.Write("\t\tpatch circ [expr $coreTagj] $nfCoverT $nfCoverR 0.0 0.0 $ric $rij 0.0 360.0\n");
                                    fp.Write("\t\t\tputs \"patch circ [expr $coreTagj] $nfCoverT $nfCoverR 0.0 0.0 $ric $rij 0.0 360.0\"\n");
                                    fp.Write("\t\t#patch circ [expr $coverTagj] $nfCoverT $nfCoverR 0.0 0.0 $ric $rij 0.0 360.0\n");
                                    fp.Write("\t\t\t#puts \"patch circ [expr $coverTagj] $nfCoverT $nfCoverR 0.0 0.0 $ric $rij 0.0 360.0\"\n");
                                    fp.Write("\t\t\n");
                                    fp.Write("\t\t# Define the reinforcing layer\n");
                                    fp.Write("\t\tset theta [expr 360.0/$numBars]\n");
                                    fp.Write("\t\t#layer circ $steelTagj $numBars $barArea 0.0 0.0 $ri 0.0 [expr 360.0-$theta]\n");
                                    // Bars run from theta to 360, which avoids a duplicate bar at
                                    // 0 and 360.
                                    fp.Write("\t\tlayer circ $steelTagj $numBars $barArea 0.0 0.0 $ri $theta 360.0\n");
                                    fp.Write("\t\t#\tputs \"layer circ $steelTagj $numBars $barArea 0.0 0.0 $ri 0.0 [expr 360.0-$theta]\"\n");
                                    fp.Write("\t\t\tputs \"layer circ $steelTagj $numBars $barArea 0.0 0.0 $ri $theta 360.0\"\n");
                                    fp.Write("\t\t\n");
                                    fp.Write("\t\t# Define the jacket steel\n");
                                    fp.Write("\t\tif {$longReinforcement == 1} {\n");
                                    fp.Write("\t\t    patch circ $jacketSteelTagj $nfCoverT $nfCoverR 0.0 0.0 $rij $roj 0.0 360.0\n");
                                    fp.Write("\t\t\t    puts \"patch circ $jacketSteelTagj $nfCoverT $nfCoverR 0.0 0.0 $rij $roj 0.0 360.0\"\n");
                                    fp.Write("      }\n");
                                    fp.Write("\t\t\n");
                                    fp.Write("  }\n");
                                    fp.Write("}\n");
                                    if (msbDoc.m_lstSections[j].m_blActivateSteelJacket
                                        &&
                                        msbDoc.m_lstSections[j].m_blConsiderJacketAsFibers)
                                    {
                                        // A longReinforcement of 1 adds the jacket steel ring
                                        // between rij and roj. The 0 form skips that ring, so the
                                        // jacket tag argument is passed as 0 and never read.
                                        fp.Write
                                            ("\njacketSection $pSectionj 1 $coreTag $coverTag {0} {1} $inTom\n\n", strSteelTagArg, strJacketSteelTagArg);
                                    }
                                    else
                                    {
                                        fp.Write
                                            ("\njacketSection $pSectionj 0 $coreTag $coverTag {0} 0 $inTom\n\n", strSteelTagArg);
                                    }
                                    // The core section is always built with longReinforcement 0,
                                    // so it never has the jacket ring. It is aggregated below
                                    // under the +7 tag as the core-only companion of the jacketed
                                    // section.
                                    fp.Write("\njacketSection $pSectionjcore 0 $coreTag $coverTag {0} 0 $inTom\n\n", strSteelTagArg);
                                }
                            }
                        }
                        else if (msbDoc.m_lstSections[j].
                            m_intColumnCrossSectionType == (int)eSection.eRect)
                        {
                            fp.Write("set pSection {0:d}\n", kMaterialIDOffSet +
                                j * kSectionIDOffSet
                                + 5);
                            fp.Write("# rectangular column\n");
                            fp.Write("\n");
                            fp.Write("set Dl [expr {0:g}{1}]\n", msbDoc.m_lstSections[j].
                                m_dbRecColumnTransverseWidth, pLength);
                            fp.Write("set Dt [expr {0:g}{1}]\n", msbDoc.m_lstSections[j].
                                m_dbRecColumnLongitudinalWidth, pLength);
                            fp.Write("set numBars {0:d}\n", msbDoc.m_lstSections[j].
                                m_intRecColumnNumberOfBars);
                            // Rectangular cover is 0.0762 for SI sources and 3 lengths through
                            // pLength otherwise. The transverse bar diameter dbt is always in
                            // metres (size/8 * 0.0254).
                            if (msbDoc.m_intUnit == (int)srcUnit.SI)
                            {
                                fp.Write("set cover 0.0762\n");
                            }
                            else
                            {
                                fp.Write("set cover [expr 3{0}]\n", pLength);
                            }

                            fp.Write("set barArea [expr {0:g}{1}{2}]\n", msbDoc.m_lstSections[j].
                                m_dbCircularAreaOfIndividualBar, pLength, pLength);
                            fp.Write("set trans_bar [expr {0:g}]\n", msbDoc.m_lstSections[j].
                                m_intRecColumnTransverseBarNumber * 1.0);
                            fp.Write("set dbt [expr $trans_bar/8.0*0.0254]\n");
                            fp.Write("# gross dimensions to center of transverse bar\n");
                            // dcl and dct measure to the centre of the transverse bar: width minus
                            // both covers minus one bar diameter.
                            fp.Write("set dcl [expr $Dl-2.0*$cover-$dbt]\n");
                            fp.Write("set dct [expr $Dt-2.0*$cover-$dbt]\n");
                            fp.Write("   # define Rectangular fiber section\n");
                            fp.Write("    \n");
                            fp.Write("\t# The distance from the section z-axis to the edge of the cover concrete\n");
                            fp.Write("\t# in the positive y direction\n");
                            // y runs along Dt (longitudinal width) and z along Dl (transverse
                            // width).
                            fp.Write("\tset coverY [expr $Dt/2.0]\n");
                            fp.Write("\n");
                            fp.Write("\t# The distance from the section y-axis to the edge of the cover concrete\n");
                            fp.Write("\t# in the positive z direction\n");
                            fp.Write("\tset coverZ [expr $Dl/2.0]\n");
                            fp.Write("\n");
                            fp.Write("\t# The negative values of the two above\n");
                            fp.Write("\tset ncoverY [expr -$coverY]\n");
                            fp.Write("\tset ncoverZ [expr -$coverZ]\n");
                            fp.Write
                            ("\n");
                            fp.Write
                            ("\t# Determine the corresponding values from the respective axes to the\n");
                            fp.Write
                            ("\t# edge of the core concrete\n");
                            fp.Write("\tset coreY [expr $coverY-$cover]\n");
                            fp.Write
                            ("\tset coreZ [expr $coverZ-$cover]\n");
                            fp.Write
                            ("\tset ncoreY [expr -$coreY]\n");
                            fp.Write("\tset ncoreZ [expr -$coreZ]\n");
                            fp.Write
                            ("\t\n");

                            fp.Write("\t# nfCoreY - number of fibers in the core patch in the y direction (Dt)\n");
                            fp.Write("   # nfCoreZ - number of fibers in the core patch in the z direction (Dl)\n");
                            fp.Write("   # nfCoverY - number of fibers in the cover patches with long sides in the y direction\n");
                            fp.Write("   # nfCoverZ - number of fibers in the cover patches with long sides in the z direction\n");
                            fp.Write("    set nfCoreY 18\n");
                            fp.Write("   set nfCoreZ 12\n");
                            fp.Write("   set nfCoverY 18\n");
                            fp.Write("   set nfCoverZ 12\n");
                            fp.Write("  set nfCover 2\n");
                            fp.Write("\n");

                            fp.Write("\tset pi [expr acos(-1.0)]\n");
                            fp.Write("\tset skewA 0.0; # Skew angle already included in geomTransf. [expr {0:g}/180.0*$pi]\n", msbDoc.m_dbGlobalSkewAngle);
                            fp.Write("\tproc rotatexy {x y sita} {\n");
                            fp.Write("\t\tset xp [expr $x*cos($sita)-$y*sin($sita)]\n");
                            fp.Write("\t\tset yp [expr $x*sin($sita)+$y*cos($sita)]\n");
                            // rotatexy returns a two-element list. The eval in the patch and layer
                            // lines flattens $pI and the other points into separate y and z words,
                            // because patch quadr and layer straight need each coordinate as its
                            // own argument.
                            fp.Write("\t\teval \"set xyp {$xp $yp}\"\n");
                            fp.Write("\t\treturn $xyp\n");
                            fp.Write("\t}\n");
                            fp.Write("\n");

                            fp.Write("section Fiber $pSection {\n");
                            fp.Write("\t# Define the core patch\n");
                            // skewA is fixed at 0 because skew is already applied through the
                            // 1301-series geomTransf. The rotations are therefore identity and
                            // remain only as a hook; the global skew value appears only inside the
                            // Tcl comment.
                            fp.Write("\tset pI [rotatexy $ncoreY $coreZ -$skewA]\n");
                            fp.Write("\tset pJ [rotatexy $ncoreY $ncoreZ -$skewA]\n");
                            fp.Write("\tset pK [rotatexy $coreY $ncoreZ -$skewA]\n");
                            fp.Write("\tset pL [rotatexy $coreY $coreZ -$skewA]\n");
                            fp.Write("\teval \"patch quadr $coreTag $nfCoreZ $nfCoreY $pI $pJ $pK $pL\"\n");
                            fp.Write("\t  \n");
                            fp.Write("\t# Define the four cover patches\n");
                            fp.Write
                            ("\tset pI [rotatexy $ncoverY $coverZ -$skewA]\n");
                            fp.Write("\tset pJ [rotatexy $ncoreY $coreZ -$skewA]\n");
                            fp.Write("\tset pK [rotatexy $coreY $coreZ -$skewA]\n");
                            fp.Write("\tset pL [rotatexy $coverY $coverZ -$skewA]\n");
                            fp.Write
                            ("\teval \"patch quadr $coverTag $nfCover $nfCoverY $pI $pJ $pK $pL\"\n");
                            fp.Write
                            ("\tset pI [rotatexy $ncoreY $ncoreZ -$skewA]\n");
                            fp.Write
                            ("\tset pJ [rotatexy $ncoverY $ncoverZ -$skewA]\n");
                            fp.Write("\tset pK [rotatexy $coverY $ncoverZ -$skewA]\n");
                            fp.Write("\tset pL [rotatexy $coreY $ncoreZ -$skewA]\n");
                            fp.Write
                            ("\teval \"patch quadr $coverTag $nfCover $nfCoverY $pI $pJ $pK $pL\"\n");
                            fp.Write
                            ("\tset pI [rotatexy $ncoverY $coverZ -$skewA]\n");
                            fp.Write
                            ("\tset pJ [rotatexy $ncoverY $ncoverZ -$skewA]\n");
                            fp.Write
                            ("\tset pK [rotatexy $ncoreY $ncoreZ -$skewA]\n");
                            fp.Write
                            ("\tset pL [rotatexy $ncoreY $coreZ -$skewA]\n");
                            fp.Write
                            ("\teval \"patch quadr $coverTag $nfCoverZ $nfCover $pI $pJ $pK $pL\"\n");
                            fp.Write
                            ("\tset pI [rotatexy $coreY $coreZ -$skewA]\n");
                            fp.Write("\tset pJ [rotatexy $coreY $ncoreZ -$skewA]\n");
                            fp.Write
                            ("\tset pK [rotatexy $coverY $ncoverZ -$skewA]\n");
                            fp.Write("\tset pL [rotatexy $coverY $coverZ -$skewA]\n");
                            fp.Write
                            ("\teval \"patch quadr $coverTag $nfCoverZ $nfCover $pI $pJ $pK $pL\"\n");
                            fp.Write("\t\n");
                            fp.Write("\t# Define the steel along constant values of y (in the z direction)\n");
                            // Bars per z-running face are apportioned by that face's share of the
                            // core perimeter. With numBars 20, dcl 1.0 and dct 1.5:
                            // round(20*1.0/5.0) = 4 bars on each of the two faces, corners
                            // included.
                            fp.Write("\tset numBarFace [expr int(round($numBars*$dcl/(2.0*$dct+2.0*$dcl)))]\n");
                            if (msbDoc.m_lstSections[j].
                                m_intSteelMaterialType >=
                                (int)
                                eSteelMat.steel01
                                &&
                                msbDoc.m_lstSections[j].
                                m_intSteelMaterialType <=
                                (int)
                                eSteelMat.reinforcing)
                            {
                                fp.Write
                                    ("\tset pI [rotatexy $ncoreY $coreZ -$skewA]\n");
                                fp.Write
                                    ("\tset pJ [rotatexy $ncoreY $ncoreZ -$skewA]\n");
                                fp.Write
                                    ("\teval \"layer straight $steelTag2 $numBarFace $barArea $pI $pJ\"\n");
                                fp.Write
                                    ("\tset pI [rotatexy $coreY $coreZ -$skewA]\n");
                                fp.Write
                                    ("\tset pJ [rotatexy $coreY $ncoreZ -$skewA]\n");
                                fp.Write
                                    ("\teval \"layer straight $steelTag2 $numBarFace $barArea $pI $pJ\"\n");
                            }
                            else
                            {
                                fp.Write
                                    ("\tset pI [rotatexy $ncoreY $coreZ -$skewA]\n");
                                fp.Write
                                    ("\tset pJ [rotatexy $ncoreY $ncoreZ -$skewA]\n");
                                fp.Write
                                    ("\teval \"layer straight $steelTag $numBarFace $barArea $pI $pJ\"\n");
                                fp.Write
                                    ("\tset pI [rotatexy $coreY $coreZ -$skewA]\n");
                                fp.Write
                                    ("\tset pJ [rotatexy $coreY $ncoreZ -$skewA]\n");
                                fp.Write
                                    ("\teval \"layer straight $steelTag $numBarFace $barArea $pI $pJ\"\n");
                            }

                            fp.Write
                            ("\t\n");
                            fp.Write
                            ("\t# Determine the spacing for the remaining bars in the y direction\n");
                            // The remaining bars are split between the other two faces. Tcl
                            // integer division truncates an odd remainder, so the total placed can
                            // be one less than numBars. With the numbers above, (20-8)/2 = 6 per
                            // face.
                            fp.Write
                            ("\tset numBarRem [expr ($numBars - 2*$numBarFace)/2]\n");
                            // The corner bars already exist, so the spacing divides the core
                            // height into numBarRem+1 gaps. The layer then starts and ends one
                            // spacing in from each corner. Example: core height 1.5, 6 bars gives
                            // 1.5/7 = 0.214.
                            fp.Write
                            ("\tset spacingY [expr ($coreY-$ncoreY)/($numBarRem+1)]\n");
                            fp.Write
                            ("\t\n");
                            fp.Write
                            ("\t# Define remaining steel in the y direction\n");
                            if (msbDoc.m_lstSections[j].
                                m_intSteelMaterialType >=
                                (int)
                                eSteelMat.steel01
                                &&
                                msbDoc.m_lstSections[j].
                                m_intSteelMaterialType <=
                                (int)
                                eSteelMat.reinforcing)
                            {
                                fp.Write("\tset pI [rotatexy [expr $coreY-$spacingY] $coreZ -$skewA]\n");
                                fp.Write("\tset pJ [rotatexy [expr $ncoreY+$spacingY] $coreZ -$skewA]\n");
                                fp.Write("\teval \"layer straight $steelTag2 $numBarRem $barArea $pI $pJ\"\n");
                                fp.Write("\tset pI [rotatexy [expr $coreY-$spacingY] $ncoreZ -$skewA]\n");
                                fp.Write("\tset pJ [rotatexy [expr $ncoreY+$spacingY] $ncoreZ -$skewA]\n");
                                fp.Write("\teval \"layer straight $steelTag2 $numBarRem $barArea $pI $pJ\"\n");
                            }
                            else
                            {
                                fp.Write("\tset pI [rotatexy [expr $coreY-$spacingY] $coreZ -$skewA]\n");
                                fp.Write("\tset pJ [rotatexy [expr $ncoreY+$spacingY] $coreZ -$skewA]\n");
                                fp.Write("\teval \"layer straight $steelTag $numBarRem $barArea $pI $pJ\"\n");
                                fp.Write("\tset pI [rotatexy [expr $coreY-$spacingY] $ncoreZ -$skewA]\n");
                                fp.Write("\tset pJ [rotatexy [expr $ncoreY+$spacingY] $ncoreZ -$skewA]\n");
                                fp.Write("\teval \"layer straight $steelTag $numBarRem $barArea $pI $pJ\"\n");
                            }

                            fp.Write
                            ("}\n");
                        }
                        else if (msbDoc.m_lstSections[j].
                            m_intColumnCrossSectionType == (int)eSection.eOblong)
                        {
                            fp.Write("set pSection {0:d}\n", kMaterialIDOffSet +
                                j * kSectionIDOffSet + 5);
                            fp.Write("# Oblong section\n");
                            fp.Write("section Fiber $pSection {\n");

                            string pCorePatch = "    patch circ $coreTag {0:d} {1:d} [expr {2:g}{3}] [expr {4:g}{5}] [expr {6:g}{7}] [expr {8:g}{9}] {10:g} {11:g}\n";
                            string pSteelLayer;
                            if (msbDoc.m_lstSections[j].m_intSteelMaterialType >=
                                (int)eSteelMat.steel01 &&
                                msbDoc.m_lstSections[j].m_intSteelMaterialType <= (int)eSteelMat.reinforcing)
                            {
                                pSteelLayer =
                                    "    layer circ $steelTag2 {0:d} [expr {1:g}{2}{3}] [expr {4:g}{5}] [expr {6:g}{7}] [expr {8:g}{9}] {10:g} {11:g}\n";
                            }
                            else
                            {
                                pSteelLayer =
                                    "    layer circ $steelTag {0:d} [expr {1:g}{2}{3}] [expr {4:g}{5}] [expr {6:g}{7}] [expr {8:g}{9}] {10:g} {11:g}\n";
                            }

                            // jacketThickness serves as the cover depth here. It is 2 in English
                            // units, or 2*inTom otherwise. The core is the section minus this
                            // depth on each side.
                            double jacketThickness = 2.0 * msbDoc.inTom;
                            if (msbDoc.m_intUnit == (int)srcUnit.English)
                            {
                                jacketThickness = 2.0;
                            }

                            // OuterZone-Core Section
                            double LsegS = msbDoc.m_lstSections[j].m_dbOblongColumnTransverseWidth -
                                2.0 * jacketThickness;
                            double LsegL = msbDoc.m_lstSections[j].m_dbOblongColumnLongitudinalWidth -
                                2.0 * jacketThickness;
                            double RcoreL, RcoreS;
                            double yCenterLower, yCenterUpper;
                            double xCenterLower, xCenterUpper;
                            double qtrCirSta;// starting angle for quarter circle patches
                            RcoreL = LsegL / 2;
                            // RcoreL is the radius of the two end arcs and RcoreS is half the
                            // distance between their centres. Example: widths 100 and 60 with
                            // jacketThickness 2 give LsegS 96, LsegL 56, RcoreL 28, RcoreS 20.
                            RcoreS = (LsegS / 2 - LsegL / 2);
                            yCenterLower = -RcoreS;
                            yCenterUpper = RcoreS;
                            xCenterLower = 0;
                            xCenterUpper = 0;

                            // qtrCirSta is the angle whose cosine is RcoreS/RcoreL: acos(20/28) =
                            // 44.42 degrees. The ratio must lie in [-1, 1], so the transverse
                            // width must not exceed the longitudinal width by more than the core
                            // diameter. Otherwise Acos returns NaN and NaN is written into the
                            // script.
                            qtrCirSta = Math.Acos(RcoreS / RcoreL) * 180 / Math.PI;
                            fp.Write("# Lower core concrete (in local y-z plane, local y is paralle to the bridge longitudinal direction)\n");
                            // Each end circle is drawn only beyond the chord where the two circles
                            // meet. The lower arc runs from 134.42 to 405.58 degrees, which is 180
                            // + 2*44.42 = 268.84 degrees. The upper arc is the same span rotated
                            // by 180.
                            fp.Write(pCorePatch,
                                10, 2, xCenterLower, pLength, yCenterLower, pLength, 0.0, pLength, RcoreL / 2, pLength, qtrCirSta + 90, 450 - qtrCirSta);
                            fp.Write(pCorePatch,
                                20, 5, xCenterLower, pLength, yCenterLower, pLength, RcoreL / 2, pLength, RcoreL, pLength, qtrCirSta + 90, 450 - qtrCirSta);

                            fp.Write("# Upper core concrete (in local y-z plane)\n");
                            fp.Write(pCorePatch,
                                10, 2, xCenterUpper, pLength, yCenterUpper, pLength, 0.0, pLength, RcoreL / 2, pLength, qtrCirSta - 90, 270 - qtrCirSta);

                            fp.Write(pCorePatch,
                               20, 5, xCenterUpper, pLength, yCenterUpper, pLength, RcoreL / 2, pLength, RcoreL, pLength, qtrCirSta - 90, 270 - qtrCirSta);

                            // middle patch
                            fp.Write("# Middle quad\n");
                            string quad = "    patch quad $coreTag {0:d} {1:d} [expr {2:g}{3}] [expr {4:g}{5}] [expr {6:g}{7}] [expr {8:g}{9}] [expr {10:g}{11}] [expr {12:g}{13}] [expr {14:g}{15}] [expr {16:g}{17}]\n";
                            // halfChord is half the length of the common chord of the two circles:
                            // sqrt(28*28 - 20*20) = 19.60. The middle quad joins the two centres
                            // and the chord ends, closing the gap the arcs leave.
                            double halfChord = Math.Sqrt(RcoreL * RcoreL - RcoreS * RcoreS);
                            fp.Write(quad,
                                8, 8, xCenterLower, pLength, yCenterLower, pLength, halfChord, pLength, 0.0, pLength,
                                xCenterUpper, pLength, yCenterUpper, pLength, -halfChord, pLength, 0.0, pLength);
                            //
                            // cover
                            //
                            fp.Write("# Lower cover concrete (in local y-z plane, local y is paralle to the bridge longitudinal direction)\n");
                            // The cover half-rings only cover the ends. The four 1x1 quads that
                            // follow fill the cover along the straight sides between the end
                            // rings.
                            fp.Write(pCorePatch,
                                10, 1, xCenterLower, pLength, yCenterLower, pLength, RcoreL, pLength, RcoreL + jacketThickness, pLength, 180, 360);
                            fp.Write("# Upper cover concrete (in local y-z plane)\n");
                            fp.Write(pCorePatch,
                                10, 1, xCenterUpper, pLength, yCenterUpper, pLength, RcoreL, pLength, RcoreL + jacketThickness, pLength, 0, 180);

                            //  cover concrete in quarter-circle region
                            fp.Write("\tset numSubdivIJ 1\n");
                            fp.Write("\tset numSubdivJK 1\n");
                            fp.Write("#\tsouth-east quad\n");
                            fp.Write("\t\t\tset yI [expr {0:g}{1}]\n", RcoreL, pLength);
                            fp.Write("\t\t\tset zI [expr {0:g}{1}]\n", -RcoreS, pLength);
                            fp.Write("\t\t\tset yJ [expr {0:g}{1}]\n", RcoreL + jacketThickness, pLength);
                            fp.Write("\t\t\tset zJ [expr {0:g}{1}]\n", -RcoreS, pLength);
                            fp.Write("\t\t\tset yK [expr {0:g}{1}]\n", RcoreL + jacketThickness, pLength);
                            fp.Write("\t\t\tset zK [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yL [expr {0:g}{1}]\n", halfChord, pLength);
                            fp.Write("\t\t\tset zL [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yI $zI $yJ $zJ $yK $zK $yL $zL\n");
                            fp.Write("#\tnorth-east quad\n");
                            fp.Write("\t\t\tset yI [expr {0:g}{1}]\n", halfChord, pLength);
                            fp.Write("\t\t\tset zI [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yJ [expr {0:g}{1}]\n", RcoreL + jacketThickness, pLength);
                            fp.Write("\t\t\tset zJ [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yK [expr {0:g}{1}]\n", RcoreL + jacketThickness, pLength);
                            fp.Write("\t\t\tset zK [expr {0:g}{1}]\n", RcoreS, pLength);
                            fp.Write("\t\t\tset yL [expr {0:g}{1}]\n", RcoreL, pLength);
                            fp.Write("\t\t\tset zL [expr {0:g}{1}]\n", RcoreS, pLength);
                            fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yI $zI $yJ $zJ $yK $zK $yL $zL\n");
                            fp.Write("#\tnorth-west quad\n");
                            fp.Write("\t\t\tset yI [expr {0:g}{1}]\n", -RcoreL - jacketThickness, pLength);
                            fp.Write("\t\t\tset zI [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yJ [expr {0:g}{1}]\n", -halfChord, pLength);
                            fp.Write("\t\t\tset zJ [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yK [expr {0:g}{1}]\n", -RcoreL, pLength);
                            fp.Write("\t\t\tset zK [expr {0:g}{1}]\n", RcoreS, pLength);
                            fp.Write("\t\t\tset yL [expr {0:g}{1}]\n", -RcoreL - jacketThickness, pLength);
                            fp.Write("\t\t\tset zL [expr {0:g}{1}]\n", RcoreS, pLength);
                            fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yI $zI $yJ $zJ $yK $zK $yL $zL\n");
                            fp.Write("#\tsouth-west quad\n");
                            fp.Write("\t\t\tset yI [expr {0:g}{1}]\n", -RcoreL - jacketThickness, pLength);
                            fp.Write("\t\t\tset zI [expr {0:g}{1}]\n", -RcoreS, pLength);
                            fp.Write("\t\t\tset yJ [expr {0:g}{1}]\n", -RcoreL, pLength);
                            fp.Write("\t\t\tset zJ [expr {0:g}{1}]\n", -RcoreS, pLength);
                            fp.Write("\t\t\tset yK [expr {0:g}{1}]\n", -halfChord, pLength);
                            fp.Write("\t\t\tset zK [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tset yL [expr {0:g}{1}]\n", -RcoreL - jacketThickness, pLength);
                            fp.Write("\t\t\tset zL [expr {0:g}{1}]\n", 0, pLength);
                            fp.Write("\t\t\tpatch quadr $coverTag $numSubdivIJ $numSubdivJK $yI $zI $yJ $zJ $yK $zK $yL $zL\n");

                            // add steel
                            double outerticalBarArea;

                            outerticalBarArea = msbDoc.LongRebarArea(msbDoc.m_lstSections[j].
                                m_intOblongOuterZoneColumnLongitudinalBarNumber);
                            double innerticalBarArea;
                            innerticalBarArea = msbDoc.LongRebarArea(msbDoc.m_lstSections[j].
                                m_intOblongInnerZoneColumnLongitudinalBarNumber);
                            fp.Write("# Rebars\n");
                            fp.Write(pSteelLayer,
                                msbDoc.m_lstSections[j].m_intOblongOuterZoneColumnNumberOfBars / 2 + 1, outerticalBarArea, pLength, pLength,
                                xCenterLower, pLength, yCenterLower, pLength, RcoreL, pLength, qtrCirSta + 90, 450 - qtrCirSta);

                            double phiCircF;
                            // Outer-zone bars are spaced evenly around the whole outer boundary.
                            // The lower arc gets n/2+1 bars including both arc ends, and the upper
                            // arc gets n/2-1 bars trimmed one spacing from each end. Example: n
                            // 20, spacing (360-88.84)/10 = 27.12 degrees, giving 11 + 9 = 20 bars.
                            // Integer division drops one bar when n is odd.
                            phiCircF = (360 - 2 * qtrCirSta) / (msbDoc.m_lstSections[j].m_intOblongOuterZoneColumnNumberOfBars / 2.0);
                            fp.Write(pSteelLayer,
                                msbDoc.m_lstSections[j].m_intOblongOuterZoneColumnNumberOfBars / 2 - 1, outerticalBarArea, pLength, pLength,
                                xCenterUpper, pLength, yCenterUpper, pLength,
                                RcoreL,
                                pLength,
                                qtrCirSta - 90 + phiCircF,
                                270 - qtrCirSta - phiCircF);

                            double phiCircCore;
                            // Inner-zone bars lie on the part of each circle inside the other,
                            // between 90-q and 90+q. The count m/2 is divided into m/2+1 gaps so
                            // no bar sits on the chord ends. Example: m 6, q 44.42 gives a step of
                            // 22.21 and bars at 67.79, 90 and 112.21.
                            phiCircCore = 2 * qtrCirSta / (msbDoc.m_lstSections[j].m_intOblongInnerZoneColumnNumberOfBars / 2.0 + 1.0);
                            fp.Write(pSteelLayer,
                                msbDoc.m_lstSections[j].m_intOblongInnerZoneColumnNumberOfBars / 2, innerticalBarArea, pLength, pLength,
                                xCenterUpper, pLength,
                                yCenterUpper, pLength,
                                RcoreL,
                                pLength, 90.0 - qtrCirSta + phiCircCore, 90.0 + qtrCirSta - phiCircCore);
                            fp.Write(pSteelLayer,
                                msbDoc.m_lstSections[j].m_intOblongInnerZoneColumnNumberOfBars / 2, innerticalBarArea, pLength, pLength,
                                xCenterLower, pLength,
                                yCenterLower, pLength,
                                RcoreL,
                                pLength, 270.0 - qtrCirSta + phiCircCore, 270.0 + qtrCirSta - phiCircCore);

                            fp.Write("}\n");
                        }

                        // A moment-curvature section already aggregates torsion, so its $pSection
                        // is used directly as the 3D tag.
                        if (msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature)
                        {
                            fp.Write("set Sec{0:d}Tag3D $pSection\n", j + 1);
                        }
                        else
                        {
                            fp.Write("set Sec{0:d}Tag3D {1:d};                 # ID tag for combined behavior for 3D model\n", j + 1,
                                kMaterialIDOffSet +
                                j * kSectionIDOffSet);
                            fp.Write("set Sec{0:d}Tag3Dcore {1:d};                 # ID tag for combined behavior for 3D model\n", j + 1,
                                kMaterialIDOffSet +
                                j * kSectionIDOffSet + 7);
                            // Generated and user fiber sections get a very stiff elastic torsion
                            // material (+6), aggregated as T with the fiber section under the +0
                            // tag.
                            fp.Write("uniaxialMaterial Elastic {0:d} 1e10;  # define elastic torsional stiffness\n",
                                kMaterialIDOffSet + j * kSectionIDOffSet + 6);
                            // Jacketed circular sections aggregate the two proc-built sections
                            // instead of $pSection. Only this branch defines a section under the
                            // +7 core tag. The user-defined flags are tested again although this
                            // block is only reached without moment-curvature input.
                            if (msbDoc.m_lstSections[j].m_blActivateSteelJacket &&
                                msbDoc.m_lstSections[j].m_intColumnCrossSectionType == (int)eSection.eCircular &&
                                !msbDoc.m_lstSections[j].m_blUserDefinedMomentCurvature &&
                                !msbDoc.m_lstSections[j].m_blUserDefinedFiberSection)
                            {
                                fp.Write("section Aggregator $Sec{0:d}Tag3D {1:d} T -section $pSectionj; # combine section properties\n",
                                        j + 1,
                                        kMaterialIDOffSet + j * kSectionIDOffSet + 6);
                                fp.Write("section Aggregator $Sec{0:d}Tag3Dcore {1:d} T -section $pSectionjcore; # combine section properties\n",
                                    j + 1,
                                    kMaterialIDOffSet + j * kSectionIDOffSet + 6);
                            }
                            else
                            {
                                fp.Write("section Aggregator $Sec{0:d}Tag3D {1:d} T -section $pSection; # combine section properties\n",
                                        j + 1,
                                        kMaterialIDOffSet + j * kSectionIDOffSet + 6);
                            }
                        }

                        fp.Write("\n");
                    }
                }
                // if column used
            }
            // for j - column section

            // Track first yield of any longitudinal rebar
            if (lstUseSize.Count <= 0)
            {
                fp.Write("#Tracking for first rebar yield (dummy numbers)\n");
                fp.Write("set initYield {9999 0.0023}\n");
            }
            else
            {
                fp.Write("#Tracking for first rebar yield\n");
                fp.Write("set initYield {}\n");
                fp.Write("lappend initYield ");
                int ilocal = 0;
                for (int ii2 = 0; ii2 < lstUseSize.Count; ii2++)
                {
                    fp.Write("{0} ", lstUseSize[ii2]);
                    if (ilocal > 10)
                    {
                        ilocal = 0;
                        fp.Write("\n");
                        fp.Write("lappend initYield ");
                    }
                    ilocal = ilocal + 1;
                }
                fp.Write("\n");
            }
            fp.Write("\n");
            return true;
        }
        // End CreateColumnTcl
    }
    // End class AnalysisEngine
}
// End namespace DormeRex
