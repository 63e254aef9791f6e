/*
 * Opens the first step of a digital-ordering process chosen by the id in the intent, placing a
 * fragment that depends on the process type into the dialog frame. Delivery and catering get
 * DeliveryProcessInitialFragment with the soft keyboard shown, takeout and eat-in get
 * TakeoutProcessInitialFragment, and any other type gets an empty fragment. For the takeout
 * fragment only, InitMapIfNeeded sets up its map when Google Play services are available, asking
 * for location permission first unless a denial was already recorded. Back presses go to the
 * takeout fragment's own handler, and NavigateBack gives callers the default back behaviour.
 */
using Android.App;
using Android.Content.PM;
using Android.Gms.Common;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using BackendLibrary;
using TorriDor;
using TorriDor.Utils;
using System;
using System.Linq;
using Android.Views;
using Utils;

namespace Frontend.Activities.DigitalOrdering
{
    /// <summary>
    /// SingleTop means a launch while this activity is already on top reuses the existing instance
    /// instead of stacking a new one.
    /// </summary>
    [Activity(Theme = "@style/SyveTorTheme.NoActionBar", LaunchMode = LaunchMode.SingleTop,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProcessChooserActivity : BaseActivity
    {
        public const string SelectedProcessId = "SELECTED_PROCESS_ID";

        private Android.Support.V4.App.Fragment _currentFragment;

        /// <summary>
        /// in order not to request map permission after each activity recreation (viewinitialized -> oncreate)
        /// </summary>
        private bool _thisTimePermissionDenied;

        private int _selectedProcessId;

        private DOProcess _process;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DOProcessesScreen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DigitalProcessChooser);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            toolbar.NavigationClick += (sender, args) => OnBackPressed();
            // A missing extra gives -1; the first process with a matching id is used and its title
            // set on the toolbar.
            _selectedProcessId = Intent.GetIntExtra(SelectedProcessId, -1);
            var processes = LpBackend.Instance.DOEngine.Processes;
            _process = processes.FirstOrDefault(item => item.Id == _selectedProcessId);
            SupportActionBar.Title = _process.Title;

            switch (_process.Type)
            {
                case DOProcess.Types.Delivery:
                case DOProcess.Types.Catering:
                    // For delivery and catering the soft keyboard is requested visible when the
                    // window opens.
                    Window.SetSoftInputMode(SoftInput.StateVisible);
                    _currentFragment = new DeliveryProcessInitialFragment(_process.Id);
                    break;
                case DOProcess.Types.TakeOut:
                case DOProcess.Types.EatIn:
                    _currentFragment = new TakeoutProcessInitialFragment(_process.Id);
                    break;
                default:
                    _currentFragment = new Android.Support.V4.App.Fragment();
                    break;
            }

            // Each OnCreate, including one after recreation, builds a new fragment and replaces
            // whatever is in dialog_frame.
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.dialog_frame, _currentFragment).Commit();

        }

        public void InitMapIfNeeded()
        {
            // Nothing happens unless Play services report Success and the current fragment is the
            // takeout one.
            if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) != ConnectionResult.Success ||
                !(_currentFragment is TakeoutProcessInitialFragment))
            {
                return;
            }

            // Once a denial has been recorded on this instance, the permission prompt is skipped
            // and the map is set up directly.
            if (_thisTimePermissionDenied)
            {
                ((TakeoutProcessInitialFragment)_currentFragment).InitMap();
                return;
            } 
            
            // On grant the map is set up; on denial the denial is remembered,
            // ShouldInitMapOnCreated is cleared and the map is still set up.
            LpBackend.Instance.Frontend.DoWithPermissionCheck(() =>
            {
                if (_currentFragment is TakeoutProcessInitialFragment)
                {
                    (_currentFragment as TakeoutProcessInitialFragment).InitMap();
                }
            }, () =>
            {
                _thisTimePermissionDenied = true;
                var fragment = _currentFragment as TakeoutProcessInitialFragment;
                if (fragment != null)
                {
                    fragment.ShouldInitMapOnCreated = false;
                    fragment.InitMap();
                }
            }, LpPermission.Location);
        }

        public override void OnBackPressed()
        {
            // The takeout fragment decides what back does; every other fragment uses the default
            // activity back.
            if (_currentFragment is TakeoutProcessInitialFragment)
            {
                ((TakeoutProcessInitialFragment)_currentFragment).OnBackPressed();
            }
            else
            {
                NavigateBack();
            }
        }

        /// <summary>
        /// Calls the base back handling directly, skipping this class's OnBackPressed override.
        /// </summary>
        public void NavigateBack()
        {
            base.OnBackPressed();
        }
    }
}
