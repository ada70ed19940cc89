/*
 * Shows a progress window while an external analysis process runs, polling two trace files to turn
 * elapsed analysis time into a percentage. Window_Loaded sets the title, wires both timers and
 * starts the 200 ms poll. Each tick reads the run number and total time from traceTot.txt, then
 * the current time from traceCurr.txt or traceCurrAuto.txt, and updates the label and the bar.
 * When run 2 reaches 100% the window closes and the main window opens a result view chosen by
 * m_intFEAType. If the process exits first, a warning is shown instead. The stop button and
 * Unloaded both clear the shared document's model lock and refresh the main window's lock image.
 */
namespace DormeRex
{
    using DormeRex.Properties;
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class Progress : Window
    {
        /// <summary>
        /// Poll timer started by Window_Loaded; it is stopped on Closed, by the stop button, on
        /// completion or when the process has exited.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// One-shot 500 ms timer, started only after completion in testing mode.
        /// </summary>
        private readonly DispatcherTimer dispatcherTesterTimer;
        private double m_dbTotalTime;
        /// <summary>
        /// Last percentage shown; together with m_intLastRun it keeps the bar from moving backward
        /// within a run. Both start at 0.
        /// </summary>
        private int m_intLastPos;
        private int m_intLastRun;
        private int m_intPercentage;
        private int m_intRunNo;
        /// <summary>
        /// Both public references must be set before the window loads, since Loaded, every tick and
        /// Unloaded dereference them.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        public Progress()
        {
            this.InitializeComponent();
            this.dispatcherTimer = new DispatcherTimer();
            this.dispatcherTesterTimer = new DispatcherTimer();
            // "{0,4:d}" right-aligns the integer in four characters, so 0 shows as "   0%".
            this.lblPercentage.Content = string.Format("{0,4:d}%", 0);
        }

        private void btnAnalysis_Click(object sender, RoutedEventArgs e)
        {
            if (System.Windows.MessageBox.Show("Do you want to stop the analysis?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                this.dispatcherTimer.Stop();
                this.msbDoc.m_exeProcess.Kill();
                this.msbDoc.m_blModelLocked = false;
                this.mainWindow.UpdateLockImage(this.msbDoc.m_blModelLocked);
                this.mainWindow.Activate();
                this.Close();
            }
        }

        /// <summary>
        /// Stops itself first so it fires once per Start, closes every open window whose title
        /// lacks "DormeRex", then starts the main window's timer.
        /// </summary>
        private void dispatcherTesterTimer_Tick(object sender, EventArgs e)
        {
            this.dispatcherTesterTimer.Stop();
            foreach (Window window in System.Windows.Application.Current.Windows)
            {
                if (!window.Title.Contains("DormeRex"))
                {
                    window.Close();
                }
            }
            this.mainWindow.dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            StreamReader reader;
            double num = 0.0;
            int num2 = 0;
            bool flag = false;
            // The trace folder is the model folder followed by the file name plus its suffix,
            // ending in a backslash.
            string path = this.msbDoc.m_strFileName + this.msbDoc.m_strFileNameSfx;
            string text2 = this.msbDoc.m_strModelFolder + @"\" + path + @"\";
            string str3 = text2 + "traceTot.txt";
            // A missing or unreadable trace file just skips this tick; the next tick retries 200
            // ms later.
            try
            {
                reader = new StreamReader(str3);
            }
            catch
            {
                return;
            }
            string input = reader.ReadLine();
            reader.Close();
            if (input == null)
            {
                return;
            }
            input.Trim();
            // Null separators split on whitespace and drop empty entries, so "2  150.0" gives "2"
            // and "150.0".
            string[] strArray = input.Split((string[])null, StringSplitOptions.RemoveEmptyEntries);
            if (strArray.Length < 2)
            {
                return;
            }
            this.m_intRunNo = Convert.ToInt32(strArray[0]);
            this.m_dbTotalTime = Convert.ToDouble(strArray[1]);
            // Run number 11 is shown as run 1 but sets flag, which later adds half the total time.
            // For example, total 200 and current 20 give 20 + 100 = 120, which is 60%.
            if (this.m_intRunNo == 11)
            {
                this.m_intRunNo = 1;
                flag = true;
            }
            string content = "";
            if (this.m_intRunNo == 1)
            {
                content = "Run 1 of 2: Application of own weight...";
            }
            else if (this.m_intRunNo == 2)
            {
                if (this.msbDoc.m_intFEAType == 0)
                {
                    content = "Run 2 of 2: Pushover analysis...";
                }
                else if (this.msbDoc.m_intFEAType == 1)
                {
                    content = "Run 2 of 2: Mode Shape analysis...";
                }
                else if (this.msbDoc.m_intFEAType == 3)
                {
                    content = "Run 2 of 2: Analysis of displacement time history input...";
                }
            }
            this.lblDescription.Content = content;
            string str4 = text2 + "traceCurr.txt";
            // The auto-switch trace file is read only for run 2 of analyses other than mode shape.
            if (this.msbDoc.m_blAutomaticSwitchTimeIntegration && (this.msbDoc.m_intFEAType != 1) && (this.m_intRunNo == 2))
            {
                str4 = text2 + "traceCurrAuto.txt";
            }
            reader = null;
            try
            {
                reader = new StreamReader(str4);
            }
            catch
            {
                return;
            }
            if (reader != null)
            {
                input = reader.ReadLine();
                if (input != null)
                {
                    // If the line does not parse, num stays 0.
                    double.TryParse(input, out num);
                }
                reader.Close();
                if ((this.m_intRunNo == 1) && flag)
                {
                    num += this.m_dbTotalTime / 2.0;
                }
                // Rounds to the nearest percent: current 37.4 of total 150 gives 24.93 + 0.5,
                // truncated to 25.
                num2 = (int)(((num * 100.0) / this.m_dbTotalTime) + 0.5);

                // A reading below the last one, or above 100, is held at the last value within the
                // same run. It resets to 0 when the run number has risen. For example, run 1 ends
                // at 100 and run 2 first reads 3, so the bar shows 0.
                if ((num2 < this.m_intLastPos) || (num2 > 100))
                {
                    if (this.m_intLastRun == this.m_intRunNo)
                    {
                        num2 = this.m_intLastPos;
                    }
                    else if (this.m_intLastRun < this.m_intRunNo)
                    {
                        num2 = 0;
                    }
                }
                this.m_intLastPos = num2;
                this.m_intLastRun = this.m_intRunNo;
            }
            else
            {
                num2 = this.m_intLastPos;
            }
            string str5 = string.Format("{0,4:d}%", num2);
            this.lblPercentage.Content = str5;
            this.prgAnalysis.Value = num2;
            // Reaching 100% in run 1 keeps polling; only run 2 or later completes.
            if ((num2 >= 100) && (this.m_intRunNo >= 2))
            {
                this.dispatcherTimer.Stop();
                // Keeps 100% on screen for 500 ms before closing, blocking the UI thread
                // meanwhile.
                Thread.Sleep(500);
                this.Close();
                this.mainWindow.Activate();
                if (this.msbDoc.m_intFEAType == 0)
                {
                    this.mainWindow.openColumnResponseProfileOutput();
                }
                else if (this.msbDoc.m_intFEAType == 1)
                {
                    this.mainWindow.openDeformedMesh();
                }
                else if (this.msbDoc.m_intFEAType == 3)
                {
                    this.mainWindow.openColumnResponseHistoryOutput();
                }
                // Testing mode also opens the deformed mesh and starts the tester timer.
                if (this.mainWindow.m_blTesting)
                {
                    this.mainWindow.openDeformedMesh();
                    this.dispatcherTesterTimer.Start();
                }
            }
            else if (this.msbDoc.m_exeProcess.HasExited)
            {
                this.Close();
                this.dispatcherTimer.Stop();
                string msg = "Analysis may fail. Please check the model input and try again. \n\nFor more info, please click Menu 'Execute'->'OpenSees Analysis Log'.\n";
                // A process that ended at 1% or less gets the Tcl installation message instead of
                // the log hint.
                if (num2 <= 1)
                {
                    msg = "Analysis failed! Please download and install Tcl if you have not done so.\n";
                }
                System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                this.mainWindow.Activate();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.msbDoc.m_intFEAType == 0)
            {
                this.Title = "OpenSees Analysis in Progress (Pushover)";
            }
            else if (this.msbDoc.m_intFEAType == 1)
            {
                this.Title = "OpenSees Analysis in Progress (Mode Shape)";
            }
            this.dispatcherTimer.Tick += new EventHandler(this.dispatcherTimer_Tick);
            // Stopping on Closed ensures no tick runs after the window closes, whichever path
            // closed it.
            this.Closed += (s, args) => this.dispatcherTimer.Stop();
            this.dispatcherTesterTimer.Tick += new EventHandler(this.dispatcherTesterTimer_Tick);
            this.dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            this.dispatcherTesterTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            this.dispatcherTimer.Start();
        }

        /// <summary>
        /// Runs on every way of closing, so the model is unlocked after success as well as after
        /// cancel or failure.
        /// </summary>
        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            this.msbDoc.m_blModelLocked = false;
            this.mainWindow.UpdateLockImage(this.msbDoc.m_blModelLocked);
        }
    }
}
