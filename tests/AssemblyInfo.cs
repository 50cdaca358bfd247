using Xunit;

// The stand-in engine is one shared state: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
