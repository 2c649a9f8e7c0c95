// WinForms under Mono runs one message loop at a time: the tests run one after the other.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
