using System;
using System.IO;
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
            const double A = 0.5, Av = 0.2, dt = 0.001, g = 980.6;
            int n = 3001;
            string folder = Path.Combine(Path.GetTempPath(), "gm" + Guid.NewGuid().ToString("N"), "Sine");
            Directory.CreateDirectory(folder);
            string[] h = new string[n], v = new string[n];
            for (int i = 0; i < n; i++)
            {
                h[i] = (A * Math.Sin(2 * Math.PI * i * dt)).ToString("R");
                v[i] = (Av * Math.Sin(2 * Math.PI * i * dt)).ToString("R");
            }
            foreach (string c in new[] { "000", "090", "-UP" })
            {
                File.WriteAllLines(Path.Combine(folder, "Sine" + c + ".AT2.data"), c == "-UP" ? v : h);
                File.WriteAllText(Path.Combine(folder, "Sine" + c + ".AT2.info"), "");
            }

            var gm = new GroundMotions { msbDoc = new DormeRexDoc { m_intUnit = 0 } };
            double[,] acc = new double[4, n], vel = new double[4, n], disp = new double[4, n], IM = new double[4, 11];
            Assert.True(gm.CalculateSingleMotionIM(folder, n, dt, new double[] { 1.0, 2.0, 1.0 }, ref acc, ref vel, ref disp, ref IM));
            Directory.Delete(Path.GetDirectoryName(folder), true);

            // PGA = A, PGV = A g T / pi, PGD = A g T / (2 pi) * 3 cycles (drift at the end); transverse scaled by 2
            Assert.Equal(A, IM[0, 0], 6);
            Assert.Equal(2 * A, IM[1, 0], 6);
            Assert.Equal(Av, IM[2, 0], 6);
            Assert.Equal(A * g / Math.PI, IM[0, 1], 0.1);
            Assert.Equal(3 * A * g / (2 * Math.PI), IM[0, 2], 0.5);
            Assert.Equal(Math.Sqrt(5) * A, IM[3, 0], 6);
            // Arias intensity = pi g / 2 * A^2 * duration / 2, reached 5% at t = 0.198 sec and 95% at t = 2.802 sec
            Assert.Equal(Math.PI * g / 2 * A * A * 1.5, IM[0, 5], 0.5);
            Assert.Equal(2.604, IM[0, 3], 0.01);
        }

        [Fact]
        public void StiffOscillatorSpectralAccelerationIsPga()
        {
            double dt = 0.005, g = 980.6, period = 0.01;
            int n = 400;
            double[] acc = new double[n];
            for (int i = 0; i < n; i++)
                acc[i] = 0.3 * Math.Sin(2 * Math.PI * i * dt);
            double[] resp = new double[6];

            new GroundMotions().cdm2(acc, period, dt, n, ref resp, 1.0, 0.05, -1, g);

            double w = 2 * Math.PI / period;
            Assert.Equal(0.3, resp[0] * w * w / g, 0.003);
            Assert.Equal(0.3, resp[2], 0.003);
        }
    }
}
