/*
 * Decides whether finished analysis results can be shown, and writes the per-function time history
 * input files for the solver. OutputReady builds the result file path for the document's analysis
 * type and checks that the file exists and is newer than the saved model. For multi-set or
 * multi-motion runs it also checks a second result file, so both ends of the run must be present.
 * With blQuiet set it skips the license check, every message box and the out-of-date prompt, and
 * returns only the boolean. CreateTimeHistoryInputFiles splits each time history function into
 * four single-column text files and pads the start and end of each series.
 */
using System;
using System.Linq;
using HelixToolkit.Wpf;
using System.Windows.Media.Media3D;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit;
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using OxyPlot.Annotations;

namespace DormeRex
{
    public partial class AnalysisEngine
    {
        /// <summary>
        /// Returns true only when the result files are present and, in non-quiet mode, the user
        /// accepts them if they are older than the model file.
        /// </summary>
        public bool OutputReady(bool blQuiet = false)
        {
            if (!blQuiet)
            {
                if (!CheckLicense())
                {
                    return false;
                }
            }

            int i;

            // An empty file name means the model was never saved, so no result folder can exist
            // for it.
            if (msbDoc.m_strFileName.Length == 0)
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Result not available. Please save file & run Time History Analysis first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
                return false;
            }
            string fn_minimal = msbDoc.m_strFileName;
            // Default result folder is ModelFolder\FileName+Sfx\, and the default result is
            // FileName.tim inside it.
            string fn_dat = msbDoc.m_strModelFolder + "\\" + fn_minimal + msbDoc.m_strFileNameSfx + "\\";
            string fn_tim = msbDoc.m_strModelFolder + "\\";

            string fn_output = "";
            string fn_output2 = "";  // for phase 2
            fn_output = fn_dat + msbDoc.m_strFileName + ".tim";
            if (msbDoc.m_intFEAType == (int)FEATypes.EigenValueAnalysis)
            {
                fn_output = fn_dat + msbDoc.m_strFileName + ".eig1";
            }
            // A multi-support run keeps each displacement history set in its own subfolder, so the
            // first and last sets in m_lstDispHistInfo give the two files to check.
            if (msbDoc.m_intFEAType == (int)FEATypes.TimeHistoryAnalysis && msbDoc.m_blMultiSupport)
            {
                if (msbDoc.m_lstDispHistInfo == null || msbDoc.m_lstDispHistInfo.Count <= 0)
                {
                    if (!blQuiet)
                    {
                        System.Windows.MessageBox.Show("Result not available. Please save file & run Time History Analysis first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                    return false;
                }
                string firstSetName = "Set" + msbDoc.m_lstDispHistInfo[0].SetNumber.ToString();
                string lastSetName = "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_lstDispHistInfo.Count - 1].SetNumber.ToString();
                // Side effect: m_strWorkingFilename is left pointing at the first set, even if the
                // method later returns false.
                msbDoc.m_strWorkingFilename = firstSetName;
                string strDispHistFolder = msbDoc.m_strFileName + msbDoc.m_strDispHistFolderExt;
                fn_dat = msbDoc.m_strModelFolder + "\\" + fn_minimal + msbDoc.m_strFileNameSfx + "\\" + strDispHistFolder + "\\" + msbDoc.m_strWorkingFilename + msbDoc.m_strFileNameSfx + "\\";
                string fn_dat2 = msbDoc.m_strModelFolder + "\\" + fn_minimal + msbDoc.m_strFileNameSfx + "\\" + strDispHistFolder + "\\" + lastSetName + msbDoc.m_strFileNameSfx + "\\";
                fn_output = fn_dat + firstSetName + ".tim";
                fn_output2 = fn_dat2 + "Set" + msbDoc.m_lstDispHistInfo[msbDoc.m_lstDispHistInfo.Count - 1].SetNumber.ToString() + ".tim";
            }
            else if (msbDoc.m_intFEAType == (int)FEATypes.MultipleBaseAnalysis ||
                (msbDoc.m_intFEAType == (int)FEATypes.TimeHistoryAnalysis && msbDoc.m_blAdvancedSeismicAnalysis))
            {
                // find first & last selected motion.
                if(msbDoc.m_intMultiMotionMotion_numOfSelected <=0 )
                {
                    if (!blQuiet)
                    {
                        System.Windows.MessageBox.Show("Result not available. Please run Time History Analysis first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                    return false;
                }
                int firstSelected = 0;
                // If no entry is flagged 1 despite the positive count, the defaults 0 and
                // numMotions-1 are used.
                for (i = 0; i < msbDoc.m_intMultiMotion_numMotions; i++)
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 1)
                    {
                        firstSelected = i;
                        break;
                    }
                }
                int lastSelected = msbDoc.m_intMultiMotion_numMotions - 1;
                for (i = msbDoc.m_intMultiMotion_numMotions - 1; i >= 0; i--)
                {
                    if (msbDoc.m_intMultiMotionMotion_Selected[i] == 1)
                    {
                        lastSelected = i;
                        break;
                    }
                }

                string str2;
                string str = msbDoc.m_strArrMultiMotion_motionDirs[lastSelected];
                // LastIndexOf returns -1 when there is no backslash, so Substring(0) keeps the
                // whole directory string as the file stem.
                int pos = str.LastIndexOf('\\');
                str2 = str.Substring(pos + 1);
                // Path is
                // ModelFolder\FileName+Sfx\binName\earthquakeName\motionName+Sfx\lastDirSegment.tim.
                fn_output = fn_tim + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[lastSelected] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[lastSelected] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[lastSelected] + msbDoc.m_strFileNameSfx + "\\" + str2 + ".tim";

                str = msbDoc.m_strArrMultiMotion_motionDirs[firstSelected];
                pos = str.LastIndexOf('\\');
                str2 = str.Substring(pos + 1);
                fn_output2 = fn_tim + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strArrMultiMotion_binNames[firstSelected] + "\\" + msbDoc.m_strArrMultiMotion_earthquakeNames[firstSelected] + "\\" + msbDoc.m_strArrMultiMotion_motionNames[firstSelected] + msbDoc.m_strFileNameSfx + "\\" + str2 + ".tim";
            }
            // fn_minimal is reused here as the full path of the saved .msb model file.
            fn_minimal = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + ".msb";

            if (!System.IO.File.Exists(fn_output))
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Result not available. Please run Time History Analysis first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
                return false;
            }
            // check file modified date
            if (!System.IO.File.Exists(fn_minimal))
            {
                if (!blQuiet)
                {
                    System.Windows.MessageBox.Show("Model file does not exist. Please save the model first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }
                return false;
            }
            // A model saved after the result was written makes the result possibly stale; only the
            // primary result file is compared.
            DateTime dtC = System.IO.File.GetLastWriteTime(fn_output);
            DateTime dtM = System.IO.File.GetLastWriteTime(fn_minimal);
            if (dtM > dtC && !blQuiet)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("Result might not be current. Re-running the analysis is recommended.\n\nDo you want to continue anyway?",
                  "DormeRex", System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
                // Both No and Cancel abort.
                if (result != MessageBoxResult.Yes)
                {
                    return false;
                }
            }
            // Phase II or Advanced
            if (msbDoc.m_intFEAType == (int)FEATypes.MultipleBaseAnalysis ||
                (msbDoc.m_intFEAType == (int)FEATypes.TimeHistoryAnalysis && (msbDoc.m_blMultiSupport || msbDoc.m_blAdvancedSeismicAnalysis)))
            {
                if (!System.IO.File.Exists(fn_output2))
                {
                    if (!blQuiet)
                    {
                        System.Windows.MessageBox.Show("Result not available. Please run Time History Analysis first.", "DormeRex", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Files are created with relative names, so they land in the process's current directory.
        /// Each function i yields TimeHistFunc{i}_tim.txt, _x.txt, _y.txt and _z.txt, one value per
        /// line.
        /// </summary>
        public void CreateTimeHistoryInputFiles()
        {
            int i, j;
            // Each function row is time, x, y, z.
            int numColumns = 4;
            for (i = 0; i < msbDoc.m_lstTimeHistoryFunctions.Count; i++)
            {
                string functionName = string.Format("TimeHistFunc{0:d}", i);
                string fn_t = functionName + "_tim.txt";
                string fn_x = functionName + "_x.txt";
                string fn_y = functionName + "_y.txt";
                string fn_z = functionName + "_z.txt";
                StreamWriter swt = new StreamWriter(fn_t);
                StreamWriter swx = new StreamWriter(fn_x);
                StreamWriter swy = new StreamWriter(fn_y);
                StreamWriter swz = new StreamWriter(fn_z);
                int cnt = 0;
                double[] pNums = null;
                // On a parse failure the method stops altogether: the current function's files
                // stay empty and later functions are not written, while files from earlier
                // functions remain.
                if (!msbDoc.ConvertStringToNumbers(msbDoc.m_lstTimeHistoryFunctions[i].Function, numColumns, ref cnt, ref pNums))
                {
                    swt.Close();
                    swx.Close();
                    swy.Close();
                    swz.Close();
                    return;
                }

                if (cnt > 0)
                {
                    // A series that does not start at zero gets a tiny leading point at one
                    // millionth of the first row. Example: a first row of (2, 0.5, 0, 0) writes
                    // (2e-6, 5e-7, 0, 0) ahead of it.
                    if (Math.Abs(pNums[0]) > 1.0e-10)
                    {
                        double R = 0.000001;
                        swt.Write("{0:g}\n", pNums[0] * R);
                        swx.Write("{0:g}\n", pNums[1] * R);
                        swy.Write("{0:g}\n", pNums[2] * R);
                        swz.Write("{0:g}\n", pNums[3] * R);
                    }
                    for (j = 0; j < cnt; j++)
                    {
                        swt.Write("{0:g}\n", pNums[j * numColumns + 0]);
                        swx.Write("{0:g}\n", pNums[j * numColumns + 1]);
                        swy.Write("{0:g}\n", pNums[j * numColumns + 2]);
                        swz.Write("{0:g}\n", pNums[j * numColumns + 3]);
                    }
                    // A single row is extended by scaling the whole row by 1000, so (2, 0.5, ...)
                    // adds (2000, 500, ...).
                    if (cnt == 1)
                    {
                        double smallT = 1000.0;
                        swt.Write("{0:g}\n", pNums[0] * smallT);
                        swx.Write("{0:g}\n", pNums[1] * smallT);
                        swy.Write("{0:g}\n", pNums[2] * smallT);
                        swz.Write("{0:g}\n", pNums[3] * smallT);
                    }
                    else if (cnt > 1)
                    {
                        // add one more point (double the duration)
                        double smallT = 1000.0;
                        // Row offsets in the flat array: with cnt = 3 the last row starts at 8 and
                        // the previous one at 4.
                        int lastLineIndex = (cnt - 1) * numColumns;
                        int prevLineIndex = (cnt - 1) * numColumns - numColumns;
                        swt.Write("{0:g}\n", pNums[lastLineIndex] + smallT);
                        // Extends the last segment's slope by 1000 time units. Example: rows (0,
                        // 0) and (1, 2) add t = 1001 and x = 2 + (2-0)/(1-0)*1000 = 2002.
                        swx.Write("{0:g}\n", pNums[lastLineIndex + 1] + (pNums[lastLineIndex + 1] - pNums[prevLineIndex + 1]) / (pNums[lastLineIndex] - pNums[prevLineIndex]) * smallT);
                        swy.Write("{0:g}\n", pNums[lastLineIndex + 2] + (pNums[lastLineIndex + 2] - pNums[prevLineIndex + 2]) / (pNums[lastLineIndex] - pNums[prevLineIndex]) * smallT);
                        swz.Write("{0:g}\n", pNums[lastLineIndex + 3] + (pNums[lastLineIndex + 3] - pNums[prevLineIndex + 3]) / (pNums[lastLineIndex] - pNums[prevLineIndex]) * smallT);
                    }
                }
                swt.Close();
                swx.Close();
                swy.Close();
                swz.Close();
            }
        }
    }
}
