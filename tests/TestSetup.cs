using Xunit;

// The game keeps static state (instances, pools, flags): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
