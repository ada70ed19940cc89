/*
 * Turns the results of the analysed ground motions into expected repair cost, repair time and
 * carbon over a range of IM levels, and keeps the PBEE inputs in files. ComputeRepair reads the
 * .IM, .EDP and .RD result files and fits EDP against IM for each performance group. It combines
 * that fit with the damage-state fragilities and repair quantities into moments per quantity, then
 * prices them with unit costs, production rates and emission factors. The Read methods load damage
 * states, repairs and three mean/standard deviation tables. Where a file is missing or the wrong
 * size, they fall back to the Default methods, which rebuild the values and write the files again.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;

namespace DormeRex
{
    public partial class PBEE
    {
        // Repair cost, repair time and carbon footprint for each IM level (PEER PBEE):
        // EDP|IM lognormal (power-law fit of the analysed motions) -> P(DS|IM) from the lognormal
        // fragilities -> expected repair quantities -> cost (unit costs), time (production rates, CWD),
        // carbon (emission factors, t-CO2 per million $ of repair cost)
        public bool ComputeRepair(int IM)
        {
            int i, j, k, p, q;
            m_intCurrCalcIM = IM;

            if (!FEResultAvailable())
            {
                ShowPBEEWarning("The analysis results are not available! Please run the analysis of the ground motions first.");
                return false;
            }

            // IM of each motion (SRSS line, as in BridgeEDP), EDP of each motion, run status of each motion
            string strPath = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName;
            List<double> lstIM = new List<double>();
            List<double[]> lstEDP = new List<double[]>();
            try
            {
                // Blank lines are dropped from .IM and .EDP so that lines can be indexed by
                // selected motion; .RD is read as is and indexed by motion number.
                string[] strIMLines = File.ReadAllLines(strPath + ".IM").Where(line1 => line1.Trim().Length > 0).ToArray();
                string[] strEDPLines = File.ReadAllLines(strPath + ".EDP").Where(line1 => line1.Trim().Length > 0).ToArray();
                string[] strRDLines = File.ReadAllLines(strPath + ".RD");
                int nSel = 0;
                for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] != 1)
                        continue;
                    string[] strIM = strIMLines[nSel * 4 + 3].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    string[] strEDP = strEDPLines[nSel].Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
                    // nSel counts every selected motion, including those skipped below, so both
                    // files stay aligned.
                    nSel++;
                    // .RD has one first line, then one status per motion; -1 marks a run that did
                    // not finish, and that motion is left out.
                    if (Convert.ToInt32(strRDLines[i + 1].Trim()) == -1)
                        continue;
                    double dbIM = Convert.ToDouble(strIM[IM]);
                    // A non-positive IM is skipped because its logarithm is taken for the IM
                    // levels and the fit.
                    if (dbIM <= 0)
                        continue;
                    lstIM.Add(dbIM);
                    lstEDP.Add(strEDP.Select(s => Convert.ToDouble(s)).ToArray());
                }
            }
            catch (Exception)
            {
                // A missing file, a short file or an unparsable number all end here.
                ShowPBEEWarning("Could not read the intensity measures and EDPs of the ground motions!");
                return false;
            }

            int numActual = lstIM.Count;
            if (numActual < 3)
            {
                ShowPBEEWarning("At least 3 analysed ground motions are needed for the PBEE analysis!");
                return false;
            }

            // The test fills damage states when they are absent or sized for another PG count, and
            // points the unit cost, production rate and emission tables at the ORG arrays when
            // they are unset.
            if (testPBEE)
            {
                if (m_dbDS_Lambda == null || m_dbDS_Lambda.GetLength(0) != m_intNumPGs)
                    DefaultDamageStatesAndRepairsORG();
                if (m_dbPBEEUnitCosts_Mean == null)
                {
                    m_dbPBEEUnitCosts_Mean = m_dbPBEEUnitCosts_MeanORG;
                    m_dbPBEEUnitCosts_StdDev = m_dbPBEEUnitCosts_StdDevORG;
                    m_dbPBEEProductionRates_Mean = m_dbPBEEProductionRates_MeanORG;
                    m_dbPBEEProductionRates_StdDev = m_dbPBEEProductionRates_StdDevORG;
                    m_dbPBEEEmissionFactors_Mean = m_dbPBEEEmissionFactors_MeanORG;
                    m_dbPBEEEmissionFactors_StdDev = m_dbPBEEEmissionFactors_StdDevORG;
                }
            }

            // IM levels
            double dbIMMin = lstIM.Min();
            double dbIMMax = lstIM.Max();
            // Levels are evenly spaced from the smallest to the largest analysed IM: 0.2 to 1.0
            // with five levels gives 0.2, 0.4, 0.6, 0.8, 1.0.
            for (i = 0; i < m_intNumIM; i++)
                m_dbIM[i] = dbIMMin + (dbIMMax - dbIMMin) * i / (m_intNumIM - 1);

            // EDP column of each PG in the .EDP file (3 x columns + 8); the test uses the first column only
            int nCols = msbDoc.m_intTotalNumberOfColumns;
            int nPGCols = testPBEE ? 1 : nCols;

            double[] X = new double[numActual];
            double[] Y = new double[numActual];
            double[] Xout = new double[numActual];
            double[] Yout = new double[numActual];
            double[] Fits = new double[3];
            double[] PDS = new double[4];

            for (p = 0; p < m_intNumPGs; p++)
            {
                int nEDP;
                // Maps PG p to its .EDP column in blocks of nCols, nCols, 8 and the rest. Outside
                // the test nPGCols equals nCols, so nEDP is p. In the test with nCols = 4, PGs 0,
                // 1, 2–9 and 10 read columns 0, 4, 8–15 and 16.
                if (p < nPGCols) nEDP = p;
                else if (p < nPGCols * 2) nEDP = nCols + p - nPGCols;
                else if (p < nPGCols * 2 + 8) nEDP = nCols * 2 + p - nPGCols * 2;
                else nEDP = nCols * 2 + 8 + p - nPGCols * 2 - 8;

                for (k = 0; k < numActual; k++)
                {
                    X[k] = lstIM[k];
                    Y[k] = lstEDP[k][nEDP];
                }
                // The fit is then used as ln EDP = Fits[0] + Fits[1] ln IM, with Fits[2] as the
                // dispersion about that line.
                msbDoc.LinFitData(X, Y, numActual, Xout, Yout, Fits);

                for (i = 0; i < m_intNumIM; i++)
                {
                    // P(DS >= ds | IM), then P(DS = ds | IM)
                    double dbLnEDP = Fits[0] + Fits[1] * Math.Log(m_dbIM[i]);
                    // Exceedance of each state is the normal CDF of ln EDP about ln lambda, with
                    // the fit and fragility dispersions combined by SRSS; a lambda of zero or less
                    // means the PG lacks that state and gives 0.
                    for (k = 0; k < 4; k++)
                    {
                        PDS[k] = 0;
                        if (m_dbDS_Lambda[p, k] > 0)
                            PDS[k] = getCDFvalue(dbLnEDP, Math.Log(m_dbDS_Lambda[p, k]), Math.Sqrt(Fits[2] * Fits[2] + m_dbDS_Beta[p, k] * m_dbDS_Beta[p, k]));
                    }
                    // Differences turn exceedance into the chance of being in each state, clipped
                    // at zero, while DS4 keeps its exceedance: 0.8, 0.5, 0.2, 0.05 becomes 0.3,
                    // 0.3, 0.15, 0.05.
                    for (k = 0; k < 3; k++)
                        PDS[k] = Math.Max(PDS[k] - PDS[k + 1], 0);

                    for (q = 0; q < m_intNumQ; q++)
                    {
                        double dbEQ = 0, dbEQ2 = 0;
                        for (k = 0; k < 4; k++)
                        {
                            // Repair rows run PG by PG with four damage states each, hence row
                            // p*4+k; the sums give E[Q] and E[Q²] of the quantity over the damage
                            // states.
                            double dbQ = m_dbPBEERepair_DS[p * 4 + k, q];
                            dbEQ += PDS[k] * dbQ;
                            dbEQ2 += PDS[k] * dbQ * dbQ;
                        }
                        m_dbE_Q[q, p, i] = dbEQ;
                        // Clamped at zero because rounding can make E[Q²] − E[Q]² slightly
                        // negative.
                        m_dbVar_Q[q, p, i] = Math.Max(dbEQ2 - dbEQ * dbEQ, 0);
                    }
                }
            }

            // Cost, time and carbon of each repair quantity (quantities of the PGs independent, and
            // independent of the unit costs, production rates and emission factors)
            ETotalPG = new double[m_intNumPGs, m_intNumIM];
            // These arrays are new on each call, so the += sums below start at zero, and a
            // production rate of zero or less leaves ETotalPR and VarTotalPR at 0.
            ETotalPG_Carbon = new double[m_intNumPGs, m_intNumIM];
            ETotalC = new double[m_intNumQ, m_intNumIM];
            VarTotalC = new double[m_intNumQ, m_intNumIM];
            ETotalPR = new double[m_intNumQ, m_intNumIM];
            VarTotalPR = new double[m_intNumQ, m_intNumIM];
            ETotalCarbon = new double[m_intNumQ, m_intNumIM];
            VarTotalCarbon = new double[m_intNumQ, m_intNumIM];
            E_TCarbonnorm = new double[m_intNumIM];
            Var_TCarbonnorm = new double[m_intNumIM];
            sig_TCarbonnorm = new double[m_intNumIM];

            // The cost ratio below is the total cost over this unit price times DeckArea.
            double dbReplacementCost = m_dbRepairCostUnitPrice * DeckArea();

            for (i = 0; i < m_intNumIM; i++)
            {
                double dbVarTC = 0, dbTC = 0;
                // E_RTnorm and Var_RTnorm are not reallocated, so each level is reset before
                // summing.
                E_RTnorm[i] = 0;
                Var_RTnorm[i] = 0;
                for (q = 0; q < m_intNumQ; q++)
                {
                    double dbEQ = 0, dbVarQ = 0;
                    // The PGs' quantities are summed as independent, adding means and variances;
                    // dbEQ2 then rebuilds E[Q²] from them.
                    for (p = 0; p < m_intNumPGs; p++)
                    {
                        dbEQ += m_dbE_Q[q, p, i];
                        dbVarQ += m_dbVar_Q[q, p, i];
                    }
                    double dbEQ2 = dbVarQ + dbEQ * dbEQ;

                    double muC = m_dbPBEEUnitCosts_Mean[q], sigC = m_dbPBEEUnitCosts_StdDev[q];
                    // Emission factors are per million dollars, so dividing by 1e6 gives carbon
                    // per dollar of repair cost.
                    double muE = m_dbPBEEEmissionFactors_Mean[q] / 1.0e6, sigE = m_dbPBEEEmissionFactors_StdDev[q] / 1.0e6;
                    ETotalC[q, i] = dbEQ * muC;
                    // With Q and U independent, Var(QU) = E[Q²]E[U²] − (E[Q]μU)²; carbon adds the
                    // emission factor as a third independent factor in the same way.
                    VarTotalC[q, i] = dbEQ2 * (sigC * sigC + muC * muC) - ETotalC[q, i] * ETotalC[q, i];
                    ETotalCarbon[q, i] = ETotalC[q, i] * muE;
                    VarTotalCarbon[q, i] = dbEQ2 * (sigC * sigC + muC * muC) * (sigE * sigE + muE * muE) - ETotalCarbon[q, i] * ETotalCarbon[q, i];

                    // time = quantity / production rate (first order moments of 1/rate)
                    double muR = m_dbPBEEProductionRates_Mean[q], sigR = m_dbPBEEProductionRates_StdDev[q];
                    // Uses E[1/R] ≈ 1/μR and E[1/R²] ≈ 1/μR² + σR²/μR⁴; μR = 10 and σR = 2 give
                    // 0.01 + 0.0004 = 0.0104.
                    if (muR > 0)
                    {
                        ETotalPR[q, i] = dbEQ / muR;
                        VarTotalPR[q, i] = dbEQ2 * (1.0 / (muR * muR) + sigR * sigR / Math.Pow(muR, 4)) - ETotalPR[q, i] * ETotalPR[q, i];
                    }

                    for (p = 0; p < m_intNumPGs; p++)
                    {
                        // Per-PG cost and carbon use only the mean unit cost and emission factor.
                        ETotalPG[p, i] += m_dbE_Q[q, p, i] * muC;
                        ETotalPG_Carbon[p, i] += m_dbE_Q[q, p, i] * muC * muE;
                    }

                    // Totals over repair quantities add means and variances, treating the
                    // quantities as independent.
                    dbTC += ETotalC[q, i];
                    dbVarTC += VarTotalC[q, i];
                    E_RTnorm[i] += ETotalPR[q, i];
                    Var_RTnorm[i] += VarTotalPR[q, i];
                    E_TCarbonnorm[i] += ETotalCarbon[q, i];
                    Var_TCarbonnorm[i] += VarTotalCarbon[q, i];
                }

                // cost ratio (%) of the replacement cost
                E_TCnorm[i] = dbTC / dbReplacementCost * 100.0;
                // A total of 50,000 against a replacement cost of 1,000,000 gives 5%, and the
                // standard deviation is scaled the same way.
                sig_TCnorm[i] = Math.Sqrt(dbVarTC) / dbReplacementCost * 100.0;
                // Time and carbon stay in absolute units; only their standard deviations are taken
                // here.
                sig_RTnorm[i] = Math.Sqrt(Var_RTnorm[i]);
                sig_TCarbonnorm[i] = Math.Sqrt(Var_TCarbonnorm[i]);
            }

            return true;
        }

        // Kept apart so that ComputeRepair itself needs no window assembly
        private void ShowPBEEWarning(string strMessage)
        {
            MessageBox.Show(strMessage, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        // Deck area (length of all spans x deck width) for the replacement cost
        private double DeckArea()
        {
            double dbArea = 0;
            string[] deckStrings = msbDoc.m_lstDecks.Select(d => d.m_strName).ToArray();
            for (int i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                // Each span adds its length times the box width of its deck section, looked up by
                // name: three 30 m spans with a 12 m width give 1080.
                double dbSpan = msbDoc.m_intEqualSpanLengths == 0 ? msbDoc.m_dbSpanLength : msbDoc.m_dbMultiSpanLengths[i];
                string strDeck = msbDoc.m_intUniformColumnLayout == 0 ? msbDoc.m_strUniformDeckSectionName : msbDoc.m_lstSpanSections[i].DeckSection;
                dbArea += dbSpan * msbDoc.m_lstDecks[Array.IndexOf(deckStrings, strDeck)].m_dbBoxWidth;
            }
            return dbArea;
        }

        // Normal cumulative distribution function
        public double getCDFvalue(double x, double mu, double sig)
        {
            // A zero or negative sigma makes the CDF a step at mu.
            if (sig <= 0)
                return (x < mu) ? 0.0 : 1.0;

            // erfc of |x − mu|/(sig√2) comes from a polynomial in t inside the exponent, and the
            // sign of x − mu picks the half. At x = mu, z = 0 and t = 1, the terms sum to about 0,
            // erfc is 1 and the result is 0.5.
            double z = Math.Abs(x - mu) / sig / Math.Sqrt(2.0);
            double t = 1.0 / (1.0 + 0.5 * z);
            double erfc = t * Math.Exp(-z * z - 1.26551223 + t * (1.00002368 + t * (0.37409196 + t * (0.09678418 + t * (-0.18628806 +
                t * (0.27886807 + t * (-1.13520398 + t * (1.48851587 + t * (-0.82215223 + t * 0.17087277)))))))));
            return (x >= mu) ? 1.0 - 0.5 * erfc : 0.5 * erfc;
        }

        // Inverse of the standard normal cumulative distribution function (Acklam)
        public double NormInv(double p)
        {
            double[] a = { -3.969683028665376e+01, 2.209460984245205e+02, -2.759285104469687e+02, 1.383577518672690e+02, -3.066479806614716e+01, 2.506628277459239e+00 };
            double[] b = { -5.447609879822406e+01, 1.615858368580409e+02, -1.556989798598866e+02, 6.680131188771972e+01, -1.328068155288572e+01 };
            double[] c = { -7.784894002430293e-03, -3.223964580411365e-01, -2.400758277161838e+00, -2.549732539343734e+00, 4.374664141464968e+00, 2.938163982698783e+00 };
            double[] d = { 7.784695709041462e-03, 3.224671290700398e-01, 2.445134137142996e+00, 3.754408661907416e+00 };
            double q, r;

            // Below the lower breakpoint a rational function in sqrt(−2 ln p) is used, which needs
            // p above 0.
            if (p < 0.02425)
            {
                q = Math.Sqrt(-2 * Math.Log(p));
                return (((((c[0] * q + c[1]) * q + c[2]) * q + c[3]) * q + c[4]) * q + c[5]) / ((((d[0] * q + d[1]) * q + d[2]) * q + d[3]) * q + 1);
            }
            // The upper tail uses the symmetry NormInv(p) = −NormInv(1 − p).
            if (p > 1 - 0.02425)
                return -NormInv(1 - p);

            // The central region is a rational function in (p − 0.5)²; p = 0.5 gives q = 0 and
            // returns 0.
            q = p - 0.5;
            r = q * q;
            return (((((a[0] * r + a[1]) * r + a[2]) * r + a[3]) * r + a[4]) * r + a[5]) * q / (((((b[0] * r + b[1]) * r + b[2]) * r + b[3]) * r + b[4]) * r + 1);
        }

        // Sort values from the largest down, with their labels
        public void QuickSortDoubleAndString(double[] X, string[] Y, int N)
        {
            // Only the first N entries are reordered, largest first. OrderByDescending is stable,
            // so equal values keep their order, and each label moves with its value.
            List<XSTRY> xy = new List<XSTRY>();
            for (int i = 0; i < N; i++)
                xy.Add(new XSTRY { X = X[i], Y = Y[i] });
            var Sortxy = xy.OrderByDescending(o => o.X).ToList();
            for (int i = 0; i < N; i++)
            {
                X[i] = Sortxy[i].X;
                Y[i] = Sortxy[i].Y;
            }
        }

        //------------------------------------------------------------------------
        // PBEE quantities files (results folder of the model; temp folder for the test)
        private string PBEEFileName(string strExt)
        {
            if (testPBEE) return msbDoc.m_strTempFolder + "PBEE" + strExt;
            return msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + strExt;
        }

        // Damage states: one line per PG with lambda and beta of DS1 to DS4
        public void WritePBEEDamageStatesToFile()
        {
            // The header holds the PG count; ReadPBEEFile skips it and checks only the total count
            // of numbers, eight per PG.
            StreamWriter file = new StreamWriter(PBEEFileName(".PBEEDS"));
            file.WriteLine("{0:d}", m_dbDS_Lambda.GetLength(0));
            for (int i = 0; i < m_dbDS_Lambda.GetLength(0); i++)
            {
                for (int j = 0; j < 4; j++)
                    file.Write("{0:g} {1:g} ", m_dbDS_Lambda[i, j], m_dbDS_Beta[i, j]);
                file.Write("\n");
            }
            file.Close();
        }

        // Repairs: one line per PG and DS with the quantity of each repair item
        public void WritePBEERepairsToFile()
        {
            StreamWriter file = new StreamWriter(PBEEFileName(".PBEERepair"));
            // The header holds rows and columns; rows are four per PG, in damage state order.
            file.WriteLine("{0:d} {1:d}", m_dbPBEERepair_DS.GetLength(0), m_dbPBEERepair_DS.GetLength(1));
            for (int i = 0; i < m_dbPBEERepair_DS.GetLength(0); i++)
            {
                for (int j = 0; j < m_dbPBEERepair_DS.GetLength(1); j++)
                    file.Write("{0:g} ", m_dbPBEERepair_DS[i, j]);
                file.Write("\n");
            }
            file.Close();
        }

        public void WritePBEEUnitCostsToFile()
        {
            WritePBEEMeanStdDevToFile(".PBEEUnitCost", m_dbPBEEUnitCosts_Mean, m_dbPBEEUnitCosts_StdDev);
        }

        public void WritePBEEProductRatesToFile()
        {
            WritePBEEMeanStdDevToFile(".PBEEProductionRate", m_dbPBEEProductionRates_Mean, m_dbPBEEProductionRates_StdDev);
        }

        public void WritePBEEEmissionFactorsToFile()
        {
            WritePBEEMeanStdDevToFile(".PBEEEmissionFactor", m_dbPBEEEmissionFactors_Mean, m_dbPBEEEmissionFactors_StdDev);
        }

        private void WritePBEEMeanStdDevToFile(string strExt, double[] mean, double[] stdDev)
        {
            StreamWriter file = new StreamWriter(PBEEFileName(strExt));
            // A count line comes first, then one mean and standard deviation pair per line.
            file.WriteLine("{0:d}", mean.Length);
            for (int i = 0; i < mean.Length; i++)
                file.WriteLine("{0:g} {1:g}", mean[i], stdDev[i]);
            file.Close();
        }

        // Numbers of a PBEE file after its first line, or null if the file is missing or its size differs
        private double[] ReadPBEEFile(string strExt, int nNumbers)
        {
            string strFile = PBEEFileName(strExt);
            if (!File.Exists(strFile)) return null;
            // Tokens after the first line form one flat sequence, so only their count matters, not
            // how they are split over lines.
            double[] X = File.ReadAllLines(strFile).Skip(1).SelectMany(line1 => line1.Split((string[])null, StringSplitOptions.RemoveEmptyEntries))
                .Select(s => Convert.ToDouble(s)).ToArray();
            return (X.Length == nNumbers) ? X : null;
        }

        public void ReadPBEEDamageStatesFromFile()
        {
            double[] X = ReadPBEEFile(".PBEEDS", m_intNumPGs * 8);
            if (X == null)
            {
                // The defaults rebuild and rewrite both the damage state and the repair files.
                DefaultDamageStatesAndRepairs();
                return;
            }
            for (int i = 0; i < m_intNumPGs; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Each PG has lambda, beta pairs for DS1 to DS4, so PG i, DS j sits at i*8 +
                    // j*2.
                    m_dbDS_Lambda[i, j] = X[i * 8 + j * 2];
                    m_dbDS_Beta[i, j] = X[i * 8 + j * 2 + 1];
                }
            }
        }

        public void ReadPBEEQuantitiesFromFiles()
        {
            ReadPBEEDamageStatesFromFile();

            // BlockCopy fills m_dbPBEERepair_DS row by row, which matches the file because a
            // rectangular array is stored row-major; the byte count is the number count times 8.
            double[] X = ReadPBEEFile(".PBEERepair", m_intNumPGs * 4 * m_intPBEE_numRepair);
            // A wrong-sized repair file also resets the damage states just read, since the
            // defaults rebuild both.
            if (X == null)
                DefaultDamageStatesAndRepairs();
            else
                Buffer.BlockCopy(X, 0, m_dbPBEERepair_DS, 0, X.Length * sizeof(double));

            // Each table falls back to its ORG values on its own.
            if (!ReadPBEEMeanStdDev(".PBEEUnitCost", m_dbPBEEUnitCosts_Mean, m_dbPBEEUnitCosts_StdDev)) DefaultUnitCosts();
            if (!ReadPBEEMeanStdDev(".PBEEProductionRate", m_dbPBEEProductionRates_Mean, m_dbPBEEProductionRates_StdDev)) DefaultProductionRates();
            if (!ReadPBEEMeanStdDev(".PBEEEmissionFactor", m_dbPBEEEmissionFactors_Mean, m_dbPBEEEmissionFactors_StdDev)) DefaultEmissionFactors();
        }

        private bool ReadPBEEMeanStdDev(string strExt, double[] mean, double[] stdDev)
        {
            // Fills the arrays in place, so they must already exist; the expected count comes from
            // mean.Length.
            double[] X = ReadPBEEFile(strExt, mean.Length * 2);
            if (X == null) return false;
            for (int i = 0; i < mean.Length; i++)
            {
                mean[i] = X[i * 2];
                stdDev[i] = X[i * 2 + 1];
            }
            return true;
        }

        //------------------------------------------------------------------------
        // Default damage states and repairs of the bridge: abutments, bearings and foundations, then each column
        public void DefaultDamageStatesAndRepairs()
        {
            // New arrays are made on each call, and outside the test msbDoc gets the same
            // references, so edits through either are seen by both.
            m_dbDS_Lambda = new double[m_intNumPGs, 4];
            m_dbDS_Beta = new double[m_intNumPGs, 4];
            m_dbPBEERepair_DS = new double[m_intNumPGs * 4, m_intPBEE_numRepair];
            if (!testPBEE)
            {
                msbDoc.m_dbDS_Lambda = m_dbDS_Lambda;
                msbDoc.m_dbDS_Beta = m_dbDS_Beta;
                msbDoc.m_dbPBEERepair_DS = m_dbPBEERepair_DS;
            }

            // Non-column groups come first, then the columns, numbered through the bents in order.
            // There is one bent fewer than spans, and the count stops at nCols, so the test fills
            // only the first column.
            NonColumnDamageStatesAndRepairs();
            int columnNo = 0;
            int nCols = testPBEE ? 1 : msbDoc.m_intTotalNumberOfColumns;
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns && columnNo < nCols; j++)
                    ColumnDamageStatesAndRepairs(columnNo++, i + 2);
            }

            // The files are written at once, so a later ReadPBEEQuantitiesFromFiles finds them at
            // the current size.
            WritePBEEDamageStatesToFile();
            WritePBEERepairsToFile();
        }

        public void DefaultUnitCosts()
        {
            // Copies into the existing arrays, so every holder of those references sees the
            // defaults, then saves the file.
            Array.Copy(m_dbPBEEUnitCosts_MeanORG, m_dbPBEEUnitCosts_Mean, m_dbPBEEUnitCosts_Mean.Length);
            Array.Copy(m_dbPBEEUnitCosts_StdDevORG, m_dbPBEEUnitCosts_StdDev, m_dbPBEEUnitCosts_StdDev.Length);
            WritePBEEUnitCostsToFile();
        }

        public void DefaultProductionRates()
        {
            Array.Copy(m_dbPBEEProductionRates_MeanORG, m_dbPBEEProductionRates_Mean, m_dbPBEEProductionRates_Mean.Length);
            Array.Copy(m_dbPBEEProductionRates_StdDevORG, m_dbPBEEProductionRates_StdDev, m_dbPBEEProductionRates_StdDev.Length);
            WritePBEEProductRatesToFile();
        }

        public void DefaultEmissionFactors()
        {
            Array.Copy(m_dbPBEEEmissionFactors_MeanORG, m_dbPBEEEmissionFactors_Mean, m_dbPBEEEmissionFactors_Mean.Length);
            Array.Copy(m_dbPBEEEmissionFactors_StdDevORG, m_dbPBEEEmissionFactors_StdDev, m_dbPBEEEmissionFactors_StdDev.Length);
            WritePBEEEmissionFactorsToFile();
        }
    }
}
