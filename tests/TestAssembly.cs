using Xunit;

// The tests share the host stand-in's static message display and WinForms controls: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
