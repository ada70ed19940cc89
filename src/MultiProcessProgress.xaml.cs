using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for MultiProcessProgress.xaml
    /// </summary>
    public partial class MultiProcessProgress : Window
    {
        /// <summary>
        /// Polls the trace files of up to eight parallel analyses every 500 ms and shows one panel
        /// per thread. It closes itself and opens the output once every used thread is finished.
        /// </summary>
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// This matches the eight panels in the window. m_intMultiMotion_numOfThreads must not
        /// exceed it, or the arrays below are indexed past their end.
        /// </summary>
        private int MAXNUMOFTHREADS = 8;
        public AnalysisEngine analysisEngine;

        int[] m_intRunNo;
        int[] m_intLastRun;

        double[] m_dbTotalTime;
        int[] m_intLastPos;

        bool blQuietExit;

        public MultiProcessProgress()
        {
            InitializeComponent();
            dispatcherTimer = new DispatcherTimer();

            m_intRunNo = new int[MAXNUMOFTHREADS];
            m_intLastRun = new int[MAXNUMOFTHREADS];

            m_dbTotalTime = new double[MAXNUMOFTHREADS];
            m_intLastPos = new int[MAXNUMOFTHREADS];

            grpCurrentMotion = new System.Windows.Controls.GroupBox[MAXNUMOFTHREADS];
            lblDescription = new System.Windows.Controls.Label[MAXNUMOFTHREADS];
            prevDescription = new string[MAXNUMOFTHREADS];
            btnSkip = new System.Windows.Controls.Button[MAXNUMOFTHREADS];
            prgMotion = new System.Windows.Controls.ProgressBar[MAXNUMOFTHREADS];
            txtPercentage = new System.Windows.Controls.TextBlock[MAXNUMOFTHREADS];
            txtCurrentMotion = new System.Windows.Controls.TextBlock[MAXNUMOFTHREADS];

            // Panels 2 to 8 end up collapsed so they take no space. Window_Loaded shows only the
            // ones with work.
            grpCurrentMotion2.Visibility = Visibility.Hidden;
            grpCurrentMotion2.Visibility = Visibility.Collapsed;
            grpCurrentMotion3.Visibility = Visibility.Hidden;
            grpCurrentMotion3.Visibility = Visibility.Collapsed;
            grpCurrentMotion4.Visibility = Visibility.Hidden;
            grpCurrentMotion4.Visibility = Visibility.Collapsed;
            grpCurrentMotion5.Visibility = Visibility.Hidden;
            grpCurrentMotion5.Visibility = Visibility.Collapsed;
            grpCurrentMotion6.Visibility = Visibility.Hidden;
            grpCurrentMotion6.Visibility = Visibility.Collapsed;
            grpCurrentMotion7.Visibility = Visibility.Hidden;
            grpCurrentMotion7.Visibility = Visibility.Collapsed;
            grpCurrentMotion8.Visibility = Visibility.Hidden;
            grpCurrentMotion8.Visibility = Visibility.Collapsed;
            blQuietExit = false;
        }

        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;
        public int m_intNumRecordsReached = 1;
        public int m_intCurrRunningNum;

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            Title = "OpenSees Analysis in Progress (Base Shaking)";
            // Throughout this class, FEA type 3 with multi-support counts the displacement-history
            // sets in m_lstDispHistInfo, and every other case counts the selected motions.
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                Title = "OpenSees Analysis in Progress (Displacement Time History Input - Multi-Support)";
            }
            // With a single set or motion there is nothing to skip to, so only the stop button is
            // left.
            if ((msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport && msbDoc.m_lstDispHistInfo.Count == 1) ||
                msbDoc.m_intMultiMotionMotion_numOfSelected == 1)
            {
                btnSkip1.Visibility = Visibility.Hidden;
                btnStopAll.Content = "Stop";
            }
            for (int i = 0; i < msbDoc.m_intMultiMotion_numOfThreads; i++)
            {
                // Threads beyond the number of sets or motions get no panel, and their array slots
                // stay null.
                if ((msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport && i >= msbDoc.m_lstDispHistInfo.Count) ||
                    (!(msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport) && i >= msbDoc.m_intMultiMotionMotion_numOfSelected))
                {
                    break;
                }

                if (i == 0)
                {
                    grpCurrentMotion[i] = grpCurrentMotion1;
                    lblDescription[i] = lblDescription1;
                    btnSkip[i] = btnSkip1;
                    prgMotion[i] = prgMotion1;
                    txtPercentage[i] = txtPercentage1;
                    txtCurrentMotion[i] = txtCurrentMotion1;
                }
                else if (i == 1)
                {
                    grpCurrentMotion[i] = grpCurrentMotion2;
                    lblDescription[i] = lblDescription2;
                    btnSkip[i] = btnSkip2;
                    prgMotion[i] = prgMotion2;
                    txtPercentage[i] = txtPercentage2;
                    txtCurrentMotion[i] = txtCurrentMotion2;
                }
                else if (i == 2)
                {
                    grpCurrentMotion[i] = grpCurrentMotion3;
                    lblDescription[i] = lblDescription3;
                    btnSkip[i] = btnSkip3;
                    prgMotion[i] = prgMotion3;
                    txtPercentage[i] = txtPercentage3;
                    txtCurrentMotion[i] = txtCurrentMotion3;
                }
                else if (i == 3)
                {
                    grpCurrentMotion[i] = grpCurrentMotion4;
                    lblDescription[i] = lblDescription4;
                    btnSkip[i] = btnSkip4;
                    prgMotion[i] = prgMotion4;
                    txtPercentage[i] = txtPercentage4;
                    txtCurrentMotion[i] = txtCurrentMotion4;
                }
                else if (i == 4)
                {
                    grpCurrentMotion[i] = grpCurrentMotion5;
                    lblDescription[i] = lblDescription5;
                    btnSkip[i] = btnSkip5;
                    prgMotion[i] = prgMotion5;
                    txtPercentage[i] = txtPercentage5;
                    txtCurrentMotion[i] = txtCurrentMotion5;
                }
                else if (i == 5)
                {
                    grpCurrentMotion[i] = grpCurrentMotion6;
                    lblDescription[i] = lblDescription6;
                    btnSkip[i] = btnSkip6;
                    prgMotion[i] = prgMotion6;
                    txtPercentage[i] = txtPercentage6;
                    txtCurrentMotion[i] = txtCurrentMotion6;
                }
                else if (i == 6)
                {
                    grpCurrentMotion[i] = grpCurrentMotion7;
                    lblDescription[i] = lblDescription7;
                    btnSkip[i] = btnSkip7;
                    prgMotion[i] = prgMotion7;
                    txtPercentage[i] = txtPercentage7;
                    txtCurrentMotion[i] = txtCurrentMotion7;
                }
                else if (i == 7)
                {
                    grpCurrentMotion[i] = grpCurrentMotion8;
                    lblDescription[i] = lblDescription8;
                    btnSkip[i] = btnSkip8;
                    prgMotion[i] = prgMotion8;
                    txtPercentage[i] = txtPercentage8;
                    txtCurrentMotion[i] = txtCurrentMotion8;
                }

                grpCurrentMotion[i].Visibility = Visibility.Visible;
                prgMotion[i].Value = 0.0;
                txtPercentage[i].Text = "0%";
                txtCurrentMotion[i].Text = "Current Motion 1";
                // Every thread starts in run 1 at 0%. The description is kept for polls where the
                // files cannot be read.
                m_intLastRun[i] = 1;
                m_intRunNo[i] = 1;
                m_intLastPos[i] = 0;
                prevDescription[i] = "Run 2 of 2: Dynamic Run...";
            }
            // Counting starts from thread 0's motion, with one record already reached.
            m_intCurrRunningNum = msbDoc.m_intMultiMotion_currRunningNum[0];
            // This is called once directly so the panels are filled before the first tick.
            Timer();
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            dispatcherTimer.Start();
        }
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            Timer();
        }
        void Timer()
        {
            string strReached = "Reached:";

            int i;

            int runningCount = 0;

            for (i = 0; i < msbDoc.m_intMultiMotion_numOfThreads; i++)
            {
                if ((msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport && i >= msbDoc.m_lstDispHistInfo.Count) ||
                    (!(msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport) && i >= msbDoc.m_intMultiMotionMotion_numOfSelected))
                {
                    break;
                }

                // Each thread whose motion index is above the highest seen so far adds exactly
                // one, however far it jumps: going from 3 to 5 adds one.
                if (msbDoc.m_intMultiMotion_currRunningNum[i] > m_intCurrRunningNum)
                {
                    m_intCurrRunningNum = msbDoc.m_intMultiMotion_currRunningNum[i];
                    m_intNumRecordsReached++;
                }
            }

            string ess = "";
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo.Count > 1)
                {
                    ess = "s";
                }
                strReached = string.Format("Reached: {0:d} / {1:d} Set{2}.", m_intNumRecordsReached, msbDoc.m_lstDispHistInfo.Count, ess);
            }
            else
            {
                if (msbDoc.m_intMultiMotionMotion_numOfSelected > 1)
                {
                    ess = "s";
                }
                strReached = string.Format("Reached: {0:d} / {1:d} Motion{2}.", m_intNumRecordsReached, msbDoc.m_intMultiMotionMotion_numOfSelected, ess);
            }
            lblOverallProgress.Content = strReached;

            for (i = 0; i < msbDoc.m_intMultiMotion_numOfThreads; i++)
            {
                if ((msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport && i >= msbDoc.m_lstDispHistInfo.Count) ||
                    (!(msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport) && i >= msbDoc.m_intMultiMotionMotion_numOfSelected))
                {
                    break;
                }
                TrackProgress(i);
            }

            // A thread flag above zero means that thread has no motion left.
            for (i = 0; i < msbDoc.m_intMultiMotion_numOfThreads; i++)
            {
                if (msbDoc.m_intMultiMotion_RunningThreadFlag[i] > 0)
                {
                    runningCount++;
                }
            }
            bool blClose = false;
            // The window closes when every thread is finished, or when as many threads as there
            // are sets or motions are finished.
            if (runningCount >= msbDoc.m_intMultiMotion_numOfThreads)
            {
                blClose = true;
            }
            else if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                if (runningCount >= msbDoc.m_lstDispHistInfo.Count)
                {
                    blClose = true;
                }
            }
            else if (runningCount >= msbDoc.m_intMultiMotionMotion_numOfSelected)
            {
                blClose = true;
            }
            if (blClose)
            {
                // The timer is stopped first so no tick runs against the closed window.
                dispatcherTimer.Stop();

                // This lets Window_Closing skip the stop prompt and the killing of processes.
                blQuietExit = true;
                Close();

                mainWindow.Activate();
                if (msbDoc.m_blOutputForEDPOnly)
                {
                    mainWindow.openEDPOutput();
                }
                else
                {
                    mainWindow.openColumnResponseHistoryOutput();
                }
            }

        }

        System.Windows.Controls.GroupBox[] grpCurrentMotion;
        System.Windows.Controls.Label[] lblDescription;
        string[] prevDescription;
        System.Windows.Controls.Button[] btnSkip;
        System.Windows.Controls.ProgressBar[] prgMotion;
        System.Windows.Controls.TextBlock[] txtPercentage;
        System.Windows.Controls.TextBlock[] txtCurrentMotion;

        /// <summary>
        /// Updates one thread's panel and starts the next motion on that thread when the current
        /// one is done. Returns the motion index when it is negative, -1 when traceTot.txt cannot
        /// be opened or parsed, and 0 otherwise.
        /// </summary>
        public int TrackProgress(int threadNum)
        {
            double dbCurrTime = 0.0;
            string strPercentage;
            string strStat = "";

            int percentage;
            bool blFromZero = false;
            int i;

            int intMotionNum = msbDoc.m_intMultiMotion_currRunningNum[threadNum];
            if (intMotionNum < 0)
            {
                return intMotionNum;
            }

            string strWorkingFolder;
            string strCurrentMotionName;
            string strTxtCurrentMotion;

            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                string strSetFolder = "Set" + msbDoc.m_lstDispHistInfo[intMotionNum].SetNumber;

                // This also overwrites the document's m_strModelWorkingFolder, so after a tick it
                // holds the folder of the set polled last.
                msbDoc.m_strModelWorkingFolder = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" +
                    msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + strSetFolder + msbDoc.m_strFileNameSfx + "\\";

                strWorkingFolder = msbDoc.m_strModelWorkingFolder;
                strCurrentMotionName = strSetFolder;
                strTxtCurrentMotion = String.Format("Current Set {0:d}: #{1:d} {2}",
                    threadNum + 1, intMotionNum + 1, strCurrentMotionName);
            }
            else
            {
                strWorkingFolder = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" +
                    msbDoc.m_strArrMultiMotion_binNames[intMotionNum] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[intMotionNum]
                    + "\\" + msbDoc.m_strArrMultiMotion_motionNames[intMotionNum] + msbDoc.m_strFileNameSfx + "\\";
                strCurrentMotionName = msbDoc.m_strArrMultiMotion_binNames[intMotionNum] + "\\" +
                    msbDoc.m_strArrMultiMotion_earthquakeNames[intMotionNum] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[intMotionNum];
                strTxtCurrentMotion = String.Format("Current Motion {0:d}: #{1:d} {2}",
                    threadNum + 1, intMotionNum + 1, strCurrentMotionName);
            }

            txtCurrentMotion[threadNum].Text = strTxtCurrentMotion;
            // The first line holds a run number and the total time. Until the file can be opened,
            // the label keeps the stage of the last run.
            string strTotalTimeFileName = strWorkingFolder + "traceTot.txt";
            StreamReader s;

            try
            {
                s = new StreamReader(strTotalTimeFileName);
            }
            catch (Exception)
            {
                if (m_intLastRun[threadNum] == 1)
                {
                    strStat = "Run 1 of 2: Application of own weight...";
                    string strDescription = strStat;
                    lblDescription[threadNum].Content = strDescription;
                }
                else if (m_intLastRun[threadNum] == 2)
                {
                    strStat = "Run 2 of 2: Dynamic run...";
                    lblDescription[threadNum].Content = prevDescription[threadNum];
                }

                return -1;
            }
            try
            {
                string strLine = s.ReadLine();
                strLine = strLine.Trim();
                // Splits on any whitespace and drops empty parts: "2   20.0" gives run 2 and a
                // total time of 20.
                string[] splitString = strLine.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
                m_intRunNo[threadNum] = Convert.ToInt32(splitString[0]);
                m_dbTotalTime[threadNum] = Convert.ToDouble(splitString[1]);
            }
            catch (Exception)
            {
                // An empty file also ends here, because Trim on a null line throws. The reader is
                // still closed by finally.
                return -1;
            }
            finally
            {
                s.Close();
            }

            // Run number 11 is shown as run 1, with half the total time added to the current time
            // below.
            if (m_intRunNo[threadNum] == 11)
            {
                m_intRunNo[threadNum] = 1;
                blFromZero = true;
            }

            if (m_intRunNo[threadNum] == 1)
            {
                strStat = "Run 1 of 2: Application of own weight...";
            }
            else if (m_intRunNo[threadNum] == 2)
            {
                strStat = "Run 2 of 2: Dynamic run...";
            }
            else
            {
                // Any other run number keeps the stage of the previous poll.
                if (m_intLastRun[threadNum] == 1)
                {
                    strStat = "Run 1 of 2: Application of own weight...";
                }
                else if (m_intLastRun[threadNum] == 2)
                {
                    strStat = "Run 2 of 2: Dynamic run...";
                }
            }

            string strDesc = strStat;
            lblDescription[threadNum].Content = strDesc;

            string strCurrentFilename = strWorkingFolder + "traceCurr.txt";
            // The file is picked by m_intLastRun, the run seen at the previous poll.
            if (msbDoc.m_blAutomaticSwitchTimeIntegration && msbDoc.m_intFEAType != 1 && m_intLastRun[threadNum] == 2)
            {
                strCurrentFilename = strWorkingFolder + "traceCurrAuto.txt";
            }

            StreamReader currentReader;
            try
            {
                currentReader = new StreamReader(strCurrentFilename);
            }
            catch (Exception)
            {
                // When the current time cannot be read, the bar stays at its last position and the
                // percentage text is left as it was.
                i = m_intLastPos[threadNum];
                prgMotion[threadNum].Value = i;
                lblDescription[threadNum].Content = prevDescription[threadNum];
                return 0;
            }

            try
            {
                string strCurrent = currentReader.ReadLine();
                dbCurrTime = Convert.ToDouble(strCurrent);
            }
            catch (Exception)
            {
                i = m_intLastPos[threadNum];
                prgMotion[threadNum].Value = i;
                lblDescription[threadNum].Content = prevDescription[threadNum];
                return 0;
            }
            finally
            {
                currentReader.Close();
            }

            // Example: a total of 20 s and a current time of 3 s give 3 + 10 = 13 s, which is 65%.
            if (m_intRunNo[threadNum] == 1 & blFromZero)
            {
                dbCurrTime += m_dbTotalTime[threadNum] / 2.0;
            }

            // Rounded to the nearest percent: 7.5 s of 20 s gives 37.5 + 0.5, which is 38.
            percentage = (int)(dbCurrTime * 100.0 / m_dbTotalTime[threadNum] + 0.5);
            // Within one run the bar never moves back, and values above 200 are ignored. Once the
            // run number has risen, the bar restarts at 0. If the run number fell, the computed
            // value stands.
            if (percentage < m_intLastPos[threadNum] || percentage > 200)
            {
                if (m_intLastRun[threadNum] == m_intRunNo[threadNum])
                {
                    percentage = m_intLastPos[threadNum];
                }
                else if (m_intLastRun[threadNum] < m_intRunNo[threadNum])
                {
                    percentage = 0;
                }
            }
            // The value is stored before clamping, so the last position can be above 100 while the
            // bar shows 100.
            m_intLastPos[threadNum] = percentage;
            m_intLastRun[threadNum] = m_intRunNo[threadNum];


            
            if (percentage > 100)
            {
                percentage = 100;
            }
            else if (percentage < 0)
            {
                percentage = 0;
            }

            strPercentage = String.Format("{0,3:d}%", percentage);
            txtPercentage[threadNum].Text = strPercentage;
            prgMotion[threadNum].Value = percentage;

            // Only run 2 shows elapsed seconds. A current time of zero keeps the previous text.
            if (m_intRunNo[threadNum] == 2)
            {
                if (dbCurrTime > 0)
                {
                    string strDescription = String.Format("{0}    (Finished: {1:g} / {2:g} seconds)", strStat, dbCurrTime, m_dbTotalTime[threadNum]);
                    lblDescription[threadNum].Content = strDescription;
                    prevDescription[threadNum] = strDescription;
                }
                else
                {
                    lblDescription[threadNum].Content = prevDescription[threadNum];
                }

            }
            else
            {
                string strDescription = strStat;
                lblDescription[threadNum].Content = strDescription;
            }

            // A thread is done only at 100% of run 2 or later and once its process has exited. It
            // then takes the first motion whose running flag is negative; in motion mode that
            // motion must also be selected.
            if (percentage >= 100 && m_intRunNo[threadNum] >= 2)
            {
                if (msbDoc.m_exeMultiProcess[threadNum].HasExited)
                {
                    int j;
                    int nextMotion = -1;

                    if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
                    {
                        for (j = 0; j < msbDoc.m_lstDispHistInfo.Count; j++)
                        {
                            if (msbDoc.m_intMultiMotion_RunningMotionFlag[j] < 0)
                            {
                                nextMotion = j;
                                break;
                            }
                        }

                    }
                    else
                    {
                        for (j = 0; j < msbDoc.m_intMultiMotion_numMotions; j++)
                        {
                            if (msbDoc.m_intMultiMotion_RunningMotionFlag[j] < 0 && msbDoc.m_intMultiMotionMotion_Selected[j] == 1)
                            {
                                nextMotion = j;
                                break;
                            }
                        }
                    }


                    // The thread is marked -1 and its counters are reset before CreateAnalysis
                    // starts the motion.
                    if (nextMotion >= 0)
                    {
                        msbDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = -1;
                        m_intLastPos[threadNum] = 0;
                        m_intRunNo[threadNum] = 1;
                        m_intLastRun[threadNum] = 1;
                        m_dbTotalTime[threadNum] = 1;
                        
                        analysisEngine.CreateAnalysis(nextMotion);
                    }
                    else
                    {
                        // With no motion left, flag 1 makes Timer count this thread as finished.
                        msbDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = 1;
                    }
                }
            }
            else if (percentage < 100 && msbDoc.m_exeMultiProcess[threadNum].HasExited)
            {
                string strDescription = String.Format("{0}    (Convergence not achieved at: {1:g} / {2:g} seconds)", strStat, dbCurrTime, m_dbTotalTime[threadNum]);
                if (percentage <= 1)
                {
                    strDescription = "Analysis failed! Please download and install Tcl if you have not done so.\n";
                }
                lblDescription[threadNum].Content = strDescription;
            }
            return 0;
        }
        private void btnStopAll_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag makes Window_Closing ask before killing the processes.
            blQuietExit = false;
            Close();
        }

        /// <summary>
        /// Asks, then stops the thread's analysis and starts the next free motion on it. Returns 0
        /// if not confirmed, the negative motion index if the thread has none, 1 when nothing is
        /// left, and 9 when a next motion was started.
        /// </summary>
        private int KillCurrentAndMoveToNextMotion(int threadNum)
        {
            // forcibly close the process
            MessageBoxResult mr = MessageBox.Show("Do you want to stop analysis for this motion?",
                "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            // No, Cancel and closing the box all leave the analysis running.
            if (mr != MessageBoxResult.Yes)
            {
                return 0;
            }

            int intMotionNum = msbDoc.m_intMultiMotion_currRunningNum[threadNum];

            if (intMotionNum < 0)
            {
                return intMotionNum;
            }

            string strWorkingFolder;

            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                string strSetFolder = "Set" + msbDoc.m_lstDispHistInfo[intMotionNum].SetNumber;

                // This is the same folder as in TrackProgress, but the document's working folder
                // is not changed here.
                strWorkingFolder = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" +
                    msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt + "\\" + strSetFolder + msbDoc.m_strFileNameSfx + "\\";
            }
            else
            {
                strWorkingFolder = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[intMotionNum] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[intMotionNum]
                    + "\\" + msbDoc.m_strArrMultiMotion_motionNames[intMotionNum] + msbDoc.m_strFileNameSfx + "\\";
            }

            // The running analysis is asked to stop through this file before any kill.
            string strFilename = strWorkingFolder + "traceStop.txt";
            StreamWriter sw = null;

            if (!msbDoc.m_exeMultiProcess[threadNum].HasExited)
            {
                try
                {
                    // If the file cannot be created, the process is killed at once.
                    sw = new StreamWriter(strFilename);
                }
                catch (Exception)
                {
                    // kill exe process forcibly
                    msbDoc.m_exeMultiProcess[threadNum].Kill();
                }

                if (sw != null)
                {
                    if (msbDoc.m_intFEAType == 2 ||
                        (msbDoc.m_intFEAType == 3 && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
                    {
                        sw.WriteLine("0.000001");
                    }
                    else
                    {
                        sw.WriteLine("1");
                    }
                    sw.Close();
                }

                // Waits up to 5 × 2 s = 10 s for the process to exit. The wait runs on the UI
                // thread, so the timer does not tick and the window does not respond until it
                // ends.
                for (int i = 0; i < 5; i++)
                {
                    if (msbDoc.m_exeMultiProcess[threadNum].HasExited)
                    {
                        break;
                    }
                    Thread.Sleep(2000);
                }

                // The process is still running after the wait, so it is killed.
                if (!msbDoc.m_exeMultiProcess[threadNum].HasExited)
                {
                    // kill exe process forcibly
                    msbDoc.m_exeMultiProcess[threadNum].Kill();
                }

            }

            int i2;
            int nextMotion = -1;
            if (msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport)
            {
                for (i2 = 0; i2 < msbDoc.m_lstDispHistInfo.Count; i2++)
                {
                    if (msbDoc.m_intMultiMotion_RunningMotionFlag[i2] < 0)
                    {
                        nextMotion = i2;
                        break;
                    }
                }

            }
            else
            {
                for (i2 = 0; i2 < msbDoc.m_intMultiMotion_numMotions; i2++)
                {
                    if (msbDoc.m_intMultiMotion_RunningMotionFlag[i2] < 0 && msbDoc.m_intMultiMotionMotion_Selected[i2] == 1)
                    {
                        nextMotion = i2;
                        break;
                    }
                }
            }


            if (nextMotion >= 0)
            {
                msbDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = -1;
                m_intLastPos[threadNum] = 0;
                m_intRunNo[threadNum] = 1;
                m_intLastRun[threadNum] = 1;
                m_dbTotalTime[threadNum] = 1;

                analysisEngine.CreateAnalysis(nextMotion);
            }
            else
            {
                msbDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = 1;
                // With no motion left the thread is finished, and its skip button cannot be used
                // again.
                btnSkip[threadNum].Content = "Skipped";
                btnSkip[threadNum].IsEnabled = false;
                return 1;
            }
            return 9;
        }
        private void btnSkip1_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(0);
        }

        private void btnSkip2_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(1);
        }

        private void btnSkip3_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(2);
        }

        private void btnSkip4_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(3);
        }

        private void btnSkip5_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(4);
        }

        private void btnSkip6_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(5);
        }

        private void btnSkip7_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(6);
        }

        private void btnSkip8_Click(object sender, RoutedEventArgs e)
        {
            KillCurrentAndMoveToNextMotion(7);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // This flag is set when Timer closes the window after all threads finished. No prompt
            // is shown and nothing is killed.
            if (blQuietExit)
            {
                return;
            }

            MessageBoxResult mr = MessageBox.Show("Do you want to stop the analysis?",
                "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question);
            // Answering No cancels the close, and the analyses keep running.
            if (mr != MessageBoxResult.Yes)
            {
                e.Cancel = true;
                return;
            }

            dispatcherTimer.Stop();
            // Only threads that had a set or motion have a process to check.
            for (int i = 0; i < msbDoc.m_intMultiMotion_numOfThreads; i++)
            {
                if ((msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport && i < msbDoc.m_lstDispHistInfo.Count) ||
                    (!(msbDoc.m_intFEAType == 3 && msbDoc.m_blMultiSupport) && i < msbDoc.m_intMultiMotionMotion_numOfSelected))
                {
                    // forcibly close the process
                    if (!msbDoc.m_exeMultiProcess[i].HasExited)
                    {
                        msbDoc.m_exeMultiProcess[i].Kill();            
                    }

                }
            }

            // The model is unlocked here and in Window_Unloaded, so it is unlocked whichever way
            // the window closes.
            msbDoc.m_blModelLocked = false;
            mainWindow.UpdateLockImage(msbDoc.m_blModelLocked);
            mainWindow.Activate();
        }

        private void Window_Unloaded(object sender, RoutedEventArgs e)
        {
            msbDoc.m_blModelLocked = false;
            mainWindow.UpdateLockImage(msbDoc.m_blModelLocked);
            mainWindow.Activate();
        }
    }
}
