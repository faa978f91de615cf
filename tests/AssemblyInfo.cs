using Xunit;

// The engine stand-in is static, so test classes must not run at the same time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]
