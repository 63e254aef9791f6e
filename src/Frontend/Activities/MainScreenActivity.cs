/*
 * Shows the main screen: a two-column RecyclerView of cards supplied by LpBackend, a toolbar whose
 * home button toggles a drawer sidebar, and a hint shower bound to the list. OnCreate builds the
 * list (adapter, pool caps, pre-created view holders, layout manager), then the toolbar and the
 * sidebar. OnStart handles how the screen was entered, refreshes the adapter and starts it, and
 * OnStop stops the adapter again. OnResume carries on only while Engine is running; otherwise it
 * finishes the activity and restarts the engine.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using BackendLibrary;
using BackendLibrary.LogFolder;
using Frontend.Helpers;
using Frontend.Activities;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;
using Java.Lang;
using TorriDor;
using ZendaRia.Frontend.Helpers;
using BackendLibrary.Utils.i18n;
using TorriDor.Utils;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Blackbox;
using Frontend.Activities.Viewhelpers;
using Modules.DigitalOrdering;
using HockeyApp.Android.Metrics;
using Android.Support.V4.Widget;
using BackendLibrary.Backend.EngineFolder;

namespace Frontend.Activities
{
    [Activity(
        Theme = "@style/LPTransparentStatusBar",
        LaunchMode = LaunchMode.SingleTop,
        ScreenOrientation = ScreenOrientation.Portrait,
        Exported = true
    )]
    public class MainScreenActivity : BaseActivity
    {
        private MainScreenAdapter _mainScreenListAdapter;
        private RecyclerView _mainScreenList;
        private MainScreenGridLayoutManager _layoutManager;
        private Android.Support.V7.Widget.Toolbar _toolbar;
        private SidebarView _sidebarView;
        private DoMainScreenHintShower _doHintShower;
        public override ApplicationScreenType ScreenType => ApplicationScreenType.MainScreen;

        #region ActivityOverride methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.main_screen);
            SetupMetricsManager();
            ShowPointsAction = true;

            _mainScreenList = FindViewById<RecyclerView>(Resource.Id.main_screen_list);
            _mainScreenListAdapter = new MainScreenAdapter(this);
            // HasStableIds has to be set before SetAdapter, because RecyclerView rejects the
            // change once the adapter has registered observers.
            _mainScreenListAdapter.HasStableIds = true;
            _mainScreenList.HasFixedSize = true;
            // The pool caps are set before PutViewHoldersInRecycler fills the pool, so the
            // per-type limits already apply to the pre-created holders.
            SetupRecyclerViewPool(_mainScreenList.GetRecycledViewPool());
            _mainScreenList.SetAdapter(_mainScreenListAdapter);

            // Two spans per row; the span-size lookup asks the adapter how many spans each item
            // takes, so an item can fill one column or both.
            _layoutManager = new MainScreenGridLayoutManager(this, 2);
            _layoutManager.ScrollTopOffSet = Resources.GetDimensionPixelSize(Resource.Dimension.OfferOrCardListTopOffset);
            _layoutManager.SetSpanSizeLookup(new ApplicationCardsSpanSizeLookup(_mainScreenListAdapter));
            _mainScreenList.SetLayoutManager(_layoutManager);
            _mainScreenList.AddItemDecoration(new ApplicationCardsItemDecorator(this));

            SetBackgroundMainList();

            // Must run after the adapter is set and the pool is capped, since it creates holders
            // through the adapter against _mainScreenList.
            PutViewHoldersInRecycler();

            _doHintShower = new DoMainScreenHintShower(this, _mainScreenList);

            InitToolbar();

            var drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_for_sidebar_view);
            _sidebarView = new SidebarView(drawerLayout);
            _sidebarView.Init();

        }

        private void SetBackgroundMainList()
        {

            BitmapDrawable originalBg = ContextCompat.GetDrawable(this, Resource.Drawable.offers_or_coupons_background) as BitmapDrawable;
            // The shadowed background is used only when the drawable decodes as a bitmap taller
            // than 2 px; otherwise, including when it is not a BitmapDrawable and the cast gives
            // null, a colour resource is used.
            if (originalBg != null && originalBg.Bitmap.Height > 2)
            {
                _mainScreenList.SetBackgroundResource(Resource.Drawable.offers_or_coupons_background_with_shadow);
            }
            else
            {
                _mainScreenList.SetBackgroundResource(Resource.Color.offers_or_coupons_background_with_shadow_copy);
            }
        }

        private void InitToolbar()
        {
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // The SupportActionBar calls below act on this toolbar only once it has been installed
            // here, so this call has to come first.
            SetSupportActionBar(_toolbar);

            // The vector sidebar icon replaces the default up arrow, and taps on the home button
            // reach OnOptionsItemSelected, which toggles the sidebar.
            var indicator = Android.Support.Graphics.Drawable.VectorDrawableCompat.Create(Resources, Resource.Drawable.sidebar_icon, _toolbar.Context.Theme);

            SupportActionBar.SetHomeAsUpIndicator(indicator);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.Title = LpBackend.Instance.ApplicationName;

            SetupSizeToolBar(_toolbar);
        }

        public void SetupSizeToolBar(Android.Support.V7.Widget.Toolbar toolbar)
        {
            // From KitKat on, the toolbar is extended under the status bar: its height grows by
            // the status bar height and its top is padded by the same amount, e.g. a 168 px
            // toolbar with a 72 px status bar becomes 240 px tall with its content still 168 px
            // high below the padding.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                var statusBarHeight = this.GetStatusBarSize();
                toolbar.LayoutParameters.Height += statusBarHeight;
                toolbar.SetPadding(0, statusBarHeight, 0, 0);
                ColoredStatusBar();
            }
        }

        public void ColoredStatusBar()
        {
            var tintManager = new SystemBarTintManager(this);
            tintManager.SetStatusBarTintEnabled(true);
            tintManager.SetTintColor(ContextCompat.GetColor(this, Resource.Color.lp_main));
        }

        private void SetupRecyclerViewPool(RecyclerView.RecycledViewPool recycler)
        {
            // Caps how many detached holders of each view type the pool keeps; the view types are
            // these resource ids, the same values that GetViewIdByMainScreenElementType returns
            // and that are passed to CreateViewHolder.
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_mobile_payment_card, 1);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_loyalty_cards_card, 1);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_wallet_card, 10);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_loyalty_card_card, 4);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_scanned_card_card, 10);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_card_validation_card, 16);
            recycler.SetMaxRecycledViews(Resource.Id.card_validation_numeric_view, 30);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_scanned_card_card_simple_barcode, 30);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_promo_code_card, 30);
            recycler.SetMaxRecycledViews(Resource.Id.main_screen_digital_ordering_card, 1);
        }

        private void PutViewHoldersInRecycler()
        {
            // Pre-creates holders for at most the first 30 backend cards, so the first layout can
            // take them from the pool instead of inflating new ones.
            var mainScreenElements = LpBackend.Instance.GetMainScreenCards().Take(30);

            // Used heap in KB (total minus free memory, divided by 1024), taken before and after
            // the loop to log what the pre-creation cost.
            var before = (int)((Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory()) / 1024);
            foreach (var mainScreenElement in mainScreenElements)
            {
                RecyclerView.ViewHolder viewHolder = null;

                var id = _mainScreenListAdapter.GetViewIdByMainScreenElementType(mainScreenElement.GetScreenCardType(ApplicationScreenType.MainScreen));
                // An id of -1 means no view type matches the card's type, so no holder is created
                // for it.
                if (id != -1)
                {
                    viewHolder = (RecyclerView.ViewHolder)_mainScreenListAdapter.CreateViewHolder(_mainScreenList, id);
                    // When a type's pool is already at its cap, the pool drops the extra holder.
                    _mainScreenList.GetRecycledViewPool().PutRecycledView(viewHolder);
                }
            }

            var after = (int)((Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory()) / 1024);
            Android.Util.Log.Debug("[XX]", (after - before) + " kb of ram used, and for all " + after);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;

            // Android.Resource.Id.Home is the toolbar's home button, which shows the sidebar icon
            // set in InitToolbar.
            if (itemId == Android.Resource.Id.Home)
            {
                _sidebarView.Toggle();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public enum EntringType
        {
            Default,
            FromSpecialCardValidationScreen,
            FromCardValidationScreen
        }

        EntringType _entringType;

        protected override void OnStart()
        {
            base.OnStart();

            Android.Util.Log.Error("[IPL]", "Continue executing OnPostCreate()");
            // A missing extra reads as 0, which is EntringType.Default, so a plain launch takes no
            // branch below.
            _entringType = (EntringType)Intent.GetIntExtra("SCREEN_ENTRING_TYPE", default(int));

            switch (_entringType)
            {
                case EntringType.FromSpecialCardValidationScreen:
                    // Only a return from the special card validation screen notifies the backend;
                    // FromCardValidationScreen needs no action here.
                    LpBackend.Instance.OnExitFromBonusCardValidationScreen();
                    break;
                case EntringType.FromCardValidationScreen:
                    break;
            }

            _entringType = EntringType.Default;

            // The list is refreshed every time the screen becomes visible, before the adapter's
            // own OnStart runs; OnStop stops the adapter again.
            _mainScreenListAdapter.Update(-1);

            _mainScreenListAdapter.OnStart();
        }

        protected override void OnStop()
        {
            base.OnStop();
            _mainScreenListAdapter.OnStop();
        }

        protected override void OnContentUpdated(Bundle bundle)
        {
            // The base method receives null rather than the incoming bundle.
            base.OnContentUpdated(null);

            int updateType = -1;

            // With a null bundle or no UPDATE_TYPE, updateType stays -1 and the method returns
            // below, so the OnContentUpdated(null) call in OnResume does only the base work.
            if (bundle != null && bundle.ContainsKey("UPDATE_TYPE"))
            {
                updateType = bundle.GetInt("UPDATE_TYPE");
            }

            if ((updateType != Consts.UpdateScreen) && (updateType != Consts.UpdatePreviewImage))
            {
                return;
            }

            var cardId = bundle.GetInt("CARD_ID");
            // An update that names a card the adapter has not loaded is ignored; an update without
            // CARD_ID refreshes the whole list.
            if (bundle != null && bundle.ContainsKey("CARD_ID") && !_mainScreenListAdapter.LoadedCardIds.Contains(cardId))
            {
                return;
            }

            _mainScreenListAdapter.Update(-1);
        }

        public override void UpdatePoints()
        {
            base.UpdatePoints();

            // RunOnUiThread keeps the sidebar's view changes on the UI thread, whichever thread
            // calls UpdatePoints.
            RunOnUiThread(() =>
            {
                _sidebarView.UpdatePoints();
            });
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Everything in this branch relies on the running engine; otherwise the activity
            // finishes itself and Engine.Instance.Restart is called.
            if(Engine.IsRunning())
            {
                GcmRegisterIfNeeded();
                GetKeyHash();
                LpBackend.Instance.OnMainScreenOpened();

                SupportActionBar.Title = LpBackend.Instance.ApplicationName;

                OnContentUpdated(null);

                _sidebarView.OnResume();
                LpFrontend.DumpMemory();
            }
            else
            {
                this.Finish();
                Engine.Instance.Restart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops the hint's automatic scrolling while the screen is paused.
            _doHintShower.ResetAutoScrolling();
        }

        public void ShowDoHintOnMainScreen()
        {
            _doHintShower.ShowDoHintFragment();
        }

        public void ScrollToTop()
        {
            _mainScreenList.ScrollToPosition(0);
        }

        #endregion

        private void GcmRegisterIfNeeded()
        {
            // Registration runs only while LpBackend has no device token; once a token is stored,
            // every later resume returns here.
            if (!(string.IsNullOrEmpty(LpBackend.Instance.DeviceToken)))
            {
                return;
            }

            try
            {
                // Push registration needs both the com.google.android.gsf package and Play
                // Services reporting Success; otherwise a warning is logged and no service is
                // started.
                if (!this.IsPackageInstalled("com.google.android.gsf")
                   || Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) != Android.Gms.Common.ConnectionResult.Success)
                {
                    LpLogger.LOG_W("Google Play Services are not installed on device. Push service will not work.");

                    return;
                }
            }
            catch (Java.Lang.Exception e)
            {
                // Errors from these checks are logged and registration is skipped for this resume;
                // the next OnResume tries again while the token is still empty.
                LpLogger.LOG_W("Got an error trying to check weither is device compatible with GCM Service. " + e);
                return;
            }

            var intent = new Intent(this, typeof(GcmRegistrationIntentService));
            StartService(intent);
        }

        public override void OnBackPressed()
        {
            // The default back handling runs only when the sidebar's OnBackPressed returns true.
            if (_sidebarView.OnBackPressed())
            {
                base.OnBackPressed();
            }
        }

        private void SetupMetricsManager()
        {
            // Registers the HockeyApp metrics manager for the application; OnCreate calls this
            // once.
            MetricsManager.Register(Application, "<HOCKEYAPP_APP_ID>");
        }
    }
}
