// Stand-in for the OpenSees solver (launcher): DormeRex starts "openSees.exe <fileName>.tcl" in the run folder;
// this runs the stand-in script openSees.tcl, which lies beside it, with Tcl's tclsh on the same arguments and
// returns its exit code. The script computes no analysis (see its top).
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace OpenSees
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            foreach (string tclsh in new[] { "tclsh", "tclsh86t", "tclsh86" })
            {
                var info = new ProcessStartInfo(tclsh) { UseShellExecute = false };
                info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "openSees.tcl"));
                foreach (string arg in args)
                    info.ArgumentList.Add(arg);
                try
                {
                    using (Process process = Process.Start(info))
                    {
                        process.WaitForExit();
                        return process.ExitCode;
                    }
                }
                catch (Win32Exception)
                {
                    // not on the PATH under this name: try the next
                }
            }
            Console.Error.WriteLine("openSees: Tcl (tclsh) is not installed or not on the PATH.");
            return 1;
        }
    }
}
