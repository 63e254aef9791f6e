/*
 * Shows the buttons of one multi-item card as a list of rows and acts on a tapped row by placing a
 * phone call or opening a URL. OnCreate looks the card up by the CARD_ID int extra, inflates one
 * row per ButtonItem into the container and wires each row's click. ScreenType and the click
 * handlers both branch on the card's runtime type, MakeCallCard or OpenUrlCard, through the shared
 * _card field.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using BackendLibrary;
using Frontend.Helpers;
using Android.Content.Res;
using Java.Util;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Events;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using Android.Content;
using System.Collections.Generic;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Android.Views;
using BackendLibrary.Backend.Utils;
using Android.Content;
using Android.OS;
using Frontend.Customviews;
using Android.Support.V4.View;

namespace Frontend.Activities
{
	[Activity (
		Theme = "@style/SyveTorTheme",
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class MultiBrandListActivity : BaseActivity
	{
		LinearLayout _listContainer;
		List<ButtonItem> _multiButtons;
		/// <summary>
		/// Set once in OnCreate and null until then, so ScreenType reports Default before that,
		/// because a null reference matches neither type test.
		/// </summary>
		MultiItemCard _card;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_multi_button);

			_listContainer = FindViewById<LinearLayout> (Resource.Id.multi_card_list_container);
			// A missing extra gives -1; the card returned for the id must be a MultiItemCard or
			// the cast throws.
			_card = (MultiItemCard)LpBackend.Instance.GetCard (Intent.GetIntExtra ("CARD_ID", -1));
			SupportActionBar.Title = _card.PreviewText;
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			_multiButtons = _card.Buttons;
			foreach (var buttonItem in _multiButtons) {
				var row = ((LayoutInflater)GetSystemService (Context.LayoutInflaterService)).Inflate (Resource.Layout.multi_button_list_item, null);
				var iconText = row.FindViewById<TextView> (Resource.Id.multi_item_card_icon);
				// The typeface is loaded again for every row; the letters set below are glyphs of
				// this icon font, not readable text.
				var typeFace = FontsLoader.LoadTypeface (this, "icon_fonts.ttf");
				iconText.SetTypeface (typeFace, TypefaceStyle.Normal);
				// The two type checks are independent; a card of neither type keeps the layout's
				// default icon text, and its rows do nothing on click.
				if (_card is MakeCallCard) {
					iconText.Text = "J";
				}
				if (_card is OpenUrlCard) {
					iconText.Text = "W";
				}
				row.FindViewById<TextView> (Resource.Id.multi_item_card_description).Text = buttonItem.PreviewText;
				row.FindViewById<TextView> (Resource.Id.multi_item_card_button).Text = buttonItem.ActionText;
				// ActionText serves as the dialled number for call cards and as the URL for link
				// cards. Each row's handler closes over its own buttonItem, because a foreach
				// variable is fresh on every iteration.
				row.Click += delegate(object sender, EventArgs args) {
					if (_card is MakeCallCard) {
						LpBackend.Instance.Frontend.MakeCall (buttonItem.ActionText);
						LpBackend.Instance.Analytics.CALL_PHONE_CLICKED (_card.Id);
					}
					if (_card is OpenUrlCard) {
						LpBackend.Instance.OpenUrl (buttonItem.ActionText, (_card as OpenUrlCard).OpenInFullBrowser, false, buttonItem.GroupId);
						LpBackend.Instance.Analytics.OPEN_URL_CLICKED (_card.Id);
					}
				};
				_listContainer.AddView (row);
			}
		}

		public override ApplicationScreenType ScreenType {
			get {
				if (_card is MakeCallCard) {
					return ApplicationScreenType.MakeCallCardScreen;
				}
				if (_card is OpenUrlCard) {
					return ApplicationScreenType.OpenUrlCardScreen;
				}
				return ApplicationScreenType.Default;
			}
		}
		public override bool OnOptionsItemSelected (IMenuItem item)
		{
			var itemId = item.ItemId;
			// The up arrow enabled in OnCreate just closes this screen.
			if (itemId == Android.Resource.Id.Home) {
				Finish ();
				return true;
			}
			return base.OnOptionsItemSelected (item);
		}
	}
}
