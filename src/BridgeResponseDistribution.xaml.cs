/*
 * Plots the empirical cumulative distribution of one response over the selected, finished motions.
 * MotionValues gathers one value per motion through ResponseValue, and
 * ResponseDistribution.Cumulative sorts these values into interleaved value and probability pairs.
 * updatePlot turns those pairs into both the plot points and the m_strData text for View Data.
 * Window_Loaded fills the boxes and only then sets m_blLoaded, so updatePlot runs once with a full
 * set of selections. Closing reactivates the main window and clears this window's opened flag in
 * msbDoc.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot;

namespace DormeRex
{
    // Bridge Response Distribution: the distribution over the motions of the multi-motion results
    public partial class BridgeResponseDistribution : Window
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public string m_strData = "";
        /// <summary>
        /// Keeps updatePlot idle while Window_Loaded is still setting selections.
        /// </summary>
        private bool m_blLoaded;

        private static readonly string[] m_strResponses = { "Max. Drift Ratio", "Residual Drift Ratio", "Residual Pile-cap Disp.", "Max. Drift Ratio (SRSS)", "Residual Drift Ratio (SRSS)", "Max. Relative Deck-end/Abut Disp. (Left Abut)", "Max. Relative Deck-end/Abut Disp. (Right Abut)", "Residual Relative Deck-end/Abut Disp. (Left Abut)", "Residual Relative Deck-end/Abut Disp. (Right Abut)", "Max. Bearing Disp. (Left Abut)", "Max. Bearing Disp. (Right Abut)", "Residual Bearing Disp. (Left Abut)", "Residual Bearing Disp. (Right Abut)", "Max. Approach Disp. (Left Abut)", "Max. Approach Disp. (Right Abut)", "Residual Approach Disp. (Left Abut)", "Residual Approach Disp. (Right Abut)", "Max. Abut. Foundation Disp. (Left Abut)", "Max. Abut. Foundation Disp. (Right Abut)", "Residual Abut. Foundation Disp. (Left Abut)", "Residual Abut. Foundation Disp. (Right Abut)" };

        public BridgeResponseDistribution()
        {
            InitializeComponent();
            oxyPlotData = new OxyPlotData();
            oxyPlotData.Points = new List<DataPoint>();
            this.DataContext = oxyPlotData;
            Line1.Color = Colors.Blue;
            // A solid line with markers joins the sorted points in order of value.
            Line1.LineStyle = LineStyle.Solid;
            Line1.MarkerType = MarkerType.Circle;
            Line1.MarkerSize = 4;
            oxyModel.PlotAreaBackground = Brushes.White;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            XAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            YAxis.TickStyle = OxyPlot.Axes.TickStyle.Inside;
            foreach (string str in m_strResponses)
                cboResponse.Items.Add(str);
            cboColumnNo.Items.Clear();
            // Index 0 is "All Columns" and later entries run bent by bent; the index is used
            // directly as the column slot of the column arrays.
            cboColumnNo.Items.Add("All Columns");
            for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
            {
                for (int j = 0; j < msbDoc.m_lstBentMeshData[i].NumberOfColumns; j++)
                    cboColumnNo.Items.Add(string.Format("Column {0:d} of Bent {1:d}", (j + 1), (i + 2)));
            }
            cboResponse.SelectedIndex = 0;
            cboColumnNo.SelectedIndex = 0;
            cboDirection.SelectedIndex = 3;
            m_blLoaded = true;
            updatePlot();
        }

        private void updatePlot()
        {
            if (!m_blLoaded || cboResponse.SelectedIndex < 0 || cboColumnNo.SelectedIndex < 0 || cboDirection.SelectedIndex < 0)
                return;
            int k = cboResponse.SelectedIndex;
            // Responses 0 to 4 read a column slot; the abutment responses ignore it.
            grpColumnNo.IsEnabled = k < 5;
            // cumulative distribution of the response over the motions
            double[] cdf = ResponseDistribution.Cumulative(MotionValues(k, cboColumnNo.SelectedIndex, cboDirection.SelectedIndex));
            List<DataPoint> points = new List<DataPoint>();
            m_strData = m_strResponses[k] + "  Cumulative Probability\r\n";
            // cdf holds pairs, so the step is 2. An empty cdf gives no points and only the header
            // line.
            for (int i = 0; i + 1 < cdf.Length; i += 2)
            {
                points.Add(new DataPoint(cdf[i], cdf[i + 1]));
                m_strData += String.Format("{0:g}  {1:g}\r\n", cdf[i], cdf[i + 1]);
            }
            txtPlot.Text = "Cumulative Distribution of " + m_strResponses[k];
            oxyPlotData.XTitle = m_strResponses[k];
            oxyPlotData.YTitle = "Cumulative Probability";
            oxyPlotData.Points = points;
            oxyModel.InvalidatePlot(true);
        }

        // the response of each motion run (unselected and unfinished motions skipped, as in BridgeEDP)
        private double[] MotionValues(int k, int column, int dir)
        {
            List<double> values = new List<double>();
            // The motion count comes from m_dbMaxDriftRatio and is used for every response, so
            // each array read by ResponseValue needs at least that many motions.
            for (int i = 0; i < msbDoc.m_dbMaxDriftRatio.GetLength(0); i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0 && msbDoc.m_intMultiMotion_runDone[i] != -1)
                    values.Add(ResponseValue(k, i, column, dir));
            }
            return values.ToArray();
        }

        // column arrays [motion, column, dir], their SRSS [motion, column], abutment arrays [motion, 0-3 left / 4-7 right]
        private double ResponseValue(int k, int motion, int column, int dir)
        {
            double[][,,] columnResponses = { msbDoc.m_dbMaxDriftRatio, msbDoc.m_dbResidualDriftRatio, msbDoc.m_dbResidualPilecapDisp };
            double[][,] columnSRSS = { msbDoc.m_dbMaxDriftRatioSRSS, msbDoc.m_dbResidualDriftRatioSRSS };
            double[][,] abutResponses = { msbDoc.m_dbMaxRelDeckAbutDisp, msbDoc.m_dbResidualRelDeckAbutDisp, msbDoc.m_dbMaxBearingDisp,
                msbDoc.m_dbResidualBearingDisp, msbDoc.m_dbMaxApproachDisp, msbDoc.m_dbResidualApproachDisp, msbDoc.m_dbMaxAbutFoundDisp,
                msbDoc.m_dbResidualAbutFoundDisp };
            if (k < 3)
                return columnResponses[k][motion, column, dir];
            // SRSS arrays have no direction dimension, so dir is ignored for k 3 and 4.
            if (k < 5)
                return columnSRSS[k - 3][motion, column];
            // From k = 5 the responses come in left/right pairs. For k = 8, (8 - 5) / 2 = 1 picks
            // m_dbResidualRelDeckAbutDisp and (8 - 5) % 2 = 1 picks the right block, slot 4 + dir.
            return abutResponses[(k - 5) / 2][motion, (k - 5) % 2 * 4 + dir];
        }

        private void Selection_Changed(object sender, SelectionChangedEventArgs e)
        {
            updatePlot();
        }

        private void btnViewData_Click(object sender, RoutedEventArgs e)
        {
            var viewData = new ViewData
            {
                Owner = this,
                m_strData = m_strData
            };
            // Modal and owned by this window; it shows m_strData from the last updatePlot.
            viewData.ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            mainWindow.Activate();
            msbDoc.m_blOutputBridgeResponseDistributionOpened = false;
        }
    }

    // the empirical distribution of a response over the motions
    public static class ResponseDistribution
    {
        // sorted values with their cumulative probabilities, interleaved (value, i/n)
        public static double[] Cumulative(double[] values)
        {
            // Cloned, so the caller's array keeps its motion order after sorting.
            double[] sorted = (double[])values.Clone();
            Array.Sort(sorted);
            double[] cdf = new double[sorted.Length * 2];
            for (int i = 0; i < sorted.Length; i++)
            {
                cdf[i * 2] = sorted[i];
                // Probability is (i + 1) / n. For values {3, 1, 2} the pairs are (1, 1/3), (2,
                // 2/3), (3, 1); equal values each get their own step, and empty input returns an
                // empty array.
                cdf[i * 2 + 1] = (double)(i + 1) / sorted.Length;
            }
            return cdf;
        }
    }
}
