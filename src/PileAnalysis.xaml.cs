/*
 * Runs a pile analysis for one bent chosen by the user. Dialogs that receive msbDoc set up the
 * pile-head loading, the imposed displacement and the options, and they mark the model modified.
 * btnRun_Click then has AnalysisEngine write input files in the temporary folder, runs OpenSees on
 * them, reads the results and plots displacement and bending moment against depth. The combo box
 * items and m_lstBents are filled in the same order, so a combo box position maps to a bent index.
 */
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for PileAnalysis.xaml: one pile of a bent on its soil springs under the pile-head
    /// loading or an imposed soil displacement; shows displacement and bending moment along the depth.
    /// </summary>
    public partial class PileAnalysis : Window
    {
        public DormeRexDoc msbDoc;
        public DormeRexMainWindow mainWindow;
        public AnalysisEngine analysisEngine;
        /// <summary>
        /// Bent indices in the order of cboBent's items, so cboBent.SelectedIndex indexes this
        /// list.
        /// </summary>
        private List<int> m_lstBents = new List<int>();
        private OxyPlotData dispData = new OxyPlotData();
        private OxyPlotData momentData = new OxyPlotData();

        public PileAnalysis()
        {
            InitializeComponent();
            oxyDisp.DataContext = dispData;
            oxyMoment.DataContext = momentData;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // the interior bents that stand on piles
            for (int i = 1; i < msbDoc.m_intNumberOfSpans && i < msbDoc.m_strArrSoilSpringDepths.Count; i++)
            {
                // Indices 1 to m_intNumberOfSpans - 1 are tried, so indices 0 and
                // m_intNumberOfSpans are never listed, and the loop also stops at the count of
                // soil spring depth sets. A bent is listed when there is no shaft foundation array
                // or its entry is 0. For example, with 4 spans, at least 4 depth sets and all
                // entries 0, Bents 2, 3 and 4 appear.
                if (msbDoc.m_intMultiSpanNoShaftFoundation == null || msbDoc.m_intMultiSpanNoShaftFoundation[i] == 0)
                {
                    m_lstBents.Add(i);
                    cboBent.Items.Add("Bent " + (i + 1).ToString());
                }
            }
            if (m_lstBents.Count > 0)
            {
                // When no bent qualifies, nothing is selected and SelectedIndex stays -1, which
                // btnRun_Click checks before running.
                cboBent.SelectedIndex = 0;
            }
        }

        private void btnPileheadLoading_Click(object sender, RoutedEventArgs e)
        {
            PileheadLoading dlg = new PileheadLoading();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            if (dlg.ShowDialog() == true)
            {
                // Accepting the dialog also checks the matching radio button. btnRun_Click reads
                // that button to choose between pile-head loading and imposed displacement.
                rbtPileheadLoading.IsChecked = true;
                msbDoc.m_blIsModified = true;
            }
        }

        private void btnImposedDisplacement_Click(object sender, RoutedEventArgs e)
        {
            ImposedDisplacement dlg = new ImposedDisplacement();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            if (dlg.ShowDialog() == true)
            {
                rbtImposedDisplacement.IsChecked = true;
                msbDoc.m_blIsModified = true;
            }
        }

        private void btnOptions_Click(object sender, RoutedEventArgs e)
        {
            PileAnalysisOptions dlg = new PileAnalysisOptions();
            dlg.msbDoc = msbDoc;
            dlg.Owner = this;
            if (dlg.ShowDialog() == true)
            {
                msbDoc.m_blIsModified = true;
            }
        }

        private void btnRun_Click(object sender, RoutedEventArgs e)
        {
            if (cboBent.SelectedIndex < 0)
            {
                MessageBox.Show("No bent with piles on soil springs!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            string strFileName = "PileAnalysis";
            string strCurrDir = Directory.GetCurrentDirectory();
            // OpenSees gets a bare file name, so the temporary folder becomes the current
            // directory for the run, letting the input and output files be found there. The
            // previous directory is restored afterwards.
            Directory.SetCurrentDirectory(msbDoc.m_strTempFolder);
            double[] dbDepths, dbDisp, dbMoment;
            bool blDone = false;
            if (analysisEngine.CreatePileAnalysisInputFiles(m_lstBents[cboBent.SelectedIndex], rbtImposedDisplacement.IsChecked == true, strFileName, out dbDepths))
            {
                // Output from an earlier run is deleted first, so that it is not left behind for
                // the read below if OpenSees writes no new files.
                File.Delete(strFileName + ".pdisp");
                File.Delete(strFileName + ".pforce");
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                startInfo.FileName = msbDoc.m_appParentPath + "\\openSees.exe";
                startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                startInfo.Arguments = strFileName + ".tcl";
                try
                {
                    using (Process process = Process.Start(startInfo))
                    {
                        process.WaitForExit();
                    }
                    blDone = analysisEngine.ReadPileAnalysisOutput(strFileName, dbDepths.Length, out dbDisp, out dbMoment);
                    if (blDone)
                    {
                        ShowResults(dbDepths, dbDisp, dbMoment);
                    }
                }
                catch (Exception)
                {
                    // An exception from starting OpenSees or from reading its output is reported
                    // like any failed run.
                    blDone = false;
                }
            }
            Directory.SetCurrentDirectory(strCurrDir);
            if (!blDone)
            {
                MessageBox.Show("Pile analysis failed!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void ShowResults(double[] dbDepths, double[] dbDisp, double[] dbMoment)
        {
            // Result units follow the Tcl units: SI when the model is SI or m_blTclUseSI is set,
            // and inches and kip-in otherwise. The depth axis follows only the model unit, m or
            // ft.
            bool blSI = msbDoc.m_intUnit == 0 || msbDoc.m_blTclUseSI;
            List<DataPoint> dispPoints = new List<DataPoint>();
            List<DataPoint> momentPoints = new List<DataPoint>();
            for (int i = 0; i < dbDepths.Length; i++)
            {
                // Depth is negated so that it grows downward on the Y axis; for example, a depth
                // of 3 m plots at y = -3.
                dispPoints.Add(new DataPoint(dbDisp[i], -dbDepths[i]));
                momentPoints.Add(new DataPoint(dbMoment[i], -dbDepths[i]));
            }
            dispData.Points = dispPoints;
            dispData.XTitle = blSI ? "Displacement [m]" : "Displacement [in]";
            dispData.YTitle = msbDoc.m_intUnit == 0 ? "Depth [m]" : "Depth [ft]";
            momentData.Points = momentPoints;
            momentData.XTitle = blSI ? "Bending Moment [kN-m]" : "Bending Moment [kip-in]";
            momentData.YTitle = dispData.YTitle;
            oxyDisp.InvalidatePlot(true);
            oxyMoment.InvalidatePlot(true);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
