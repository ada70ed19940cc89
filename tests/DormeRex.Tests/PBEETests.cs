/*
 * Runs the loss model on a small two-span bridge. SmallModel writes intensity, EDP, run-status and
 * time files for four motions in a fresh temporary folder. It then builds a PBEE and, in the order
 * AllocateMemory, CreatePGLabels, ReadPBEEQuantitiesFromFiles, loads or creates its damage-state,
 * repair and unit-cost files. Tests call ComputeRepair, ComputeHazard or ComputeDisaggregation and
 * check sums, normalisations and trends, or edit quantities and read them back. One test runs
 * ReadMiscOutput over a five-motion run so that PBEE reads the .EDP and .RD files that read
 * produced.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Xunit;

namespace DormeRex.Tests
{
    public class PBEETests
    {
        // Two-span bridge, one single-column bent (11 PGs), four analysed motions whose EDPs grow with PGV
        // as the GUI writes them: <name>_brfiles\<name>.IM / .EDP / .RD and the first motion's .tim.
        static PBEE SmallModel()
        {
            // A GUID folder per call keeps each model's files apart, since this class does not
            // derive from InTemporaryFolder; name is an absolute path.
            string name = Path.Combine(Path.GetTempPath(), "pbee" + Guid.NewGuid().ToString("N"), "Bridge");
            var doc = new DormeRexDoc
            {
                m_intUnit = 1, m_strFileName = name, m_strFileNameSfx = "_brfiles", m_intFoundationType = 0,
                m_intNumberOfSpans = 2, m_intEqualSpanLengths = 0, m_dbSpanLength = 100, m_intUniformColumnLayout = 0,
                m_strUniformDeckSectionName = "Deck", m_intTotalNumberOfColumns = 1, m_intColumnSectionNo = new[] { 0 },
                m_intColumnElementSectionNo = new[] { 0 }, m_dbMultiSpanColumnHeights = new[] { 20.0 },
                m_dbAbutmentBearingHeight = 0.2, m_dbLongitudinalGap = 0.1, m_intAbutmentNumberOfBearings = 4,
                m_lstDecks = new List<DECK> { new DECK { m_strName = "Deck", m_dbBoxWidth = 40, m_dbBoxDepth = 6, m_dbBeamDeckWeightPerUnitLength = 10 } },
                m_lstSections = new List<SECTION> { new SECTION { m_dbColumnDiameter = 48, m_dbConcreteUnitWeight = 0.15, m_dbConcreteUnconfinedStrength = 5000,
                    m_dbSteelUnitWeight = 77, m_dbTransverseSteelPercentage = 0.01, m_dbSteelYieldStrength = 60000, m_intLongitudinalBarSizeNumber = 10,
                    m_dbLongitudinalSteelPercentage = 0.02 } },
                m_lstBentMeshData = new List<BENTMESHDATA> { new BENTMESHDATA { NumberOfColumns = 1 } },
                m_lstPileFoundation = Enumerable.Range(0, 3).Select(i => new PILEFOUNDATION { PilecapDimension1 = 10, PilecapDimension2 = 10,
                    PilecapDepth = 4, PileLength = 30, NumberOfPiles = 4, EnlargedPilecapDimension1 = 12, EnlargedPilecapDimension2 = 12,
                    PilecapEmbedmentDepth = 2, IsPipePile = true, CriticalLiquefactionLayerThickness = 100, PileDiameter = 24, Pilefye = 60,
                    AxialForce = 300, YoungsModulus = 29000, MomentOfInertia = 4000, AreaOfLongitudinalReinforcingSteel = 20 }).ToList(),
                m_intMultiMotion_numMotions = 4, m_intMultiMotionMotion_Selected = new[] { 1, 1, 1, 1 },
                m_strArrMultiMotion_binNames = Strings("Bin"), m_strArrMultiMotion_earthquakeNames = Strings("EQ"),
                m_strArrMultiMotion_motionNames = Strings("M"), m_strArrMultiMotion_motionDirs = Strings("C:\\motions\\M"),
            };
            // PGV of the four motions, each twice the one before.
            double[] pgv = { 10, 20, 40, 80 };
            string res = name + "_brfiles\\" + name;
            // Two time lines for the first motion, the last at 20.0.
            Write(name + "_brfiles\\Bin\\EQ\\M_brfiles\\M.tim", "0.01 0\n20.0 0\n");
            // Four motions, each with status 0.
            Write(res + ".RD", "4\n0\n0\n0\n0\n");
            // Each motion gets four lines of eleven copies of its PGV, 16 lines in all.
            Write(res + ".IM", string.Concat(pgv.Select(v => string.Concat(Enumerable.Repeat(string.Join(" ", Enumerable.Repeat(v, 11)) + "\n", 4)))));
            // One line per motion of eleven EDPs, 0.002 × (p + 1) × PGV, 10 % higher for odd k: p
            // 0 gives 0.02 at PGV 10 and 0.044 at PGV 20, p 10 gives 1.936 at PGV 80.
            Write(res + ".EDP", string.Concat(pgv.Select((v, k) => string.Join(" ", Enumerable.Range(0, 11).Select(p => 0.002 * (1 + p) * v * (1 + 0.1 * (k % 2)))) + "\n")));

            // The unit price 156 per deck area is the divisor of the normalised cost checked
            // later.
            var pbee = new PBEE { msbDoc = doc, testPBEE = false, m_dbRepairCostUnitPrice = 156 };
            pbee.AllocateMemory();
            pbee.CreatePGLabels();
            // No quantity files exist yet, so the first test's file-length checks cover the
            // defaults written by this call.
            pbee.ReadPBEEQuantitiesFromFiles();
            return pbee;
        }

        /// <summary>
        /// Four copies, one per motion of SmallModel; callers append more for larger runs.
        /// </summary>
        static StringCollection Strings(string s) { var c = new StringCollection(); for (int i = 0; i < 4; i++) c.Add(s); return c; }

        static void Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void DamageStatesAndRepairsAreComputedAndWritten()
        {
            PBEE pbee = SmallModel();
            string res = pbee.msbDoc.m_strFileName + "_brfiles\\" + pbee.msbDoc.m_strFileName;

            // no quantity files yet: defaults computed from the model and written
            Assert.Equal(12, File.ReadAllLines(res + ".PBEEDS").Length);
            Assert.Equal(45, File.ReadAllLines(res + ".PBEERepair").Length);
            // Default mean of unit cost 0.
            Assert.Equal(165.0, pbee.m_dbPBEEUnitCosts_Mean[0]);
            // Default DS2 median of performance group 2 is expected at twice its DS1 median.
            Assert.Equal(2.0 * pbee.m_dbDS_Lambda[2, 0], pbee.m_dbDS_Lambda[2, 1], 10);

            Assert.True(pbee.ComputeRepair(1));
            // IM range runs from the smallest PGV (10) to the largest (80).
            Assert.Equal(10.0, pbee.m_dbIM[0]);
            Assert.Equal(80.0, pbee.m_dbIM[pbee.m_intNumIM - 1], 10);
            for (int i = 0; i < pbee.m_intNumIM; i++)
            {
                // Summing the expected cost over the 29 repair items and over the 11 performance
                // groups must agree at each IM.
                double cost = Enumerable.Range(0, 29).Sum(q => pbee.ETotalC[q, i]);
                Assert.Equal(cost, Enumerable.Range(0, 11).Sum(p => pbee.ETotalPG[p, i]), 6);
                // Normalised cost as a percentage: 156 × 2 spans × 100 length × 40 width =
                // 1,248,000.
                Assert.Equal(cost / (156 * 2 * 100 * 40) * 100, pbee.E_TCnorm[i], 10);
                // E_RTnorm is the plain sum of the items' repair-time terms.
                Assert.Equal(Enumerable.Range(0, 29).Sum(q => pbee.ETotalPR[q, i]), pbee.E_RTnorm[i], 10);
            }
            // Cost and repair time must rise from the lowest IM to the highest.
            Assert.True(pbee.E_TCnorm[pbee.m_intNumIM - 1] > pbee.E_TCnorm[0]);
            Assert.True(pbee.E_RTnorm[pbee.m_intNumIM - 1] > pbee.E_RTnorm[0]);
            Assert.True(pbee.E_TCarbonnorm[pbee.m_intNumIM - 1] > 0);

            // quantities edited in the windows are written and read back
            pbee.m_dbDS_Lambda[0, 0] = 0.123;
            pbee.m_dbPBEERepair_DS[5, 7] = 4.5;
            pbee.m_dbPBEEUnitCosts_Mean[3] = 77;
            pbee.WritePBEEDamageStatesToFile();
            pbee.WritePBEERepairsToFile();
            pbee.WritePBEEUnitCostsToFile();
            // A fresh PBEE over the same document reads the three files just written instead of
            // producing defaults.
            var again = new PBEE { msbDoc = pbee.msbDoc, testPBEE = false };
            again.AllocateMemory();
            again.ReadPBEEQuantitiesFromFiles();
            Assert.Equal(0.123, again.m_dbDS_Lambda[0, 0]);
            Assert.Equal(4.5, again.m_dbPBEERepair_DS[5, 7]);
            Assert.Equal(77.0, again.m_dbPBEEUnitCosts_Mean[3]);
        }

        // The default repairs of the second abutment's DS4 (row 36) count that abutment's own piles (the PBEE window's default button).
        [Fact]
        public void SecondAbutmentRepairCountsItsOwnPiles()
        {
            PBEE pbee = SmallModel();
            // Foundation index 2 is the second abutment's; 6 piles there against 4 elsewhere shows
            // which foundation the defaults count.
            pbee.msbDoc.m_lstPileFoundation[2].NumberOfPiles = 6;
            pbee.DefaultDamageStatesAndRepairs();
            // Repair column 17 counts the piles and column 16 their length: 6 × 30 / 0.3048 ≈
            // 590.55.
            Assert.Equal(6.0, pbee.m_dbPBEERepair_DS[36, 17]);
            Assert.Equal(6.0 * 30 / 0.3048, pbee.m_dbPBEERepair_DS[36, 16], 10);
        }

        // PBEE right after a run (btnPBEEAnalysis_Click reads the multi-motion results first, as the Response Distribution
        // menu does): the read replaces the old run's .EDP/.RD with this run's, and ComputeRepair leaves out the unselected motion
        // M2 and the unfinished M4 (PGV 5). Drift = the column's DS1 median (set to 1 %) x PGV / 10, so at the first IM (PGV 10) P(DS >= 1) of the column is 1/2.
        // A model saved but never run stops at OutputReady, the check ReadMultiMotion makes before reading.
        [Fact]
        public void PBEEReadsTheEDPsOfTheRunItFollows()
        {
            PBEE pbee = SmallModel();
            DormeRexDoc doc = pbee.msbDoc;
            string[] names = { "M1", "M2", "M3", "M4", "M5" };
            // PGV per motion: M2 is unselected (0) and M4 (5) stops early.
            double[] pgv = { 10, 0, 20, 5, 40 };
            doc.m_intMultiMotion_numMotions = 5;
            doc.m_intMultiMotionMotion_Selected = new[] { 1, 0, 1, 1, 1 };
            doc.m_intMultiMotion_runDone = new int[5];
            doc.m_strArrMultiMotion_motionNames = new StringCollection(); doc.m_strArrMultiMotion_motionNames.AddRange(names);
            doc.m_strArrMultiMotion_motionDirs = new StringCollection(); doc.m_strArrMultiMotion_motionDirs.AddRange(names.Select(m => "C:\\motions\\" + m).ToArray());
            doc.m_strArrMultiMotion_binNames = Strings("Bin"); doc.m_strArrMultiMotion_binNames.Add("Bin");
            doc.m_strArrMultiMotion_earthquakeNames = Strings("EQ"); doc.m_strArrMultiMotion_earthquakeNames.Add("EQ");
            doc.m_intFEAType = 2; doc.m_strModelFolder = Directory.GetCurrentDirectory(); doc.m_dbMultiMotion_TotalTime = 1.0; doc.m_intMultiMotion_ComputeResponseType = 1;
            doc.m_dbOutputInterval = 0.1; doc.m_strUserDefinedDisplacement = "0"; doc.m_intNumColumnElesAboveGrade = 1;
            doc.m_intNumMultiSpanColumnNodes = 3; doc.m_dbEachColumnHeight = new[] { 20.0 };
            double median = 1.0;
            string res = doc.m_strFileName + "_brfiles\\" + doc.m_strFileName;
            // .IM holds blocks for the four selected motions only, skipping index 1; the PGV is
            // the second number of each line.
            Write(res + ".IM", string.Concat(pgv.Where((v, i) => i != 1).Select(v => string.Concat(Enumerable.Repeat("1 " + v + " 1 1 1 1 1 1 1 1 1\n", 4)))));
            for (int i = 0; i < 5; i++)
            {
                string m = doc.m_strFileName + "_brfiles\\Bin\\EQ\\" + names[i] + "_brfiles\\" + names[i];
                // M1's top moves 1 × 10 / 10 / 100 × 20 = 0.2 ft, a 1 % drift; M3 gives 2 %, M4
                // 0.5 %, M5 4 %.
                string top = (median * pgv[i] / 10 / 100 * 20 * doc.ftTom).ToString("R"); // the run in SI, the 20 ft column
                // M4's .tim ends at 0.5 of the 1.0 total time.
                Write(m + ".tim", i == 3 ? "0.5\n" : "0.5\n1.0\n");
                Write(m + ".coldispg", string.Join(" ", Enumerable.Repeat("0", 19)) + "\n");
                Write(m + ".coldisp", "0.5 " + string.Join(" ", Enumerable.Range(0, 18).Select(j => j == 12 ? top : "0")) + "\n1.0 " + string.Join(" ", Enumerable.Repeat("0", 18)) + "\n");
                Write(m + ".abutdg", string.Join(" ", Enumerable.Repeat("0", 19)) + "\n");
                Write(m + ".abutdsp", "1.0 " + string.Join(" ", Enumerable.Repeat("0", 18)) + "\n");
            }
            for (int k = 0; k < 4; k++)
            {
                // The column's DS medians are 1, 2, 4 and 8 %, and each of those damage states has
                // repair quantity 1.
                pbee.m_dbDS_Lambda[0, k] = median * Math.Pow(2, k);
                pbee.m_dbPBEERepair_DS[k, 0] = 1;
            }

            Assert.True(new ReadMiscOutput { msbDoc = doc }.ReadMultiMotionOutput());
            // Five motions; M4's line is −1, and the unselected M2 is 0.
            Assert.Equal(new[] { "5", "0", "0", "0", "-1", "0" }, File.ReadAllLines(res + ".RD"));
            // Four lines, one per selected motion.
            Assert.Equal(4, File.ReadAllLines(res + ".EDP").Length);
            Assert.True(pbee.ComputeRepair(1));
            Assert.Equal(10.0, pbee.m_dbIM[0]);
            // Max IM is 40, and the minimum stays 10 because M4's PGV 5 is left out.
            Assert.Equal(40.0, pbee.m_dbIM[pbee.m_intNumIM - 1], 10);
            Assert.Equal(0.5, pbee.m_dbE_Q[0, 0, 0], 6);

            var never = new DormeRexDoc { m_strFileName = "Never", m_strModelFolder = Directory.GetCurrentDirectory(), m_intFEAType = 2,
                m_intMultiMotion_numMotions = 1, m_intMultiMotionMotion_Selected = new[] { 1 }, m_intMultiMotionMotion_numOfSelected = 1,
                m_strArrMultiMotion_binNames = new StringCollection { "Bin" }, m_strArrMultiMotion_earthquakeNames = new StringCollection { "EQ" },
                m_strArrMultiMotion_motionNames = new StringCollection { "M1" }, m_strArrMultiMotion_motionDirs = new StringCollection { "C:\\motions\\M1" } };
            // Never has no result files written in this test, so the check fails.
            Assert.False(new AnalysisEngine { msbDoc = never }.OutputReady(true));
        }

        [Fact]
        public void HazardFitsTheThreeHazardLevels()
        {
            PBEE pbee = SmallModel();
            // Hazard levels in PGV for 10 %, 5 % and 2 % in 50 years.
            pbee.m_dbHazardLevel10Percent = 10;
            pbee.m_dbHazardLevel5Percent = 40;
            pbee.m_dbHazardLevel2Percent = 80;
            pbee.m_dbHazardInterval = 50;
            Assert.True(pbee.ComputeHazard(1));
            // annual rate of each level (10%, 5%, 2% in 50 years); the power-law fit passes near them
            Assert.Equal(1 - Math.Pow(0.9, 1.0 / 50), pbee.P1org[0], 12);
            // Trace: 1 − 0.9^(1/50) ≈ 0.002105 and 1 − 0.98^(1/50) ≈ 0.000404 per year.
            Assert.Equal(1 - Math.Pow(0.98, 1.0 / 50), pbee.P1org[2], 12);
            // The fit only needs to come within a factor of 2 of the 10 % level.
            Assert.InRange(pbee.vfit[0] / pbee.P1org[0], 0.5, 2.0);
            // exceedance rate of the loss falls as the loss grows; mean annual loss is positive
            for (int i = 1; i < pbee.m_intNumDV; i++)
                Assert.True(pbee.newHaz[i] <= pbee.newHaz[i - 1]);
            Assert.True(pbee.m_dbMeanTotal > 0);
        }

        // The Disaggregation window's shares at one IM: each performance group's and each repair item's part of the loss there.
        [Fact]
        public void DisaggregationSharesTheLossAtTheChosenIM()
        {
            PBEE pbee = SmallModel();
            Assert.True(pbee.ComputeRepair(1));
            // The middle IM index; its value is the IM passed to the disaggregation.
            int k = pbee.m_intNumIM / 2;
            double im = pbee.m_dbIM[k];

            Assert.True(pbee.ComputeDisaggregation(1, im));

            double total = Enumerable.Range(0, 11).Sum(p => pbee.ETotalPG[p, k]);
            for (int p = 0; p < 11; p++)
                Assert.Equal(pbee.ETotalPG[p, k] / total, pbee.Disagg[0, p], 8);
            // Item contributions to cost and to repair time each sum to 1.
            Assert.Equal(1.0, Enumerable.Range(0, 29).Sum(q => pbee.DisaggCostContri[0, q]), 8);
            Assert.Equal(1.0, Enumerable.Range(0, 29).Sum(q => pbee.DisaggTimeContri[0, q]), 8);
        }
    }
}
