/*
 * Startup and helper logic for the main window. InitialUpdate attaches the OpenTK control's events
 * once and copies msbDoc's unit and analysis-type values into the radio buttons. It then resolves
 * the per-user data folder and reads the init file that feeds the recent-files menu.
 * updateFileMenu builds menu items whose fixed-index click handlers go through OpeningQuickCheck
 * before OpenFile, while control1ToDoc and control2ToDoc copy radio-button state back into msbDoc
 * and mark it modified. The glc handlers keep the viewport held in msbDoc.m_dbaOrtho in step with
 * resizing, rotation and panning, and the remaining private methods generate files: motion data
 * from a workbook, random test models, and rewritten conversion and parameter lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections.Specialized;

using WinForms = System.Windows.Forms;

namespace DormeRex
{
    /// <summary>
    /// Interaction logic for DormeRexMainWindow.xaml
    /// </summary>
    public partial class DormeRexMainWindow : System.Windows.Window
    {
        /// <summary>
        /// Convert the motions stored in 'TH_Set2.xlsx' to raw ground motion format.
        /// </summary>
        private void ConvertWeltaTorMotions()
        {
            // Opens the workbook through Excel COM interop; on sheet "TH" each column is one
            // motion, with its name in row 9 and its samples in the rows below.
            Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.Application();
            String WeltaTorMotions_folder = "C:\\MyDoc\\_Research\\_Programs\\DOTNET\\DormeRex\\DormeRex\\WeltaTorMotions";
            String pathname1 = WeltaTorMotions_folder + "\\TH_Set2.xlsx";
            // Type.Missing fills each optional Open parameter so Excel applies its defaults.
            Microsoft.Office.Interop.Excel.Workbook workbook1 = excel.Workbooks.Open(pathname1, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
								     Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
								     Type.Missing, Type.Missing);
            Microsoft.Office.Interop.Excel.Worksheet sheet1 =	(Microsoft.Office.Interop.Excel.Worksheet)(workbook1.Sheets["TH"]);

            int whichRow = 9;
            int dataLength = 22004;
            int whichCol;
            int irow;
            int num = 28;
            StreamWriter sw;
            StreamWriter[] sw_file = new StreamWriter[3];
            string[] pathname = new string[3];
            string datav = "";
            Microsoft.Office.Interop.Excel.Range range;

            // With num = 28 the loop covers columns 2 through 30, so 29 motions each get their own
            // folder tree.
            for( whichCol=2; whichCol<=(num+2); whichCol++ )
            {
                range = (Microsoft.Office.Interop.Excel.Range)sheet1.Cells[whichRow, whichCol];
                String motionName = range.Value2.ToString();
                // Builds the nested layout <root>\Name\EQ\Name; Directory.CreateDirectory does
                // nothing for a level that already exists, so a rerun reuses the same tree.
                String folder = WeltaTorMotions_folder + "\\" + motionName;
                Directory.CreateDirectory(folder);
                folder = folder + "\\EQ";
                Directory.CreateDirectory(folder);
                folder = folder + "\\" + motionName;
                Directory.CreateDirectory(folder);

                // The three component files of one motion share a base name and differ only by the
                // suffixes 000, 090 and -UP.
                pathname[0] = folder + "\\" + motionName + "000.AT2.data";
                pathname[1] = folder + "\\" + motionName + "090.AT2.data";
                pathname[2] = folder + "\\" + motionName + "-UP.AT2.data";
  
                // Only the 000 component receives sample values, one per line.
                sw = new StreamWriter(pathname[0]);
                int len = 0;
                // Reads rows 10 through dataLength + 2 (22006). A null cell makes ToString throw,
                // which is caught and ends the loop, and an empty trimmed value also ends it, so
                // len counts the contiguous samples under the name.
                for (irow = 10; irow <= (dataLength+2); irow++) 
                {
                    try
                    {
                        range = (Microsoft.Office.Interop.Excel.Range)sheet1.Cells[irow, whichCol];
                        datav = range.Value2.ToString().Trim();
                    }
                    catch( System.Exception )
                    {
                        break;
                    }
                    if( datav.Length <=0 )
                        break;

                    sw.WriteLine(datav);

                    len++;
                }
                sw.Close();

                // The 090 and -UP files get len lines of "0", so all three components have the
                // same number of points.
                sw = new StreamWriter(pathname[1]);
                for (irow = 0; irow < len; irow++)
                {
                    sw.WriteLine("0");
                }
                sw.Close();

                sw = new StreamWriter(pathname[2]);
                for (irow = 0; irow < len; irow++)
                {
                    sw.WriteLine("0");
                }
                sw.Close();

                // Each component also gets an .info file holding its point count and sampling
                // period.
                pathname[0] = folder + "\\" + motionName + "000.AT2.info";
                pathname[1] = folder + "\\" + motionName + "090.AT2.info";
                pathname[2] = folder + "\\" + motionName + "-UP.AT2.info";
                for (irow = 0; irow < 3; irow++)
                {
                    sw_file[irow] = new StreamWriter(pathname[irow]);
                    // Doubled braces are format escapes, so with len = 5000 this writes "{Data
                    // points NPTS}{ 5000 }".
                    sw_file[irow].WriteLine("{{Data points NPTS}}{{ {0:d} }}", len);
                    // Written without format arguments, so the braces go out literally and need no
                    // escaping.
                    sw_file[irow].WriteLine("{Sampling period DT (sec)}{0.005}");
                    sw_file[irow].Close();
                }
            }
            
            workbook1.Close(System.Type.Missing, System.Type.Missing, System.Type.Missing);

        }
        /// <summary>
        /// Create testing models.
        /// </summary>
        private void CreateTestModels()
        {
            int ifile;
            // Writes five files named TestModel001 to TestModel005, using the d3 format of ifile +
            // 1.
            int maxfiles = 5;
            int ic;

            for (ifile = 0; ifile < maxfiles; ifile++)
            {
                String filepath = String.Format(
                    "C:\\Users\\dalrara\\Documents\\_MSB\\_TestModels\\TestModel{0:d3}.msb", ifile + 1 );
                // FileMode.Create replaces any existing file with the same name.
                BinaryWriter bw = new BinaryWriter(File.Open(filepath, FileMode.Create));
                // Each pass generates a fresh random model and then forces SI units, analysis type
                // 0 (the pushover radio button), beam type 0, zero loads and displacements and no
                // multi-motion folder, so the files differ only in what CreateRandomModel
                // produced.
                msbDoc.CreateRandomModel();
                msbDoc.m_intUnit = 0;
                msbDoc.m_intFEAType = 0;
                msbDoc.m_intBeamElementType = 0;
                msbDoc.m_intPushoverType = 0;
                msbDoc.m_dbForceY = 0;
                msbDoc.m_dbForceZ = 0;
                msbDoc.m_dbMomentX = 0;
                msbDoc.m_dbMomentY = 0;
                msbDoc.m_dbMomentZ = 0;
                msbDoc.m_dbDisplacementY = 0;
                msbDoc.m_dbDisplacementZ = 0;
                msbDoc.m_dbRotationX = 0;
                msbDoc.m_dbRotationY = 0;
                msbDoc.m_dbRotationZ = 0;
                msbDoc.m_strMultiMotion_motionFolder = "";

                // The fields are set before TransferToParam runs; the loop below then writes the
                // m_strParam entries rather than the fields.
                transferParams.TransferToParam();

                for (ic = 0; ic < msbDoc.m_intNUMBEROFSTRINGS; ic++)
                {
                    // Entries are written in index order, m_intNUMBEROFSTRINGS of them, and a
                    // reader has to consume them in the same order and count.
                    bw.Write(msbDoc.m_strParam[ic]);
                }
                bw.Close();
            }
        }
        private void processUnitConversion()
        {
            // Both file names are relative, so they resolve against the current working directory.
            string[] lines = System.IO.File.ReadAllLines("SItoUS_list.txt");

            System.IO.StreamWriter sw = new System.IO.StreamWriter("UStoSI_list_out.txt");
            for( int i=0; i < lines.Length; i++ )
            {
                // The text left of "*=" is the target and the text right of it holds the factor
                // expression; a line with no "*=" is copied unchanged.
                string[] substr = lines[i].Split(new string[] { "*=" }, StringSplitOptions.None);
                if (substr.Length > 1)
                {
                    char[] delimiterChars = { '*', '/', ';' };
                    // Splitting on *, / and ; isolates the factor names from the operators and the
                    // trailing semicolon.
                    string[] words = substr[1].Split(delimiterChars, 
                        System.StringSplitOptions.RemoveEmptyEntries );

                    sw.Write(substr[0] + " *= ");
                    string item="";
                    string newitem="";
                    for (int j = 0; j < words.Length; j++)
                    {
                        item = words[j].Trim();
                        // Swaps the parts around the first "To": for "mToft", k = 1 and the result
                        // is "ft" + "To" + "m" = "ftTom".
                        int k = item.IndexOf("To");
                        if( k != -1 )
                        {
                            newitem = item.Substring(k + 2) + "To" + item.Substring(0, k);
                            // The swap is applied to the full right-hand text, so operators and
                            // spacing are kept; Replace changes every occurrence of that word.
                            substr[1] = substr[1].Replace(item, newitem);
                        }
                    }
                    sw.Write(substr[1]);
                    // A bare "\n" ends the rewritten line; copied lines use WriteLine's newline.
                    sw.Write("\n");
                }
                else
                {
                    sw.WriteLine(lines[i]);
                }
            }
            sw.Close();

        }
        private void processStrParam()
        {
            string[] lines = System.IO.File.ReadAllLines("TostrParam_in.txt");

            // Each recognised field produces a serialize line in TostrParam_out.txt and a matching
            // parse line in FromstrParam_out.txt, each using one idx++, so both outputs keep the
            // same field order.
            System.IO.StreamWriter swTo = new System.IO.StreamWriter("TostrParam_out.txt");
            System.IO.StreamWriter swFrom = new System.IO.StreamWriter("FromstrParam_out.txt");
            String line; 
            for (int i = 0; i < lines.Count(); i++)
            {
                // Lines mentioning m_intDormeRexModelSize are copied unchanged to both outputs and
                // skip code generation.
                if (lines[i].IndexOf( "m_intDormeRexModelSize" ) != -1)
                {
                    swTo.WriteLine(lines[i]);
                    swFrom.WriteLine(lines[i]);
                    continue;
                }

                // Only the text before the first "=" is used as the field name; lines with no "="
                // are copied unchanged.
                var substrTo = System.Text.RegularExpressions.Regex.Split(lines[i], "=");
                if (substrTo.Count() > 1)
                {
                    // To String
                    string item = substrTo[0].Trim();
                    if (item.IndexOf( "m_db" ) != -1)
                    {
                        // Doubled braces in the template become single braces in the generated
                        // code, and {0} receives the field name.
                        line = String.Format(
                        "\t\t\tm_strParam[idx++] = string.Format(\"{{0:g}}\", {0});",
                            item);
                        swTo.WriteLine(line);
                        line = String.Format(
                            "\t\t\t{0} = System.Convert.ToDouble(m_strParam[idx++]);",
                            item);
                        swFrom.WriteLine(line);
                    }
                    else if (item.IndexOf( "m_int" ) != -1)
                    {
                        // Integers are written with the d format and read back with
                        // Convert.ToInt32.
                        line = String.Format(
                            "\t\t\tm_strParam[idx++] = string.Format(\"{{0:d}}\", {0});",
                            item);
                        swTo.WriteLine(line);
                        line = String.Format(
                            "\t\t\t{0} = System.Convert.ToInt32(m_strParam[idx++]);",
                            item);
                        swFrom.WriteLine(line);
                    }
                    else if (item.IndexOf( "m_str" ) != -1)
                    {
                        // Strings go through unchanged in both directions.
                        line = String.Format(
                            "\t\t\tm_strParam[idx++] = string.Format(\"{{0}}\", {0});",
                            item);
                        swTo.WriteLine(line);
                        line = String.Format(
                            "\t\t\t{0} = m_strParam[idx++];",
                            item);
                        swFrom.WriteLine(line);
                    }
                    else if (item.IndexOf( "m_bl" ) != -1)
                    {
                        // Booleans are stored as "1" or "0", and only "1" reads back as true.
                        line = "\t\t\tif (" + item + ")";
                        swTo.WriteLine(line);
                        line = "\t\t\tm_strParam[idx++] = \"1\";";
                        swTo.WriteLine(line);
                        line = "\t\t\telse";
                        swTo.WriteLine(line);
                        line = "\t\t\tm_strParam[idx++] = \"0\";";
                        swTo.WriteLine(line);

                        line = "\t\t\tif (System.Convert.ToInt32(m_strParam[idx++]) == 1)";
                        swFrom.WriteLine(line);
                        line = "\t\t\t{0} = true;";
                        // The WriteLine(format, arg) overload puts the field name into {0}.
                        swFrom.WriteLine(line, item);
                        line = "\t\t\telse";
                        swFrom.WriteLine(line);
                        line = "\t\t\t{0} = false;";
                        swFrom.WriteLine(line, item);
                    }
                    else
                    {
                        // Names with none of the four prefixes are copied verbatim to both
                        // outputs.
                        swTo.WriteLine(lines[i]);
                        swFrom.WriteLine(lines[i]);
                    }
                }
                else
                {
                    swTo.WriteLine(lines[i]);
                    swFrom.WriteLine(lines[i]);
                }
            }
            swTo.Close();
            swFrom.Close();
        }
        private void InitialUpdate()
        {
            // Menu state and the motion list are refreshed before the controls are synced to the
            // document.
            UpdateMenuDisplay();
            msbDoc.ReReadMotions();

            // setup the mesh view:
            if (!loaded)
            {
            // The handlers and host.Child are attached only while loaded is false, and loaded is
            // set at the end, so later calls do not subscribe the handlers twice.
            glc.Load += new System.EventHandler(glc_Load);
            glc.Paint += new System.Windows.Forms.PaintEventHandler(glc_Paint);
            glc.MouseMove += new System.Windows.Forms.MouseEventHandler(glc_MouseMove);
            glc.MouseDown += new WinForms.MouseEventHandler(glc_MouseDown);
            glc.MouseUp += new WinForms.MouseEventHandler(glc_MouseUp);
            glc.MouseWheel += new WinForms.MouseEventHandler(glc_MouseWheel);
            host.Child = glc;
            glc.Resize += new System.EventHandler(glc_Resize);
            }
 
            // m_intUnit 0 selects SI, and any other value selects English units.
            if (msbDoc.m_intUnit == 0)
                rbtSIUnits.IsChecked = true;
            else
                rbtEnglishUnits.IsChecked = true;
            // FEA types 0 to 3 map to the four analysis radio buttons; any other value leaves the
            // buttons as they are.
            if (msbDoc.m_intFEAType == 0)
            {
                rbtPushover.IsChecked = true;
            }
            else if (msbDoc.m_intFEAType == 1)
            {
                rbtModeShape.IsChecked = true;
            }
            else if (msbDoc.m_intFEAType == 2)
            {
                rbtGroundShaking.IsChecked = true;
            }
            else if (msbDoc.m_intFEAType == 3)
            {
                rbtTimeHistoryInput.IsChecked = true;
            }

            mainWindowData.NumModes = msbDoc.m_intNumberOfNaturalFrequencies.ToString();
            // Enables only the controls that the stored analysis type uses.
            enableAnalysiType(msbDoc.m_intFEAType);

             RedrawFEMesh();

            // The cap of 9 matches the nine RecentFileN_Click handlers; the collection has to
            // exist before readInitFile fills it.
            m_intMaxNumberOfRecentFiles = 9;
            m_strcolRecentFiles = new StringCollection();

            //== Delete the version-specific local application data directory
            string local = System.Windows.Forms.Application.LocalUserAppDataPath;
            System.IO.Directory.Delete(local, true);
            // Keeps the path up to and including the "DormeRex" segment: for "...\X\DormeRex\1.2"
            // the index lands just after "DormeRex", giving "...\X\DormeRex".
            int idx = local.LastIndexOf("DormeRex" + "\\") + "DormeRex".Length;
            msbDoc.m_strLocalUserAppDataPath = local.Substring(0, idx);
            //==
            m_strInitFile = msbDoc.m_strLocalUserAppDataPath + "\\" + "DormeRex.ini";
            // Needs m_strInitFile and m_strcolRecentFiles set up first, because it reads one and
            // fills the other.
            readInitFile();

            // The view starts in pan mode with rotation off, shown by the hand cursor.
            btnThreeDRotate.IsChecked = false;
            m_bl3DRatate = false;
            btnPan.IsChecked = true;
            m_blPan = true;
            glc.Cursor = System.Windows.Forms.Cursors.Hand;

            //identify if there are some output file in place.
            msbDoc.m_blModelLocked = analysisEngine.OutputReady(true);
            UpdateLockImage(msbDoc.m_blModelLocked);
            mnuAnalysisLog.IsEnabled = m_blGoodFileName;
            mnuAnalysisInputFiles.IsEnabled = m_blGoodFileName;

            loaded = true;
        }
        private void readInitFile()
        {
            // fexist starts as true, so if the existence check throws an IOException the read
            // branch is still tried.
            bool fexist = true;
            try
            {
                fexist = System.IO.File.Exists(m_strInitFile);
            }
            catch (System.IO.IOException)
            {
            }
            // A missing file is created holding only the section header, which leaves the recent
            // list empty and the menu unchanged.
            if (fexist == false)
            {
                try
                {
                    StreamWriter sw = new StreamWriter(m_strInitFile);
                    sw.WriteLine("[RecentFiles]");
                    sw.Close();
                }
                catch (System.IO.IOException)
                {
                }
            }
            else
            {
                string[] lines=null;
                try
                {
                    // On a read failure a warning is shown, lines stays null and the method
                    // returns.
                    lines = System.IO.File.ReadAllLines(m_strInitFile);
                }
                catch (System.IO.IOException e)
                {
                    MessageBox.Show(String.Format("Error in reading DormeRex Initialization File: '{0}'", e),
                        "DormeRex", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                if (lines == null)
                    return;
                int idx2 = 0;
                int i;

                for (i = 0; i < lines.Count(); i++)
                {   
                    lines[i].Trim();
                    idx2 = i + 1;
                    // Needs an exact "[RecentFiles]" line with at least one line after it. Entries
                    // are taken until a blank line, the end of the file or the cap of
                    // m_intMaxNumberOfRecentFiles, so a header, three paths and a blank line give
                    // three entries.
                    if (( lines[i].CompareTo("[RecentFiles]") == 0 ) && idx2 < lines.Count())
                    {
                        lines[idx2].Trim();
                        m_strcolRecentFiles.Clear();
                        while ((idx2 < lines.Count()) && (lines[idx2].Length > 0) && m_strcolRecentFiles.Count < m_intMaxNumberOfRecentFiles)
                        {
                            m_strcolRecentFiles.Add(lines[idx2]);
                            idx2++;
                        }
                        // The menu is rebuilt only when the section is found, and break stops the
                        // scan after the first header.
                        updateFileMenu();
                        break;
                    }
                }
            }
        }
        private void updateFileMenu()
        {
            int i;
            // Each RemoveAt at start + 1 shifts the next old item into that slot, so repeating it
            // m_intCurrentRecentFileMenuItems times clears the block and keeps the separator at
            // the start location.
            if (m_intCurrentRecentFileMenuItems > 0)	// remove old file menu items
            {
                for (i = 0; i < m_intCurrentRecentFileMenuItems; i++)
                {
                    mnuFile.Items.RemoveAt(m_intRecentFileMenuItemStartLocation + 1);
                }
            }

            // The separator is inserted once, guarded by firstTime, at
            // m_intRecentFileMenuItemStartLocation.
            if (firstTime)
            {
                Separator separator = new Separator();
                mnuFile.Items.Insert(m_intRecentFileMenuItemStartLocation,separator);
                firstTime = false;
            }
            MenuItem menuItem = null;
            for (i = 0; i < m_strcolRecentFiles.Count; i++)
            {
                if (i >= m_intMaxNumberOfRecentFiles)
                    break;
                int Idx = m_strcolRecentFiles[i].LastIndexOf("\\");
                string strShortFile = m_strcolRecentFiles[i].Substring(Idx + 1);
                // Paths shorter than m_intRecentFileMenuItemDisplayingLength are shown whole.
                if (m_strcolRecentFiles[i].Length < m_intRecentFileMenuItemDisplayingLength)
                {
                    strShortFile = m_strcolRecentFiles[i];
                }
                else
                {
                    char[] delimiterChars = { '\\' };
                    string[] words = m_strcolRecentFiles[i].Split(delimiterChars,
                        System.StringSplitOptions.RemoveEmptyEntries);
                    string partialName = "";
                    // Walks the segments from the file name back toward the root, prepending
                    // parents, and checks the length before each prepend, so the result can exceed
                    // the limit by one segment.
                    for (int j = words.Length - 1; j >= 0; j--)
                    {
                        if (j == words.Length - 1)
                            partialName = words[j];
                        else
                        {
                            if (partialName.Length > m_intRecentFileMenuItemDisplayingLength)
                                break;
                            partialName = words[j] + "\\" + partialName;
                        }
                    }
                    // With a limit of 20, "C:\Data\Projects\Bridge\model.msb" (33 chars) grows to
                    // "Projects\Bridge\model.msb" (25) and stops, which gives
                    // "C:\...\Projects\Bridge\model.msb".
                    strShortFile = m_strcolRecentFiles [i].Substring(0, 3) + "...\\" + partialName;
                }
                strShortFile = strShortFile.Replace("_", "__");

                // Ortherwise an error would be made for the file name including "_"
                // In fact, "_" would be cut off, without this treatment

                if (i==0)
                { 
                    // Item i gets handler RecentFile(i+1)_Click, which opens
                    // m_strcolRecentFiles[i] by the same fixed index.
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile1_Click;
                }
                else if (i==1)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile2_Click;
                }
                else if (i==2)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile3_Click;
                }
                else if (i==3)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile4_Click;
                }
                else if (i==4)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile5_Click;
                }
                else if (i == 5)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile6_Click;
                }
                else if (i == 6)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile7_Click;
                }
                else if (i == 7)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile8_Click;
                }
                else if (i == 8)
                {
                    menuItem = new MenuItem();
                    menuItem.Header = strShortFile;
                    menuItem.Click += this.RecentFile9_Click;
                }
                // Items go directly after the separator, in list order.
                mnuFile.Items.Insert(m_intRecentFileMenuItemStartLocation + 1 + i, menuItem );
            }
            // The stored count tells the next call how many items to remove.
            m_intCurrentRecentFileMenuItems = m_strcolRecentFiles.Count;
        }
        private void RecentFile1_Click(object sender, EventArgs e)
        {
            // Every recent-file handler asks for confirmation first and does nothing if the user
            // declines.
            if (OpeningQuickCheck() == false)
                return;

            // The index is read when the click happens, so the entry opened is whatever currently
            // sits in slot 0.
            OpenFile(m_strcolRecentFiles[0]);
        }
        private Boolean OpeningQuickCheck()
        {
            // Opening is refused while any output window is open.
            if (OutputOpening())
            {
                MessageBox.Show("Please close all output windows first.", "DormeRex", MessageBoxButton.OK,
                   MessageBoxImage.Warning);
                return false;
            }
            String msg = "Opening an existing model will DISCARD the current one.\nDo you want to continue?";
            // A modified model gets a stronger warning that its changes will be lost.
            if (msbDoc.m_blIsModified)
                msg = "The current model has been modified!\n\nOpening an existing model will DISCARD the current one and all changes will be lost!\n\nDo you want to continue?";
            // Only Yes continues; No and Cancel both abort the open.
            if (MessageBox.Show(msg, "DormeRex", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) !=
                MessageBoxResult.Yes)
                return false;
            return true;
        }
        private void RecentFile2_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[1]);
        }

        private void RecentFile3_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[2]);
        }

        private void RecentFile4_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[3]);
        }

        private void RecentFile5_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[4]);
        }

        private void RecentFile6_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[5]);
        }

        private void RecentFile7_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[6]);
        }

        private void RecentFile8_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[7]);
        }

        private void RecentFile9_Click(object sender, EventArgs e)
        {
            if (OpeningQuickCheck() == false)
                return;
            OpenFile(m_strcolRecentFiles[8]);
        }
        public void control1ToDoc()
        {
            // IsChecked is a nullable bool, so comparing it with true treats null as unchecked,
            // which maps to English units (1).
            if( rbtSIUnits.IsChecked == true )
                msbDoc.m_intUnit = 0;
            else
                msbDoc.m_intUnit = 1;
            // The model is marked modified even if the unit did not actually change.
            msbDoc.m_blIsModified = true;
        }

        public void control2ToDoc()
        {
            // The first checked button wins; if none is checked, m_intFEAType keeps its value but
            // the model is still flagged as modified.
            if (rbtPushover.IsChecked == true)
            {
                msbDoc.m_intFEAType = 0;
            }
            else if (rbtModeShape.IsChecked == true)
            {
                msbDoc.m_intFEAType = 1;
            }
            else if (rbtGroundShaking.IsChecked == true)
            {
                msbDoc.m_intFEAType = 2;
            }
            else if (rbtTimeHistoryInput.IsChecked == true)
            {
                msbDoc.m_intFEAType = 3;
            }
            msbDoc.m_blIsModified = true;
        }
        private void rbtPushover_Click(object sender, RoutedEventArgs e)
        {
            // The document is updated first so that enableAnalysiType sees the new type.
            control2ToDoc();
            enableAnalysiType(msbDoc.m_intFEAType);
        }

        private void rbtModeShape_Click(object sender, RoutedEventArgs e)
        {
            control2ToDoc();
            enableAnalysiType(msbDoc.m_intFEAType);
        }

        private void rbtGroundShaking_Click(object sender, RoutedEventArgs e)
        {
            control2ToDoc();
            enableAnalysiType(msbDoc.m_intFEAType);
        }


private void enableAnalysiType(int FEAType)
{
            // Every type-specific control is disabled first, so switching types never leaves the
            // previous type's controls enabled; damping is re-enabled for both types 2 and 3.
            btnChangePattern.IsEnabled = false;
            txtblockNumberOfModes.IsEnabled = false;
            txtNumberOfModes.IsEnabled = false;
            btnSelectInputMotions.IsEnabled = false;
            btnChangeDamping.IsEnabled = false;
            btnTimeHistoryInput.IsEnabled = false;
            if (FEAType == 0)
                btnChangePattern.IsEnabled = true;
            else if (FEAType == 1)
            {
                txtblockNumberOfModes.IsEnabled = true;
                txtNumberOfModes.IsEnabled = true;
            }
            else if (FEAType == 2)
            {
                btnSelectInputMotions.IsEnabled = true;
                btnChangeDamping.IsEnabled = true;
            }
            else if (FEAType == 3)
            {
                btnTimeHistoryInput.IsEnabled = true;
                btnChangeDamping.IsEnabled = true;
            }
            // The menu is refreshed after the controls change.
            UpdateMenuDisplay();
        }

        private void glc_Load(object sender, System.EventArgs e)
        {
            // The clear colour is set to white and the viewport is built from the document's ortho
            // bounds.
            OpenTK.Graphics.OpenGL.GL.ClearColor(System.Drawing.Color.White);
            float[] dbaOrtho = msbDoc.m_dbaOrtho;
            meshView.SetupViewport(dbaOrtho);
            glc.MakeCurrent();
        }
        private void glc_Resize(object sender, System.EventArgs e)
        {
            float[] dbaOrtho = msbDoc.m_dbaOrtho;
            // The viewport is rebuilt from the unchanged ortho bounds for the new control size,
            // and Invalidate requests a repaint through glc_Paint.
            meshView.SetupViewport(dbaOrtho);
            glc.Invalidate();
        }
        private void glc_MouseDown(object sender, EventArgs e)
        {
            WinForms.MouseEventArgs me = e as WinForms.MouseEventArgs;
            // The press position is stored as the starting point for the pan delta computed in
            // glc_MouseUp.
            _mouseStartX = me.X;
            _mouseStartY = me.Y;
        }
        private void glc_MouseUp(object sender, EventArgs e)
        {
            // Panning is applied once, on release, from the net movement since the press.
            float dx = 0, dy = 0;

            WinForms.MouseEventArgs me = e as WinForms.MouseEventArgs;
            // angleX, angleY and distance as they stand are saved as the base values for the next
            // drag.
            angleXS = angleX;
            angleYS = angleY;
            distanceS = distance;

            // In rotate mode the angles are written into the document and the method returns, so
            // panning never runs while rotating.
            if (m_bl3DRatate)
            {
                msbDoc.m_dbOffsetPhi = angleYS;
                msbDoc.m_dbOffsetTheta = angleXS;
                float[] dbaOrtho = msbDoc.m_dbaOrtho;
                meshView.SetupViewport(dbaOrtho);
                glc.Invalidate();
                return;
            }

            // Only a left-button release pans the view.
            if (m_blPan && me.Button == WinForms.MouseButtons.Left)
            {
                // Calculate the offset as a net displacement
                dx = me.X - _mouseStartX;
                dy = me.Y - _mouseStartY;
                glc.Cursor = WinForms.Cursors.SizeAll;
                
                // Pixels are converted to model units as ortho span / control size × delta: with
                // the range −10..10, a width of 400 px and a 40 px drag to the right, dxp = 20/400
                // × 40 = 2.
                float dxp = Math.Abs( msbDoc.m_dbaOrtho[1]-msbDoc.m_dbaOrtho[0] )/glc.Width * dx;
                float dyp = Math.Abs( msbDoc.m_dbaOrtho[3]-msbDoc.m_dbaOrtho[2] )/glc.Height * dy;

                // Indices 0–1 are the horizontal range and 2–3 the vertical. Moving the range left
                // by dxp shifts the model right with the cursor, and because screen y grows
                // downward, adding dyp moves the model down with it.
                msbDoc.m_dbaOrtho[0] -= (1.0f) * dxp;
                msbDoc.m_dbaOrtho[1] -= (1.0f) * dxp;
                msbDoc.m_dbaOrtho[2] += (1.0f) * dyp;
                msbDoc.m_dbaOrtho[3] += (1.0f) * dyp;

                // dbaOrtho refers to the same array, so the document already holds the shifted
                // bounds.
                float[] dbaOrtho = msbDoc.m_dbaOrtho;
                meshView.SetupViewport(dbaOrtho);
                glc.Invalidate();
            }
        }
    }
}
