/*
 * Scatter-plots one intensity measure of each selected, finished motion against its peak bridge
 * acceleration, bridge displacement or input acceleration in the chosen direction. Window_Loaded
 * fills the selection boxes, then sets m_blLoaded and calls updatePlot once, so selection events
 * raised while filling do nothing. updatePlot picks the IM array by selection index and builds
 * points through MotionPoints and ResponseValue. It writes the same points into m_strData for the
 * View Data dialog. msbDoc and mainWindow must be assigned before the window is shown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OxyPlot;

namespace DormeRex
{
    // Bridge Peak Accelerations and Displacements: the peak bridge and ground responses of each motion against its intensity measure
    public partial class BridgePeakAcc : Window
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow mainWindow;
        public OxyPlotData oxyPlotData;
        public string m_strData = "";
        /// <summary>
        /// Blocks updatePlot until every selection box has been filled.
        /// </summary>
        private bool m_blLoaded;

        private static readonly string[] m_strResponses = { "Max. Bridge Acceleration", "Max. Bridge Displacement", "Max. Input Acceleration" };
        private static readonly string[] m_strIMs =
            {"PGA", "PGV", "PGD", "D(5-95)", "CAV", "Arias Intensity", "SA (Period = 1 sec)", "SV (Period = 1 sec)", "SD (Period = 1 sec)",
             "PSA (Period = 1 sec)", "PSV (Period = 1 sec)"};

        public BridgePeakAcc()
        {
            InitializeComponent();
            oxyPlotData = new OxyPlotData();
            oxyPlotData.Points = new List<DataPoint>();
            this.DataContext = oxyPlotData;
            Line1.Color = Colors.Blue;
            // Markers only with no connecting line, so motions plot as a scatter.
            Line1.LineStyle = LineStyle.None;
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
            foreach (string str in m_strIMs)
                cboIM.Items.Add(str);
            cboIM.SelectedIndex = 0;
            cboResponse.SelectedIndex = 0;
            cboDirection.SelectedIndex = 3;
            m_blLoaded = true;
            updatePlot();
        }

        private void updatePlot()
        {
            if (!m_blLoaded || cboResponse.SelectedIndex < 0 || cboDirection.SelectedIndex < 0 || cboIM.SelectedIndex < 0)
                return;
            int k = cboResponse.SelectedIndex;
            int dir = cboDirection.SelectedIndex;
            // Array order must follow m_strIMs, as one index selects from both.
            double[][,] ims = { msbDoc.m_dbPGA, msbDoc.m_dbPGV, msbDoc.m_dbPGD, msbDoc.m_dbSMD, msbDoc.m_dbCAV, msbDoc.m_dbAriasBracketed,
                msbDoc.m_dbSa, msbDoc.m_dbSv, msbDoc.m_dbSd, msbDoc.m_dbPSa, msbDoc.m_dbPSv };
            double[,] im = ims[cboIM.SelectedIndex];

            List<DataPoint> points = MotionPoints(im, k, dir);
            m_strData = m_strIMs[cboIM.SelectedIndex] + "  " + m_strResponses[k] + "\r\n";
            foreach (DataPoint point in points)
                m_strData += String.Format("{0:g}  {1:g}\r\n", point.X, point.Y);
            txtPlot.Text = m_strResponses[k] + " vs. " + m_strIMs[cboIM.SelectedIndex];
            oxyPlotData.XTitle = m_strIMs[cboIM.SelectedIndex];
            oxyPlotData.YTitle = m_strResponses[k];
            oxyPlotData.Points = points;
            oxyModel.InvalidatePlot(true);
        }

        // one point per motion run: its intensity measure against its response (unselected and unfinished motions skipped, as in BridgeEDP)
        private List<DataPoint> MotionPoints(double[,] im, int k, int dir)
        {
            List<DataPoint> points = new List<DataPoint>();
            // The motion count comes from the IM array's first dimension, and the selection and
            // run-done arrays are read at the same index.
            for (int i = 0; i < im.GetLength(0); i++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[i] != 0 && msbDoc.m_intMultiMotion_runDone[i] != -1)
                    points.Add(new DataPoint(im[i, dir], ResponseValue(k, i, dir)));
            }
            return points;
        }

        private double ResponseValue(int k, int motion, int dir)
        {
            // Order must follow m_strResponses; each array is indexed by motion and then
            // direction.
            double[][,] responses = { msbDoc.m_dbMaxBridgeAcc, msbDoc.m_dbMaxBridgeDisp, msbDoc.m_dbMaxInputAcc };
            return responses[k][motion, dir];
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
            // Modal and owned by this window, so it shows the data of the current selections.
            viewData.ShowDialog();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Reactivates the main window and clears this window's opened flag in msbDoc.
            mainWindow.Activate();
            msbDoc.m_blOutputBridgePeakAccOpened = false;
        }
    }
}
