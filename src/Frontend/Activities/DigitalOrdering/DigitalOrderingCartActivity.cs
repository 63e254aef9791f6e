/*
 * Shows the entries of the current digital order's cart in a list and lets the user change or
 * remove them, with a bottom panel that shows the order total and either opens the menu or starts
 * checkout. All state is read from LpBackend.Instance.DOEngine.CurrentOrder, so the adapter and
 * the bottom bar are rebuilt from it on each refresh. The plus, minus and delete buttons of a row
 * carry the entry's AddTimestamp as a tag. The adapter's OnClick uses that tag to find the entry,
 * changes its count or asks the engine to remove it, and then calls the activity's
 * OnContentUpdated, which refreshes the list, the bottom bar and the empty-cart view together.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

using BackendLibrary;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;

using Frontend.Customviews;
using Frontend.Helpers;

using TorriDor;
using TorriDor.Modules.DigitalOrdering;

using Newtonsoft.Json.Linq;

namespace Frontend.Activities.DigitalOrdering
{
    [Activity (Theme = "@style/SyveTorTheme",
		LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
		ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class DigitalOrderingCartActivity : DigitalOrderingBaseActivity
    {
        public override ApplicationScreenType ScreenType => ApplicationScreenType.DOCartScreen;

        /// <summary>
        /// Empty-cart message; only OnContentUpdated with a null bundle makes it visible, when
        /// CartCount is 0.
        /// </summary>
        View                 _noItemsContianer;
        CartMenuAdapter      _cartListAdapter;
        BottomButton         _bottomControlPanel;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate (bundle);

            SetContentView (Resource.Layout.DigitalOrderingCartActivity);
            SupportActionBar.Title = I18N.ORDERING_CART_HEADER;
            SupportActionBar.SetDisplayHomeAsUpEnabled (true);
            ShowPointsAction = false;

            _noItemsContianer = FindViewById (Resource.Id.noItemsContainer);
            // Starts hidden even for an empty cart, until the first full OnContentUpdated sets it
            // from CartCount.
            _noItemsContianer.Visibility = ViewStates.Gone;

            TextView noItemsLeftImage = FindViewById<TextView> (Resource.Id.imageLeftText);
            // The icon font makes the single character below draw as a glyph instead of a letter.
            Typeface iconFonts = FontsLoader.LoadTypeface (this, "icon_fonts.ttf");
            noItemsLeftImage.SetTypeface (iconFonts, TypefaceStyle.Normal);
            noItemsLeftImage.Text = "o";

            FindViewById<TextView> (Resource.Id.textTitle).Text = I18N.YOUR_CART_IS_EMPTY;
            FindViewById<TextView> (Resource.Id.textInformation).Text = I18N.YOUR_CART_IS_EMPTY_DETAILS;

            _bottomControlPanel = FindViewById<BottomButton> (Resource.Id.bottomPanel);

            RecyclerView menuCartView = FindViewById<RecyclerView> (Resource.Id.menuCart);
            // One view type, the cart item layout mapped to itself; HasStableIds makes the list
            // use GetItemId's entry ids.
            _cartListAdapter = new CartMenuAdapter (new System.Collections.Generic.Dictionary<int, int> { { Resource.Layout.DigitalOrderingCartItem, Resource.Layout.DigitalOrderingCartItem } }) { HasStableIds = true };
            SetDestroyableObj (_cartListAdapter);
            menuCartView.HasFixedSize = true;
            LinearLayoutManager layoutManager = new LinearLayoutManager (this);
            menuCartView.SetLayoutManager (layoutManager);
            menuCartView.SetAdapter (_cartListAdapter);

            // The one button has two roles chosen at click time: with nothing in the cart it goes
            // to the ordering main screen, otherwise it starts checkout. UpdateBottomBar sets the
            // matching label.
            _bottomControlPanel.ActionButton.Click += (sender, args) =>
            {
                if (LpBackend.Instance.DOEngine.CurrentOrder.CartCount == 0)
                {
                    LpBackend.Instance.Frontend.ShowDOMainScreen ();
                }
                else
                {
                    LpBackend.Instance.DOEngine.PerformCheckout ();
                }
            };

            // Fills the bottom bar once at creation; later changes come through OnContentUpdated.
            UpdateBottomBar ();
        }

        /// <summary>
        /// Recomputes the whole bottom bar from the current order on each call. GetFormattedSummary
        /// returns the price text and, through its out flag, whether the coin mark is shown. An
        /// empty cart shows the VIEW MENU label with no price; any other count shows CHECKOUT and
        /// the price.
        /// </summary>
        void UpdateBottomBar ()
        {
            bool needToShowCoin;
            var order = LpBackend.Instance.DOEngine.CurrentOrder;
            string orderPriceStr = order.GetFormattedSummary (out needToShowCoin);
            _bottomControlPanel.SetPriceText (orderPriceStr);
            TextView priceCoin = _bottomControlPanel.PriceCoin;
            priceCoin.Visibility = needToShowCoin ? ViewStates.Visible : ViewStates.Gone;
            priceCoin.Text = "A";
            TextView actionTextView = _bottomControlPanel.ActionText;
            int cartItemsCount = order.CartCount;
            actionTextView.Text = cartItemsCount == 0 ? I18N.VIEW_MENU.ToUpper () : I18N.CHECKOUT.ToUpper ();
            _bottomControlPanel.PriceText.Visibility = cartItemsCount == 0 ? ViewStates.Gone : ViewStates.Visible;
            // The button is disabled only when the order holds exactly one entity and
            // DiscountInCart is true; every other case enables it again, so a disabled button
            // doesn't stay stuck after the cart changes.
            if (order.Entities.Count == 1 && order.DiscountInCart ())
            {
                _bottomControlPanel.EnableButton = false;
            }
            else
            {
                _bottomControlPanel.EnableButton = true;
            }
        }

        /// <summary>
        /// Up from an empty cart goes to the ordering main screen instead of the default Up
        /// handling; every other item, or Up with entries in the cart, falls through to the base
        /// class.
        /// </summary>
        public override bool OnOptionsItemSelected (IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home &&
                LpBackend.Instance.DOEngine.CurrentOrder.GetCartItemsList ().Count == 0)
            {
                LpBackend.Instance.Frontend.ShowDOMainScreen ();
                return true;
            }
            return base.OnOptionsItemSelected (item);
        }

        class CartMenuAdapter : UniversalRecyclerAdapter2<DOCartPosition>
        {
            public CartMenuAdapter (System.Collections.Generic.Dictionary<int, int> itemViewTypes) : base (itemViewTypes) { }

            /// <summary>
            /// Returns the cart entry's Id for cart item rows, and -1 for any other row type or for
            /// a position outside _items, where the list indexer throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public override long GetItemId (int position)
            {
                try
                {
                    AdapterItem item = _items[position];
                    if (item.ItemType == Resource.Layout.DigitalOrderingCartItem)
                    {
                        return item.DataItem.Id;
                    }
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    return -1;
                }
                return -1;
            }

            /// <summary>
            /// Builds a fresh list from the current order on each call, one cart item row per
            /// entry. A null order gives an empty list and so no rows.
            /// </summary>
            protected override System.Collections.Generic.IList<AdapterItem> GetAdapterItemList ()
            {
                var elements = new System.Collections.Generic.List<AdapterItem> ();
                var order = LpBackend.Instance.DOEngine.CurrentOrder;
                if (order == null)
                {
                    return elements;
                }
                elements.AddRange (
                    order.GetCartItemsList ().Select (dataItem => new AdapterItem (dataItem, Resource.Layout.DigitalOrderingCartItem))
                );
                return elements;
            }

            /// <summary>
            /// Binds one cart row. Rows of any other view type are left untouched.
            /// </summary>
            protected override void ProceedWithItem (AdapterViewHolder viewHolder, int itemType, DOCartPosition dataItem)
            {
                if (itemType != Resource.Layout.DigitalOrderingCartItem)
                {
                    return;
                }

                var cartItemImage = viewHolder.FindViewById<ImageView> (Resource.Id.cartItemImage);
                var cartItemTitle = viewHolder.FindViewById<TextView> (Resource.Id.cartItemTitle);
                var cartItemModifiers = viewHolder.FindViewById<TextView> (Resource.Id.cartItemModifier);
                var cartItemPrice = viewHolder.FindViewById<TextView> (Resource.Id.cartItemPrice);
                var cartItemCoin = viewHolder.FindViewById<TextView> (Resource.Id.cartItemCoin);
                var cartItemCount = viewHolder.FindViewById<TextView> (Resource.Id.cartItemCount);
                var cartItemMinus = viewHolder.FindViewById<TextView> (Resource.Id.cartItemMinus);
                var cartItemPlus = viewHolder.FindViewById<TextView> (Resource.Id.cartItemPlus);
                var cartDeleteCrossImage = viewHolder.FindViewById<TextView> (Resource.Id.cartItemDeleteCrossImage);
                // Delete, minus and plus all use the icon font, so their one-character texts draw
                // as glyphs.
                Typeface iconFonts = FontsLoader.LoadTypeface (cartDeleteCrossImage.Context, "icon_fonts.ttf");
                cartDeleteCrossImage.SetTypeface (iconFonts, TypefaceStyle.Normal);
                cartItemMinus.SetTypeface (iconFonts, TypefaceStyle.Normal);
                cartItemPlus.SetTypeface (iconFonts, TypefaceStyle.Normal);
                cartDeleteCrossImage.Text = "l";
                cartItemMinus.Text = "-";
                cartItemPlus.Text = "+";
                // The image is requested only when the entry has one and it is already loaded.
                // Otherwise it is made Invisible rather than Gone, so it keeps its space and the
                // row keeps its layout. The last argument joins Id and AddTimestamp with a space:
                // Id 12 and timestamp 1000 give "12 1000", so two entries of the same item get
                // different strings.
                if ((dataItem.Image != null) && (dataItem.Image.IsLoaded ()))
                {
                    LoadImageAsynchronously (cartItemImage, dataItem.Id, viewHolder, dataItem.Image, dataItem.Id + " " + dataItem.AddTimestamp);
                    cartItemImage.Visibility = ViewStates.Visible;
                }
                else
                {
                    cartItemImage.Visibility = ViewStates.Invisible;
                }
                cartItemModifiers.Text = dataItem.ModifiersText;
                cartItemPrice.Text = dataItem.GetTotalPriceString ();
                cartItemCoin.Visibility = (dataItem.Position.NeedToShowCoin) ? ViewStates.Visible : ViewStates.Gone;
                cartItemTitle.Text = dataItem.Title;
                cartItemCount.Text = dataItem.Count.ToString ();
                // On narrow devices long prices use a smaller font. With a smallest width of
                // 320dp, a 7-character price drops to 12dip, while a 6-character one stays at 16.
                // The else branch matters because recycled rows would otherwise keep 12dip from an
                // earlier row.
                if (Application.Context.Resources.Configuration.SmallestScreenWidthDp <= 320 &&
                    cartItemPrice.Text.Length > 6)
                {
                    cartItemPrice.SetTextSize (ComplexUnitType.Dip, 12);
                }
                else
                {
                    cartItemPrice.SetTextSize (ComplexUnitType.Dip, 16);
                }

                // Set and handle clicks on this item.
                cartItemMinus.SetTag (Resource.Id.idKey, dataItem.AddTimestamp);
                cartItemPlus.SetTag (Resource.Id.idKey, dataItem.AddTimestamp);
                cartDeleteCrossImage.SetTag (Resource.Id.idKey, dataItem.AddTimestamp);
                // The adapter itself listens for all three buttons; OnClick tells them apart by
                // view Id and finds the entry again through the AddTimestamp tag.
                cartItemMinus.SetOnClickListener (this);
                cartItemPlus.SetOnClickListener (this);
                cartDeleteCrossImage.SetOnClickListener (this);
            }

            /// <summary>
            /// Reads back the AddTimestamp tag set in ProceedWithItem and finds the entry in the
            /// current _items before acting on the button that was clicked.
            /// </summary>
            public override void OnClick (View v)
            {
                long addTimestamp = (long)v.GetTag (Resource.Id.idKey);
                DOCartPosition dataItem = FindDataItemByTimestamp (addTimestamp);
                switch (v.Id)
                {
                    case Resource.Id.cartItemPlus:
                        {
                            // Plus does nothing when TryAdd refuses. At MaxCountToUse it returns
                            // without changes or a refresh. With a maximum of 5, a count of 4
                            // becomes 5 and refreshes, but a count of 5 stays as it is.
                            if (!dataItem.TryAdd ())
                            {
                                break;
                            }

                            int curCount = dataItem.Count;
                            if (curCount == dataItem.Position.MaxCountToUse)
                            {
                                return;
                            }

                            dataItem.Count = curCount + 1;

                            // The refresh runs only when the view's context is this activity;
                            // otherwise the count changes but nothing is redrawn here.
                            var activity = v.Context as DigitalOrderingCartActivity;
                            activity?.OnContentUpdated ();
                            break;
                        }
                    case Resource.Id.cartItemMinus:
                        {
                            int curCount = dataItem.Count;
                            // Minus at a count of 1 removes the entry through the engine instead
                            // of going to 0. The removeFromView callback rebuilds _items and
                            // refreshes the activity. The revert callback puts the count back to
                            // 1.
                            if (curCount == 1)
                            {
                                LpBackend.Instance.DOEngine.RemoveCartItem (dataItem, removeFromView: () =>
                                {
                                    _items = GetAdapterItemList ();
                                    var activity = v.Context as DigitalOrderingCartActivity;
                                    activity?.OnContentUpdated ();

                                }, revert: () =>
                                {
                                    dataItem.Count = 1;
                                });
                            }
                            else
                            {
                                if (curCount != 1)
                                {
                                    dataItem.Count = curCount - 1;
                                }

                                // Above 1, minus lowers the count by one and refreshes, for
                                // example 3 becomes 2.
                                var activity = v.Context as DigitalOrderingCartActivity;
                                activity?.OnContentUpdated ();
                                break;
                            }

                            break;

                        }
                    // Delete removes the entry whatever its count. It has the same view callback
                    // as minus, and its revert does nothing.
                    case Resource.Id.cartItemDeleteCrossImage:
                        {
                            LpBackend.Instance.DOEngine.RemoveCartItem (dataItem, removeFromView: () =>
                            {
                                _items = GetAdapterItemList ();
                                var activity = v.Context as DigitalOrderingCartActivity;
                                activity?.OnContentUpdated ();
                            }, revert: () => { });

                            break;
                        }
                }
            }

            /// <summary>
            /// Returns the first entry whose AddTimestamp matches, skipping rows without data, or
            /// null when none matches.
            /// </summary>
            DOCartPosition FindDataItemByTimestamp (long addTimestamp)
            {
                return _items.Where (adapterItem => adapterItem.DataItem != null && adapterItem.DataItem.AddTimestamp == addTimestamp)
                    .Select (adapterItem => adapterItem.DataItem).FirstOrDefault ();
            }
        }

        /// <summary>
        /// A null bundle means a full refresh: list rows, bottom bar and empty-cart view. A bundle
        /// refreshes only the list, and only for ImageLoaded or CardUpdate. A bundle without
        /// UPDATE_TYPE keeps -1 and changes nothing.
        /// </summary>
        protected override void OnContentUpdated (Bundle param = null)
        {
            base.OnContentUpdated (param);
            if (param == null)
            {
                _cartListAdapter.Update ();
                UpdateBottomBar ();
                int cartItemCount = LpBackend.Instance.DOEngine.CurrentOrder.CartCount;
                _noItemsContianer.Visibility = cartItemCount == 0 ? ViewStates.Visible : ViewStates.Gone;
            }
            else
            {
                int updateType = -1;
                if (param.ContainsKey ("UPDATE_TYPE"))
                {
                    updateType = param.GetInt ("UPDATE_TYPE");
                }
                switch (updateType)
                {
                    case EventTypes.UpdateStatus.ImageLoaded:
                    case EventTypes.UpdateStatus.CardUpdate:
                        _cartListAdapter.Update ();
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
