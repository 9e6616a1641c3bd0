using Xunit;

// The app keeps its state in statics, the data folder ($HOME) and the settings file, as on a phone: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
