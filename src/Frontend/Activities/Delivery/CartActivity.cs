/*
 * Shows the delivery cart as a RecyclerView of the Menu's cart items with plus, minus and delete
 * buttons on each row, an empty-cart panel and a bottom button. UpdateCart is the single refresh
 * path. It rebuilds the adapter from the backend's cart and sets the empty panel, the button text
 * and the price. It runs on creation, on content updates and after each row button click. Row
 * clicks change counts through LpBackend. The bottom button closes the screen when the cart is
 * empty and otherwise hands over to the backend's order step.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Helpers;

namespace Frontend.Activities.Delivery
{
    /// <summary>
    /// Корзина меню доставки: пункты с количеством, удаление, кнопка заказа
    /// </summary>
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CartActivity : BaseDelivery
    {
        private View _noItemsContainer;
        private BottomButton _bottomButton;
        private DeliveryCartAdapter _adapter;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DeliveryCartScreen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DigitalOrderingCartActivity);
            SupportActionBar.Title = I18N.CART_HEADER;
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ShowPointsAction = false;

            _noItemsContainer = FindViewById(Resource.Id.noItemsContainer);
            var noItemsIcon = FindViewById<TextView>(Resource.Id.imageLeftText);
            noItemsIcon.SetTypeface(FontsLoader.LoadTypeface(this, "icon_fonts.ttf"), TypefaceStyle.Normal);
            noItemsIcon.Text = "o";
            FindViewById<TextView>(Resource.Id.textTitle).Text = I18N.YOUR_CART_IS_EMPTY;
            FindViewById<TextView>(Resource.Id.textInformation).Text = I18N.YOUR_CART_IS_EMPTY_DETAILS;

            // Stable ids, supplied by GetItemId as menu item ids, let the RecyclerView match rows
            // to items across updates.
            _adapter = new DeliveryCartAdapter() { HasStableIds = true };
            SetDestroyableObj(_adapter);
            var cartView = FindViewById<RecyclerView>(Resource.Id.menuCart);
            cartView.SetLayoutManager(new LinearLayoutManager(this));
            cartView.SetAdapter(_adapter);

            _bottomButton = FindViewById<BottomButton>(Resource.Id.bottomPanel);
            _bottomButton.SetActionButtonClick((sender, args) =>
            {
                // The cart is read again at click time, so a cart emptied since the last refresh
                // closes the screen instead of ordering.
                if (LpBackend.Instance.Menu.GetCartItems().Count == 0)
                    Finish();
                else
                    LpBackend.Instance.OnClickedOrderButtonOnDeliveryCartScreen();
            });
            UpdateCart();
        }

        private void UpdateCart()
        {
            // The adapter is refreshed first, and then the cart is read again to set the panel and
            // button.
            _adapter.Update();
            bool isEmpty = LpBackend.Instance.Menu.GetCartItems().Count == 0;
            _noItemsContainer.Visibility = isEmpty ? ViewStates.Visible : ViewStates.Gone;
            // An empty cart shows the view-menu text with no price, which matches the click
            // handler finishing the activity in that case.
            _bottomButton.ActionText.Text = isEmpty ? I18N.VIEW_MENU.ToUpper() : I18N.CHECKOUT.ToUpper();
            _bottomButton.SetPriceText(isEmpty ? null : LpBackend.Instance.Menu.TotalPriceInCurrency());
            _bottomButton.ActionButtonInvalidate();
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            UpdateCart();
        }

        private class DeliveryCartAdapter : UniversalRecyclerAdapter2<MenuCard>
        {
            /// <summary>
            /// The single entry uses the cart row layout id as both key and value.
            /// </summary>
            public DeliveryCartAdapter()
                : base(new Dictionary<int, int> { { Resource.Layout.DigitalOrderingCartItem, Resource.Layout.DigitalOrderingCartItem } })
            {
            }

            public override long GetItemId(int position)
            {
                // Returns the menu item id, or -1 for a position past the current list.
                return position < _items.Count ? _items[position].DataItem.Id : -1;
            }

            protected override IList<AdapterItem> GetAdapterItemList()
            {
                // Rebuilt from the backend's cart on each update, one row per cart item, in cart
                // order.
                return LpBackend.Instance.Menu.GetCartItems()
                    .Select(item => new AdapterItem(item, Resource.Layout.DigitalOrderingCartItem)).ToList();
            }

            protected override void ProceedWithItem(AdapterViewHolder viewHolder, int itemType, MenuCard dataItem)
            {
                viewHolder.FindViewById<TextView>(Resource.Id.cartItemTitle).Text = dataItem.PreviewText;
                viewHolder.FindViewById<TextView>(Resource.Id.cartItemModifier).Visibility = ViewStates.Gone;
                viewHolder.FindViewById<TextView>(Resource.Id.cartItemCount).Text = dataItem.OrderCount.ToString();
                bool needToShowCoin;
                // Also reports through needToShowCoin whether the coin view next to the price is
                // shown.
                viewHolder.FindViewById<TextView>(Resource.Id.cartItemPrice).Text = dataItem.GetPriceTextToShow(out needToShowCoin);
                viewHolder.FindViewById<TextView>(Resource.Id.cartItemCoin).Visibility = needToShowCoin ? ViewStates.Visible : ViewStates.Gone;

                var image = viewHolder.FindViewById<ImageView>(Resource.Id.cartItemImage);
                // The image is loaded only when the preview bytes are already present. Otherwise
                // the view is Invisible, which keeps its space in the row so the layout does not
                // shift.
                if (dataItem.PreviewImage != null && dataItem.PreviewImage.IsLoaded())
                {
                    // The last argument joins id and version with a space, e.g. "42 3".
                    LoadImageAsynchronously(image, dataItem.Id, viewHolder, dataItem.PreviewImage, dataItem.Id + " " + dataItem.Version);
                    image.Visibility = ViewStates.Visible;
                }
                else
                {
                    image.Visibility = ViewStates.Invisible;
                }

                var iconFonts = FontsLoader.LoadTypeface(image.Context, "icon_fonts.ttf");
                var minus = viewHolder.FindViewById<TextView>(Resource.Id.cartItemMinus);
                var plus = viewHolder.FindViewById<TextView>(Resource.Id.cartItemPlus);
                var delete = viewHolder.FindViewById<TextView>(Resource.Id.cartItemDeleteCrossImage);
                // All three buttons carry the item id under idKey and share this adapter as
                // listener, so OnClick tells them apart by view id.
                foreach (var button in new[] { minus, plus, delete })
                {
                    button.SetTypeface(iconFonts, TypefaceStyle.Normal);
                    button.SetTag(Resource.Id.idKey, dataItem.Id);
                    button.SetOnClickListener(this);
                }
                minus.Text = "-";
                plus.Text = "+";
                delete.Text = "l";
            }

            public override void OnClick(View v)
            {
                // The tag holds the item id set in ProceedWithItem, and it is read back through
                // its text form.
                int id = System.Convert.ToInt32(v.GetTag(Resource.Id.idKey).ToString());
                var item = LpBackend.Instance.GetMenuItem(id);
                // An item the backend no longer knows is ignored, and the list is left as it is.
                if (item == null)
                    return;
                switch (v.Id)
                {
                    case Resource.Id.cartItemPlus:
                        // Counts are capped at 99: plus does nothing at 99.
                        if (item.OrderCount < 99)
                            LpBackend.Instance.ApplyItemCountToCart(id, item.OrderCount + 1);
                        break;
                    case Resource.Id.cartItemMinus:
                        // Minus at a count of 1 removes the item rather than setting 0, so this
                        // screen never leaves an item in the cart with a count below 1.
                        if (item.OrderCount > 1)
                            LpBackend.Instance.ApplyItemCountToCart(id, item.OrderCount - 1);
                        else
                            LpBackend.Instance.OnClickedRemoveItemFromCart(id);
                        break;
                    case Resource.Id.cartItemDeleteCrossImage:
                        LpBackend.Instance.OnClickedRemoveItemFromCart(id);
                        break;
                }
                (v.Context as CartActivity)?.UpdateCart();
            }
        }
    }
}
