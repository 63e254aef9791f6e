using Android.Support.V4.App;

namespace Frontend.Customviews.SmoothAppBarLayout
{
    /// <summary>
    /// Lets the app bar reach page fragments by position without creating them.
    /// </summary>
    public interface IObservablePagerAdapter
    {
        /// <summary>
        /// Get an ObservableFragment of the position,
        /// taking care of that type of fragment should not instantiate.
        /// </summary>
        IObservableFragment GetObservableFragment(int position);
    }
}
