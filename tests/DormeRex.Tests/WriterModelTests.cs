using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace DormeRex.Tests
{
    // The bridge that CreateOpenSeesInputFiles writes is the one the dialogs describe: column bases and connections,
    // deck-bentcap springs, bearings and abutments reach the .tcl, the solver stand-in runs it and the readers read it back.
    public class WriterModelTests : InTemporaryFolder
    {
        // a short pushover run (FEAType 0) of the bridge the dialogs' values describe, written, solved and read back
        private static string[] WriteSolveRead(Action<DormeRexDoc> set)
        {
            var doc = new DormeRexDoc { m_intNumberOfSpans = 3, m_intNumberOfColumns = 2, m_intFEAType = 0, m_strFileName = "Model" };
            // Five output intervals keep the run short.
            doc.m_dbTotalLoadingTime = 5 * doc.m_dbOutputInterval;
            set(doc);
            // The writer uses the node and element numbers of the mesh, so the mesh comes first.
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            var engine = new AnalysisEngine { msbDoc = doc, abutmentModels = new AbutmentModels { msbDoc = doc } };
            Assert.True(engine.CreateOpenSeesInputFiles(0, "Model"));
            AnalysisRunTests.Solve("Model");
            // Read before the move below, which also takes Model.tcl.
            var tcl = File.ReadAllLines("Model.tcl");
            // the files under the names the readers open: Model_brfiles\Model.<ext>
            foreach (string f in Directory.GetFiles(".", "Model.*"))
                File.Move(f, "Model" + doc.m_strFileNameSfx + "\\" + Path.GetFileName(f));
            // Set after the move, so the readers look in the folder the files now sit in.
            doc.m_strModelWorkingFolder = doc.m_strWorkingFilename = "Model";
            Assert.True(engine.ReadOpenSeesOutputFiles());
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadAbutmentOutput());
            return tcl;
        }

        private static string[] Words(string line) => line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

        // With piles in soil each column base stands on its pile head; without, it is fixed. The column
        // connection (0 fixed top, pinned base; 1 pinned top, fixed base; 2 fixed both) releases the base or top rotations.
        [Theory]
        [InlineData(1, 2)]
        [InlineData(0, 0)]
        [InlineData(0, 1)]
        public void ColumnBasesAndTopsFollowTheFoundationAndTheColumnConnection(int foundationType, int connection)
        {
            DormeRexDoc doc = null;
            var tcl = WriteSolveRead(d => { doc = d; d.m_intFoundationType = foundationType; d.m_intColumnTopConnection = connection; });
            // Connection 0 pins the base and leaves its rotations free. Connections 1 and 2 fix
            // it.
            string rotations = connection == 0 ? "0 0 0" : "1 1 1";
            for (int i = 0; i < doc.m_intNumMultiSpanBaseNodes; i++)
            {
                int pile = doc.m_intMultiSpanPileHeadColumnBaseNodes[i, 0];
                // Compared word by word, so the writer's spacing does not matter.
                Assert.Single(tcl, l => Words(l).SequenceEqual(Words(foundationType == 1 ? $"equalDOF {doc.m_intMultiSpanBaseNodes[i]} {pile} 1 2 3 4 5 6"
                    : $"fix {doc.m_intMultiSpanBaseNodes[i]} 1 1 1 {rotations}")));
            }
            for (int i = 0; i < doc.m_intNumMultiSpanTiedNodes; i++)
            {
                if (doc.m_intMultiSpanTiedNodes[i, 2] == 1)
                    Assert.Contains($"equalDOF {doc.m_intMultiSpanTiedNodes[i, 0]} {doc.m_intMultiSpanTiedNodes[i, 1]} " + (connection == 1 ? "1 2 3" : "1 2 3 4 5 6"), tcl);
            }
        }

        // With the deck-bentcap springs on, the deck hangs on each bentcap through a zeroLength spring of the
        // dialog's six stiffnesses, not through a tie of the deck to the bentcap; also with the spring at the bentcap (offset 0)
        [Theory]
        [InlineData(2.0)]
        [InlineData(0.0)]
        public void DeckBentcapSpringsCarryTheDeck(double springOffset)
        {
            // Each stiffness is distinct, so each material line can be matched to its DOF.
            double[] k = { 1.5e6, 2.5e6, 3.5e6, 4.5e9, 5.5e9, 6.5e9 };
            DormeRexDoc doc = null;
            var tcl = WriteSolveRead(d =>
            {
                doc = d;
                d.m_intMultiSpanDeckCapConnection = (int)DormeRexDoc.MultiDeckCapConnection.Spring;
                d.m_dbMultiSpanDeckCapConnectionSpringOffset = springOffset;
                d.m_dbMultiSpanDeckCapSpringDOF1 = k[0]; d.m_dbMultiSpanDeckCapSpringDOF2 = k[1]; d.m_dbMultiSpanDeckCapSpringDOF3 = k[2];
                d.m_dbMultiSpanDeckCapSpringDOF4 = k[3]; d.m_dbMultiSpanDeckCapSpringDOF5 = k[4]; d.m_dbMultiSpanDeckCapSpringDOF6 = k[5];
            });
            // One spring element per interior bent: 3 spans give 2.
            Assert.Equal(doc.m_intNumberOfSpans - 1, doc.m_intNumMultiSpanBentcapConnectionSpringElements);
            for (int i = 0; i < doc.m_intNumMultiSpanBentcapConnectionSpringElements; i++)
            {
                // Words 3 and 4 are the element's nodes, and words 6 to 11 are its six material
                // tags.
                string[] w = Words(tcl.Single(l => l.StartsWith("element zeroLength") && Words(l)[3] == doc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 0].ToString()
                    && Words(l)[4] == doc.m_intMultiSpanBentcapConnectionSpringElementNodes[i, 1].ToString()));
                Assert.Equal("-dir 1 2 3 4 5 6", string.Join(" ", w.Skip(12)));
                for (int j = 0; j < 6; j++)
                    Assert.Contains(tcl, l => l.StartsWith($"uniaxialMaterial Elastic {w[6 + j]} [expr {k[j]:g}*"));
            }
            for (int i = 0; i < doc.m_intNumMultiSpanTiedNodes; i++)
            {
                if (doc.m_intMultiSpanTiedNodes[i, 2] != 1)
                    Assert.DoesNotContain(tcl, l => l.StartsWith($"equalDOF {doc.m_intMultiSpanTiedNodes[i, 0]} {doc.m_intMultiSpanTiedNodes[i, 1]} "));
            }
        }

        // Isolation bearings on two bents with different values: each bearing is of its own bent's material
        [Fact]
        public void EachBentsBearingsHaveThatBentsProperties()
        {
            // Distinct values per bent show which bent a bearing took its material from.
            double[] fy = { 111, 222 }, kinit = { 333, 444 }, alpha = { 0.05, 0.15 };
            DormeRexDoc doc = null;
            var tcl = WriteSolveRead(d =>
            {
                doc = d;
                for (int b = 0; b < 2; b++)
                {
                    d.m_intMultiSpanActivateBearing[b] = 1;
                    d.m_dbMultiSpanBearingFy[b] = fy[b]; d.m_dbMultiSpanBearingKinit[b] = kinit[b]; d.m_dbMultiSpanBearingAlpha[b] = alpha[b];
                }
            });
            Assert.Equal(doc.m_intMultiSpanNumberOfBearings[0] + doc.m_intMultiSpanNumberOfBearings[1], doc.m_intNumMultiSpanIsolationBearingElement);
            for (int i = 0; i < doc.m_intNumMultiSpanIsolationBearingElement; i++)
            {
                // Bearing elements are numbered bent 0's first, then bent 1's.
                int b = i < doc.m_intMultiSpanNumberOfBearings[0] ? 0 : 1;
                string[] w = Words(tcl.Single(l => l.StartsWith("element zeroLength") && l.EndsWith("-dir 1 2")
                    && Words(l)[3] == doc.m_intNumMultiSpanIsolationBearingElementNodes[i, 0].ToString() && Words(l)[4] == doc.m_intNumMultiSpanIsolationBearingElementNodes[i, 1].ToString()));
                string material = tcl.Single(l => l.StartsWith("uniaxialMaterial Steel01 " + w[6] + " "));
                Assert.Contains($"[expr {fy[b]:g}*", material);
                Assert.Contains($"[expr {kinit[b]:g}*", material);
                // Alpha is the last value of the Steel01 line.
                Assert.EndsWith($" {alpha[b]:g}", material);
            }
        }

        // Each abutment model is written with the values its dialog sets, the solver runs it and the abutment
        // reader reads its springs back (m_intNumMultiSpanSprings for the elastic model, two more for the others)
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        public void AbutmentModelsCarryTheirDialogsValuesAndAreReadBack(int type)
        {
            DormeRexDoc doc = null;
            var tcl = WriteSolveRead(d =>
            {
                doc = d;
                d.m_intAbutmentModelType = type;
                // embankment stiffness and strength of types 2-5 (SDC 2004, SDC 2010 sand and clay, elastic-perfectly-plastic gap)
                d.m_dbSDC2004ModelInitialStiffness = 21; d.m_dbSDC2010SandModelInitialStiffness = 22; d.m_dbSDC2010ClayModelInitialStiffness = 23; d.m_dbElasticPPGapModelInitialStiffness = 24;
                d.m_dbSDC2004ModelUltimateStrength = 31; d.m_dbSDC2010SandModelUltimateStrength = 32; d.m_dbSDC2010ClayModelUltimateStrength = 33; d.m_dbElasticPPGapModelUltimateStrength = 34;
                d.m_intHyperbolicGapAbutModelSoilType = 1;   // clay
                d.m_dbHyperbolicGapAbutModelClayFult = 4.25; d.m_dbHyperbolicGapAbutModelClayK50 = 35.5; d.m_dbHyperbolicGapAbutModelClayymax = 6.75;
            });
            if (type >= 2 && type <= 5)
            {
                string[] w = Words(tcl.First(l => l.StartsWith("Abutment create")));
                // 19 + type picks that model's stiffness, 21 to 24. The "e" format matches how the
                // writer prints it.
                Assert.StartsWith($"{19 + type:e}*", w[11]);   // Ki
                Assert.StartsWith($"{29 + type:e}*", w[13]);   // Pabut
            }
            if (type == 6)
            {
                // The hyperbolic gap model is written to its own file.
                string model = File.ReadAllText("AbutmentModel.tcl");
                Assert.Contains("set Pabut [expr 4.25", model);
                Assert.Contains("set K50 [expr 35.5", model);
                Assert.Contains("set ymax [expr 6.75", model);
            }
            int springs = type == 0 ? doc.m_intNumMultiSpanSprings : doc.m_intNumMultiSpanSprings + 2;
            // The time column plus 12 values per spring.
            Assert.Equal(1 + 12 * springs, RecorderOutput.ReadRows("Model" + doc.m_strFileNameSfx + "\\Model.labutforce")[0].Length);
        }

        // one spring per abutment (elastic model, piles under the abutments) is meshed and run in its one-node form; with one or
        // four springs .abutacc records the abutment nodes that ReadOpenSeesOutputFiles reads
        [Theory]
        [InlineData(1)]
        [InlineData(4)]
        public void AbutmentSpringCountsAreMeshedRunAndReadBack(int springs)
        {
            DormeRexDoc doc = null;
            WriteSolveRead(d => { doc = d; d.m_intAbutmentModelType = 0; d.m_intNumMultiSpanSprings = springs; });
            // The time column plus 3 values per abutment node.
            Assert.Equal(1 + 3 * (doc.m_intNumMultiSpanLeftAbutNodes + doc.m_intNumMultiSpanRightAbutNodes),
                RecorderOutput.ReadRows("Model" + doc.m_strFileNameSfx + "\\Model.abutacc")[0].Length);
        }

        // types 2-7 with 1 to 6 springs and 2 or 3 bearings: the package builds (as the solver takes it, each tag once) the
        // springs the readers read, springs + 2 (two with one spring), and ReadAbutmentOutput and ReadMaxForces read them
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        [InlineData(7)]
        public void AbutmentSpringsOfEachCountAreBuiltOnceAndReadBack(int type)
        {
            for (int springs = 1; springs <= 6; springs++)
            {
                for (int bearings = 2; bearings <= 3; bearings++)
                {
                    // Each combination runs in its own subfolder, so the runs' files do not mix.
                    // InTemporaryFolder removes them all.
                    Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(folder, $"{springs}-{bearings}")).FullName);
                    DormeRexDoc doc = null;
                    WriteSolveRead(d => { doc = d; d.m_intAbutmentModelType = type; d.m_intNumMultiSpanSprings = springs; d.m_intAbutmentNumberOfBearings = bearings; });
                    double[][] rows = RecorderOutput.ReadRows("Model" + doc.m_strFileNameSfx + "\\Model.labutforce");
                    // One spring still builds two.
                    Assert.Equal(1 + 12 * (springs == 1 ? 2 : springs + 2), rows[0].Length);
                    var forces = new double[1, doc.m_intTotalNumberOfColumns + 1, 4];
                    // Passes only if reading the forces of every count does not throw.
                    new ReadMiscOutput { msbDoc = doc }.ReadMaxForces("Model" + doc.m_strFileNameSfx + "\\Model", rows.Length, 0,
                        forces, (double[,,])forces.Clone(), (double[,,])forces.Clone(), (double[,,])forces.Clone(), new double[1, 8]);
                }
            }
        }

        // the gap materials carry their dialogs' values: the simple elastic-PP gap abutment is the one spring of Embankment Lateral
        // Stiffness' stiffnesses and forces (Ki 50, Pabut 5 on an 11 x 5.5 ft backwall, 10 ft wingwalls at 0.5: 550 kip/in and
        // 302.5 kip, 250 kip/in and 137.5 kip), read back as one spring; a deck hinge closes at its stored gap and yield force
        [Fact]
        public void GapMaterialsCarryTheirDialogsValues()
        {
            DormeRexDoc doc = null;
            var tcl = WriteSolveRead(d =>
            {
                doc = d;
                d.m_intAbutmentModelType = 5; d.m_blSimpleElasticPPGapAbutment = true;
                d.m_dbElasticPPGapModelInitialStiffness = 50; d.m_dbElasticPPGapModelUltimateStrength = 5;
                d.m_dbBackwallWidth = 11; d.m_dbBackwallDepth = 5.5; d.m_dbWingwallWidth = 10; d.m_dbTransverseFillPressureFactor = 0.5;
                d.m_intMultiSpanActivateDeckHinge[1] = 1;
                d.m_dbMultiSpanDeckHingeYieldForce[1] = -321;
            });
            // Ki 50 x 11 = 550 and Pabut 5 x 11 x 5.5 = 302.5, with the force and gap negative.
            Assert.Contains(tcl, l => l.StartsWith($"uniaxialMaterial ElasticPPGap 600001 [expr {550.0:e}*") && l.Contains($"[expr -{302.5:e}*") && l.Contains($"[expr -{1.0:e}*"));
            // Wingwalls: 50 x 10 x 0.5 = 250, and 5 x 10 x 5.5 x 0.5 = 137.5, which yields at
            // 137.5 / 250 = 0.55.
            Assert.Contains(tcl, l => l.StartsWith($"uniaxialMaterial ElasticPP 600002 [expr {250.0:e}*") && l.Contains($"[expr {0.55:e}*"));
            string[] abutNodes = Words(tcl.Single(l => l.StartsWith("set abutNodes")).Trim('}').Replace("{", ""));
            Assert.Contains($"element zeroLength 600001 {abutNodes[3]} {abutNodes[2]} -mat 600001 600002 -dir 1 2 -orient 1 0 0 0 1 0", tcl);
            Assert.Equal(1 + 12, RecorderOutput.ReadRows("Model" + doc.m_strFileNameSfx + "\\Model.labutforce")[0].Length);
            // The hinge's stored force keeps its sign, -321, and its gap is -2.
            Assert.Contains(tcl, l => l.StartsWith("uniaxialMaterial ElasticPPGap 9310 ") && l.Contains($"[expr {-321.0:e}*") && l.Contains($"[expr {-2.0:e}*"));
        }

        // the materials, abutments and loads of a pushover and a longitudinal ESA, evaluated by Tcl (rigid 1e10 values left out)
        private static double[][] Evaluated(AnalysisEngine engine)
        {
            Assert.True(new FiniteElementMesh { msbDoc = engine.msbDoc }.CreateFiniteElementMesh());
            // The set lines before "model basic" are evaluated first, so the substituted lines use
            // the same variables as the solver.
            File.WriteAllText("eval.tcl", "foreach name $argv { set f [open $name.tcl]; set model 0\n while {[gets $f l] >= 0} {\n"
                + "  if {[string match \"model basic*\" $l]} { set model 1 } elseif {!$model && [string match \"set *\" $l]} { eval $l }\n"
                + "  if {$model && [regexp {^(uniaxialMaterial|Abutment create|  sp |  load )} $l] && ![catch {subst $l} r]} { puts $r } } }\n");
            foreach (int flag in new[] { 0, engine.msbDoc.LongitudinalESAFlag })
                AnalysisRunTests.WriteAndSolve(engine, flag, flag == 0 ? "Model" : engine.msbDoc.m_strLongESAFileName);
            // tclsh must be found on the path.
            var tclsh = Process.Start(new ProcessStartInfo("tclsh", "eval.tcl Model " + engine.msbDoc.m_strLongESAFileName) { RedirectStandardOutput = true });
            string[] lines = tclsh.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            tclsh.WaitForExit();
            // Quotes and braces become spaces, other words become 0, and values of 1e9 or more,
            // the rigid ones, are dropped.
            return lines.Select(l => Words(l.Replace("\"", " ").Replace("{", " ").Replace("}", " ")).Select(w => double.TryParse(w, CultureInfo.InvariantCulture, out double x) ? x : 0.0)
                .Where(x => Math.Abs(x) < 1e9).ToArray()).ToArray();
        }

        // a US model and the same model switched to SI units (rbtSIUnits_Click) evaluate to the same stiffnesses, strengths, gaps
        // and displacements: bearings, deck hinges and their cables, p-y springs, the elastic and SDC abutments, pushover moments
        // and the longitudinal ESA displacement (the abutment packages read no unit weight: left at 0)
        [Theory]
        [InlineData(0)]
        [InlineData(2)]
        public void UsAndSiModelsOfOneBridgeEvaluateToTheSameValues(int abutmentType)
        {
            // The unit weights are 0 because the abutment packages read none and would not convert
            // them.
            var doc = new DormeRexDoc { m_intNumberOfSpans = 3, m_intNumberOfColumns = 2, m_intFEAType = 0, m_intAbutmentModelType = abutmentType, m_blForceBasedPushover = true,
                m_dbForceX = 3, m_dbMomentY = 5, m_dbConcreteUnitWeight = 0, m_dbSteelUnitWeight = 0, m_blLongESADisplacementBasedPushover = true, m_dbLongESAPushoverDisplacement = 1,
                dbESACurrAbutStiffReductionFactor = 1, m_dbAbutmentDOF5Stiffness = 7 };
            doc.m_dbTotalLoadingTime = 2 * doc.m_dbOutputInterval;
            doc.m_intMultiSpanActivateBearing[0] = doc.m_intMultiSpanActivateDeckHinge[1] = 1;
            var engine = new AnalysisEngine { msbDoc = doc, abutmentModels = new AbutmentModels { msbDoc = doc } };
            double[][] us = Evaluated(engine);
            doc.m_intUnit = 0;
            doc.SwitchUnitSystem();
            // 1 in = 0.0254 m, the same push as the US value of 1.
            doc.m_dbLongESAPushoverDisplacement = 0.0254;   // the ESA dialog's value in m
            double[][] si = Evaluated(engine);
            // Makes sure the abutment lines were compared at all.
            Assert.Contains(us, l => l.Length > 20);   // the abutments
            Assert.Equal(us.Length, si.Length);
            for (int i = 0; i < us.Length; i++)
            {
                Assert.Equal(us[i].Length, si[i].Length);
                for (int k = 0; k < us[i].Length; k++)
                    Assert.True(Math.Abs(us[i][k] - si[i][k]) <= 1e-5 * Math.Abs(us[i][k]), $"line {i}, value {k}: US {us[i][k]}, SI {si[i][k]}");
            }
        }
    }
}
