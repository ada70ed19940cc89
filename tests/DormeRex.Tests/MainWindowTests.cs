using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using OxyPlot;
using OxyPlot.Series;
using Xunit;

namespace DormeRex.Tests
{
    /// <summary>
    /// Relative paths in these tests resolve under folder; the opening test asserts this for the
    /// model path.
    /// </summary>
    public class MainWindowTests : InTemporaryFolder
    {
        // a Word session for the report: every member answers null
        public class NoWord : DispatchProxy { protected override object Invoke(MethodInfo m, object[] a) => null; }

        /// <summary>
        /// Builds the window without running its constructor, so no WPF control exists and every
        /// field is null or zero except msbDoc and the named ones. msbDoc must be a public instance
        /// field, since GetField gets no flags. A misspelled name makes GetField return null, and
        /// SetValue then throws.
        /// </summary>
        private static T Window<T>(DormeRexDoc doc, params (string, object)[] fields)
        {
            var window = (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
            typeof(T).GetField("msbDoc").SetValue(window, doc);
            foreach (var (name, value) in fields)
                typeof(T).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, value);
            return window;
        }

        private static void Call(object window, string method, params object[] args)
        {
            // A method name that does not resolve makes GetMethod return null, so this throws
            // outside the catch and fails the test. An overloaded name throws
            // AmbiguousMatchException. Anything thrown inside the method is swallowed, so callers
            // judge the outcome by the files and fields it leaves.
            try { window.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, args); }
            catch (TargetInvocationException) { } // a message box or control (a WPF call) throws here
        }
        // The model as the .msb file holds it: the strings TransferToParam writes.
        private static string[] Saved(DormeRexDoc doc)
        {
            new TransferParams { msbDoc = doc }.TransferToParam();
            // Copied because the same doc is saved again after the round trip; the copy keeps the
            // US strings apart from that second write.
            return (string[])doc.m_strParam.Clone();
        }

        // rbtEnglishUnits_Click / rbtSIUnits_Click set m_intUnit and call SwitchUnitSystem: US -> SI -> US (a new model is in US units) gives the model back,
        // a bent with no soil-spring depths included (what follows its springs, the abutment gap, is converted both ways).
        [Fact]
        public void SwitchingUnitsToSIAndBackRestoresTheModel()
        {
            var doc = new DormeRexDoc();
            doc.m_strArrSoilSpringDepths[1] = "";
            string[] us = Saved(doc);
            double span = doc.m_dbSpanLength, gap = doc.m_dbLongitudinalGap;

            // 0 has SwitchUnitSystem convert to SI and 1 below converts back to US; the assertions
            // after each call pin the direction.
            doc.m_intUnit = 0;
            doc.SwitchUnitSystem();
            Assert.Equal(span * doc.ftTom, doc.m_dbSpanLength, 9);
            Assert.Equal(gap * doc.inTom, doc.m_dbLongitudinalGap, 9);
            doc.m_intUnit = 1;
            doc.SwitchUnitSystem();
            // Only the gap is checked directly on the way back; the span and every other parameter
            // are covered by the comparison of saved strings below.
            Assert.Equal(gap, doc.m_dbLongitudinalGap, 9);

            string[] back = Saved(doc);
            for (int i = 0; i < us.Length; i++)
            {
                // Equal strings need no parsing. Only differing entries are compared token by
                // token, since the float round trip can change the last digits.
                if (us[i] == back[i])
                    continue;
                // A null separator splits on any white space. Every token of a differing entry
                // must parse as an invariant-culture double, or Parse throws and the test fails.
                string[] a = us[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries), b = back[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(a.Length, b.Length);
                for (int k = 0; k < a.Length; k++)
                {
                    double x = double.Parse(a[k], CultureInfo.InvariantCulture), y = double.Parse(b[k], CultureInfo.InvariantCulture);
                    // The tolerance is relative (1e-9) for |x| ≥ 1 and absolute (1e-9) below that:
                    // x = 250 allows 2.5e-7, while x = 0.02 allows 1e-9.
                    Assert.True(Math.Abs(x - y) <= 1e-9 * Math.Max(1.0, Math.Abs(x)), $"parameter {i}: US '{a[k]}', after SI and back '{b[k]}'");
                }
            }
        }

        // Menu 'OpenSees Tcl Input Files' (mnuAnalysisInputFiles_Click) shows <m_strModelWorkingFolder>_brfiles\<m_strWorkingFilename>.tcl,
        // which GetWorkingFolder points at the model's own run or at the run of the motion on display.
        [Fact]
        public void InputFilesAreThoseOfTheModelRunOrOfTheMotionOnDisplay()
        {
            var doc = new DormeRexDoc();
            var engine = new AnalysisEngine { msbDoc = doc };
            doc.m_strFileName = "Bridge";
            // With type 0, the folder and the filename both equal the file name, with no suffix.
            doc.m_intFEAType = 0;
            Assert.True(engine.GetWorkingFolder());
            Assert.Equal("Bridge", doc.m_strModelWorkingFolder);
            Assert.Equal("Bridge", doc.m_strWorkingFilename);

            doc.m_intFEAType = 2;
            // These collections exist on a new DormeRexDoc. Index 1 of each names the displayed
            // motion's bin, earthquake and motion, giving Bin2, Eq2 and M2.
            doc.m_strArrMultiMotion_binNames.AddRange(new[] { "Bin1", "Bin2" });
            doc.m_strArrMultiMotion_earthquakeNames.AddRange(new[] { "Eq1", "Eq2" });
            doc.m_strArrMultiMotion_motionNames.AddRange(new[] { "M1", "M2" });
            doc.m_intMultiMotionMotion_Selected = new[] { 0, 1 };
            doc.m_intMultiMotion_currDisplayedMotion = 1;
            Assert.True(engine.GetWorkingFolder());
            Assert.Equal("Bridge_brfiles\\Bin2\\Eq2\\M2", doc.m_strModelWorkingFolder);
            Assert.Equal("M2", doc.m_strWorkingFilename);
        }

        // Report figures (createGNUPLOTepsMultiLines writes <base>.dat and the gnuplot script <base>.gp before it runs gnuplot):
        // the ESA figure's lines have one point each and are drawn as points; BridgeEDP's "Add Figure to Report" gives the
        // lines it plots (bin scatter, fit, damage-state lines whose title may be unset), shorter lines padded, and draws the bins,
        // which the window shows as markers only, as points.
        [Fact]
        public void ReportFiguresHoldWhatTheWindowsPlot()
        {
            // Word and its document are proxies whose every member returns null, so the report
            // step runs without Word. The model folder "." puts the figure files in the current
            // directory, where they are searched for below.
            var doc = new DormeRexDoc { m_strFileName = "Bridge", m_strModelFolder = ".", m_strReportFileFullPath = "Bridge.docx",
                m_oWord = DispatchProxy.Create<_Application, NoWord>(), m_oDoc = DispatchProxy.Create<_Document, NoWord>() };
            var main = Window<DormeRexMainWindow>(doc);
            // Invoked directly rather than through Call, so an exception in the ESA figure fails
            // the test. The data is two lines of one point each: (1, 2) and (3, 4).
            typeof(DormeRexMainWindow).GetMethod("createGNUPLOTepsMultiLines").Invoke(main,
                new object[] { new double[2, 1, 2] { { { 1, 2 } }, { { 3, 4 } } }, new[] { "M1", "M2" }, 2, 1, new[] { "x", "y" }, "ESA", false, true, null });
            // GetFiles searches the top directory only; exactly one script exists after the first
            // figure.
            string[] gp = Directory.GetFiles(".", "*.gp").Select(File.ReadAllText).ToArray();
            Assert.Contains("with points", Assert.Single(gp));
            Assert.DoesNotContain("with lines", gp[0]);

            Directory.CreateDirectory(".\\Bridge" + doc.m_strFileNameSfx);
            // A zero stroke is how the window shows the bin as markers only. The third line has no
            // title, and m_lineTitle below is all null.
            var lines = new[] { new LineSeries { Title = "Bin1", StrokeThickness = 0 }, new LineSeries { Title = "Mean" }, new LineSeries() };
            lines[0].Points.AddRange(new[] { new DataPoint(0.1, 0.2), new DataPoint(0.3, 0.4), new DataPoint(0.5, 0.6) });
            lines[1].Points.AddRange(new[] { new DataPoint(0.1, 0.2), new DataPoint(0.5, 0.6) });
            // A vertical line at x = 0.4, made of two points.
            lines[2].Points.AddRange(new[] { new DataPoint(0.4, 0.6), new DataPoint(0.4, 0.2) });
            // Called with a null sender and null args; anything the handler throws is swallowed,
            // so the files it wrote are what get checked.
            Call(Window<BridgeEDP>(doc, ("mainWindow", main), ("binLines", lines), ("m_numLines", 3), ("m_lineTitle", new string[3]),
                ("m_axisLabel", new[] { "Drift", "PGA (g)" }), ("m_figTitle", "EDP")), "btnAddFigureToReport_Click", null, null);
            // The new script is the one whose text differs from the ESA script, and exactly one
            // must.
            string script = Assert.Single(Directory.GetFiles(".", "*.gp"), f => !gp.Contains(File.ReadAllText(f)));
            Assert.Contains("with points pt 7 ps 2 lw 2 title 'Bin1'", File.ReadAllText(script));
            // These are the two line series: the fit and the untitled line.
            Assert.Equal(2, Regex.Matches(File.ReadAllText(script), "with lines").Count);
            // Blocks are split on two blank lines, gnuplot's separator between data sets. The
            // split assumes LF line ends.
            var blocks = File.ReadAllText(Path.ChangeExtension(script, ".dat")).Split("\n\n\n");
            Assert.Equal(new[] { "0.1 0.2", "0.3 0.4", "0.5 0.6" }, blocks[0].Split('\n'));
            // The fit's two points are padded with NaN up to the three of the longest line.
            Assert.Equal(new[] { "0.1 0.2", "0.5 0.6", "NaN NaN" }, blocks[1].Split('\n'));
        }

        // File > Export on a saved model that was never run: each writer makes <name>_brfiles and writes <name>_brfiles\<name>.<ext>;
        // SAP2000 is reached from its menu item, and its header gives the SI model's units.
        [Fact]
        public void ExportWritesIntoTheModelFolderOfAModelNeverRun()
        {
            // a model SAP2000 export accepts: mode shapes, linear columns, no soil springs, elastic abutments
            var doc = new DormeRexDoc { m_strFileName = "Bridge", m_strModelFolder = folder, m_intNumberOfSpans = 2, m_intNumberOfColumns = 1,
                m_intFEAType = 1, m_intFoundationType = 0, m_intAbutmentModelType = 0, m_intUnit = 0 };
            // With m_intUnit 0, this converts to SI, as in the round-trip test; the .s2k header
            // below is checked for SI units.
            doc.SwitchUnitSystem();   // an SI model
            doc.m_lstSections.ForEach(s => s.m_blLinearColumn = true);
            // The exports read the mesh, so it is built first. A failed export would show only as
            // a missing file, since Call swallows exceptions.
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            var main = Window<DormeRexMainWindow>(doc);
            foreach (string menu in new[] { "AutoCAD", "GiD", "Matlab", "SAP2000" })
                Call(main, "mnuExport" + menu + "_Click", null, null);
            Assert.True(Directory.Exists("Bridge_brfiles"));
            foreach (string ext in new[] { "dxf", "msh", "m", "s2k" })
                Assert.NotEmpty(File.ReadAllText("Bridge_brfiles\\Bridge." + ext));
            Assert.Contains("CurrUnits=\"KN, m, C\"", File.ReadAllText("Bridge_brfiles\\Bridge.s2k"));
        }

        // SAP2000 export of a model on a foundation matrix: each column base's coupled joint spring takes the matrix's
        // eight terms in their places (K8 couples U2 and R1, K7 U1 and R2), and the pinned top link releases its rotations
        [Fact]
        public void SAP2000ExportGivesTheColumnBaseSpringTheFoundationMatrix()
        {
            var doc = new DormeRexDoc { m_strFileName = "Bridge", m_strModelFolder = folder, m_intNumberOfSpans = 2, m_intNumberOfColumns = 1,
                m_intFEAType = 1, m_intFoundationType = 2, m_intAbutmentModelType = 0 };
            doc.m_lstSections.ForEach(s => s.m_blLinearColumn = true);
            // Single throws unless exactly one matrix carries the uniform name.
            var k = doc.m_lstFoundationMatrices.Single(m => m.m_strName == doc.m_strUniformFoundationMatrixName);
            (k.m_dbK1, k.m_dbK2, k.m_dbK3, k.m_dbK4, k.m_dbK5, k.m_dbK6, k.m_dbK7, k.m_dbK8) = (11, 12, 13, 14, 15, 16, 17, 18);
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            Call(Window<DormeRexMainWindow>(doc), "mnuExportSAP2000_Click", null, null);
            string s2k = File.ReadAllText("Bridge_brfiles\\Bridge.s2k");
            // This is exact text, with three spaces between fields, for the joint of the first
            // base node.
            Assert.Contains($"Joint={doc.m_intMultiSpanBaseNodes[0]}   CoordSys=CSYS2   U1=11   U1U2=0   U2=12   U1U3=0   U2U3=0   U3=13   U1R1=0   U2R1=18   U3R1=0   R1=14"
                + "   U1R2=17   U2R2=0   U3R2=0   R1R2=0   R2=15   U1R3=0   U2R3=0   U3R3=0   R1R3=0   R2R3=0   R3=16", s2k);
            // The zero rotational stiffness is expected in the 'e' format: six decimals and a
            // three-digit exponent.
            Assert.Contains($"Link=RLC   DOF=R2   Fixed=No   RotKE={0.0:e}   RotCE=0", s2k);
        }

        // Opening a model (OpenFile -> SetModelFileName -> UpdateModelDisplay -> OutputReady(true)): a file that fails to
        // read is not left locked; a relative path is stored in full and its folder made current; a multi-support model
        // with no displacement set yet is quietly not ready (the message belongs to the non-quiet path).
        [Fact]
        public void OpeningAModelFromARelativePathOrAFailedRead()
        {
            var doc = new DormeRexDoc();
            var main = Window<DormeRexMainWindow>(doc, ("mainWindowData", new MainWindowData()));
            // BinaryWriter writes a single length-prefixed string, so reading a model from this
            // file fails partway.
            using (var w = new BinaryWriter(File.Create("Broken.msb")))
                w.Write("one string of many");
            Call(main, "OpenFile", "Broken.msb");
            // FileShare.None throws IOException while any handle on the file is open, so this
            // passes only if the failed OpenFile closed it.
            using (File.Open("Broken.msb", FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

            Directory.CreateDirectory("models");
            // The path has a forward slash and a space; the stored full path is checked against
            // folder.
            Call(main, "SetModelFileName", "models/Bridge B.msb");
            Assert.Equal(Path.Combine(folder, "models", "Bridge B.msb"), doc.m_strModelFullPath);
            // The bare name now resolves under models, because the call above made models the
            // current directory.
            Call(main, "SetModelFileName", "Bridge B.msb");
            Assert.Equal(Path.Combine(folder, "models"), doc.m_strModelFolder);
            Assert.Equal(doc.m_strModelFolder, Directory.GetCurrentDirectory());

            doc.m_intFEAType = 3;
            doc.m_blMultiSupport = true;
            // true is the quiet path: the result is false with no message box.
            Assert.False(new AnalysisEngine { msbDoc = doc }.OutputReady(true));
        }
    }
}
