/*
 * Prepares and launches OpenSees finite element runs for the bridge model held in msbDoc.
 * SaveModelAndRunAnalysis is the entry point: it checks limits and saves the model, then builds a
 * folder tree with one folder per displacement set or per selected ground motion. It copies the
 * motion files, writes intensity-measure files, and has CreateMotionFiles and
 * CreateOpenSeesInputFiles fill each folder before calling CreateAnalysis to start openSees.exe.
 * Most file work uses relative paths against the process current directory, so each step sets that
 * directory first and returns it to the model folder afterwards. Run state such as thread slots,
 * per-motion running flags and output-ready flags lives in msbDoc, where the progress windows also
 * read it. The Write*Mat helpers append material parameter lists to an already open Tcl stream.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Model document holding inputs, paths, motion lists and run state; every method here
        /// reads or writes it, so it must be assigned before any call.
        /// </summary>
        public DormeRexDoc msbDoc;
        public GroundMotions groundMotions;
        public AbutmentModels abutmentModels;

        /// <summary>
        /// Single-process progress window; SaveModelAndRunAnalysis creates it for runs without
        /// thread slots, and CreateAnalysis shows it once openSees.exe has started.
        /// </summary>
        public Progress processProgress;
        /// <summary>
        /// Progress window for multi-motion runs with at least one thread slot; it is given the
        /// document, the main window and this engine instance.
        /// </summary>
        public MultiProcessProgress multiProcessProgress;

        /// <summary>
        /// Owner for dialogs and progress windows; also asked whether output windows are open and
        /// used to save the model.
        /// </summary>
        public DormeRexMainWindow mainWindow;
        public bool m_blHistDataReady = false;

        /// <summary>
        /// Returns false after showing a message when the student version exceeds its limits: more
        /// than three spans, or more than one column at an interior bent. Other versions always
        /// pass. A 3-span student model checks bents 0 and 1.
        /// </summary>
        public bool CheckLicense()
        {
            string msg = string.Format("The Edu Version allows up to three spans (with one column/pier at each bent) to be modeled."
                );

            if (msbDoc.m_intVersion == (int)AppVersion.StudentVersion)
            {
                if (msbDoc.m_intNumberOfSpans > 3)
                {
                    MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }
                else
                {
                    bool flag = true;
                    // Only the first m_intNumberOfSpans - 1 bent entries are examined; with a
                    // single span the loop does not run and the model passes.
                    for (int i = 0; i < msbDoc.m_intNumberOfSpans - 1; i++)
                    {
                        if (msbDoc.m_lstBentMeshData[i].NumberOfColumns > 1)
                        {
                            flag = false;
                            break;
                        }
                    }
                    if (!flag)
                    {
                        MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return false;
                    }
                }
            }
            return true;
        }

        public AnalysisEngine()
        {
        }

        /// <summary>
        /// Runs the pre-processing pipeline and starts the first analysis process or processes,
        /// returning false on any refused, cancelled or failed step. No process is waited on, so
        /// true means the runs were launched, not that they finished.
        /// </summary>
        public bool SaveModelAndRunAnalysis()
        {
            if (!CheckLicense())
            {
                return false;
            }

            // A run is refused while any output window is open.
            if (mainWindow.OutputOpening())
            {
                MessageBox.Show("Please close all output windows before a new run.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }

            // Existing results of any kind require a Yes to continue; No and Cancel both abort the
            // run.
            if (msbDoc.m_blSingleOutputDataReady || msbDoc.m_blMultiMotionOutputDataReady || msbDoc.m_blMultiMotionOutputDataReady_MaxDispAndAcc || msbDoc.m_blMultiMotionOutputDataReady_MaxShearAndMoment)
            {
                if (MessageBox.Show("Do you want to save model and run analysis?",
                "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
                {
                    return false;
                }
            }

            // Unsaved changes or an untitled model force a save; the model is locked first and the
            // lock flag is passed to SaveModel.
            if (msbDoc.m_blIsModified || msbDoc.m_strFileName.Length == 0)
            {
                msbDoc.m_blModelLocked=true;
                mainWindow.UpdateLockImage(msbDoc.m_blModelLocked);
                mainWindow.SaveModel(msbDoc.m_blModelLocked);
            }

            // All working-folder paths below are built from m_strFileName, so the run stops unless
            // the file name is marked good.
            if (!msbDoc.m_blGoodFileName) return false;

            // The run needs a current FE mesh.
            if (!msbDoc.m_blMeshGenerated)
            {
                MessageBox.Show("FE mesh is not updated! Cannot continue.",
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            string strModelWorkingFolderName1;
            string strModelWorkingFolderName2;
            string strModelWorkingFolderName3;
            string strEarthquakeFolderName;
            int iIndex;
            int numMotions = 1;
            string strNonExt;

            strNonExt = msbDoc.m_strFileName;
            strModelWorkingFolderName1 = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx;
            strModelWorkingFolderName2 = strModelWorkingFolderName1 + "\\";
            msbDoc.m_strModelWorkingFolder = msbDoc.m_strModelFolder + "\\" + strModelWorkingFolderName1;

            // Holds the model folder; failure paths and each loop pass set the current directory
            // back to it.
            string m_oldWorkingFolder = msbDoc.m_strModelFolder;

            msbDoc.m_intMultiMotion_currNum = 0;

            // IDA, and NLTH with multi-support or advanced seismic analysis, are the multi-motion
            // modes; they need at least one defined and one selected motion. For other modes
            // numMotions stays 1.
            if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis &&
                (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
            {
                numMotions = msbDoc.m_intMultiMotion_numMotions;
                if (numMotions <= 0)
                {
                    MessageBox.Show("Input motions have not been defined yet. Please click \"Select Input Motions\" to define input motions first.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                else if (msbDoc.m_intMultiMotionMotion_numOfSelected <= 0)
                {
                    MessageBox.Show("Please choose at least one input motion.",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }

            // Assign running number for selected ground motions.
            msbDoc.m_intMotionNetIndex = new int[msbDoc.m_intMultiMotion_numMotions];
            // Each selected motion gets its position among the selected ones, and unselected
            // entries keep 0; e.g. Selected = {1,0,1} gives NetIndex = {0,0,1}.
            int num_net = -1;
            for (iIndex = 0; iIndex < msbDoc.m_intMultiMotion_numMotions; iIndex++)
            {
                if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] == 1)
                {
                    num_net++;
                    msbDoc.m_intMotionNetIndex[iIndex] = num_net;
                }
            }

            // The splash screen stays up until the first process is launched; most failure returns
            // below close it first.
            Splash.BeginDisplayOwner(mainWindow);
            Splash.Loading("This may take some time, please wait...");

            // Multi-support runs take their count from the displacement history info file, one
            // entry per displacement set, instead of from the defined motions.
            if (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blMultiSupport)
            {
                if (!msbDoc.ReadDispHistInfoFile())
                {
                    MessageBox.Show("Errors in reading Displacement History Info File!",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Splash.EndDisplay();
                    return false;
                }
                numMotions = msbDoc.m_lstDispHistInfo.Count;
                msbDoc.m_intMultiMotion_currDisplayedMotion = 0;
            }

            // The working folder name is relative, so the model folder is made current before it
            // is created and entered.
            Directory.SetCurrentDirectory(m_oldWorkingFolder);

            Directory.CreateDirectory(strModelWorkingFolderName1);
            string w_fullname1 = msbDoc.m_strModelWorkingFolder;
            Directory.SetCurrentDirectory(w_fullname1);

            msbDoc.m_blSingleOutputDataReady = false;
            msbDoc.m_blMultiMotionOutputDataReady = false;
            msbDoc.m_blMultiMotionOutputDataReady_MaxDispAndAcc = false;
            msbDoc.m_blMultiMotionOutputDataReady_MaxShearAndMoment = false;
            // Previous results are marked unavailable, and runDone gets one slot per defined
            // motion plus one.
            msbDoc.m_intMultiMotion_runDone = new int[msbDoc.m_intMultiMotion_numMotions + 1];

            // Both intensity-measure files are opened by bare name, so they land in whatever
            // folder is current when they are written, which is the working folder.
            string strIMName = strNonExt + ".IM";
            string strIMSRSSName = strNonExt + ".IMSRSS";

            bool blIM = false;
            if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
            {
                blIM = true;
            }

            string strMotionFolderOrigin = msbDoc.m_strMultiMotion_motionFolder;
            string strMotionFolderDest = m_oldWorkingFolder + "\\" + strModelWorkingFolderName2
                + strNonExt + ".EQ";

            // All input motion files are copied into model folder(a duplicate folder will be created
            // if the original input folder is the same as destination folder).
            if (strMotionFolderOrigin.CompareTo(strMotionFolderDest) != 0)
            {
                // An existing destination is first renamed to the first free <dest>OLD0001 to
                // OLD9999 name. If all of these exist, the loop ends on OLD9999 and the move lands
                // in the catch.
                string strEQOldDest = strMotionFolderDest;
                if (Directory.Exists(strEQOldDest))
                {
                    for (iIndex = 0; iIndex < 9999; iIndex++)
                    {
                        strEQOldDest = String.Format("{0}OLD{1:0000}", strMotionFolderDest, iIndex + 1);
                        if (!Directory.Exists(strEQOldDest))
                        {
                            break;
                        }
                    }
                    try
                    {
                        Directory.Move(strMotionFolderDest, strEQOldDest);
                    }
                    catch (Exception)
                    {
                        Splash.EndDisplay();
                        MessageBox.Show(String.Format("Failed to move the old input motion files. Please check folder: '{0}'", strMotionFolderDest),
                            "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        Directory.SetCurrentDirectory(m_oldWorkingFolder);
                        return false;
                    }
                }

                // xcopy from the system directory copies the tree: /E includes subfolders, even
                // empty ones; /I treats the destination as a folder; /K keeps attributes; /Y
                // overwrites without asking. The call blocks until xcopy exits.
                string strProgram = Environment.SystemDirectory + "\\xcopy.exe";
                string strArgument = " \"" + strMotionFolderOrigin + "\" \"" + strMotionFolderDest + "\" /E /I /K /Y";
                string strCommand = strProgram + strArgument;
                ProcessStartInfo msinfo = new ProcessStartInfo();
                msinfo.CreateNoWindow = true;
                msinfo.UseShellExecute = false;
                msinfo.FileName = strProgram;
                msinfo.WindowStyle = ProcessWindowStyle.Hidden;
                msinfo.Arguments = strArgument;
                try
                {
                    msbDoc.m_exeProcess = Process.Start(msinfo);
                    msbDoc.m_exeProcess.WaitForExit();
                }
                catch
                {
                    Splash.EndDisplay();
                    MessageBox.Show(String.Format("Could not launch xcopy to copy input motion files."),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Directory.SetCurrentDirectory(m_oldWorkingFolder);
                    return false;
                }
                // Later steps read the motions from the copy.
                msbDoc.m_strMultiMotion_motionFolder = strMotionFolderDest;
            }

            Directory.SetCurrentDirectory(m_oldWorkingFolder);

            msbDoc.m_blSingleOutputDataReady = false;
            string strNonExt2 = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
            string strNonExtFullPath2 = msbDoc.m_strModelWorkingFolder + "\\" + strNonExt2;

            // One pass per displacement set or motion; in single-run modes numMotions is 1 and
            // only index 0 is processed. Each pass enters the run's folder, writes motion files
            // where the mode needs them, then writes the OpenSees input there.
            for (iIndex = 0; iIndex < numMotions; iIndex++)
            {
                if (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blMultiSupport)
                {
                    // Each displacement set gets a folder Set<SetNumber><suffix>;
                    // CopyDisplacementInput is called from the parent folder, then the current
                    // directory moves into the set folder.
                    Directory.SetCurrentDirectory(strNonExtFullPath2);

                    strNonExt = "Set" + msbDoc.m_lstDispHistInfo[iIndex].SetNumber;

                    strModelWorkingFolderName1 = strNonExt + msbDoc.m_strFileNameSfx;
                    Directory.CreateDirectory(strModelWorkingFolderName1);

                    msbDoc.CopyDisplacementInput(iIndex);

                    // The set folder name is relative, so its parent is made current again before
                    // entering it.
                    Directory.SetCurrentDirectory(strNonExtFullPath2);
                    Directory.SetCurrentDirectory(strModelWorkingFolderName1);
                }
                else if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                    (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blAdvancedSeismicAnalysis))
                {
                    // The selection and intensity-measure files cover all motions, so they are
                    // written only on the first pass.
                    if (iIndex == 0)
                    {
                        Directory.SetCurrentDirectory(w_fullname1);
                        // strNonExt still holds the model file name here, so this path targets the
                        // .EQ copy inside the working folder; the file gets one 0/1 line per
                        // defined motion.
                        string strMSelFilename = strNonExt + ".EQ\\" + msbDoc.m_strMotionSelectionFilename;
                        StreamWriter streamMSel;
                        try
                        {
                            streamMSel = new StreamWriter(strMSelFilename);
                        }
                        catch (Exception exc)
                        {
                            Splash.EndDisplay();
                            MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            Directory.SetCurrentDirectory(m_oldWorkingFolder);
                            return false;
                        }
                        for (int i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
                        {
                            streamMSel.WriteLine("{0:d}", msbDoc.m_intMultiMotionMotion_Selected[i]);
                        }
                        streamMSel.Close();

                        if (blIM)
                        {
                            // CalculateMultiMotionIM runs before the m_db* arrays, indexed
                            // [motion, j], are written out below.
                            groundMotions.CalculateMultiMotionIM();

                            StreamWriter streamIM = null;
                            StreamWriter streamIMSRSS = null;
                            try
                            {
                                streamIM = new StreamWriter(strIMName);
                            }
                            catch (Exception exc)
                            {
                                Splash.EndDisplay();
                                MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                Directory.SetCurrentDirectory(m_oldWorkingFolder);
                                return false;
                            }
                            // If the second file cannot be opened, the first is closed before
                            // returning.
                            try
                            {
                                streamIMSRSS = new StreamWriter(strIMSRSSName);
                            }
                            catch (Exception exc)
                            {
                                streamIM.Close();
                                Splash.EndDisplay();
                                MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                Directory.SetCurrentDirectory(m_oldWorkingFolder);
                                return false;
                            }
                            int jIndex;
                            // For each selected motion, the .IM file gets four rows (j = 0 to 3)
                            // and the .IMSRSS file gets only the j = 3 row. Each row has eleven
                            // values, 15 wide in e8 notation: PGA, PGV, PGD, SMD, CAV, bracketed
                            // Arias, Sa, Sv, Sd, PSa, PSv. Unselected motions are left out, so row
                            // order follows the running numbers above.
                            for (int i = 0; i < numMotions; i++)
                            {
                                if (msbDoc.m_intMultiMotionMotion_Selected[i] == 1)
                                {
                                    for (jIndex = 0; jIndex < 4; jIndex++)
                                    {
                                        streamIM.Write("{0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8} {5,15:e8}",
                                            msbDoc.m_dbPGA[i, jIndex], msbDoc.m_dbPGV[i, jIndex], msbDoc.m_dbPGD[i, jIndex],
                                            msbDoc.m_dbSMD[i, jIndex], msbDoc.m_dbCAV[i, jIndex], msbDoc.m_dbAriasBracketed[i, jIndex]);
                                        streamIM.Write(" {0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8}",
                                            msbDoc.m_dbSa[i, jIndex], msbDoc.m_dbSv[i, jIndex], msbDoc.m_dbSd[i, jIndex],
                                            msbDoc.m_dbPSa[i, jIndex], msbDoc.m_dbPSv[i, jIndex]);
                                        // Rows end with a bare LF, not the platform newline that
                                        // WriteLine would add.
                                        streamIM.Write("\n");
                                    }
                                    jIndex = 3;
                                    streamIMSRSS.Write("{0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8} {5,15:e8}",
                                        msbDoc.m_dbPGA[i, jIndex], msbDoc.m_dbPGV[i, jIndex], msbDoc.m_dbPGD[i, jIndex],
                                        msbDoc.m_dbSMD[i, jIndex], msbDoc.m_dbCAV[i, jIndex], msbDoc.m_dbAriasBracketed[i, jIndex]);
                                    streamIMSRSS.Write(" {0,15:e8} {1,15:e8} {2,15:e8} {3,15:e8} {4,15:e8}",
                                        msbDoc.m_dbSa[i, jIndex], msbDoc.m_dbSv[i, jIndex], msbDoc.m_dbSd[i, jIndex],
                                        msbDoc.m_dbPSa[i, jIndex], msbDoc.m_dbPSv[i, jIndex]);
                                    streamIMSRSS.Write("\n");
                                }
                            }
                            streamIM.Close();
                            streamIMSRSS.Close();
                        }
                        Directory.SetCurrentDirectory(m_oldWorkingFolder);
                    }

                    // Each motion runs in <working folder>\<bin>\<earthquake>\<motion><suffix>,
                    // created one level at a time relative to the working folder.
                    strNonExt2 = msbDoc.m_strArrMultiMotion_binNames[iIndex] + "\\";
                    strModelWorkingFolderName1 = strNonExt2;

                    strNonExt2 = msbDoc.m_strArrMultiMotion_earthquakeNames[iIndex] + "\\";
                    strEarthquakeFolderName = strNonExt2;

                    strNonExt2 = msbDoc.m_strArrMultiMotion_motionNames[iIndex] + msbDoc.m_strFileNameSfx + "\\";
                    strModelWorkingFolderName3 = strNonExt2;

                    strModelWorkingFolderName2 = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                        + msbDoc.m_strArrMultiMotion_binNames[iIndex] + "\\"
                        + msbDoc.m_strArrMultiMotion_earthquakeNames[iIndex] + "\\"
                        + msbDoc.m_strArrMultiMotion_motionNames[iIndex] + msbDoc.m_strFileNameSfx + "\\";

                    // The last segment of the motion directory becomes strNonExt, the Tcl base
                    // name; e.g. a directory ending in \EQ01 gives EQ01. With no backslash,
                    // LastIndexOf returns -1 and the whole string is kept.
                    strNonExt = msbDoc.m_strArrMultiMotion_motionDirs[iIndex];
                    int len = strNonExt.Length;
                    int k = strNonExt.LastIndexOf('\\');
                    // The root folder name of motion files.
                    strNonExt = strNonExt.Substring(k + 1);

                    Directory.GetCurrentDirectory();
                    Directory.SetCurrentDirectory(w_fullname1);

                    // Only selected motions enter their bin and earthquake folders; an unselected
                    // motion returns to the model folder and skips motion and input file creation.
                    if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] == 1)
                    {
                        Directory.CreateDirectory(strModelWorkingFolderName1);
                        Directory.SetCurrentDirectory(strModelWorkingFolderName1);
                    }
                    if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] == 1)
                    {
                        Directory.CreateDirectory(strEarthquakeFolderName);
                        Directory.SetCurrentDirectory(strEarthquakeFolderName);
                    }
                    if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] == 0)
                    {
                        Directory.SetCurrentDirectory(m_oldWorkingFolder);
                        continue;
                    }

                    // The current directory is now the motion's own folder, where the motion and
                    // input files are written.
                    Directory.CreateDirectory(strModelWorkingFolderName3);
                    Directory.SetCurrentDirectory(strModelWorkingFolderName3);
                }

                // Acceleration and time files are written into the current motion folder.
                if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                    (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blAdvancedSeismicAnalysis))
                {
                    if (!CreateMotionFiles(iIndex))
                    {
                        Splash.EndDisplay();
                        return false;
                    }
                }

                // Single-run modes write their input directly into the working folder.
                if (msbDoc.m_intFEAType == (int)FEAnalysisType.PushoverAnalysis
                    || msbDoc.m_intFEAType == (int)FEAnalysisType.EigenAnalysis
                    || (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && !msbDoc.m_blMultiSupport
                    && !msbDoc.m_blAdvancedSeismicAnalysis))
                {
                    Directory.SetCurrentDirectory(w_fullname1);
                }

                // strNonExt is the Tcl base name: the model file name for single runs, Set<N> for
                // displacement sets, or the motion folder name for multi-motion runs.
                if (!CreateOpenSeesInputFiles(iIndex, strNonExt))
                {
                    Directory.SetCurrentDirectory(m_oldWorkingFolder);
                    return false;
                }
                Directory.SetCurrentDirectory(m_oldWorkingFolder);
            }

            // The progress window type follows the same mode and thread test that CreateAnalysis
            // uses when it shows a window.
            if ((msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
                && msbDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                multiProcessProgress = new MultiProcessProgress();
                multiProcessProgress.msbDoc = msbDoc;
                multiProcessProgress.mainWindow = mainWindow;
                multiProcessProgress.Owner = mainWindow;
                multiProcessProgress.analysisEngine = this;
            }
            else
            {
                processProgress = new Progress();
                processProgress.msbDoc = msbDoc;
                processProgress.mainWindow = mainWindow;
                processProgress.Owner = mainWindow;
            }

            // -1 marks a motion as not started and a thread slot as free; CreateAnalysis sets a
            // started motion to 1 and its slot to 0.
            msbDoc.m_intMultiMotion_RunningMotionFlag = new int[numMotions];
            for (iIndex = 0; iIndex < numMotions; iIndex++)
            {
                msbDoc.m_intMultiMotion_RunningMotionFlag[iIndex] = -1;
            }
            // Both slot arrays are sized by the thread count, so a count of 0 gives empty arrays.
            msbDoc.m_intMultiMotion_RunningThreadFlag = new int[msbDoc.m_intMultiMotion_numOfThreads];
            msbDoc.m_intMultiMotion_currRunningNum = new int[msbDoc.m_intMultiMotion_numOfThreads];
            for (iIndex = 0; iIndex < msbDoc.m_intMultiMotion_numOfThreads; iIndex++)
            {
                msbDoc.m_intMultiMotion_RunningThreadFlag[iIndex] = -1;
                msbDoc.m_intMultiMotion_currRunningNum[iIndex] = -1;
            }

            // new process start and run...
            if (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blMultiSupport)
            {
                // Multi-support: starts displacement sets in order, at most numOfThreads here, one
                // per free slot.
                int j = 0;
                for (iIndex = 0; iIndex < numMotions; iIndex++)
                {
                    // CreateAnalysis returns with the model folder current, so the next relative
                    // working path resolves correctly.
                    if (!CreateAnalysis(iIndex))
                    {
                        Splash.EndDisplay();
                        return false;
                    }
                    j++;
                    // Start the processes run (number of threads)
                    if (j >= msbDoc.m_intMultiMotion_numOfThreads)
                        break;
                }
            }
            else
            {
                // Multi-motion with slots: starts up to numOfThreads selected motions, skipping
                // unselected ones. E.g. 2 threads and Selected = {0,1,1,1} start motions 1 and 2.
                if ((msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                    (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blAdvancedSeismicAnalysis))
                    && msbDoc.m_intMultiMotion_numOfThreads >= 1)
                {
                    int j = 0;
                    for (iIndex = 0; iIndex < numMotions; iIndex++)
                    {
                        if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] > 0)
                        {
                            if (!CreateAnalysis(iIndex))
                            {
                                Splash.EndDisplay();
                                return false;
                            }
                            j++;
                            if (j >= msbDoc.m_intMultiMotion_numOfThreads)
                                break;
                        }
                    }
                }
                else if ((msbDoc.m_intFEAType != (int)FEAnalysisType.IncrementalDynamicAnalysis
                    && msbDoc.m_intFEAType != (int)FEAnalysisType.NLTHanalysis)
                    || (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && !msbDoc.m_blMultiSupport
                    && !msbDoc.m_blAdvancedSeismicAnalysis))
                {
                    // Pushover, eigen and plain NLTH runs use a single analysis at index 0.
                    if (!CreateAnalysis(0))
                    {
                        Splash.EndDisplay();
                        return false;
                    }
                }
                else
                {
                    // Remaining case, multi-motion with no thread slots: only the first selected
                    // motion is started, and a failure to start it ends the run.
                    for (iIndex = 0; iIndex < numMotions; iIndex++)
                    {
                        if (msbDoc.m_intMultiMotionMotion_Selected[iIndex] > 0)
                        {
                            if (CreateAnalysis(iIndex))
                            {
                                break;
                            }
                            Splash.EndDisplay();
                            return false;
                        }
                    }
                }
            }

            Splash.EndDisplay();
            return true;
        }

        /// <summary>
        /// Writes three acceleration files and three matching time files for motion num into the
        /// current directory, dropping the samples before m_dbComputeStartTime. The source files
        /// come from FindMotionComponents in the order of fileNameArr.
        /// </summary>
        public bool CreateMotionFiles(int num)
        {
            string eq1Name = "";
            string eq2Name = "";
            string eq3Name = "";

            string strMotionName = msbDoc.m_strArrMultiMotion_motionDirs[num];

            String[] fileNameArr = new String[3];
            msbDoc.FindMotionComponents(strMotionName, ref fileNameArr);
            eq1Name = fileNameArr[0];
            eq2Name = fileNameArr[1];
            eq3Name = fileNameArr[2];

            // modified acc files when start time is not 0
            int time_num_org = (int)(msbDoc.m_dbComputeStartTime / msbDoc.m_dbMultiMotionMotion_timeStep[num] + 0.5);

            // time_num_org is the start time in samples, rounded to nearest: a 1.0 s start with a
            // 0.01 s step gives (int)(100 + 0.5) = 100, so the first 100 samples are dropped.
            string acc1_Name = "acc_value.txt";
            if (!CreateMotionAccFile(eq1Name, acc1_Name,
                msbDoc.m_intMultiMotionMotion_numOfPoints[num], time_num_org))
            { return false; }

            string accY_Name = "acc_valueY.txt";
            if (!CreateMotionAccFile(eq2Name, accY_Name,
                msbDoc.m_intMultiMotionMotion_numOfPoints[num], time_num_org))
            { return false; }

            string accZ_Name = "acc_valueZ.txt";
            if (!CreateMotionAccFile(eq3Name, accZ_Name,
                msbDoc.m_intMultiMotionMotion_numOfPoints[num], time_num_org))
            { return false; }

            // time file: acc_time.txt
            StreamWriter timefp = null;
            try
            {
                // Each time file lists numOfPoints - time_num_org times starting at one step; with
                // 2000 points, 100 dropped and a 0.01 step, that is 1900 lines from 0.01 to 19.
                // The time axis restarts at one step, not at the start time, and a zero or
                // negative count leaves the file empty.
                timefp = new StreamWriter("acc_time.txt", false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            int jj;
            for (jj = 0; jj < msbDoc.m_intMultiMotionMotion_numOfPoints[num] - time_num_org; jj++)
            {
                timefp.WriteLine("{0:g}", (jj + 1) * msbDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            timefp.Close();

            // time file: acc_timeY.txt
            try
            {
                // The Y and Z time files have the same content as the first one.
                timefp = new StreamWriter("acc_timeY.txt", false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            for (jj = 0; jj < msbDoc.m_intMultiMotionMotion_numOfPoints[num] - time_num_org; jj++)
            {
                timefp.WriteLine("{0:g}", (jj + 1) * msbDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            timefp.Close();

            // time file: acc_timeZ.txt
            try
            {
                timefp = new StreamWriter("acc_timeZ.txt", false);
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("Error in writing file: '{0}'", exc),
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }
            for (jj = 0; jj < msbDoc.m_intMultiMotionMotion_numOfPoints[num] - time_num_org; jj++)
            {
                timefp.WriteLine("{0:g}", (jj + 1) * msbDoc.m_dbMultiMotionMotion_timeStep[num]);
            }
            timefp.Close();

            return true;
        }

        public bool CreateMotionAccFile(string accOrg, string accDest, int numOfPoints, int startPointNum)
        {
            StreamWriter st = null;
            // notes: "acc_value.txt" is a temporary value (for dynamic analysis)
            if (startPointNum > 0)
            {
                if (startPointNum > numOfPoints)
                {
                    st = new StreamWriter(accDest, false);
                    st.WriteLine("0.0");
                    st.Close();
                    return true;
                }

                string[] strArr = null;
                try
                {
                    strArr = File.ReadAllLines(accOrg);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(String.Format("Error in reading file: '{0}'", exc),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                try
                {
                    st = new StreamWriter(accDest, false);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(String.Format("Error in reading file: '{0}'", exc),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                // The loop runs to the end of the source file, so it follows the file's actual
                // line count, not numOfPoints.
                for (int j = startPointNum; j < strArr.Length; j++)
                {
                    st.WriteLine(strArr[j]);
                }
                st.Close();
            }
            else
            {
                // Just for replacement.
                try
                {
                    // File.Copy with overwrite set to true replaces a file left by an earlier run.
                    File.Copy(accOrg, accDest, true);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(String.Format("Error in copying files: '{0}'", exc),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
            }

            return true;
        }

        public bool CreateAnalysis(int num)
        {

            int iIndex;

            string openseesName = msbDoc.m_appParentPath + "\\openSees.exe";
            string tclName;
            string workingDir;
            string strNonExt;
            string strNonExt2;
            string strNonExt2Full;
            int ii;
            bool flag;

            if (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blMultiSupport)
            {
                // Multi-support uses an absolute path, rebuilt here from the model folder because
                // m_strModelWorkingFolder is overwritten below on each call.
                msbDoc.m_strModelWorkingFolder = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx;
                strNonExt2 = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                strNonExt2Full = msbDoc.m_strModelWorkingFolder + "\\" + strNonExt2;

                strNonExt = "Set" + msbDoc.m_lstDispHistInfo[num].SetNumber;
                workingDir = strNonExt2Full + "\\" + strNonExt + msbDoc.m_strFileNameSfx + "\\";
            }
            else if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                     (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                workingDir = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\"
                    + msbDoc.m_strArrMultiMotion_binNames[num] + "\\"
                    + msbDoc.m_strArrMultiMotion_earthquakeNames[num] + "\\"
                    + msbDoc.m_strArrMultiMotion_motionNames[num] + msbDoc.m_strFileNameSfx + "\\";

                strNonExt = msbDoc.m_strArrMultiMotion_motionDirs[num];
                int len = strNonExt.Length;
                iIndex = strNonExt.LastIndexOf('\\');
                // The root folder name of motion files.
                strNonExt = strNonExt.Substring(iIndex + 1);
            }
            else
            {
                workingDir = msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\";
                strNonExt = msbDoc.m_strFileName;
            }

            // With UseShellExecute false and no WorkingDirectory set, the started process inherits
            // this directory, so the bare tcl name resolves here.
            Directory.SetCurrentDirectory(workingDir);
            msbDoc.m_strModelWorkingFolder = workingDir;

            // openSees and tcl file name and arguments
            string strCommand = "\"" + openseesName + "\" " + strNonExt + ".tcl";
            tclName = strNonExt + ".tcl";

            // Start the process
            if ((msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
                && msbDoc.m_intMultiMotion_numOfThreads >= 1)
            {
                // msbDoc.m_intMultiMotion_RunningMotionFlag: 1  --running or waiting; 0  --ending
                msbDoc.m_intMultiMotion_RunningMotionFlag[num] = 1;

                // find the stand by thread
                int threadNum = -1;
                // The first free slot (-1) is taken; after the start attempt it is marked 0 and
                // records motion num in m_intMultiMotion_currRunningNum.
                for (ii = 0; ii < msbDoc.m_intMultiMotion_numOfThreads; ii++)
                {
                    if (msbDoc.m_intMultiMotion_RunningThreadFlag[ii] == -1) // available
                    {
                        threadNum = ii;
                        break;
                    }
                }
                // Every slot is busy, so nothing is started and the caller gets false.
                if (threadNum < 0)
                {
                    MessageBox.Show("All process slots are being used!",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                ProcessStartInfo msinfo = new ProcessStartInfo();
                msinfo.CreateNoWindow = true;
                msinfo.ErrorDialog = false;
                msinfo.RedirectStandardError = false;
                msinfo.UseShellExecute = false;
                msinfo.FileName = openseesName;
                msinfo.WindowStyle = ProcessWindowStyle.Hidden;
                msinfo.Arguments = tclName;
                try
                {
                    // Process handles are stored per slot in m_exeMultiProcess, indexed like the
                    // slot flag arrays.
                    msbDoc.m_exeMultiProcess[threadNum] = Process.Start(msinfo);
                    flag = true;
                }
                catch (Exception)
                {
                    flag = false;
                }
                msbDoc.m_intMultiMotion_RunningThreadFlag[threadNum] = 0;
                msbDoc.m_intMultiMotion_currRunningNum[threadNum] = num;
            }
            else
            {
                ProcessStartInfo msinfo = new ProcessStartInfo();
                msinfo.CreateNoWindow = true;
                msinfo.UseShellExecute = false;
                msinfo.FileName = openseesName;
                msinfo.WindowStyle = ProcessWindowStyle.Hidden;
                msinfo.Arguments = tclName;
                try
                {
                    // Single-process runs keep their handle in m_exeProcess, the same field used
                    // for the xcopy process.
                    msbDoc.m_exeProcess = Process.Start(msinfo);
                    flag = true;
                }
                catch (Exception)
                {
                    flag = false;
                }
            }

            // The window shown must be the one SaveModelAndRunAnalysis created for the same mode
            // and thread count.
            if (flag)
            {
                if (msbDoc.m_intFEAType == (int)FEAnalysisType.IncrementalDynamicAnalysis ||
                    (msbDoc.m_intFEAType == (int)FEAnalysisType.NLTHanalysis && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
                {
                    if (msbDoc.m_intMultiMotion_numOfThreads >= 1)
                    {
                        multiProcessProgress.Show();
                    }
                    else
                    {
                        processProgress.Show();
                    }
                }
                else
                    processProgress.Show();
            }
            else
            {
                MessageBox.Show("Could not launch OpenSees! Please check whether the OpenSees.exe file is missing or invalid.",
                "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return false;
            }

            // Restores the model folder so the caller's next relative path, or the next
            // CreateAnalysis call, resolves from there.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
            return true;
        }

        /// <summary>
        /// Appends intNumPoints (displacement, force) pairs, stored as [d0, f0, d1, f1, ...], each
        /// as a Tcl expr followed by its unit string, then adds one extra far point. Any value
        /// whose magnitude is below tinyDbNum is written as tinyDbNum, so no zero coordinate
        /// reaches the file. Returns false only when a one-point curve has a zero displacement, and
        /// needs intNumPoints of at least 1.
        /// </summary>
        public bool WriteMultiLinearMat(StreamWriter fp, int intNumPoints,
            double[] dbNumbers, double tinyDbNum, string strUnit_in, string strUnit_kip)
        {
            for (int j = 0; j < intNumPoints; j++)
            {
                // A zero displacement is rejected only on a one-point curve; with more points it
                // is replaced by tinyDbNum below.
                if (Math.Abs(dbNumbers[2 * j]) < (1.0E-100) && intNumPoints <= 1)
                {
                    MessageBox.Show("Zero displacement is not allowed in the soil springs!",
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                if (Math.Abs(dbNumbers[2 * j]) < tinyDbNum)
                {
                    fp.Write(" [expr {0:g}{1}]", tinyDbNum, strUnit_in);
                }
                else
                {
                    fp.Write(" [expr {0:g}{1}]", dbNumbers[2 * j], strUnit_in);
                }

                if (Math.Abs(dbNumbers[2 * j + 1]) < tinyDbNum)
                {
                    fp.Write(" [expr {0:g}{1}]", tinyDbNum, strUnit_kip);
                }
                else
                {
                    fp.Write(" [expr {0:g}{1}]", dbNumbers[2 * j + 1], strUnit_kip);
                }
            }
            // The extra point uses the last displacement times 10000 and the last force times
            // 1.0001, so the final segment keeps rising slightly. E.g. a last pair of (2.0, 20)
            // gives 20000 and 20.002; a near-zero last force gives tinyDbNum instead.
            if (Math.Abs(dbNumbers[2 * (intNumPoints - 1) + 1]) < tinyDbNum)
            {
                fp.Write(" [expr {0:g}{1}] [expr {2:g}{3}]",
                    dbNumbers[2 * (intNumPoints - 1)] * 10000,
                    strUnit_in,
                    tinyDbNum,
                    strUnit_kip);
            }
            else
            {
                fp.Write(" [expr {0:g}{1}] [expr {2:g}{3}]",
                    dbNumbers[2 * (intNumPoints - 1)] * 10000,
                    strUnit_in,
                    dbNumbers[2 * (intNumPoints - 1) + 1] * 1.0001,
                    strUnit_kip);
            }

            return true;
        }

        /// <summary>
        /// Writes two (force, displacement) pairs from a [d, f, d, f] array: dbNumbers[1] with the
        /// kip unit and [0] with the in unit, then [3] and [2] the same way. This is the OpenSees
        /// Concrete01 order fpc, epsc0, fpcu, epsU.
        /// </summary>
        public bool WriteConcrete01Mat(StreamWriter fp, int intNumPoints,
            double[] dbNumbers, double tinyDbNum, string strUnit_in, string strUnit_kip)
        {
            fp.Write(" [expr {0:g}{1}]  [expr {2:g}{3}] [expr {4:g}{1}]  [expr {5:g}{3}]",
                dbNumbers[1],
                strUnit_kip,
                dbNumbers[0],
                strUnit_in,
                dbNumbers[3],
                dbNumbers[2]
                );
            return true;
        }

        public bool WritePinching4Mat(StreamWriter fp, int intNumPoints,
            double[] dbNumbers, double tinyDbNum, string strUnit_in, string strUnit_kip)
        {
            // Writes the positive envelope as four (force, displacement) pairs from
            // dbNumbers[0..7], stored as [d, f], then the same four negated as the negative
            // envelope. Needs at least eight entries.
            fp.Write(" [expr {0:g}{1}]  [expr {2:g}{3}] [expr {4:g}{1}]  [expr {5:g}{3}]  [expr {6:g}{1}]  [expr {7:g}{3}]  [expr {8:g}{1}]  [expr {9:g}{3}]",
                dbNumbers[1], strUnit_kip, dbNumbers[0], strUnit_in, dbNumbers[3], dbNumbers[2],
                dbNumbers[5], dbNumbers[4], dbNumbers[7], dbNumbers[6]);
            fp.Write(" [expr {0:g}{1}]  [expr {2:g}{3}] [expr {4:g}{1}]  [expr {5:g}{3}]  [expr {6:g}{1}]  [expr {7:g}{3}]  [expr {8:g}{1}]  [expr {9:g}{3}]",
                -dbNumbers[1], strUnit_kip, -dbNumbers[0], strUnit_in, -dbNumbers[3], -dbNumbers[2],
                -dbNumbers[5], -dbNumbers[4], -dbNumbers[7], -dbNumbers[6]);

            // The same fixed values for the remaining Pinching4 arguments, followed by the energy
            // damage type, are written on every call.
            fp.Write(" 0.5 0.25 0.05  0.5 0.25 0.05 1.0 0.2 0.3 0.2 0.9 0.5 0.5 2.0 2.0 0.5 1.0 0.0 1.0 1.0 0.9 10.0");
            fp.Write(" \"energy\"");

            return true;
        }
    }
}
