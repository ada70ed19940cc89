using Xunit;

// The program reads and writes its files in the current folder, which is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
