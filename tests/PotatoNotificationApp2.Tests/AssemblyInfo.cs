// Xamarin.Forms keeps static state (Application.Current, DependencyService), so one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
