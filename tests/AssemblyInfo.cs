using Xunit;

// The game keeps its state in statics (content, managers, the save thread): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
