/*
 * Turns per-IM loss statistics into rate-weighted totals and breakdowns at a single IM.
 * ComputeHazard first calls ComputeRepair and fits a power law through three hazard levels. Hazard
 * then gives the slope of that fit at each m_dbIM point. Three statistic sets are processed:
 * E_TCnorm, E_RTnorm and E_TCarbonnorm, each with its sig_ arrays. For each set, exceedance
 * probability times that slope is integrated over IM at every loss value, then over the loss grid,
 * into m_dbMeanTotal, m_dbMeanTotalCWD or m_dbMeanTotalCarbon. ComputeDisaggregation also calls
 * ComputeRepair, then uses Interp to read normalized shares at one IM.
 */
using System;
using System.Windows;

namespace DormeRex
{
	//-------------------------------------------------------------------
	//PEER PBEE class
	//-------------------------------------------------------------------
	public partial class PBEE
	{
		///------------------------------------------------------------------------
		public void Hazard(double[] IM, double[] lamIM, double[] coeff, int varargin, int N)
		{
			// Only a and b affect lamIM: it is b·IM^-a, or with varargin 1 the derivative
			// -a·b·IM^(-1-a), which is negative when a, b and IM are positive.
			double a = coeff[0];
			double b = coeff[1];
			double c = coeff[2];  //not used, just to be consistent with the Matlab Hazard.m function
			double d = coeff[3];
			double e = coeff[4];

			int i;

			for (i = 0; i < N; i++)
				lamIM[i] = b * Math.Pow(IM[i], -a);	//magnitude only

			if (varargin == 1)
			{
				for (i = 0; i < N; i++)   //slope only
					lamIM[i] = -b * a * Math.Pow(IM[i], (-1 - a));
			}
		}

		//------------------------------------------------------------------------
		public bool ComputeHazard(int IM)
		{
			testPBEE = false;

			// Everything below reads fields such as m_dbIM and the E_/sig_ arrays, so a false
			// ComputeRepair ends the call before any result field is written.
			if (!ComputeRepair(IM)) return false;

			String strFileName;
			if (testPBEE) strFileName = msbDoc.m_strTempFolder;
			else strFileName = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";

			double[] lamIM = new double[m_intNumIM];
			double[] lamIM4 = new double[m_intNumIM];
			double[] pf = new double[m_intNumIM];
			double[] mu = new double[m_intNumIM];
			double[] sig = new double[m_intNumIM];

			double sum, newint, endint;

			double[] HL = new double[3];
			double[] P1 = new double[3];
			double[] Xt = new double[3];
			double[] Yt = new double[3];
			double[] ab = new double[3];
			double[] CC = new double[3];
			HL[0] = 0.10;
			HL[1] = 0.05;
			HL[2] = 0.02;
			double[] Lev = new double[3];
			Lev[0] = m_dbHazardLevel10Percent;
			Lev[1] = m_dbHazardLevel5Percent;
			Lev[2] = m_dbHazardLevel2Percent;

			if (testPBEE)
			{
				Lev[0] = 0.3;
				Lev[1] = 0.7;
				Lev[2] = 1.4;
			}

			//% Computation of lamIM and fit spectra
			for (int i = 0; i < 3; i++)
			{
				HLorg[i] = Lev[i];
				// Converts a probability of exceedance over m_dbHazardInterval years to an annual
				// rate; for 10% in 50 years, ln(0.9)/50 ≈ -0.002107, giving about 0.002105 per
				// year.
				Yt[i] = 1.0 - Math.Exp(Math.Log(1 - HL[i]) / m_dbHazardInterval); //calculate annual hazard level
				P1org[i] = Yt[i];
			}

			// CC is read as a log-log line, since vfit below is exp(CC[1]·ln IM + CC[0]); aa is
			// the scale and bb the exponent with its sign flipped.
			msbDoc.LinFitData(Lev, Yt, 3, Xt, ab, CC);

			double bb = -CC[1];							//bb=b
			double aa = Math.Exp(CC[0]);				//aa=a
			double funhaz;

			for (int i = 0; i < m_intNumIM; i++)
			{
				vfit[i] = Math.Exp(CC[1] * Math.Log(m_dbIM[i]) + CC[0]);	//fit curves
				funhaz = aa * (Math.Pow(m_dbIM[i], -bb));	//haz
			}

			// Hazard reads input[0] as its exponent and input[1] as its scale, which is why bb
			// comes before aa; the last three entries do not change the result.
			double[] input = { bb, aa, -0.115, -2.25, 2.73 };

			Hazard(m_dbIM, lamIM, input, 1, m_intNumIM);

			// Only when both end slopes are exactly -1 does a forward difference of a second,
			// identical call replace all but the last entry.
			if (lamIM[0] == -1 && lamIM[m_intNumIM - 1] == -1)
			{
				Hazard(m_dbIM, lamIM4, input, 1, m_intNumIM);

				for (int i = 0; i < m_intNumIM - 1; i++)
					lamIM[i] = Math.Abs((lamIM4[i + 1] - lamIM4[i]) / (m_dbIM[i + 1] - m_dbIM[i]));
			}
			else
			{
				// The slope of a falling rate curve is negative, so its absolute value serves as
				// the rate density that weights each exceedance probability.
				for (int i = 0; i < m_intNumIM; i++)
					lamIM[i] = Math.Abs(lamIM[i]);
			}

			for (int i = 0; i < m_intNumIM; i++)
			{
				mu[i] = E_TCnorm[i];
				sig[i] = sig_TCnorm[i];
			}

			double DVEND = Math.Ceiling(msbDoc.Max(E_TCnorm, m_intNumIM));

			m_intNumDV = 100;

			DV = new double[m_intNumDV];
			newHaz = new double[m_intNumDV];

			for (int i = 0; i < m_intNumDV; i++)
				DV[i] = (double)(i + 1);

			//C-----Total loss function
			// sig[i] could be negative when DV[j]>mu[i], getCDFvalue would not accept
			// a negative sig[i], thus abs(sig[i])
			for (int i = 0; i < m_intNumDV; i++)
			{
				for (int j = 0; j < m_intNumIM; j++)
					pf[j] = 1 - getCDFvalue(DV[i], mu[j], Math.Abs(sig[j]));

				//====start trapz(newHaz[i], DV, m_intNumDV)
				sum = 0;
				for (int j = 1; j < (m_intNumIM - 1); j++)
					sum = sum + pf[j] * lamIM[j];

				newint = pf[0] * lamIM[0];
				endint = pf[m_intNumIM - 1] * lamIM[m_intNumIM - 1];

				// Trapezoid rule with one step width, (last − first)/(n − 1), so m_dbIM must be
				// evenly spaced; for 10 points from 0.1 to 1.0 the factor is 0.9/18 = 0.05. The
				// result is the rate of exceeding DV[i].
				newHaz[i] = (m_dbIM[m_intNumIM - 1] - m_dbIM[0]) / (2.0 * (m_intNumIM - 1)) * (newint + 2.0 * sum + endint);
				//====end trapz
			}

			//====start trapz(m_dbMeanTotal, newHaz, m_intNumDV)
			sum = 0;
			for (int i = 1; i < (m_intNumDV - 1); i++)
				sum = sum + newHaz[i];

			newint = newHaz[0];
			endint = newHaz[m_intNumDV - 1];

			// Area under the exceedance-rate curve over losses 1 to 100; the step is 1, so the
			// factor is 99/198 = 0.5.
			m_dbMeanTotal = (DV[m_intNumDV - 1] - DV[0]) / (2.0 * (m_intNumDV - 1)) * (newint + 2.0 * sum + endint);
			//====end trapz

			double[] tempmu = new double[m_intNumIM];
			double[] tempsig = new double[m_intNumIM];

			for (int i = 0; i < m_intNumIM; i++)
			{
				tempmu[i] = E_RTnorm[i];
				tempsig[i] = sig_RTnorm[i];
			}

			DVEND = Math.Ceiling(msbDoc.Max(E_RTnorm, m_intNumIM));

			// One point would make the trapezoid factor divide by 2·(1 − 1) = 0; for a largest
			// mean of 7.3 the grid is 1..8.
			if (DVEND < 2) DVEND = 2;

			m_intNumDV2 = (int)DVEND;
			DV2 = new double[m_intNumDV2];
			newHaz2 = new double[m_intNumDV2];

			for (int i = 0; i < m_intNumDV2; i++)
				DV2[i] = (i + 1);

			for (int i = 0; i < m_intNumDV2; i++)
			{
				for (int j = 0; j < m_intNumIM; j++)
					pf[j] = 1 - getCDFvalue(DV2[i], tempmu[j], Math.Abs(tempsig[j]));

				//====start trapz(newHaz2[i], DV2[], m_intNumIM)
				sum = 0;
				for (int j = 1; j < (m_intNumIM - 1); j++)
					sum = sum + pf[j] * lamIM[j];

				newint = pf[0] * lamIM[0];
				endint = pf[m_intNumIM - 1] * lamIM[m_intNumIM - 1];

				newHaz2[i] = (m_dbIM[m_intNumIM - 1] - m_dbIM[0]) / (2.0 * (m_intNumIM - 1)) * (newint + 2.0 * sum + endint);
				//====end trapz
			}

			//====start trapz(m_dbMeanTotalCWD, newHaz2, m_intNumDV2)
			sum = 0;
			for (int i = 1; i < (m_intNumDV2 - 1); i++)
				sum = sum + newHaz2[i];

			newint = newHaz2[0];
			endint = newHaz2[m_intNumDV2 - 1];
			m_dbMeanTotalCWD = (DV2[m_intNumDV2 - 1] - DV2[0]) / (2.0 * (m_intNumDV2 - 1)) * (newint + 2.0 * sum + endint); ;
			//====end trapz

			double[] tempmu3 = new double[m_intNumIM];
			double[] tempsig3 = new double[m_intNumIM];

			for (int i = 0; i < m_intNumIM; i++)
			{
				tempmu3[i] = E_TCarbonnorm[i];
				tempsig3[i] = sig_TCarbonnorm[i];
			}

			DVEND = Math.Ceiling(msbDoc.Max(E_TCarbonnorm, m_intNumIM));

			if (DVEND < 2) DVEND = 2;

			m_intNumDV3 = (int)DVEND;

			// With m_blTestCarbon set, this grid uses the same 100 points as the first grid.
			if (m_blTestCarbon) m_intNumDV3 = m_intNumDV; //debug cost vs. carbon

			DV3 = new double[m_intNumDV3];
			newHaz3 = new double[m_intNumDV3];

			for (int i = 0; i < m_intNumDV3; i++)
				DV3[i] = (i + 1);

			for (int i = 0; i < m_intNumDV3; i++)
			{
				for (int j = 0; j < m_intNumIM; j++)
					pf[j] = 1 - getCDFvalue(DV3[i], tempmu3[j], Math.Abs(tempsig3[j]));

				//====start trapz(newHaz3[i], DV3[], m_intNumIM)
				sum = 0;
				for (int j = 1; j < (m_intNumIM - 1); j++)
					sum = sum + pf[j] * lamIM[j];

				newint = pf[0] * lamIM[0];
				endint = pf[m_intNumIM - 1] * lamIM[m_intNumIM - 1];
				newHaz3[i] = (m_dbIM[m_intNumIM - 1] - m_dbIM[0]) / (2.0 * (m_intNumIM - 1)) * (newint + 2.0 * sum + endint);
				//====end trapz
			}

			//====start trapz(m_dbMeanTotalCarbon, newHaz3, m_intNumDV3)
			sum = 0;
			for (int i = 1; i < (m_intNumDV3 - 1); i++)
				sum = sum + newHaz3[i];

			newint = newHaz3[0];
			endint = newHaz3[m_intNumDV3 - 1];
			m_dbMeanTotalCarbon = (DV3[m_intNumDV3 - 1] - DV3[0]) / (2.0 * (m_intNumDV3 - 1)) * (newint + 2.0 * sum + endint);
			//====end trapz

			return true;
		}

		//------------------------------------------------------------------------
		public double Interp(double[] x, double[] y, double xx, int n)
		{
			// Linear interpolation on ascending x; values outside [x[0], x[n-1]] give 0, not an
			// end value.
			if (xx < x[0])
				return 0;

			if (xx == x[0])
				return y[0];

			if (xx == x[n-1])
				return y[n-1];

			if (xx > x[n-1])
				return 0;

			// xx is strictly inside the range here, so the first x[i] ≥ xx has i ≥ 1; for x = {1,
			// 2, 3}, y = {10, 20, 40}, xx = 2.5 returns 20 + 0.5·20 = 30.
			for (int i = 0; i < n; i++)
			{
				if (x[i] >= xx)
					return y[i - 1] + (xx - x[i - 1]) * (y[i] - y[i - 1]) / (x[i] - x[i - 1]);
			}

			return 0;
		}

		//------------------------------------------------------------------------
		public bool ComputeDisaggregation(int IM, double dbDisaggIM)
		{
			String strFileName;
			int i, j;

			// N is one, so only val[0] is used; R is the fixed row count read from ETotalC and
			// ETotalPR.
			int M = m_intNumPGs;
			int N = 1;
			int R = 29;
			double dbTemp = 0.000001;

			if (testPBEE) strFileName = msbDoc.m_strTempFolder;
			else strFileName = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";

			double[] val = new double[3];

			val[0] = dbDisaggIM;

			if (!ComputeRepair(IM)) return false;

			// The 1e-6 margin lets an IM that rounds slightly past the grid ends pass; anything
			// further shows a message and returns false.
			if ((dbDisaggIM < m_dbIM[0] - dbTemp) || (dbDisaggIM > m_dbIM[m_intNumIM - 1] + dbTemp))
			{
				string str = String.Format("To view the disaggregation result, please enter a IM value between {0:g} and {1:g}.",
					m_dbIM[0], m_dbIM[m_intNumIM - 1]);
				MessageBox.Show(str, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
				return false;
			}

			Disagg = new double[N, M];
			DisaggCostContri = new double[N, R];
			DisaggTimeContri = new double[N, R];

			double nTotal;
			double[] temp = new double[m_intNumIM];

			for (i = 0; i < N; i++)
			{
				nTotal = 0;
				for (j = 0; j < M; j++)
				{
					// Interp takes a one-dimensional array, so each row is copied into the reused
					// temp.
					for (int k = 0; k < m_intNumIM; k++)
						temp[k] = ETotalPG[j, k];

					Disagg[i, j] = Interp(m_dbIM, temp, val[i], m_intNumIM);
					nTotal += Disagg[i, j];
				}

				for (j = 0; j < M; j++)
				{
					// Dividing by the row sum makes the entries sum to one; when the sum is
					// essentially zero, the raw interpolated values are kept.
					if (Math.Abs(nTotal) > 1e-50)
						Disagg[i, j] /= nTotal;
				}

				nTotal = 0;
				for (j = 0; j < R; j++)
				{
					for (int k = 0; k < m_intNumIM; k++)
						temp[k] = ETotalC[j, k];

					DisaggCostContri[i, j] = Interp(m_dbIM, temp, val[i], m_intNumIM);
					nTotal += DisaggCostContri[i, j];
				}

				for (j = 0; j < R; j++)
				{
					if (Math.Abs(nTotal) > 1e-50)
						DisaggCostContri[i, j] /= nTotal;
				}

				nTotal = 0;
				for (j = 0; j < R; j++)
				{
					for (int k = 0; k < m_intNumIM; k++)
						temp[k] = ETotalPR[j, k];

					DisaggTimeContri[i, j] = Interp(m_dbIM, temp, val[i], m_intNumIM);
					nTotal += DisaggTimeContri[i, j];
				}

				for (j = 0; j < R; j++)
				{
					if (Math.Abs(nTotal) > 1e-50)
						DisaggTimeContri[i, j] /= nTotal;
				}
			}

			return true;
		}
	}
}
