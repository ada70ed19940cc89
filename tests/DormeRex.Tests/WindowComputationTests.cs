using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using OxyPlot;
using Xunit;

namespace DormeRex.Tests
{
    // Computations the result and dialog windows make on their data, run without the windows.
    public class WindowComputationTests
    {
        // Tornado diagram: repair cost = quantity x unit cost, each item's quantity and unit cost swing the total by
        // (mean +/- 1 sigma) x the other, largest swing first; repair time = quantity / production rate, a quantity
        // cannot swing below zero. (TornadoDiagrams.updatePlot reads its radio button first, so it cannot run here.)
        [Fact]
        public void TornadoSwingsOfRepairCostAndTime()
        {
            double total;
            // Total 10 x 100 + 2 x 500 = 2000. The column quantity swings 1 x 500 = 500 and every
            // other item swings 100, so it comes first.
            var bars = TornadoSwings.Compute(new[] { "deck", "column" }, new[] { 10.0, 2.0 }, new[] { 1.0, 1.0 },
                new[] { 100.0, 500.0 }, new[] { 10.0, 50.0 }, false, "unit cost", out total);
            Assert.Equal(10 * 100 + 2 * 500, total);
            Assert.Equal("column (quantity)", bars[0].Name);
            Assert.Equal(total - 500, bars[0].Low);
            Assert.Equal(total + 500, bars[0].High);

            // Time 4 / 2 = 2. The quantity swing gives (4 - 6) / 2 = -1, which is held at 0, and
            // (4 + 6) / 2 = 5. A rate sigma of 0 adds no bar.
            bars = TornadoSwings.Compute(new[] { "joint" }, new[] { 4.0 }, new[] { 6.0 }, new[] { 2.0 }, new[] { 0.0 }, true, "rate", out total);
            Assert.Equal(2.0, total);
            Assert.Single(bars);
            Assert.Equal(0.0, bars[0].Low);
            Assert.Equal(5.0, bars[0].High);
        }

        // The time-history displacement of a bent is its columns' largest drift ratio (%) times the column height, in the ESA
        // demand's unit: m in SI models, inches in US models (heights in ft).
        // (ComparisonESA_THA's only method, Window_Loaded, writes its text block first, so it cannot run here.)
        [Fact]
        public void TimeHistoryDisplacementOfABentIsItsLargestColumnDrift()
        {
            var drift = new double[1, 4, 2];
            drift[0, 2, 1] = 2.0;
            drift[0, 3, 1] = 1.0;
            drift[0, 1, 1] = 9.0;
            double[] heights = { 10.0, 20.0, 50.0 };

            // 0.5 is 1 % of the 50 height. The US call gives the same 0.5 ft in inches, 0.5 x 12 =
            // 6.
            Assert.Equal(0.5, ESA_THAComparison.THADisplacement(drift, heights, 1, 2, 0, 1, 0), 10);
            Assert.Equal(6.0, ESA_THAComparison.THADisplacement(drift, heights, 1, 2, 0, 1, 1), 10);
        }

        // Response distribution: the value of each motion is a column's response in a direction, a column's SRSS, or the
        // left (0-3) or right (4-7) abutment's value in a direction. (updatePlot, which sorts them, reads its combo boxes.)
        [Fact]
        public void ResponseDistributionTakesTheChosenResponseOfEachMotion()
        {
            var doc = new DormeRexDoc { m_dbMaxDriftRatio = new double[1, 2, 4], m_dbMaxDriftRatioSRSS = new double[1, 2], m_dbMaxBearingDisp = new double[1, 8] };
            doc.m_dbMaxDriftRatio[0, 1, 2] = 1.0;
            doc.m_dbMaxDriftRatioSRSS[0, 1] = 2.0;
            doc.m_dbMaxBearingDisp[0, 5] = 3.0;
            // Skipping the constructor builds no window controls. The private methods are reached
            // by reflection.
            var window = (BridgeResponseDistribution)RuntimeHelpers.GetUninitializedObject(typeof(BridgeResponseDistribution));
            window.msbDoc = doc;
            var value = typeof(BridgeResponseDistribution).GetMethod("ResponseValue", BindingFlags.NonPublic | BindingFlags.Instance);

            Assert.Equal(1.0, value.Invoke(window, new object[] { 0, 0, 1, 2 }));
            Assert.Equal(2.0, value.Invoke(window, new object[] { 3, 0, 1, 2 }));
            // Direction 1 of the right abutment reads bearing index 4 + 1 = 5.
            Assert.Equal(3.0, value.Invoke(window, new object[] { 10, 0, 1, 1 }));
        }

        // Peak accelerations, maximum forces and response distribution plot only the motions run: of three motions, the second
        // is unselected and the third unfinished (runDone -1), so one point each, and the distribution is (2, 1) with no (0, p).
        [Fact]
        public void SummaryWindowsPlotOnlyTheMotionsRun()
        {
            var doc = new DormeRexDoc { m_intMultiMotionMotion_Selected = new[] { 1, 0, 1 }, m_intMultiMotion_runDone = new[] { 0, 0, -1 },
                m_dbMaxBridgeAcc = new double[3, 4], m_dbMaxColForces = new double[3, 1, 4], m_dbMaxDriftRatio = new double[3, 1, 4] };
            // Only motion 0 has a PGA, and only motion 0 was both selected and finished.
            var pga = new double[3, 4];
            pga[0, 3] = 0.3;
            doc.m_dbMaxBridgeAcc[0, 3] = 1.0;
            doc.m_dbMaxColForces[0, 0, 3] = 50.0;
            doc.m_dbMaxDriftRatio[0, 0, 3] = 2.0;
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var peak = (BridgePeakAcc)RuntimeHelpers.GetUninitializedObject(typeof(BridgePeakAcc));
            var forces = (BridgeMaxForces)RuntimeHelpers.GetUninitializedObject(typeof(BridgeMaxForces));
            var distribution = (BridgeResponseDistribution)RuntimeHelpers.GetUninitializedObject(typeof(BridgeResponseDistribution));
            peak.msbDoc = forces.msbDoc = distribution.msbDoc = doc;

            var points = (List<DataPoint>)typeof(BridgePeakAcc).GetMethod("MotionPoints", flags).Invoke(peak, new object[] { pga, 0, 3 });
            Assert.Equal(new[] { new DataPoint(0.3, 1.0) }, points);
            points = (List<DataPoint>)typeof(BridgeMaxForces).GetMethod("MotionPoints", flags).Invoke(forces, new object[] { pga, 0, 0, 3 });
            Assert.Equal(new[] { new DataPoint(0.3, 50.0) }, points);
            var values = (double[])typeof(BridgeResponseDistribution).GetMethod("MotionValues", flags).Invoke(distribution, new object[] { 0, 0, 3 });
            Assert.Equal(new[] { 2.0, 1.0 }, ResponseDistribution.Cumulative(values));
        }

        // Springs from the user's t-z and Q-z curves (a bent with depths 0 and 10): the tip spring is the t-z spring of the last
        // depth plus the Q-z curve's end bearing (ratio x displacement). (TransferToPartialListViewForVerticalSprings reads its
        // combo box, so its two computing steps run here.)
        [Fact]
        public void TipSpringAddsTheQzCurve()
        {
            var window = (SoilSprings)RuntimeHelpers.GetUninitializedObject(typeof(SoilSprings));
            window.msbDoc = new DormeRexDoc { m_intUnit = 0 };
            window.m_strUsertz = "0\r\n0.1 10\r\n0.2 20\r\n10\r\n0.1 10\r\n0.2 20";
            window.m_strUserQz = "0.1 5\r\n0.2 10";
            var bent = new SoilSpringBent();
            bent.soilSpringDepths.Add(new SoilSpringDepth { Depth = 0 });
            bent.soilSpringDepths.Add(new SoilSpringDepth { Depth = 10 });
            window.soilSpringBents = new System.Collections.ObjectModel.ObservableCollection<SoilSpringBent> { bent };
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;

            Assert.True((bool)typeof(SoilSprings).GetMethod("CalculateUsertz", flags).Invoke(window, null));
            var springs = (string[])typeof(SoilSprings).GetMethod("CalculateSpringsOLD", flags).Invoke(window, new object[] { 0, 1 });
            // Both depths use the same t-z curve, giving 50 and 100.
            Assert.Equal("0.1 50\r\n0.2 100", springs[0]);
            // The tip adds the Q-z end bearing: 50 + 0.1 x 5 = 50.5 and 100 + 0.2 x 10 = 102.
            Assert.Equal("0.1 50.5\r\n0.2 102", springs[1]);
        }

        // The bent cap dialog derives the section of a solid rectangle from its width and height.
        [Fact]
        public void RectangularBentcapSectionFollowsWidthAndHeight()
        {
            var data = new RectangularBentcapData { m_dbBentcapRho = 150, m_intUnit = 1 };
            data.Width = "6";
            data.Height = "4";

            // 6 x 4 = 24; 6 x 4^3 / 12 = 32; 4 x 6^3 / 12 = 72; 24 x 150 / 1000 = 3.6.
            Assert.Equal("24", data.CrossSectionArea);
            Assert.Equal("32", data.HoriMomentOfInertia);
            Assert.Equal("72", data.VertMomentOfInertia);
            Assert.Equal("3.6", data.WeightPerUnitLength);
        }
    }
}
