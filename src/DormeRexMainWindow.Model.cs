/*
 * Runs the main window's model file commands and mesh view. NewModel resets the document, OpenFile
 * reads a fixed count of strings into msbDoc.m_strParam and lets transferParams turn them into
 * fields, and SaveModel turns the fields back into strings before writing them. Open and Save both
 * go through SetModelFileName, which fixes the model folder, file name and current directory, and
 * OpenFile and NewModel end in UpdateModelDisplay, which rebuilds the mesh and sets the controls.
 * The view handlers change zoom, angles or pan mode on msbDoc, then call SetupViewport and
 * invalidate glc. createGNUPLOTepsMultiLines writes data and script files, runs gnuplot and
 * inserts the PNG through msbDoc.m_oWord.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using Microsoft.Win32;

namespace DormeRex
{
    public partial class DormeRexMainWindow
    {
        #region Model_File
        private void NewModel()
        {
            // No reset happens while OutputOpening reports an open output window; the model is
            // left as it is.
            if (OutputOpening())
            {
                MessageBox.Show("Please close all output windows first.", "DormeRex", MessageBoxButton.OK,
                   MessageBoxImage.Warning);
                return;
            }
            String msg = "Creating a new model will DISCARD the current one.\nDo you want to continue?";
            // Only the wording of the prompt depends on m_blIsModified; any answer other than Yes,
            // including No and Cancel, leaves the model unchanged.
            if (msbDoc.m_blIsModified)
                msg = "The current model has been modified!\n\nCreating a new model will DISCARD the current one and all changes will be lost!\n\nDo you want to continue?";
            if (MessageBox.Show(msg, "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) !=
                MessageBoxResult.Yes)
                return;

            // The per-user app data path survives the reset because it is saved first and written
            // back afterwards; the startup, motion and temp folders are set afresh from the
            // application path and this window's temp folder.
            string strLocalUserAppDataPath = msbDoc.m_strLocalUserAppDataPath;
            msbDoc.InitVariables(true);
            msbDoc.InitAdditionalVariables();
            msbDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            msbDoc.m_strMultiMotion_motionFolder = msbDoc.m_appParentPath + "\\Motions";
            msbDoc.m_strTempFolder = m_strTempFolder;
            msbDoc.m_strLocalUserAppDataPath = strLocalUserAppDataPath;

            // The new model has no file yet, so the analysis log and input-file menus, which
            // UpdateModelDisplay enables from m_blGoodFileName, turn off.
            m_blGoodFileName = false;
            mainWindowData.IsGoodFileName = false;
            mainWindowData.IsModified = false;
            UpdateModelDisplay();
        }

        private void OpenModel()
        {
            // A false result from OpeningQuickCheck stops the open before any dialog is shown.
            if (OpeningQuickCheck() == false)
                return;

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "DormeRex Model Files (*.msb)|*.msb";
            if (dlg.ShowDialog(this) != true)
                return;

            // The recent-files list changes only when the read succeeded.
            if (OpenFile(dlg.FileName))
                updateRecentFileList(dlg.FileName);
        }

        /// <summary>
        /// Read a model file: the m_strParam strings as CreateTestModels writes them.
        /// </summary>
        public bool OpenFile(string strFullPath)
        {
            // The file must hold at least m_intNUMBEROFSTRINGS length-prefixed strings in
            // BinaryReader format. They go into a local array first, so a short or unreadable file
            // only shows the message and msbDoc is not touched.
            string[] strParam = new string[msbDoc.m_intNUMBEROFSTRINGS];
            try
            {
                using BinaryReader br = new BinaryReader(File.Open(strFullPath, FileMode.Open, FileAccess.Read));
                for (int ic = 0; ic < msbDoc.m_intNUMBEROFSTRINGS; ic++)
                {
                    strParam[ic] = br.ReadString();
                }
                br.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Failed to open model file '{0}':\n{1}", strFullPath, e.Message),
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // InitVariables(false) comes first, then the strings are installed and converted.
            // TransferFromParam reads m_strParam, so it must run after the assignment.
            msbDoc.InitVariables(false);
            msbDoc.m_strParam = strParam;
            transferParams.TransferFromParam();

            // The path is recorded only after a successful load, and the freshly loaded model
            // counts as unmodified.
            SetModelFileName(strFullPath);
            msbDoc.m_blIsModified = false;
            mainWindowData.IsModified = false;
            UpdateModelDisplay();
            return true;
        }

        public void SaveModel(bool blLocked)
        {
            // A model without a good file name, or with an empty path, goes through the Save
            // dialog; otherwise its current file is overwritten.
            string strFullPath = msbDoc.m_strModelFullPath;
            if (msbDoc.m_blGoodFileName == false || strFullPath.Length == 0)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "DormeRex Model Files (*.msb)|*.msb";
                dlg.DefaultExt = ".msb";
                if (dlg.ShowDialog(this) != true)
                {
                    // With blLocked set, cancelling the dialog turns msbDoc.m_blModelLocked off
                    // again and updates the lock image; nothing is written.
                    if (blLocked)
                    {
                        msbDoc.m_blModelLocked = false;
                        UpdateLockImage(msbDoc.m_blModelLocked);
                    }
                    return;
                }
                strFullPath = dlg.FileName;
            }

            // The mode count from txtNumberOfModes is taken only when CheckValid passes; otherwise
            // the stored count is kept. TransferToParam fills m_strParam from the fields, so it
            // must run before the write loop.
            if (CheckValid())
                msbDoc.m_intNumberOfNaturalFrequencies = Convert.ToInt32(txtNumberOfModes.Text);
            transferParams.TransferToParam();
            try
            {
                // FileMode.Create truncates an existing file. On an exception the message is shown
                // and the method returns before the file name or modified flag change.
                BinaryWriter bw = new BinaryWriter(File.Open(strFullPath, FileMode.Create));
                for (int ic = 0; ic < msbDoc.m_intNUMBEROFSTRINGS; ic++)
                {
                    bw.Write(msbDoc.m_strParam[ic]);
                }
                bw.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format("Failed to save model file '{0}':\n{1}", strFullPath, e.Message),
                    "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // On success the saved path becomes the model path, the analysis menus follow
            // m_blGoodFileName, and the path moves to the front of the recent list.
            SetModelFileName(strFullPath);
            msbDoc.m_blIsModified = false;
            mainWindowData.IsModified = false;
            mnuAnalysisLog.IsEnabled = m_blGoodFileName;
            mnuAnalysisInputFiles.IsEnabled = m_blGoodFileName;
            updateRecentFileList(strFullPath);
        }

        // the analysis and output code read the model as <m_strModelFolder>\<m_strFileName>.msb
        private void SetModelFileName(string strFullPath)
        {
            // Example: "C:\Models\bridge.msb" gives m_strModelFolder "C:\Models" and m_strFileName
            // "bridge".
            strFullPath = Path.GetFullPath(strFullPath);
            msbDoc.m_strModelFullPath = strFullPath;
            msbDoc.m_strModelFolder = Path.GetDirectoryName(strFullPath);
            msbDoc.m_strFileName = Path.GetFileNameWithoutExtension(strFullPath);
            msbDoc.m_blGoodFileName = true;
            m_blGoodFileName = true;
            mainWindowData.IsGoodFileName = true;
            // The process-wide current directory moves to the model folder, so relative paths used
            // after this resolve there.
            Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
        }

        // the part of InitialUpdate that follows the model
        private void UpdateModelDisplay()
        {
            // Motions are reread for the current model before the controls are set. Only m_intUnit
            // 0 selects SI; any other value selects the English button.
            msbDoc.ReReadMotions();
            if (msbDoc.m_intUnit == 0)
                rbtSIUnits.IsChecked = true;
            else
                rbtEnglishUnits.IsChecked = true;
            // For m_intFEAType 0 to 3 exactly one of the four analysis buttons is checked; any
            // other value leaves all four unchecked.
            rbtPushover.IsChecked = (msbDoc.m_intFEAType == 0);
            rbtModeShape.IsChecked = (msbDoc.m_intFEAType == 1);
            rbtGroundShaking.IsChecked = (msbDoc.m_intFEAType == 2);
            rbtTimeHistoryInput.IsChecked = (msbDoc.m_intFEAType == 3);
            mainWindowData.NumModes = msbDoc.m_intNumberOfNaturalFrequencies.ToString();
            enableAnalysiType(msbDoc.m_intFEAType);

            RedrawFEMesh();

            // The lock state comes from analysisEngine.OutputReady(true), not from the file.
            msbDoc.m_blModelLocked = analysisEngine.OutputReady(true);
            UpdateLockImage(msbDoc.m_blModelLocked);
            mnuAnalysisLog.IsEnabled = m_blGoodFileName;
            mnuAnalysisInputFiles.IsEnabled = m_blGoodFileName;
        }

        private void updateRecentFileList(string strFullPath)
        {
            // The path moves to the front: an existing entry is removed first so it never appears
            // twice, then the list is trimmed from the end to m_intMaxNumberOfRecentFiles.
            // Example: with a maximum of 4, opening C on A B C D gives C A B D, and opening E next
            // gives E C A B.
            m_strcolRecentFiles.Remove(strFullPath);
            m_strcolRecentFiles.Insert(0, strFullPath);
            while (m_strcolRecentFiles.Count > m_intMaxNumberOfRecentFiles)
            {
                m_strcolRecentFiles.RemoveAt(m_strcolRecentFiles.Count - 1);
            }
            try
            {
                // The init file is rewritten whole under a [RecentFiles] header. An IOException is
                // ignored, so the in-memory list and the File menu still update.
                StreamWriter sw = new StreamWriter(m_strInitFile);
                sw.WriteLine("[RecentFiles]");
                for (int i = 0; i < m_strcolRecentFiles.Count; i++)
                {
                    sw.WriteLine(m_strcolRecentFiles[i]);
                }
                sw.Close();
            }
            catch (System.IO.IOException)
            {
            }
            updateFileMenu();
        }

        private void mnuMeshParameters_Click(object sender, RoutedEventArgs e)
        {
            // A fresh dialog is built each time and shares msbDoc; the mesh is rebuilt only when
            // the dialog returns true.
            winMeshParameters = new MeshParameters();
            winMeshParameters.msbDoc = this.msbDoc;
            winMeshParameters.dormerex = this;
            winMeshParameters.Owner = this;
            if (winMeshParameters.ShowDialog() == true)
                RedrawFEMesh();
        }
        #endregion

        #region Mesh_View
        public bool RedrawFEMesh()
        {
            // The result is kept in msbDoc.m_blMeshGenerated. On failure the menus and projection
            // are left as they were.
            msbDoc.m_blMeshGenerated = feMesh.CreateFiniteElementMesh();
            if (msbDoc.m_blMeshGenerated == false)
                return false;
            UpdateMenuDisplay();
            meshView.RecalcOrtho();
            return true;
        }

        private void glc_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (!loaded)
                return;

            // On the first paint after load the window height grows by 10, once only, guarded by
            // firstTimeGL.
            if (firstTimeGL)
            {
                int height = (int)Height;
                Height = height + 10;
                firstTimeGL = false;
            }
            meshView.DrawFiniteElementMesh();
        }

        private void glc_MouseMove(object sender, EventArgs e)
        {
            System.Windows.Forms.MouseEventArgs me = e as System.Windows.Forms.MouseEventArgs;
            float sensitivity = 0.5f;

            // A left drag sets the angles from the values at drag start plus 0.5 per pixel moved.
            // Example: angleXS 30 and a 40 pixel move right give angleX 50. Only in rotate mode
            // are the angles copied to msbDoc (phi from angleY, theta from angleX) and the view
            // redrawn.
            if (me.Button == System.Windows.Forms.MouseButtons.Left)
            {
                angleX = angleXS + (me.X - _mouseStartX) * sensitivity;
                angleY = angleYS + (me.Y - _mouseStartY) * sensitivity;

                if (m_bl3DRatate)
                {
                    msbDoc.m_dbOffsetPhi = angleY;
                    msbDoc.m_dbOffsetTheta = angleX;
                    meshView.SetupViewport(msbDoc.m_dbaOrtho);
                    glc.Invalidate();
                }
            }

            if (me.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right drag changes distance by a tenth of the vertical movement, never below
                // 2.9. Example: distanceS 5 and a 40 pixel move up give 1, which is raised to 2.9.
                distance = Math.Max(2.9f, distanceS + (me.Y - _mouseStartY) / 10f);
            }
        }

        private void ZoomIn()
        {
            msbDoc.m_dbZoomFactor = msbDoc.m_dbZoomFactor + .1f;
            meshView.SetupViewport(msbDoc.m_dbaOrtho);
            glc.Invalidate();
        }

        private void ZoomOut()
        {
            msbDoc.m_dbZoomFactor = msbDoc.m_dbZoomFactor - .1f;
            // The zoom factor has a floor of 0.01, so repeated zoom-out never reaches zero or
            // below. Example: 0.05 - 0.1 gives -0.05, which becomes 0.01.
            if (msbDoc.m_dbZoomFactor < 0.01f)
                msbDoc.m_dbZoomFactor = 0.01f;
            meshView.SetupViewport(msbDoc.m_dbaOrtho);
            glc.Invalidate();
        }

        private void ZoomOriginal()
        {
            msbDoc.m_dbZoomFactor = 1.0f;
            // The six ortho bounds are reset from m_dbaOrthoOrg element by element, so m_dbaOrtho
            // stays the same array.
            for (int i = 0; i < 6; i++)
                msbDoc.m_dbaOrtho[i] = msbDoc.m_dbaOrthoOrg[i];
            meshView.SetupViewport(msbDoc.m_dbaOrtho);
            glc.Invalidate();
        }

        private void btnPan_Click(object sender, RoutedEventArgs e)
        {
            // Pan and 3D rotate exclude each other: turning one on unchecks the other and clears
            // its flag, and turning it off only restores the default cursor.
            m_blPan = btnPan.IsChecked == true;
            glc.Cursor = System.Windows.Forms.Cursors.Default;
            if (m_blPan)
            {
                glc.Cursor = System.Windows.Forms.Cursors.SizeAll;
                btnThreeDRotate.IsChecked = false;
                m_bl3DRatate = false;
            }
        }

        private void btnThreeDRotate_Click(object sender, RoutedEventArgs e)
        {
            m_bl3DRatate = btnThreeDRotate.IsChecked == true;
            glc.Cursor = System.Windows.Forms.Cursors.Default;
            if (m_bl3DRatate)
            {
                glc.Cursor = System.Windows.Forms.Cursors.Hand;
                btnPan.IsChecked = false;
                m_blPan = false;
            }
        }
        #endregion

        #region Report_Figures
        public bool createGNUPLOTeps(double[] x, double[] y, int n, string[] axisLabel, string title, bool blLogXAxis)
        {
            double[,,] xy = new double[1, n, 2];
            for (int i = 0; i < n; i++)
            {
                xy[0, i, 0] = x[i];
                xy[0, i, 1] = y[i];
            }
            return createGNUPLOTepsMultiLines(xy, new string[] { "" }, 1, n, axisLabel, title, blLogXAxis, true);
        }

        /// <summary>
        /// Plot the lines x[line, point, 0 (x) / 1 (y)] with gnuplot into a PNG beside the report (the callers make
        /// <model>\<name>_brfiles the current directory) and insert it into the open report document.
        /// A line of one point, or one that blPointsOnly marks (a window's markers-only series), is drawn as points.
        /// </summary>
        public bool createGNUPLOTepsMultiLines(double[,,] x, string[] lineTitles, int numLines, int n, string[] axisLabel,
            string title, bool blLogXAxis, bool blUseColor, bool[] blPointsOnly = null)
        {
            // File names come from the current time to the millisecond, in the current directory,
            // so each call writes its own Figure<timestamp>.dat, .gp and .png.
            string strBase = Path.Combine(Directory.GetCurrentDirectory(), String.Format("Figure{0:yyyyMMddHHmmssfff}", DateTime.Now));
            try
            {
                StreamWriter sw = new StreamWriter(strBase + ".dat");
                // Each line's points form one block followed by two blank lines, which gnuplot's
                // "index l" uses to pick line l. InvariantCulture keeps the decimal separator a
                // dot.
                for (int l = 0; l < numLines; l++)
                {
                    for (int i = 0; i < n; i++)
                        sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "{0} {1}", x[l, i, 0], x[l, i, 1]));
                    sw.Write("\n\n");
                }
                sw.Close();

                StringBuilder sb = new StringBuilder();
                // Single quotes in paths, titles and labels are doubled, the escape inside gnuplot
                // single-quoted strings. noenhanced prints underscores and carets literally.
                sb.AppendFormat(CultureInfo.InvariantCulture, "set terminal pngcairo noenhanced {0} size 1280,960 font \",{1}\"\n",
                    blUseColor ? "color" : "monochrome", msbDoc.m_strReportPlotFontSize);
                sb.AppendFormat("set output '{0}.png'\n", strBase.Replace("'", "''"));
                sb.AppendFormat(CultureInfo.InvariantCulture, "set size {0},{1}\n", msbDoc.m_dbReportXAxisSize, msbDoc.m_dbReportYAxisSize);
                sb.AppendFormat("set title '{0}'\nset xlabel '{1}'\nset ylabel '{2}'\nset grid\n",
                    title.Replace("'", "''"), axisLabel[0].Replace("'", "''"), axisLabel[1].Replace("'", "''"));
                if (blLogXAxis)
                    sb.Append("set logscale x\n");
                sb.Append("plot");
                for (int l = 0; l < numLines; l++)
                {
                    // Example: two lines with n 50 and blPointsOnly {false, true} give "index 0
                    // ... with lines" and then "index 1 ... with points pt 7 ps 2". n == 1 draws
                    // every line as points.
                    sb.AppendFormat("{0} '{1}.dat' index {2} using 1:2 with {4} lw 2 title '{3}'", l == 0 ? "" : ",",
                        strBase.Replace("'", "''"), l, lineTitles[l].Replace("'", "''"), n == 1 || (blPointsOnly != null && blPointsOnly[l]) ? "points pt 7 ps 2" : "lines");
                }
                sb.Append("\n");
                File.WriteAllText(strBase + ".gp", sb.ToString());

                // gnuplot: an outside program, found on the PATH (see the README)
                ProcessStartInfo startInfo = new ProcessStartInfo();
                // gnuplot must be found on the PATH. WaitForExit blocks the calling thread until
                // it ends, a start failure is caught below as false, and a missing PNG is the only
                // sign of a failed plot.
                startInfo.FileName = "gnuplot";
                startInfo.Arguments = "\"" + strBase + ".gp\"";
                startInfo.CreateNoWindow = true;
                startInfo.UseShellExecute = false;
                Process process = Process.Start(startInfo);
                process.WaitForExit();
                if (!File.Exists(strBase + ".png"))
                    return false;

                // AddPicture with LinkToFile false and SaveWithDocument true embeds the image at
                // the Word selection, followed by a new paragraph and the title line.
                object nothing = System.Reflection.Missing.Value;
                object bFalse = false;
                object bTrue = true;
                msbDoc.m_oWord.Selection.InlineShapes.AddPicture(strBase + ".png", ref bFalse, ref bTrue, ref nothing);
                msbDoc.m_oWord.Selection.TypeParagraph();
                msbDoc.m_oWord.Selection.TypeText(title + "\n");
            }
            catch (Exception)
            {
                // Any exception, including one from Word, gives false; files already written stay
                // on disk.
                return false;
            }
            return true;
        }
        #endregion
    }
}
