/*
 * Sorts the six files of one ground-motion folder into two horizontal records and one vertical
 * record, and reads a text file whole. FindMotionComponents lists the folder and sets aside the
 * vertical .DATA file by its name ending. It orders the two horizontal files with CompassAngle,
 * using the three characters that follow the folder name in each file name. TextFileContent shares
 * no state with the other methods.
 */
using System;
using System.Linq;
using System.Windows;
using System.IO;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Windows.Media.Media3D;



namespace DormeRex
{
    public partial class DormeRexDoc
    {
        /// <summary>
        /// Fills MotionFiles[0..2] with the lower-angle horizontal file, the other horizontal file
        /// and the vertical file, so the caller's array needs three slots. It returns false, after
        /// a message box, unless the folder holds exactly three .DATA and three .INFO files.
        /// </summary>
        public bool FindMotionComponents(String path, ref String[] MotionFiles)
        {
            string File1, File2, File3;
            int i, j, l;
            System.Collections.Specialized.StringCollection MotionFiles1 = new System.Collections.Specialized.StringCollection();
            System.Collections.Specialized.StringCollection MotionFiles2 = new System.Collections.Specialized.StringCollection();
            string strExtension = "";
            // The last path segment is the motion name: 'C:\m\Quake' gives 'Quake'.
            i = path.LastIndexOf('\\');
            string strMotionName = path.Substring(i + 1);

            string[] MotionFilesInFolder = Directory.GetFiles(path);
            foreach (string motionfile in MotionFilesInFolder)
            {
                strExtension = motionfile.Substring(motionfile.Length - 5).ToUpper();
                if (strExtension == ".INFO")
                {
                    MotionFiles2.Add(motionfile);
                }
                else if (strExtension == ".DATA")
                {
                    MotionFiles1.Add(motionfile);
                }
            }

            if ((MotionFiles1.Count != 3) || (MotionFiles2.Count != 3))
            {
                System.Windows.Forms.MessageBox.Show("Error in locating input motion files.", "DormeRex", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return false;
            }

            File1 = "";
            File2 = "";
            File3 = "";
            for (j = 0; j < 3; j++)
            {
                strExtension = MotionFiles1[j];
                strExtension = strExtension.ToUpper();
                // A name containing UP.AT2.DATA, DWN.AT2.DATA or -V.AT2.DATA is the vertical
                // record. The other two fill File1 and then File2, in the order the directory
                // lists them.
                if (strExtension.IndexOf("UP.AT2.DATA") != -1 || strExtension.IndexOf("DWN.AT2.DATA") != -1 || strExtension.IndexOf("-V.AT2.DATA") != -1)
                {
                    File3 = MotionFiles1[j];
                }
                else if (File1 == "")
                {
                    File1 = MotionFiles1[j];
                }
                else
                {
                    File2 = MotionFiles1[j];
                }
            }

            l = strMotionName.Length;
            // The tag is the three characters after the last occurrence of the motion name in the
            // full path, so the folder part of the path is passed over. For example,
            // 'C:\m\Quake\QuakeS00E.AT2.DATA' gives 'S00'.
            i = File1.LastIndexOf(strMotionName);
            string Comp1 = File1.Substring(i + l, 3);
            i = File2.LastIndexOf(strMotionName);
            string Comp2 = File2.Substring(i + l, 3);

            if (Comp1.ToUpper().IndexOfAny(new char[] { 'E', 'W', 'N', 'S' }) != -1)
            {
                double c1 = 0;
                double c2 = 0;

                // If a tag has no compass letter, CompassAngle throws, and the catch leaves the
                // angle not yet computed at 0.
                try
                {
                    c1 = CompassAngle(Comp1);
                    c2 = CompassAngle(Comp2);
                }
                catch (Exception)
                {

                }
                // Puts the smaller angle first. With tags 'EW' (90) and 'NS' (0), the NS file
                // becomes MotionFiles[0].
                if (c1 > c2)
                {
                    String tmp = File2;
                    File2 = File1;
                    File1 = tmp;
                }
            }

            MotionFiles[0] = File1;
            MotionFiles[1] = File2;
            MotionFiles[2] = File3;
            return true;
        }

        // the angle of a component named by compass letters (NS, EW, S00E, S90W): its first letter's direction
        // (N 0, E 90, S 180, W 270) and the degrees that follow it
        private static double CompassAngle(string strDir)
        {
            string s = strDir.ToUpper();
            int k = s.IndexOfAny(new char[] { 'N', 'E', 'S', 'W' });
            // Only digits directly after the letter count: 'S00' gives 180, 'N45' gives 45, and
            // 'NS' gives 0.
            string strDegrees = new string(s.Skip(k + 1).TakeWhile(char.IsDigit).ToArray());
            return 90.0 * "NESW".IndexOf(s[k]) + (strDegrees.Length > 0 ? Convert.ToDouble(strDegrees) : 0.0);
        }


        /// <summary>
        /// Returns the lines joined by CRLF with no trailing break, so lines a and b give a, CRLF,
        /// b. Any read failure yields an empty string.
        /// </summary>
        public string TextFileContent(string FilePath)
        {
            string FileContent = "";
            string[] filelines = null;
            try
            {
                filelines = System.IO.File.ReadAllLines(FilePath);
            }
            catch (System.Exception)
            {
                return "";
            }

            if (filelines.Where(line1 => line1.Trim().Length > 0).ToArray().Length <= 0)
            {
                FileContent = "";
            }
            for (int i = 0; i < filelines.Length; i++)
            {
                FileContent += filelines[i];
                if (i < filelines.Length - 1)
                {
                    FileContent += "\r\n";
                }
            }
            return FileContent;
        }
    }
}
