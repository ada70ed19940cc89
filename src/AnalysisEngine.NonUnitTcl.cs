using System;
using System.IO;

namespace DormeRex
{
	public partial class AnalysisEngine
	{
		public void CreateNonUnitTcl(string strFileName)
		{
			const string tcl = ".tcl";
			const string nonUnit = "_nonUnit.tcl";
			string strFileName_tcl = strFileName + tcl;
			string s_nonUnit = strFileName + nonUnit;
			if (File.Exists(strFileName_tcl))
			{
				string[] fileLines = File.ReadAllLines(strFileName_tcl);
				StreamWriter streamWriter = null;
                streamWriter = new StreamWriter(s_nonUnit);

				if (streamWriter != null)
				{
					streamWriter.Write("set fileId [open {0}_clean.tcl \"w\"]\n", strFileName);

					for (int i = 0; i < fileLines.Length; i++)
                    {
						if (fileLines[i].Trim().LastIndexOf("\\") >= 0)
                        {
                            streamWriter.Write("{0}\n", fileLines[i]); //need to use the control character to get a new line
						}
						else if (fileLines[i].Trim().IndexOf("deckSpringArrayEles") >= 0)//if we've got any empty element Lists set them up
                        {
							streamWriter.Write("set deckSpringArrayEles { }\n");
							streamWriter.Write("{0}\n", fileLines[i]);
						}
						else if (fileLines[i].Trim().IndexOf("ok ") >= 0 || fileLines[i].Trim().IndexOf("source") >= 0)
						{
							streamWriter.Write("# {0}\n", fileLines[i]);
						}
						else if (fileLines[i].Trim().IndexOf("set") >= 0)//don't need to comment out tcl assignments
                        {
							streamWriter.Write("{0}\n", fileLines[i]);
						}
						else
						{
							fileLines[i] = fileLines[i].Replace("\"", "\\\"");// fix for element commands that were enclosed in double quotes but are followed by string array with element names
							streamWriter.Write("puts $fileId \"{0}\"\n", fileLines[i]);
						}
					}
					streamWriter.Write("close $fileId\n");
					streamWriter.Close();
				}
			}
		}
	}
}
