using System;
using System.Globalization;
using Xunit;

namespace DormeRex.Tests
{
    public class MainWindowTests
    {
        // The model as the .msb file holds it: the strings TransferToParam writes.
        private static string[] Saved(DormeRexDoc doc)
        {
            new TransferParams { msbDoc = doc }.TransferToParam();
            return (string[])doc.m_strParam.Clone();
        }

        // rbtEnglishUnits_Click / rbtSIUnits_Click set m_intUnit and call SwitchUnitSystem: US -> SI -> US (a new model is in US units) gives the model back.
        [Fact]
        public void SwitchingUnitsToSIAndBackRestoresTheModel()
        {
            var doc = new DormeRexDoc();
            string[] us = Saved(doc);
            double span = doc.m_dbSpanLength;

            doc.m_intUnit = 0;
            doc.SwitchUnitSystem();
            Assert.Equal(span * doc.ftTom, doc.m_dbSpanLength, 9);
            doc.m_intUnit = 1;
            doc.SwitchUnitSystem();

            string[] back = Saved(doc);
            for (int i = 0; i < us.Length; i++)
            {
                if (us[i] == back[i])
                    continue;
                string[] a = us[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries), b = back[i].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal(a.Length, b.Length);
                for (int k = 0; k < a.Length; k++)
                {
                    double x = double.Parse(a[k], CultureInfo.InvariantCulture), y = double.Parse(b[k], CultureInfo.InvariantCulture);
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
            doc.m_intFEAType = 0;
            Assert.True(engine.GetWorkingFolder());
            Assert.Equal("Bridge", doc.m_strModelWorkingFolder);
            Assert.Equal("Bridge", doc.m_strWorkingFilename);

            doc.m_intFEAType = 2;
            doc.m_strArrMultiMotion_binNames.AddRange(new[] { "Bin1", "Bin2" });
            doc.m_strArrMultiMotion_earthquakeNames.AddRange(new[] { "Eq1", "Eq2" });
            doc.m_strArrMultiMotion_motionNames.AddRange(new[] { "M1", "M2" });
            doc.m_intMultiMotionMotion_Selected = new[] { 0, 1 };
            doc.m_intMultiMotion_currDisplayedMotion = 1;
            Assert.True(engine.GetWorkingFolder());
            Assert.Equal("Bridge_brfiles\\Bin2\\Eq2\\M2", doc.m_strModelWorkingFolder);
            Assert.Equal("M2", doc.m_strWorkingFilename);
        }
    }
}
