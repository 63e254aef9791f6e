/*
 * Lets the user pick an outlet of a digital ordering process on a Google map and start the process
 * for that outlet. The process is looked up by an id stored in the fragment arguments; the view
 * hosts a child map fragment, or a plain outlet list when Google Play services are not available.
 * The map is requested only when InitMap runs, and OnMapReady then places one marker per outlet,
 * fits the camera and hooks marker and map clicks, while the first location fix can auto-select a
 * nearby outlet. Selecting a marker records the outlet and fills the bottom info panel, and the
 * bottom button passes that outlet's id to the process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using Java.Lang;
using TorriDor;
using TorriDor.Modules.DigitalOrdering;

namespace Frontend.Activities.DigitalOrdering
{
    public class TakeoutProcessInitialFragment : Android.Support.V4.App.Fragment,
        GoogleApiClient.IConnectionCallbacks,
        GoogleApiClient.IOnConnectionFailedListener,
        IOnMapReadyCallback
    {
        /// <summary>
        /// Argument key for the process id; because the id travels in Arguments, it is restored
        /// when the system recreates the fragment through the parameterless constructor.
        /// </summary>
        private const string ProcessId = "PROCESS_ID";

        /// <summary>
        /// Request code used both when starting a resolution flow and for the error dialog.
        /// </summary>
        private const int RequestResolveError = 123;
        /// <summary>
        /// In metres, since it is compared with Location.DistanceTo.
        /// </summary>
        private const int DistanceToActivateAutoSelection = 1000;
        private const int PrefferedZoomLevel = 14;
        private const string MapFragmentTag = "mapFragment";

        private GoogleMap _map;
        private SupportMapFragment _mapFragment;
        private LatLngBounds.Builder _latLngBounds;
        /// <summary>
        /// Links each outlet to its map marker; AddMarkersToMap fills it, a marker click searches
        /// it by marker, and the location auto-selection walks it by outlet.
        /// </summary>
        private Dictionary<DOOutlet, Marker> _outletsToMarkerAssociations;
        private Point _clickedMarkerPoint;
        /// <summary>
        /// Set once a resolution or error dialog has been started, so that further connection
        /// failures are ignored.
        /// </summary>
        private bool _mResolvingError;
        private DOProcess _process;
        private DOOutlet _selectedOutlet;
        private BottomButton _bottomButton;

        /// <summary>
        /// When true, OnResume asks the host activity to initialise the map; when false, that is
        /// left to whoever calls InitMap.
        /// </summary>
        public bool ShouldInitMapOnCreated { get; set; } = true;

        /// <summary>
        /// Used when the system recreates the fragment; Arguments then come from the saved state.
        /// </summary>
        public TakeoutProcessInitialFragment()
        {
        }

        public TakeoutProcessInitialFragment(int processId)
        {
            Bundle args = new Bundle();
            args.PutInt(ProcessId, processId);
            Arguments = args;
        }

        private DOProcess GetDOProcessById(int id)
        {
            // Returns null when no loaded process has the id.
            return LpBackend.Instance.DOEngine.Processes.FirstOrDefault(p => p.Id == id);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _outletsToMarkerAssociations = new Dictionary<DOOutlet, Marker>();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                          Bundle savedInstanceState)
        {
            ViewGroup view = inflater.Inflate(Resource.Layout.DeliveryProcessInitialFragment, container, false) as ViewGroup;
            // After a configuration change the child manager restores the map fragment, so it is
            // looked up by tag first and created only when absent, which keeps a single map
            // instance.
            _mapFragment =
                    (SupportMapFragment)ChildFragmentManager.FindFragmentByTag(MapFragmentTag);
            if (_mapFragment == null)
            {
                _mapFragment = new SupportMapFragment();
                Android.Support.V4.App.FragmentTransaction fragmentTransaction = ChildFragmentManager.BeginTransaction();
                fragmentTransaction.Add(Resource.Id.deliveryProcessInitialFragmentMapContainer, _mapFragment, MapFragmentTag);
                fragmentTransaction.Commit();
                // Executing pending transactions adds the child map fragment right away instead of
                // on a later pass of the main loop.
                ChildFragmentManager.ExecutePendingTransactions();
            }
            _process = GetDOProcessById(Arguments.GetInt(ProcessId));

            // The outlet info panel starts hidden and appears only after a marker is selected.
            view.FindViewById(Resource.Id.bottomInfoLayout).Visibility = ViewStates.Gone;

            _latLngBounds = new LatLngBounds.Builder();

            GoogleMapOptions options = new GoogleMapOptions();
            options.InvokeZoomControlsEnabled(true);
            options.InvokeZoomGesturesEnabled(true);

            RecyclerView recyclerView = view.FindViewById<RecyclerView>(Resource.Id.searchListView);
            // With Play services available the map is used and the list is hidden; otherwise a
            // list of all the process's outlets becomes the way to choose one.
            if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Activity) ==
                ConnectionResult.Success)
            {
                recyclerView.Visibility = ViewStates.Gone;
            }
            else
            {
                recyclerView.Visibility = ViewStates.Visible;
                recyclerView.HasFixedSize = true;
                recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

                SearchAdapter adapter = new SearchAdapter(_process, Activity);
                recyclerView.SetAdapter(adapter);
            }
            TextView descriptionLabel = view.FindViewById<TextView>(Resource.Id.descriptionLabel);
            if (string.IsNullOrEmpty(_process.Description))
            {
                descriptionLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                descriptionLabel.Text = _process.Description;
            }
            _bottomButton = view.FindViewById<BottomButton>(Resource.Id.bottomButton);
            _bottomButton.ActionText.Text = I18N.MAKE_AN_ORDER;
            // The button is disabled for 1000 ms after each tap so that a quick double tap cannot
            // start the process twice; then the selected outlet's id is passed to the process.
            _bottomButton.SetActionButtonClick((sender, args) =>
            {
                _bottomButton.Enabled = false;
                ((BaseActivity)Activity).Handler.PostDelayed(() => { _bottomButton.Enabled = true; }, 1000);

                _process.SelectProcess(_selectedOutlet.Id);
            });
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            if (ShouldInitMapOnCreated)
            {
                ((ProcessChooserActivity)Activity).InitMapIfNeeded();
            }
        }

        public void InitMap()
        {
            // Once a map has been delivered, further calls do nothing; GetMapAsync is posted to
            // the UI thread, and the map arrives in OnMapReady.
            if (_map == null)
            {
                Activity.RunOnUiThread(() => { _mapFragment.GetMapAsync(this); });
            }
        }


        /// <summary>
        /// A first back press only hides a visible info panel; the next one asks the activity to
        /// navigate back.
        /// </summary>
        public void OnBackPressed()
        {
            View bottomInfoLayout = View.FindViewById(Resource.Id.bottomInfoLayout);
            if (bottomInfoLayout.Visibility == ViewStates.Visible)
            {
                bottomInfoLayout.Visibility = ViewStates.Gone;
                return;
            }

            ((ProcessChooserActivity)Activity).NavigateBack();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            if (ContextCompat.CheckSelfPermission(Context, Android.Manifest.Permission.AccessFineLocation) ==
                Permission.Granted)
            {
                _map.MyLocationEnabled = true;
            }
            // Returns early when the outlet list is null or empty, which also skips the click
            // handlers and location tracking; the count check also keeps Build from running on a
            // builder with no points, which would throw.
            if (!AddMarkersToMap(googleMap) || _process.Outlets.Count == 0)
            {
                return;
            }

            LatLngBounds latLngBounds = _latLngBounds.Build();
            // The outlets' spread in degrees is taken as the diagonal of the bounds box; for
            // example, 0.003 by 0.003 gives about 0.00424, above 0.004, so the camera fits the
            // bounds, while a single outlet or very close outlets centre the camera on the first
            // outlet at zoom 12.
            double xDiff = System.Math.Abs(latLngBounds.Northeast.Longitude - latLngBounds.Southwest.Longitude);
            double yDiff = System.Math.Abs(latLngBounds.Northeast.Latitude - latLngBounds.Southwest.Latitude);
            double diff = System.Math.Sqrt(xDiff * xDiff + yDiff * yDiff);

            CameraUpdate cameraUpdate;
            if (diff > 0.004)
            {
                int actionBarHeight = Activity.GetActionBarHeightPx();
                int screenHeightPx = LpBackend.Instance.PlatformConfiguration.GetScreenHeightPx();
                int screenWidthPx = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
                float statusBarHeight =
                    TypedValue.ApplyDimension(ComplexUnitType.Dip, 25, Resources.DisplayMetrics);
                // The viewport is given explicitly: the full screen width and the screen height
                // less the action bar and 25 dp, with the default padding around the bounds.
                int height = (int)(screenHeightPx - actionBarHeight - statusBarHeight);
                cameraUpdate = CameraUpdateFactory.NewLatLngBounds(latLngBounds, screenWidthPx, height,
                    Resources.GetDimensionPixelSize(Resource.Dimension.default_padding));
            }
            else
            {
                DOOutlet outlet = _process.Outlets[0];
                cameraUpdate =
                    CameraUpdateFactory.NewLatLngZoom(new LatLng(outlet.Latitude, outlet.Longitude), 12);
            }
            _map.AnimateCamera(cameraUpdate);

            // A marker click selects its outlet, and a click anywhere else on the map hides the
            // info panel.
            googleMap.MarkerClick += (sender, args) => { MapOnMarkerClick(args.Marker); };
            googleMap.MapClick += (sender, args) => View.FindViewById(Resource.Id.bottomInfoLayout).Visibility = ViewStates.Gone;

            // Location changes are subscribed only with fine location permission, so
            // auto-selection never runs without it.
            if (ContextCompat.CheckSelfPermission(Context, Android.Manifest.Permission.AccessFineLocation) ==
                Permission.Granted)
            {
                _map.MyLocationChange += GoogleMap_MyLocationChange;
            }
        }

        private void GoogleMap_MyLocationChange(object sender, GoogleMap.MyLocationChangeEventArgs e)
        {
            // Unsubscribes first, so only the first location update is used, even when that update
            // carries no location.
            _map.MyLocationChange -= GoogleMap_MyLocationChange;

            if (e.Location == null)
            {
                return;
            }

            // Picks the first available outlet, in dictionary order, that lies closer than 1000 m;
            // the camera zooms to it, and when the move finishes MarkerClickCallback selects its
            // marker as if it had been tapped; unavailable outlets are skipped.
            foreach (KeyValuePair<DOOutlet, Marker> outletsToMarkerAssociation in
                _outletsToMarkerAssociations)
            {
                if (!outletsToMarkerAssociation.Key.IsAvailable)
                {
                    continue;
                }
                Location outletLocation = new Location("");
                outletLocation.Latitude = outletsToMarkerAssociation.Key.Latitude;
                outletLocation.Longitude = outletsToMarkerAssociation.Key.Longitude;
                if (e.Location.DistanceTo(outletLocation) < DistanceToActivateAutoSelection)
                {
                    _map.AnimateCamera(
                        CameraUpdateFactory.NewLatLngZoom(
                            new LatLng(outletLocation.Latitude, outletLocation.Longitude),
                            PrefferedZoomLevel),
                        new MarkerClickCallback(this, outletsToMarkerAssociation.Value));
                    return;
                }
            }
        }

        private bool AddMarkersToMap(GoogleMap googleMap)
        {
            // One bitmap is decoded and shared by all markers, then recycled once every marker has
            // been added.
            Bitmap markerBitmap = BitmapFactory.DecodeResource(Resources, Resource.Drawable.digitalOrderMarker);
            List<DOOutlet> outlets = _process.Outlets;
            // A null outlet list returns false without touching the map, so the earlier markers
            // stay.
            if (outlets == null)
            {
                return false;
            }
            // Both the dictionary and the map are cleared first so that repeated calls do not
            // duplicate markers; Add throws if the same outlet appears twice in the list.
            _outletsToMarkerAssociations.Clear();
            googleMap.Clear();

            foreach (DOOutlet outlet in outlets)
            {
                BitmapDescriptor customMarker = BitmapDescriptorFactory.FromBitmap(markerBitmap);

                MarkerOptions markerOptions =
                    new MarkerOptions().SetPosition(new LatLng(outlet.Latitude, outlet.Longitude))
                                       .SetIcon(customMarker)
                                       .SetTitle(outlet.Name);
                if (!outlet.IsAvailable)
                {
                    // Unavailable outlets are still clickable but are drawn at 40% opacity.
                    markerOptions.SetAlpha(0.4f);
                }
                Marker marker = googleMap.AddMarker(markerOptions);
                _outletsToMarkerAssociations.Add(outlet, marker);
                // Every outlet, available or not, extends the bounds used to fit the camera.
                _latLngBounds.Include(new LatLng(outlet.Latitude, outlet.Longitude));
            }

            markerBitmap.Recycle();
            return true;
        }

        /// <summary>
        /// Runs the marker selection once an auto-selection camera move finishes; the fragment is
        /// held weakly so that a pending animation does not keep it alive, and a cancelled move
        /// selects nothing.
        /// </summary>
        class MarkerClickCallback : Java.Lang.Object, GoogleMap.ICancelableCallback
        {
            private WeakReference<TakeoutProcessInitialFragment> _fragment;
            private Marker _marker;

            public MarkerClickCallback(TakeoutProcessInitialFragment fragment, Marker marker)
            {
                _fragment = new WeakReference<TakeoutProcessInitialFragment>(fragment);
                _marker = marker;
            }

            public void OnCancel()
            {
            }

            public void OnFinish()
            {
                TakeoutProcessInitialFragment fragment;
                if (_fragment.TryGetTarget(out fragment))
                {
                    fragment.MapOnMarkerClick(_marker);
                }
            }
        }

        private void MapOnMarkerClick(Marker marker)
        {
            marker.ShowInfoWindow();
            Projection projection = _map.Projection;
            // The marker's screen point is captured before the camera moves, because
            // ShowBottomView scrolls relative to it.
            _clickedMarkerPoint = projection.ToScreenLocation(marker.Position);
            foreach (KeyValuePair<DOOutlet, Marker> outletsToMarkerAssociation in
                _outletsToMarkerAssociations)
            {
                // Linear lookup by marker equality; if nothing matches, _selectedOutlet keeps its
                // earlier value.
                if (outletsToMarkerAssociation.Value.Equals(marker))
                {
                    _selectedOutlet = outletsToMarkerAssociation.Key;
                    break;
                }
            }
            if (_selectedOutlet != null)
            {
                ShowBottomView();
            }
        }

        public void ShowBottomView()
        {
            View.FindViewById(Resource.Id.bottomButtonLayout).Measure(0, 0);
            View.FindViewById(Resource.Id.bottomInfoLayout).Visibility = ViewStates.Visible;
            // Scrolls so the marker ends up centred horizontally and one third of the way down the
            // map view; for example, a 600x900 map with the marker at (400,700) gives an offset of
            // 300 and a scroll of (100,400), so the marker lands at (300,300).
            int verticalOffset = (int)(_mapFragment.View.Height * 1 / 3.0);
            int yToCamera = _clickedMarkerPoint.Y - verticalOffset;
            int xToCamera = _clickedMarkerPoint.X - (_mapFragment.View.Width / 2);
            _map.AnimateCamera(CameraUpdateFactory.ScrollBy(xToCamera, yToCamera));

            Typeface iconTypeface = FontsLoader.LoadTypeface(Activity, "icon_fonts.ttf");
            if (_selectedOutlet.Name != null)
            {
                View.FindViewById<TextView>(Resource.Id.nameLabel).Text = _selectedOutlet.Name;
            }

            if (_selectedOutlet.Address != null)
            {
                View.FindViewById<TextView>(Resource.Id.addressLabel).Text = _selectedOutlet.Address;
            }

            ViewGroup linearlayoutForPhone = View.FindViewById<ViewGroup>(Resource.Id.phoneContactsLayout);
            // Old rows are removed first because the same panel is refilled on each selection.
            linearlayoutForPhone.RemoveAllViews();
            if (_selectedOutlet.Phones.Count > 0)
            {
                linearlayoutForPhone.Visibility = ViewStates.Visible;
                for (int phoneIndex = 0; phoneIndex < _selectedOutlet.Phones.Count; phoneIndex++)
                {
                    ViewGroup phoneLayout =
                        LayoutInflater.From(Activity).Inflate(Resource.Layout.digitalordering_contact_item,
                                                              linearlayoutForPhone, false) as ViewGroup;
                    TextView phoneIcon = phoneLayout.FindViewById<TextView>(Resource.Id.icon);
                    phoneIcon.SetTypeface(iconTypeface, TypefaceStyle.Normal);
                    phoneIcon.Text = "J";

                    TextView phoneLabel = phoneLayout.FindViewById<TextView>(Resource.Id.contact);
                    phoneLabel.Text = "";
                    Phone phone = _selectedOutlet.Phones[phoneIndex];
                    // Each number except the last gets a trailing newline; the call span covers
                    // only the displayed number's characters, never that newline.
                    string linkText = phone.PhoneToShow + (phoneIndex == _selectedOutlet.Phones.Count - 1 ? "" : "\n");
                    SpannableString ss = new SpannableString(linkText);
                    ss.SetSpan(new MapWithMarkersActivity.CallSpan(phone.PhoneToCall), 0,
                        phone.PhoneToShow.Length,
                        SpanTypes.Composing);
                    phoneLabel.Append(ss);
                    // LinkMovementMethod makes the span react to taps; it is set at most once per
                    // label and only when links are clickable.
                    if (!(phoneLabel.MovementMethod is LinkMovementMethod) && phoneLabel.LinksClickable)
                    {
                        phoneLabel.MovementMethod = LinkMovementMethod.Instance;
                    }
                    linearlayoutForPhone.AddView(phoneLayout);
                }
            }
            else
            {
                linearlayoutForPhone.Visibility = ViewStates.Gone;
            }

            ViewGroup workingHoursLayout = View.FindViewById<ViewGroup>(Resource.Id.workingHoursLayout);
            if (_selectedOutlet.IsAvailable)
            {
                _bottomButton.Visibility = ViewStates.Visible;
                string workingHoursException;
                // IsOrderingAvailable also yields exception text shown under the opening hours;
                // the button offers ordering when ordering is possible now and menu viewing
                // otherwise.
                _bottomButton.ActionText.Text = _selectedOutlet.IsOrderingAvailable(out workingHoursException) ? I18N.MAKE_AN_ORDER : I18N.VIEW_MENU;
                workingHoursLayout.RemoveAllViews();

                // The hours row is built only when the opening hours have non-blank text, and the
                // exception line is shown only when its text is non-empty.
                if (!string.IsNullOrWhiteSpace(_selectedOutlet.OpeningHours))
                {
                    workingHoursLayout.Visibility = ViewStates.Visible;
                    ViewGroup workingHoursItem =
                        LayoutInflater.From(Activity).Inflate(Resource.Layout.digitalordering_working_hours_item,
                                                              linearlayoutForPhone, false) as ViewGroup;
                    TextView workingHoursIcon = workingHoursItem.FindViewById<TextView>(Resource.Id.icon);
                    workingHoursIcon.SetTypeface(iconTypeface, TypefaceStyle.Normal);
                    workingHoursIcon.Text = "I";

                    TextView workingHoursLabel = workingHoursItem.FindViewById<TextView>(Resource.Id.workingHours);
                    workingHoursLabel.Text = _selectedOutlet.OpeningHours;

                    TextView workingHoursExceptionLabel =
                        workingHoursItem.FindViewById<TextView>(Resource.Id.workingHoursException);
                    if (string.IsNullOrEmpty(workingHoursException))
                    {
                        workingHoursExceptionLabel.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        workingHoursExceptionLabel.Visibility = ViewStates.Visible;
                        workingHoursExceptionLabel.Text = workingHoursException;
                    }

                    workingHoursLayout.AddView(workingHoursItem);
                }
                else
                {
                    workingHoursLayout.Visibility = ViewStates.Gone;
                }

                _bottomButton.SetAvailableButton();
            }
            else
            {
                // For an unavailable outlet the hours are hidden and the button is blocked with a
                // message.
                workingHoursLayout.Visibility = ViewStates.Gone;
                _bottomButton.BlockButtonWithText(I18N.ORDERING_NOT_AVAILABLE_THIS_AREA);
            }
        }
        /// <summary>
        /// List used when Play services are missing; tapping a row starts the process for that
        /// row's outlet directly, without the map panel.
        /// </summary>
        public class SearchAdapter : RecyclerView.Adapter, View.IOnClickListener
        {
            private List<DOOutlet> _foundPlaces;
            private Typeface _typeface;
            private DOProcess _process;

            public class ViewHolder : RecyclerView.ViewHolder
            {
                public TextView firstLineAddress;
                public TextView secondLineAddress;
                public TextView icon;

                public ViewHolder(View itemView) : base(itemView)
                {
                    firstLineAddress = itemView.FindViewById<TextView>(Resource.Id.firstLineAddress);
                    secondLineAddress = itemView.FindViewById<TextView>(Resource.Id.secondLineAddress);
                    icon = itemView.FindViewById<TextView>(Resource.Id.icon);
                }
            }

            public SearchAdapter(DOProcess process, Context context)
            {
                _foundPlaces = process.Outlets;
                _process = process;
                _typeface = FontsLoader.LoadTypeface(context, "icon_fonts.ttf");
            }

            public void Update(List<DOOutlet> places)
            {
                // Replaces the shown list and redraws every row.
                _foundPlaces = places;
                NotifyDataSetChanged();
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return new DeliveryProcessInitialFragment.SearchAdapter.ViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PickUpOutletChooserItem, parent, false));
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                DeliveryProcessInitialFragment.SearchAdapter.ViewHolder viewHolder = holder as DeliveryProcessInitialFragment.SearchAdapter.ViewHolder;
                ///save identifier for ordering
                viewHolder.ItemView.SetTag(Resource.Id.searchIdentifier, _foundPlaces[position].Id);
                viewHolder.ItemView.SetOnClickListener(this);

                // An address of exactly four comma parts is spread over two lines, with the pairs
                // joined without a separator; for example, "A, B, C, D" gives "A B" and " C D".
                // Any other count puts the full address on the first line and leaves the second
                // empty.
                string[] addresses = (_foundPlaces[position].Address ?? "").Split(',');
                string firstLine = addresses.Length == 4 ? addresses[0] + addresses[1] : _foundPlaces[position].Address;
                string secondLine = addresses.Length == 4 ? addresses[2] + addresses[3] : "";

                viewHolder.FirstLineAddress.Text = firstLine;
                viewHolder.SecondLineAddress.Text = secondLine;

                viewHolder.Icon.SetTypeface(_typeface, TypefaceStyle.Normal);
                viewHolder.Icon.Text = "K";
            }

            public override int ItemCount => _foundPlaces.Count;

            public void OnClick(View v)
            {
                if (v.Id == Resource.Id.foundPlaceItemLayout)
                {
                    // Only clicks on views with that id are handled; the tag set in
                    // OnBindViewHolder is turned back into the outlet id through its string form.
                    int outletId = Convert.ToInt32(v.GetTag(Resource.Id.searchIdentifier).ToString());
                    _process.SelectProcess(outletId);
                }
            }
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public void OnConnected(Bundle connectionHint)
        {
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            // Once a resolution or error dialog has been started, later failures return here.
            if (_mResolvingError)
            {
                return;
            }
            if (result.HasResolution)
            {
                try
                {
                    // The flag is set before the resolution starts, so it stays set even if
                    // starting throws.
                    _mResolvingError = true;
                    result.StartResolutionForResult(Activity, RequestResolveError);
                }
                catch (IntentSender.SendIntentException)
                {
                }
            }
            else
            {
                // Without a resolution, the Play services error dialog is wrapped in a
                // SupportErrorDialogFragment so that the fragment manager shows and manages it.
                SupportErrorDialogFragment.NewInstance(
                    GoogleApiAvailability.Instance.GetErrorDialog(Activity, result.ErrorCode,
                                                                  RequestResolveError)).Show(Activity.SupportFragmentManager, "SEDF");
                _mResolvingError = true;
            }
        }
    }
}
