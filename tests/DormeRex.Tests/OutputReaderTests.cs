/*
 * Checks the result-file readers against numbers traced by hand. Each test writes the recorder
 * files a run would leave, under relative paths. It then points a ReadMiscOutput at a DormeRexDoc
 * (or, through reflection, a summary window), calls the readers and compares the document's
 * arrays. Write and Row produce those files, one recorder line being the time followed by one
 * value per output. UsRunOfTwoColumns builds a shared document and recorder set that four tests
 * extend before reading. The relative paths resolve against the per-test current folder that
 * InTemporaryFolder sets in its constructor, before any Write call.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace DormeRex.Tests
{
    // The Display windows' readers (ReadMiscOutput) on result files written, as the run leaves them, under <name>_brfiles\.
    public class OutputReaderTests : InTemporaryFolder
    {
        /// <summary>
        /// Creates the file's folder before writing, so callers can name nested paths such as
        /// B_brfiles\Bin\EQ\M_brfiles\M.tim directly; each string becomes one line.
        /// </summary>
        private static void Write(string path, params string[] lines)
        {
            string dir = Path.GetDirectoryName(path);
            // A bare file name such as B.IM has an empty directory part, and
            // Directory.CreateDirectory rejects an empty path, hence the length check.
            if (dir.Length > 0) Directory.CreateDirectory(dir);
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Builds one recorder line: the time, then width values from value(column index); Row(0.5,
        /// 3, j =&gt; j) gives "0.5 0 1 2".
        /// </summary>
        private static string Row(double time, int width, Func<int, double> value) =>
            time + " " + string.Join(" ", Enumerable.Range(0, width).Select(value));

        // Abutment (a single run: <name>_brfiles\<name>.*): displacements are deck minus abutment relative to the gravity state (.abutdg); forces sum the springs, sign reversed.
        [Fact]
        public void AbutmentResponseIsRelativeToGravityAndSumsTheSprings()
        {
            // FEA type 0 in SI is a single run, read straight from B_brfiles\B.* with no bin,
            // earthquake or motion folders.
            var doc = new DormeRexDoc { m_strFileName = "B", m_strFileNameSfx = "_brfiles", m_intFEAType = 0, m_intUnit = 0, m_intAbutmentModelType = 2, m_intNumMultiSpanSprings = 0 };
            string f = "B_brfiles\\B";
            // One time step; the test expects it in row 1 of the time history and of each response
            // array.
            Write(f + ".tim", "0.5");
            // Gravity state: only column 0 is nonzero (1), so only the first displacement output
            // is shifted by it.
            Write(f + ".abutdg", Row(0, 18, j => j == 0 ? 1 : 0));
            // Trace: output 0 is (3 − 1 gravity) − 0.5 from column 3 = 1.5; output 3 is 2 from
            // column 9 minus 1 from column 12 = 1.0.
            Write(f + ".abutdsp", Row(0.5, 18, j => j == 0 ? 3 : j == 3 ? 0.5 : j == 9 ? 2 : j == 12 ? 1 : 0));
            // Left springs 10 in column 0 and 5 in column 12 sum to 15, expected as −15 in force
            // output 0.
            Write(f + ".labutforce", Row(0.5, 24, j => j == 0 ? 10 : j == 12 ? 5 : 0));
            // Right springs 4 + 4 give −8 in force output 3.
            Write(f + ".rabutforce", Row(0.5, 24, j => j == 0 || j == 12 ? 4 : 0));

            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadAbutmentOutput());

            Assert.Equal(0.5, doc.m_dbTimeHist[1]);
            Assert.Equal(1.5, doc.m_dbAbutmentDisp[1, 0]);
            Assert.Equal(1.0, doc.m_dbAbutmentDisp[1, 3]);
            Assert.Equal(-15.0, doc.m_dbAbutmentForce[1, 0]);
            Assert.Equal(-8.0, doc.m_dbAbutmentForce[1, 3]);
        }

        // The displayed motion of a multi-motion run (<name>_brfiles\<bin>\<earthquake>\<motion>_brfiles\<motion>.*).
        // Soil springs (3 per element), foundation matrices (8 per column), deck hinges (2 per hinge + cables), isolation bearings (2 each):
        // one column per output after the time; US units from a run in kip-ft give inches divided by 12 and forces unchanged.
        [Fact]
        public void SpringMatrixHingeAndBearingReadersReadOneColumnPerOutput()
        {
            // m_intUnit 1 with m_blTclUseSI false is a US model run in kip-ft. The name lists are
            // 1-based with an empty entry 0, so m_intMultiMotion_currDisplayedMotion 1 selects
            // Bin\EQ\M.
            var doc = new DormeRexDoc { m_strFileName = "B", m_strFileNameSfx = "_brfiles", m_intUnit = 1, m_blTclUseSI = false,
                m_intNumMultiSpanSoilSpringElements = 1, m_intTotalNumberOfColumns = 1, m_intNumMultiSpanDeckHingeElement = 1,
                m_intNumMultiSpanDeckHingeCableElement = 1, m_intNumMultiSpanIsolationBearingElement = 1,
                m_intMultiMotion_currDisplayedMotion = 1, m_intMultiMotionMotion_Selected = new[] { 1, 1 },
                m_strArrMultiMotion_binNames = new StringCollection { "", "Bin" }, m_strArrMultiMotion_earthquakeNames = new StringCollection { "", "EQ" },
                m_strArrMultiMotion_motionNames = new StringCollection { "", "M" } };
            var reader = new ReadMiscOutput { msbDoc = doc };
            string f = "B_brfiles\\Bin\\EQ\\M_brfiles\\M";
            Write(f + ".tim", "0.1", "0.2");
            // Widths follow the counts set above: 3 soil-spring outputs for one element, 8 matrix
            // outputs for one column, 2 hinge outputs plus 1 for the cable, 2 bearing outputs.
            foreach (var (ext, width) in new[] { ("soilspring", 3), ("foundationMatrix", 8), ("hinge", 3), ("isobearing", 2) })
            {
                // Displacements are multiples of 12, so after the division by 12 output j reads j
                // + 1 at 0.1 and 2(j + 1) at 0.2.
                Write(f + "." + ext + "def", Row(0.1, width, j => 12 * (j + 1)), Row(0.2, width, j => 24 * (j + 1)));
                // Forces are written as they must come back, because US forces are not converted.
                Write(f + "." + ext + "for", Row(0.1, width, j => j + 1), Row(0.2, width, j => 2 * (j + 1)));
            }

            // The four readers share one reader and document; each fills its own count and arrays,
            // and the time history comes from the common .tim.
            Assert.True(reader.ReadSoilSpringOutput());
            Assert.True(reader.ReadFoundationMatrixOutput());
            Assert.True(reader.ReadDeckHingeOutput());
            Assert.True(reader.ReadIsolationBearingOutput());

            // Trace: soil-spring output 2 at 0.2 is 24 × 3 / 12 = 6 for displacement and 2 × 3 = 6
            // for force; matrix output 7 at 0.1 is 12 × 8 / 12 = 8.
            Assert.Equal(3, doc.m_intTotalNumberOfSoilSprings);
            Assert.Equal(6.0, doc.m_dbSoilSpringDisp[2, 2]);
            Assert.Equal(6.0, doc.m_dbSoilSpringForce[2, 2]);
            Assert.Equal(8, doc.m_intTotalNumberOfFoundationMatrices);
            Assert.Equal(8.0, doc.m_dbFoundationMatrixDisp[1, 7]);
            Assert.Equal(16.0, doc.m_dbFoundationMatrixForce[2, 7]);
            Assert.Equal(3, doc.m_intTotalNumberOfDeckHingeOutput);
            // Hinge output 2 is the cable's: 12 × 3 / 12 = 3 at the first step.
            Assert.Equal(3.0, doc.m_dbDeckHingeDisp[1, 2]);
            Assert.Equal(2, doc.m_intTotalNumberOfIsolationBearingOutput);
            // Bearing output 1 at 0.2: 24 × 2 / 12 = 4, force 2 × 2 = 4.
            Assert.Equal(4.0, doc.m_dbIsolationBearingDisp[2, 1]);
            Assert.Equal(4.0, doc.m_dbIsolationBearingForce[2, 1]);
            Assert.Equal(0.2, doc.m_dbTimeHist[2]);
        }
        // A US model run in SI (the default), one motion: two 10 ft columns (nodes base, middle, top), one deck node. The top of
        // column 1 moves 0.2 ft then 0.05 ft, that of column 2 0.1 ft (drift 2 %, 0.5 % and 1 %); the abutments and pile caps move.
        private static DormeRexDoc UsRunOfTwoColumns(string folder)
        {
            // Six column nodes are three per column, so the 36-value column recorder holds six
            // values per node and the tops (nodes 2 and 5) start at columns 12 and 30. Time step
            // 0.5 over a total time of 1.0 gives two output steps.
            var doc = new DormeRexDoc { m_strFileName = "B", m_strFileNameSfx = "_brfiles", m_intFEAType = 2, m_intUnit = 1, m_strModelFolder = folder,
                m_intMultiMotion_numMotions = 1, m_intMultiMotionMotion_Selected = new[] { 1 }, m_intMultiMotion_runDone = new int[1],
                m_strArrMultiMotion_binNames = new StringCollection { "Bin" }, m_strArrMultiMotion_earthquakeNames = new StringCollection { "EQ" },
                m_strArrMultiMotion_motionNames = new StringCollection { "M" }, m_strArrMultiMotion_motionDirs = new StringCollection { "C:\\m\\M" },
                m_intMultiMotion_ComputeResponseType = 1, m_dbMultiMotion_TotalTime = 1.0, m_dbOutputInterval = 0.1, m_strUserDefinedDisplacement = "0",
                m_intTotalNumberOfColumns = 2, m_intNumColumnElesAboveGrade = 1, m_intNumMultiSpanColumnNodes = 6, m_dbEachColumnHeight = new[] { 10.0, 10.0 },
                m_intNumMultiSpanBaseNodes = 2, m_intNumMultiSpanDeckNodes = 1, m_intNumOfDeckBeamElements = 0, m_dbMultiMotionMotion_timeStep = new[] { 0.5 },
                m_intAbutmentModelType = 2, m_intNumMultiSpanSprings = 0 };
            // Intensity-measure file: four lines of eleven 1s for the single motion.
            Write("B_brfiles\\B.IM", Enumerable.Repeat(Row(1, 10, j => 1), 4).ToArray());
            string m = "B_brfiles\\Bin\\EQ\\M_brfiles\\M";
            Write(m + ".tim", "0.5", "1.0");
            Write(m + ".coldispg", Row(0, 36, j => 0));
            // Feet are written as metres through ftTom because the run is in SI; on the 10 ft
            // columns 0.2 ft is a 2 % drift and 0.1 ft is 1 %.
            Write(m + ".coldisp", Row(0.5, 36, j => j == 12 ? 0.2 * doc.ftTom : j == 30 ? 0.1 * doc.ftTom : 0),
                Row(1.0, 36, j => j == 12 ? 0.05 * doc.ftTom : j == 30 ? 0.1 * doc.ftTom : 0));
            Write(m + ".abutdg", Row(0, 18, j => 0));
            // Abutment recorder at the last step: −1 in columns 0–1, 1 in 9–10, 0.5 in 6, 7, 15
            // and 16, so both abutments move.
            Write(m + ".abutdsp", Row(1.0, 18, j => j < 2 ? -1 : j == 9 || j == 10 ? 1 : j == 6 || j == 7 || j == 15 || j == 16 ? 0.5 : 0));
            Write(m + ".colbasedispg", Row(0, 6, j => 0));
            // Pile caps end displaced by 0.01 in all six values, giving a nonzero residual
            // pile-cap displacement.
            Write(m + ".colbasedisp", Row(1.0, 6, j => 0.01));
            return doc;
        }

        // The summary readers' "All Columns" entry (index 0) is the largest column's; the abutment forces are in kip as
        // ReadAbutmentOutput gives them (kN x kNTokip).
        [Fact]
        public void SummaryReadersGiveAllColumnsTheLargestAndUSForcesInKip()
        {
            DormeRexDoc doc = UsRunOfTwoColumns(folder);
            string m = "B_brfiles\\Bin\\EQ\\M_brfiles\\M";
            // element forces of column 1 (10 kN) and column 2 (30 kN) at the base; springs of the left abutment 100 + 50 kN
            Write(m + ".colforce", Row(0.5, 24, j => j < 3 ? 10 : j >= 12 && j < 15 ? 30 : 0), Row(1.0, 24, j => 0));
            Write(m + ".labutforce", Row(0.5, 24, j => j == 0 ? 100 : j == 12 ? 50 : 0), Row(1.0, 24, j => 0));
            Write(m + ".rabutforce", Row(0.5, 24, j => 0), Row(1.0, 24, j => 0));

            // Each reader runs on a fresh ReadMiscOutput over the same document, the max shear and
            // moment reader first.
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutputMaxShearAndMoment());
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());

            // Column 2's 30 kN (index 2) exceeds column 1's 10 kN, so All Columns at index 0
            // equals it; both are expected in kip.
            Assert.Equal(30 * doc.kNTokip, doc.m_dbMaxColBaseForces[0, 2, 0], 10);
            Assert.Equal(30 * doc.kNTokip, doc.m_dbMaxColBaseForces[0, 0, 0], 10);
            // Left springs 100 + 50 = 150 kN, expected as 150 × kNTokip.
            Assert.Equal(150 * doc.kNTokip, doc.m_dbMaxAbutForces[0, 0], 10);
            // Column 1 peaks at 2 % and column 2 at 1 %, so All Columns is 2; residuals are 0.5 %
            // and 1 %, so All Columns is 1.
            Assert.Equal(2.0, doc.m_dbMaxDriftRatioSRSS[0, 0], 10);
            Assert.Equal(1.0, doc.m_dbResidualDriftRatioSRSS[0, 0], 10);
        }

        // Every response the Peak Acc. and Response Distribution windows offer is one their readers fill: none is 0 after a run
        // whose recorders all moved (All Columns, SRSS direction).
        [Fact]
        public void SummaryWindowsOfferOnlyTheResponsesTheReadersFill()
        {
            DormeRexDoc doc = UsRunOfTwoColumns(folder);
            // Here m is the motion folder itself, ending in a backslash, because the acc_value
            // files carry no motion-name prefix.
            string m = "B_brfiles\\Bin\\EQ\\M_brfiles\\";
            foreach (string c in new[] { "", "Y", "Z" })
                Write(m + "acc_value" + c + ".txt", "0.1", "0.2");
            Write(m + "M.deckdispg", Row(0, 3, j => 0));
            // Deck moves 0.01 at 0.5 and returns to zero; its accelerations are 1 and then 0.
            Write(m + "M.deckdisp", Row(0.5, 3, j => 0.01), Row(1.0, 3, j => 0));
            Write(m + "M.deckacc", Row(0.5, 3, j => 1), Row(1.0, 3, j => 0));
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutputMaxDispAndAcc());

            var flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
            // GetUninitializedObject builds the windows without running any constructor; only
            // msbDoc is set, so ResponseValue must work from the document alone.
            var peak = (BridgePeakAcc)RuntimeHelpers.GetUninitializedObject(typeof(BridgePeakAcc));
            var distribution = (BridgeResponseDistribution)RuntimeHelpers.GetUninitializedObject(typeof(BridgeResponseDistribution));
            peak.msbDoc = distribution.msbDoc = doc;
            // m_strResponses is static, hence GetValue(null); its length drives the loop, so every
            // listed response is checked.
            var responses = (string[])typeof(BridgePeakAcc).GetField("m_strResponses", flags).GetValue(null);
            for (int k = 0; k < responses.Length; k++)
                Assert.True((double)typeof(BridgePeakAcc).GetMethod("ResponseValue", flags).Invoke(peak, new object[] { k, 0, 3 }) > 0, responses[k]);
            responses = (string[])typeof(BridgeResponseDistribution).GetField("m_strResponses", flags).GetValue(null);
            for (int k = 0; k < responses.Length; k++)
                Assert.True((double)typeof(BridgeResponseDistribution).GetMethod("ResponseValue", flags).Invoke(distribution, new object[] { k, 0, 0, 3 }) > 0, responses[k]);
        }

        // A run without the pile caps' recorder (.colbasedisp) is read with no residual pile-cap displacement.
        [Fact]
        public void MissingPileCapRecorderGivesNoResidualPileCapDisplacement()
        {
            DormeRexDoc doc = UsRunOfTwoColumns(folder);
            // Only the pile caps' recorder is removed; the read must still succeed with the rest
            // of the run.
            File.Delete("B_brfiles\\Bin\\EQ\\M_brfiles\\M.colbasedisp");
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());
            Assert.Equal(0.0, doc.m_dbResidualPilecapDisp[0, 0, 3]);
        }

        // A horizontally curved deck (alignment angle 30 degrees): the peak deck displacement and acceleration are turned once
        // from the deck's axes to the global ones.
        [Fact]
        public void CurvedDeckPeaksAreTurnedToTheGlobalAxes()
        {
            DormeRexDoc doc = UsRunOfTwoColumns(folder);
            doc.m_blMultiSpanActivateHorizontalAlignment = true;
            // 30 degrees is π/6 in the checks below.
            doc.m_dbMultiSpanDeckAlignmentAngle = new[] { 30.0 };
            string m = "B_brfiles\\Bin\\EQ\\M_brfiles\\";
            foreach (string c in new[] { "", "Y", "Z" })
                Write(m + "acc_value" + c + ".txt", "0", "0");
            Write(m + "M.deckdispg", Row(0, 3, j => 0));
            // Deck moves 0.03 along its axis and 0.01 across it, in metres.
            Write(m + "M.deckdisp", Row(0.5, 3, j => j == 0 ? 0.03 : j == 1 ? 0.01 : 0));
            Write(m + "M.deckacc", Row(0.5, 3, j => j == 0 ? 3 : j == 1 ? 1 : 0));
            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutputMaxDispAndAcc());

            // Trace: X = 0.03 × 0.866 − 0.01 × 0.5 ≈ 0.02098 m and Y ≈ 0.02366 m, then mToin;
            // turning twice would give the 60° values.
            double cos = Math.Cos(Math.PI / 6), sin = Math.Sin(Math.PI / 6);
            Assert.Equal((0.03 * cos - 0.01 * sin) * doc.mToin, doc.m_dbMaxBridgeDisp[0, 0], 10);
            Assert.Equal((0.03 * sin + 0.01 * cos) * doc.mToin, doc.m_dbMaxBridgeDisp[0, 1], 10);
            // Accelerations 3 and 1 m/s² are turned the same way and divided by 9.81 into g:
            // (2.598 − 0.5) / 9.81 ≈ 0.214.
            Assert.Equal((3 * cos - sin) / 9.81, doc.m_dbMaxBridgeAcc[0, 0], 10);
            Assert.Equal((3 * sin + cos) / 9.81, doc.m_dbMaxBridgeAcc[0, 1], 10);
        }

            // EDP summary of a multi-motion run, one column of height 10 (nodes base, middle, top): drift ratios relative to the gravity state,
        // deck-abutment closing, a motion that stopped early marked not done; the .EDP and .RD files PBEE reads are written.
        [Fact]
        public void MultiMotionOutputGivesDriftRatiosAndWritesTheEDPFile()
        {
            // SI model (m_intUnit 0) with two selected motions; M2's .tim ends at 0.5 of the 1.0
            // total time.
            var doc = new DormeRexDoc { m_strFileName = "B", m_strFileNameSfx = "_brfiles", m_intFEAType = 2, m_intUnit = 0, m_strModelFolder = folder,
                m_intMultiMotion_numMotions = 2, m_intMultiMotionMotion_Selected = new[] { 1, 1 }, m_intMultiMotion_runDone = new int[2],
                m_strArrMultiMotion_binNames = new StringCollection { "Bin", "Bin" }, m_strArrMultiMotion_earthquakeNames = new StringCollection { "EQ", "EQ" },
                m_strArrMultiMotion_motionNames = new StringCollection { "M1", "M2" }, m_strArrMultiMotion_motionDirs = new StringCollection { "C:\\m\\M1", "C:\\m\\M2" },
                m_intMultiMotion_ComputeResponseType = 1, m_dbMultiMotion_TotalTime = 1.0, m_dbOutputInterval = 0.1, m_strUserDefinedDisplacement = "0",
                m_intTotalNumberOfColumns = 1, m_intNumColumnElesAboveGrade = 1, m_intNumMultiSpanColumnNodes = 3, m_dbEachColumnHeight = new[] { 10.0 } };
            // Eight lines "1 2 … 11", four per motion; the test expects the PGV to be the second
            // number, 2.
            Write("B_brfiles\\B.IM", Enumerable.Repeat(Row(1, 10, j => j + 2), 8).ToArray());
            string m1 = "B_brfiles\\Bin\\EQ\\M1_brfiles\\M1", m2 = "B_brfiles\\Bin\\EQ\\M2_brfiles\\M2";
            Write(m1 + ".tim", "0.5", "1.0");
            Write(m2 + ".tim", "0.5");
            // Gravity state 0.01 everywhere, so only differences from it count.
            Write(m1 + ".coldispg", Row(0, 18, j => 0.01));
            // Top x at 0.5 is 0.21 − 0.01 = 0.20, a 2 % drift; at 1.0, x is 0.05 (0.5 %) and y is
            // 0.10 (1 %).
            Write(m1 + ".coldisp", Row(0.5, 18, j => j == 12 ? 0.21 : 0.01), Row(1.0, 18, j => j == 12 ? 0.06 : j == 13 ? 0.11 : 0.01));
            Write(m1 + ".abutdg", Row(0, 18, j => 0));
            // The left deck-abutment value −0.3 is expected back as a closing of 0.3.
            Write(m1 + ".abutdsp", Row(0.5, 18, j => j == 0 ? -0.3 : 0), Row(1.0, 18, j => 0));

            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());

            Assert.Equal(2.0, doc.m_dbPGV[1, 3]);
            Assert.Equal(2.0, doc.m_dbMaxDriftRatio[0, 1, 0], 10);
            Assert.Equal(1.0, doc.m_dbMaxDriftRatio[0, 1, 1], 10);
            // Residual SRSS: √(0.5² + 1²) = √1.25 ≈ 1.118.
            Assert.Equal(Math.Sqrt(1.25), doc.m_dbResidualDriftRatio[0, 0, 3], 10);
            Assert.Equal(0.3, doc.m_dbMaxRelDeckAbutDisp[0, 0], 10);
            // .RD: the motion count, then one line per motion, with −1 for M2, which stopped
            // early.
            Assert.Equal(new[] { "2", "0", "-1" }, File.ReadAllLines("B_brfiles\\B.RD"));
            string[] edp = File.ReadAllLines("B_brfiles\\B.EDP");
            // One line per motion of eleven values, the first being the 2 % peak drift.
            Assert.Equal(2, edp.Length);
            Assert.Equal(11, edp[0].Split(' ', StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(2.0, double.Parse(edp[0].Split(' ')[0]), 6);
            // Only M1 finished, so one actual motion.
            Assert.Equal(1, doc.m_intNumActual);
            Assert.True(doc.m_blMultiMotionOutputDataReady);
        }
    }
}
