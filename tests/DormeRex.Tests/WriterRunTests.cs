using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Xunit;

namespace DormeRex.Tests
{
    // The analysis settings of the dialogs (damping, loading pattern, motion run length, imposed and multi-support displacements,
    // time integration) as CreateOpenSeesInputFiles writes them, run through the solver stand-in and read back; the run set-up
    // and progress windows around them.
    public class WriterRunTests : InTemporaryFolder
    {
        // Pushover (FEAType 0) as the Loading Pattern dialog sets it: the total number of steps, the increments per step
        // (displacement or force), and the cyclic loading's factors 0, a, -a, 0 with a = steps per cycle / 4 growing each cycle
        [Theory]
        [InlineData(0, false, "  sp ")]
        [InlineData(0, true, "  load ")]
        [InlineData(1, false, "timeSeries Path 2 -dt 1 -values {0 1 2 1 0 -1 -2 -1 0 1 2 3 2 1 0 -1 -2 -3 -2 -1 0 1 ")]
        public void PushoverFollowsTheLoadingPatternDialog(int pushoverType, bool forceBased, string loading)
        {
            var engine = AnalysisRunTests.SmallBridge(0);
            var doc = engine.msbDoc;
            doc.m_intPushoverType = pushoverType;
            doc.m_blForceBasedPushover = forceBased;
            doc.m_intNumberOfStepsPerCycle = 8;
            doc.m_intNumberOfIncreasingStepsPerCycle = 1;
            doc.m_intOpenSees_algorithm = 2;
            var tcl = AnalysisRunTests.WriteAndSolve(engine, 0, "Bridge");
            Assert.Contains(tcl, l => l.StartsWith(loading));
            Assert.Contains("integrator LoadControl 1", tcl);
            // the second run after wipeAnalysis gives the solver settings again (the constraint handler for the tied nodes, the
            // Analysis Settings' tolerance and algorithm)
            var run2 = tcl.SkipWhile(l => l != "wipeAnalysis").ToList();
            Assert.Contains("constraints Transformation", run2);
            Assert.Contains(string.Format("test NormDispIncr {0:e} {1:d} 1", doc.m_dbOpenSees_tol, Math.Max(doc.m_intOpenSees_maxNumIter, 10)), run2);
            Assert.Contains("algorithm KrylovNewton", run2);

            Assert.Equal((int)doc.m_dbTotalLoadingTime, RecorderOutput.ReadRows("Bridge.tim").Length);
            doc.m_strModelWorkingFolder = "Model";
            doc.m_strWorkingFilename = "Bridge";
            foreach (string f in Directory.GetFiles(".", "Bridge.*"))
                File.Move(f, "Model" + doc.m_strFileNameSfx + "\\" + Path.GetFileName(f));
            Assert.True(engine.ReadOpenSeesOutputFiles());
            Assert.Equal((int)doc.m_dbTotalLoadingTime + 1, doc.m_intNumOutSteps);
        }

        // Ground shaking of one 3 s motion (FEAType 2): the run lasts the entire record and 1 s of free vibration, or up to the
        // end time of 2 s, and ReadMultiMotionOutput reads it as done; Rayleigh damping from the Damping dialog's Am and Ak;
        // with the automatic switch of time integration the run writes traceCurrAuto.txt, which the progress windows read
        [Theory]
        [InlineData(0, 4.0)]
        [InlineData(1, 2.0)]
        public void GroundShakingRunFollowsTheMotionDampingAndIntegrationSettings(int responseType, double runLength)
        {
            var engine = AnalysisRunTests.SmallBridge(2);
            var doc = engine.msbDoc;
            const int n = 300;
            const double dt = 0.01;
            Directory.CreateDirectory("Sine");
            string[] acc = Enumerable.Range(0, n).Select(i => (0.1 * Math.Sin(2 * Math.PI * i * dt)).ToString("R")).ToArray();
            foreach (string c in new[] { "000", "090", "-UP" })
            {
                File.WriteAllLines(Path.Combine("Sine", "Sine" + c + ".AT2.data"), acc);
                File.WriteAllText(Path.Combine("Sine", "Sine" + c + ".AT2.info"), "");
            }
            doc.m_strModelFolder = folder;
            doc.m_strFileName = "Model";
            doc.m_intMultiMotion_numMotions = 1;
            doc.m_strArrMultiMotion_motionDirs = new StringCollection { "Sine" };
            doc.m_strArrMultiMotion_motionNames = new StringCollection { "Sine" };
            doc.m_strArrMultiMotion_binNames = new StringCollection { "bin" };
            doc.m_strArrMultiMotion_earthquakeNames = new StringCollection { "eq" };
            doc.m_intMultiMotionMotion_numOfPoints = new[] { n };
            doc.m_dbMultiMotionMotion_timeStep = new[] { dt };
            doc.m_intMultiMotionMotion_Selected = new[] { 1 };
            doc.m_intMultiMotion_runDone = new int[1];
            doc.m_intMultiMotion_currDisplayedMotion = 0;
            doc.m_intMultiMotion_ComputeResponseType = responseType;
            doc.m_dbMultiMotion_FreeVibrationDuration = 1.0;
            doc.m_dbMultiMotion_TotalTime = 2.0;
            doc.m_dbOutputInterval = 0.02;
            doc.m_blAutomaticSwitchTimeIntegration = true;
            Assert.True(engine.CreateMotionFiles(0));

            var tcl = AnalysisRunTests.WriteAndSolve(engine, 0, "Sine");
            Assert.Contains(string.Format("rayleigh {0:g} 0.0 {1:g} 0.0", doc.m_dbAm, doc.m_dbAk), tcl);
            Assert.Contains("  WriteTrace traceCurrAuto.txt [getTime]", tcl);
            Assert.Equal(runLength, RecorderOutput.ReadRows("Sine.tim").Last()[0], 1);

            Assert.True(engine.GetWorkingFolder());
            foreach (string f in Directory.GetFiles(".", "Sine.*").Concat(Directory.GetFiles(".", "acc_*.txt")))
                File.Move(f, doc.m_strModelWorkingFolder + doc.m_strFileNameSfx + "\\" + Path.GetFileName(f));
            File.WriteAllLines("Model" + doc.m_strFileNameSfx + "\\Model.IM", Enumerable.Repeat(string.Join(" ", Enumerable.Repeat("1", 11)), 4));
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());
            Assert.Equal(1, doc.m_intNumActual);

            // read back for detailed output with the motion's input accelerations (acc_value.txt: line k at (k + 1) dt)
            doc.m_strWorkingFilename = "Sine";
            Assert.True(engine.ReadOpenSeesOutputFiles());
            double[] times = RecorderOutput.ReadRows(doc.m_strModelWorkingFolder + doc.m_strFileNameSfx + "\\Sine.tim").Select(r => r[0]).ToArray();
            Assert.Equal(times.Length + 1, doc.m_intNumOutSteps);
            for (int k = 0; k < times.Length && times[k] < (n - 1) * dt; k++)
                Assert.Equal(doc.m_dbScaleFactor * 0.1 * Math.Sin(2 * Math.PI * (times[k] - dt)), doc.m_dbInputAcc[k + 1, 0], 4);
        }

        // A motion whose horizontal components are named by compass letters (<name>EW, <name>NS): the run's longitudinal
        // input (acc_value.txt) is the north-south one and the transverse (acc_valueY.txt) the east-west one
        [Fact]
        public void CompassNamedMotionComponentsGiveNorthSouthAsTheLongitudinalInput()
        {
            var engine = AnalysisRunTests.SmallBridge(2);
            var doc = engine.msbDoc;
            Directory.CreateDirectory("Sine");
            foreach (var (c, a) in new[] { ("EW", "0.2"), ("NS", "0.5"), ("-UP", "0.1") })
            {
                File.WriteAllLines(Path.Combine("Sine", "Sine" + c + ".AT2.data"), new[] { a, a });
                File.WriteAllText(Path.Combine("Sine", "Sine" + c + ".AT2.info"), "");
            }
            doc.m_strArrMultiMotion_motionDirs = new StringCollection { "Sine" };
            doc.m_intMultiMotionMotion_numOfPoints = new[] { 2 };
            doc.m_dbMultiMotionMotion_timeStep = new[] { 0.01 };
            Assert.True(engine.CreateMotionFiles(0));
            Assert.Equal("0.5", File.ReadAllLines("acc_value.txt")[0]);
            Assert.Equal("0.2", File.ReadAllLines("acc_valueY.txt")[0]);
        }

        // Imposed soil displacement (FEAType 3, soil springs; SoilSpringTimeHistoryInputLayout): with the default layout within
        // defined zones the left abutment's ground nodes follow "Function 1" and the others "Zero Displacement", in the directions
        // switched on times their factors (length units) and, with Individual Bent Displacement Factors, their support's factor
        // (abutment 1, the bent, abutment 2); pseudo-static is a static run over the computation time
        [Fact]
        public void ImposedDisplacementFollowsTheLayoutFunctionsAndDirections()
        {
            var engine = AnalysisRunTests.SmallBridge(3);
            var doc = engine.msbDoc;
            doc.InitSoilSpringTimeHistoryInputLayoutData();
            doc.m_blSoilSpringTimeHistoryInputDirectionY = true;
            doc.m_dbSoilSpringTimeHistoryInputFactorY = 0.5;
            doc.m_blIndividualBentDisplacementFactors = true;
            doc.m_dbBentDisplacementFactors[0] = 2;
            doc.m_dbBentDisplacementFactors[1] = 1;
            doc.m_dbBentDisplacementFactors[2] = 3;
            doc.m_blTimeHistoryInputPseudoStaticAnalysis = true;
            var tcl = AnalysisRunTests.WriteAndSolve(engine, 0, "Bridge");
            var motions = tcl.Where(l => l.StartsWith("  groundMotion")).ToArray();
            int left = doc.m_intNumMultiSpanLeftAbutSoilSpringElements;
            int all = left + doc.m_intNumMultiSpanSoilSpringElements + doc.m_intNumMultiSpanRightAbutSoilSpringElements;
            Assert.Equal(2 * all, motions.Length);
            Assert.Equal(2 * left, motions.Count(l => l.Contains("-filePath TimeHistFunc1_")));
            Assert.Equal(left, motions.Count(l => l.Contains("_y.txt -factor [expr 1*$inTom]")));
            Assert.Equal(doc.m_intNumMultiSpanSoilSpringElements, motions.Count(l => l.Contains("_y.txt -factor [expr 0.5*$inTom]")));
            Assert.Equal(doc.m_intNumMultiSpanRightAbutSoilSpringElements, motions.Count(l => l.Contains("_y.txt -factor [expr 1.5*$inTom]")));
            Assert.Contains("analysis Static", tcl);
            Assert.Equal(doc.m_dbTimeHistoryInputComputationTime, RecorderOutput.ReadRows("Bridge.tim").Last()[0], 6);
        }

        // Multi-support (NLTH) of a US model with two displacement sets and one motion: the displacement files are in inches; the
        // second set runs, and the progress window's second process follows it in its Set folder
        [Fact]
        public void MultiSupportSetBeyondTheMotionsRunsInInchesAndIsFollowed()
        {
            var engine = AnalysisRunTests.SmallBridge(3);
            var doc = engine.msbDoc;
            doc.m_blMultiSupport = true;
            doc.m_strModelFolder = ".";
            doc.m_strFileName = "Model";
            doc.m_strArrMultiMotion_binNames = new StringCollection { "bin" };
            doc.m_strArrMultiMotion_earthquakeNames = new StringCollection { "eq" };
            doc.m_strArrMultiMotion_motionNames = new StringCollection { "Sine" };
            doc.CreateDispHistFilenameFormat();
            File.WriteAllText(".\\Model" + doc.m_strFileNameSfx + "\\Model" + doc.m_strDispHistFolderExt + "\\" + doc.m_strDispHistInfoFile, "1 0.01 50\n2 0.01 40\n");
            Assert.True(doc.ReadDispHistInfoFile());
            Assert.Equal(1, doc.m_intUnit);

            var tcl = AnalysisRunTests.WriteAndSolve(engine, 1, "Set2");
            Assert.All(tcl.Where(l => l.StartsWith("  groundMotion")), l => Assert.EndsWith("-factor [expr 1.0*$inTom]\"", l));
            Assert.Equal(0.4, RecorderOutput.ReadRows("Set2.tim").Last()[0], 1);

            var window = (MultiProcessProgress)RuntimeHelpers.GetUninitializedObject(typeof(MultiProcessProgress));
            window.msbDoc = doc;
            doc.m_intMultiMotion_currRunningNum = new[] { 0, 1 };
            Record.Exception(() => typeof(MultiProcessProgress).GetMethod("TrackProgress").Invoke(window, new object[] { 1 }));   // it goes on to its labels (WPF)
            Assert.EndsWith("\\Set2" + doc.m_strFileNameSfx + "\\", doc.m_strModelWorkingFolder);
        }

        // A pushover run when the program has no Motions folder (ReReadMotions leaves the motion arrays unset): the run set-up numbers
        // no motions and goes on to its splash window, the first window it opens
        [Fact]
        public void PushoverRunWithoutMotionsFolderGoesOnToItsWindows()
        {
            var engine = AnalysisRunTests.SmallBridge(0);
            var doc = engine.msbDoc;
            doc.m_strFileName = "Model";
            doc.m_strModelFolder = folder;
            doc.m_blGoodFileName = true;
            doc.m_blMeshGenerated = true;
            doc.m_blIsModified = false;
            doc.ReReadMotions();
            Assert.Null(doc.m_intMultiMotionMotion_Selected);
            engine.mainWindow = (DormeRexMainWindow)RuntimeHelpers.GetUninitializedObject(typeof(DormeRexMainWindow));
            engine.mainWindow.msbDoc = doc;
            var e = Record.Exception(() => engine.SaveModelAndRunAnalysis());
            Assert.Contains("Splash.BeginDisplayOwner", e.StackTrace);
        }
    }
}
