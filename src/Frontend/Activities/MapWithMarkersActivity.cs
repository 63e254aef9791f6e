/*
 * Shows a card's outlets as markers on a Google map and, when one is tapped, a popup with the
 * outlet's details plus Close and Get Directions buttons. OnCreate loads the PosOnMapCard named by
 * the CARD_ID extra and adds a SupportMapFragment. OnMapReady adds one marker per outlet, keeps a
 * marker-id-to-outlet table and frames the camera. A tap fills the popup through OnMarkerClicked,
 * which also stores the outlet's coordinates. Get Directions connects a GoogleApiClient and opens
 * a Google Maps route from the last known location to those coordinates, and connection failures
 * go through a resolution flow guarded by _mResolvingError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using Frontend.Activities;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using TorriDor;
using TorriDor.Utils;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using BackendLibrary.Backend;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using Java.Lang;
using Android.Support.V4.App;


namespace Frontend.Activities 
{
    [Activity(
        Theme            = "@style/SyveTorTheme", 
        LaunchMode       = LaunchMode.SingleTop, 
        ScreenOrientation = ScreenOrientation.Portrait, 
        ParentActivity=typeof(MainScreenActivity)
    )]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
    public class MapWithMarkersActivity : BaseActivity, 
        GoogleApiClient.IConnectionCallbacks, 
        GoogleApiClient.IOnConnectionFailedListener,
        IOnMapReadyCallback
    {
        private GoogleApiClient      _googleApiClient;
        private GoogleMap            _map;
        private SupportMapFragment   _mapFragment;
        /// <summary>
        /// Set from the CARD_ID extra with an "as" cast, so it is null when the backend returns no
        /// card or a card of another type; the map code reads its Outlets.
        /// </summary>
        private PosOnMapCard         _card;
        /// <summary>
        /// Every outlet added in AddMarkersToMap is included here, and OnMapReady builds the camera
        /// bounds from it.
        /// </summary>
        private LatLngBounds.Builder _latLngBounds;
        /// <summary>
        /// Maps each marker Id to its Outlet so a tap can be resolved; Hashtable.Add throws on a
        /// repeated key.
        /// </summary>
        private Hashtable            _outletsToMarkerAssociations;
        /// <summary>
        /// Coordinates of the outlet last shown in the popup; ProceedWithNavigation uses them as
        /// the route's destination.
        /// </summary>
        private double _selectedLatitude;
        private double _selectedLongitude;
        /// <summary>
        /// Screen position of the tapped marker, set by MapOnMarkerClick just before
        /// OnMarkerClicked uses it to compute the camera scroll.
        /// </summary>
        private Point  _clickedMarkerPoint;

        /// <summary>
        /// Request code passed to StartResolutionForResult and matched again in OnActivityResult.
        /// </summary>
        private const int    REQUEST_RESOLVE_ERROR = 1001;
        private const string DIALOG_ERROR          = "dialog_error";
        private const string STATE_RESOLVING_ERROR = "STATE_RESOLVING_ERROR";

        /// <summary>
        /// True while a resolution activity or error dialog is pending, so further connection
        /// failures are ignored; kept across recreation under STATE_RESOLVING_ERROR.
        /// </summary>
        private bool        _mResolvingError;
        private Location    _location;
        private NavigationButtonsView _navigationButtons;
        
        public override ApplicationScreenType ScreenType => ApplicationScreenType.PosOnMapCardScreen;
        
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // -1 is read when the intent carries no CARD_ID extra.
            _card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", -1)) as PosOnMapCard;
            _latLngBounds = new LatLngBounds.Builder();
            _outletsToMarkerAssociations = new Hashtable();
            
            SetContentView(Resource.Layout.map_fragment);
            Window.DecorView.SetBackgroundColor(Color.White);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _navigationButtons = FindViewById<NavigationButtonsView>(Resource.Id.NavigationButtonsView);
            // The navigation buttons and the marker popup both start hidden and appear only after
            // a marker tap.
            _navigationButtons.Visibility = ViewStates.Gone;
            FindViewById<View>(Resource.Id.MarkerPopup).Visibility = ViewStates.Gone;
            _mResolvingError = savedInstanceState != null
                && savedInstanceState.GetBoolean(STATE_RESOLVING_ERROR, false);

            var mapOptions = new GoogleMapOptions();
            mapOptions.InvokeZoomControlsEnabled(true); // включаем элементы зума
            mapOptions.InvokeZoomGesturesEnabled(true); // масштабирование
            // The map fragment is created in code with these options and added to MapContainer;
            // GetMapAsync calls OnMapReady once the map is available.
            _mapFragment = SupportMapFragment.NewInstance(mapOptions);
            var transaction = SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.MapContainer, _mapFragment);
            transaction.Commit();
            _mapFragment.GetMapAsync(this);
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            // The my-location layer is shown only when the caller set WITH_LOCATION.
            if (Intent.GetBooleanExtra("WITH_LOCATION", false))
            {
                _map.MyLocationEnabled = true;
            }

            // Markers are added first because building the bounds needs the points they include;
            // Build throws when no point was included, so the card needs at least one outlet.
            AddMarkersToMap(googleMap);
            var bounds = _latLngBounds.Build();

            var latDelta = System.Math.Abs(bounds.Northeast.Longitude - bounds.Southwest.Longitude);
            var lngDelta = System.Math.Abs(bounds.Northeast.Latitude - bounds.Southwest.Latitude);
            // Combines the spans of the bounds on both axes, in degrees: spans of 0.003 and 0.003
            // give about 0.00424, which is over 0.004, so the camera fits the bounds; a single
            // outlet, or outlets almost on one spot, give 0.004 or less, and the else branch
            // centres on the first outlet at zoom 14.
            var diagonal = System.Math.Sqrt(latDelta * latDelta + lngDelta * lngDelta);

            CameraUpdate cameraUpdate;
            if (diagonal > 0.004)
            {
                int actionBarHeight = this.GetActionBarHeightPx();

                int screenHeightPx = LpBackend.Instance.PlatformConfiguration.GetScreenHeightPx();
                int width = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();

                float markerHeightPx = TypedValue.ApplyDimension(ComplexUnitType.Dip, 25.0f, Resources.DisplayMetrics);
                // The area passed to the bounds fit is the full screen width by the screen height
                // minus the action bar and a 25 dp marker allowance, e.g. 1920 − 168 − 75 (25 dp
                // at density 3) = 1677 px; the padding dimension keeps markers away from the
                // sides.
                int height = (int)(screenHeightPx - actionBarHeight - markerHeightPx);

                cameraUpdate = CameraUpdateFactory.NewLatLngBounds(bounds, width, height, Resources.GetDimensionPixelSize(Resource.Dimension.MapMarkerPaddingFromScreenSides));
            }
            else
            {
                var outlet = _card.Outlets[0];
                cameraUpdate = CameraUpdateFactory.NewLatLngZoom(new LatLng(outlet.Latitude, outlet.Longitude), 14f);
            }

            _map.AnimateCamera(cameraUpdate);

            // The handler is attached after the camera move; it shows the marker's info window,
            // whose title is the outlet name, and then opens the details popup.
            googleMap.MarkerClick += (sender, args) =>
            {
                args.Marker.ShowInfoWindow();
                MapOnMarkerClick(args.Marker);
            };
        }

        private void AddMarkersToMap(GoogleMap googleMap)
        {
            // The marker bitmap is decoded once for all outlets and recycled only after every
            // marker has been added.
            var bitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.maps_marker);
            foreach (var outlet in _card.Outlets)
            {
                var icon = BitmapDescriptorFactory.FromBitmap(bitmap);

                var markerOptions = new MarkerOptions()
                    .SetPosition(new LatLng(outlet.Latitude, outlet.Longitude))
                    .SetIcon(icon)
                    .SetTitle(outlet.Name);
                var marker = googleMap.AddMarker(markerOptions);

                // The marker Id is the key MapOnMarkerClick later uses to find this outlet.
                _outletsToMarkerAssociations.Add(marker.Id, outlet);
                _latLngBounds.Include(new LatLng(outlet.Latitude, outlet.Longitude));
            }
            bitmap.Recycle();
        }

        /// <summary>
        /// Renders a view into an ARGB_8888 bitmap at its measured size, measuring and laying it
        /// out against the display size first; the context must be an Activity, because it is cast
        /// to one to read the display metrics.
        /// </summary>
        public static Bitmap CreateDrawableFromView(Context context, View view)
        {
            var displayMetrics = new DisplayMetrics();
            ((Android.App.Activity) context).WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            view.Measure(displayMetrics.WidthPixels, displayMetrics.HeightPixels);    
            view.Layout(0, 0, displayMetrics.WidthPixels, displayMetrics.HeightPixels);
            view.BuildDrawingCache();
            var bitmap = Bitmap.CreateBitmap(view.MeasuredWidth, view.MeasuredHeight, Bitmap.Config.Argb8888);
            var canvas = new Canvas (bitmap);
            view.Draw (canvas);
            return bitmap;
        }

        private void MapOnMarkerClick(Marker marker)
        {
            var projection = _map.Projection;
            // Records where the marker sits on screen before OnMarkerClicked computes the scroll
            // from it.
            _clickedMarkerPoint = projection.ToScreenLocation(marker.Position);

            var outlet = ((Outlet)_outletsToMarkerAssociations[marker.Id]);
            OnMarkerClicked(_card, outlet.Latitude, outlet.Longitude, outlet.Name, outlet.Address, outlet.Phones, outlet.MetroStations, outlet.OpeningHours);
        }

        /// <summary>
        /// Shows the popup and fills each section; address, stations and hours are hidden when null
        /// or empty, the name is written only when non-null, and phones must not be null because
        /// its Count is read directly.
        /// </summary>
        public void OnMarkerClicked(PosOnMapCard card, double latitude, double longitude, string name, string address, List<BackendLibrary.Backend.ModelFolder.Cards.Phone> phones, List<string> metroStations, string openingHours)
        {
            _navigationButtons.Visibility = ViewStates.Visible;

            var card_header = FindViewById<View>(Resource.Id.toolbar_card_header);
            card_header.Measure(0, 0);

            FindViewById<View>(Resource.Id.MarkerPopup).Visibility = ViewStates.Visible;

            // The scroll puts the marker at the map's horizontal centre and a third of the map
            // height from its top, e.g. a 900 px map gives delta 300, and a marker at y 700
            // scrolls the camera down 400 px so the marker lands at y 300.
            int delta = (int)(_mapFragment.View.Height * 1f / 3f);
            int _top = _clickedMarkerPoint.Y - delta;
            CameraUpdate movement = CameraUpdateFactory.ScrollBy(_clickedMarkerPoint.X - _mapFragment.View.Width/2, _top);
            _map.AnimateCamera(movement);

            // Close hides the popup and buttons and scrolls the camera back up by the same delta;
            // Get Directions calls DoNavigate.
            _navigationButtons.SetButtons(I18N.CLOSE, (sender, args) =>
            {
                FindViewById<View>(Resource.Id.MarkerPopup).Visibility = ViewStates.Gone;
                _navigationButtons.Visibility = ViewStates.Gone;

                CameraUpdate returnMovement = CameraUpdateFactory.ScrollBy(0.0f, (float)(-1*delta));
                _map.AnimateCamera(returnMovement);
            }, I18N.GET_DIRECTIONS, DoNavigate);


            // Stored for ProceedWithNavigation, which runs later, after the location client
            // connects.
            _selectedLatitude = latitude;
            _selectedLongitude = longitude;

            if (name != null)
            {
                var nameTextView = FindViewById<TextView>(Resource.Id.Name);
                nameTextView.Text = name;
            }

            if (address != null)
            {
                FindViewById<View>(Resource.Id.Address).Visibility = ViewStates.Visible;
                FindViewById<TextView>(Resource.Id.AddressText).Text = address;

                var addressIcon = FindViewById<TextView>(Resource.Id.AddressIcon);
                // The icon TextViews use an icon font, where each single letter selects a glyph.
                Typeface typeface = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
                addressIcon.SetTypeface(typeface, TypefaceStyle.Normal);
                addressIcon.Text = "K";
            }
            else
            {
                FindViewById<View>(Resource.Id.Address).Visibility = ViewStates.Gone;
            }

            if (metroStations != null && metroStations.Count > 0)
            {
                FindViewById<View>(Resource.Id.Stations).Visibility = ViewStates.Visible;

                string msall = "";
                Typeface typeface;
                // Joins all stations with newlines, e.g. A, B and C give "A\nB\nC".
                for (int i = 0; i < metroStations.Count; i++)
                {
                    if(i == 0)
                    {
                        msall = metroStations[i];
                    } else
                    {
                        msall = string.Join("\n", new[] { msall, metroStations[i] });
                    }
                }
                FindViewById<TextView>(Resource.Id.StationsText).Text = msall;

                var stationIcon = FindViewById<TextView>(Resource.Id.StationsIcon);
                typeface = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
                stationIcon.SetTypeface(typeface, TypefaceStyle.Normal);
                stationIcon.Text = "N";
            }
            else
            {
                FindViewById<View>(Resource.Id.Stations).Visibility = ViewStates.Gone;
            }

            if (phones.Count > 0)
            {
                var phonesView = FindViewById<ViewGroup>(Resource.Id.PhonesContainer);
                // Earlier phone views are removed so phones from a previously tapped marker don't
                // stay in the list.
                phonesView.RemoveAllViews();
                FindViewById<View>(Resource.Id.Phones).Visibility = ViewStates.Visible;

                var phonesIcon = FindViewById<TextView>(Resource.Id.PhonesIcon);
                Typeface typeface = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
                phonesIcon.SetTypeface(typeface, TypefaceStyle.Normal);
                phonesIcon.Text = "J";

                var _ctw = new ContextThemeWrapper(this, Resource.Style.PhonePartStyle);
                for (int i = 0; i < phones.Count; i++)
                {
                    var phoneView = new TextView(_ctw);
                    phoneView.SetLinkTextColor(Resources.GetColor(Resource.Color.lp_black));

                    BackendLibrary.Backend.ModelFolder.Cards.Phone phone = phones[i];
                    // Every phone but the last gets a trailing newline, and the span covers only
                    // PhoneToShow, so the newline is not clickable.
                    var s = new SpannableString(phone.PhoneToShow + (i != phones.Count - 1 ? "\n" : ""));
                    s.SetSpan(new CallSpan(phone.PhoneToCall), 0, phone.PhoneToShow.Length, SpanTypes.Composing);

                    phoneView.Append(s);
                    // LinkMovementMethod is what lets CallSpan receive taps; it is set once per
                    // view and only when LinksClickable is true.
                    if (!(phoneView.MovementMethod is LinkMovementMethod))
                    {
                        if (phoneView.LinksClickable)
                        {
                            phoneView.MovementMethod = LinkMovementMethod.Instance;
                        }
                    }

                    phonesView.AddView(phoneView);
                }
            }
            else
            {
                FindViewById<View>(Resource.Id.Phones).Visibility = ViewStates.Gone;
            }

            // Hours made only of whitespace hide the section, the same as null.
            if(!string.IsNullOrWhiteSpace(openingHours))
            {
                FindViewById<View>(Resource.Id.Times).Visibility = ViewStates.Visible;

                var iconTime = FindViewById<TextView>(Resource.Id.TimesIcon);
                Typeface typeface = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
                iconTime.SetTypeface(typeface, TypefaceStyle.Normal);
                iconTime.Text = "I";

                var TimesText = FindViewById<TextView>(Resource.Id.TimesText);
                TimesText.Text = openingHours;
            }
            else
            {
                FindViewById<View>(Resource.Id.Times).Visibility = ViewStates.Gone;
            }
            
        }

        #region ActivityOverrideMethods
       
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This analytics event is recorded for every options item, before the item is handled.
            LpBackend.Instance.Analytics.GoogleAnalytics.BUTTON_PRESSED(ApplicationScreenType.PosOnMapCardScreen, I18N.GET_DIRECTIONS);

            var itemId = item.ItemId;
            if (itemId == Android.Resource.Id.Home )
            {
                // Home closes this screen with Finish.
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        private void DoNavigate(object sender, EventArgs eventArgs)
        {
            // The location permission is checked first; on grant, a new GoogleApiClient with the
            // LocationServices API is built and connected, and OnConnected continues the flow; on
            // denial, an OK message is shown on the UI thread.
            LpBackend.Instance.Frontend.DoWithPermissionCheck(() =>
            {
                _googleApiClient = new GoogleApiClient.Builder(this)
                    .AddConnectionCallbacks(this)
                    .AddOnConnectionFailedListener(this)
                    .AddApi(LocationServices.API)
                    .Build();
                _googleApiClient.Connect();
            }, () => {
                RunOnUiThread(() => TorriDor.MessagesConstructor.CreateOkMessage(I18N.CANT_DETERMINE_LOCATION_CHECK_SETTINGS));
            }, LpPermission.Location);
        }

        private void ProceedWithNavigation()
        {
            // The last known location can be null, and the user then gets the same message as when
            // the permission is denied.
            var location = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);
            if (location == null)
            {
                RunOnUiThread(() => TorriDor.MessagesConstructor.CreateOkMessage(I18N.CANT_DETERMINE_LOCATION_CHECK_SETTINGS));
                return;
            }

            // InvariantCulture keeps "." as the decimal separator whatever the device locale, so
            // 55.75 never turns into 55,75 inside the comma-separated coordinate pair.
            string url = "http://maps.google.com/maps?" +
                         "saddr=" +
                         location.Latitude.ToString(CultureInfo.InvariantCulture) + "," +
                         location.Longitude.ToString(CultureInfo.InvariantCulture) +
                         "&daddr=" +
                         _selectedLatitude.ToString(CultureInfo.InvariantCulture) + "," +
                         _selectedLongitude.ToString(CultureInfo.InvariantCulture);
            LpFrontend.OpenUrl(url);
        }
        #endregion

        #region GoogleApi Callbacks, requesting user location
        protected override void OnStop()
        {
            base.OnStop();

            // Null-conditional, since the client exists only after a Get Directions tap.
            _googleApiClient?.Disconnect();
        }

        public void OnConnected(Bundle connectionHint)
        {
            ProceedWithNavigation();
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            // While a resolution is pending, further failures are ignored.
            if (_mResolvingError)
            {
                return;
            }

            // A resolvable failure starts the resolution activity with REQUEST_RESOLVE_ERROR; if
            // its intent cannot be sent, the client simply connects again.
            if (result.HasResolution)
            {
                try
                {
                    _mResolvingError = true;
                    result.StartResolutionForResult(this, REQUEST_RESOLVE_ERROR);
                }
                catch (IntentSender.SendIntentException)
                {
                    // There was an error with the resolution intent. Try again.
                    _googleApiClient.Connect();
                }
            }
            else
            {
                // An unresolvable failure shows an error dialog, and the flag stays true so later
                // failures are ignored until OnDialogDismissed clears it.
                ShowErrorDialog(result.ErrorCode);
                _mResolvingError = true;
            }
        }

        private void ShowErrorDialog(int errorCode)
        {
            // Create a fragment for the error dialog
            var fragment = new SupportErrorDialogFragment();
            // Pass the error that should be displayed
            var args = new Bundle();
            // The DIALOG_ERROR key carries the error code to the dialog fragment.
            args.PutInt(DIALOG_ERROR, errorCode);
            fragment.Arguments = args;
            fragment.Show(SupportFragmentManager, "errordialog");
        }

        public void OnDialogDismissed()
        {
            _mResolvingError = false;
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Only the result of the resolution request clears the flag; on Ok the client
            // reconnects unless it is already connecting or connected.
            if (requestCode == REQUEST_RESOLVE_ERROR)
            {
                _mResolvingError = false;
                if (resultCode == Result.Ok)
                {
                    // Make sure the app is not already connected or attempting to connect
                    if (!_googleApiClient.IsConnecting && !_googleApiClient.IsConnected)
                    {
                        _googleApiClient.Connect();
                    }
                }
            }
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Saving the flag keeps a recreated activity from starting a second resolution while
            // the first is still open.
            outState.PutBoolean(STATE_RESOLVING_ERROR, _mResolvingError);
        }        
        #endregion

        /// <summary>
        /// A clickable span that holds the number to dial, which can differ from the text shown,
        /// and passes it to Frontend.MakeCall on tap.
        /// </summary>
        internal class CallSpan : ClickableSpan
        {
            private readonly string _phoneToCall;

            public CallSpan(string phoneToCall)
            {
                _phoneToCall = phoneToCall;
            }

            public override void OnClick(View widget)
            {
                LpBackend.Instance.Frontend.MakeCall(_phoneToCall);
            }
            
        }

    }
}
