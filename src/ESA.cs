using System;
using System.IO;
using System.Windows;
namespace DormeRex
{
    /// <summary>
    /// Holds the document and engine references that the one generator method reads; both fields
    /// are public and must be assigned before CreateESABentTclInputFiles runs, because the method
    /// dereferences them without checks.
    /// </summary>
    public class ESA
    {

        /// <summary>
        /// Source of every model setting read below: bent index, meshes, sections, units,
        /// foundation, loads and solver options. The method also writes the per-element
        /// section-output arrays m_intNumESABentColumnSectionOut and m_intNumESABentPileSectionOut
        /// back into it, so those arrays reflect the last bent generated.
        /// </summary>
        public DormeRexDoc msbDoc;
        /// <summary>
        /// Writes column section definitions and multilinear material points into the same
        /// StreamWriter, so its output lands in the script exactly where it is called.
        /// </summary>
        public AnalysisEngine analysisEngine;
        /// <summary>
        /// Writes strFilename + ".tcl" for the bent selected by m_intESABentNo and returns true
        /// once the script and both progress files are written. strFilename without extension also
        /// names the log and every recorder output. Returns false on a jacket/section conflict, an
        /// unopenable file, an unknown foundation type, a jacketed bent whose span number exceeds
        /// the span count, or unreadable soil-spring data.
        /// </summary>
        public bool CreateESABentTclInputFiles(String strFilename)
        {
            // The .tcl extension is appended here only; the bare strFilename is reused for the
            // .log file and the recorder outputs written by the script.
            String strTclName = strFilename + ".tcl";

            // Both indices are the zero-based bent number. id feeds the jacket arrays and the span
            // number, ib the per-bent mesh and section lists, while the per-support soil and shaft
            // arrays are read at ib + 1, so bent 0 uses entry 1 of those arrays.
            int id = this.msbDoc.m_intESABentNo;    // [0,n-1]
            int ib = id;    //  [0,n-1]
            bool blMultiSpanJacket = false;
            // A jacket counts only when both its length and its thickness for this bent are
            // positive; a zero in either leaves every column element of this bent on the
            // unjacketed path.
            if (this.msbDoc.m_dbMultiSpanJacketLength[id] > 0.0 && this.msbDoc.m_dbMultiSpanJacketThickness[id] > 0.0)
            {
                blMultiSpanJacket = true;
            }
            // Rejected before any file is opened, so a jacketed bent with a non-zero cross-section
            // type leaves no script on disk.
            if (blMultiSpanJacket && msbDoc.m_intColumnCrossSectionType != 0)
            {
                MessageBox.Show("Steel Jacket is available for circular column only!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // Matters only for US customary input: the script then still defines inch-kip base
            // units but wraps each quantity with conversion factors so the analysis receives SI
            // values.
            bool blTclUseSI = this.msbDoc.m_blTclUseSI;
            String strUnitLengthInch;
            // Suffix appended inside each coordinate's [expr ...]; US input lengths are scaled by
            // $ft. Example without SI output: 20.0 becomes [expr 2.000000e+001*$ft], i.e. 240 with
            // $in = 1; with SI output the extra *$inTom turns those inches into metres. SI input
            // keeps the raw number.
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
            {
                if (blTclUseSI)
                {
                    strUnitLengthInch = "*$ft*$inTom";
                }
                else
                {
                    strUnitLengthInch = "*$ft";
                }
            }
            else
            {
                strUnitLengthInch = "";
            }

            StreamWriter tclWriter;
            // Opening can fail on a bad path or a locked file; the exception text is shown in the
            // warning and nothing is written.
            try
            {
                tclWriter = new StreamWriter(strTclName);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error in writing file: '" + ex + "'", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            String strAnalysisTitle = "Equivalent Static Analysis (ESA) for transverse direction.";
            // Header text comes from the document; the title states that this run is the
            // transverse-direction ESA.
            this.msbDoc.WriteProductInfo(tclWriter, strTclName, strAnalysisTitle);
            tclWriter.Write("\n");


            // wipe clears any model left in the interpreter so node and element tags below start
            // from an empty domain.
            tclWriter.Write("wipe\n");
            tclWriter.Write("\n");
            // The interpreter's echo goes to strFilename.log, next to the recorder files.
            tclWriter.Write("logFile {0}.log\n", strFilename);
            tclWriter.Write("\n");
            tclWriter.Write("puts \"Analysis started at: [clock format [clock seconds]]\\n\"\n");
            tclWriter.Write("# clock format [clock seconds] -format \"%T\"\n");
            // startT is set again before the pushover run, so the elapsed time printed at the end
            // covers only the second analysis stage.
            tclWriter.Write("set startT [clock seconds]\n");
            // The comment written into the script records which unit branch produced it; any unit
            // value other than SI or US is labelled unknown and then handled like SI below.
            tclWriter.Write("# Unit system in this file: ");
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.SI)
            {
                tclWriter.Write("SI\n");
            }
            else if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
            {
                tclWriter.Write("US\n");
            }
            else
            {
                tclWriter.Write("unknown\n");
            }
            tclWriter.Write("# define UNITS ---------------------------------------------\n");
            // dbG is read later only in the SI-unit mass conversions, where it is always 9.81; the
            // 32.2 set for US units never reaches the output.
            double dbG = 9.81;
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
            {
                // Inch, kip and second are the base units with value 1, so every derived unit is a
                // plain multiple of them; for example $ft = 12, $ft2 = 144, $ksi = 1 and $psi =
                // 0.001.
                tclWriter.Write("set in 1.; \t\t# define basic units -- output units\n");
                tclWriter.Write("set kip 1.;\t\t# define basic units -- output units\n");
                tclWriter.Write("set sec 1.;\t\t# define basic units -- output units\n");
                tclWriter.Write("set ft [expr 12.*$in]; \t\t# define engineering units\n");
                tclWriter.Write("set ft2 [expr $ft*$ft]; \t\t\n");
                tclWriter.Write("set ft4 [expr $ft2*$ft2]; \t\t\n");
                tclWriter.Write("set ksi [expr $kip/pow($in,2)];\n");
                tclWriter.Write("set psi [expr $ksi/1000.];\n");
                tclWriter.Write("set lbf [expr $psi*$in*$in];\t\t\t# pounds force\n");
                tclWriter.Write("set pcf [expr $lbf/pow($ft,3)];\t\t# pounds per cubic foot\n");
                tclWriter.Write("set psf [expr $lbf/pow($ft,2)];\t\t# pounds per square foot\n");
                tclWriter.Write("set in2 [expr $in*$in]; \t\t\t\t# inch^2\n");
                tclWriter.Write("set in4 [expr $in*$in*$in*$in]; \t\t# inch^4\n");
                tclWriter.Write("set g 9.81; \t# gravitational acceleration\n");
                dbG = 32.2;
                tclWriter.Write("\n");
                // Conversion factors are copied from the document in six-decimal exponent form;
                // lb_ftTokN_m is derived as one thousandth of the kip factor, since a pound is a
                // thousandth of a kip.
                if (blTclUseSI)
                {
                    tclWriter.Write("set psfTokPa {0,15:e6}\n", this.msbDoc.psfTokPa);
                    tclWriter.Write("set ksfTokPa {0,15:e6}\n", this.msbDoc.ksfTokPa);
                    tclWriter.Write("set psiTokPa {0,15:e6}\n", this.msbDoc.psiTokPa);
                    tclWriter.Write("set ksiTokPa {0,15:e6}\n", this.msbDoc.ksiTokPa);
                    tclWriter.Write("set ftTom {0,15:e6}\n", this.msbDoc.ftTom);
                    tclWriter.Write("set inTom {0,15:e6}\n", this.msbDoc.inTom);
                    tclWriter.Write("set kipTokN {0,15:e6}\n", this.msbDoc.kipTokN);
                    tclWriter.Write("set kipftTokNm {0,15:e6}\n", this.msbDoc.kipftTokNm);
                    tclWriter.Write("set kip_ftTokN_m {0,15:e6}\n", this.msbDoc.kip_ftTokN_m);
                    tclWriter.Write("set lb_ftTokN_m {0,15:e6}\n", this.msbDoc.kip_ftTokN_m / 1000.0);
                    tclWriter.Write("set pcfToton_m3 {0,15:e6}\n", this.msbDoc.pcfToton_m3);
                    tclWriter.Write("set kip_ftToton_m {0,15:e6}\n", this.msbDoc.kip_ftToton_m);
                    tclWriter.Write("set lbmToMg {0,15:e6}\n", this.msbDoc.lbmToMg);
                    dbG = 9.81;
                }
            }
            else
            {
                tclWriter.Write("set g 9.81; \t# gravitational acceleration\n");
                dbG = 9.81;
            }
            // Unit suffixes per physical quantity, all left empty for SI input so values pass
            // through unchanged. Example in US without SI output: an area of 10 with strA = *$ft2
            // becomes 1440 square inches, and an inertia of 1 with strI = *$ft2*$ft2 becomes 20736
            // in^4.
            String strHLength = "";
            String strTotalWeight = "";
            String strRho = "";
            String strEI = "";
            String strMassPerLengthMg = "";
            String strInch = "";
            String strI = "";
            String strA = "";
            String strE = "";
            String strForcemm = "";
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
            {
                if (blTclUseSI)
                {
                    strHLength = "*$ft*$inTom";
                    strTotalWeight = "*$kip_ftTokN_m";
                    strMassPerLengthMg = "/1000.*$kip_ftToton_m";
                    strRho = "*$kipTokN";
                    strInch = "*$inTom";
                    strEI = "*$kipTokN/$inTom";
                    strA = "*$ft2*$inTom*$inTom";
                    strI = "*$ft2*$ft2*$inTom*$inTom*$inTom*$inTom";
                    strE = "*$ksi*$ksiTokPa";
                    strForcemm = "*$kipTokN*$inTom";
                }
                else
                {
                    strHLength = "*$ft";
                    strTotalWeight = "*$kip/$ft";
                    strMassPerLengthMg = "*$kip/1000./$ft";
                    strRho = "*$kip";
                    strInch = "*$in";
                    strEI = "*$kip/$in";
                    strA = "*$ft2";
                    strI = "*$ft2*$ft2";
                    strE = "*$ksi";
                    strForcemm = "*$kip*$in";
                }
            }

            // numSteps drives the pushover stage; the pushover pattern divides its target by it,
            // so the full value is reached after numSteps load-control steps.
            int intNumLoadingSteps = this.msbDoc.m_intNumLoadingStepsForTranESA;
            tclWriter.Write("set numSteps {0:d}\n", intNumLoadingSteps);
            // dT is written as a plain Tcl variable; the load patterns below divide by
            // timeStep1stRun and numSteps instead.
            tclWriter.Write("set dT 1\n");
            // Deleting the old displacement output keeps results of a previous run from being read
            // as this one's.
            tclWriter.Write("file delete {0}.esadsp\n", strFilename);

            tclWriter.Write("\n");
            // Three dimensions with six DOF per node; every node below is placed at x = 0, and the
            // fixX command later keeps the model in the y-z plane.
            tclWriter.Write("model basic -ndm 3 -ndf 6\n");

            double dbLength = 0.0;
            double dbOffset = 0.0;

            // ArrDeckCGNodeNo holds the two end nodes of the bentcap-deck spring;
            // ArrDeckTransverseLinkElementNodes holds up to two [start, end] pairs for rigid links
            // from the bentcap up to the deck centre of gravity.
            int[] ArrDeckCGNodeNo = new int[2];
            int[,] ArrDeckTransverseLinkElementNodes = new int[2, 2];
            // Per column: the base node tag, and the pair [top mesh node, node at bentcap level]
            // that the rigid link joins later.
            int[] ColBaseNodeNo = new int[this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            int[,] ColTopNodeNo = new int[this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns, 2];
            // Node tags are issued from this single counter in write order; all later tag
            // arithmetic assumes the exact block sizes produced here.
            int intNodeNo = 0;
            // Each column writes n+1 mesh nodes (n = m_intNumColumnElesAboveGrade) plus one
            // bentcap-level node, so every column takes n+2 consecutive tags. Example with n = 4:
            // column 0 uses 1–6, column 1 uses 7–12.
            for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
            {
                dbLength = this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Height;
                double dbLinkHeight = this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].ColumnTopRigidLinkHeight;
                // Node j sits at z = j*H/n - H - linkHeight, with y going from Offset+BaseOffset
                // at j = 0 to Offset at j = n. Example H = 20, link 2, n = 4, Offset 5, BaseOffset
                // 1: j = 0 gives y 6, z -22; j = 4 gives y 5, z -2.
                for (int j = 0; j < this.msbDoc.m_intNumColumnElesAboveGrade + 1; j++)
                {
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Offset + this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].BaseOffset * (this.msbDoc.m_intNumColumnElesAboveGrade - j) / (this.msbDoc.m_intNumColumnElesAboveGrade), strUnitLengthInch, j * dbLength / this.msbDoc.m_intNumColumnElesAboveGrade - dbLength - dbLinkHeight, strUnitLengthInch);
                }
                // The last mesh node is the column top; the next tag, placed at z = 0 and y =
                // Offset+BaseOffset, is the bentcap-level node.
                ColTopNodeNo[i, 0] = intNodeNo;
                intNodeNo++;
                ColTopNodeNo[i, 1] = intNodeNo;
                tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Offset + this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].BaseOffset, strUnitLengthInch, 0, strUnitLengthInch);
                // First tag of the column's block; with n = 4 the bases are 1, 7 and 13.
                ColBaseNodeNo[i] = i * (this.msbDoc.m_intNumColumnElesAboveGrade + 2) + 1;
            }

            // Default control and load node for a single column: the bentcap-level node of column
            // 0 (tag 6 for n = 4). It is replaced below when there are bentcap bays, deck nodes or
            // a bearing.
            int UniformPileFixedNodes = this.msbDoc.m_intNumColumnElesAboveGrade + 2;
            // The same node also starts the deck spring and the first rigid deck link unless those
            // branches set other nodes.
            ArrDeckCGNodeNo[0] = this.msbDoc.m_intNumColumnElesAboveGrade + 2;
            ArrDeckTransverseLinkElementNodes[0, 0] = this.msbDoc.m_intNumColumnElesAboveGrade + 2;

            //define nodes for the part of the bentcap between two braced columns
            int[,] ArrDeckOverhangNodeNo = new int[2, 2];
            // Total length over which the tributary weight is spread: the sum of bay lengths plus
            // both overhangs.
            double dbSpans = 0.0;
            if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns >= 2)
            {
                for (int i = 0; i < (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 1); i++)
                {
                    dbSpans += this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[i].Length;
                }
            }
            // The overhang length is counted twice because one overhang is built on each side of
            // the bent.
            if (msbDoc.m_dbMultiSpanBentcapOverhangLength > 0.0)
            {
                dbSpans += msbDoc.m_dbMultiSpanBentcapOverhangLength * 2.0;
            }
            // Uniform load per unit length on the bentcap; it stays 0 when there is no bay and no
            // overhang, and the weight is then applied as a nodal load. Example: two 20-unit bays
            // and 5-unit overhangs give 50, so a weight of 600 becomes 12 per length.
            double dbBentcapPerLengthForcein = 0.0;
            if (dbSpans > 0.0)
            {
                dbBentcapPerLengthForcein = this.msbDoc.m_dbESATransverseTotalTributaryWeight / dbSpans;
            }

            // Bentcap nodes follow the column blocks: m nodes per bay (m =
            // m_intNumberOfElementsBetweenColumns) at StartOffset + j*L/m, then one closing node,
            // giving (cols-1)*m + 1 nodes. Example: 3 columns, n = 4, m = 4 use tags 19–27.
            if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns >= 2)
            {
                for (int i = 0; i < (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 1); i++)
                {
                    dbLength = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[i].Length;
                    dbOffset = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[i].StartOffset;
                    for (int j = 0; j < this.msbDoc.m_intNumberOfElementsBetweenColumns; j++)
                    {
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset
                            + j * dbLength / this.msbDoc.m_intNumberOfElementsBetweenColumns, strUnitLengthInch, 0, strUnitLengthInch);
                        // The first bentcap node is recorded as the inner end of the left
                        // overhang.
                        if (i == 0 && j == 0 && msbDoc.m_dbMultiSpanBentcapOverhangLength > 0.0)
                        {
                            ArrDeckOverhangNodeNo[0, 1] = intNodeNo;
                        }
                    }
                }
                // Closing node at the far end of the last bay; it also starts the right overhang.
                intNodeNo++;
                int indexLength = this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 2;
                dbLength = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[indexLength].Length;
                dbOffset = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[indexLength].StartOffset;
                tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset + dbLength, strUnitLengthInch, 0, strUnitLengthInch);

                if (msbDoc.m_dbMultiSpanBentcapOverhangLength > 0.0)
                {
                    ArrDeckOverhangNodeNo[1, 0] = intNodeNo;
                }

                // Integer arithmetic picks a mid-bay bentcap node as the control node: cols*(n+2)
                // + (cols-2)/2*m + 1 + m/2. With n = 4, m = 4: two columns give 15, the middle of
                // nodes 13–17; three give 21, the middle of the first bay; four give 31, the
                // middle of the second bay.
                UniformPileFixedNodes = this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns * (this.msbDoc.m_intNumColumnElesAboveGrade + 2) + (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 2) / 2 * this.msbDoc.m_intNumberOfElementsBetweenColumns + 1 + this.msbDoc.m_intNumberOfElementsBetweenColumns / 2;  // use the two add nodes in between two central columns
                ArrDeckCGNodeNo[0] = UniformPileFixedNodes;
                ArrDeckTransverseLinkElementNodes[0, 0] = UniformPileFixedNodes;
            }

            //define nodes for the part of the bentcap beyond the edge column
            if (msbDoc.m_dbMultiSpanBentcapOverhangLength > 0.0)
            {
                // Outer overhang ends are written after all bentcap nodes, so their tags do not
                // follow the x order; the pairs are [outer left, inner left] and [inner right,
                // outer right].
                if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns >= 2)
                {
                    // The left outer end lies one overhang length before the first bay's start
                    // offset; the right one lies one overhang past the last bay's end.
                    dbOffset = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[0].StartOffset;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset - msbDoc.m_dbMultiSpanBentcapOverhangLength, strUnitLengthInch, 0, strUnitLengthInch);
                    ArrDeckOverhangNodeNo[0, 0] = intNodeNo;

                    int indexLength = this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 2;
                    dbLength = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[indexLength].Length;
                    dbOffset = this.msbDoc.m_lstBentMeshData[ib].lstBentcapMeshData[indexLength].StartOffset;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset + dbLength + msbDoc.m_dbMultiSpanBentcapOverhangLength, strUnitLengthInch, 0, strUnitLengthInch);
                    ArrDeckOverhangNodeNo[1, 1] = intNodeNo;
                }
                else
                {
                    // With one column both overhangs start at the column's bentcap-level node n+2
                    // and run to y = -overhang and y = +overhang.
                    ArrDeckOverhangNodeNo[0, 1] = this.msbDoc.m_intNumColumnElesAboveGrade + 2;
                    ArrDeckOverhangNodeNo[1, 0] = this.msbDoc.m_intNumColumnElesAboveGrade + 2;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, -msbDoc.m_dbMultiSpanBentcapOverhangLength, strUnitLengthInch, 0, strUnitLengthInch);
                    ArrDeckOverhangNodeNo[0, 0] = intNodeNo;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, msbDoc.m_dbMultiSpanBentcapOverhangLength, strUnitLengthInch, 0, strUnitLengthInch);
                    ArrDeckOverhangNodeNo[1, 1] = intNodeNo;
                }
            }

            //nodes for deck CG
            int intActNumOfDeckNodes = 0;
            int intNumDeckSprings = 0;
            // A deck offset below 1e-10 means the deck centre lies on the bentcap: a fixed
            // connection then adds nothing, while a spring connection adds one coincident node.
            if (Math.Abs(this.msbDoc.m_dbMultiSpanDeckOffset) < 1.0e-10)
            {
                if (this.msbDoc.m_intMultiSpanDeckCapConnection == (int)DormeRexDoc.MultiDeckCapConnection.Spring)
                {
                    intNumDeckSprings = 1;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, 0, strUnitLengthInch);
                    ArrDeckCGNodeNo[1] = intNodeNo;
                    // The spring's far node becomes the control node, so loads and recorders act
                    // through the spring.
                    UniformPileFixedNodes = intNodeNo;
                }

            }
            else
            {

                // An offset deck with a fixed connection gets one node at z = deck offset, joined
                // to the current control node by a single rigid link.
                if (this.msbDoc.m_intMultiSpanDeckCapConnection == (int)DormeRexDoc.MultiDeckCapConnection.Fixed)
                {
                    intActNumOfDeckNodes = 1;
                    intNodeNo++;
                    tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, this.msbDoc.m_dbMultiSpanDeckOffset, strUnitLengthInch);
                    ArrDeckTransverseLinkElementNodes[0, 1] = intNodeNo;
                }
                else
                {
                    intNumDeckSprings = 1;
                    // When the spring sits at the deck centre, two coincident nodes at the deck
                    // offset form the spring, with one rigid link from the bentcap to the first of
                    // them.
                    if (Math.Abs(this.msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset - this.msbDoc.m_dbMultiSpanDeckOffset) < 1.0e-10)
                    {
                        intActNumOfDeckNodes = 1;
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, this.msbDoc.m_dbMultiSpanDeckOffset, strUnitLengthInch);
                        ArrDeckCGNodeNo[0] = intNodeNo;
                        ArrDeckTransverseLinkElementNodes[0, 1] = intNodeNo;
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, this.msbDoc.m_dbMultiSpanDeckOffset, strUnitLengthInch);
                        ArrDeckCGNodeNo[1] = intNodeNo;
                    }
                    else
                    {
                        // Otherwise three nodes: a rigid link from the bentcap up to the spring
                        // height, a coincident node closing the spring, and a second rigid link up
                        // to the deck centre.
                        intActNumOfDeckNodes = 2;
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch,
                            this.msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset, strUnitLengthInch);
                        ArrDeckCGNodeNo[0] = intNodeNo;
                        ArrDeckTransverseLinkElementNodes[0, 1] = intNodeNo;
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch,
                            this.msbDoc.m_dbMultiSpanDeckCapConnectionSpringOffset, strUnitLengthInch);
                        ArrDeckCGNodeNo[1] = intNodeNo;
                        // The second rigid link starts at the spring's far node and ends at the
                        // deck-centre node.
                        ArrDeckTransverseLinkElementNodes[1, 0] = intNodeNo;
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, this.msbDoc.m_dbMultiSpanDeckOffset, strUnitLengthInch);
                        ArrDeckTransverseLinkElementNodes[1, 1] = intNodeNo;
                    }
                }
                // For any offset deck the last node written, at the deck centre, becomes the
                // control node for loading and recording.
                UniformPileFixedNodes = intNodeNo;
            }

            //define soil spring nodes
            int[,] ArraddPileBotShaftSoilInterfaceNodeNo = null;
            int[] ArrPileTopNodeNo = null;
            int[] ArrPileBottomNodeNo = null;
            string[] ArrPileShaftSection = null;
            int[,] ArrPileMeshStartNodeNo = null;
            int intNumSoilPileEles = 0;
            int intNumSoilSpringEles = 0;
            // One pile per column; the pile arrays are sized even when no soil springs are built,
            // so later guards can read them.
            int intNumPileCols = this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns;
            ArrPileTopNodeNo = new int[intNumPileCols];
            ArrPileBottomNodeNo = new int[intNumPileCols];
            if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.PilesInSoil &&
                msbDoc.m_intMultiSpanNoShaftFoundation[ib + 1] == 0)
            {
                // With d spring depths, each column gets d spring node pairs and d-1 pile elements
                // between them. Example: 3 columns and d = 5 give 12 pile elements and 15 springs.
                int intNumSoilSpringDepths = msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1];
                intNumSoilPileEles = (intNumSoilSpringDepths - 1) * intNumPileCols;
                intNumSoilSpringEles = intNumSoilSpringDepths * intNumPileCols;
                ArrPileMeshStartNodeNo = new int[intNumSoilPileEles, 2];
                ArrPileShaftSection = new string[intNumSoilPileEles];
                // Row k holds [pile node, ground node] for spring k, in column-major order: all
                // depths of column 0, then column 1.
                ArraddPileBotShaftSoilInterfaceNodeNo = new int[intNumSoilSpringEles, 2];
                tclWriter.Write("\n");
                tclWriter.Write("# soil springs\n");
                //          o--o
                //          |  |
                //          o--o
                //          |  |
                //          o--o
                //          |  |
                //ggggg-----o--o
                int intSoilEleNo = 0;
                int intPileMeshStartNodeNo = 0;
                // Each pile node uses the column's Offset + BaseOffset as y, so the pile runs
                // straight down below the column base line.
                for (int i = 0; i < intNumPileCols; i++)
                {
                    double dbLength_Col = this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Height;
                    double dbOffset_Col = this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Offset + this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].BaseOffset;
                    for (int j = 0; j < intNumSoilSpringDepths; j++)
                    {
                        // Depths are read in reverse order from m_dbMultiSpanSoilSpringDepths,
                        // with m_intMultiSpanNumberofSoilSprings setting the reversal, and are
                        // measured downward from z = -H.
                        int intSoilSpringNumRev = msbDoc.m_intMultiSpanNumberofSoilSprings - 1 - j;
                        double dbDepth = -dbLength_Col - msbDoc.m_dbMultiSpanSoilSpringDepths[ib + 1, intSoilSpringNumRev];
                        intNodeNo++;
                        // The first node of the pair lies on the pile; the coincident second node
                        // is the spring's ground end, restrained later.
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset_Col, strUnitLengthInch, dbDepth, strUnitLengthInch);
                        ArraddPileBotShaftSoilInterfaceNodeNo[intSoilEleNo, 0] = intNodeNo;

                        // A pile element is closed when the next depth's pile node is written; its
                        // section name is the uniform shaft section or the column's own shaft
                        // section.
                        if (j > 0)
                        {
                            if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                            {
                                ArrPileShaftSection[intPileMeshStartNodeNo] = msbDoc.m_strUniformShaftSectionName;
                            }
                            else
                            {
                                ArrPileShaftSection[intPileMeshStartNodeNo] = msbDoc.m_lstBentSections[ib].lstColumnSections[i].ShaftSection;
                            }
                            ArrPileMeshStartNodeNo[intPileMeshStartNodeNo, 1] = intNodeNo;
                            intPileMeshStartNodeNo++;
                        }
                        // Every depth except the last opens a new pile element, so elements chain
                        // consecutive pile nodes of one column and never cross to the next column.
                        if (j < (intNumSoilSpringDepths - 1))
                        {
                            ArrPileMeshStartNodeNo[intPileMeshStartNodeNo, 0] = intNodeNo;
                        }
                        // The pile nodes of the first and last depth are kept per column for the
                        // restraints and the column-to-pile ties below.
                        if (j == 0)
                        {
                            ArrPileTopNodeNo[i] = intNodeNo;
                        }
                        if (j == (intNumSoilSpringDepths - 1))
                        {
                            ArrPileBottomNodeNo[i] = intNodeNo;
                        }
                        intNodeNo++;
                        tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, dbOffset_Col, strUnitLengthInch, dbDepth, strUnitLengthInch);
                        ArraddPileBotShaftSoilInterfaceNodeNo[intSoilEleNo, 1] = intNodeNo;
                        intSoilEleNo++;
                    }
                }
            }
            // Highest tag so far; a bearing node, if any, is numbered right after it.
            int intNumTotalNodeNoW = intNodeNo;

            if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns > 1)
            {
                tclWriter.Write("\n");
                tclWriter.Write("# column-bentcap connection\n");
                for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                {
                    // Column i's bentcap-level node (i+1)*(n+2) is tied to bentcap node cols*(n+2)
                    // + i*m + 1, the start of bay i, or the closing node for the last column.
                    // Example n = 4, m = 4, 3 columns: 6→19, 12→23, 18→27.
                    int intColTopNode = (i + 1) * (this.msbDoc.m_intNumColumnElesAboveGrade + 2);
                    int intBentcapNode = this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns * (this.msbDoc.m_intNumColumnElesAboveGrade + 2) + i * this.msbDoc.m_intNumberOfElementsBetweenColumns + 1;
                    // ColumnConnection 1 leaves DOF 4 out of the tie, so no moment about x passes
                    // between column and bentcap; any other value ties all six DOFs.
                    if (this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].ColumnConnection == 1)
                    {
                        tclWriter.Write("equalDOF {0:d}   {1}  1 2 3 5 6\n", intColTopNode, intBentcapNode);
                    }
                    else
                    {
                        tclWriter.Write("equalDOF {0:d}   {1}  1 2 3 4 5 6\n", intColTopNode, intBentcapNode);
                    }
                }
            }
            tclWriter.Write("\n# Only allow deformation in the y-z plane\n");
            // Restrains x translation and rotation about y on every node at x = 0 within 1e-4;
            // fixX acts on nodes already defined, so nodes created later, such as
            // foundation-matrix ground nodes and the bearing node, are not covered by it.
            tclWriter.Write("fixX 0.0   1 0 0 0 1 0 -tol 1e-4\n");
            tclWriter.Write("\n");
            tclWriter.Write("# column base condition\n");
            string strFixity = "";
            // In a multi-column bent, ColumnConnection 0 gives a pinned base with rotations free;
            // a single column or any other value is fully restrained.
            if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.FixedBase)
            {
                for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                {
                    if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns > 1 && this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].ColumnConnection == 0)
                    {
                        strFixity = "1 1 1  0 0 0";
                    }
                    else
                    {
                        strFixity = "1 1 1  1 1 1";
                    }
                    tclWriter.Write("fix {0:d} {1}\n", ColBaseNodeNo[i], strFixity);
                }
                tclWriter.Write("\n");
            }
            else if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.PilesInSoil)
            {
                tclWriter.Write("\n");
                tclWriter.Write("# fix fixed-base column if any\n");
                for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                {
                    if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns > 1 && this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].ColumnConnection == 0)
                    {
                        strFixity = "1 1 1  0 0 0";
                    }
                    else
                    {
                        strFixity = "1 1 1  1 1 1";
                    }
                    // A support flagged as having no shaft foundation restrains the column bases
                    // directly, exactly as for a fixed base.
                    if (msbDoc.m_intMultiSpanNoShaftFoundation[ib + 1] != 0)
                    {
                        tclWriter.Write("fix {0:d}   {1}\n", ColBaseNodeNo[i], strFixity);
                    }
                }
                if (msbDoc.m_intMultiSpanNoShaftFoundation[ib + 1] == 0)
                {
                    // Pile nodes of the first depth get x translation and rotation about y
                    // restrained, matching the plane restraint.
                    tclWriter.Write("\n# fix pile base nodes\n");
                    for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                    {
                        tclWriter.Write("fix {0:d}   1 0 0  0 1 0\n", ArrPileTopNodeNo[i]);
                    }
                }
                // The ground end of every soil spring is fully restrained, so each spring carries
                // the pile node's movement into a fixed point.
                if (intNumSoilSpringEles > 0)
                {
                    tclWriter.Write("\n# fix the end nodes of soil springs\n");
                    for (int i = 0; i < intNumSoilSpringEles; i++)
                    {
                        tclWriter.Write("fix {0,6:d}   1 1 1  1 1 1\n", ArraddPileBotShaftSoilInterfaceNodeNo[i, 1]);
                    }
                }
                if (msbDoc.m_intMultiSpanNoShaftFoundation[ib + 1] == 0)
                {
                    tclWriter.Write("\n# connect pile head & column base\n");
                    for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                    {
                        // Column base and the pile node of the last depth are tied in all six
                        // DOFs; the guard skips columns whose tags stayed 0.
                        if (ColBaseNodeNo[i] > 0 && ArrPileTopNodeNo[i] > 0)
                        {
                            tclWriter.Write("equalDOF {0,6:d} {1,6:d}  1 2 3 4 5 6\n", ColBaseNodeNo[i], ArrPileBottomNodeNo[i]);
                        }
                    }
                }
            }
            else if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.FoundationMatrix)
            {
                tclWriter.Write("\n");
                // Material tags are 5000 + (i+1)*10 + component + 1, so matrix i owns a block of
                // ten tags; matrix 1 uses 5021–5028. Only matrices named by this bent's layout are
                // written.
                int intFoundationMatStartTag = 5000;
                for (int i = 0; i < msbDoc.m_lstFoundationMatrices.Count; i++)
                {
                    // Uniform layout compares against the single uniform matrix name; otherwise
                    // any column section of this bent naming the matrix marks it used.
                    bool blMatrixUsed = false;
                    if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                    {
                        blMatrixUsed = msbDoc.m_strUniformFoundationMatrixName == msbDoc.m_lstFoundationMatrices[i].m_strName;
                    }
                    else
                    {
                        for (int j = 0; j < msbDoc.m_lstBentSections[ib].lstColumnSections.Count; j++)
                        {
                            if (msbDoc.m_lstBentSections[ib].lstColumnSections[j].FoundationMatrix == msbDoc.m_lstFoundationMatrices[i].m_strName)
                            {
                                blMatrixUsed = true;
                            }
                        }
                    }
                    if (!blMatrixUsed)
                    {
                        continue;
                    }
                    tclWriter.Write("# Foundation Matrix: {0}\n", msbDoc.m_lstFoundationMatrices[i].m_strName);
                    for (int j = 0; j < 8; j++)
                    {
                        string strStiffnessUnit;
                        // Components 0–2 take force/length units, 3–5 force times length, and 6–7
                        // plain force units, matching the eight directions of the
                        // zeroLengthFoundationMatrix element.
                        if (j == 0 || j == 1 || j == 2)
                        {
                            strStiffnessUnit = strEI;
                        }
                        else if (j == 3 || j == 4 || j == 5)
                        {
                            strStiffnessUnit = string.Format("{0}{1}", strRho, strInch);
                        }
                        else
                        {
                            strStiffnessUnit = string.Format("{0}", strRho);
                        }
                        double dbStiffness = 0.0;
                        // Components are written as K2, K1, K3, K4, K5, K6, then |K8| and -|K7|,
                        // so the last two keep fixed signs whatever sign is stored.
                        switch (j)
                        {
                            case 0:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK2;
                                break;
                            case 1:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK1;
                                break;
                            case 2:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK3;
                                break;
                            case 3:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK4;
                                break;
                            case 4:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK5;
                                break;
                            case 5:
                                dbStiffness = msbDoc.m_lstFoundationMatrices[i].m_dbK6;
                                break;
                            case 6:
                                dbStiffness = Math.Abs(msbDoc.m_lstFoundationMatrices[i].m_dbK8);
                                break;
                            case 7:
                                dbStiffness = -Math.Abs(msbDoc.m_lstFoundationMatrices[i].m_dbK7);
                                break;
                        }
                        // The {1} slot is an empty string; the stiffness is written in exponent
                        // form followed by its unit suffix.
                        tclWriter.Write("uniaxialMaterial Elastic {0:d} [expr {1}{2:e}{3}]\n", intFoundationMatStartTag + (i + 1) * 10 + j + 1, "", dbStiffness, strStiffnessUnit);
                    }
                    tclWriter.Write("\n");
                }
                String[] arrFoundationMatrixNames = new string[msbDoc.m_lstFoundationMatrices.Count];
                for (int i = 0; i < msbDoc.m_lstFoundationMatrices.Count; i++)
                {
                    arrFoundationMatrixNames[i] = msbDoc.m_lstFoundationMatrices[i].m_strName;
                }
                // Each column gets a fully restrained ground node 6500+i and element 6800+i
                // linking it to the column base, so these tags sit outside the sequential
                // numbering.
                for (int i = 0; i < this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                {
                    // strHLength equals strUnitLengthInch in every unit branch, so these
                    // coordinates use the same scaling as all other nodes.
                    tclWriter.Write("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]\n", 6500 + i, 0.0, strHLength, this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Offset, strHLength, -this.msbDoc.m_lstBentMeshData[ib].lstColumnMeshData[i].Height, strHLength);
                    tclWriter.Write("fix {0,6:d} 1 1 1  1 1 1\n", 6500 + i);
                    tclWriter.Write("element zeroLengthFoundationMatrix {0:d} {1:d} {2:d}\t-mat ", 6800 + i, 6500 + i, ColBaseNodeNo[i]);
                    // IndexOf returns -1 for a name not in the list, giving tags 5001–5008, which
                    // the material loop above does not write.
                    int indexMatrix = Array.IndexOf(arrFoundationMatrixNames, msbDoc.m_strUniformFoundationMatrixName);
                    if (msbDoc.m_intUniformColumnLayout != (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                    {
                        indexMatrix = Array.IndexOf(arrFoundationMatrixNames, msbDoc.m_lstBentSections[ib].lstColumnSections[i].FoundationMatrix);
                    }
                    for (int j = 0; j < 8; j++)
                    {
                        tclWriter.Write("{0:d} ", intFoundationMatStartTag + (indexMatrix + 1) * 10 + j + 1);
                    }
                    // Eight directions map to the eight materials in order; the orientation sets
                    // local x along global x and local y along global y.
                    tclWriter.Write("-dir 1 2 3 4 5 6 7 8 -orient 1 0 0 0 1 0\n");
                }
            }
            else
            {
                // Any foundation type other than fixed base, piles in soil or foundation matrix
                // stops generation with a warning.
                MessageBox.Show("Wrong foundation type!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // Gravity-stage settings; each gravity load below is divided by numSteps1stRun and
            // timeStep1stRun, so with load-control steps of 1 the full load is reached at the end
            // of that stage. Example: 10 steps and a load of -12 write -1.2, which reaches -12
            // after 10 steps.
            int intNumLoadingStepsForGravity = msbDoc.m_intNumLoadingStepsForGravity;
            double dbTimeStepForGravity = 1.0;
            tclWriter.Write("set numSteps1stRun {0:d}\n", intNumLoadingStepsForGravity);
            tclWriter.Write("set timeStep1stRun {0:g}\n", dbTimeStepForGravity);
            tclWriter.Write("\n");

            // Element line templates: {0} is the element tag, {1} and {2} the end nodes, and the
            // remaining slots vary per template (transformation tag, index into $phL, section tag
            // offset).
            const string formatStrColumnElement = "element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d}   $A $E $G $Jx $Iy $Iz {3:d}\n";
            // Used for linear columns and linear piles; eval re-parses the line so a multi-word
            // $SecTag3D expands into several element arguments.
            const string formatStrColumnElementForSteelJacket = "eval \"element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d}  $SecTag3D {3:d}\"\n";
            String formatStrColumnElementTagged = formatStrColumnElementForSteelJacket;
            // Nonlinear bentcap template: aggregated section $pSection with $numIntgrPts Lobatto
            // points and transformation 1002.
            const string formatStrBentcapForceBeamElement = "element forceBeamColumn  {0,6:d} {1,6:d} {2,6:d} 1002 Lobatto $pSection $numIntgrPts\n";
            // Mass-only templates reuse the current $A $E $G $Jx $Iy $Iz values and add a -mass
            // per length; the first has transformation 1002 built in, the second takes it as slot
            // 3.
            const string formatStrMassColumnElementTranESA = "element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d}   $A $E $G $Jx $Iy $Iz 1002 -mass [expr {3:e}{4}]\n";
            const string formatStrMassColumnElementTaggedTranESA = "element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d}   $A $E $G $Jx $Iy $Iz {3:d} -mass [expr {4:e}{5}]\n";
            const string formatStrBentcapElasticElement = "element elasticBeamColumn {0,6:d} {1,6:d} {2,6:d}   $A $E $G $Jx $Iy $Iz 1002\n";
            string[] formatStrColumnForceBeamElement = new string[] { "", "", "", "" };
            string[] formatStrColumnForceBeamElement2Hinges = new string[] { "", "", "", "" };
            if (msbDoc.m_intColumnElementType == (int)DormeRexDoc.ColumnElementType.ForceBased)
            {
                formatStrColumnForceBeamElement[0] = "element nonlinearBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol $SecTag3D {3:d}\n";
                formatStrColumnForceBeamElement2Hinges[0] = "element nonlinearBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol [expr $SecTag3D+{3:d}] {4:d}\n";
            }
            else
            {
                formatStrColumnForceBeamElement[0] = "element dispBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol $SecTag3D {3:d}\n";
                formatStrColumnForceBeamElement2Hinges[0] = "element dispBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol [expr $SecTag3D+{3:d}] {4:d}\n";
            }
            //for column element
            if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased)
            {
                if (msbDoc.m_blUseOldBeamWithHinges)
                {
                    // Legacy beamWithHinges takes a section and a hinge length [lindex $phL k] per
                    // end, then elastic interior properties E A Iz Iy G Jx and the transformation
                    // tag last.
                    formatStrColumnForceBeamElement[0] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   $SecTag3D [lindex $phL {3:d}] $SecTag3D [lindex $phL {4:d}] $E $A $Iz $Iy $G $Jx {5:d}\n";
                    formatStrColumnForceBeamElement[1] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   $SecTag3D [lindex $phL {3:d}] $SecTag3D 0 $E $A $Iz $Iy $G $Jx {4:d}\n";
                    formatStrColumnForceBeamElement[2] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   $SecTag3D 0 $SecTag3D [lindex $phL {3:d}] $E $A $Iz $Iy $G $Jx {4:d}\n";
                    formatStrColumnForceBeamElement[3] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   $SecTag3D 0 $SecTag3D 0 $E $A $Iz $Iy $G $Jx {3:d}\n";
                    formatStrColumnForceBeamElement2Hinges[0] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   [expr $SecTag3D+{3:d}] [lindex $phL {4:d}] [expr $SecTag3D+{5:d}] [lindex $phL {6:d}] $E $A $Iz $Iy $G $Jx {7:d}\n";
                    formatStrColumnForceBeamElement2Hinges[1] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   [expr $SecTag3D+{3:d}] [lindex $phL {4:d}] [expr $SecTag3D+{5:d}] 0 $E $A $Iz $Iy $G $Jx {6:d}\n";
                    formatStrColumnForceBeamElement2Hinges[2] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   [expr $SecTag3D+{3:d}] 0 [expr $SecTag3D+{4:d}] [lindex $phL {5:d}] $E $A $Iz $Iy $G $Jx {6:d}\n";
                    formatStrColumnForceBeamElement2Hinges[3] = "element beamWithHinges {0,6:d} {1,6:d} {2,6:d}   [expr $SecTag3D+{3:d}] 0 [expr $SecTag3D+{4:d}] 0 $E $A $Iz $Iy $G $Jx {5:d}\n";
                }
                else
                {
                    // HingeRadau places the end sections over lengths from $phL and uses
                    // $secTagInterior for the interior; the transformation tag comes right after
                    // the nodes.
                    formatStrColumnForceBeamElement[0] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau  $SecTag3D [lindex $phL {4:d}] $SecTag3D [lindex $phL {5:d}] $secTagInterior\"\n";
                    formatStrColumnForceBeamElement[1] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau  $SecTag3D [lindex $phL {4:d}] $SecTag3D 0 $secTagInterior\"\n";
                    formatStrColumnForceBeamElement[2] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau  $SecTag3D 0 $SecTag3D [lindex $phL {4:d}] $secTagInterior\"\n";
                    formatStrColumnForceBeamElement[3] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau  $SecTag3D 0 $SecTag3D 0 $secTagInterior\"\n";
                    formatStrColumnForceBeamElement2Hinges[0] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau    [expr $SecTag3D+{4:d}] [lindex $phL {5:d}] [expr $SecTag3D+{6:d}] [lindex $phL {7:d}]  $secTagInterior\"\n";
                    formatStrColumnForceBeamElement2Hinges[1] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau    [expr $SecTag3D+{4:d}] [lindex $phL {5:d}] [expr $SecTag3D+{6:d}] 0  $secTagInterior\"\n";
                    formatStrColumnForceBeamElement2Hinges[2] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d}  {3:d} \"HingeRadau   [expr $SecTag3D+{4:d}] 0 [expr $SecTag3D+{5:d}] [lindex $phL {6:d}]  $secTagInterior\"\n";
                    formatStrColumnForceBeamElement2Hinges[3] = "element forceBeamColumn {0,6:d} {1,6:d} {2,6:d} {3:d} \"HingeRadau    [expr $SecTag3D+{4:d}] 0 [expr $SecTag3D+{5:d}] 0  $secTagInterior\"\n";
                }
            }
            else
            {
                // Outside the force-based type only slot 0 is filled, and the element loop reads
                // only slot 0 in that case; a displacement-based type then swaps it for
                // dispBeamColumn.
                formatStrColumnForceBeamElement[0] = "element forceBeamColumn  {0,6:d} {1,6:d} {2,6:d} {3:d} Lobatto $SecTag3D $numIntgrPtsCol\n";
                formatStrColumnForceBeamElement2Hinges[0] = "element forceBeamColumn  {0,6:d} {1,6:d} {2,6:d} {4:d} Lobatto [expr $SecTag3D+{3:d}] $numIntgrPtsCol\n";
            }
            string formatStrPileShaftForceBeamElement = "element forceBeamColumn  {0,6:d} {1,6:d} {2,6:d} {3:d} Lobatto $SecTag3D $numIntgrPtsCol\n";
            const string formatStrPileShaftDispBeamElement = "element dispBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol $SecTag3D {3:d}\n";
            if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.DisplacementBased)
            {
                formatStrColumnForceBeamElement[0] = "element dispBeamColumn {0,6:d} {1,6:d} {2,6:d}   $numIntgrPtsCol $SecTag3D {3:d}\n";
            }
            // Pile elements use the Lobatto forceBeamColumn form unless the pile element type is
            // displacement based.
            if (msbDoc.m_intPileElementType == (int)DormeRexDoc.PileElementType.DisplacementBased)
            {
                formatStrPileShaftForceBeamElement = formatStrPileShaftDispBeamElement;
            }


            // The element lines after this call use Tcl variables such as $Sec{k}Tag3D, $phL,
            // $numIntgrPtsCol and $sec{k}TagInterior that this method never defines, so this call
            // must come before them.
            analysisEngine.CreateColumnTcl(tclWriter);

            // Section names by position, for lookup with Array.IndexOf; a name not in the list
            // yields -1, which is not a valid index into m_lstSections.
            String[] arrSectionNames = null;
            arrSectionNames = new string[msbDoc.m_lstSections.Count];
            for (int i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                arrSectionNames[i] = msbDoc.m_lstSections[i].m_strName;
            }

            int indexSection = 0;
            int indexMeshElement = 0;
            // One entry per above-grade column element (columns × n), filled in element order in
            // the loop below.
            int indexSectionSteelJacket_localZ = msbDoc.m_lstBentMeshData[ib].NumberOfColumns * msbDoc.m_intNumColumnElesAboveGrade;
            msbDoc.m_intNumESABentColumnSectionOut = new int[indexSectionSteelJacket_localZ];
            int intLastLongitudinalMemberNo = 0;
            bool breakForLastLongitudinalMember = false;
            double dbSteelJacketMeshH = 0.0;
            // Cracked-section properties per column; later lines read only index 0 of Iy, Iz, A
            // and Jx, while the E and G arrays feed the maxima below.
            double[] dbIy_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            double[] dbIz_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            double[] dbE_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            double[] dbG_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            double[] dbJx_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            double[] dbA_Pile = new double[msbDoc.m_lstBentMeshData[ib].NumberOfColumns];
            for (int i = 0; i < msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
            {
                if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_strUniformColumnSectionName);
                }
                else
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_lstBentSections[ib].lstColumnSections[i].ColumnSection);
                }

                dbIy_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnIy
                    * msbDoc.m_lstSections[indexSection].m_dbColumnCrackedIyFactor;
                dbIz_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnIz
                    * msbDoc.m_lstSections[indexSection].m_dbColumnCrackedIzFactor;
                dbE_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnE;
                dbG_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnG;
                dbJx_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnCrackedJxFactor
                    * msbDoc.m_lstSections[indexSection].m_dbColumnJx;
                dbA_Pile[i] = msbDoc.m_lstSections[indexSection].m_dbColumnCrackedAFactor
                    * msbDoc.m_lstSections[indexSection].m_dbColumnA;
            }
            // Largest E and G across the columns, multiplied by dbStiffConst for the rigid deck
            // links. Example: E values 3600 and 4000 give 4000, written as 4e13.
            double dbMaxE = 0.0;
            double dbMaxG = 0.0;
            dbMaxE = dbE_Pile[0];
            if (dbE_Pile.Length > 1)
            {
                for (int i = 1; i < dbE_Pile.Length; i++)
                {
                    if (dbMaxE < dbE_Pile[i])
                    {
                        dbMaxE = dbE_Pile[i];
                    }
                }
            }
            dbMaxG = dbG_Pile[0];
            if (dbG_Pile.Length > 1)
            {
                for (int i = 1; i < dbG_Pile.Length; i++)
                {
                    if (dbMaxG < dbG_Pile[i])
                    {
                        dbMaxG = dbG_Pile[i];
                    }
                }
            }

            double dbStiffConst = 1.0e+10;

            // With piles in soil, the lowest column element in the force-based, non-legacy path
            // gets the no-hinge template.
            bool blFixPileBase = false;
            if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.PilesInSoil)
            {
                blFixPileBase = true;
            }

            // indexModular is the element tag, 1-based and counting across all columns; intEleNo
            // tracks the start node of the current element.
            int indexModular = 0;
            int intEleNo = 0;
            for (int i = 0; i < msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
            {
                if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_strUniformColumnSectionName);
                }
                else
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_lstBentSections[ib].lstColumnSections[i].ColumnSection);
                }
                // Output count per element: the fiber count, or the multilinear count when the
                // section uses a user moment-curvature.
                int intSectionOut = msbDoc.m_intNumFiberSectionOut;
                if (msbDoc.m_lstSections[indexSection].m_blUserDefinedMomentCurvature)
                {
                    intSectionOut = msbDoc.m_intNumMultiLinearSectionOut;
                }
                // The column index doubles as the $phL list index and, for jacketed elements, as a
                // section or hinge argument in the templates.
                intLastLongitudinalMemberNo = i;

                for (int j = 0; j < msbDoc.m_intNumColumnElesAboveGrade; j++)
                {
                    msbDoc.m_intNumESABentColumnSectionOut[indexModular] = intSectionOut;

                    // Position of the element within its column, equal to j because indexModular
                    // advances by n per column; 0 is the element between the two lowest nodes.
                    indexMeshElement = indexModular % msbDoc.m_intNumColumnElesAboveGrade;
                    // Span number is the bent index + 2, so intSpanNo - 2 indexes the per-bent
                    // jacket arrays again.
                    int intSpanNo = id + 2;            // find the starting index for this span.
                    breakForLastLongitudinalMember = false;
                    // Mid-height of the element above the column base, tested against the jacket's
                    // range [bottom, bottom + length]. Example: height 20, n = 4, bottom 5, length
                    // 10 give midpoints 2.5, 7.5, 12.5, 17.5, so elements 1 and 2 are in the
                    // jacket zone.
                    dbSteelJacketMeshH = (indexMeshElement + 0.5) * msbDoc.m_dbMultiSpanColumnHeights[intSpanNo - 2] / msbDoc.m_intNumColumnElesAboveGrade;
                    if (dbSteelJacketMeshH >= msbDoc.m_dbMultiSpanJacketBottomLocation[intSpanNo - 2]
                        && dbSteelJacketMeshH <= msbDoc.m_dbMultiSpanJacketLength[intSpanNo - 2] + msbDoc.m_dbMultiSpanJacketBottomLocation[intSpanNo - 2])
                    {
                        // Despite its name, the flag marks an element whose mid-height lies inside
                        // the jacket zone.
                        breakForLastLongitudinalMember = true;
                    }
                    // The core section variant applies when the section has a steel jacket
                    // enabled, is circular, is not user-defined, and the element lies outside the
                    // jacket zone; otherwise the full section is used. For section index 0 the
                    // variable is $Sec1Tag3D.
                    if (msbDoc.m_lstSections[indexSection].m_blActivateSteelJacket && !breakForLastLongitudinalMember &&
                        msbDoc.m_lstSections[indexSection].m_intColumnCrossSectionType == (int)eSection.eCircular &&
                        !msbDoc.m_lstSections[indexSection].m_blUserDefinedMomentCurvature &&
                        !msbDoc.m_lstSections[indexSection].m_blUserDefinedFiberSection)
                    {
                        tclWriter.Write("set SecTag3D $Sec{0:d}Tag3Dcore\n", indexSection + 1);
                    }
                    else
                    {
                        tclWriter.Write("set SecTag3D $Sec{0:d}Tag3D\n", indexSection + 1);
                    }
                    // $secTagInterior is set only for the HingeRadau templates, which are the only
                    // ones that reference it.
                    if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased &&
                        !msbDoc.m_blUseOldBeamWithHinges &&
                        !msbDoc.m_lstSections[indexSection].m_blLinearColumn)
                    {
                        tclWriter.Write("set secTagInterior $sec{0:d}TagInterior\n", indexSection + 1);
                    }
                    // Both counters advance first, so element tags and start nodes are 1-based:
                    // element 1 spans nodes 1–2.
                    intEleNo++;
                    indexModular++;
                    // Linear columns skip every hinge template and use transformation 1003 through
                    // the eval template.
                    if (msbDoc.m_lstSections[indexSection].m_blLinearColumn)
                    {
                        tclWriter.Write(formatStrColumnElementTagged, indexModular, intEleNo, intEleNo + 1, 1003);
                    }
                    else
                    {
                        if (blMultiSpanJacket)
                        {
                            // Guards the span number used by the jacketed hinge templates.
                            // Example: with 3 spans, bents 0 and 1 pass (spans 2 and 3) and bent 2
                            // (span 4) is rejected.
                            if (intSpanNo > msbDoc.m_intNumberOfSpans)
                            {
                                MessageBox.Show("Error in creating Tcl file! Please check for Steel Jacket.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }
                            // Elements inside the jacket zone use the shifted-section 2Hinges
                            // templates, with section offset intSpanNo and $phL index equal to the
                            // column index.
                            if (breakForLastLongitudinalMember)
                            { //using hinge simulation for segment element with steel jacket
                                if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased)
                                {
                                    // Both conditions hold only when n = 1, so a single-element
                                    // column gets hinges at both ends.
                                    if (indexMeshElement == 0 && indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                    { // top and bottom with steel jacket
                                        // two hinges
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            // Argument order differs between legacy and HingeRadau
                                            // templates because beamWithHinges takes the
                                            // transformation tag last while forceBeamColumn takes
                                            // it in slot 3.
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[0], indexModular, intEleNo, intEleNo + 1, intSpanNo,
                                                intLastLongitudinalMemberNo, intSpanNo, intLastLongitudinalMemberNo, 1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[0], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo, intLastLongitudinalMemberNo, intSpanNo, intLastLongitudinalMemberNo);
                                        }
                                    }
                                    else if (indexMeshElement == 0)
                                    {// top  w/ steel jacket
                                     // bottom hinge
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[1], indexModular, intEleNo, intEleNo + 1, intSpanNo,
                                                intSpanNo, intLastLongitudinalMemberNo, 1003);
                                        }
                                        else if (blFixPileBase)
                                        {
                                            // With piles in soil the lowest element's hinges are
                                            // dropped and only the two section offsets are passed.
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[3], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo, intSpanNo);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[1], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo, intSpanNo, intLastLongitudinalMemberNo);
                                        }
                                    }
                                    else if (indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                    { // bottom  w/ steel jacket
                                      // top hinge
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[2], indexModular, intEleNo, intEleNo + 1, intSpanNo,
                                                intLastLongitudinalMemberNo, intSpanNo, 1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[2], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo, intLastLongitudinalMemberNo, intSpanNo);
                                        }
                                    }
                                    else
                                    {
                                        // no hinge
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[3], indexModular, intEleNo, intEleNo + 1, intSpanNo, intSpanNo,
                                                1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement2Hinges[3], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo, intSpanNo);
                                        }
                                    }
                                }
                                else
                                {
                                    // For a non-force-based type both branches write the Lobatto
                                    // slot-0 template with the shifted section and transformation
                                    // 1003.
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement2Hinges[0], indexModular, intEleNo, intEleNo + 1,
                                            intSpanNo, 1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement2Hinges[0], indexModular, intEleNo, intEleNo + 1,
                                            intSpanNo, 1003);
                                    }
                                }
                            }
                            else
                            {
                                // Jacketed bent, element outside the zone: same hinge placement as
                                // the unjacketed path, but the $phL index is intSpanNo - 2, the
                                // bent index, instead of the column index.
                                if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased)
                                {
                                    if (indexMeshElement == 0 && indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                    { // top and bottom without steel jacket
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1,
                                                intSpanNo - 2, intSpanNo - 2, 1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo - 2, intSpanNo - 2);
                                        }
                                    }
                                    else if (indexMeshElement == 0)
                                    {// top without steel jacket
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[1], indexModular, intEleNo, intEleNo + 1,
                                                intSpanNo - 2, 1003);
                                        }
                                        else if (blFixPileBase)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1, 1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[1], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo - 2);
                                        }
                                    }
                                    else if (indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                    { // bottom without steel jacket
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[2], indexModular, intEleNo, intEleNo + 1,
                                                intSpanNo - 2, 1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[2], indexModular, intEleNo, intEleNo + 1, 1003, intSpanNo - 2);
                                        }
                                    }
                                    else
                                    {// no hinge
                                        if (msbDoc.m_blUseOldBeamWithHinges)
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1,
                                                1003);
                                        }
                                        else
                                        {
                                            tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1, 1003);
                                        }
                                    }
                                }
                                else
                                {
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003);
                                    }
                                }
                            }
                        } // with steel jacket
                        else
                        {
                            // Unjacketed bent: the lowest element gets a hinge at its i end, the
                            // top element at its j end, middle ones none, and $phL is indexed by
                            // column; blFixPileBase removes the lowest hinge.
                            if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased)
                            {
                                if (indexMeshElement == 0 && indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                { // top and bottom without steel jacket
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1,
                                            intLastLongitudinalMemberNo, intLastLongitudinalMemberNo, 1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003, intLastLongitudinalMemberNo, intLastLongitudinalMemberNo);
                                    }
                                }
                                else if (indexMeshElement == 0)
                                {// top without steel jacket
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[1], indexModular, intEleNo, intEleNo + 1,
                                            intLastLongitudinalMemberNo, 1003);
                                    }
                                    else if (blFixPileBase)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1, 1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[1], indexModular, intEleNo, intEleNo + 1, 1003, intLastLongitudinalMemberNo);
                                    }
                                }
                                else if (indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                                { // bottom without steel jacket
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[2], indexModular, intEleNo, intEleNo + 1,
                                            intLastLongitudinalMemberNo, 1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[2], indexModular, intEleNo, intEleNo + 1, 1003, intLastLongitudinalMemberNo);
                                    }
                                }
                                else
                                { // no hinge
                                    if (msbDoc.m_blUseOldBeamWithHinges)
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1,
                                            1003);
                                    }
                                    else
                                    {
                                        tclWriter.Write(formatStrColumnForceBeamElement[3], indexModular, intEleNo, intEleNo + 1, 1003);
                                    }
                                }
                            }
                            else
                            {
                                if (msbDoc.m_blUseOldBeamWithHinges)
                                {
                                    tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003);
                                }
                                else
                                { //without steel jacket
                                    tclWriter.Write(formatStrColumnForceBeamElement[0], indexModular, intEleNo, intEleNo + 1, 1003);
                                }
                            }
                        }
                    }
                    // After a column's last element the counter jumps over the top mesh node and
                    // the bentcap-level node, so the next column starts at its base. Example n =
                    // 4: intEleNo moves from 4 to 6, and column 1's first element uses nodes 7–8.
                    if (j == msbDoc.m_intNumColumnElesAboveGrade - 1)
                    {
                        intEleNo++;
                        intEleNo++;
                    }
                }
            }

            // Column element count (columns × n) and the node count of all column blocks (columns
            // × (n+2)); 3 columns with n = 4 give 12 and 18.
            int intNumColAboveEles = indexModular;
            int intNumActNodes = intEleNo;

            tclWriter.Write("\n# Apply column mass\n");
            tclWriter.Write("set Iy  [expr {0:e}{1}]\n", dbIy_Pile[0], strI);
            tclWriter.Write("set Iz  [expr {0:e}{1}]\n", dbIz_Pile[0], strI);
            tclWriter.Write("set A  [expr {0:e}{1}]\n", dbA_Pile[0], strA);
            tclWriter.Write("set E  [expr {0:e}{1}]\n", 1.0e-10, strE);
            tclWriter.Write("set G  [expr {0:e}{1}]\n", 1.0e-10, strE);
            tclWriter.Write("set Jx [expr {0:e}{1}]\n", dbJx_Pile[0], strI);

            // Each branch reads the section's m_dbColumnRou, so dbRou is that value regardless of
            // unit or element type.
            double dbRou = 0.0;
            intEleNo = 0;
            indexModular = 0;
            for (int i = 0; i < msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
            {
                if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_strUniformColumnSectionName);
                }
                else
                {
                    indexSection = Array.IndexOf(arrSectionNames, msbDoc.m_lstBentSections[ib].lstColumnSections[i].ColumnSection);
                }
                for (int j = 0; j < msbDoc.m_intNumColumnElesAboveGrade; j++)
                {
                    indexMeshElement = indexModular % msbDoc.m_intNumColumnElesAboveGrade;
                    intEleNo++;
                    indexModular++;
                    if (msbDoc.m_lstSections[indexSection].m_blLinearColumn)
                    {
                        if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.SI)
                        {
                            dbRou = msbDoc.m_lstSections[indexSection].m_dbColumnRou;
                        }
                        else
                        {
                            dbRou = msbDoc.m_lstSections[indexSection].m_dbColumnRou;
                        }
                    }
                    else
                    {
                        if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased && msbDoc.m_intNumColumnElesAboveGrade >= 3)
                        {
                            if (indexMeshElement == 0 || indexMeshElement == msbDoc.m_intNumColumnElesAboveGrade - 1)
                            {
                                dbRou = msbDoc.m_lstSections[indexSection].m_dbColumnRou;
                            }
                            else
                            {
                                dbRou = msbDoc.m_lstSections[indexSection].m_dbColumnRou;
                            }
                        }
                        else
                        {
                            dbRou = msbDoc.m_lstSections[indexSection].m_dbColumnRou;
                        }
                    }
                    // SI mass per length is unit weight × cracked area / g; 24 × 1.0 × 1.0 / 9.81
                    // ≈ 2.45. US values skip g here and are scaled by the strMassPerLengthMg
                    // suffix instead.
                    double dbMass = 0.0;
                    if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.SI)
                    {
                        dbMass = dbRou * msbDoc.m_lstSections[indexSection].m_dbColumnA * msbDoc.m_lstSections[indexSection].m_dbColumnCrackedAFactor / dbG;
                    }
                    else
                    {
                        dbMass = dbRou * msbDoc.m_lstSections[indexSection].m_dbColumnA
                            * msbDoc.m_lstSections[indexSection].m_dbColumnCrackedAFactor;
                    }
                    // Twin tags follow the structural ones: with 12 column elements the twins are
                    // 13–24 on the same node pairs.
                    tclWriter.Write(formatStrMassColumnElementTaggedTranESA, intNumColAboveEles + indexModular, intEleNo, intEleNo + 1, 1003, dbMass, strMassPerLengthMg);
                    // The same two-node skip as in the structural loop keeps twins aligned with
                    // their columns.
                    if (j == msbDoc.m_intNumColumnElesAboveGrade - 1)
                    {
                        intEleNo++;
                        intEleNo++;
                    }
                }

            }
            tclWriter.Write("\n");
            // Each link joins a column's top mesh node to its bentcap-level node; with zero link
            // height the two nodes coincide.
            tclWriter.Write("# Column top rigid link (equivalent to equalDOF if no rigid link)\n");
            for (int i = 0; i < msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
            {
                tclWriter.Write("rigidLink beam {0:d} {1:d}\n", ColTopNodeNo[i, 0], ColTopNodeNo[i, 1]);
            }
            tclWriter.Write("\n\n");

            //Bent cap discretization
            tclWriter.Write("# Bent cap\n");
            string formatBentcapMassMaterial;
            string formatBentcapElasticMaterial;
            string formatBentcapTorsionMaterial;
            string formatBentcapElasticMaterialAxial;

            // US strings multiply the two values by kip factors (and by 144, square inches per
            // square foot, in SI-output mode); SI writes the plain product.
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
            {
                if (blTclUseSI)
                {
                    formatBentcapElasticMaterialAxial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*144*$kipTokN]\n";
                    formatBentcapMassMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*144*$kipTokN*$ftTom*$ftTom]\n";
                    formatBentcapTorsionMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*144*$kipTokN*$ftTom*$ftTom]\n";
                    formatBentcapElasticMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*144*$kipTokN]\n";
                }
                else
                {
                    formatBentcapElasticMaterialAxial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*$kip]\n";
                    formatBentcapMassMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*$kip*$ft2]\n";
                    formatBentcapTorsionMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*$kip*$ft2]\n";
                    formatBentcapElasticMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}*$kip]\n";
                }
            }
            else
            {
                formatBentcapElasticMaterialAxial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}]\n";
                formatBentcapMassMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}]\n";
                formatBentcapTorsionMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}]\n";
                formatBentcapElasticMaterial = "uniaxialMaterial Elastic   {0,4:d} [expr {1:e}*{2:e}]\n";
            }
            String[] arrBentcapNames = null;
            arrBentcapNames = new string[msbDoc.m_lstBentcaps.Count];
            for (int i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                arrBentcapNames[i] = msbDoc.m_lstBentcaps[i].m_strName;
            }
            int indexBentcaps = 0;
            if (msbDoc.m_intUniformColumnLayout == (int)DormeRexDoc.BentUniformColumnLayout.Uniform)
            {
                // Uniform layout uses the single bentcap name, otherwise this bent's own; a name
                // not in the list gives -1, not a valid index.
                indexBentcaps = Array.IndexOf(arrBentcapNames, msbDoc.m_strUniformBentcapSectionName);
            }
            else
            {
                indexBentcaps = Array.IndexOf(arrBentcapNames, msbDoc.m_lstBentSections[ib].BentcapSection);
            }

            // Bentcap section materials: 3501 E·Iy, 3502 E·Iz, 3601 and 3602 G·A, 3007 G·Jx, 3008
            // E·A, combined below into aggregator section 10.
            tclWriter.Write("# E*Iy\n");
            tclWriter.Write(formatBentcapMassMaterial, 3501, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIy);
            tclWriter.Write("# E*Iz\n");
            tclWriter.Write(formatBentcapMassMaterial, 3502, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIz);
            tclWriter.Write("# G*A\n");
            tclWriter.Write(formatBentcapElasticMaterial, 3601, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);
            tclWriter.Write("# G*A\n");
            tclWriter.Write(formatBentcapElasticMaterial, 3602, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);
            tclWriter.Write("# G*Jx\n");
            tclWriter.Write(formatBentcapTorsionMaterial, 3007, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapJx);
            tclWriter.Write("# E*A\n");
            tclWriter.Write(formatBentcapElasticMaterialAxial, 3008, msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE,
                msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);

            tclWriter.Write("set   pSection    10\n");
            // The aggregator maps those materials to axial, two bending, torsion and two shear
            // responses; nonlinear bentcap elements refer to it through $pSection.
            tclWriter.Write("section Aggregator $pSection  3008 P 3501 My 3502 Mz 3007 T 3601 Vy 3602 Vz \t;#secTag $matTag1 $string1 $matTag2 $string2  \n");
            tclWriter.Write("set numIntgrPts {0:d}\n", this.msbDoc.m_intBeamSectionNint);
            // Linear bentcaps use elasticBeamColumn, which reads these Tcl variables; 144*144*$in4
            // converts ft^4 to in^4, so Iy = 10 becomes 207360.
            if (msbDoc.m_blLinearBentcap)
            {
                if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.USCustomary)
                {
                    if (blTclUseSI)
                    {
                        tclWriter.Write("set Iy  [expr {0:e}*144*144*$in4*$inTom*$inTom*$inTom*$inTom]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIy);
                        tclWriter.Write("set Iz  [expr {0:e}*144*144*$in4*$inTom*$inTom*$inTom*$inTom]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIz);
                        tclWriter.Write("set A  [expr {0:e}*$ft2*$inTom*$inTom]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);
                        tclWriter.Write("set E  [expr {0:e}*$ksi*$ksiTokPa]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE);
                        tclWriter.Write("set G  [expr {0:e}*$ksi*$ksiTokPa]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG);
                        tclWriter.Write("set Jx [expr {0:e}*144*144*$in4*$inTom*$inTom*$inTom*$inTom]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapJx);
                    }
                    else
                    {
                        tclWriter.Write("set Iy  [expr {0:e}*144*144*$in4]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIy);
                        tclWriter.Write("set Iz  [expr {0:e}*144*144*$in4]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIz);
                        tclWriter.Write("set A  [expr {0:e}*$ft2]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);
                        tclWriter.Write("set E  [expr {0:e}*$ksi]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE);
                        tclWriter.Write("set G  [expr {0:e}*$ksi]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG);
                        tclWriter.Write("set Jx [expr {0:e}*144*144*$in4]\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapJx);
                    }
                }
                else
                {
                    tclWriter.Write("set Iy  {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIy);
                    tclWriter.Write("set Iz  {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapIz);
                    tclWriter.Write("set A  {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapA);
                    tclWriter.Write("set E  {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapE);
                    tclWriter.Write("set G  {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapG);
                    tclWriter.Write("set Jx {0:e}\n", msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapJx);
                }
            }

            // Bentcap element tags start after the columns and their twins, at 2*cols*n + 1, and
            // the first one spans nodes intNumActNodes + 1 and + 2. Example: tags from 25 on nodes
            // 19–20.
            indexModular = intNumColAboveEles * 2;
            intEleNo = intNumActNodes;
            if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns >= 2)
            {
                for (int i = 0; i < (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns - 1); i++)
                {
                    // Elements run continuously through all bays on consecutive bentcap nodes, so
                    // (cols-1)*m elements cover the (cols-1)*m + 1 nodes.
                    for (int j = 0; j < this.msbDoc.m_intNumberOfElementsBetweenColumns; j++)
                    {
                        intEleNo++;
                        indexModular++;
                        if (msbDoc.m_blLinearBentcap)
                        {
                            tclWriter.Write(formatStrBentcapElasticElement, indexModular, intEleNo, intEleNo + 1);
                        }
                        else
                        {
                            tclWriter.Write(formatStrBentcapForceBeamElement, indexModular, intEleNo, intEleNo + 1);
                        }
                    }
                }
                // The extra step makes intEleNo - intNumActNodes equal the bentcap node count, 9
                // for 3 columns and m = 4.
                intEleNo++;
            }
            // Bentcap element count and bentcap node count; both are 0 for a single column.
            int intNumElesBentcapBetweenColumns = indexModular - intNumColAboveEles * 2;
            int intNumExistingEles = intEleNo - intNumActNodes;

            // Tcl element properties are reset to column 0's values with near-zero E and G for the
            // bentcap twins, replacing any linear bentcap values set above.
            tclWriter.Write("\nset Iy  [expr {0:e}{1}]\n", dbIy_Pile[0], strI);
            tclWriter.Write("set Iz  [expr {0:e}{1}]\n", dbIz_Pile[0], strI);
            tclWriter.Write("set A  [expr {0:e}{1}]\n", dbA_Pile[0], strA);
            tclWriter.Write("set E  [expr {0:e}{1}]\n", 1.0e-10, strE);
            tclWriter.Write("set G  [expr {0:e}{1}]\n", 1.0e-10, strE);
            tclWriter.Write("set Jx [expr {0:e}{1}]\n", dbJx_Pile[0], strI);
            // Converts weight per length for the strMassPerLengthMg suffix: SI divides by g; US
            // multiplies by 1000, which the suffix's /1000./$ft removes. Example US without SI
            // output: 2 × 1000 / 1000 / 12 ≈ 0.167 kip/in.
            double dbBentcapUniformPerLengthForcein = msbDoc.m_lstBentcaps[indexBentcaps].m_dbBentcapWeightPerUnitLength;
            if (msbDoc.m_intUnit == (int)DormeRexDoc.Unit.SI)
            {
                dbBentcapUniformPerLengthForcein = dbBentcapUniformPerLengthForcein / dbG;
            }
            else
            {
                dbBentcapUniformPerLengthForcein = dbBentcapUniformPerLengthForcein * 1000.0;
            }
            //write bentcap element mass
            if (this.msbDoc.m_lstBentMeshData[ib].NumberOfColumns >= 2)
            {
                // add mass to bentcap element
                for (int i = 0; i < intNumElesBentcapBetweenColumns; i++)
                {
                    indexModular++;
                    tclWriter.Write(formatStrMassColumnElementTranESA, i + 1 + intNumColAboveEles * 2 + intNumElesBentcapBetweenColumns,
                        intNumActNodes + i + 1,
                        intNumActNodes + i + 2, dbBentcapUniformPerLengthForcein, strMassPerLengthMg);
                }
                tclWriter.Write("\n");

                // The tributary weight is applied as a uniform load on the bentcap twins only, in
                // local z, scaled to the gravity stage. Example: 12 per length with 10 steps
                // writes -1.2.
                tclWriter.Write("pattern Plain 202 Linear {\n");
                tclWriter.Write("    eleLoad -ele ");
                for (int i = 0; i < intNumElesBentcapBetweenColumns; i++)
                {
                    tclWriter.Write("{0:d} ", i + 1 + intNumColAboveEles * 2 + intNumElesBentcapBetweenColumns);
                }
                tclWriter.Write("-type -beamUniform 0.0 [expr {0:e}{1}/$numSteps1stRun/$timeStep1stRun]\n", -dbBentcapPerLengthForcein, strTotalWeight);
                tclWriter.Write("}\n");
            }
            if (msbDoc.m_dbMultiSpanBentcapOverhangLength > 0.0)
            {
                tclWriter.Write("\n# bentcap overhang (the part beyond the edge column)\n");
                // Two overhang elements in pair order, left then right, built with the same
                // bentcap template as the bays.
                for (int Onoff = 0; Onoff < 2; Onoff++)
                {
                    indexModular++;
                    if (msbDoc.m_blLinearBentcap)
                    {
                        tclWriter.Write(formatStrBentcapElasticElement,
                            indexModular, ArrDeckOverhangNodeNo[Onoff, 0],
                            ArrDeckOverhangNodeNo[Onoff, 1]);
                    }
                    else
                    {
                        tclWriter.Write(formatStrBentcapForceBeamElement,
                            indexModular, ArrDeckOverhangNodeNo[Onoff, 0],
                            ArrDeckOverhangNodeNo[Onoff, 1]);
                    }
                }
                // Counting the two outer overhang nodes, written right after the bentcap nodes,
                // extends the bentcapNodes range to include them; for one column the range is
                // exactly those two nodes.
                intNumExistingEles += 2;
                tclWriter.Write("\nset Iy  [expr {0:e}{1}]\n", dbIy_Pile[0], strI);
                tclWriter.Write("set Iz  [expr {0:e}{1}]\n", dbIz_Pile[0], strI);
                tclWriter.Write("set A  [expr {0:e}{1}]\n", dbA_Pile[0], strA);
                tclWriter.Write("set E  [expr {0:e}{1}]\n", 1.0e-10, strE);
                tclWriter.Write("set G  [expr {0:e}{1}]\n", 1.0e-10, strE);
                tclWriter.Write("set Jx [expr {0:e}{1}]\n", dbJx_Pile[0], strI);
                // Overhang twins follow, then pattern 203 loads them by tags indexModular - 1 and
                // indexModular. Example: from 40, structural 41–42, twins 43–44, loads on 43 and
                // 44.
                for (int Onoff = 0; Onoff < 2; Onoff++)
                {
                    indexModular++;
                    tclWriter.Write(formatStrMassColumnElementTranESA, indexModular,
                        ArrDeckOverhangNodeNo[Onoff, 0],
                        ArrDeckOverhangNodeNo[Onoff, 1], dbBentcapUniformPerLengthForcein, strMassPerLengthMg);
                }
                tclWriter.Write("pattern Plain 203 Linear {\n");
                tclWriter.Write("    eleLoad -ele ");
                for (int Onoff = 0; Onoff < 2; Onoff++)
                {
                    tclWriter.Write("{0:d} ", indexModular - 1 + Onoff);
                }
                tclWriter.Write("-type -beamUniform 0.0 [expr {0:e}{1}/$numSteps1stRun/$timeStep1stRun]\n", -dbBentcapPerLengthForcein, strTotalWeight);
                tclWriter.Write("}\n");
            }

            //apply the tributary weight as a nodal load if there is no bentcap span
            if (Math.Abs(dbSpans) < 1.0e-10)
            {
                tclWriter.Write("model basic -ndm 3 -ndf 6\n");
                tclWriter.Write("pattern Plain 204 Linear {\n");  //	plain load pattern
                tclWriter.Write("  load {0:d}", UniformPileFixedNodes);
                tclWriter.Write("  0.0 0.0 [expr {0:e}{1}/$numSteps1stRun/$timeStep1stRun]  0.0 0.0 0.0\n", this.msbDoc.m_dbESATransverseTotalTributaryWeight, strRho);
                tclWriter.Write("}\n\n");
            }

            //write element between bentcap and deck CG
            if (intActNumOfDeckNodes > 0)
            {
                tclWriter.Write("\n# Rigid element(s) between bencap and deck CG\n");
                tclWriter.Write("\nset Iy  [expr {0:e}{1}]\n", dbIy_Pile[0], strI);
                tclWriter.Write("set Iz  [expr {0:e}{1}]\n", dbIz_Pile[0], strI);
                tclWriter.Write("set A  [expr {0:e}{1}]\n", dbA_Pile[0], strA);
                tclWriter.Write("set E  [expr {0:e}{1}]\n", dbMaxE * dbStiffConst, strE);
                tclWriter.Write("set G  [expr {0:e}{1}]\n", dbMaxG * dbStiffConst, strE);
                tclWriter.Write("set Jx [expr {0:e}{1}]\n", dbJx_Pile[0], strI);

                for (int i = 0; i < intActNumOfDeckNodes; i++)
                {
                    indexModular++;
                    tclWriter.Write(formatStrColumnElement, indexModular,
                        ArrDeckTransverseLinkElementNodes[i, 0],
                        ArrDeckTransverseLinkElementNodes[i, 1], 1003);
                }
            }

            // Six elastic springs: 3001–3003 translational with force/length units, 3004–3006
            // rotational with force times length; the zero-length element joins the two deck
            // spring nodes.
            if (intNumDeckSprings > 0)
            {
                indexModular++;
                tclWriter.Write("\n# zeroLength spring element at the bentcap-deck connection\n");
                tclWriter.Write("uniaxialMaterial Elastic 3001  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF1,
                    strEI);
                tclWriter.Write("uniaxialMaterial Elastic 3002  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF2,
                    strEI);
                tclWriter.Write("uniaxialMaterial Elastic 3003  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF3,
                    strEI);
                tclWriter.Write("uniaxialMaterial Elastic 3004  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF4,
                    strForcemm);
                tclWriter.Write("uniaxialMaterial Elastic 3005  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF5,
                    strForcemm);
                tclWriter.Write("uniaxialMaterial Elastic 3006  [expr {0:g}{1}]\n", this.msbDoc.m_dbMultiSpanDeckCapSpringDOF6,
                    strForcemm);
                tclWriter.Write("element zeroLength {0:d} {1:d} {2:d} -mat  3001 3002 3003 3004 3005 3006 -dir 1 2 3 4 5 6\n", indexModular, ArrDeckCGNodeNo[0], ArrDeckCGNodeNo[1]);
            }

            // write element for soil springs
            int intPileEleNo = 0;
            int intNumPoints = 0;
            double[] dbArrayIn = new double[1];
            int intNumSoilSprings = 0;
            int intNumSoilSpringMatStartTag = this.msbDoc.soilSpringMatStartTag;
            int intVerticalSpringMatTag = this.msbDoc.verticalSoilSpringMatStartTag;
            double dbMinValue = 1.0e-50;
            System.Collections.Generic.List<Int32> pileShaftEleNo = new System.Collections.Generic.List<Int32>();
            if (msbDoc.m_intFoundationType == (int)DormeRexDoc.FoundationType.PilesInSoil)
            {
                tclWriter.Write("\n# Bent {0:d} pile elements\n", ib + 2);
                // Pile elements exist only with two or more depths; their tags follow the last
                // element written so far.
                if (msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1] > 1)
                {
                    int intTotalSoilPileEles = intNumSoilPileEles;
                    // One section-output count per pile element, stored back into the document in
                    // element order.
                    msbDoc.m_intNumESABentPileSectionOut = new int[intTotalSoilPileEles];
                    for (int i = 0; i < intNumSoilPileEles; i++)
                    {
                        indexSection = Array.IndexOf(arrSectionNames, ArrPileShaftSection[intPileEleNo]);
                        int intSectionOut = msbDoc.m_intNumFiberSectionOut;
                        if (msbDoc.m_lstSections[indexSection].m_blUserDefinedMomentCurvature)
                        {
                            intSectionOut = msbDoc.m_intNumMultiLinearSectionOut;
                        }
                        msbDoc.m_intNumESABentPileSectionOut[intPileEleNo] = intSectionOut;
                        if (msbDoc.m_lstSections[indexSection].m_blLinearColumn)
                        {
                            // Linear piles use transformation 1300 + bent index + 1, so 1301 for
                            // bent 0, through the eval template.
                            tclWriter.Write(formatStrColumnElementTagged, intPileEleNo + 1 + indexModular, ArrPileMeshStartNodeNo[intPileEleNo, 0],
                            ArrPileMeshStartNodeNo[intPileEleNo, 1], (1300 + ib + 1));
                        }
                        else
                        {
                            tclWriter.Write("set SecTag3D $Sec{0:d}Tag3D\n", indexSection + 1);
                            tclWriter.Write(formatStrPileShaftForceBeamElement, intPileEleNo + 1 + indexModular, ArrPileMeshStartNodeNo[intPileEleNo, 0],
                            ArrPileMeshStartNodeNo[intPileEleNo, 1], (1300 + ib + 1));
                        }
                        pileShaftEleNo.Add(intPileEleNo + 1 + indexModular);
                        intPileEleNo++;
                    }
                }

                // The tag counter skips past the pile elements so springs are numbered after them.
                indexModular += intNumSoilPileEles;
                // Offset into the flat spring-data arrays: the sum of depth counts for supports
                // before this one. Example: counts 3, 4, 5 with ib = 1 give 7, so this support
                // reads entries 7–11.
                for (int i = 0; i < this.msbDoc.m_intNumberOfSpans + 1; i++)
                {
                    if (i == (ib + 1))
                    {
                        break;
                    }
                    for (int j = 0; j < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[i]; j++)
                    {
                        intNumSoilSprings++;
                    }
                }
                for (int i = 0; i < this.msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1]; i++)
                {
                    // Each entry is parsed as pairs of numbers into dbArrayIn, with intNumPoints
                    // set by reference; a parse failure stops generation.
                    if (!this.msbDoc.ConvertStringToNumbers(msbDoc.m_strArrSoilSpringInfo[intNumSoilSprings], 2, ref intNumPoints, ref dbArrayIn))
                    {
                        MessageBox.Show("Error in processing Soil Spring data!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (i == 0)
                    {
                        // First horizontal material tag of this support, captured at depth 0 and
                        // used when wiring the spring elements.
                        intNumSoilSpringMatStartTag = msbDoc.soilSpringMatStartTag + intNumSoilSprings;
                    }
                    if (msbDoc.m_blLinearSoilSprings)
                    {
                        // Linear springs use the secant slope of the first point, second value
                        // over first, so (0.5, 100) gives 200; either value near zero is rejected.
                        if (Math.Abs(dbArrayIn[0]) < 1.0e-100 || Math.Abs(dbArrayIn[1]) < 1.0e-100)
                        {
                            MessageBox.Show("First point cannot be zero for Soil Springs!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        tclWriter.Write("uniaxialMaterial Elastic {0:d}  [expr {1:e}{2}]\n", msbDoc.soilSpringMatStartTag + intNumSoilSprings, dbArrayIn[1] / dbArrayIn[0], strEI);
                    }
                    else
                    {
                        // Nonlinear springs pass all points to WriteMultiLinearMat, which
                        // completes the line; its failure closes the writer and returns false
                        // without a message here.
                        tclWriter.Write("uniaxialMaterial MultiLinear {0:d} ", msbDoc.soilSpringMatStartTag + intNumSoilSprings);
                        if (!analysisEngine.WriteMultiLinearMat(tclWriter, intNumPoints, dbArrayIn, dbMinValue, strInch, strRho))
                        {
                            tclWriter.Close();
                            return false;
                        }
                        tclWriter.Write("\n");
                    }

                    // The vertical spring of the same depth follows the same path with its own
                    // data array and base tag.
                    if (!this.msbDoc.ConvertStringToNumbers(msbDoc.m_strArrVerticalSoilSpringInfo[intNumSoilSprings], 2, ref intNumPoints, ref dbArrayIn))
                    {
                        MessageBox.Show("Error in processing Soil Spring data!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (i == 0)
                    {
                        intVerticalSpringMatTag = msbDoc.verticalSoilSpringMatStartTag + intNumSoilSprings;
                    }
                    if (msbDoc.m_blLinearSoilSprings)
                    {
                        if (Math.Abs(dbArrayIn[0]) < 1.0e-100 || Math.Abs(dbArrayIn[1]) < 1.0e-100)
                        {
                            MessageBox.Show("First point cannot be zero for Soil Springs!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        tclWriter.Write("uniaxialMaterial Elastic {0:d}  [expr {1:e}{2}]\n", msbDoc.verticalSoilSpringMatStartTag + intNumSoilSprings, dbArrayIn[1] / dbArrayIn[0], strEI);
                    }
                    else
                    {
                        tclWriter.Write("uniaxialMaterial MultiLinear {0:d} ", msbDoc.verticalSoilSpringMatStartTag + intNumSoilSprings);
                        if (!analysisEngine.WriteMultiLinearMat(tclWriter, intNumPoints, dbArrayIn, dbMinValue, strInch, strRho))
                        {
                            tclWriter.Close();
                            return false;
                        }
                    }
                    tclWriter.Write("\n");
                    // One material pair per depth, so consecutive depths get consecutive tags.
                    intNumSoilSprings++;
                }

                intEleNo = 0;
                // Tags are assigned in reverse, from start + d - 1 down to start, matching the
                // reversed depth order of the spring nodes; every column reuses the same d
                // material pairs. Example: d = 5 and start T give T+4 for the first node pair and
                // T for the last.
                int intSoilSpringTag1 = intNumSoilSpringMatStartTag;
                intSoilSpringTag1 += msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1];
                for (int i = 0; i < msbDoc.m_lstBentMeshData[ib].NumberOfColumns; i++)
                {
                    int intSoilSpringTag = intSoilSpringTag1;
                    int intVerticalSpringTag = intVerticalSpringMatTag + msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1];
                    for (int j = 0; j < msbDoc.m_intMultiSpanNumOfSoilSpringDepths[ib + 1]; j++)
                    {
                        intSoilSpringTag--;
                        intVerticalSpringTag--;
                        // Each spring acts in directions 2 and 3, horizontal y and vertical z,
                        // between a pile node and its restrained ground node.
                        tclWriter.Write("element zeroLength {0,6:d} {1,6:d} {2,6:d} -mat {3:d} {4:d} -dir 2 3\n", indexModular + intEleNo + 1, ArraddPileBotShaftSoilInterfaceNodeNo[intEleNo, 0]
                           , ArraddPileBotShaftSoilInterfaceNodeNo[intEleNo, 1], intSoilSpringTag, intVerticalSpringTag);
                        intEleNo++;
                    }
                }
                // The counter moves past the spring elements so a bearing element gets the next
                // tag.
                indexModular += intEleNo;
            }

            // Requires both the bearing flag and at least one bearing; a new node, written at the
            // origin after all others, becomes the control node, so loads and recorders act across
            // the bearing.
            if (msbDoc.m_intMultiSpanActivateBearing[ib] == (int)DormeRexDoc.MultiSpanDeckActivateBearing.Yes && msbDoc.m_intMultiSpanNumberOfBearings[ib] > 0)
            {
                tclWriter.Write("# Isolation bearings.\n");
                intNodeNo = intNumTotalNodeNoW + 1;
                tclWriter.WriteLine("node {0,6:d} [expr {1,15:e6}{2}] [expr {3,15:e6}{4}] [expr {5,15:e6}{6}]", intNodeNo, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch, 0.0, strUnitLengthInch);
                int DeckNodes = UniformPileFixedNodes;
                UniformPileFixedNodes = intNodeNo;
                // Steel01 takes yield force, initial stiffness and hardening ratio; the stiffness
                // is per bearing times the count, so 4 bearings of 50 give 200.
                int intMaterialNo1 = 9202;
                tclWriter.Write("uniaxialMaterial Steel01 {0:d} [expr {1:g}{2}] [expr {3:g}{4}] {5:g}\n",
                    intMaterialNo1, msbDoc.m_dbMultiSpanBearingFy[ib], strRho,
                    msbDoc.m_dbMultiSpanBearingKinit[ib] * msbDoc.m_intMultiSpanNumberOfBearings[ib], strEI,
                    msbDoc.m_dbMultiSpanBearingAlpha[ib]);
                // Only DOF 2 goes through the bearing material; the equalDOF ties every other DOF,
                // leaving the transverse direction as the one isolated direction.
                tclWriter.Write("element zeroLength {0,6:d} {1,6:d} {2,6:d}   -mat {3:d} -dir 2\n", indexModular + 1, DeckNodes,
                    intNodeNo, intMaterialNo1);
                tclWriter.Write("equalDOF {0:d} {1:d} 1 3 4 5 6\n", DeckNodes, intNodeNo);

            }

            tclWriter.Write("\n");
            // The script writes stage totals and the current step into these files in its working
            // directory for a progress display.
            tclWriter.Write("#create trace file for progress bar display\n");
            tclWriter.Write("set tracefnameTot \"traceTot.txt\"\n");
            tclWriter.Write("set tracefnameCurr \"traceCurr.txt\"\n");

            tclWriter.Write("\n");

            intNodeNo = 0;

            // Tcl lists; doubled braces in the format strings emit single braces. Column nodes are
            // 1..intNumActNodes and include the bentcap-level nodes, e.g. for {set i 1 } {$i <= 18
            // } for 3 columns with n = 4.
            tclWriter.Write("set columnNodes {}\n");
            tclWriter.Write("for {{set i {0:d} }} {{$i <= {1:d} }} {{incr i 1}} {{ ", intNodeNo + 1, intNodeNo + intNumActNodes);
            tclWriter.Write("lappend columnNodes [expr $i] ");
            tclWriter.Write("}\n");
            intNodeNo += intNumActNodes;
            // Bentcap nodes follow the column blocks; the list stays empty when there are no bays
            // and no overhang.
            tclWriter.Write("set bentcapNodes {}\n");
            if (intNumExistingEles > 0)
            {
                tclWriter.Write("for {{set i {0:d} }} {{$i <= {1:d} }} {{incr i 1}} {{ ", intNodeNo + 1,
                    intNodeNo + intNumExistingEles);
                tclWriter.Write("lappend bentcapNodes [expr $i] ");
                tclWriter.Write("}\n");
            }
            intNodeNo = 0;
            tclWriter.Write("set columnEles {}\n");
            // columnEles lists only structural column elements; the counter then jumps past
            // 2*cols*n, skipping the mass twins, so bentcapEles starts at the first bentcap
            // element.
            tclWriter.Write("for {{set i {0:d} }} {{$i <= {1:d} }} {{incr i 1}} {{ ", intNodeNo + 1, intNodeNo + intNumColAboveEles);
            tclWriter.Write("lappend columnEles [expr $i] ");
            tclWriter.Write("}\n");
            intNodeNo += intNumColAboveEles * 2;
            tclWriter.Write("set bentcapEles {}\n");
            if (intNumElesBentcapBetweenColumns > 0)
            {
                tclWriter.Write("for {{set i {0:d} }} {{$i <= {1:d} }} {{incr i 1}} {{ ", intNodeNo + 1,
                    intNodeNo + intNumElesBentcapBetweenColumns);
                tclWriter.Write("lappend bentcapEles [expr $i] ");
                tclWriter.Write("}\n");
            }
            tclWriter.Write("set pileShaftEles {}\n");
            // Pile element tags are consecutive by construction, so the first and last tags give
            // the full range.
            if (msbDoc.m_blActivateSoilSprings && pileShaftEleNo.Count > 0)
            {
                tclWriter.Write("for {{set i {0:d} }} {{$i <= {1:d} }} {{incr i 1}} {{ ", pileShaftEleNo[0],
                    pileShaftEleNo[pileShaftEleNo.Count - 1]);
                tclWriter.Write("lappend pileShaftEles [expr $i] ");
                tclWriter.Write("}\n");
            }

            //Start to run analysis
            string strUID = strFilename;

            tclWriter.Write("\n");
            // Displacement recorder on the control node's three translations, written before the
            // gravity stage setup.
            tclWriter.Write("eval \"recorder Node  -file {0}.esadg -time -node {1:d} -dof 1 2 3 disp\"\n", strUID, UniformPileFixedNodes);

            tclWriter.Write("\n");
            tclWriter.Write("numberer RCM\n");
            tclWriter.Write("system {0}\n", this.msbDoc.m_strOpenSees_System);
            // Convergence test on the displacement increment norm, up to 300 iterations, with
            // print flag 1.
            tclWriter.Write("test NormDispIncr {0:e} 300 1\n", msbDoc.m_dbOpenSees_tol);
            // Algorithm values other than the four listed fall back to KrylovNewton.
            if (msbDoc.m_intOpenSees_algorithm == (int)DormeRexDoc.OpenSees_Algorithm.Newton)
            {
                tclWriter.Write("set Algorithm \"Newton\"\n");
            }
            else if (msbDoc.m_intOpenSees_algorithm == (int)DormeRexDoc.OpenSees_Algorithm.ModifiedNewton)
            {
                tclWriter.Write("set Algorithm \"ModifiedNewton\"\n");
            }
            else if (msbDoc.m_intOpenSees_algorithm == (int)DormeRexDoc.OpenSees_Algorithm.KrylovNewton)
            {
                tclWriter.Write("set Algorithm \"KrylovNewton\"\n");
            }
            else if (msbDoc.m_intOpenSees_algorithm == (int)DormeRexDoc.OpenSees_Algorithm.BFGS)
            {
                tclWriter.Write("set Algorithm \"BFGS\"\n");
            }
            else
            {
                tclWriter.Write("set Algorithm \"KrylovNewton\"\n");
            }
            tclWriter.Write("algorithm $Algorithm\n");

            // The gravity stage uses fixed penalty factors of 1e18; the pushover stage below uses
            // the document's values.
            tclWriter.Write("constraints Penalty 1.e18 1.e18\n");
            tclWriter.Write("integrator LoadControl 1 1 1 1\n");
            tclWriter.Write("analysis Static \n");

            tclWriter.Write("\n");
            // Tells the progress reader that stage 1 runs numSteps1stRun steps and resets the
            // current step to 0.
            tclWriter.Write("set fileId [open $tracefnameTot \"w\"]\n");
            tclWriter.Write("puts $fileId \"1 [expr $numSteps1stRun]\"\n");
            tclWriter.Write("close $fileId\n\n");
            tclWriter.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            tclWriter.Write("puts $fileId 0\n");
            tclWriter.Write("close $fileId\n\n");
            // Recorders set up earlier are dropped so the gravity stage writes .esadspg and
            // .coldispg.
            tclWriter.Write("remove recorders\n");
            tclWriter.Write("eval \"recorder Node -file {0}.esadspg -time -node {1:d} -dof 1 2 3 disp\"\n", strUID, UniformPileFixedNodes);
            tclWriter.Write("eval \"recorder Node -file {0}.coldispg -time -node $columnNodes -dof 1 2 3 disp\"\n", strUID);
            tclWriter.Write("set ok [analyze [expr $numSteps1stRun]]\n");
            // A failed gravity stage ends the script with its error code, so the pushover stage
            // never runs.
            tclWriter.Write("if {$ok != 0} { return $ok }\n");

            tclWriter.Write("\n");
            tclWriter.Write("puts \"First run done.\"\n");
            tclWriter.Write("\n");

            // begin pushover
            tclWriter.Write("#############################\n");
            tclWriter.Write("# Loading (Pushover, or base shaking) \n");
            tclWriter.Write("#############################\n");

            tclWriter.Write("\n");
            tclWriter.Write("# rezero time\n");
            // loadConst freezes the gravity patterns at their final level and resets time, so
            // pattern 2 starts from zero while gravity stays applied.
            tclWriter.Write("wipeAnalysis\n");
            tclWriter.Write("loadConst -time 0.0\n");

            tclWriter.Write("\n");
            tclWriter.Write("set fileId [open $tracefnameTot \"w\"]\n");
            // Stage 2 progress: the total step count is numSteps.
            tclWriter.Write("puts $fileId \"2 {0:d}\"\n", intNumLoadingSteps);
            tclWriter.Write("close $fileId\n\n");
            tclWriter.Write("set fileId [open $tracefnameCurr \"w\"]\n");
            tclWriter.Write("puts $fileId 0\n");
            tclWriter.Write("close $fileId\n\n");

            tclWriter.Write("model basic -ndm 3 -ndf 6\n");
            tclWriter.Write("\n# Define loading rate\n");
            tclWriter.Write("pattern Plain 2 Linear {\n");    //	plain load pattern
            // Displacement control imposes DOF 2 motion on the control node; force control applies
            // a DOF 2 load. Either value is divided by numSteps, so 10 over 100 steps gives 0.1
            // per unit load factor.
            if (msbDoc.m_blTranESADisplacementBasedPushover)
            {
                tclWriter.Write("  sp {0:d} 2 [expr {1:e}{2}/$numSteps]\n", UniformPileFixedNodes, msbDoc.m_dbTranESAPushoverDisplacement, strInch);
            }
            else
            {
                tclWriter.Write("  load {0:d}", UniformPileFixedNodes);
                tclWriter.Write("  0.0 [expr {0:e}{1}/$numSteps] 0.0  0.0 0.0 0.0\n", this.msbDoc.m_dbEquiStaticPushoverLoad, strRho);
            }
            tclWriter.Write("}\n\n");

            tclWriter.Write("# output responses\n");
            tclWriter.Write("remove recorders\n");
            // Pushover outputs: control-node displacement and reaction, plus displacements of
            // every column node.
            tclWriter.Write("eval \"recorder Node -file {0}.esadsp -time -node {1:d} -dof 1 2 3 disp\"\n", strUID, UniformPileFixedNodes);
            tclWriter.Write("eval \"recorder Node -file {0}.esareact -time -node {1:d} -dof 1 2 3 reaction\"\n", strUID, UniformPileFixedNodes);
            tclWriter.Write("eval \"recorder Node -file {0}.coldisp -time -node $columnNodes -dof 1 2 3 disp\"\n", strUID);
            // Force-based columns record sections 1 and 6 of each column element; the initYield
            // files use $initYield, a variable this method does not set.
            if (msbDoc.m_intNonlinearColumnElementType == (int)DormeRexDoc.NonlinearColumnElementType.ForceBased)
            {
                tclWriter.Write("eval \"recorder Element -file {0}.initYield{1:d} -time -ele $columnEles section {2:d} initYield $initYield\"\n", strUID, 1, 1);
                tclWriter.Write("eval \"recorder Element -file {0}.initYield{1:d} -time -ele $columnEles section {2:d} initYield $initYield\"\n", strUID, 2, 6);

                tclWriter.Write("eval \"recorder Element -file {0}.cfor1 -time -ele $columnEles section 1 force\"\n", strUID);
                tclWriter.Write("eval \"recorder Element -file {0}.cfor2 -time -ele $columnEles section 6 force\"\n", strUID);
                tclWriter.Write("eval \"recorder Element -file {0}.cdef1 -time -ele $columnEles section 1 deformation\"\n", strUID);
                tclWriter.Write("eval \"recorder Element -file {0}.cdef2 -time -ele $columnEles section 6 deformation\"\n", strUID);

                if (msbDoc.m_blActivateSoilSprings)
                {
                    // Pile outputs are requested whenever soil springs are active, using the
                    // pileShaftEles list built above.
                    tclWriter.Write("eval \"recorder Element -file {0}.pfor1 -time -ele $pileShaftEles section 1 force\"\n", strUID);
                    tclWriter.Write("eval \"recorder Element -file {0}.pfor2 -time -ele $pileShaftEles section 6 force\"\n", strUID);
                    tclWriter.Write("eval \"recorder Element -file {0}.pdef1 -time -ele $pileShaftEles section 1 deformation\"\n", strUID);
                    tclWriter.Write("eval \"recorder Element -file {0}.pdef2 -time -ele $pileShaftEles section 6 deformation\"\n", strUID);
                }
            }
            else
            {
                // Other element types get one recorder per integration point, named with the
                // 1-based point number.
                for (int i = 0; i < msbDoc.m_intNumIntPointsColumn; i++)
                {
                    tclWriter.Write("eval \"recorder Element -file {0}.initYield{1:d} -time -ele $columnEles section {2:d} initYield $initYield\"\n", strUID, i + 1, i + 1);
                }

                for (int i = 0; i < msbDoc.m_intNumIntPointsColumn; i++)
                {
                    tclWriter.Write("eval \"recorder Element -file {0}.cfor{1:d} -time -ele $columnEles section {2:d} force\"\n", strUID, i + 1, i + 1);
                }
                for (int i = 0; i < msbDoc.m_intNumIntPointsColumn; i++)
                {
                    tclWriter.Write("eval \"recorder Element -file {0}.cdef{1:d} -time -ele $columnEles section {2:d} deformation\"\n", strUID, i + 1, i + 1);
                }
                if (msbDoc.m_blActivateSoilSprings)
                {
                    for (int i = 0; i < msbDoc.m_intNumIntPointsColumn; i++)
                    {
                        tclWriter.Write("eval \"recorder Element -file {0}.pfor{1:d} -time -ele $pileShaftEles section {2:d} force\"\n", strUID, i + 1, i + 1);
                    }
                    for (int i = 0; i < msbDoc.m_intNumIntPointsColumn; i++)
                    {
                        tclWriter.Write("eval \"recorder Element -file {0}.pdef{1:d} -time -ele $pileShaftEles section {2:d} deformation\"\n", strUID, i + 1, i + 1);
                    }
                }
            }

            tclWriter.Write("\n");
            tclWriter.Write("# analysis options\n");
            tclWriter.Write("numberer RCM\n");
            tclWriter.Write("system {0}\n", this.msbDoc.m_strOpenSees_System);
            tclWriter.Write("test NormDispIncr {0:g} 300 1\n", msbDoc.m_dbOpenSees_tol);
            // Pushover constraints use the document's single-point and multi-point penalty
            // factors.
            tclWriter.Write("constraints Penalty {0:g} {1:g}\n", msbDoc.m_dbOpenSees_alphaSP, msbDoc.m_dbOpenSees_alphaMP);
            tclWriter.Write("algorithm $Algorithm\n");
            tclWriter.Write("integrator LoadControl 1 1 1 1\n");
            tclWriter.Write("analysis Static\n");

            tclWriter.Write("\n");
            tclWriter.Write("clock format [clock seconds] -format T\n");
            tclWriter.Write("set startT [clock seconds]\n");
            tclWriter.Write("\n");
            // Its return value is not tested, so the timing and wipe lines after it run whether or
            // not the pushover converges.
            tclWriter.Write("analyze $numSteps\n");
            tclWriter.Write("\n");
            // Elapsed time split into whole units; 3725 s gives 1 hour, 2 minutes, 5 seconds.
            tclWriter.Write("set endT [clock seconds]\n");
            tclWriter.Write("set ElapsedTime [expr $endT-$startT]\n");
            tclWriter.Write("set ElapsedHours [expr int($ElapsedTime/3600.)]\n");
            tclWriter.Write("set ElapsedMins [expr int($ElapsedTime/60.-$ElapsedHours*60.)]\n");
            tclWriter.Write("set ElapsedSecs [expr int($ElapsedTime-$ElapsedHours*3600-$ElapsedMins*60.)]\n");
            tclWriter.Write("puts \"\nAnalysis finished at: [clock format [clock seconds]]\"\n");
            tclWriter.Write("puts \"Execution time: $ElapsedHours hours and $ElapsedMins minutes and $ElapsedSecs seconds.\"\n");

            tclWriter.Write("wipe\n");
            // Closing flushes the script; the writer variable is then reused for the two progress
            // files.
            tclWriter.Close();

            // Progress files are rewritten in the process's working directory, not beside
            // strFilename: current step 0 and total "1 10".
            try
            {
                tclWriter = new StreamWriter("traceCurr.txt");
            }
            catch (Exception)
            {
                MessageBox.Show("Error in opening file 'traceCurr.txt' for writing!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            tclWriter.Write("0");
            tclWriter.Close();

            try
            {
                tclWriter = new StreamWriter("traceTot.txt");
            }
            catch (Exception)
            {
                MessageBox.Show("Error in opening file 'traceTot.txt' for writing!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            tclWriter.Write("1 10");
            tclWriter.Close();
            return true;
        }

    }
}
