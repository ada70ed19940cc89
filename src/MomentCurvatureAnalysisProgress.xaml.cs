/*
 * Shows the progress of an external analysis process by reading two trace files in the document's
 * temp folder every 200 ms, then opens a results window chosen by the analysis type once the last
 * run reaches 100%. The timer is wired and started in Window_Loaded. It stops when the window
 * closes, when the analysis completes, when the process exits early, or when the user cancels.
 * Between ticks, the last percentage and the last run number are kept so the bar does not move
 * backward within a run. Callers must set msbDoc, and mainWindow for the result windows, before
 * the window loads, because each tick reads the temp folder, the analysis type and the process
 * from msbDoc.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Threading;
using System.IO;
using System.Windows.Threading;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for MomentCurvatureAnalysisProgress.xaml
    /// </summary>
    public partial class MomentCurvatureAnalysisProgress : Window
    {

        /// <summary>
        /// Created in the constructor, but its handler is attached and it is started only in
        /// Window_Loaded, so no tick runs before the window has loaded.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        private double m_dbTotalTime;
        /// <summary>
        /// Percentage and run number from the previous tick, used to hold the bar steady when a
        /// later reading goes backward.
        /// </summary>
        private int m_intLastPos;
        private int m_intLastRun;
        private int m_intPercentage;
        private int m_intRunNo;
        public DormeRexMainWindow mainWindow;
        public DormeRexDoc msbDoc;

        public MomentCurvatureAnalysisProgress()
        {
            InitializeComponent();

            dispatcherTimer = new DispatcherTimer();
            lblPercentage.Content = String.Format("{0,4:d}%", 0);
        }

        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            prgAnalysis.Value = 0;

            this.Title = "OpenSees Analysis in Progress";
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            // Stopping on Closed keeps ticks from reading files and updating controls after the
            // window has gone.
            Closed += (s, args) => dispatcherTimer.Stop();
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
            dispatcherTimer.Start();
        }
        
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            double currTime = 0;
            string status;
            int percentage = 0;
            StreamReader reader;
            string strTemp;
            bool bFlag = false;

            // The first line of traceTot.txt holds the run number and the total time. A missing
            // file, an empty line or fewer than two tokens ends the tick quietly, and the next
            // tick tries again.
            string strTempFile = msbDoc.m_strTempFolder + "\\";
            string strTempTot = strTempFile + "traceTot.txt";
            try
            {
                reader = new StreamReader(strTempTot);
            }
            catch
            {
                return;
            }

            strTemp = reader.ReadLine();
            reader.Close();
            if (strTemp == null)
            {
                return;
            }
            strTemp.Trim();
            // An empty separator array makes Split break on any whitespace, and RemoveEmptyEntries
            // drops the gaps between repeated spaces.
            string[] items = strTemp.Split(new Char[0], StringSplitOptions.RemoveEmptyEntries);
            if (items.Length < 2)
            {
                return;
            }
            m_intRunNo = Convert.ToInt32(items[0]);
            m_dbTotalTime = Convert.ToDouble(items[1]);
            
            // Run number 11 is shown as run 1 but flagged, so the current time is later shifted by
            // half the total. With a total of 10 and a current time of 3, the value becomes 3 + 5
            // = 8, which shows as 80%.
            if (m_intRunNo == 11)
            {
                m_intRunNo = 1;
                bFlag = true;
            }

            string strDes = "";
            if (m_intRunNo == 1)
            {
                if (msbDoc.m_intQuickCheckAnalysisType == 1)
                {
                    strDes = "Run 1 of 1: Application of own weight...";
                }
                else
                {
                    strDes = "Run 1 of 2: Application of own weight...";
                }
            }
            else if (m_intRunNo == 2)
            {
                if (msbDoc.m_intQuickCheckAnalysisType == 0)
                {
                    strDes = "Run 2 of 2: Mode Shape Analysis...";
                }
                else if (msbDoc.m_intQuickCheckAnalysisType == 2)
                {
                    strDes = "Run 2 of 2: Pushover Analysis (Longitudinal Direction)...";
                }
                else if (msbDoc.m_intQuickCheckAnalysisType == 3)
                {
                    strDes = "Run 2 of 2: Pushover Analysis (Transverse Direction)...";
                }
            }
            lblDescription.Content = strDes;

            // The first line of traceCurr.txt holds the current time. If the line is empty,
            // currTime stays 0.
            string strTempCurr = strTempFile + "traceCurr.txt";
            reader = null;
            try
            {
                reader = new StreamReader(strTempCurr);
            }
            catch
            {
                return;
            }
            if (reader != null)
            {
                strTemp = reader.ReadLine(); // Read the first line
                if (strTemp != null)
                {
                    currTime = Convert.ToDouble(strTemp);
                }
                reader.Close();

                if ((m_intRunNo == 1) & bFlag == true)
                {
                    currTime = currTime + m_dbTotalTime / 2;
                }

                // Adding 0.5 before truncating rounds to the nearest percent. For example, a
                // current time of 4.96 against a total of 10 gives 49.6 + 0.5, which becomes 50.
                percentage = (int)(currTime * 100 / m_dbTotalTime + 0.5);
                // A reading below the last one or above 100 keeps the last value within the same
                // run, and resets to 0 when the run number has increased. Otherwise the computed
                // value stands. For example, a last value of 60 and a new reading of 40 in run 1
                // stays at 60.
                if (percentage < m_intLastPos || percentage > 100)
                {
                    if (m_intLastRun == m_intRunNo)
                    {
                        percentage = m_intLastPos;
                    }
                    else if (m_intLastRun < m_intRunNo)
                    {
                        percentage = 0;
                    }
                }

                m_intLastPos = percentage;
                m_intLastRun = m_intRunNo;
            }
            else
            {
				percentage = m_intLastPos;
            }

            status = string.Format("{0,4:d}%", percentage);
            lblPercentage.Content = status;
            prgAnalysis.Value = percentage;

            if (percentage >= 100)
            {
                // Analysis type 1 has a single run, so reaching 100% in run 1 finishes it. The
                // other types finish only in run 2.
                if (m_intRunNo >= 2 || (msbDoc.m_intQuickCheckAnalysisType == 1 && m_intRunNo >= 1))
                {
                    dispatcherTimer.Stop();
                    Thread.Sleep(500);
                    this.Close();

                    // After this window closes, a modal results window is opened with the main
                    // window as owner. Type 0 shows natural periods and type 1 shows the gravity
                    // response. Type 2 shows the lateral response in direction 0, and type 3 in
                    // direction 1.
                    if (msbDoc.m_intQuickCheckAnalysisType == 0)
                    {
                        BridgeNaturalPeriods bbridgeperiods = new BridgeNaturalPeriods();
                        bbridgeperiods.msbDoc = msbDoc;
                        bbridgeperiods.Owner = mainWindow;
                        bbridgeperiods.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 1)
                    {
                        BridgeGravityResponse gravity = new BridgeGravityResponse();
                        gravity.msbDoc = msbDoc;
                        gravity.Owner = mainWindow;
                        gravity.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 2)
                    {
                        BridgeLateralResponse latDisp = new BridgeLateralResponse();
                        latDisp.msbDoc = msbDoc;
                        latDisp.mainWindow = mainWindow;
                        latDisp.m_intDirection = 0;
                        latDisp.Owner = mainWindow;
                        latDisp.ShowDialog();
                    }
                    else if (msbDoc.m_intQuickCheckAnalysisType == 3)
                    {
                        BridgeLateralResponse latDisp = new BridgeLateralResponse();
                        latDisp.msbDoc = msbDoc;
                        latDisp.mainWindow = mainWindow;
                        latDisp.m_intDirection = 1;
                        latDisp.Owner = mainWindow;
                        latDisp.ShowDialog();
                    }
                    return;
                } 
            }

            // This check is reached only when the completion branch did not return. An exited
            // process at that point means the analysis ended before finishing, so the user is
            // warned.
            if (msbDoc.m_exeProcess.HasExited)
            {
                this.Close();
                dispatcherTimer.Stop();
                MessageBox.Show("Analysis stopped. Please check the model input and try again.\n",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Asks for confirmation first. On Yes, it stops polling before killing the process and
        /// closing the window, so no tick reports the kill as a failed analysis.
        /// </summary>
        private void btnAnalysis_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Do you want to stop the analysis?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.No)
            {
                return;
            }
            dispatcherTimer.Stop();
            msbDoc.m_exeProcess.Kill();
            this.Close();
        }
    }
}
