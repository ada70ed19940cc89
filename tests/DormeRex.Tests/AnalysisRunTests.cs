using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

namespace DormeRex.Tests
{
    // Each analysis writes its OpenSees input with CreateOpenSeesInputFiles, the solver (here its stand-in) runs it,
    // and the program's readers read the files back.
    public class AnalysisRunTests : InTemporaryFolder
    {
        /// <summary>
        /// Two spans on one one-column bent. The mesh must exist before the engine writes any
        /// input, and the engine shares doc with its abutment models.
        /// </summary>
        internal static AnalysisEngine SmallBridge(int feaType)
        {
            var doc = new DormeRexDoc { m_intNumberOfSpans = 2, m_intNumberOfColumns = 1, m_intFEAType = feaType };
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            return new AnalysisEngine { msbDoc = doc, abutmentModels = new AbutmentModels { msbDoc = doc } };
        }

        /// <summary>
        /// openSees.exe is started from the test output folder but works in the current folder,
        /// where the .tcl and its outputs lie.
        /// </summary>
        internal static void Solve(string name)
        {
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "openSees.exe"), name + ".tcl")
            {
                UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true
            };
            using var solver = Process.Start(start);
            // Read to the end before WaitForExit, so a full error pipe cannot stall the solver.
            string errors = solver.StandardError.ReadToEnd();
            solver.WaitForExit();
            // The message is built before the check, so <name>.log must exist even when the run
            // succeeds.
            Assert.True(solver.ExitCode == 0, errors + File.ReadAllText(name + ".log"));
        }

        // runs the writer and the stand-in; returns the .tcl lines
        internal static string[] WriteAndSolve(AnalysisEngine engine, int flag, string name)
        {
            Assert.True(engine.CreateOpenSeesInputFiles(flag, name));
            Solve(name);
            return File.ReadAllLines(name + ".tcl");
        }

        /// <summary>
        /// A prefix match, so indented lines such as "  node ..." are not counted.
        /// </summary>
        private static int Count(string[] tcl, string start) => tcl.Count(l => l.StartsWith(start));

        // the files of run <name> under the names ReadOpenSeesOutputFiles opens: <folder>_brfiles\<name>.<ext>
        private static void ForReader(DormeRexDoc doc, string name)
        {
            // File.Move creates no folders, so Model plus m_strFileNameSfx must already exist.
            doc.m_strModelWorkingFolder = "Model";
            doc.m_strWorkingFilename = name;
            foreach (string f in Directory.GetFiles(".", name + ".*"))
                File.Move(f, "Model" + doc.m_strFileNameSfx + "\\" + Path.GetFileName(f));
        }

        [Fact]
        public void ModeShapeQuickCheckWritesFrequenciesAndModeShapes()
        {
            var engine = SmallBridge(1);
            var doc = engine.msbDoc;
            var tcl = WriteAndSolve(engine, doc.QuickCheckModeShapeFlag, "ModeShape");
            Assert.Equal(doc.m_intNumBeamNodes, Count(tcl, "node "));
            // columns and piles (under the bent and both abutments) are fiber elements
            Assert.Equal(doc.m_intNumMultiSpanColumnElements + doc.m_intNumMultiSpanPileElements + doc.m_intNumMultiSpanLeftAbutPileElements
                + doc.m_intNumMultiSpanRightAbutPileElements, Count(tcl, "element forceBeamColumn") + Count(tcl, "element dispBeamColumn"));

            var frequencies = RecorderOutput.ReadRows("ModeShape.frq");
            Assert.Equal(doc.m_intNumberOfNaturalFrequencies, frequencies.Length);
            // Three values per beam node in each mode-shape row.
            Assert.Equal(3 * doc.m_intNumBeamNodes, RecorderOutput.ReadRows("ModeShape.eig1")[0].Length);
        }

        // gravity and the two quick pushovers: the gravity state files (BridgeGravityResponse) and the pushover files
        // (BridgeLateralResponse.ReadOutput) have one time column and the widths of their nodes and elements; the simple
        // elastic-PP gap abutment's one spring is read as one
        [Theory]
        [InlineData(-6, "GravityRun", 0, false)]
        [InlineData(-8, "PushoverLong", 0, false)]
        [InlineData(-7, "PushoverTrans", 1, false)]
        [InlineData(-8, "PushoverLong", 0, true)]
        public void GravityAndPushoverQuickChecksGiveTheStateTheResultWindowsRead(int flag, string name, int direction, bool simpleGapAbutment)
        {
            var engine = SmallBridge(0);
            var doc = engine.msbDoc;
            // Model type 5 goes with the simple gap flag. Otherwise the doc's type stays.
            doc.m_intAbutmentModelType = simpleGapAbutment ? 5 : doc.m_intAbutmentModelType;
            doc.m_blSimpleElasticPPGapAbutment = simpleGapAbutment;
            var tcl = WriteAndSolve(engine, flag, name);
            Assert.Equal(simpleGapAbutment ? 0 : 2, Count(tcl, "Abutment create"));

            // Only the last row is checked. It has one time column plus 12 forces per column
            // element, 6 displacements per column node, 12 values per deck element and 3 per deck
            // node; 4 column elements give 49 columns.
            Assert.Equal(1 + 12 * doc.m_intNumMultiSpanColumnElements, RecorderOutput.ReadRows(name + ".colforceg").Last().Length);
            Assert.Equal(1 + 6 * doc.m_intNumMultiSpanColumnNodes, RecorderOutput.ReadRows(name + ".coldispg").Last().Length);
            Assert.Equal(1 + 12 * doc.m_intNumMultiSpanDeckElements, RecorderOutput.ReadRows(name + ".deckforceg").Last().Length);
            Assert.Equal(1 + 3 * doc.m_intNumMultiSpanDeckNodes, RecorderOutput.ReadRows(name + ".deckdispg").Last().Length);
            // The dead-load run writes no pushover files, so the curve checks stop here.
            if (flag == doc.QuickCheckDeadLoadFlag)
            {
                Assert.False(File.Exists(name + ".colforce"));
                return;
            }
            int steps = direction == 0 ? doc.m_intQuickCheckLongitudinalNumPushoverSteps : doc.m_intQuickCheckTransverseNumPushoverSteps;
            Assert.Equal(steps, RecorderOutput.ReadRows(name + ".cfor1").Length);

            // Made without its constructor, so no WPF window is built. ReadOutput and
            // m_dbLeftAbutForceDisp are reached by name, so renaming them fails only when this
            // test runs.
            var window = (BridgeLateralResponse)RuntimeHelpers.GetUninitializedObject(typeof(BridgeLateralResponse));
            window.msbDoc = doc;
            window.m_intDirection = direction;
            // ReadOutput is given the current folder as m_strTempFolder.
            doc.m_strTempFolder = ".";
            foreach (string f in Directory.GetFiles(".", name + ".*"))
                File.Move(f, ".\\" + Path.GetFileName(f));
            typeof(BridgeLateralResponse).GetMethod("ReadOutput", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            var curve = (double[,])typeof(BridgeLateralResponse).GetField("m_dbLeftAbutForceDisp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            // One curve row per pushover step.
            Assert.Equal(steps, curve.GetLength(0));
        }

        // longitudinal ESA as the main window sets it up: the pushover steps in .esadsp and the section yield flags
        [Fact]
        public void LongitudinalEsaWritesOneRowPerLoadStep()
        {
            var engine = SmallBridge(0);
            var doc = engine.msbDoc;
            doc.dbESACurrAbutStiffReductionFactor = 1.0;
            doc.m_dbEquiStaticPushoverLoad = doc.m_dbESALongitudinalPushoverLoad * 1000.0;
            var tcl = WriteAndSolve(engine, doc.LongitudinalESAFlag, doc.m_strLongESAFileName);
            // Exactly one load line with this two-space indent.
            Assert.Single(tcl, l => l.StartsWith("  load "));

            string name = doc.m_strLongESAFileName;
            var rows = RecorderOutput.ReadRows(name + ".esadsp");
            Assert.Equal(doc.m_intNumLoadingStepsForLongESA, rows.Length);
            Assert.All(rows, r => Assert.Equal(4, r.Length));
            // The second yield file's suffix is 2 for element type 0 and the number of integration
            // points otherwise. Each first line holds 1 + column elements fields split on single
            // spaces, such as 3 for 2 elements.
            int last = doc.m_intNonlinearColumnElementType == 0 ? 2 : doc.m_intNumIntPointsColumn;
            foreach (string k in new[] { "1", last.ToString() })
                Assert.Equal(1 + doc.m_intNumMultiSpanColumnElements, File.ReadAllLines(name + ".initYield" + k)[0].Split(' ').Length);
        }

        // the modal run (FEAType 1): the writer's files under the names ReadOpenSeesOutputFiles opens, read back with a step per mode
        [Fact]
        public void ModalRunIsReadBack()
        {
            var engine = SmallBridge(1);
            var doc = engine.msbDoc;
            var tcl = WriteAndSolve(engine, 0, "Bridge");
            // The modal run adds no Bridge.dsp node recorder.
            Assert.Equal(0, Count(tcl, "eval \"recorder Node -file Bridge.dsp"));

            ForReader(doc, "Bridge");
            Assert.True(engine.ReadOpenSeesOutputFiles());
            // One output step per natural frequency plus one, so 10 frequencies give 11.
            Assert.Equal(doc.m_intNumberOfNaturalFrequencies + 1, doc.m_intNumOutSteps);
        }

        // multi-support shaking (NLTH, m_blMultiSupport): each soil spring of the abutments and bents is driven by the
        // displacement file CopyDisplacementInput names for its support and depth, and ReadSoilSpringOutput reads them all back
        [Fact]
        public void MultiSupportRunDrivesEverySoilSpringAndReadsThemBack()
        {
            var engine = SmallBridge(3);
            var doc = engine.msbDoc;
            doc.m_blMultiSupport = true;
            doc.m_strModelFolder = ".";
            doc.m_strFileName = "Model";
            doc.CreateDispHistFilenameFormat();
            // WriteAllText creates no folders, so the DISPHIST folder must already exist. Each
            // history written below has 50 rows, the same count as this line's last number.
            File.WriteAllText(".\\Model" + doc.m_strFileNameSfx + "\\Model" + doc.m_strDispHistFolderExt + "\\" + doc.m_strDispHistInfoFile, "1 0.01 50\n");
            Assert.True(doc.ReadDispHistInfoFile());
            Assert.True(doc.m_intNumMultiSpanLeftAbutSoilSpringElements > 0 && doc.m_intNumMultiSpanRightAbutSoilSpringElements > 0);

            var tcl = WriteAndSolve(engine, 0, "Set1");
            // One history per support (spans + 1 of them), depth and direction 1 to 3. Three
            // supports with 4 depths each give 36 names.
            var expected = Enumerable.Range(0, doc.m_intNumberOfSpans + 1).SelectMany(s => Enumerable.Range(0, doc.m_intMultiSpanNumOfSoilSpringDepths[s])
                .SelectMany(d => Enumerable.Range(1, 3).Select(dir => string.Format(doc.m_strDispHistFilenameFormat, 1, s + 1, d, dir))));
            var used = tcl.Where(l => l.Contains("-filePath {")).Select(l => l.Split('{', '}')[1]);
            // Each expected file is used at least once and no other file is. Repeats are allowed.
            Assert.Equal(expected.OrderBy(x => x), used.Distinct().OrderBy(x => x));
            // the input histories in the DISPHIST folder (the reader takes the lowermost depth's from there)
            foreach (string f in expected)
                File.WriteAllLines(".\\Model" + doc.m_strFileNameSfx + "\\Model" + doc.m_strDispHistFolderExt + "\\" + f, Enumerable.Repeat("0.001", 50));

            // Sets m_strModelWorkingFolder, which the moves below use.
            Assert.True(engine.GetWorkingFolder());
            foreach (string f in Directory.GetFiles(".", "Set1.*"))
                File.Move(f, doc.m_strModelWorkingFolder + doc.m_strFileNameSfx + "\\" + Path.GetFileName(f));
            Assert.True(engine.ReadOpenSeesOutputFiles());
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadSoilSpringOutput());
            // Three springs per soil spring element at the abutments and bents.
            Assert.Equal(3 * (doc.m_intNumMultiSpanLeftAbutSoilSpringElements + doc.m_intNumMultiSpanSoilSpringElements
                + doc.m_intNumMultiSpanRightAbutSoilSpringElements), doc.m_intTotalNumberOfSoilSprings);
        }

        // transverse ESA: the bent's own writer through the stand-in, one .esadsp row per load step
        [Fact]
        public void TransverseEsaOfABentWritesOneRowPerLoadStep()
        {
            var engine = SmallBridge(0);
            var doc = engine.msbDoc;
            doc.m_dbEquiStaticPushoverLoad = doc.m_dbESATransversePushoverLoad * 1000.0;
            Assert.True(new ESA { msbDoc = doc, analysisEngine = engine }.CreateESABentTclInputFiles(doc.m_strTranESAFileName));
            Solve(doc.m_strTranESAFileName);
            Assert.Equal(doc.m_intNumLoadingStepsForTranESA, RecorderOutput.ReadRows(doc.m_strTranESAFileName + ".esadsp").Length);
        }

        // transverse ESA of a three-column bent: the bent cap's right overhang reaches past the end of its last segment
        [Fact]
        public void TransverseEsaOfAThreeColumnBentPutsTheRightOverhangPastTheLastColumn()
        {
            var engine = SmallBridge(0);
            var doc = engine.msbDoc;
            doc.m_intNumberOfColumns = 3;
            // Recomputed after the column count changes, then the mesh is rebuilt for three
            // columns.
            doc.InitAdditionalVariables();
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            doc.m_dbEquiStaticPushoverLoad = doc.m_dbESATransversePushoverLoad * 1000.0;
            Assert.True(new ESA { msbDoc = doc, analysisEngine = engine }.CreateESABentTclInputFiles(doc.m_strTranESAFileName));
            Solve(doc.m_strTranESAFileName);

            // The second coordinate of each node line, the number after "] [expr".
            var y = File.ReadAllLines(doc.m_strTranESAFileName + ".tcl").Where(l => l.StartsWith("node "))
                .Select(l => double.Parse(Regex.Match(l, @"\] \[expr +([^*\]]+)").Groups[1].Value, CultureInfo.InvariantCulture)).ToList();
            var last = doc.m_lstBentMeshData[0].lstBentcapMeshData.Last();
            // The furthest node lies one overhang past the end of the last cap segment, checked to
            // 6 decimals.
            Assert.Equal(last.StartOffset + last.Length + doc.m_dbMultiSpanBentcapOverhangLength, y.Max(), 6);
        }

        // Pile analysis (PileAnalysis window): one pile of a bent on its soil springs, under the pile-head load or the
        // imposed soil displacement, has a node at each of the bent's soil spring depths; the reader reads them all.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PileAnalysisGivesDisplacementAndMomentAlongThePile(bool blImposedSoilDisp)
        {
            var engine = SmallBridge(0);
            double[] depths, disp, moment;
            // Bent 1. Its depths come from m_strArrSoilSpringDepths[1] below.
            Assert.True(engine.CreatePileAnalysisInputFiles(1, blImposedSoilDisp, "PileAnalysis", out depths));
            Solve("PileAnalysis");

            Assert.True(engine.ReadPileAnalysisOutput("PileAnalysis", depths.Length, out disp, out moment));
            // the pile's nodes 1..n in PileAnalysis.tcl ("node i 0.0 [expr -<depth>*<unit>]") stand at the bent's spring depths
            double[] expected = engine.msbDoc.m_strArrSoilSpringDepths[1].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)
                .Select(d => double.Parse(d, CultureInfo.InvariantCulture)).OrderBy(d => d).ToArray();
            string[] tcl = File.ReadAllLines("PileAnalysis.tcl");
            // Depths are parsed in the invariant culture and sorted ascending, so node i+1 stands
            // at the i-th shallowest.
            for (int i = 0; i < expected.Length; i++)
            {
                // Node numbers are padded to 6 places, so node 3 reads "node      3 ".
                string node = tcl.Single(l => l.StartsWith($"node {i + 1,6:d} "));
                Assert.Equal(expected[i], double.Parse(Regex.Match(node, @"\[expr -([^*\]]+)").Groups[1].Value, CultureInfo.InvariantCulture), 6);
            }
            // each soil node n+1..2n is either fixed or driven (sp) on its lateral dof, not both
            for (int i = expected.Length + 1; i <= 2 * expected.Length; i++)
            {
                string[] fix = tcl.Single(l => l.StartsWith($"fix {i,6:d} ")).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // fix[2] is the flag of the first dof.
                Assert.False(fix[2] == "1" && tcl.Any(l => Regex.IsMatch(l, $@"^\s*sp\s+{i}\s+1\s")), $"soil node {i}: fix 1 and sp on dof 1");
            }
        }

        // Moment-curvature analysis of a column's fiber section: one row per loading and unloading step.
        [Fact]
        public void MomentCurvatureAnalysisGivesOneRowPerStep()
        {
            var engine = SmallBridge(0);
            var doc = engine.msbDoc;
            Assert.True(engine.CreateMomentCurvatureTcl("MomentCurvature", doc.m_lstSections[0], 0, 100.0, 0.001, 5, 3));
            Solve("MomentCurvature");

            double[] curvature, moment;
            Assert.True(engine.ReadMomentCurvature("MomentCurvature", out curvature, out moment));
            // 8 rows: the 5 loading and 3 unloading steps passed above.
            Assert.Equal(8, curvature.Length);
            Assert.Equal(8, moment.Length);
            Assert.Equal(2, int.Parse(File.ReadAllText("traceTot.txt").Split(' ')[0]));
        }

        // a steel-jacketed section: the circular one's jacket fiber sections with linear steel, and a rectangular one
        // (its plain fiber section), are defined before the section that aggregates them
        [Theory]
        [InlineData(eSection.eCircular, eSteelMat.linear)]
        [InlineData(eSection.eRect, eSteelMat.steel02)]
        public void MomentCurvatureAnalysisOfAJacketedSectionRuns(eSection shape, eSteelMat steel)
        {
            var engine = SmallBridge(0);
            var section = engine.msbDoc.m_lstSections[0];
            // Shape and steel are set through their integer fields.
            section.m_intColumnCrossSectionType = (int)shape;
            section.m_intSteelMaterialType = (int)steel;
            section.m_blActivateSteelJacket = true;
            Assert.True(engine.CreateMomentCurvatureTcl("MomentCurvature", section, 0, 100.0, 0.001, 5, 3));
            Solve("MomentCurvature");
            Assert.Equal(8, RecorderOutput.ReadRows("MomentCurvature.mcurv").Length);
        }

        // a user-defined moment-curvature section with its own transverse shear rigidity: G*Az takes that value
        [Fact]
        public void MomentCurvatureOfAUserDefinedSectionTakesItsTransverseShearRigidity()
        {
            var engine = SmallBridge(0);
            var section = engine.msbDoc.m_lstSections[0];
            section.m_blUserDefinedMomentCurvature = true;
            section.m_blDiffUserDefinedShearRigidityAboutTrans = true;
            section.m_dbUserDefinedShearRigidityAboutTrans = 2.0 * section.m_dbUserDefinedShearRigidityAboutLong;
            Assert.True(engine.CreateMomentCurvatureTcl("MomentCurvature", section, 0, 100.0, 0.001, 5, 3));
            Solve("MomentCurvature");
            var tcl = File.ReadAllLines("MomentCurvature.tcl");
            // {0:e} writes six decimals and a three-digit exponent, as in 1.234560e+003, and the
            // writer's text must match it.
            Assert.Contains(string.Format("[expr {0:e}", section.m_dbUserDefinedShearRigidityAboutTrans), tcl[Array.IndexOf(tcl, "# G*Az") + 1]);
        }
    }
}
