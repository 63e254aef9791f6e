/*
 * Shows one menu position, found by the id passed in the Intent, and builds a new cart entry for
 * it that the views helper edits through its modifier controls. The Add to cart button hands that
 * entry to the engine. On success the screen closes through OnBackPressed, and the group the
 * engine reports back is shown to the user. An image-loaded event for this position redraws its
 * image.
 */
using BackendLibrary;
using BackendLibrary.Utils.i18n;

using Frontend.Activities.Viewhelpers;
using Frontend.Helpers;

using Android.App;
using Android.OS;
using TorriDor;
using System;
using TorriDor.Modules.DigitalOrdering;

namespace Frontend.Activities.DigitalOrdering
{
	[Activity (Theme = "@style/LPTransparentStatusBar", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class DigitalOrderingItemActivity : BaseActivity
	{
		public const string ItemId = "ItemId";

		public override BackendLibrary.ApplicationScreenType ScreenType
        {
			get { return BackendLibrary.ApplicationScreenType.DOPositionScreen; }
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);
			SetContentView (Resource.Layout.ItemMenuActivity);
			int screenWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx ();

			// The image is two thirds of the screen width, so 1080px gives 720px.
			_views = new DigitalOrderingItemActivityViews (this) { ImageHeight = screenWidth * 2 / 3  };

			_views.SetupTransparentToolBar ();
			int id = Intent.GetIntExtra (ItemId, -1);
			_menuPosition = LpBackend.Instance.DOEngine.GetMenuPosition (id);
			ShowPointsAction = _menuPosition is DOGiftPosition;
			_cartItem = new DOCartPosition (_menuPosition);
			_views.Title = _menuPosition.Title;
			_views.SetDescription (_menuPosition.Description);
			_views.SetImage (_menuPosition.Image);
			_views.InitModifers (_menuPosition, _cartItem);
			_views.SetupCartItem (_cartItem);
			_views.SetUpNavigationButton (I18N.ADD_TO_CART, AddToCart, true, true, _cartItem.GetTotalPriceString (), _menuPosition.NeedToShowCoin);

			BaseDOZone currentZone = LpBackend.Instance.DOEngine.CurrentOrder.CurrentZone;
			// When the current zone can't take orders, the block text with the zone's message is
			// shown.
			if (currentZone.IsOrderingAvailable () == false)
			{
				_views.SetBlockText (I18N.WE_CANNOT_PROCESS_YOUR_ORDER (currentZone));
			}
		}

		protected override void OnContentUpdated (Bundle bundle = null)
		{
			base.OnContentUpdated (bundle);
			// Redraws the image only for an ImageLoaded event carrying this position's id, and
			// only once the image is loaded.
			if (bundle != null && bundle.GetInt ("UPDATE_TYPE") == EventTypes.UpdateStatus.ImageLoaded &&
				bundle.GetInt ("CARD_ID") == _menuPosition.Id && _menuPosition.Image.IsLoaded ())
			{
				_views.SetImage (_menuPosition.Image);
			}
		}

		void AddToCart (object o, EventArgs eventArgs)
		{
			DOGroupModifier blockageGroup;
			// The blocking group from AddCartItem is always passed to the views. Only a successful
			// add leaves the screen.
			bool success = LpBackend.Instance.DOEngine.AddCartItem (_cartItem, out blockageGroup);
			_views.ShowToDoModifer (blockageGroup);
			if (success)
			{
				OnBackPressed ();
			}
		}

		DigitalOrderingItemActivityViews _views;
		DOPosition _menuPosition;
		DOCartPosition _cartItem;
	}
}
