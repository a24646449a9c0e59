using Xunit;

// The test classes share the test host's one user settings file (settings saved by one class can make another's
// save fail as changed by another program), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
