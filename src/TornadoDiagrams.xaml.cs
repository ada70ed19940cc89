using System;
using System.Collections.Generic;
using System.Windows;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace DormeRex
{
    // Tornado diagram of the repair cost or time at the disaggregation IM: the swing of the total when one item's
    // quantity, unit cost or production rate goes from mean - 1 sigma to mean + 1 sigma, the others held at their means
    public partial class TornadoDiagrams : Window
    {
        public DormeRexDoc msbDoc;
        public PBEE pbee;
        public int IM;
        public string strTitle = "";
        public string m_strData = "";
        private bool m_blLoaded;

        public TornadoDiagrams()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_blLoaded = true;
            updatePlot();
        }

        private void updatePlot()
        {
            // expected quantity of each item and its standard deviation, summed over the PGs, at the disaggregation IM
            int numQ = pbee.m_intNumQ;
            double[] EQ = new double[numQ];
            double[] sigQ = new double[numQ];
            double[] temp = new double[pbee.m_intNumIM];
            double[] tempVar = new double[pbee.m_intNumIM];
            for (int q = 0; q < numQ; q++)
            {
                for (int i = 0; i < pbee.m_intNumIM; i++)
                {
                    // temp and tempVar are reused for every item and reset for each IM.
                    temp[i] = 0;
                    tempVar[i] = 0;
                    for (int p = 0; p < pbee.m_intNumPGs; p++)
                    {
                        temp[i] += pbee.m_dbE_Q[q, p, i];
                        // Variances of the PGs are added, so the PGs are treated as uncorrelated.
                        tempVar[i] += pbee.m_dbVar_Q[q, p, i];
                    }
                }
                EQ[q] = pbee.Interp(pbee.m_dbIM, temp, pbee.m_dbDisaggIM, pbee.m_intNumIM);
                // The interpolated variance is clamped at zero so the square root cannot yield
                // NaN.
                sigQ[q] = Math.Sqrt(Math.Max(pbee.Interp(pbee.m_dbIM, tempVar, pbee.m_dbDisaggIM, pbee.m_intNumIM), 0));
            }

            bool blTime = rbtRepairTime.IsChecked == true;
            List<TornadoBar> bars;
            double total;
            if (blTime)
                bars = TornadoSwings.Compute(pbee.strPBEEItemName, EQ, sigQ, pbee.m_dbPBEEProductionRates_Mean, pbee.m_dbPBEEProductionRates_StdDev, true, "production rate", out total);
            else
                bars = TornadoSwings.Compute(pbee.strPBEEItemName, EQ, sigQ, pbee.m_dbPBEEUnitCosts_Mean, pbee.m_dbPBEEUnitCosts_StdDev, false, "unit cost", out total);

            string strOutcome = blTime ? "Repair Time" : "Repair Cost";
            txtPBEEOutcome.Text = strOutcome + strTitle;

            PlotModel model = new PlotModel();
            model.PlotAreaBackground = OxyColors.White;
            CategoryAxis categoryAxis = new CategoryAxis { Position = AxisPosition.Left };
            LinearAxis valueAxis = new LinearAxis { Position = AxisPosition.Bottom, Title = strOutcome };
            // Bars are drawn relative to the total at the means.
            TornadoBarSeries series = new TornadoBarSeries { BaseValue = total };
            m_strData = "Variable  Low  High  Swing\r\n";
            // largest swing on top
            for (int i = bars.Count - 1; i >= 0; i--)
            {
                // A left CategoryAxis puts its first label at the bottom, so the smallest swing is
                // added first.
                categoryAxis.Labels.Add(bars[i].Name);
                series.Items.Add(new TornadoBarItem { Minimum = bars[i].Low, Maximum = bars[i].High });
            }
            // The data text lists the largest swing first, the reverse of the plot loop.
            foreach (TornadoBar bar in bars)
                m_strData += String.Format("{0}  {1:g}  {2:g}  {3:g}\r\n", bar.Name, bar.Low, bar.High, bar.High - bar.Low);
            model.Axes.Add(categoryAxis);
            model.Axes.Add(valueAxis);
            model.Series.Add(series);
            oxyModel.Model = model;
        }

        /// <summary>
        /// Checked can fire before the window has loaded and its inputs are set, so plotting waits
        /// for Window_Loaded.
        /// </summary>
        private void PBEEOutcomeType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_blLoaded)
                updatePlot();
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var viewData = new ViewData
            {
                Owner = this,
                m_strData = m_strData
            };
            viewData.ShowDialog();
        }
    }

    public class TornadoBar
    {
        public string Name;
        public double Low;
        public double High;
    }

    public static class TornadoSwings
    {
        // Items q with expected quantity EQ[q] (std. dev. sigQ[q]) and a factor with mean mu[q] (std. dev. sig[q]):
        // cost = sum EQ * mu (unit costs), or time = sum EQ / mu (blRate: production rates).
        // Returns the total at the means and the bars (low, high) of the total, largest swing first; zero swings left out.
        public static List<TornadoBar> Compute(string[] names, double[] EQ, double[] sigQ, double[] mu, double[] sig, bool blRate, string strFactor, out double total)
        {
            // names, mu and sig must each be at least as long as EQ. n comes from EQ alone.
            int n = EQ.Length;
            total = 0;
            for (int q = 0; q < n; q++)
                total += Value(EQ[q], mu[q], blRate);

            List<TornadoBar> bars = new List<TornadoBar>();
            for (int q = 0; q < n; q++)
            {
                double v = Value(EQ[q], mu[q], blRate);
                // The low quantity is clamped at zero. For unit costs with EQ 10, sigQ 2, mu 5 and
                // the other items summing to 100, the total is 150 and the quantity bar runs from
                // 140 to 160.
                double a = total - v + Value(Math.Max(EQ[q] - sigQ[q], 0), mu[q], blRate);
                double b = total - v + Value(EQ[q] + sigQ[q], mu[q], blRate);
                AddBar(bars, names[q] + " (quantity)", a, b);
                // For a rate, the lower rate gives the longer time, and AddBar orders the ends.
                // With EQ 10, mu 2 and sig 0.5, the item time of 5 becomes 6.67 at rate 1.5 and 4
                // at rate 2.5.
                a = total - v + Value(EQ[q], mu[q] - sig[q], blRate);
                b = total - v + Value(EQ[q], mu[q] + sig[q], blRate);
                AddBar(bars, names[q] + " (" + strFactor + ")", a, b);
            }
            // List.Sort is not stable, so bars with equal swings may come out in any order.
            bars.Sort((x, y) => (y.High - y.Low).CompareTo(x.High - x.Low));
            return bars;
        }

        private static double Value(double quantity, double factor, bool blRate)
        {
            if (!blRate)
                return quantity * factor;
            // A zero or negative rate contributes no time, including when mu - sig falls to zero
            // or below.
            return factor > 0 ? quantity / factor : 0.0;
        }

        private static void AddBar(List<TornadoBar> bars, string name, double a, double b)
        {
            // A factor with no spread gives no bar.
            if (a != b)
                bars.Add(new TornadoBar { Name = name, Low = Math.Min(a, b), High = Math.Max(a, b) });
        }
    }
}
