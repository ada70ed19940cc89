using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

namespace DormeRex.Tests
{
    public class GroundMotionsTests
    {
        // Three cycles of a(t) = A sin(2 pi t) (period 1 sec) written as the program writes a motion:
        // <name>000.AT2.data, <name>090.AT2.data, <name>-UP.AT2.data (one value per line, in g) and the .info files.
        [Fact]
        public void SineRecordGivesKnownPeakGroundMotions()
        {
            // g is in cm/s^2 because the doc below is in SI. 3001 points at 0.001 s run from 0 to
            // 3 s, which is three whole cycles.
            const double A = 0.5, Av = 0.2, dt = 0.001, g = 980.6;
            int n = 3001;
            string folder = Path.Combine(Path.GetTempPath(), "gm" + Guid.NewGuid().ToString("N"), "Sine");
            Directory.CreateDirectory(folder);
            string[] h = new string[n], v = new string[n];
            for (int i = 0; i < n; i++)
            {
                // "R" round-trips each double, so the values read back are the ones written.
                h[i] = (A * Math.Sin(2 * Math.PI * i * dt)).ToString("R");
                v[i] = (Av * Math.Sin(2 * Math.PI * i * dt)).ToString("R");
            }
            foreach (string c in new[] { "000", "090", "-UP" })
            {
                File.WriteAllLines(Path.Combine(folder, "Sine" + c + ".AT2.data"), c == "-UP" ? v : h);
                // The .info files are left empty; only the .data values are given.
                File.WriteAllText(Path.Combine(folder, "Sine" + c + ".AT2.info"), "");
            }

            var gm = new GroundMotions { msbDoc = new DormeRexDoc { m_intUnit = 0 } };
            // Rows 0 to 2 hold the three components as written and row 3 their horizontal SRSS. IM
            // holds 11 measures per row.
            double[,] acc = new double[4, n], vel = new double[4, n], disp = new double[4, n], IM = new double[4, 11];
            // Scale factors per component: the transverse 090 record is doubled.
            Assert.True(gm.CalculateSingleMotionIM(folder, n, dt, new double[] { 1.0, 2.0, 1.0 }, ref acc, ref vel, ref disp, ref IM));
            // The folder is deleted before the asserts, so a failing assert leaves nothing behind.
            // The random parent folder goes with it.
            Directory.Delete(Path.GetDirectoryName(folder), true);

            // PGA = A, PGV = A g T / pi, PGD = A g T / (2 pi) * 3 cycles (drift at the end); transverse scaled by 2
            Assert.Equal(A, IM[0, 0], 6);
            Assert.Equal(2 * A, IM[1, 0], 6);
            Assert.Equal(Av, IM[2, 0], 6);
            // Velocity from rest is A g (1 - cos wt) / w. It peaks at 2 A g / w = A g T / pi, with
            // T = 1 s.
            Assert.Equal(A * g / Math.PI, IM[0, 1], 0.1);
            // Displacement A g (t - sin(wt) / w) / w grows with t, reaching 3 A g / (2 pi) at t =
            // 3 s.
            Assert.Equal(3 * A * g / (2 * Math.PI), IM[0, 2], 0.5);
            // The SRSS of A and 2A is sqrt(1 + 4) A.
            Assert.Equal(Math.Sqrt(5) * A, IM[3, 0], 6);
            // the horizontal SRSS histories (row 3) that the motion view plots
            Assert.Equal(Math.Sqrt(5) * A, acc[3, 250], 6);
            // At step 250, t = 0.25 s and the sine is 1. Velocity and displacement are nonnegative
            // at the steps checked, so their SRSS is sqrt(5) times row 0.
            Assert.Equal(Math.Sqrt(5) * vel[0, 500], vel[3, 500], 6);
            Assert.Equal(Math.Sqrt(5) * disp[0, 700], disp[3, 700], 6);
            // Arias intensity = pi g / 2 * A^2 * duration / 2, reached 5% at t = 0.198 sec and 95% at t = 2.802 sec
            Assert.Equal(Math.PI * g / 2 * A * A * 1.5, IM[0, 5], 0.5);
            // Significant duration: 2.802 - 0.198 = 2.604 s.
            Assert.Equal(2.604, IM[0, 3], 0.01);
        }

        [Fact]
        public void StiffOscillatorSpectralAccelerationIsPga()
        {
            // A 0.01 s oscillator is far stiffer than the 1 s input. It moves with the ground, so
            // its pseudo-acceleration w^2 u equals the 0.3 g peak.
            double dt = 0.005, g = 980.6, period = 0.01;
            int n = 400;
            double[] acc = new double[n];
            for (int i = 0; i < n; i++)
                acc[i] = 0.3 * Math.Sin(2 * Math.PI * i * dt);
            double[] resp = new double[6];

            new GroundMotions().cdm2(acc, period, dt, n, ref resp, 1.0, 0.05, -1, g);

            double w = 2 * Math.PI / period;
            // w^2 u / g turns resp[0] into g, while resp[2] is compared in g directly.
            Assert.Equal(0.3, resp[0] * w * w / g, 0.003);
            Assert.Equal(0.3, resp[2], 0.003);
        }

        /// <summary>
        /// Each entry is (name, amplitude in g, dt, points); both records span 10 s.
        /// </summary>
        private static readonly (string, double, double, int)[] motions = { ("A", 0.4, 0.01, 1001), ("B", 0.1, 0.005, 2001) };

        // Two motions laid out as the import writes them (<folder>\<bin>\<earthquake>\<motion>\<motion>{000,090,DWN}.AT2.{data,info}),
        // found by ReReadMotions
        private static DormeRexDoc ImportedMotions(string root)
        {
            foreach (var (name, amp, dt, n) in motions)
            {
                string dir = Path.Combine(root, "Bin1", "EQ" + name, name);
                Directory.CreateDirectory(dir);
                string[] data = Enumerable.Range(0, n).Select(i => (amp * Math.Sin(2 * Math.PI * i * dt)).ToString("R")).ToArray();
                foreach (string c in new[] { "000", "090", "DWN" })
                {
                    // The vertical DWN record is all zeros.
                    File.WriteAllLines(Path.Combine(dir, name + c + ".AT2.data"), c == "DWN" ? data.Select(x => "0").ToArray() : data);
                    // Doubled braces print literal braces. The file gives NPTS and then DT.
                    File.WriteAllText(Path.Combine(dir, name + c + ".AT2.info"), string.Format("{{Data points NPTS}}{{ {0:d} }}\n{{Sampling period DT (sec)}}{{ {1:g} }}\n", n, dt));
                }
            }
            var doc = new DormeRexDoc();
            doc.InitVariables(true);
            doc.m_strMultiMotion_motionFolder = root;
            doc.ReReadMotions();
            return doc;
        }

        // both imported motions selected: CalculateMultiMotionIM fills msbDoc's IM arrays per motion, scaled
        [Fact]
        public void MultiMotionImsOfTwoImportedMotions()
        {
            string root = Path.Combine(Path.GetTempPath(), "gmm" + Guid.NewGuid().ToString("N"));
            var doc = ImportedMotions(root);
            Assert.Equal(2, doc.m_intMultiMotion_numMotions);
            // Both motions are selected; the order ReReadMotions found them in is not assumed.
            doc.m_intMultiMotionMotion_Selected[0] = doc.m_intMultiMotionMotion_Selected[1] = 1;
            // Transverse is scaled by 3, so the PGA columns are amp, 3 amp and 0, and the SRSS is
            // sqrt(1 + 9) amp.
            doc.m_dbScaleFactor = 1.0; doc.m_dbScaleFactorY = 3.0; doc.m_dbScaleFactorZ = 1.0;

            new GroundMotions { msbDoc = doc }.CalculateMultiMotionIM();
            Directory.Delete(root, true);

            for (int i = 0; i < 2; i++)
            {
                // Each row is matched to its record by the folder name's ending.
                var (name, amp, dt, n) = motions[doc.m_strArrMultiMotion_motionDirs[i].EndsWith("A") ? 0 : 1];
                Assert.Equal(dt, doc.m_dbMultiMotionMotion_timeStep[i]);
                Assert.Equal(amp, doc.m_dbPGA[i, 0], 6);
                Assert.Equal(3 * amp, doc.m_dbPGA[i, 1], 6);
                Assert.Equal(0.0, doc.m_dbPGA[i, 2]);
                Assert.Equal(Math.Sqrt(10) * amp, doc.m_dbPGA[i, 3], 6);
                Assert.True(doc.m_dbPSa[i, 0] > amp);   // near resonance at 1 sec
            }
        }

        // Two motions imported into the import's default bin "TB", as the motions dialog lists them (the folders under
        // the names the code builds: <folder>\<bin>\<earthquake>\<motion>). Delete on the first removes that motion's
        // folder only, and the dialog's per-row arrays and names then describe the motion left.
        [Fact]
        public void DeletingOneMotionKeepsTheOtherMotionsOfItsBin()
        {
            // The backslash paths tie this test to Windows.
            string root = Directory.CreateTempSubdirectory("gmd").FullName, folder = Path.Combine(root, "Motions");
            var window = (GroundInputMotions)RuntimeHelpers.GetUninitializedObject(typeof(GroundInputMotions));
            window.m_strMultiMotion_motionFolder = folder;
            window.groundInputMotionsData = new GroundInputMotionsData { motionsData = new ObservableCollection<Motions>() };
            window.binNames = new StringCollection();
            window.earthquakeNames = new StringCollection();
            window.motionNames = new StringCollection();
            Directory.CreateDirectory(folder + "\\TB");
            foreach (var (name, n, dt) in new[] { ("A", 1001, 0.01), ("B", 2001, 0.005) })
            {
                Directory.CreateDirectory(folder + "\\TB\\EQ" + name + "\\" + name);
                // MotionName carries the earthquake folder as well as the motion.
                window.groundInputMotionsData.motionsData.Add(new Motions { Selected = true, BinName = "TB", EarthquakeName = "EQ" + name,
                    MotionName = "EQ" + name + "\\" + name, NumberOfPoints = n.ToString(), TimeStep = dt.ToString() });
                window.binNames.Add("TB");
                window.earthquakeNames.Add("EQ" + name);
                window.motionNames.Add(name);
            }
            window.m_intMultiMotion_numMotions = 2;
            // The per-row arrays have one slot more than there are motions. After the removal, B's
            // values must sit in slot 0.
            window.m_intMultiMotionMotion_numOfPoints = new[] { 1001, 2001, 0 };
            window.m_dbMultiMotionMotion_timeStep = new[] { 0.01, 0.005, 0 };
            window.m_intMultiMotionMotion_Selected = new[] { 1, 1, 0 };

            // Removes row 0, motion A.
            typeof(GroundInputMotions).GetMethod("RemoveMotion", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { 0 });
            // Results are read before the cleanup so the temporary folder is gone before any
            // assert runs.
            bool aLeft = Directory.Exists(folder + "\\TB\\EQA\\A"), bLeft = Directory.Exists(folder + "\\TB\\EQB\\B"), binLeft = Directory.Exists(folder + "\\TB");
            Directory.Delete(root, true);

            Assert.False(aLeft);
            Assert.True(bLeft && binLeft);
            Assert.Equal(1, window.m_intMultiMotion_numMotions);
            Assert.Equal(2001, window.m_intMultiMotionMotion_numOfPoints[0]);
            Assert.Equal(0.005, window.m_dbMultiMotionMotion_timeStep[0]);
            Assert.Equal("B", window.motionNames[0]);
        }

        // Delete (or Remove All, or Import) changes the motion files at once: closing the dialog without OK (Cancel or the close
        // box) reads the model's motions again from the folder, and the next run makes the files of the motion left
        [Fact]
        public void ClosingAfterADeleteRereadsTheMotionsForTheNextRun()
        {
            string root = Path.Combine(Path.GetTempPath(), "gmc" + Guid.NewGuid().ToString("N"));
            var doc = ImportedMotions(root);
            // Motion A's folder is removed, as a Delete leaves it.
            Directory.Delete(Path.Combine(root, "Bin1", "EQA", "A"), true);
            var window = (GroundInputMotions)RuntimeHelpers.GetUninitializedObject(typeof(GroundInputMotions));
            window.msbDoc = doc;
            // Marks the motion files as changed, the state a Delete leaves, so closing reads the
            // folder again.
            typeof(GroundInputMotions).GetField("m_blMotionsChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, true);
            // Called as the close event would call it, with sender and args null.
            typeof(GroundInputMotions).GetMethod("Window_Closed", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
            string previous = Directory.GetCurrentDirectory();
            // CreateMotionFiles writes into the current directory, here a run folder inside the
            // temporary root.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(root, "run")).FullName);
            // Only selected motions get files, and acc_value.txt must not be empty.
            bool made = Enumerable.Range(0, doc.m_intMultiMotion_numMotions).Where(i => doc.m_intMultiMotionMotion_Selected[i] == 1)
                .All(i => new AnalysisEngine { msbDoc = doc }.CreateMotionFiles(i)) && File.ReadAllLines("acc_value.txt").Length > 0;
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(root, true);

            Assert.Equal(1, doc.m_intMultiMotion_numMotions);
            Assert.EndsWith("B", doc.m_strArrMultiMotion_motionDirs[0]);
            Assert.True(made);
        }

        // The sample displacement-history info file as SoilSpringTimeHistoryInputLayout writes it ("<set>  <dt> <npts>"),
        // read back by ReadDispHistInfoFile (blank lines skipped); a line it cannot read makes it fail
        [Fact]
        public void DisplacementHistoryInfoFileIsReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dh" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var doc = new DormeRexDoc();
            doc.InitVariables(true);
            doc.m_strFileName = "M";
            doc.m_strModelFolder = folder;
            doc.CreateDispHistFilenameFormat();
            string info = doc.m_strModelFolder + "\\" + doc.m_strFileName + doc.m_strFileNameSfx + "\\" + doc.m_strFileName + doc.m_strDispHistFolderExt + "\\" + doc.m_strDispHistInfoFile;
            // Two sets with a blank line between them; each line holds the set number, dt and the
            // point count.
            File.WriteAllText(info, String.Format(doc.m_strDispHistSetNumber, 1) + "  0.01 500\n\n" + String.Format(doc.m_strDispHistSetNumber, 2) + "  0.005 2000\n");

            Assert.True(doc.ReadDispHistInfoFile());
            Assert.Equal(2, doc.m_lstDispHistInfo.Count);
            Assert.Equal(String.Format(doc.m_strDispHistSetNumber, 2), doc.m_lstDispHistInfo[1].SetNumber);
            Assert.Equal(0.005, doc.m_lstDispHistInfo[1].TimeStep);
            Assert.Equal(2000, doc.m_lstDispHistInfo[1].NumberOfPoints);

            // Only two fields, with no point count.
            File.WriteAllText(info, "S1 0.01\n");
            Assert.False(doc.ReadDispHistInfoFile());
            File.Delete(info);
            Directory.Delete(folder, true);
        }

        // Time-history functions ("t x y z" rows) written as TimeHistFunc<i>_{tim,x,y,z}.txt: a first time other than 0 gets a
        // point near the origin in front; the last segment is extended along its slope; a single row is scaled by 1000
        [Fact]
        public void TimeHistoryFunctionFilesExtendTheRecord()
        {
            string previous = Directory.GetCurrentDirectory();
            string folder = Path.Combine(Path.GetTempPath(), "thf" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The files are written to the current directory, which is restored in finally.
            Directory.SetCurrentDirectory(folder);
            var doc = new DormeRexDoc();
            doc.InitVariables(true);
            doc.m_lstTimeHistoryFunctions.Clear();
            // The first function starts at t = 0.5. The second is a single row at t = 0.
            doc.m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION { Function = "0.5 1 2 3\r\n1.0 3 2 -1" });
            doc.m_lstTimeHistoryFunctions.Add(new TIMEHISTORYFUNCTION { Function = "0 1 1 1" });
            try
            {
                new AnalysisEngine { msbDoc = doc }.CreateTimeHistoryInputFiles();
                double[] Read(string f) => File.ReadAllLines(f).Select(double.Parse).ToArray();
                double[] t = Read("TimeHistFunc0_tim.txt"), x = Read("TimeHistFunc0_x.txt"), z = Read("TimeHistFunc0_z.txt");
                // The front point is the first row times 1e-6: (0.5e-6, 1e-6).
                Assert.Equal(new[] { 0.5e-6, 0.5, 1.0 }, t.Take(3));
                Assert.Equal(new[] { 1e-6, 1, 3 }, x.Take(3));
                // Last segment slopes: x is (3 - 1) / 0.5 = 4 and z is (-1 - 3) / 0.5 = -8.
                Assert.Equal(4.0, (x[3] - x[2]) / (t[3] - t[2]), 6);
                Assert.Equal(-8.0, (z[3] - z[2]) / (t[3] - t[2]), 6);
                // A single row is written twice, the copy times 1000: time stays 0 and y goes from
                // 1 to 1000.
                Assert.Equal(new[] { 0.0, 0.0 }, Read("TimeHistFunc1_tim.txt"));
                Assert.Equal(new[] { 1.0, 1000.0 }, Read("TimeHistFunc1_y.txt"));
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }
        }
    }
}
