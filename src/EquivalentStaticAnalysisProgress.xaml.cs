/*
 * Shows the progress of an external analysis by polling two text files in the document's temp
 * folder every 200 ms: traceTot.txt gives the run number and total time, and traceCurr.txt gives
 * the current time. Their ratio drives the percentage label and the progress bar. When run 2 or
 * later reaches 100%, this window closes and opens an EquivalentStaticAnalysis window, handing on
 * the same engine, ground motions, main window and document. If the files are missing or
 * unparsable and msbDoc.m_exeProcess has exited, the window closes with a warning. The public
 * fields must be set before the window loads.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;

namespace DormeRex
{
	/// <summary>
	/// Interaction logic for EquivalentStaticAnalysisProgress.xaml
	/// </summary>
	public partial class EquivalentStaticAnalysisProgress : Window
	{
		//Store Instances for passing to new screens
		public AnalysisEngine analysisEngine;
		public GroundMotions groundMotions;
		public DormeRexMainWindow mainWindow;
		public DormeRexDoc msbDoc;
		public int m_intEquivalentStaticAnalysisType;

		//Counters for Thread and Process Control
		private readonly DispatcherTimer dispatcherTimer;
		private int m_intRunNo;
		private double m_dbTotalTime;
		private int m_intPercentage;
		/// <summary>
		/// Last shown percentage and run number, kept between ticks so the bar does not move
		/// backwards within a run.
		/// </summary>
		private int m_intLastPos;
		private int m_intLastRun;

		/// <summary>
		/// Constructor
		/// </summary>
		public EquivalentStaticAnalysisProgress()
		{
			InitializeComponent();
			dispatcherTimer = new DispatcherTimer();
			lblPercentage.Content = String.Format("{0,4:d}%", 0);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			prgAnalysis.Value = 0;
			Title = "OpenSees Analysis in Progress";

			//start the timer
			dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
			// Stops the timer when the window closes, so ticks no longer run against a closed
			// window.
			Closed += (s, args) => dispatcherTimer.Stop();
			dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 200);
			dispatcherTimer.Start();
		}

		// The end of analysis is controlled by the timer
		private void dispatcherTimer_Tick(object sender, EventArgs e)
		{
			//Calculate the current percentage of analysis
			StreamReader sr;
			double dblTime = 0;
			int intPercentage = 0;
			string strPercentage;
			bool bolAccidental = false;

			string strTempFolder = msbDoc.m_strTempFolder + "\\";
			string fn = strTempFolder + "traceTot.txt";
			try
			{
				sr = new StreamReader(fn);
			}
			catch
			{
				StopIfProcessExited();
				return;
			}
			string strLine = sr.ReadLine();
			sr.Close();
			if (strLine == null)
			{
				StopIfProcessExited();
				return;
			}
			strLine.Trim();
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the empty
			// pieces, so extra or leading spaces do not shift the two fields.
			string[] strArray = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			int intRunNo;
			double dbTotalTime;
			if (strArray.Length < 2
				|| !int.TryParse(strArray[0], out intRunNo)
				|| !double.TryParse(strArray[1], out dbTotalTime))
			{
				StopIfProcessExited();
				return;
			}

			m_intRunNo = intRunNo;
			m_dbTotalTime = dbTotalTime;

			// Run number 11 is shown as run 1 but flagged, so its time is offset by half the total
			// further down.
			if (m_intRunNo == 11)
			{
				m_intRunNo = 1;
				bolAccidental = true;
			}

			//Analysis progression
			String strDescription = "";
			if (m_intRunNo == 1)
			{
				if (m_intEquivalentStaticAnalysisType == 0)
				{
					strDescription = "Run 1 of 2: Application of own weight...";
				}
				else if (m_intEquivalentStaticAnalysisType == 1)
				{
					strDescription = "Run 1 of 2: Application of own weight...";
				}
			}
			else if (m_intRunNo == 2)
			{
				if (m_intEquivalentStaticAnalysisType == 0)
				{
					strDescription = "Run 2 of 2: Pushover Analysis (Longitudinal Direction)...";
				}
				else if (m_intEquivalentStaticAnalysisType == 1)
				{
					strDescription = "Run 2 of 2: Pushover Analysis (Transverse Direction)...";
				} 
			}
			lblDescription.Content = strDescription;

			string strTimeCurrFile = strTempFolder + "traceCurr.txt";
			sr = null;

			try
			{
				sr = new StreamReader(strTimeCurrFile);
			}
			catch
			{
				StopIfProcessExited();
				return;
			}

			if (sr != null)
			{
				strLine = sr.ReadLine();
				if (strLine != null)
				{
					double.TryParse(strLine, out dblTime);
				}

				sr.Close();

				if (m_intRunNo == 1 & bolAccidental == true)
				{
					// Example: total 10 and current 2 gives 2 + 5 = 7, shown as 70%.
					dblTime = dblTime + m_dbTotalTime / 2;
				}

				// Rounds to the nearest percent. For example, 3.2 of 8 gives 40 + 0.5, which
				// truncates to 40.
				intPercentage = (int)((dblTime * 100) / m_dbTotalTime + 0.5);
				// An out-of-range value keeps the last percentage if the run is unchanged, or
				// resets to 0 if a later run has started. For example, last 60 in run 1 and now 30
				// in run 1 still shows 60.
				if (intPercentage < m_intLastPos || intPercentage > 100)
				{
					if (m_intLastRun == m_intRunNo)
					{
						intPercentage = m_intLastPos;
					}
					else if (m_intLastRun < m_intRunNo)
					{
						intPercentage = 0;
					}
				}
				m_intLastPos = intPercentage;
				m_intLastRun = m_intRunNo;
			}
			else
			{
				intPercentage = m_intLastPos;
			}

			strPercentage = String.Format("{0,4:d}%", intPercentage);

			lblPercentage.Content = strPercentage;
			prgAnalysis.Value = intPercentage;

			// 100% in run 1 is not the end; completion needs run 2 or later.
			if (intPercentage >= 100 && m_intRunNo >= 2)
			{
				dispatcherTimer.Stop();
				// Blocks the UI thread for half a second with 100% displayed before the window
				// closes.
				Thread.Sleep(500);
				Close();
				EquivalentStaticAnalysis esaOutputWindow = new EquivalentStaticAnalysis();
				esaOutputWindow.mainWindow = mainWindow;
				esaOutputWindow.msbDoc = msbDoc;
				esaOutputWindow.groundMotions = groundMotions;
				esaOutputWindow.analysisEngine = analysisEngine;
				esaOutputWindow.m_intEquivalentStaticAnalysisType = m_intEquivalentStaticAnalysisType;

				esaOutputWindow.Owner = mainWindow;
				// Type 0 is stored as the longitudinal output and type 1 as the transverse output;
				// any other type is shown but not stored.
				if (m_intEquivalentStaticAnalysisType == 0)
				{
					mainWindow.longitudinalESAOutput = esaOutputWindow;
				}
				else if(m_intEquivalentStaticAnalysisType == 1)
				{
					mainWindow.transverseESAOutput = esaOutputWindow;
				}
				
				esaOutputWindow.Show();
				mainWindow.Activate();
				return;
			}
		        // Reached while the run is unfinished; if the process has already exited, the
		        // analysis is reported as stopped.
		        if (msbDoc.m_exeProcess.HasExited)
				{
					Close();
                    dispatcherTimer.Stop();
                    MessageBox.Show("Analysis stopped. Please check the model input and try again.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
					mainWindow.Activate();
		     }
		}

		/// <summary>
		/// Handler for the stop analysis button
		/// </summary>
		private void btnAnalysis_Click(object sender, RoutedEventArgs e)
		{
			if (MessageBox.Show("Do you want to stop the analysis?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			dispatcherTimer.Stop();
			// Ends the external analysis process only after the user answers Yes.
			msbDoc.m_exeProcess.Kill();
			Close();
			mainWindow.Activate();
		}

		/// <summary>
		/// Does nothing while the process is still running, so the next tick simply tries the files
		/// again.
		/// </summary>
		private void StopIfProcessExited()
		{
			if (msbDoc.m_exeProcess.HasExited)
			{
				Close();
				dispatcherTimer.Stop();
				MessageBox.Show("Analysis stopped. Please check the model input and try again.\n", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
				mainWindow.Activate();
			}
		}

	}
}
