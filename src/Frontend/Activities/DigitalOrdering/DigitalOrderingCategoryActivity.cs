/*
 * Shows the entries of one digital ordering category, found by the id passed in the Intent, in a
 * two-column card grid. The nested adapter takes its rows from the category's GetPositionsViews
 * and binds menu positions, gift positions, text headers and the category description. Each card
 * is tagged with its type name and id, so one OnClick can open the menu position screen or pass
 * the gift id to the backend. The activity finishes at once when no category matches the id. It
 * refreshes the cart bar and the adapter on each start, and the adapter on image-loaded or
 * card-update events.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using BackendLibrary;
using BackendLibrary.UserInterface;

using Frontend.Helpers;

using TorriDor;

using Newtonsoft.Json.Linq;

namespace Frontend.Activities.DigitalOrdering
{
    [Activity (Theme = "@style/SyveTorTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DigitalOrderingCategoryActivity : DigitalOrderingBaseActivity
	{
		/// <summary>
		/// Intent extra key for the category id; OnCreate reads it as an int with -1 as default.
		/// </summary>
		public const string CategoryId = "CategoryId";

		public override BackendLibrary.ApplicationScreenType ScreenType
        {
			get
			{
				return BackendLibrary.ApplicationScreenType.DOCategoryScreen;
			}
		}

		private class CategoryMenuAdapter : ApplicationCardsAdapter
		{
			public CategoryMenuAdapter (DOCategory category) : base (null)
			{
				_category = category;
			}

			/// <summary>
			/// Converts the category's elements into adapter rows on each call; with a null
			/// category the list passed on is null.
			/// </summary>
			protected override IList<AdapterItem> GetAdapterItemList ()
			{
				var list = _category?.GetPositionsViews ();
				return ConvertToAdapterItems (list);
			}

			public override ApplicationScreenType GetScreenType ()
			{
				return ApplicationScreenType.DOCategoryScreen;
			}

			public override void ProceedWithTextElement (AdapterViewHolder viewHolder, BackendLibrary.UserInterface.IMainScreenElement element)
			{
				viewHolder.FindViewById<TextView> (Resource.Id.textViewHeader).Text = (element as SimpleTextElement).Text;
			}

			/// <summary>
			/// Binds a menu position card. The type name and Id tags let OnClick tell it from a
			/// gift card and look it up again. The count badge is hidden at 0. Its text size is 16
			/// for 1–9, 12 for 10–99 and 8 from 100 up, so a count of 42 uses 12dip.
			/// </summary>
			public override void ProceedWithDigitalOrderingItemElement (AdapterViewHolder viewHolder, BackendLibrary.UserInterface.IMainScreenElement dataItem)
			{
				DOMenuPosition menuPosition = dataItem as DOMenuPosition;
				View cardView = viewHolder.FindViewById<View> (Resource.Id.card);
				cardView.SetTag (Resource.Id.typeKey, typeof(DOMenuPosition).Name);
                cardView.SetTag (Resource.Id.idKey, menuPosition.Id);
                cardView.SetOnClickListener (this);
				viewHolder.FindViewById<TextView> (Resource.Id.card_title).Text = menuPosition.Title;
				viewHolder.FindViewById<TextView> (Resource.Id.priceText).Text = menuPosition.FormattedPrice;
				View dotView = viewHolder.FindViewById<View> (Resource.Id.dotView);
				TextView dotViewText = viewHolder.FindViewById<TextView> (Resource.Id.cartItemCount);
				int count = menuPosition.GetFullCount ();
				dotView.Visibility = (count > 0) ? ViewStates.Visible : ViewStates.Gone;
				dotViewText.Text = count.ToString ();
				dotViewText.SetTextSize (ComplexUnitType.Dip, (count > 9) ? ((count > 99) ? 8 : 12) : 16);
                ImageView menuImageView = viewHolder.FindViewById<ImageView> (Resource.Id.cardImage);
                if (menuImageView != null)
                {
                    // The key string joins Id, Version and 1: Id 7 at version 3 gives "7 3 1", so
                    // the string changes when the version does.
                    LoadImageAsynchronously (menuImageView, menuPosition.Id, viewHolder, menuPosition.Image,
                                             menuPosition.Id + " " + menuPosition.Version + " " + 1,
                                             SectionRowWidth, CardImageHeight);
                }
            }

			/// <summary>
			/// Binds a gift card. Price and coin are hidden first, so recycled rows don't keep an
			/// earlier card's price. They are shown again only when the formatted price isn't
			/// blank, the hide_points_everywhere feature is off and the linked present's price is
			/// visible. Without the coin, its text is emptied instead of hidden.
			/// </summary>
			public override void ProceedWithSimpleCardElement (AdapterViewHolder viewHolder, BackendLibrary.UserInterface.IMainScreenElement element)
			{
				DOGiftPosition simpleCard = element as DOGiftPosition;
				View cardView = viewHolder.FindViewById<View> (Resource.Id.card);
				cardView.SetTag (Resource.Id.typeKey, typeof(DOGiftPosition).Name);
                cardView.SetTag (Resource.Id.idKey, simpleCard.Id);
				cardView.SetOnClickListener (this);
				viewHolder.FindViewById<TextView> (Resource.Id.card_title).Text = simpleCard.Title;

                TextView priceText = viewHolder.FindViewById<TextView> (Resource.Id.priceText);
                TextView priceCoin = viewHolder.FindViewById<TextView> (Resource.Id.priceCoin);

				viewHolder.FindViewById<TextView> (Resource.Id.scanCodePriceText).Visibility = ViewStates.Gone;
				priceText.Visibility = ViewStates.Gone;
				priceCoin.Visibility = ViewStates.Gone;
				bool needToShowCoin = simpleCard.NeedToShowCoin;
				string formattedPrice = simpleCard.FormattedPrice;
                if (string.IsNullOrWhiteSpace (formattedPrice) == false &&
                    !LpBackend.Instance.IsFeatureActive("hide_points_everywhere") &&
                    simpleCard.LinkedPresent.PriceVisible)
				{
					priceText.Visibility = ViewStates.Visible;
                    priceCoin.Visibility = ViewStates.Visible;
					priceText.Text = formattedPrice;
					priceCoin.Text = needToShowCoin ? "A" : "";
				}

				View dotView = viewHolder.FindViewById<View> (Resource.Id.dotView);
				TextView dotViewText = viewHolder.FindViewById<TextView> (Resource.Id.cartItemCount);
				int count = simpleCard.GetFullCount ();
				dotView.Visibility = (count > 0) ? ViewStates.Visible : ViewStates.Gone;
				dotViewText.Text = count.ToString ();
				dotViewText.SetTextSize (ComplexUnitType.Dip, (count > 9) ? ((count > 99) ? 8 : 12) : 16);
				viewHolder.FindViewById<TextView> (Resource.Id.locationHint).Visibility = ViewStates.Gone;
				ImageView cardImageView = viewHolder.FindViewById<ImageView> (Resource.Id.cardImage);
				if (cardImageView != null)
				{
					LoadImageAsynchronously (cardImageView, simpleCard.Id, viewHolder, simpleCard.Image,
						simpleCard.Id + " " + simpleCard.Version + " " + 1, SectionRowWidth, CardImageHeight);
				}
			}

			public override void ProceedWithDigitalOrderingCategoryDescription (AdapterViewHolder viewHolder, IMainScreenElement dataItem)
			{
				viewHolder.FindViewById<TextView> (Resource.Id.descriptionText).Text = (dataItem as DOCategory).Description;
			}

            /// <summary>
            /// Handles card clicks only. The type tag picks the branch and the id tag is parsed
            /// back to int. A menu position id that the engine can't resolve does nothing, and gift
            /// ids go straight to the backend.
            /// </summary>
            public override void OnClick (View v)
			{
				if (v.Id == Resource.Id.card)
				{
					string type = v.GetTag (Resource.Id.typeKey).ToString ();
					if (type == typeof(DOMenuPosition).Name)
					{
                        int id = Convert.ToInt32 (v.GetTag (Resource.Id.idKey).ToString ());
                        var position = LpBackend.Instance.DOEngine.GetMenuPosition (id);
						if (position != null)
                        {
                            LpBackend.Instance.Frontend.ShowDOMenuPositionScreen (position as DOMenuPosition);
						}
					}
					else if (type == typeof(DOGiftPosition).Name)
					{
                        int id = Convert.ToInt32 (v.GetTag (Resource.Id.idKey).ToString ());
                        LpBackend.Instance.OnClickedDOGiftPosition (id);
					}
				}
			}

			private readonly DOCategory _category;

		}

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.DigitalOrderingCategoryActivity);
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			ShowPointsAction = false;

			// A missing extra gives -1. When no category has the id, the activity finishes, and
			// the return skips all view setup.
			int id = Intent.GetIntExtra (CategoryId, -1);
			_category = LpBackend.Instance.DOEngine.Categories.FirstOrDefault (c => c.Id == id);
			if (_category == null)
			{
				Finish ();
				return;
			}
			SupportActionBar.Title = _category.Title;

			// Setup Recycler.
			var menuListView = FindViewById<RecyclerView> (Resource.Id.sectionRecyclerView);
			_adapter = new CategoryMenuAdapter (_category) { HasStableIds = true };
			SetDestroyableObj (_adapter);
			menuListView.HasFixedSize = true;
			// Two columns; the span lookup is given the adapter so each element's width in columns
			// can depend on its row.
			var layoutManager = new GridLayoutManager (this, 2);
			layoutManager.SetSpanSizeLookup (new ApplicationCardsSpanSizeLookup (_adapter));
			menuListView.SetLayoutManager (layoutManager);
			menuListView.AddItemDecoration (new ApplicationCardsItemDecorator (this));
			menuListView.SetAdapter (_adapter);

			// The points action is shown when any element of the category is a gift position.
			bool needToShowPointsAction = false;
			foreach (IMainScreenElement mainScreenElement in _category.GetPositionsViews ())
			{
				if (mainScreenElement is DOGiftPosition)
				{
					needToShowPointsAction = true;
				}
			}
			// When the first element is a subcategory, the list's padding is cleared.
			if (_category.GetPositionsViews ().Count > 0 && _category.GetPositionsViews ()[0] is DOCategory)
			{
				menuListView.SetPadding (0, 0, 0, 0);
			}
			ShowPointsAction = needToShowPointsAction;
			InitCartBar ();
		}

		/// <summary>
		/// Refreshes the cart bar and the cards each time the activity starts again, for example
		/// after returning from an item screen, so badge counts follow the cart.
		/// </summary>
		protected override void OnStart ()
		{
			base.OnStart ();
			UpdateCartBar ();
			_adapter.Update ();
		}

		/// <summary>
		/// Only ImageLoaded and CardUpdate refresh the cards. A null bundle or a missing
		/// UPDATE_TYPE keeps -1 and does nothing.
		/// </summary>
		protected override void OnContentUpdated (Bundle bundle = null)
		{
			int updateType = -1;
			if (bundle != null && bundle.ContainsKey ("UPDATE_TYPE"))
			{
				updateType = bundle.GetInt ("UPDATE_TYPE");
			}
			switch (updateType)
			{
				case EventTypes.UpdateStatus.ImageLoaded:
				case EventTypes.UpdateStatus.CardUpdate:
					_adapter.Update ();
					break;
				default:
					break;
			}
		}

		private CategoryMenuAdapter _adapter;
		private DOCategory _category;

    }
}
