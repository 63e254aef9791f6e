/*
 * Base class for the app's screens: it prepares the action bar and a points view for the top bar,
 * and routes backend UI messages to virtual hooks that subclasses override. A MessageHandler reads
 * each message's Arg1 and calls the matching hook, for example OnContentUpdated,
 * ShowProgressDialog or OnGooglePlayUserRecoverableError. Runtime permission requests go through
 * one PermissionChecker per permission string, held until the checker reports completion. Images
 * are decoded off the UI thread, and each view that receives one is registered with a
 * DrawableCleaner that is released in OnDestroy. The _canShowDialog flag is set true by OnStart,
 * OnResume, OnNewIntent and permission results, and set false once the instance state has been
 * saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Gms.Common;
using Android.Util;
using Android.Webkit;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.UserInterface;
using BackendLibrary.UtilsFolder;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using Frontend.Utils.Screencontroller;
using Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat;
using HockeyApp.Android;
using TorriDor.Configuration;
using Utils.WebHelpers;
using static BackendLibrary.UserInterface.IOnProgressBarUpdated;
using static Frontend.Helpers.Consts;
using Handler = Android.OS.Handler;
using Message = Android.OS.Message;
using File = Java.IO.File;
using PermissionChecker = Frontend.Helpers.PermissionChecker;

namespace Frontend.Activities
{
	public abstract class BaseActivity : LifeCycleDispatchActivity,
										 IOnDoSensitiveActionResult,
										 IScreenType
	{
		public const				string					ApplicationScreenTypeTag			= "APPLICATION_SCREEN_TYPE";
		public const				int						AnimationDurationShort				= 250;
		public const				int						AndroidMinsdkLevelToAnimate			= 14;

		/// <summary>
		/// Pending permission checkers keyed by permission string, so at most one request per
		/// permission is in flight; entries are removed by OnSensitiveActionCompleted.
		/// </summary>
		private readonly			Dictionary<string, PermissionChecker> _checkers				= new Dictionary<string, PermissionChecker>();

		private						ScreenActionDelegator	_actionDelegator;
		/// <summary>
		/// Created in OnCreate and created again in every OnResume, so code that reads Handler gets
		/// the instance from the latest resume.
		/// </summary>
		private						Handler					_handler;
		protected					View					TopPointsView;
		private						TextView				_topPointsTextView;
		protected					bool					ShowCartAction;
		protected					bool					ShowPointsAction;
		private						string					_facegroupId;
		private						int						_facebookCardId;
		private                     ProgressDialog			_progressDialog;

		protected					bool					_canShowDialog;

		private						DrawableCleaner			_drawableCleaner;

		/// <summary>
		/// Taken from the launching intent's extra under ApplicationScreenTypeTag; it is 0 when the
		/// intent or the extra is absent.
		/// </summary>
		protected					ApplicationScreenType	IntentApplicaitonScreenType;

		public	abstract			ApplicationScreenType	ScreenType					{ get; }

		static BaseActivity()
		{
			// Runs once for the type, before any screen is created, so every subclass can load
			// vector drawables from resources through the compat delegate.
			AppCompatDelegate.CompatVectorFromResourcesEnabled = true;
		}

		protected void SetDestroyableObj(DrawableCleaner.IDestroyable destroyable)
		{
			// Only valid after OnCreate, because _drawableCleaner is created there.
			_drawableCleaner.AdditionalDestroy = destroyable;
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			_actionDelegator					= new ScreenActionDelegator(this);
			_drawableCleaner					= new DrawableCleaner();

			// Must run after base.OnCreate so that Intent is available; a missing extra falls back
			// to 0, which is cast straight to the enum.
			IntentApplicaitonScreenType = (ApplicationScreenType)(Intent != null ? Intent.GetIntExtra(ApplicationScreenTypeTag, 0) : 0);

			_handler						= new MessageHandler(this);
			_canShowDialog					= true;

			if (SupportActionBar != null)
			{
				SupportActionBar.SetIcon(new ColorDrawable(Color.Transparent));
				SupportActionBar.Title = "";
			}

			// Both flags are reset after base.OnCreate, so a subclass has to set them after
			// calling this method and before the options menu is built.
			ShowPointsAction					= false;
			ShowCartAction						= false;

			InflatePointsView();

			if (Engine.Instance.MessageCenter != null)
			{
				Engine.Instance.MessageCenter.IsMessageShowing = false;
			}

		}

		protected virtual void InflatePointsView()
		{
			// The view is inflated with the action bar's themed context so that it matches the top
			// bar's styling; with no action bar, the activity itself is used.
			Context themedContext = (SupportActionBar != null ?
				SupportActionBar.ThemedContext : this);

			// The view is inflated without a parent; OnCreateOptionsMenu later attaches it as the
			// action view of the points menu item.
			TopPointsView							= LayoutInflater.From(themedContext).Inflate(Resource.Layout.v_topbar_points, null, false);
			_topPointsTextView						= TopPointsView.FindViewById<TextView>(Resource.Id.tv_topbar_points);
		}

		protected override void OnNewIntent(Intent intent)
		{
			base.OnNewIntent(intent);

			_canShowDialog							= true;
			// The new intent is handed to the ScreenActionDelegator instead of replacing the
			// activity's stored Intent.
			_actionDelegator.DoIntent(intent);
		}

		protected override void OnStart()
		{
			base.OnStart();
			_canShowDialog							= true;
		}

		protected override void OnResume()
		{
			base.OnResume();
			_canShowDialog							= true;
			// The handler is created again on every resume, and the points text is refreshed
			// because it may have changed while the screen was in the background.
			_handler								= new MessageHandler(this);
			UpdatePoints();

			Log.Debug("[BMP]", "Used mem: " + (Java.Lang.Runtime.GetRuntime().TotalMemory() - Java.Lang.Runtime.GetRuntime().FreeMemory()));

			LpBackend.Instance.OnScreenNavigatedForGoogleAnalytics(0);

			Tracking.StartUsage(this);
		}

		protected override void OnPause()
		{
			// Usage tracking stops before base.OnPause, pairing with the StartUsage call at the
			// end of OnResume.
			Tracking.StopUsage(this);
			base.OnPause();
		}

		protected override void OnSaveInstanceState(Bundle outState)
		{
			// Set false before the base saves state, so CanShowDialog reports false from then
			// until one of the start or resume callbacks sets it true again.
			_canShowDialog = false;

			base.OnSaveInstanceState(outState);
		}

		protected override void OnDestroy()
		{
			// Drawables are released before the base teardown; a bad window token thrown by
			// base.OnDestroy is only logged, so destruction does not crash.
			_drawableCleaner.OnDestroy();

			try
			{
				base.OnDestroy();
			}
			catch (WindowManagerBadTokenException exception)
			{
				LpLogger.LOG_E("BaseActivity OnDestroy", exception, null);
			}
		}


		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.m_base, menu);

			// The cart item is hidden first and then set again from ShowCartAction below, so its
			// final visibility depends only on that flag.
			menu.FindItem(Resource.Id.m_topbar_cart).SetVisible(false);

			menu.FindItem(Resource.Id.m_topbar_points).SetActionView(TopPointsView);
			// Points are shown only when the subclass asked for them and the
			// "hide_points_everywhere" feature is not active; UpdatePoints applies the same
			// condition.
			menu.FindItem(Resource.Id.m_topbar_points).SetVisible(!LpBackend.Instance.IsFeatureActive("hide_points_everywhere") && ShowPointsAction);
			menu.FindItem(Resource.Id.m_topbar_cart).SetVisible(ShowCartAction);
			menu.FindItem(Resource.Id.m_topbar_support).SetVisible(false);

			return base.OnCreateOptionsMenu(menu);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			// The action bar's home/up button acts like the hardware back button.
			if (item.ItemId == Android.Resource.Id.Home)
			{
				OnBackPressed();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		protected void SetPoints(string points)
		{
			// Posted to the UI thread so SetPoints can be called from any thread; a null text view
			// is skipped.
			RunOnUiThread(() => {
				if (_topPointsTextView != null)
				{
					_topPointsTextView.Text = points;
				}
			});
		}

		public virtual void UpdatePoints()
		{
			if (ShowPointsAction && !LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
			{
				SetPoints(LpBackend.Instance.Points.ToString());
			}
		}

		/// <summary>
		/// Called by MessageHandler with a bundle that carries "UPDATE_TYPE" and, for some message
		/// types, "CARD_ID" or "SECTION_ID"; the base version only refreshes the points.
		/// </summary>
		protected virtual void OnContentUpdated(Bundle param = null)
		{
			UpdatePoints();
		}

		protected virtual void OnEditTextError(string error, TextFieldErrorType type)
		{

		}

		protected virtual void OnProgressBarUpdated(int progressValue)
		{
		}

		public void DoSensitiveAction(string permission, string textToExplain, Action sensetiveAction, Action actionOnPermissionDenied)
		{
			// A second request for a permission that is still pending is silently ignored,
			// including its actions, until the first checker completes.
			if (_checkers.ContainsKey(permission))
			{
				return;
			}

			var checker								= new PermissionChecker(this, permission, textToExplain, sensetiveAction, actionOnPermissionDenied);
			_checkers.Add(permission, checker);
			checker.DoTheSensetiveAction();
		}

		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			_canShowDialog = true;

			if (permissions == null || permissions.Length == 0)
			{
				// An empty or null permission list gives no key for the lookup, so the result goes
				// to every pending checker. The values are copied first so that a checker which
				// removes itself through OnSensitiveActionCompleted does not change the dictionary
				// during enumeration.
				foreach (var checker in _checkers.Values.ToList())
				{
					checker.OnRequestPermissionsResult(this, requestCode, permissions, grantResults);
				}
				return;
			}

			// Only the first permission in the result is used to find the checker; results for
			// unknown permissions are dropped.
			if (!_checkers.ContainsKey(permissions[0]))
			{
				return;
			}

			var permission							= permissions[0];
			_checkers[permission].OnRequestPermissionsResult(this, requestCode, permissions, grantResults);
		}

		public void OnSensitiveActionCompleted(PermissionChecker checker)
		{
			_checkers.Remove(checker.PermissionString);
		}

		public void LoadLPImage(View view, LPImage lpImage, ImageTypesToLoad type = ImageTypesToLoad.ImageView)
		{
			// Images that are not loaded yet are skipped without any callback.
			if (!lpImage.IsLoaded())
			{
				return;
			}

			byte[] imageBytes = lpImage.Image;
			LoadImage(view, imageBytes, type);
		}

		public async void LoadImage(View view, byte[] image, ImageTypesToLoad type = ImageTypesToLoad.ImageView)
		{
			try
			{
				// The view is unregistered before decoding and registered again after its new
				// image is set, so the cleaner tracks each view only while it holds a decoded
				// bitmap.
				_drawableCleaner.RemoveView(view);

				var bitmap = await Task.Run(() => {
					// Decoding runs on a worker thread; the QR flag is true only for
					// ImageTypesToLoad.QRcode. The code after the await sets the view on the
					// captured context.
					return FastBitmapCache.ConvertBytesToBitmap(image, ImageTypesToLoad.QRcode.Equals(type));
				});

				if (bitmap == null)
				{
					LpLogger.LOG_E("Got null bitmap after decoding byte array");
					return;
				}

				// BackgroundImage sets the view background; every other type expects an ImageView.
				// Any exception, including one from a view of the wrong type, is only logged.
				if (ImageTypesToLoad.BackgroundImage.Equals(type))
				{
					view.SetBackground(new BitmapDrawable(bitmap));
				}
				else
				{
					(view as ImageView).SetImageBitmap(bitmap);
				}

				_drawableCleaner.AddView(view);
			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Error while creating image." + e);
			}
		}

		public void OnGooglePlayUserRecoverableError(int connectionStatusCode)
		{
			try
			{
				// 10600 is passed as the request code for the resolution dialog; a null dialog
				// means Google Play Services has nothing to show for this status code.
				var errorDialog										= GoogleApiAvailability.Instance.GetErrorDialog(this, connectionStatusCode, 10600);
				if (errorDialog != null)
				{
					errorDialog.Show();
				}
			}
			catch (Exception e)
			{
				LpLogger.LOG_E("Exception while showing Google Play Services error dialog", e);
			}
		}

		public void ShowProgressDialog(string text, ApplicationScreenType screenType)
		{
			// Requests tagged Server are shown by any screen; other requests are shown only by the
			// screen whose ScreenType matches.
			if (screenType != ApplicationScreenType.Server &&
				screenType != ScreenType)
			{
				return;
			}

			if (IsFinishing)
			{
				return;
			}

			// A dialog that is already showing is left as it is, so the text of a second request
			// is ignored until RemoveProgressDialog clears it.
			if (_progressDialog == null || !_progressDialog.IsShowing)
			{
				_progressDialog					= new ProgressDialog(this);
				_progressDialog.SetMessage(text);
				_progressDialog.SetCancelable(false);
				_progressDialog.Show();
			}
		}

		public void RemoveProgressDialog()
		{
			if (_progressDialog != null)
			{
				_progressDialog.Dismiss();
				_progressDialog					= null;
			}
		}

		public Handler Handler
		{
			get
			{
				return _handler;
			}
			set
			{
				_handler = value;
			}
		}

		public bool CanShowDialog
		{
			get
			{
				// Reading the property logs a warning whenever dialogs are blocked, so each failed
				// check shows up in the log.
				if (_canShowDialog == false)
				{
					LpLogger.LOG_W("Can't show dialog!");
				}
				return _canShowDialog;
			}
			set
			{
				_canShowDialog = value;
			}
		}

		public void GetKeyHash()
		{
			try
			{
				var info						= PackageManager.GetPackageInfo(PackageName, PackageInfoFlags.Signatures);
				foreach (var signature in info.Signatures)
				{
					var md						= Java.Security.MessageDigest.GetInstance("SHA");
					md.Update(signature.ToByteArray());
				}
			}
			catch (Exception)
			{
			}
		}

		protected void PreventViewDoubleClick(View view)
		{
			// The view is disabled and made unclickable, then restored 500 ms later through
			// _handler; a null view is ignored.
			if (view != null)
			{
				view.Enabled					= false;
				view.Clickable					= false;
				_handler.PostDelayed(() => {
					view.Enabled					=  true;
					view.Clickable					=  true;
				}, 500);
			}
		}

		public void LikeFacebookWithNativeApp(string fullLink, string successMessage, string groupId, int id)
		{
			// The group and card ids are stored in fields because StartLikeGroup reads them rather
			// than taking parameters.
			_facegroupId = groupId;
			_facebookCardId = id;
			if (LpBackend.Instance.IsLoggedIn(SocialNetworkType.Facebook))
			{
				StartLikeGroup();
			}
			else
			{
				FacebookLoginWithApp();
			}
		}

		protected void LoadTextToDetailsView(string text, string title, WebView webView)
		{
			var linksColor = new Color(ContextCompat.GetColor(this, Resource.Color.sapphire_40_paletteColor));
			string rgbaColor = HtmlHelper.GetRgbaColor(linksColor);
			var colorString = "color: " + rgbaColor;

			// The margin is the dimension's pixel size times 1 on screens wider than 480 px and
			// times 3 otherwise. For example, a 10 px dimension gives "margin:10px" at 720 px wide
			// and "margin:30px" at 480 px wide.
			var paragraphStyle =
				"style='margin:" +
					Resources.GetDimensionPixelSize(Resource.Dimension.dl_mainText_insideMargin) *
						(BackendLibrary.LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx() > 480 ? 1 : 3)
				+
				"px;padding:0;'";

			// Title and text are inserted as raw HTML and share the link color; the helper then
			// colors links, applies the paragraph style and wraps the result in an HTML document.
			var htmlHelper = new HtmlHelper("<font style='font-size: 16pt;font-family: Roboto;" + colorString + "'><p>"+title+"</p></font>" +
			                           "<font style='font-size: 10pt;font-family: Roboto;line-height: 1.6;" + colorString + "'>" + text + "</font>");
			htmlHelper.ColoredHtmlLinks(linksColor, paragraphStyle)
					  .WrapHtmlTag();

			LoadHtmlToWebView(htmlHelper.Html, webView);
		}

		protected void LoadHtmlToWebView(string html, WebView webView)
		{
			// Single-column layout is used only above KitKat (API 19). High render priority is set
			// only below JellyBeanMr2 (API 18). Software layering applies only to API 11 through
			// 18.
			if (Build.VERSION.SdkInt > BuildVersionCodes.Kitkat)
			{
				webView.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.SingleColumn);
			}

			// The HTML is loaded with no base URL and UTF-8 encoding, and caching is turned off.
			webView.LoadDataWithBaseURL(null, html, "text/html", "UTF-8", null);
			webView.SetBackgroundColor(Color.Transparent);

			if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr2)
			{
				webView.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
			}

			webView.Settings.CacheMode = CacheModes.NoCache;

			if (Build.VERSION.SdkInt > BuildVersionCodes.GingerbreadMr1 && Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
			{
				webView.SetLayerType(LayerType.Software, null);
			}
		}


		private void StartLikeGroup()
		{
			LpLogger.LOG_I("Will perform facebook like with native app. GID: " + _facegroupId);
			LpBackend.Instance.FacebookAccount.AddLike(new Like(_facebookCardId, _facegroupId, false, true));
			var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("fb://page/" + _facegroupId));
			try
			{
				StartActivity(intent);
			}
			catch (ActivityNotFoundException e)
			{
				LpLogger.LOG_E("No activity found to open facebook page", e);
			}
		}

		protected void PreventScreenShots()
		{
			// The secure window flag, which blocks screenshots and screen recording, is set only
			// in Release builds.
			if(Configuration.BuildMode == BuildMode.Release)
			{
				Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
			}
		}

		public void FacebookLoginWithApp()
		{
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
		}

		public void Vibrate()
		{
			// The service may be missing, so a null result skips the 100 ms vibration.
			var vibrator = GetSystemService(VibratorService) as Vibrator;
			if(vibrator != null)
			{
				vibrator.Vibrate(100);
			}
		}

		/// <summary>
		/// Each message is routed by Arg1; Arg2 means something different for each message type,
		/// such as a progress value, card id, section id, status code or display mode.
		/// </summary>
		private class MessageHandler : Handler
		{
			private readonly BaseActivity _baseActivity;

			public MessageHandler(BaseActivity baseActivity)
			{
				_baseActivity = baseActivity;
			}

			public override void HandleMessage(Message msg)
			{
				var arg1 = msg.Arg1;

				switch (arg1)
				{
					case UpdateUiMessageTypes.DisplayErrorText:
						{
							_baseActivity.OnEditTextError(msg.Data.GetString("ERROR_HIGHLIGHT_TEXT"), (TextFieldErrorType)msg.Data.GetInt("ERROR_HIGHLIGHT_TYPE"));
							break;
						}
					case UpdateUiMessageTypes.ProgressBarUpdated:
						{
							_baseActivity.OnProgressBarUpdated(msg.Arg2);
							break;
						}
					case UpdateUiMessageTypes.ShowProgressDialog:
						{
							var data = msg.Data;

							_baseActivity.ShowProgressDialog(data.GetString("PROGRESS_DIALOG_TEXT"), (ApplicationScreenType)data.GetInt("PROGRESS_DIALOG_SCREEN_TYPE"));
							break;
						}
					case UpdateUiMessageTypes.RemoveProgressDialog:
						{
							_baseActivity.RemoveProgressDialog();
							break;
						}
					case UpdateUiMessageTypes.ServerUpdated:
					case UpdateUiMessageTypes.AppUpdated:
					case UpdateUiMessageTypes.ContentUpdateError:
						{
							// Update, app-update and update-error messages only pass their type on
							// to OnContentUpdated.
							var bundle = new Bundle();
							bundle.PutInt("UPDATE_TYPE", msg.Arg1);
							_baseActivity.OnContentUpdated(bundle);
							break;
						}
					case UpdateUiMessageTypes.CardChanged:
					case UpdateUiMessageTypes.BarcodeChanged:
					case UpdateUiMessageTypes.LoyaltyCardActivation:
					case UpdateUiMessageTypes.Logout:
					case UpdateUiMessageTypes.BonusActivationIsAlreadyInProgressForError:
					case UpdateUiMessageTypes.ContentUpdateErrorWithHttpCode:
					case UpdateUiMessageTypes.CouldNotAddMoreCardsOfThatTypeError:
						{
							// For these messages Arg2 is passed on as "CARD_ID" together with the
							// update type.
							var bundle = new Bundle();
							bundle.PutInt("UPDATE_TYPE", msg.Arg1);
							bundle.PutInt("CARD_ID", msg.Arg2);
							_baseActivity.OnContentUpdated(bundle);
							break;
						}
					case UpdateUiMessageTypes.CardsNotLoaded:
						{
							var bundle = new Bundle();
							bundle.PutInt("UPDATE_TYPE", msg.Arg1);
							bundle.PutInt("SECTION_ID", msg.Arg2);
							_baseActivity.OnContentUpdated(bundle);
							break;
						}
					case UpdateUiMessageTypes.GoogleSigninNotificationWithRecoverableError:
						{
							var connectionStatusCode						= msg.Arg2;
							_baseActivity.OnGooglePlayUserRecoverableError(connectionStatusCode);
							break;
						}
					case UpdateUiMessageTypes.BonusCardValidationModalDialogDismissed:
					{
						LpBackend.Instance.OnClickedDoneButtonOnBonusCardValidationScreen();
						break;
					}
					case UpdateUiMessageTypes.ShowDigitalCodeOfBonusCardValidationTab:
					{
						// Only the validation-card screen reacts: an Arg2 of 1 shows the digital
						// code taken from msg.Obj, an Arg2 of 2 shows the QR container, and any
						// other value does nothing.
						if (_baseActivity is LoyaltyValidationCardActivity && msg.Arg2 == 1)
						{
							((LoyaltyValidationCardActivity) _baseActivity).ShowDigitalCodeContainer((string) msg.Obj);
						}

						if (_baseActivity is LoyaltyValidationCardActivity && msg.Arg2 == 2)
						{
							((LoyaltyValidationCardActivity) _baseActivity).ShowQrCodeContainer();
						}
						break;
					}
					case UpdateUiMessageTypes.ScreenUpdated:
					{
						// ScreenUpdated is accepted here so that it does not reach the default
						// branch and get logged as unknown.
						break;
					}

					default:
						{
							LpLogger.LOG_E("unknown message from backend with id: " + msg.Arg1);
							break;
						}
				}
			}
		}
	}
}
