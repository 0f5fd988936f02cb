using Xunit;

// The trace core, the registry and the websocket tests share process-wide state and loopback ports:
// run the test classes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
