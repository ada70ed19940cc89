using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace DormeRex.Tests
{
    // Each analysis writes its OpenSees input with CreateOpenSeesInputFiles, the solver (here its stand-in) runs it,
    // and the program's readers read the files back.
    public class AnalysisRunTests : IDisposable
    {
        private readonly string folder = Directory.CreateTempSubdirectory("run").FullName;
        private readonly string previous = Directory.GetCurrentDirectory();

        public AnalysisRunTests() { Directory.SetCurrentDirectory(folder); }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }

        private static AnalysisEngine SmallBridge(int feaType)
        {
            var doc = new DormeRexDoc { m_intNumberOfSpans = 2, m_intNumberOfColumns = 1, m_intFEAType = feaType };
            Assert.True(new FiniteElementMesh { msbDoc = doc }.CreateFiniteElementMesh());
            return new AnalysisEngine { msbDoc = doc, abutmentModels = new AbutmentModels { msbDoc = doc } };
        }

        private void Solve(string name)
        {
            var start = new ProcessStartInfo(Path.Combine(AppContext.BaseDirectory, "openSees.exe"), name + ".tcl")
            {
                WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true
            };
            using var solver = Process.Start(start);
            string errors = solver.StandardError.ReadToEnd();
            solver.WaitForExit();
            Assert.True(solver.ExitCode == 0, errors + File.ReadAllText(name + ".log"));
        }

        private static string[][] Rows(string file) =>
            File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();

        [Fact]
        public void ModeShapeQuickCheckWritesFrequenciesAndModeShapes()
        {
            var engine = SmallBridge(1);
            var doc = engine.msbDoc;
            Assert.True(engine.CreateOpenSeesInputFiles(doc.QuickCheckModeShapeFlag, "ModeShape"));
            Solve("ModeShape");

            var frequencies = Rows("ModeShape.frq");
            Assert.Equal(doc.m_intNumberOfNaturalFrequencies, frequencies.Length);
            Assert.All(frequencies, f => Assert.True(double.Parse(f[0]) > 0));
            Assert.Equal(3 * doc.m_intNumBeamNodes, Rows("ModeShape.eig1")[0].Length);
        }
    }
}
