/*
 * Shows every backend outlet as a marker on a Google map inside a full-screen dialog and lets the
 * user pick one, handing the choice to a parent feedback fragment. OnCreateView resets the marker
 * table and bounds builder, builds a location API client and a child map fragment, and asks for
 * the map asynchronously. OnMapReady then adds the markers, moves the camera and wires the click
 * handlers that show or hide the selection popup. The client connects in OnStart and disconnects
 * in OnStop, and a shared flag lets only one failure resolution or error dialog run at a time.
 */
using System.Collections;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using Frontend;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;

namespace Modules.Feedback
{
    public class FeedbackMapFragment : Utils.SafeDialogFragment, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener,
        IOnMapReadyCallback
    {
        private FeedbackMainFragment _parent;
        private GoogleApiClient _googleApiClient;
        private GoogleMap _map;
        private SupportMapFragment _mapFragment;
        /// <summary>
        /// Collects every outlet position so the camera can be fitted to all markers. It is
        /// recreated in OnCreateView, so a rebuilt view starts empty.
        /// </summary>
        private LatLngBounds.Builder _latLngBounds;
        /// <summary>
        /// Maps marker Id to Outlet. It is filled in AddMarkersToMap and read on marker click, and
        /// its count tells OnMapReady whether any markers exist.
        /// </summary>
        private Hashtable _outletsToMarkerAssociations;

        private double _selectedLatitude;
        private double _selectedLongitude;
        private Point _clickedMarkerPoint;

        private NavigationButtonsView NavigationButtons;

        private const int REQUEST_RESOLVE_ERROR = 1001;
        private const string DIALOG_ERROR = "dialog_error";
        // Bool to track whether the app is already resolving an error
        private bool _mResolvingError = false;
        /// <summary>
        /// Key under which OnCreateView reads the resolving flag back from saved state.
        /// </summary>
        private const string STATE_RESOLVING_ERROR = "STATE_RESOLVING_ERROR";

        public FeedbackMapFragment(FeedbackMainFragment parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Parameterless constructor used when the fragment is recreated without a parent, which
        /// OnCreate then tries to recover.
        /// </summary>
        public FeedbackMapFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Without a constructor-supplied parent, takes the last FeedbackMainFragment in the
            // fragment manager. The result is null if there is none.
            _parent = _parent ?? FragmentManager.Fragments.OfType<FeedbackMainFragment>().LastOrDefault();
            // Set before base.OnCreate, so the untitled style and theme are in place before the
            // dialog is built.
            SetStyle((int) DialogFragmentStyle.NoTitle, Resource.Style.DialogWindowTheme);
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.feedback_show_map_with_outlet, container, false) as ViewGroup;
            _latLngBounds = new LatLngBounds.Builder();
            _outletsToMarkerAssociations = new Hashtable();
            NavigationButtons = view.FindViewById<NavigationButtonsView>(Resource.Id.outlets_map_navigation_buttons);
            // The buttons and the popup stay hidden until a marker is clicked.
            NavigationButtons.Visibility = ViewStates.Gone;

            var markerPopupView = view.FindViewById(Resource.Id.popup_marker_layout);
            markerPopupView.Visibility = ViewStates.Gone;

            // A missing bundle or key yields false.
            _mResolvingError = savedInstanceState != null && savedInstanceState.GetBoolean(STATE_RESOLVING_ERROR, false);


            _googleApiClient = new GoogleApiClient.Builder(Context)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .AddApi(LocationServices.API)
                .Build();

            var mapOptions = new GoogleMapOptions();
            mapOptions.InvokeZoomControlsEnabled(true);
            mapOptions.InvokeZoomGesturesEnabled(true);
            _mapFragment = SupportMapFragment.NewInstance(mapOptions);

            var fragmentTransaction = ChildFragmentManager.BeginTransaction();
            fragmentTransaction.Add(Resource.Id.outlet_map_container, _mapFragment);
            fragmentTransaction.Commit();

            // The map arrives later in OnMapReady, so markers and camera cannot be set up here.
            _mapFragment.GetMapAsync(this);

            var toolbar = view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                toolbar.Title = I18N.FEEDBACK_SEARCH_OUTLET_MAP_HEADER;
                toolbar.SetTitleTextColor(Resources.GetColor(Resource.Color.toolbar_text_color));
                var closeImage = Resources.GetDrawable(Resource.Drawable.arrow_left);
                closeImage.SetColorFilter(Resources.GetColor(Resource.Color.toolbar_text_color), PorterDuff.Mode.SrcIn);
                toolbar.NavigationIcon = closeImage;
                // The back arrow closes the dialog without selecting anything.
                toolbar.NavigationClick += (sender, args) => Dialog.Dismiss();
            }

            return view;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            _map.MyLocationEnabled = true;
            AddMarkersToMap(googleMap);
            // With no outlets, return before Build, which throws when no point was included. The
            // click handlers are then never attached.
            if (_outletsToMarkerAssociations.Count == 0)
            {
                return;
            }


            LatLngBounds bounds = _latLngBounds.Build();
            double longDif = System.Math.Abs(bounds.Northeast.Longitude - bounds.Southwest.Longitude);
            double latDif = System.Math.Abs(bounds.Northeast.Latitude - bounds.Southwest.Latitude);
            // Diagonal span in degrees. For example, NE (48.2, 16.4) and SW (48.1, 16.3) give
            // diffs of 0.1 and 0.1, so delta is about 0.141, which exceeds 0.004 and fits the
            // bounds. A single outlet gives 0 and takes the fixed-zoom branch.
            double delta = System.Math.Sqrt(longDif * longDif + latDif * latDif);
            // We don't want to zoom with camera animation if the outlets are so close to each other
            // since this leaves a result that the map is at its max possible zoom level
            // and we don't really need such a big zooming in this case.
            CameraUpdate camUpdate;
            var onePixelToDegree = 0.004;
            if (delta > onePixelToDegree)
            {
                var noMansLand = Activity.GetActionBarHeightPx();
                var screenFullHeight = LpBackend.Instance.PlatformConfiguration.GetScreenHeightPx();

                var screenWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
                var closeButtonHeightDp = 25;
                var closeButtonHeightPx = TypedValue.ApplyDimension(ComplexUnitType.Dip, closeButtonHeightDp,
                    Resources.DisplayMetrics);
                // Subtracts the action bar height and 25dp from the screen height. At density 3,
                // 1920 - 168 - 75 gives 1677. Passing explicit sizes lets NewLatLngBounds work
                // before the map view has been laid out.
                var mapHeight = (int) (screenFullHeight - noMansLand - closeButtonHeightPx);
                var mapWidth = screenWidth;
                var padding = Resources.GetDimensionPixelSize(Resource.Dimension.map_fit_padding);
                camUpdate = CameraUpdateFactory.NewLatLngBounds(bounds, mapWidth, mapHeight, padding);
            }
            else
            {
                // All outlets lie within the small span here, so centring on the first at zoom 14
                // shows them all.
                var outlet = LpBackend.Instance.Outlets[0];
                camUpdate = CameraUpdateFactory.NewLatLngZoom(new LatLng(outlet.Latitude, outlet.Longitude), 14);
            }

            _map.AnimateCamera(camUpdate);

            // Shows the marker's info window, then the selection popup for that outlet.
            googleMap.MarkerClick += (sender, args) =>
            {
                args.Marker.ShowInfoWindow();
                MapOnMarkerClick(args.Marker);
            };

            // Tapping empty map closes the popup and buttons, but not the info window.
            googleMap.MapClick += (sender, args) =>
            {
                Dialog.Window.FindViewById(Resource.Id.popup_marker_layout).Visibility = ViewStates.Gone;
                NavigationButtons.Visibility = ViewStates.Gone;
            };
        }

        private void AddMarkersToMap(GoogleMap googleMap)
        {
            // Decoded once and shared by every marker's descriptor, then recycled after the loop.
            var outletBitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.map_marker);
            foreach (var outlet in LpBackend.Instance.Outlets)
            {
                var bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(outletBitmap);
                var markerOptions = new MarkerOptions()
                    .SetPosition(new LatLng(outlet.Latitude, outlet.Longitude))
                    .SetIcon(bitmapDescriptor)
                    .SetTitle(outlet.Name);

                var marker = googleMap.AddMarker(markerOptions);
                // The Id key is what MapOnMarkerClick uses to find the outlet. Hashtable.Add
                // throws if the same key is added twice.
                _outletsToMarkerAssociations.Add(marker.Id, outlet);
                _latLngBounds.Include(new LatLng(outlet.Latitude, outlet.Longitude));
            }

            outletBitmap.Recycle();
        }

        private void MapOnMarkerClick(Marker marker)
        {
            // The cast relies on every marker having been registered in AddMarkersToMap.
            var outlet = (Outlet) _outletsToMarkerAssociations[marker.Id];
            NavigationButtons.Visibility = ViewStates.Visible;
            Dialog.Window.FindViewById(Resource.Id.popup_marker_layout).Visibility = ViewStates.Visible;
            // Cancel hides the popup, the buttons and the info window. Select passes the outlet to
            // the parent and closes the dialog.
            NavigationButtons.SetButtons(I18N.CANCEL, (sender, args) =>
                {
                    Dialog.Window.FindViewById(Resource.Id.popup_marker_layout).Visibility = ViewStates.Gone;
                    NavigationButtons.Visibility = ViewStates.Gone;
                    marker.HideInfoWindow();
                },
                I18N.SELECT, (sender, args) =>
                {
                    _parent.SetSelectedOutlet(outlet);
                    Dismiss();
                });

            // Popup text is looked up through the dialog window, because the popup lives in this
            // dialog's layout.
            Dialog.Window.FindViewById<TextView>(Resource.Id.marker_text_view).Text = outlet.Name;
            Dialog.Window.FindViewById<TextView>(Resource.Id.marker_on_map_address_text_view).Text = outlet.Address;
        }

        public override void OnStart()
        {
            base.OnStart();
            // Stretches the dialog full screen with a transparent background. This is skipped when
            // no dialog exists.
            if (Dialog != null)
            {
                Dialog.Window.SetLayout(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                Dialog.Window.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent));
            }

            // Connects on each start and pairs with Disconnect in OnStop.
            _googleApiClient.Connect();
        }

        public override void OnStop()
        {
            base.OnStop();
            _googleApiClient.Disconnect();
        }

        public void OnConnected(Bundle connectionHint)
        {
            // do nothing
        }

        public void OnConnectionSuspended(int cause)
        {
            // do nothing
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            // A resolution or error dialog is already showing, so further failures are ignored
            // until the flag is cleared.
            if (_mResolvingError)
            {
                return;
            }

            if (result.HasResolution)
            {
                try
                {
                    _mResolvingError = true;
                    // The flag is set before launching, so failures reported meanwhile are
                    // skipped. The resolution uses request code REQUEST_RESOLVE_ERROR.
                    result.StartResolutionForResult(Context as Activity, REQUEST_RESOLVE_ERROR);
                }
                catch (IntentSender.SendIntentException)
                {
                    // If the resolution intent cannot be sent, a reconnect is tried instead.
                    _googleApiClient.Connect();
                }
            }
            else
            {
                ShowErrorDialog(result.ErrorCode);
                // Keeps repeated failures from stacking error dialogs until OnDialogDismissed
                // resets the flag.
                _mResolvingError = true;
            }
        }


        /// <summary>
        /// Packs the error code under DIALOG_ERROR and shows the Play services error dialog on the
        /// activity's support fragment manager, tagged "errordialog".
        /// </summary>
        private void ShowErrorDialog(int errorCode)
        {
            var errorFragment = new SupportErrorDialogFragment();
            var args = new Bundle();
            args.PutInt(DIALOG_ERROR, errorCode);
            errorFragment.Arguments = args;
            errorFragment.Show(Activity.SupportFragmentManager, "errordialog");
        }

        /// <summary>
        /// Clears the flag so the next connection failure is handled again.
        /// </summary>
        public void OnDialogDismissed()
        {
            _mResolvingError = false;
        }
    }
}
