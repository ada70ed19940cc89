using System;
using System.IO;
using Xunit;

// The program reads and writes its files in the current folder, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DormeRex.Tests
{
    // each test of a class derived from this runs in a new temporary folder, its current folder, removed afterwards
    public abstract class InTemporaryFolder : IDisposable
    {
        /// <summary>
        /// CreateTempSubdirectory gives every test instance its own new folder.
        /// </summary>
        protected readonly string folder = Directory.CreateTempSubdirectory("dormerex").FullName;
        private readonly string previous = Directory.GetCurrentDirectory();

        /// <summary>
        /// The current directory is process-wide, which is why the assembly turns off parallel
        /// tests.
        /// </summary>
        protected InTemporaryFolder() { Directory.SetCurrentDirectory(folder); }

        public void Dispose()
        {
            // Restored first: Windows cannot delete a folder that is the current directory.
            Directory.SetCurrentDirectory(previous);
            Directory.Delete(folder, true);
        }
    }
}
