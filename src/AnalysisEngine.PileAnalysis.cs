using System;
using System.IO;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        // -----------------------------------------------------------------------------
        // Pile analysis: one pile of the soil-spring bent `bent` (index of m_strArrSoilSpringDepths,
        // 0..m_intNumberOfSpans) on its p-y (lateral) and t-z (vertical) springs, in the plane of the
        // lateral direction, with the pile section's cracked elastic properties.
        // blImposedSoilDisp false: pile-head loading (m_dbPileheadShear and m_dbPileheadMoment, or the
        //   imposed pile-head displacement m_dbPileheadDisplacement; m_blFixedPilehead fixes the head
        //   rotation, else m_dbPileheadRatationalStiffness restrains it);
        // true: the soil ends of the p-y springs move by m_dbImposedDisplacement down to the depth
        //   m_dbImposedHeight - m_dbLiquefiedLayerThickness, then linearly to zero through the liquefied
        //   layer that ends at the depth m_dbImposedHeight.
        // Writes <fileName>.tcl (recorders <fileName>.pdisp, <fileName>.pforce) in the current folder;
        // dbDepths: depth of each pile node, from the pile head down.
        // -----------------------------------------------------------------------------
        public bool CreatePileAnalysisInputFiles(int bent, bool blImposedSoilDisp, string fileName, out double[] dbDepths)
        {
            dbDepths = null;
            int intNumPoints = 0;
            double[] dbArrayIn = new double[1];
            int first = 0;
            // Spring strings are numbered across all bents, so the first spring of this bent
            // equals the total count of depths in the earlier bents. Each earlier bent's depth
            // string must parse as well.
            for (int i = 0; i < bent; i++)
            {
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[i], 1, ref intNumPoints, ref dbArrayIn))
                    return false;
                first += intNumPoints;
            }
            // At least two depths are needed to form one pile element.
            if (!msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringDepths[bent], 1, ref intNumPoints, ref dbArrayIn) || intNumPoints < 2)
                return false;
            int n = intNumPoints;
            double[] depths = new double[n];
            int[] springs = new int[n];
            for (int i = 0; i < n; i++)
            {
                depths[i] = dbArrayIn[i];
                springs[i] = first + i;
            }
            // Sorting the depths carries the spring indices along, so node 1 is the shallowest
            // whatever the input order.
            Array.Sort(depths, springs);

            string strShaft = msbDoc.m_strUniformShaftSectionName;
            // m_lstBentSections is indexed by bent - 1. Bent 0, and bents past the end of the
            // list, use the uniform shaft section.
            if (msbDoc.m_intUniformColumnLayout != (int)DormeRexDoc.BentUniformColumnLayout.Uniform && bent >= 1 && bent - 1 < msbDoc.m_lstBentSections.Count)
                strShaft = msbDoc.m_lstBentSections[bent - 1].lstColumnSections[0].ShaftSection;
            int sec = msbDoc.m_lstSections.FindIndex(s => s.m_strName == strShaft);
            if (sec < 0)
                return false;

            StreamWriter fp;
            try
            {
                fp = new StreamWriter(fileName + ".tcl");
            }
            catch (Exception)
            {
                return false;
            }
            // units: lengths, displacements, forces, moments, E, A, I (as CreateOpenSeesInputFiles and ESA.cs)
            string strL = "", strD = "", strF = "", strM = "", strE = "", strA = "", strI = "";
            fp.Write("# Pile analysis: bent {0:d}\nwipe\nlogFile {1}.log\n", bent + 1, fileName);
            // For other unit settings the unit strings stay empty and values are written as
            // entered.
            if (msbDoc.m_intUnit == 1)
            {
                fp.Write("set in 1.\nset kip 1.\nset ft [expr 12.*$in]\nset ft2 [expr $ft*$ft]\nset ksi [expr $kip/pow($in,2)]\n");
                if (msbDoc.m_blTclUseSI)
                {
                    fp.Write("set inTom {0,15:e6}\nset ksiTokPa {1,15:e6}\nset kipTokN {2,15:e6}\n", msbDoc.inTom, msbDoc.ksiTokPa, msbDoc.kipTokN);
                    strL = "*$ft*$inTom"; strD = "*$in*$inTom"; strF = "*$kipTokN"; strM = "*$kipTokN*$ft*$inTom";
                    strE = "*$ksi*$ksiTokPa"; strA = "*$ft2*$inTom*$inTom"; strI = "*$ft2*$ft2*$inTom*$inTom*$inTom*$inTom";
                }
                else
                {
                    strL = "*$ft"; strD = "*$in"; strF = "*$kip"; strM = "*$kip*$ft"; strE = "*$ksi"; strA = "*$ft2"; strI = "*$ft2*$ft2";
                }
            }
            fp.Write("\nmodel basic -ndm 2 -ndf 3\ngeomTransf Linear 1\n");

            // pile nodes 1..n, soil nodes n+1..2n, p-y and t-z springs between them
            for (int i = 0; i < n; i++)
            {
                // Pile node i+1 and soil node n+i+1 share one point. The depth is negated so that
                // y points up.
                fp.Write("node {0,6:d} 0.0 [expr -{1:e}{2}]\n", i + 1, depths[i], strL);
                fp.Write("node {0,6:d} 0.0 [expr -{1:e}{2}]\n", n + i + 1, depths[i], strL);
                // Soil nodes are always fixed vertically and in rotation. They are fixed
                // horizontally only under pile-head loading, because imposed soil displacement
                // drives them through the sp commands.
                fp.Write("fix {0,6:d} {1:d} 1 1\n", n + i + 1, blImposedSoilDisp ? 0 : 1);
            }
            for (int i = 0; i < n; i++)
            {
                string[] info = new string[] { msbDoc.m_strArrSoilSpringInfo[springs[i]], msbDoc.m_strArrVerticalSoilSpringInfo[springs[i]] };
                for (int j = 0; j < 2; j++)
                {
                    if (!msbDoc.ConvertStringToNumbers(info[j], 2, ref intNumPoints, ref dbArrayIn))
                    {
                        fp.Close();
                        return false;
                    }
                    // Material tags are 100+2i (p-y, dof 1) and 101+2i (t-z, dof 2) for sorted
                    // node i.
                    fp.Write("uniaxialMaterial MultiLinear {0:d} ", 100 + 2 * i + j);
                    if (!WriteMultiLinearMat(fp, intNumPoints, dbArrayIn, 1.0e-50, strD, strF))
                    {
                        fp.Close();
                        return false;
                    }
                    fp.Write("\n");
                }
                // The zeroLength tags n..2n-1 follow the beam tags 1..n-1, and the rotational head
                // spring takes 2n, so no element tags collide.
                fp.Write("element zeroLength {0,6:d} {1,6:d} {2,6:d} -mat {3:d} {4:d} -dir 1 2\n", n + i, n + i + 1, i + 1, 100 + 2 * i, 101 + 2 * i);
            }
            SECTION s = msbDoc.m_lstSections[sec];
            fp.Write("set A [expr {0:e}{1}]\nset E [expr {2:e}{3}]\nset I [expr {4:e}{5}]\n", s.m_dbColumnA * s.m_dbColumnCrackedAFactor, strA,
                s.m_dbColumnE, strE, s.m_dbColumnIz * s.m_dbColumnCrackedIzFactor, strI);
            for (int i = 1; i < n; i++)
            {
                fp.Write("element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d} $A $E $I 1\n", i, i, i + 1);
            }

            // pile head
            if (!blImposedSoilDisp && msbDoc.m_blFixedPilehead)
            {
                fp.Write("fix 1 0 0 1\n");
            }
            else if (!blImposedSoilDisp && msbDoc.m_dbPileheadRatationalStiffness > 0.0)
            {
                // Node 2n+1 sits on the pile head and is fully fixed; the spring acts only on
                // rotation.
                fp.Write("node {0,6:d} 0.0 0.0\nfix {0,6:d} 1 1 1\n", 2 * n + 1);
                fp.Write("uniaxialMaterial Elastic 99 [expr {0:e}{1}]\n", msbDoc.m_dbPileheadRatationalStiffness, strM);
                fp.Write("element zeroLength {0,6:d} {1,6:d} 1 -mat 99 -dir 3\n", 2 * n, 2 * n + 1);
            }

            // loading
            int nSteps = Math.Max(msbDoc.m_intPileAnalysisNumSteps, 1);
            // With the Linear series and LoadControl steps of 1/nSteps, the full load or
            // displacement is reached at step nSteps.
            fp.Write("\npattern Plain 1 Linear {\n");
            if (blImposedSoilDisp)
            {
                double dbTop = msbDoc.m_dbImposedHeight - msbDoc.m_dbLiquefiedLayerThickness;
                for (int i = 0; i < n; i++)
                {
                    double d = msbDoc.m_dbImposedDisplacement;
                    // With height 10, thickness 4 and displacement 1, depths up to 6 move 1, depth
                    // 8 moves 0.5, and depths from 10 down stay put.
                    if (depths[i] >= msbDoc.m_dbImposedHeight)
                        d = 0.0;
                    else if (depths[i] > dbTop)
                        d *= (msbDoc.m_dbImposedHeight - depths[i]) / msbDoc.m_dbLiquefiedLayerThickness;
                    fp.Write("  sp {0,6:d} 1 [expr {1:e}{2}]\n", n + i + 1, d, strD);
                }
            }
            else if (msbDoc.m_blPileheadDisplacement)
            {
                fp.Write("  sp 1 1 [expr {0:e}{1}]\n", msbDoc.m_dbPileheadDisplacement, strD);
            }
            else
            {
                // A fixed head takes no applied moment, so the moment is written as zero.
                fp.Write("  load 1 [expr {0:e}{1}] 0.0 [expr {2:e}{3}]\n", msbDoc.m_dbPileheadShear, strF, msbDoc.m_blFixedPilehead ? 0.0 : msbDoc.m_dbPileheadMoment, strM);
            }
            fp.Write("}\n");
            fp.Write("recorder Node -file {0}.pdisp -time -nodeRange 1 {1:d} -dof 1 2 3 disp\n", fileName, n);
            fp.Write("recorder Element -file {0}.pforce -time -eleRange 1 {1:d} localForce\n", fileName, n - 1);
            fp.Write("constraints Transformation\nnumberer RCM\nsystem BandGeneral\ntest NormDispIncr 1.0e-6 50\nalgorithm Newton\n");
            fp.Write("integrator LoadControl [expr 1.0/{0:d}]\nanalysis Static\n", nSteps);
            // The doubled braces become literal Tcl braces under string.Format.
            fp.Write("for {{set i 1}} {{$i <= {0:d}}} {{incr i}} {{\n  if {{[analyze 1] != 0}} {{ puts \"Pile analysis failed at step $i\"; break }}\n}}\n", nSteps);
            fp.Write("wipe\n");
            fp.Close();
            dbDepths = depths;
            return true;
        }

        // the last row of the pile analysis' recorders: lateral displacement and bending moment at each of
        // the numNodes pile nodes (from the head down), in the units of the analysis
        public bool ReadPileAnalysisOutput(string fileName, int numNodes, out double[] dbDisp, out double[] dbMoment)
        {
            // Column 0 of each row is time. Node i's lateral displacement is column 1+3i. Each
            // element's localForce has six columns. Node i takes the negated end-i moment of
            // element i, and the last node takes the end-j moment of the last element.
            dbDisp = new double[numNodes];
            dbMoment = new double[numNodes];
            double[][] dispRows = RecorderOutput.ReadRows(fileName + ".pdisp"), forceRows = RecorderOutput.ReadRows(fileName + ".pforce");
            if (dispRows.Length == 0 || forceRows.Length == 0)
                return false;
            double[] disp = dispRows[dispRows.Length - 1], force = forceRows[forceRows.Length - 1];
            if (disp.Length < 1 + 3 * numNodes || force.Length < 1 + 6 * (numNodes - 1))
                return false;
            for (int i = 0; i < numNodes; i++)
            {
                dbDisp[i] = disp[1 + 3 * i];
                dbMoment[i] = i < numNodes - 1 ? -force[1 + 6 * i + 2] : force[1 + 6 * (i - 1) + 5];
            }
            return true;
        }
    }
}
