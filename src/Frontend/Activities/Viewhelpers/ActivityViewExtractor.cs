using Android.Graphics;
using Android.Graphics.Drawables;

namespace Frontend.Activities.Viewhelpers
{
    // Consistent helpers for extracting of view elements from activities. To be extended in the next places.
    public abstract class ActivityViewExtractor
    {
        protected readonly Android.App.Activity _activity;


		protected Android.Content.Res.Resources Resources => _activity.Resources;


		protected ActivityViewExtractor(Android.App.Activity activity)
        {
            _activity = activity;
        }


		/// <summary>
		/// Lookups go through the wrapped activity, so they only find views in its current content
		/// view.
		/// </summary>
		protected T FindViewById<T>(int res) where T : Android.Views.View {
			return _activity.FindViewById<T>(res);
		}


		protected Android.Views.View FindViewById(int res) {
			return _activity.FindViewById(res);
		}

	}
}
