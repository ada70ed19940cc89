using Xunit;

namespace DormeRex.Tests
{
    // Computations the result and dialog windows make on their data, run without the windows.
    public class WindowComputationTests
    {
        // Repair cost = quantity x unit cost: each item's quantity and unit cost swing the total by (mean +/- 1 sigma) x the other.
        [Fact]
        public void TornadoSwingsAreSortedBySize()
        {
            double total;
            var bars = TornadoSwings.Compute(new[] { "deck", "column" }, new[] { 10.0, 2.0 }, new[] { 1.0, 1.0 },
                new[] { 100.0, 500.0 }, new[] { 10.0, 50.0 }, false, "unit cost", out total);

            Assert.Equal(10 * 100 + 2 * 500, total);
            Assert.Equal("column (quantity)", bars[0].Name);
            Assert.Equal(total - 500, bars[0].Low);
            Assert.Equal(total + 500, bars[0].High);
            Assert.Equal(4, bars.Count);
            Assert.True(bars[1].High - bars[1].Low >= bars[2].High - bars[2].Low);
        }

        // Repair time = quantity / production rate; a quantity cannot swing below zero.
        [Fact]
        public void TornadoSwingsOfRepairTimeDivideByTheRate()
        {
            double total;
            var bars = TornadoSwings.Compute(new[] { "joint" }, new[] { 4.0 }, new[] { 6.0 }, new[] { 2.0 }, new[] { 0.0 }, true, "rate", out total);

            Assert.Equal(2.0, total);
            Assert.Single(bars);
            Assert.Equal(0.0, bars[0].Low);
            Assert.Equal(5.0, bars[0].High);
        }

        // The time-history displacement of a bent is its columns' largest drift ratio (%) times the column height.
        [Fact]
        public void TimeHistoryDisplacementOfABentIsItsLargestColumnDrift()
        {
            var drift = new double[1, 4, 2];
            drift[0, 2, 1] = 2.0;
            drift[0, 3, 1] = 1.0;
            drift[0, 1, 1] = 9.0;

            double tha = ESA_THAComparison.THADisplacement(drift, new[] { 10.0, 20.0, 50.0 }, 1, 2, 0, 1);

            Assert.Equal(0.5, tha, 10);
        }

        [Fact]
        public void ResponseDistributionIsTheEmpiricalCumulativeDistribution()
        {
            Assert.Equal(new[] { 1.0, 1.0 / 3, 2.0, 2.0 / 3, 5.0, 1.0 }, ResponseDistribution.Cumulative(new[] { 5.0, 1.0, 2.0 }));
        }

        // The bent cap dialog derives the section of a solid rectangle from its width and height.
        [Fact]
        public void RectangularBentcapSectionFollowsWidthAndHeight()
        {
            var data = new RectangularBentcapData { m_dbBentcapRho = 150, m_intUnit = 1 };
            data.Width = "6";
            data.Height = "4";

            Assert.Equal("24", data.CrossSectionArea);
            Assert.Equal("32", data.HoriMomentOfInertia);
            Assert.Equal("72", data.VertMomentOfInertia);
            Assert.Equal("3.6", data.WeightPerUnitLength);
        }
    }
}
