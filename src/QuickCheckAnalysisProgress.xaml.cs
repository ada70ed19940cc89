/*
 * Polls two trace files in the document's temp folder every 200 ms while an external analysis
 * process runs, and turns them into a rounded percentage for the label and progress bar.
 * traceTot.txt gives the run number and total time, and traceCurr.txt gives the current time. The
 * last percentage and run number carry over between ticks, so the bar never drops within a run.
 * When the final run reaches 100%, the window closes and opens a result window chosen by the
 * analysis type. If the process exits before that, its log is shown as a failure. msbDoc must be
 * set before the window loads, because every tick reads it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Windows.Threading;
using System.Threading;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for QuickCheckAnalysisProgress.xaml
    /// </summary>
    public partial class QuickCheckAnalysisProgress : Window
    {
        /// <summary>
        /// Runs its ticks on the UI thread. It is stopped on close, on completion, on failure and
        /// on cancel.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        private double m_dbTotalTime;
        /// <summary>
        /// Last percentage shown. Within the same run, the bar is held here instead of moving
        /// backwards.
        /// </summary>
        private int m_intLastPos;
        /// <summary>
        /// Run number behind m_intLastPos. When a later run appears, the percentage resets to 0.
        /// </summary>
        private int m_intLastRun;
        private int m_intPercentage;
        private int m_intRunNo;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        public QuickCheckAnalysisProgress()
        {
            InitializeComponent();

            dispatcherTimer = new DispatcherTimer();
            // The format right-aligns the number in four characters, so zero shows as "   0%".
            lblPercentage.Content = string.Format("{0,4:d}%", 0);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            prgAnalysis.Value = 0;
            Title = "OpenSees Analysis in Progress";

            // Starting the timer in Loaded rather than in the constructor lets fields assigned
            // after construction be in place before the first tick.
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            // Stops the timer however the window closes, including from the title bar, so ticks
            // don't touch a closed window.
            Closed += (s, args) => dispatcherTimer.Stop();
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            StreamReader srLog;

            double dbCurrentTime = 0.0;
            int intPercent = 0;
            bool bLongRun = false;

            string strPercent;
            string strLine;
            string strPath = msbDoc.m_strTempFolder + "\\";
            string strTotalPath = strPath + "traceTot.txt";
            try
            {
                srLog = new StreamReader(strTotalPath);
            }
            catch
            {
                // A missing or locked trace file just skips this tick and tries again 200 ms
                // later. The process-exit check is skipped as well.
                return;
            }
            strLine = srLog.ReadLine();
            srLog.Close();
            if (strLine == null)
                return;
            strLine.Trim();
            // A null separator splits on whitespace, and empty entries are dropped. For example,
            // "2   15.0" gives ["2", "15.0"].
            string[] strData = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (strData.Length < 2 || !int.TryParse(strData[0], out m_intRunNo) || !double.TryParse(strData[1], out m_dbTotalTime))
                goto CheckExit;
            // Run 11 is shown as run 1, but its current time is later offset by half the total.
            // With total 20 and current 5, it shows (5+10)/20 = 75%.
            if (m_intRunNo == 11)
            {
                m_intRunNo = 1;
                bLongRun = true;
            }

            string strDescr = "";
            // Type 1 has a single run, while types 0, 2 and 3 have two. Any other type leaves the
            // description empty for run 2.
            if (m_intRunNo == 1)
            {
                if (msbDoc.m_intQuickCheckAnalysisType == 1)
                    strDescr = "Run 1 of 1: Application of own weight...";
                else
                    strDescr = "Run 1 of 2: Application of own weight...";
            }
            else if (m_intRunNo == 2)
            {
                if (msbDoc.m_intQuickCheckAnalysisType == 0)
                    strDescr = "Run 2 of 2: Mode Shape Analysis...";
                else if (msbDoc.m_intQuickCheckAnalysisType == 2)
                    strDescr = "Run 2 of 2: Pushover Analysis (Longitudinal Direction)...";
                else if (msbDoc.m_intQuickCheckAnalysisType == 3)
                    strDescr = "Run 2 of 2: Pushover Analysis (Transverse Direction)...";
            }
            lblDescription.Content = strDescr;

            string strPath1 = strPath + "traceCurr.txt";
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(strPath1);
            }
            catch
            {
                return;
            }
            
            if (sr != null)
            {
                strLine = sr.ReadLine();
                if (strLine != null)
                    double.TryParse(strLine, out dbCurrentTime);
                sr.Close();

                if ((m_intRunNo == 1) && (bLongRun == true))
                    dbCurrentTime += (m_dbTotalTime / 2.0);

                // Adding 0.5 before truncating rounds to the nearest value. For example, 3.76 of
                // 10 gives 37.6 + 0.5, which becomes 38.
                intPercent = (int)((dbCurrentTime * 100) / m_dbTotalTime + 0.5);

                // In the same run, a drop or a value over 100 keeps the previous value. On a
                // higher run number it resets to 0, so for example 120 after run 1's 80 shows 0.
                if ((intPercent < m_intLastPos) || (intPercent > 100))
                {
                    if (m_intLastRun == m_intRunNo)
                        intPercent = m_intLastPos;
                    else if (m_intLastRun < m_intRunNo)
                        intPercent = 0;
                }

                m_intLastPos = intPercent;
                m_intLastRun = m_intRunNo;
            }
            else
                intPercent = m_intLastPos;
            strPercent = string.Format("{0,4:d}%", intPercent);
            lblPercentage.Content = strPercent;
            prgAnalysis.Value = intPercent;

            // Analysis has reached 100%
            if (intPercent >= 100)
            {
                // Final run finished (second run, or the only run of a gravity analysis)
                if ((m_intRunNo >= 2) || (msbDoc.m_intQuickCheckAnalysisType == 1 && m_intRunNo >= 1))
                {
                    // Stops the timer before the modal dialogs. ShowDialog pumps messages, so the
                    // timer could otherwise tick again meanwhile.
                    dispatcherTimer.Stop();

                    Thread.Sleep(500);
                    Close();

                    // Because this window is already closed, each result window is owned by the
                    // main window. Types 2 and 3 share the lateral window and differ only in
                    // direction, 0 or 1.
                    if (msbDoc.m_intQuickCheckAnalysisType == 0)
                    {
                        var win = new BridgeNaturalPeriods();
                        win.msbDoc = msbDoc;
                        win.Owner = mainWindow;

                        win.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 1)
                    {
                        var win = new BridgeGravityResponse();
                        win.msbDoc = msbDoc;
                        win.Owner = mainWindow;

                        win.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 2)
                    {
                        var win = new BridgeLateralResponse();
                        win.msbDoc = msbDoc;
                        win.mainWindow = mainWindow;
                        win.m_intDirection = 0;
                        win.Owner = mainWindow;

                        win.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 3)
                    {
                        var win = new BridgeLateralResponse();
                        win.msbDoc = msbDoc;
                        win.mainWindow = mainWindow;
                        win.m_intDirection = 1;
                        win.Owner = mainWindow;

                        win.ShowDialog();
                    }
                    // Returning here keeps a finished process from being reported as failed.
                    return;
                }
            }
            // This is reached with an unparsable trace line or an unfinished final run. If the
            // process has already ended at that point, the analysis counts as failed.
            CheckExit:
            if (msbDoc.m_exeProcess.HasExited)
            {
                Close();
                dispatcherTimer.Stop();
                // The analysis type, 0 to 3, indexes this array to pick the log file name.
                string[] names = { "ModeShape", "GravityRun", "PushoverLong", "PushoverTrans" };
                var viewData = new ViewData();
                string path = msbDoc.m_strTempFolder + names[msbDoc.m_intQuickCheckAnalysisType] + ".log";
                string log = "";
                // An unreadable log leaves the text empty, but the failure window still opens.
                try
                {
                    log = System.IO.File.ReadAllText(path);
                }
                catch (Exception)
                {
                    // ignored
                }

                viewData.Owner = mainWindow;
                viewData.m_strData = log;
                viewData.Title = string.Format(
                    "Analysis failed! Check the analysis log below and then fix your model input accordingly and try again.");
                viewData.Width = 800;
                viewData.ShowDialog();
            }

            return;
        }

        private void btnAnalysis_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mbResult =
                MessageBox.Show("Do you want to stop the analysis?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Declining leaves the process running and the polling going on.
            if (mbResult != MessageBoxResult.Yes)
                return;
            
            // The timer is stopped before Kill. Otherwise a tick could see the exited process and
            // open the failure window.
            dispatcherTimer.Stop();
            msbDoc.m_exeProcess.Kill();

            Close();
        }
    }
}
