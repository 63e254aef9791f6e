/*
 * Sets the status bar color of one activity. From Lollipop on it uses the window's status bar
 * color. Before that it adds a full-width view, as tall as the status bar, to the decor view on
 * first use and recolors it on each call. Tinting must be enabled first, or SetTintColor does
 * nothing.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Frontend.Utils.Androidextensions;

namespace Frontend.Helpers
{
    /// <summary>
    /// Colors the status bar of a screen: the window's status bar color on 5.0+, a tint view under the translucent bar before
    /// </summary>
    public class SystemBarTintManager
    {
        private readonly Activity _activity;
        private View _statusBarTintView;
        private bool _statusBarTintEnabled;

        public SystemBarTintManager(Activity activity)
        {
            _activity = activity;
        }

        public void SetStatusBarTintEnabled(bool enabled)
        {
            _statusBarTintEnabled = enabled;
            // On older systems there is no tint view before the first SetTintColor, so only the
            // flag changes.
            if (_statusBarTintView != null)
                _statusBarTintView.Visibility = enabled ? ViewStates.Visible : ViewStates.Gone;
        }

        public void SetTintColor(int color)
        {
            if (!_statusBarTintEnabled)
                return;
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                _activity.Window.SetStatusBarColor(new Color(color));
                return;
            }
            if (_statusBarTintView == null)
            {
                _statusBarTintView = new View(_activity);
                var decorView = (ViewGroup)_activity.Window.DecorView;
                // Later calls reuse this view and only change its background.
                decorView.AddView(_statusBarTintView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, _activity.GetStatusBarSize()));
            }
            _statusBarTintView.SetBackgroundColor(new Color(color));
        }
    }
}
