/*
 * Shows a dialog that asks the user to confirm a city, or to pick one from a searchable list of
 * districts. On first launch, OnStart waits 3 seconds and checks the location permission, then
 * connects a GoogleApiClient. OnConnected calls DetectLocation, which passes the last known
 * coordinates to LpBackend together with the message. A denied permission, a failed connection or
 * a missing fix calls ShowFullDistrictsList instead. That method replaces the confirmation view
 * with the list, built by FeaturedArrayAdapter. The chosen name is kept in _selectedCity for
 * GetSelectedAnswer, and _startId stops delayed callbacks from running after OnStop.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using TorriDor;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using Frontend.Helpers;
using Android.Gms.Common.Apis;
using Android.Support.V4.Content;
using Android.Content;
using Android.Locations;
using Android.Gms.Location;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Text;
using Android.Content.Res;
using Android.Util;
using Android.Text.Method;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace Frontend.Fragments
{
	public class SmartSelectCityDialogFragment : BaseDialogFragment, ISmartSelectCityMessage, 
		GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
	{
		private DistictSelectorMessage _message;
		private Android.Widget.TextView progressText;
		private Android.Views.View progressCircle;
		/// <summary>
		/// Created only on the first-launch path of OnStart, so it stays null on other launches;
		/// OnStop disconnects it when it exists.
		/// </summary>
		private GoogleApiClient _googleApiClient;

		private ViewGroup _container;
		private LayoutInflater _inflater;
		/// <summary>
		/// Once true, the confirmation view has been replaced for good: later location results and
		/// second list requests are ignored.
		/// </summary>
		private bool _fullViewIsShowing = false;

		private string _selectedCity;
		/// <summary>
		/// Generation counter: OnStart captures a new value and OnStop bumps it, so callbacks
		/// queued by an earlier start see a mismatch and return.
		/// </summary>
		private int _startId;

		/// <summary>
		/// The ids go into the arguments bundle so they survive fragment recreation;
		/// OnCreateDialogView reads MESSAGE_ID back.
		/// </summary>
		public static SmartSelectCityDialogFragment NewInstance(int dialogId, long messageId)
		{
			var fragment = new SmartSelectCityDialogFragment();
			Bundle args = new Bundle();
			args.PutInt("DIALOG_ID_BUTTON", dialogId);
			args.PutLong("MESSAGE_ID", messageId);
			fragment.Arguments = args;
			return fragment;
		}

		/// <summary>
		/// Container and inflater are kept because ShowFullDistrictsList later empties the
		/// container and inflates themed views.
		/// </summary>
		public override void OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			_container = container;
			_inflater = inflater;

			_message = LpBackend.Instance.GetMessageById(Arguments.GetLong("MESSAGE_ID")) as DistictSelectorMessage;
			if (_message != null && Activity is StartActivity)
				(Activity as StartActivity).PreventQuitingOnMinimazeDailogIsShowingNow = true;

			SetTitle(I18N.IS_AUTODETECTED_CITY_CORRECT);
			this.RootView.FindViewById<TextView>(Resource.Id.dialog_title_view).SetTextAppearance(Activity, Resource.Style.FirstLaunchTitleStyle);

			((_container.LayoutParameters as ViewGroup.MarginLayoutParams).TopMargin)
				= (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 16, Resources.DisplayMetrics);
			View view = LayoutInflater.From(Activity).Inflate(Resource.Layout.progress_bar_view, container, false);
			progressText = view.FindViewById<TextView>(Resource.Id.progressText);
			progressCircle = view.FindViewById<View>(Resource.Id.circleProgress);

			SetPositiveButton(I18N.YES, SmartSelectYesActionHandler);
			SetNegativeButton(I18N.OTHER_CITY, SmartSelectOtherActionHandler);

			// Outside first launch the current selection is shown at once by matching
			// SelectedCityId; if no district matches, the progress view stays.
			if(!_message.IsFirstLaunchMessage) 
			{
				District district = _message.Districts.FirstOrDefault(candidate => (candidate.Id == Engine.Instance.Model.SelectedCityId));
				if (district != null) 
				{
					UpdateAutoDetectionCityText(district.Name);
				}
			}

			// On first launch, Yes stays disabled until UpdateAutoDetectionCityText supplies a
			// detected name.
			if (_message.IsFirstLaunchMessage)
			{
				PositiveButton.Enabled = false;
			}

			container.AddView(view);
		}

		private void SmartSelectYesActionHandler(object sender, EventArgs eventArgs)
		{
			_message.PositiveButtonClicked(true);
		}

		/// <summary>
		/// "Other city" switches to the list without trying location detection.
		/// </summary>
		private void SmartSelectOtherActionHandler(object sender, EventArgs eventArgs)
		{
			ShowFullDistrictsList(I18N.CHOOSE_YOUR_CITY);
		}

		public override void OnStart()
		{
			base.OnStart();
			int startId = ++_startId;

			if (_message.IsFirstLaunchMessage)
			{
				(Activity as BaseActivity).Handler.PostDelayed(() => 
				{
					// Runs 3000 ms later; a stop or detach in the meantime has changed _startId or
					// cleared Activity.
					if (startId != _startId || Activity == null)
						return;
					// The first delegate builds and connects the location client; the second falls
					// back to the list with a "cannot detect" heading.
					LpBackend.Instance.Frontend.DoWithPermissionCheck(() => 
					{
						// The permission step may finish after OnStop or detach, so the generation
						// and Activity are checked again.
						if (startId != _startId || Activity == null)
							return;
						_googleApiClient = new GoogleApiClient.Builder(Activity)
							.AddConnectionCallbacks(this)
							.AddOnConnectionFailedListener(this)
							.AddApi(LocationServices.API)
							.Build();
						// Connect returns before connecting; the outcome arrives in OnConnected or
						// OnConnectionFailed.
						_googleApiClient.Connect();
					},
					() => 
					{
						if (startId != _startId || Activity == null)
							return;
						// The list is built on the UI thread because it changes views.
						Activity.RunOnUiThread(() => {
							ShowFullDistrictsList(I18N.CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST);
						});
					}, TorriDor.Utils.LpPermission.Location);
				}, 3000);
			}
		}

		public override void OnStop()
		{
			base.OnStop();
			// Invalidates any callback posted by the current OnStart.
			_startId++;

			if (_message.IsFirstLaunchMessage && _googleApiClient != null) 
			{
				_googleApiClient.Disconnect();
			}
		}

		public bool CanAutoDetectLocation()
		{
			return _googleApiClient.IsConnected;
		}

		public void DetectLocation()
		{
			// GetLastLocation gives the cached fix and can be null, for example when no fix has
			// been recorded yet.
			Android.Locations.Location location = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);
			if (location == null) 
			{
				ShowFullDistrictsList(I18N.CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST);
			}
			else 
			{
				LpBackend.Instance.OnLocationDetectedInSmartSelectCityMessage(location.Latitude, location.Longitude, _message);
			}
		}

		public bool IsLocationInPolygon(List<DistrictPolygonPoint> districtPolygonPoints, double latitude, double longitude)
		{
			var points = districtPolygonPoints.Select(point => 
			{
				return new LatLng(point.Latitude, point.Longitude);
			}).ToList();

			return IsPointInPolygon(points.ToArray(), new LatLng(latitude, longitude));
		}

		/// <summary>
		/// Even-odd ray test with the ray running toward higher latitude: every edge that spans the
		/// point's longitude and meets it above the point flips the flag. Square
		/// (0,0),(0,2),(2,2),(2,0) as (lat,lng) with point (1,1): only the edge from (2,0) to (2,2)
		/// qualifies, at latitude 2 &gt; 1, so one flip gives true. The spanning check guarantees
		/// the two longitudes differ, so the division never hits zero; an empty array gives false.
		/// </summary>
		private bool IsPointInPolygon(LatLng[] polygon, LatLng point) 
		{
			bool oddNodes = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; i++) 
			{
				if ((polygon[i].Longitude > point.Longitude) != (polygon[j].Longitude > point.Longitude) &&
				    (point.Latitude < (polygon[j].Latitude - polygon[i].Latitude) * (point.Longitude - polygon[i].Longitude) / (polygon[j].Longitude - polygon[i].Longitude) + polygon[i].Latitude) )
				{
					oddNodes = !oddNodes;
				}
				j = i;
			}
			return oddNodes;
		}

		/// <summary>
		/// Hides the spinner, enables Yes and stores the name as the answer; this is ignored once
		/// the list is showing.
		/// </summary>
		public void UpdateAutoDetectionCityText(string name)
		{
			if (_fullViewIsShowing)
				return;

			progressCircle.Visibility = ViewStates.Gone;
			progressText.Text = name;
			PositiveButton.Enabled = true;
			_selectedCity = name;
		}

		/// <summary>
		/// Builds the list view at most once per instance, with text as the header title.
		/// </summary>
		public void ShowFullDistrictsList(string text)
		{
			if (_fullViewIsShowing)
				return;

			_fullViewIsShowing = true;

			_container.RemoveAllViews();

			// Detaches the confirmation-stage handler; the replacement reports through the
			// message's own button text.
			PositiveButton.Click -= SmartSelectYesActionHandler;

			PositiveButton.Enabled = false;
			SetPositiveButton(_message.PositiveButtonText, (sender, args) => {
				_message.PositiveButtonClicked(true);
			});

			NegativeButton.Click -= SmartSelectOtherActionHandler;
			// The negative button stays hidden unless the message supplies text for it.
			NegativeButton.Visibility = ViewStates.Gone;
			if(!string.IsNullOrWhiteSpace(_message.NegativeButtonText))
			{
				NegativeButton.Visibility = ViewStates.Visible;
				SetNegativeButton(_message.NegativeButtonText, (sender, args) => 
				{
					_message.NegativeButtonClicked(true);
				});
			}

			var choiceListView = RootView.FindViewById<ListView>(Resource.Id.choice_items_list);
			choiceListView.ChoiceMode = ChoiceMode.Single;
			choiceListView.ItemClick += (sender, args) => 
			{
				// The answer is the row's displayed text, which GetView sets to the district name.
				_selectedCity = (args.View as TextView).Text;
				PositiveButton.Enabled = true;
			};

			(choiceListView.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin = 0;
			(choiceListView.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin = 0;

			// Hides the message body and the progress container so only the header and list
			// remain.
			RootView.FindViewById<ScrollView>(Resource.Id.scroll_message).Visibility = ViewStates.Gone;
			choiceListView.Visibility = ViewStates.Visible;
			_container.Visibility = ViewStates.Gone;

			ContextThemeWrapper helperDialogContext = new ContextThemeWrapper(Activity, Resource.Style.HelperDialogTheme);
			LayoutInflater helperDialogInflater = _inflater.CloneInContext(helperDialogContext);

			View topOfListView = helperDialogInflater.Inflate(Resource.Layout.smart_select_city_header, null);
			TextView headerTitle = topOfListView.FindViewById<TextView>(Resource.Id.dialog_title_view);
			View searchDivider = topOfListView.FindViewById<View>(Resource.Id.searchDivider);
			EditText searchInput = topOfListView.FindViewById<EditText>(Resource.Id.searchInput);

			TextView styledIcon = topOfListView.FindViewById<TextView>(Resource.Id.styledIcon);
			styledIcon.SetTypeface(FontsLoader.LoadTypeface(Activity, "icon_fonts.ttf"), TypefaceStyle.Normal);

			// The search block appears only for more than 10 districts, e.g. 11 shows it and 10
			// hides it.
			if (_message.Districts.Count > 10)
			{
				RootView.FindViewById(Resource.Id.searchBlock).Visibility = ViewStates.Visible;
				searchDivider.Visibility = ViewStates.Visible;
			}
			else
			{
				RootView.FindViewById(Resource.Id.searchBlock).Visibility = ViewStates.Gone;
				searchDivider.Visibility = ViewStates.Gone;
			}

			// The icon glyph switches between two characters of icon_fonts.ttf: one while the
			// search is empty, one while it holds text.
			styledIcon.Text = "t";
			headerTitle.Text = text;

			(choiceListView.Parent as ViewGroup).AddView(topOfListView, 0);

			// Starts with the sorted full list and featured styling on.
			FeaturedArrayAdapter listAdapter = new FeaturedArrayAdapter(helperDialogContext, Resource.Layout.smart_select_list_item, Android.Resource.Id.Text1, _message.GetSortedDistricts());
			choiceListView.Adapter = listAdapter;
			RootView.FindViewById(Resource.Id.choice_items_list_container).LayoutParameters.Height = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.smart_select_list_height);

			// Inflated but not attached; it goes in at index 1, under the header at index 0, only
			// while a search matches nothing.
			var notFoundView = helperDialogInflater.Inflate(Resource.Layout.smart_select_not_found_city,(choiceListView.Parent as ViewGroup), false);
			(notFoundView.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.spacing_default);
			(notFoundView.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.spacing_default);
			var notFoundText = notFoundView.FindViewById<TextView>(Resource.Id.notFoundText);
			var _colorLink = new Color(ContextCompat.GetColor(Context, Resource.Color.text_link));
			notFoundText.SetTextColor(_colorLink);
			notFoundText.SetTextSize(ComplexUnitType.Dip, 16);
			notFoundText.Text = I18N.NO_CITY_FOUND;

			// Clearing the text fires TextChanged, which restores the full list; Yes is disabled
			// because the selection no longer applies.
			styledIcon.Click += (sender, args) => 
			{
				if (searchInput.Text != "") {
					searchInput.Text = "";
					PositiveButton.Enabled = false;
					_selectedCity = "";
				}
				var imm = Activity.GetSystemService(Context.InputMethodService) as Android.Views.InputMethods.InputMethodManager;
				imm.HideSoftInputFromWindow(searchInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
			};

			// Each edit clears the choice and rebuilds the adapter, so Yes stays disabled until a
			// row is tapped again.
			searchInput.TextChanged += (sender, args) => 
			{
				PositiveButton.Enabled = false;
				_selectedCity = "";
				choiceListView.ClearChoices();
				listAdapter.Clear();
				if (!string.IsNullOrWhiteSpace(args.Text.ToString())) {
					listAdapter.IsFeaturedModeActive = false;
					foreach (District district in _message.GetSortedDistrictsBySubstring(args.Text.ToString())) {
						listAdapter.Add(district);
					}
					if(_message.GetSortedDistrictsBySubstring(args.Text.ToString()).Count == 0)
					{
						// The IndexOfChild check keeps a second not-found row from being added on
						// later empty results.
						if((choiceListView.Parent as ViewGroup).IndexOfChild(notFoundView) == -1)
						{
							(choiceListView.Parent as ViewGroup).AddView(notFoundView, 1);
						}
					}
					else if((choiceListView.Parent as ViewGroup).IndexOfChild(notFoundView) > 0)
					{
						(choiceListView.Parent as ViewGroup).RemoveView(notFoundView);
					}
					styledIcon.Text = "l";
				} else {
					// Empty or whitespace-only text restores the full list with featured styling.
					listAdapter.IsFeaturedModeActive = true;
					styledIcon.Text = "t";
					foreach (District district in _message.GetSortedDistricts()) {
						listAdapter.Add(district);
					}
					if((choiceListView.Parent as ViewGroup).IndexOfChild(notFoundView) > 0)
					{
						(choiceListView.Parent as ViewGroup).RemoveView(notFoundView);
					}
				}
			};
		}

		/// <summary>
		/// Returns null if nothing was chosen, and an empty string after a search edit or clear.
		/// </summary>
		public string GetSelectedAnswer()
		{
			try 
			{
				return _selectedCity;
			}
			catch (Exception) 
			{
				return "";
			}
		}

		/// <summary>
		/// Clears the flag that OnCreateDialogView set for StartActivity.
		/// </summary>
		public override void OnDetach()
		{
			base.OnDetach();
			if (Activity is StartActivity)
				(Activity as StartActivity).PreventQuitingOnMinimazeDailogIsShowingNow = false;
		}

		public void OnConnected(Bundle connectionHint)
		{
			DetectLocation();
		}

		public void OnConnectionSuspended(int cause)
		{
		}

		public void OnDisconnected()
		{
		}

		public void OnConnectionFailed(Android.Gms.Common.ConnectionResult result)
		{
			ShowFullDistrictsList(I18N.CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST);
		}

		public void Show()
		{
			ShowFragment();
		}

		/// <summary>
		/// Always ready, unlike SuperPointsDialogFragment, which defers to IsReadyToBeShown.
		/// </summary>
		public bool ReadyToBeShown()
		{
			return true;
		}
	}

	/// <summary>
	/// List adapter for districts that themes each row with HelperDialogTheme and gives featured
	/// districts their own style while featured mode is on.
	/// </summary>
	class FeaturedArrayAdapter : ArrayAdapter<District>
	{
		private Context _context;
		private int _resource;
		private int _textViewResourceId;
		private bool _isFeaturedModeActive;

		public FeaturedArrayAdapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
			: base(handle, transfer) { }

		public FeaturedArrayAdapter(Context context, int resource)
			: base(context, resource)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = 0;
			_isFeaturedModeActive = true;
		}
		public FeaturedArrayAdapter(Context context, int resource, int textViewResourceId)
			: base(context, resource, textViewResourceId)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = textViewResourceId;
			_isFeaturedModeActive = true;
		}

		public FeaturedArrayAdapter(Context context, int resource, District[] objects)
			: base(context, resource, objects)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = 0;
			_isFeaturedModeActive = true;
		}
		public FeaturedArrayAdapter(Context context, int resource, int textViewResourceId, District[] objects)
			: base(context, resource, textViewResourceId, objects)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = textViewResourceId;
			_isFeaturedModeActive = true;
		}

		public FeaturedArrayAdapter(Context context, int resource, IList<District> objects)
			: base(context, resource, objects)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = 0;
			_isFeaturedModeActive = true;
		}
		public FeaturedArrayAdapter(Context context, int resource, int textViewResourceId, IList<District> objects)
			: base(context, resource, textViewResourceId, objects)
		{
			_context = context;
			_resource = resource;
			_textViewResourceId = textViewResourceId;
			_isFeaturedModeActive = true;
		}

		/// <summary>
		/// Rows are inflated only when no recycled view is passed in; the text and style are set
		/// again on every bind, so a recycled row never keeps a previous row's featured style.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			View view;
			TextView text;

			if (convertView == null) {
				LayoutInflater layoutInflater = (LayoutInflater)_context.GetSystemService(Context.LayoutInflaterService);
				ContextThemeWrapper helperDialogContext = new ContextThemeWrapper(_context, Resource.Style.HelperDialogTheme);
				view = layoutInflater.CloneInContext(helperDialogContext).Inflate(_resource, parent, false);
			} else {
				view = convertView;
			}

			try {
				if (_textViewResourceId == 0) {
					//  If no custom field is assigned, assume the whole resource is a TextView
					text = (TextView) view;
				} else {
					//  Otherwise, find the TextView field within the layout
					text = (TextView) view.FindViewById(_textViewResourceId);
				}
			} catch (Java.Lang.ClassCastException ex) {
				throw new Java.Lang.IllegalStateException("ArrayAdapter requires the resource ID to be a TextView", ex);
			}

			text.Text = GetItem(position).Name;

			// The search handler turns featured mode off, so matches all use the plain style.
			if (GetItem(position).IsFeaturedDistrict() && _isFeaturedModeActive) {
				text.SetTextAppearance(parent.Context, Resource.Style.SmartSelectItemFeatured);
			} else {
				text.SetTextAppearance(parent.Context, Resource.Style.SmartSelectItem);
			}

			return view;
		}

		/// <summary>
		/// Set by the search handler before it refills the adapter; the new value applies to rows
		/// bound afterwards.
		/// </summary>
		public bool IsFeaturedModeActive
		{
			get {
				return _isFeaturedModeActive;
			}
			set {
				_isFeaturedModeActive = value;
			}
		}
	}
}
