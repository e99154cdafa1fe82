using Xunit;

// The tests share fixed ports, the example solution folder and the runtime's singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
