using System;

namespace DormeRex
{
    // Intensity measures of the input ground motions and elastic response spectra (central difference method)
    public class GroundMotions
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow mainWindow;
        public AnalysisEngine analysisEngine;

        // Read a motion's three components (longitudinal, transverse, vertical) from its folder, scale them, integrate
        // velocity and displacement, and fill IM[direction, measure].
        // Rows: 0 longitudinal, 1 transverse, 2 vertical, 3 horizontal SRSS of rows 0 and 1.
        // Measures: 0 PGA, 1 PGV, 2 PGD, 3 D(5-95), 4 CAV, 5 Arias intensity, then at period 1 sec and 5% damping:
        // 6 SA, 7 SV, 8 SD, 9 PSA, 10 PSV.
        public bool CalculateSingleMotionIM(string motionFolder, int numPoints, double timeStep, double[] scaleFactors,
            ref double[,] acc, ref double[,] vel, ref double[,] disp, ref double[,] IM)
        {
            if (!msbDoc.CalculateSingleMotionDisp(motionFolder, numPoints, timeStep, scaleFactors, ref acc, ref vel, ref disp))
                return false;

            double gravity = 980.6;
            if (msbDoc.m_intUnit == 1)
                gravity = 386.4;
            double period = 1.0;
            double omega = 2.0 * Math.PI / period;
            double[] x = new double[numPoints];
            double[] arias = new double[numPoints];
            double[] resp = new double[6];
            int i, j, k;

            for (j = 0; j < numPoints; j++)
            {
                acc[3, j] = Math.Sqrt(acc[0, j] * acc[0, j] + acc[1, j] * acc[1, j]);
                vel[3, j] = Math.Sqrt(vel[0, j] * vel[0, j] + vel[1, j] * vel[1, j]);
                disp[3, j] = Math.Sqrt(disp[0, j] * disp[0, j] + disp[1, j] * disp[1, j]);
            }

            for (i = 0; i < 3; i++)
            {
                double pga = 0.0, pgv = 0.0, pgd = 0.0, cav = 0.0;
                for (j = 0; j < numPoints; j++)
                {
                    x[j] = acc[i, j];
                    pga = Math.Max(pga, Math.Abs(acc[i, j]));
                    pgv = Math.Max(pgv, Math.Abs(vel[i, j]));
                    pgd = Math.Max(pgd, Math.Abs(disp[i, j]));
                    if (j > 0)
                    {
                        cav += (Math.Abs(acc[i, j - 1]) + Math.Abs(acc[i, j])) * gravity * timeStep / 2;
                        arias[j] = arias[j - 1] + (acc[i, j - 1] * acc[i, j - 1] + acc[i, j] * acc[i, j]) * timeStep / 2 * Math.PI * gravity / 2;
                    }
                }

                // significant duration: time between 5% and 95% of the Arias intensity
                int j05 = 0, j95 = 0;
                double total = numPoints > 0 ? arias[numPoints - 1] : 0.0;
                while (j05 < numPoints - 1 && arias[j05] < 0.05 * total) j05++;
                while (j95 < numPoints - 1 && arias[j95] < 0.95 * total) j95++;

                cdm2(x, period, timeStep, numPoints, ref resp, 1.0, 0.05, -1.0, gravity);

                IM[i, 0] = pga;
                IM[i, 1] = pgv;
                IM[i, 2] = pgd;
                IM[i, 3] = (j95 - j05) * timeStep;
                IM[i, 4] = cav;
                IM[i, 5] = total;
                IM[i, 6] = resp[2];
                IM[i, 7] = resp[1];
                IM[i, 8] = resp[0];
                IM[i, 9] = resp[0] * omega * omega / gravity;
                IM[i, 10] = resp[0] * omega;
            }
            for (k = 0; k < 11; k++)
            {
                IM[3, k] = Math.Sqrt(IM[0, k] * IM[0, k] + IM[1, k] * IM[1, k]);
            }
            return true;
        }

        // Intensity measures of every selected motion of the multi-motion set, into msbDoc.m_dbPGA[motion, row] etc.
        public void CalculateMultiMotionIM()
        {
            int numMotions = msbDoc.m_intMultiMotion_numMotions;
            msbDoc.m_dbPGA = new double[numMotions, 4];
            msbDoc.m_dbPGV = new double[numMotions, 4];
            msbDoc.m_dbPGD = new double[numMotions, 4];
            msbDoc.m_dbSMD = new double[numMotions, 4];
            msbDoc.m_dbCAV = new double[numMotions, 4];
            msbDoc.m_dbAriasBracketed = new double[numMotions, 4];
            msbDoc.m_dbSa = new double[numMotions, 4];
            msbDoc.m_dbSv = new double[numMotions, 4];
            msbDoc.m_dbSd = new double[numMotions, 4];
            msbDoc.m_dbPSa = new double[numMotions, 4];
            msbDoc.m_dbPSv = new double[numMotions, 4];

            double[] scaleFactors = new double[] { msbDoc.m_dbScaleFactor, msbDoc.m_dbScaleFactorY, msbDoc.m_dbScaleFactorZ };

            for (int i = 0; i < numMotions; i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] == 0)
                    continue;

                int numPoints = msbDoc.m_intMultiMotionMotion_numOfPoints[i];
                double[,] acc = new double[4, numPoints];
                double[,] vel = new double[4, numPoints];
                double[,] disp = new double[4, numPoints];
                double[,] IM = new double[4, 11];
                CalculateSingleMotionIM(msbDoc.m_strArrMultiMotion_motionDirs[i], numPoints, msbDoc.m_dbMultiMotionMotion_timeStep[i],
                    scaleFactors, ref acc, ref vel, ref disp, ref IM);

                for (int j = 0; j < 4; j++)
                {
                    msbDoc.m_dbPGA[i, j] = IM[j, 0];
                    msbDoc.m_dbPGV[i, j] = IM[j, 1];
                    msbDoc.m_dbPGD[i, j] = IM[j, 2];
                    msbDoc.m_dbSMD[i, j] = IM[j, 3];
                    msbDoc.m_dbCAV[i, j] = IM[j, 4];
                    msbDoc.m_dbAriasBracketed[i, j] = IM[j, 5];
                    msbDoc.m_dbSa[i, j] = IM[j, 6];
                    msbDoc.m_dbSv[i, j] = IM[j, 7];
                    msbDoc.m_dbSd[i, j] = IM[j, 8];
                    msbDoc.m_dbPSa[i, j] = IM[j, 9];
                    msbDoc.m_dbPSv[i, j] = IM[j, 10];
                }
            }
        }

        // Response of a damped single-degree-of-freedom oscillator to the ground acceleration acc[0..n-1] (in g, step dt)
        // by the central difference method: m u'' + c u' + k u = loadFactor * m * acc * gravity, at rest at the start,
        // k = m (2 pi / period)^2, c = 2 damping m (2 pi / period). The step dt is divided (ground acceleration
        // interpolated linearly) so that each step is at most period / 10 and the method stays stable.
        // resp[0]: peak relative displacement, resp[1]: peak relative velocity, resp[2]: peak absolute acceleration (g).
        public void cdm2(double[] acc, double period, double dt, int n, ref double[] resp, double mass, double damping, double loadFactor, double gravity)
        {
            int nsub = Math.Max(1, (int)Math.Ceiling(10.0 * dt / period));
            double h = dt / nsub;
            double omega = 2.0 * Math.PI / period;
            double k = mass * omega * omega;
            double c = 2.0 * damping * mass * omega;
            double kHat = mass / (h * h) + c / (2.0 * h);
            double a = mass / (h * h) - c / (2.0 * h);
            double b = k - 2.0 * mass / (h * h);

            double p = loadFactor * mass * acc[0] * gravity;
            double u = 0.0;
            double uPrev = h * h / 2.0 * p / mass;
            double uNext, v, at, ag;
            int numSteps = (n - 1) * nsub;

            resp[0] = 0.0;
            resp[1] = 0.0;
            resp[2] = 0.0;
            for (int s = 0; s <= numSteps; s++)
            {
                int i = s / nsub;
                ag = (i < n - 1) ? acc[i] + (acc[i + 1] - acc[i]) * (s - i * nsub) / nsub : acc[n - 1];
                p = loadFactor * mass * ag * gravity;
                uNext = (p - a * uPrev - b * u) / kHat;
                v = (uNext - uPrev) / (2.0 * h);
                at = (c * v + k * u) / mass / gravity;

                resp[0] = Math.Max(resp[0], Math.Abs(u));
                resp[1] = Math.Max(resp[1], Math.Abs(v));
                resp[2] = Math.Max(resp[2], Math.Abs(at));

                uPrev = u;
                u = uNext;
            }
        }
    }
}
