/*
 * Computes the transverse tributary weight at one bent for the equivalent static analysis, and
 * carries the main window's handlers for reports, help, zooming, the model lock, output viewers
 * and the self-test. The weight method reads sizes and section names from msbDoc, looks sections
 * up by name, and sums deck, bentcap and column terms. The report handlers keep one hidden Word
 * application and document on msbDoc between mnuNewReport_Click and mnuEndReport_Click, and
 * OpenReport refuses to run while either is still set. The self-test runs in a loop:
 * btnTester_Click starts dispatcherTimer, each tick rebuilds a random model and calls SaveAndRun.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;

namespace DormeRex
{
    public partial class DormeRexMainWindow
    {
        #region General_Functions

        /// <summary>
        /// Adds deck weight over half of each span next to the chosen bent, the full bentcap
        /// weight, and half of the column term, all taken from msbDoc. The bent index is clamped
        /// before use, and that clamped value is written back into msbDoc.
        /// </summary>
        public double TransverseTotalTributaryWeight()
        {
            // The bent sits between span iBent and span iBent+1, so valid values run from 0 to
            // spans-2. For example, with 4 spans a stored value of 5 becomes 2, which uses spans 2
            // and 3.
            if (msbDoc.m_intESABentNo < 0)
                msbDoc.m_intESABentNo = 0;
            else if (msbDoc.m_intESABentNo > msbDoc.m_intNumberOfSpans - 2)
                msbDoc.m_intESABentNo = msbDoc.m_intNumberOfSpans - 2;

            double totalTributaryWeight ;
            double[] SpanLengths;

            int i;
            int iBent = msbDoc.m_intESABentNo;

            // span Length
            SpanLengths = new double[msbDoc.m_intNumberOfSpans];
            for (i = 0; i < msbDoc.m_intNumberOfSpans; i++)
            {
                // A flag of 0 gives every span the single length m_dbSpanLength. Any other value
                // reads each span's own entry from m_dbMultiSpanLengths.
                if (msbDoc.m_intEqualSpanLengths == 0)
                {
                    SpanLengths[i] = msbDoc.m_dbSpanLength;
                }
                else
                {
                    SpanLengths[i] = msbDoc.m_dbMultiSpanLengths[i];
                }
            }

            double deckWeight = 0d;
            #region Deck Weight
            // Names are copied into an array so that Array.IndexOf can turn a section name into
            // its list index. A name that is not in the list makes IndexOf return -1.
            string[] arrDeckSectionNames = null;
            arrDeckSectionNames = new string[msbDoc.m_lstDecks.Count];
            for (i = 0; i < msbDoc.m_lstDecks.Count; i++)
            {
                arrDeckSectionNames[i] = msbDoc.m_lstDecks[i].m_strName;
            }

            int iSection = 0, iSection2 = 0;
            // A value of 0 means one section name applies to the whole bridge. Otherwise the
            // section is looked up per span, and per bent, in m_lstSpanSections and
            // m_lstBentSections.
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_strUniformDeckSectionName);
                // Each adjacent span contributes half its length. For example, a weight per length
                // of 10 with spans of 30 and 40 gives 10 × (30 + 40) / 2 = 350.
                deckWeight = msbDoc.m_lstDecks[iSection].m_dbBeamDeckWeightPerUnitLength * (SpanLengths[iBent] + SpanLengths[iBent + 1])/2;
            }
            else
            {
                iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_lstSpanSections[iBent].DeckSection);
                iSection2 = Array.IndexOf(arrDeckSectionNames, msbDoc.m_lstSpanSections[iBent + 1].DeckSection);
                // Each half-span is weighted by its own deck section. This lets the two spans next
                // to the bent carry different decks.
                deckWeight = (msbDoc.m_lstDecks[iSection].m_dbBeamDeckWeightPerUnitLength * SpanLengths[iBent] + msbDoc.m_lstDecks[iSection2].m_dbBeamDeckWeightPerUnitLength * SpanLengths[iBent + 1])/2;
            }
            #endregion

            #region Bentcap Weight
            // The same name array is reused for bentcap names. The indices found above for decks
            // mean nothing here.
            arrDeckSectionNames = new string[msbDoc.m_lstBentcaps.Count];
            for (i = 0; i < msbDoc.m_lstBentcaps.Count; i++)
            {
                arrDeckSectionNames[i] = msbDoc.m_lstBentcaps[i].m_strName;
            }

            double dbBentcapLength = 0;
            double bentcapWeight = 0;
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_strUniformBentcapSectionName);
                dbBentcapLength = 0;
                // The bentcap length is the sum of this bent's mesh segment lengths plus one
                // overhang at each end. For example, segments of 5 and 5 with an overhang of 1.5
                // give 13.
                for (i = 0; i < msbDoc.m_lstBentMeshData[iBent].lstBentcapMeshData.Count; i++)
                {
                    dbBentcapLength += msbDoc.m_lstBentMeshData[iBent].lstBentcapMeshData[i].Length;
                }
                dbBentcapLength += msbDoc.m_dbMultiSpanBentcapOverhangLength * 2;
                bentcapWeight = msbDoc.m_lstBentcaps[iSection].m_dbBentcapWeightPerUnitLength * dbBentcapLength;
            }
            else
            {
                iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_lstBentSections[iBent].BentcapSection);
                dbBentcapLength = 0;
                for (i = 0; i < msbDoc.m_lstBentMeshData[iBent].lstBentcapMeshData.Count; i++)
                {
                    dbBentcapLength += msbDoc.m_lstBentMeshData[iBent].lstBentcapMeshData[i].Length;
                }
                dbBentcapLength += msbDoc.m_dbMultiSpanBentcapOverhangLength * 2;
                bentcapWeight = msbDoc.m_lstBentcaps[iSection].m_dbBentcapWeightPerUnitLength * dbBentcapLength;
            }
            #endregion

            #region Break Bent Weights
            double breakBentWeights = 0;
            double dbColumnHeight = 0;
            // The name array is rebuilt again, this time from the column section list.
            arrDeckSectionNames = new string[msbDoc.m_lstSections.Count];
            for (i = 0; i < msbDoc.m_lstSections.Count; i++)
            {
                arrDeckSectionNames[i] = msbDoc.m_lstSections[i].m_strName;
            }
            
            double columnRou = 0;
            if (msbDoc.m_intUniformColumnLayout == 0)
            {
                iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_strUniformColumnSectionName);
                columnRou = msbDoc.m_lstSections[iSection].m_dbColumnRou;
                // In the uniform layout every column uses the same section, so only the height
                // changes from one column to the next. Each column adds area × cracked-area factor
                // × m_dbColumnRou × height.
                for (i = 0; i < msbDoc.m_lstBentMeshData[iBent].lstColumnMeshData.Count; i++)
                {
                    dbColumnHeight = msbDoc.m_lstBentMeshData[iBent].lstColumnMeshData[i].Height;
                    breakBentWeights += msbDoc.m_lstSections[iSection].m_dbColumnA * msbDoc.m_lstSections[iSection].m_dbColumnCrackedAFactor * columnRou * dbColumnHeight;
                }
            }
            else
            {
                // In the non-uniform layout the section is looked up per column, using the i-th
                // entry of the bent's column section list. That list must be at least as long as
                // this bent's column mesh list.
                for (i = 0; i < msbDoc.m_lstBentMeshData[iBent].lstColumnMeshData.Count; i++)
                {
                    iSection = Array.IndexOf(arrDeckSectionNames, msbDoc.m_lstBentSections[iBent].lstColumnSections[i].ColumnSection);
                    columnRou = msbDoc.m_lstSections[iSection].m_dbColumnRou;
                    dbColumnHeight = msbDoc.m_lstBentMeshData[iBent].lstColumnMeshData[i].Height;
                    breakBentWeights += msbDoc.m_lstSections[iSection].m_dbColumnA * msbDoc.m_lstSections[iSection].m_dbColumnCrackedAFactor * columnRou * dbColumnHeight;
                }
            }
            #endregion

            // Only half of the summed column term is counted at the bent.
            totalTributaryWeight = deckWeight + bentcapWeight + breakBentWeights / 2;
            if (msbDoc.m_intUnit == 1)
            {
                // For unit system 1 the halved column term is also divided by 1000, and the deck
                // and bentcap terms are left as they are. For example, deck 350, bentcap 13 and
                // column sum 2000 give 1363 in the other unit system and 350 + 13 + 1 = 364 here.
                totalTributaryWeight = deckWeight + bentcapWeight + breakBentWeights /2 / 1000;
            }
  
            return totalTributaryWeight;
        }
        #endregion

        #region Form_Control_Calls
        private void txtNumberOfModes_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Text changes made before the window has finished loading are ignored, so the initial
            // fill does not mark the model as modified.
            if (!loaded) return;
            // The test compares text, not numbers. For example, "05" against a stored 5 still
            // counts as a change.
            if (txtNumberOfModes.Text != msbDoc.m_intNumberOfNaturalFrequencies.ToString())
                msbDoc.m_blIsModified = mainWindowData.IsModified = true;
        }
        #endregion

        /// <summary>
        /// Returns false when the window data is flagged invalid, or when the mode count text does
        /// not convert to an Int32. Both a format error and an overflow are caught by the same
        /// handler.
        /// </summary>
        private bool CheckValid()
        {
            if (mainWindowData.Valid == false)
                return false;

            try
            {
                Convert.ToInt32(txtNumberOfModes.Text);
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens a report session: it starts a hidden Word instance, writes the header, footer and
        /// title, and saves the file straight away. msbDoc.m_oWord and m_oDoc stay open afterwards,
        /// and mnuEndReport_Click saves and closes them later.
        /// </summary>
        private void mnuNewReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady()) return;
            // The report is placed inside the run folder (model folder, file name plus suffix) and
            // named after the model. For example, a folder M, name Br and suffix _r give
            // M\Br_r\Br.docx.
            msbDoc.m_strReportFileFullPath = msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strFileName + ".docx";
            if (System.Windows.MessageBox.Show(String.Format("PNG images will be converted from the figures/plots that the user chooses and then inserted into the following Word file:\n{0}\n\nDo you want to continue?", msbDoc.m_strReportFileFullPath), "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Splash.BeginDisplayOwner(this);
                Splash.Loading("Creating Report Session...\n\nThis may take some time, please wait...");

                #region Initialization
                // Create new word instance
                object nothing = System.Reflection.Missing.Value;
                object bFalse = false;
                // The COM class is found by its CLSID and the instance is cast to the Word interop
                // Application type. It stays invisible while the content is built.
                Type wordType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
                msbDoc.m_oWord = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(wordType);
                msbDoc.m_oWord.Visible = false;
                // Missing.Value is passed for every optional argument, so Word uses its own
                // default for each one.
                msbDoc.m_oDoc = msbDoc.m_oWord.Documents.Add(ref nothing, ref nothing, ref nothing, ref nothing);
                #endregion

                #region header/footers
                string strDateTimeStamp;
                string strVersionType;
                strDateTimeStamp = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                // Add page numbers in headers
                foreach (Microsoft.Office.Interop.Word.Section msWordSection in msbDoc.m_oDoc.Sections)
                {
                    // Each section's primary header gets a page field and right-aligned,
                    // underlined text. The text holds the version label and the creation time,
                    // separated by tabs.
                    Microsoft.Office.Interop.Word.Range headerRange = msWordSection.Headers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                    headerRange.Fields.Add(headerRange, Microsoft.Office.Interop.Word.WdFieldType.wdFieldPage, ref nothing, ref nothing);
                    headerRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
                    headerRange.Font.Underline = Microsoft.Office.Interop.Word.WdUnderline.wdUnderlineSingle;
                    strVersionType = "Beta ";
                    // A version value of 0 labels the header "Edu ". Every other value keeps "Beta
                    // ".
                    if (msbDoc.m_intVersion == 0)
                        strVersionType = "Edu ";
                    headerRange.Text = "DormeRex (" + strVersionType + msbDoc.m_strVersion + ")\t\t" + strDateTimeStamp;
                }
                // Add page numbers in footers
                foreach (Microsoft.Office.Interop.Word.Section msWordSection in msbDoc.m_oDoc.Sections)
                {
                    // Each section's primary footer gets a centered page number field in black, 12
                    // point.
                    Microsoft.Office.Interop.Word.Range footerRange = msWordSection.Footers[Microsoft.Office.Interop.Word.WdHeaderFooterIndex.wdHeaderFooterPrimary].Range;
                    footerRange.Fields.Add(footerRange, Microsoft.Office.Interop.Word.WdFieldType.wdFieldPage, ref nothing, ref nothing);
                    footerRange.Font.ColorIndex = Microsoft.Office.Interop.Word.WdColorIndex.wdBlack;
                    footerRange.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                    footerRange.Font.Size = 12;
                }
                // Add title
                msbDoc.m_oWord.Selection.ParagraphFormat.LineSpacingRule = Microsoft.Office.Interop.Word.WdLineSpacing.wdLineSpaceSingle;
                msbDoc.m_oWord.Selection.ParagraphFormat.SpaceAfter = 0;
                msbDoc.m_oWord.Selection.ParagraphFormat.SpaceBefore = 0;
                string strTitleTimestamp;
                strTitleTimestamp = String.Format("\n(Created by DormeRex)\n");
                msbDoc.m_oWord.Selection.Font.Name = "Times New Roman";
                msbDoc.m_oWord.Selection.Font.Size = 16;
                msbDoc.m_oWord.Selection.Font.Bold = 1;
                msbDoc.m_oWord.Selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphCenter;
                msbDoc.m_oWord.Selection.TypeText("Analysis Report\n");
                msbDoc.m_oWord.Selection.Font.Size = 12;
                msbDoc.m_oWord.Selection.Font.Bold = 0;

                msbDoc.m_oWord.Selection.TypeText(strTitleTimestamp);
                msbDoc.m_oWord.Selection.Font.Size = 12;
                #endregion

                #region sample code
                // The first call throws if the run folder does not exist. The working directory
                // then ends up as the model folder.
                Directory.SetCurrentDirectory(msbDoc.m_strModelFolder + "\\" + msbDoc.m_strFileName + msbDoc.m_strFileNameSfx);
                Directory.SetCurrentDirectory(msbDoc.m_strModelFolder);
                double[] dbStartingXY = { 0.0, 1.0 };
                double[] dbExtent = { 0.0, 1.0 };
                string[] arrAxisTitles ={ "X", "Y" };

                object filebase = msbDoc.m_strReportFileFullPath;
                string msg;
                msg = String.Format("Failed to create Report File: {0}. Please make sure this file is not opened elsewhere. Also make sure you have appropriate permission to create this file.", msbDoc.m_strReportFileFullPath);
                try
                {
                    // The file is saved at once so that it exists on disk. The later Save in
                    // mnuEndReport_Click then writes to the same path.
                    msbDoc.m_oDoc.SaveAs(ref filebase, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing, ref nothing);
                }
                catch (Exception ex)
                {
                    // On a save failure the document is closed without saving and Word is quit.
                    // The path is then cleared, so the end and open report handlers see that no
                    // session exists.
                    if (msbDoc.m_oDoc != null)
                    {
                        msbDoc.m_oDoc.Close(ref bFalse, ref nothing, ref nothing);
                        msbDoc.m_oDoc = null;
                    }
                    if (msbDoc.m_oWord != null)
                    {
                        msbDoc.m_oWord.Quit(ref nothing, ref nothing, ref nothing);
                        msbDoc.m_oWord = null;
                    }
                    msbDoc.m_strReportFileFullPath = "";
                    Splash.EndDisplay();
                    System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                #endregion

                Splash.EndDisplay();
                msg = String.Format("Report Session has been successfully created. \n\nReport will be created in File:\n{0}", msbDoc.m_strReportFileFullPath);
                System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                txtMSBStatus.Text = "Report generating in session...";
            }
        }
        /// <summary>
        /// Ends the report session: it saves and closes the document, quits Word, and then opens
        /// the finished file.
        /// </summary>
        private void mnuEndReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady()) return;
            // An empty path means no session was started, or the last start failed.
            if (msbDoc.m_strReportFileFullPath.Length == 0)
            {
                System.Windows.MessageBox.Show("Please create Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            object nothing = System.Reflection.Missing.Value;
            object bFalse = false;
            string msg;

            string outFile = msbDoc.m_strReportFileFullPath;
            msg = String.Format("Failed to close Report Session for Report File: {0}. Please make sure this file is not opened elsewhere. Also make sure you have appropriate permission to create this file.", msbDoc.m_strReportFileFullPath);
            if (msbDoc.m_oDoc != null)
            {
                // If saving or closing throws, the handler returns before m_oDoc is set to null.
                // The session then stays open, so the user can close the file elsewhere and try
                // again.
                try
                {
                    msbDoc.m_oDoc.Save();
                    msbDoc.m_oDoc.Close(ref bFalse, ref nothing, ref nothing);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                msbDoc.m_oDoc = null;
            }
            // Word is quit only after the document has been released. A failure here also leaves
            // m_oWord set, so OpenReport will keep refusing to run.
            if (msbDoc.m_oWord != null)
            {
                try
                {
                    msbDoc.m_oWord.Quit(ref nothing, ref nothing, ref nothing);
                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                msbDoc.m_oWord = null;
            }
            msg = String.Format("Report Session has been successfully closed. \n\nReport File:\n{0}", msbDoc.m_strReportFileFullPath);
            txtMSBStatus.Text = "Ready";
            OpenReport();
        }
        private void mnuOpenReport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            OpenReport();
        }
        /// <summary>
        /// Opens the report file with its associated program. It returns false only when a guard
        /// stops it, and returns true even when the file turns out to be missing.
        /// </summary>
        public bool OpenReport()
        {
            if (!analysisEngine.OutputReady()) return false;
            if (msbDoc.m_strReportFileFullPath.Length == 0)
            {
                System.Windows.MessageBox.Show("Please start Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }
            // Either Word object still being set means a session is open and Word still holds the
            // document.
            if ((msbDoc.m_oDoc != null) || (msbDoc.m_oWord != null))
            {
                System.Windows.MessageBox.Show("Please close Report Session first.", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            if (File.Exists(msbDoc.m_strReportFileFullPath))
            {
                // UseShellExecute is set so that the .docx path is opened by its file association
                // rather than run as a program.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(msbDoc.m_strReportFileFullPath) { UseShellExecute = true });
            }
            else
            {
                System.Windows.MessageBox.Show(string.Format("Cannot find Report File:\n{0}",msbDoc.m_strReportFileFullPath), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            txtMSBStatus.Text = "Ready";
            return true;
        }

        /// <summary>
        /// The configuration dialog works on the same msbDoc instance, so its changes take effect
        /// without copying.
        /// </summary>
        private void mnuReportConfigurations_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ReportConfigurations reportWin = new ReportConfigurations();
            reportWin.msbDoc = msbDoc;
            reportWin.Owner = this;
            reportWin.ShowDialog();
        }
        private void txtVersion_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            System.Windows.MessageBox.Show(string.Format("The Edu Version allows up to three spans (with one column/pier at each bent) to be modeled."), "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
        }
        private void mnuDisplayDeckResponseHistories_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            openDeckResponseHistoryOutput();
        }
        /// <summary>
        /// Shows the deck response history window and keeps only one instance of it, tracked by
        /// m_blOutputDeckResponseHistoryOpened. The single-run output is read from disk on first
        /// use; if that read fails, nothing opens.
        /// </summary>
        public void openDeckResponseHistoryOutput()
        {
            if (!analysisEngine.OutputReady()) return;
            if (!msbDoc.m_blSingleOutputDataReady)
            {
                if (!analysisEngine.ReadSingleOutput())
                    return;
            }

            // When the flag is set, the existing window is brought forward and reused. Otherwise a
            // new window is created. In both cases its references are set again below.
            if (msbDoc.m_blOutputDeckResponseHistoryOpened == true)
            {
                deckResponseHistories.Activate();
            }
            else // newly open
            {
                deckResponseHistories = new DeckResponseHistories();
            }

            deckResponseHistories.msbDoc = msbDoc;
            deckResponseHistories.mainWindow = this;

            deckResponseHistories.Owner = this;

            msbDoc.m_blOutputDeckResponseHistoryOpened = true;
            deckResponseHistories.Show();
            // Focus returns to the main window after the history window is shown.
            this.Activate();
        }
        /// <summary>
        /// Ctrl plus, minus and 0 zoom in, zoom out and reset, but only while the left Ctrl key is
        /// held. F9, F10 and F11 do the same without Ctrl. They are read from keyboard state, not
        /// from e.Key, so a held function key triggers on any key press.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if ((System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)))
            {
                if (e.Key == System.Windows.Input.Key.Add || e.Key == System.Windows.Input.Key.OemPlus)
                    ZoomIn();
                else if (e.Key == System.Windows.Input.Key.Subtract || e.Key == System.Windows.Input.Key.OemMinus)
                    ZoomOut();
                else if (e.Key == System.Windows.Input.Key.D0 || e.Key == System.Windows.Input.Key.NumPad0)
                    ZoomOriginal();
            }
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F9))
            {
                ZoomIn();
                return;
            }
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F10))
            {

                ZoomOut();
                return;
            }
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.F11))
            {

                ZoomOriginal();
                return;
            }
        }

        /// <summary>
        /// Locking takes effect immediately, while unlocking asks for confirmation first.
        /// UpdateLockImage runs in both branches because the toggle button has already flipped its
        /// IsChecked state on the click; a declined unlock is set back to checked through
        /// EnableGroupControls.
        /// </summary>
        private void btnLock_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (msbDoc.m_blModelLocked == true)
            {
                if (System.Windows.MessageBox.Show("Unlocking model will cause analysis results (if any) to be overwritten!\n\nDo you want to continue?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    msbDoc.m_blModelLocked = false;
                }
                UpdateLockImage( msbDoc.m_blModelLocked);
            }
            else
            {
                msbDoc.m_blModelLocked = true;
                UpdateLockImage( msbDoc.m_blModelLocked);
            }
        }
        /// <summary>
        /// Shows the lock or unlock resource on the button, then enables the editing and run
        /// controls only when the model is unlocked.
        /// </summary>
        public void UpdateLockImage( bool blLocked)
        {
            if (blLocked == true)
            {
                btnLock.Content = this.FindResource("Lock");
            }
            else
            {
                btnLock.Content = this.FindResource("Unlock");
            }
            EnableGroupControls(!blLocked);
        }
        /// <summary>
        /// Also sets the toggle state of the lock button to match. This is what brings the button
        /// back in line when the user declines to unlock.
        /// </summary>
        public void EnableGroupControls(bool Enabled)
        {
            btnLock.IsChecked = !Enabled;
            btnRunAnalysis.IsEnabled = Enabled;
            btnSaveModelRunAnalysis.IsEnabled = Enabled;
            mnuRunAnalysis.IsEnabled = Enabled;
            grpUnitSystem.IsEnabled = Enabled;
            btnSaveModel.IsEnabled = Enabled;
            mnuSaveModel.IsEnabled = Enabled;
            rbtPushover.IsEnabled = Enabled;
            pnlModeShape.IsEnabled = Enabled;
            rbtGroundShaking.IsEnabled = Enabled;
            rbtTimeHistoryInput.IsEnabled = Enabled;
        }
        /// <summary>
        /// Both the menu and the Help command open the help file given in helpfile, with no parent
        /// control.
        /// </summary>
        private void mnuHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(null, helpfile);
        }
        private void CanHelpExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Help can always run, whatever state the window is in.
            e.CanExecute = true;
        }

        private void HelpExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(null, helpfile);
        }
        private void glc_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A positive wheel delta zooms in, and a zero or negative one zooms out. The GL
            // control is invalidated afterwards so it repaints at the new zoom.
            if (e.Delta > 0) // zoom in
            {
                ZoomIn();
            }
            else
            {
                ZoomOut();
            }
            glc.Invalidate();
        }
        private void btnColumnCrossSections_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            BridgeColumnProperties columnPropWin = new BridgeColumnProperties();
            columnPropWin.Owner = this;
            columnPropWin.msbDoc = msbDoc;
            columnPropWin.analysisEngine = analysisEngine;

            // The mesh is redrawn only when the dialog returns true. The model is marked modified
            // in every case, including when the dialog is cancelled.
            if (columnPropWin.ShowDialog() == true)
                RedrawFEMesh();
            msbDoc.m_blIsModified = true;
        }

        private void rbtTimeHistoryInput_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Control values are copied into msbDoc first, so that enableAnalysiType sees the
            // newly chosen m_intFEAType.
            control2ToDoc();
            enableAnalysiType(msbDoc.m_intFEAType);
        }
        private void btnTimeHistoryInput_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only foundation type 1 opens the displacement profile layout. Every other type gets
            // a warning.
            if (msbDoc.m_intFoundationType != 1) // non-soil spring
            {
                System.Windows.MessageBox.Show("Imposed Displacement Profile is available for Soil Spring Foundation only!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            SoilSpringTimeHistoryInputLayout inputWin = new SoilSpringTimeHistoryInputLayout();
            inputWin.msbDoc = msbDoc;
            inputWin.Owner = this;
            inputWin.ShowDialog();
        }
        private void Window_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
        }
        private void mnuDisplayPileResponseProfiles_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            openPileResponseProfileOutput();
        }
        /// <summary>
        /// Follows the same single-instance pattern as the deck history viewer, using its own flag.
        /// The main window is not reactivated afterwards.
        /// </summary>
        public void openPileResponseProfileOutput()
        {
            if (!analysisEngine.OutputReady()) return;
            if (!msbDoc.m_blSingleOutputDataReady)
            {
                if (!analysisEngine.ReadSingleOutput())
                    return;
            }

            if (msbDoc.m_blOutputPileResponseProfileOpened == true)
            {
                pileResponseProfiles.Activate();
            }
            else // newly open
            {
                pileResponseProfiles = new PileResponseProfiles();
            }

            pileResponseProfiles.msbDoc = msbDoc;
            pileResponseProfiles.mainWindow = this;

            pileResponseProfiles.Owner = this;

            msbDoc.m_blOutputPileResponseProfileOpened = true;
            pileResponseProfiles.Show();
        }
        /// <summary>
        /// Same single-instance pattern with its own flag, and the main window is reactivated after
        /// showing.
        /// </summary>
        private void mnuDisplayPileResponseHistories_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady()) return;
            if (!msbDoc.m_blSingleOutputDataReady)
            {
                if (!analysisEngine.ReadSingleOutput())
                    return;
            }

            if (msbDoc.m_blOutputPileResponseHistoryOpened == true)
            {
                pileResponseHistories.Activate();
            }
            else // newly open
            {
                pileResponseHistories = new PileResponseHistories();
            }

            pileResponseHistories.msbDoc = msbDoc;
            pileResponseHistories.mainWindow = this;

            pileResponseHistories.Owner = this;

            msbDoc.m_blOutputPileResponseHistoryOpened = true;
            pileResponseHistories.Show();
            this.Activate();
        }
        /// <summary>
        /// Same single-instance pattern for the response relationship window.
        /// </summary>
        private void mnuDisplayPileResponseRelationships_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (!analysisEngine.OutputReady()) return;
            if (!msbDoc.m_blSingleOutputDataReady)
            {
                if (!analysisEngine.ReadSingleOutput())
                    return;
            }

            if (msbDoc.m_blOutputPileResponseRelationshipOpened == true)
            {
                pileResponseRelationships.Activate();
            }
            else // newly open
            {
                pileResponseRelationships = new PileResponseRelationships();
            }

            pileResponseRelationships.msbDoc = msbDoc;
            pileResponseRelationships.mainWindow = this;

            pileResponseRelationships.Owner = this;

            msbDoc.m_blOutputPileResponseRelationshipOpened = true;
            pileResponseRelationships.Show();
            this.Activate();
        }

        /// <summary>
        /// Starts or stops the self-test. It needs a saved model, because each test cycle
        /// overwrites the current model.
        /// </summary>
        private void btnTester_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (msbDoc.m_strModelFullPath.Length <= 0)
            {
                System.Windows.MessageBox.Show("Please save the model first before conducting Self-Test!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Information);
                m_blTesting = false;
                btnTester.Content = "Tester";
                return;
            }
            string msg = "Self-Test will be conducted and the current model will be overwritten.\nDo you want to continue?";


            // While a test is running, a click offers to stop it. Declining leaves the test
            // running and the button unchanged.
            if ( m_blTesting == true)
            {
                if (System.Windows.MessageBox.Show("DormeRex is conducting Self-Test.\nDo you want to stop?", "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    m_blTesting = false;
                    btnTester.Content = "Tester";
                    txtMSBStatus.Text = "Ready";
                    return;
                }

            }
            else if (System.Windows.MessageBox.Show(msg, "DormeRex", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                m_blTesting = true;
                btnTester.Content = "Stop";

                txtMSBStatus.Text = "DormeRex is conducting Self-Test...";
                // The timer drives the test. Each tick builds and runs one random model.
                dispatcherTimer.Start();
            }
            else
            {
                m_blTesting = false;
                btnTester.Content = "Tester";
                txtMSBStatus.Text = "Ready";
                return;
            }
        }
        /// <summary>
        /// The timer is stopped before SaveAndRun, so this tick does not fire again while the
        /// analysis runs unless the timer is started again.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            GC.Collect();
            CreateNewRandomModel();

            dispatcherTimer.Stop();
            SaveAndRun();
        }
        /// <summary>
        /// Resets msbDoc, fills it with random parameters, and then completes the remaining
        /// variables so that they see those parameters. It then creates a new helper object for
        /// each analysis part, links all of them to the same msbDoc and this window, and calls
        /// InitialUpdate last, once everything is wired.
        /// </summary>
        private void CreateNewRandomModel()
        {
            firstTimeGL = false;

            msbDoc.InitVariables(false);
            this.CreateRandomParameters();
            msbDoc.InitAdditionalVariables();

            groundMotions = new GroundMotions();
            analysisEngine = new AnalysisEngine();
            abutmentModels= new AbutmentModels();
            readMiscOutput = new ReadMiscOutput();
            esa = new ESA();
            feMesh = new FiniteElementMesh();
            meshView= new MeshView();

            analysisEngine.msbDoc = msbDoc;
            analysisEngine.mainWindow = this;
            analysisEngine.groundMotions = groundMotions;
            analysisEngine.abutmentModels = abutmentModels;
            abutmentModels.msbDoc = msbDoc;

            readMiscOutput.msbDoc = msbDoc;

            esa.msbDoc = msbDoc;
            esa.analysisEngine = analysisEngine;

            feMesh.msbDoc = msbDoc;

            meshView.glc = this.glc;
            meshView.msbDoc = msbDoc;
            meshView.m_blDeformedMesh = false;

            groundMotions.msbDoc = msbDoc;
            groundMotions.mainWindow = this;
            groundMotions.analysisEngine = analysisEngine;


            // Paths are set again after the reset: the motion folder is found under the
            // application's startup path, and the temp folder comes from this window.
            msbDoc.m_appParentPath = System.Windows.Forms.Application.StartupPath;
            msbDoc.m_strMultiMotion_motionFolder = msbDoc.m_appParentPath + "\\Motions";
            msbDoc.m_strTempFolder = m_strTempFolder;
            msbDoc.m_blIsModified = true;

            this.InitialUpdate();

        }
        /// <summary>
        /// Random.Next excludes its upper bound, and NextDouble lies in [0, 1). For example,
        /// NextDouble × 80 + 20 truncated to int gives 20 to 99.
        /// </summary>
        private void CreateRandomParameters()
        {
            Random randomClass = new Random();

            msbDoc.m_intFEAType = 0;

            // This gives 2 to 29 spans, and an equal-length flag of 0 or 1.
            msbDoc.m_intNumberOfSpans = randomClass.Next(2, 30);
            msbDoc.m_intEqualSpanLengths = randomClass.Next(0, 2);
            msbDoc.m_dbSpanLength = (int)(randomClass.NextDouble() * 80.0 + 20.0);

            // All m_intDormeRexModelSize entries are filled, whatever span count was chosen.
            for (int i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_dbMultiSpanLengths[i] = (int)(randomClass.NextDouble() * 80.0 + 20.0);
            }

            msbDoc.m_blMultiSpanActivateHorizontalAlignment = ((randomClass.Next(0, 2) == 1) ? true : false);
            // This gives 1 to 9 horizontal curves.
            msbDoc.m_intMultiSpanNumberofHorizontalCurves = randomClass.Next(1, 10);

            double startHorizontalCurveLength = 0.0;
            for (int i = 0; i < msbDoc.m_intMultiSpanNumberofHorizontalCurves; i++)
            {
                // Each curve starts 0 to 199 past the end of the previous one, so the curves never
                // overlap. For example, a begin of 120 with a length of 300 puts the next begin
                // between 420 and 619.
                msbDoc.m_dbMultiSpanHoriBeginCurveLength[i] = (int)(randomClass.NextDouble() * 200.0 + startHorizontalCurveLength);
                // Radius runs from 500 to 2499, direction is 0 or 1, and length runs from 50 to
                // 549, all truncated to whole numbers.
                msbDoc.m_dbMultiSpanHoriRadius[i] = (int)(randomClass.NextDouble() * 2000.0 + 500.0);
                msbDoc.m_intMultiSpanHoriCurveDirection[i] = randomClass.Next(0, 2);
                msbDoc.m_dbMultiSpanHoriCurveLength[i] = (int)(randomClass.NextDouble() * 500.0 + 50.0);

                startHorizontalCurveLength = msbDoc.m_dbMultiSpanHoriBeginCurveLength[i] + msbDoc.m_dbMultiSpanHoriCurveLength[i];
            }

            msbDoc.m_blMultiSpanActivateVerticalAlignment = ((randomClass.Next(0, 2) == 1) ? true : false);
            msbDoc.m_intMultiSpanNumberofVerticalCurves = randomClass.Next(1, 10);
            // The beginning slope is a whole number from 0 to 19.
            msbDoc.m_dbMultiSpanBeginningSlope = randomClass.Next(0, 20);

            double startVerticalCurveLength = 0.0;

            // The sign is chosen once, so every vertical curve's end slope has the same sign, with
            // a magnitude from 0 to 19.
            double tempSlope = ((randomClass.Next(0, 2) == 1) ? 1 : -1);

            for (int i = 0; i < msbDoc.m_intMultiSpanNumberofVerticalCurves; i++)
            {
                msbDoc.m_dbMultiSpanVertBeginCurveLength[i] = (int)(randomClass.NextDouble() * 200.0 + startVerticalCurveLength);
                msbDoc.m_dbMultiSpanVertCurveLength[i] = (int)(randomClass.NextDouble() * 500.0 + 50.0);
                msbDoc.m_dbMultiSpanVertEndCurveSlope[i] = (int)(tempSlope * randomClass.Next(0, 20));

                startVerticalCurveLength = msbDoc.m_dbMultiSpanVertBeginCurveLength[i] + msbDoc.m_dbMultiSpanVertCurveLength[i];
            }

            // This gives 1 to 5 columns spaced 10 to 49 apart, a top connection from 0 to 2, and
            // column heights from 20 to 49.
            msbDoc.m_intNumberOfColumns = randomClass.Next(1, 6);
            msbDoc.m_dbColumnSpacing = randomClass.Next(10, 50);
            msbDoc.m_intColumnTopConnection = randomClass.Next(0, 3);

            for (int i = 0; i < msbDoc.m_intDormeRexModelSize; i++)
            {
                msbDoc.m_dbMultiSpanColumnHeights[i] = randomClass.Next(20, 50);
            }

            msbDoc.m_intFoundationType = randomClass.Next(0, 2); // foundation failure not considered
            if ((msbDoc.m_intFoundationType == 2) && (msbDoc.m_intColumnTopConnection == 1))
                msbDoc.m_intColumnTopConnection = 0;

            // Fixed values are used for the imposed displacement and the total loading time, so
            // that each test run uses the same loading.
            msbDoc.m_dbDisplacementX = 0.01;
            msbDoc.m_dbTotalLoadingTime = 2.0;

        }

        /// <summary>
        /// Shows the log file of the current run in a read-only data window. The file name is built
        /// from the working folder that GetWorkingFolder sets on msbDoc.
        /// </summary>
        private void mnuAnalysisLog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ViewData dataWin = new ViewData();
            // the run's folder, as Input Files finds it (the displacement set's folder for a multi-support run)
            if (!analysisEngine.GetWorkingFolder())
            {
                return;
            }

            // The path is the model folder, then the working folder plus suffix, then the working
            // file name with a .log extension.
            string filename = Path.Combine(msbDoc.m_strModelFolder, msbDoc.m_strModelWorkingFolder + msbDoc.m_strFileNameSfx + "\\" + msbDoc.m_strWorkingFilename + ".log");
            string strData = "";
            try
            {
                // Any read failure, including an access error, is reported as a missing log.
                strData = File.ReadAllText(filename);                 
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Analysis log file not found!", "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            dataWin.Owner = this;
            dataWin.m_strData = strData;
            dataWin.Title = string.Format("OpenSees Analysis Log (File: {0})", filename);
            dataWin.Width = 800;
            dataWin.ShowDialog();
        }
    }
}
