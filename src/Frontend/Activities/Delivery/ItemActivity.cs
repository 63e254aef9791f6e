/*
 * Detail screen for one delivery menu item, chosen by the id in the launching intent, showing its
 * image, name, HTML description, tag, badges, price and a cart control. OnCreate builds the views
 * once. OnStart refreshes the count, the price and which cart control is visible each time the
 * screen returns, and OnContentUpdated reapplies the item's data when content changes. The plus
 * and minus buttons push a new count to the backend cart and update the count text and cart bar,
 * while the two Show...Control overrides switch between the add button and the stepper.
 */
using System;
using System.Diagnostics.Contracts;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Graphics;

using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Utils.Androidextensions;
using Java.Text;
using Utils.Java_Extensions;

namespace Frontend.Activities.Delivery
{
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(CategoryActivity))]
    [MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.CategoryActivity")]
    public class ItemActivity : BaseDelivery
    {
        /// <summary>
        /// Item shown by this screen; replaced in OnContentUpdated when a refreshed copy for the
        /// same id arrives.
        /// </summary>
        private MenuCard _menuItem;
        private ImageView _itemImage;
        private TextView _increaseAmount;
        private TextView _decreaseAmount;
        private TextView _amount;
        private TextView _itemPrice;
        private LinearLayout _itemsControlContainer;
        private TextView _itemsAddToCartContainer;
        private TextView _descriptionTextview;
        private TextView _previewText;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DeliveryMenuItemScreen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DShowMenuItem);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            ShowPointsAction = false;

            // A missing extra yields -1; if the backend has no item for the id, the activity
            // closes at once, before any view field is set.
            int screenItemId = Intent.GetIntExtra("DELIVERY_MENU_ITEM_ID", -1);
            _menuItem = LpBackend.Instance.GetMenuItem(screenItemId);
            if(_menuItem == null)
            {
                Finish();
                return;
            }

            _itemPrice = FindViewById<TextView>(Resource.Id.showMenu_itemsPrice);
            _itemsControlContainer = FindViewById<LinearLayout>(Resource.Id.items_control_container);

            _increaseAmount = FindViewById<TextView>(Resource.Id.item_amount_increase);
            _increaseAmount.Click += OnIncreaseAmount;

            _decreaseAmount = FindViewById<TextView>(Resource.Id.item_amount_decrease);
            _decreaseAmount.Click += OnDecreaseAmount;

            _amount = FindViewById<TextView>(Resource.Id.item_amount);
            _amount.Text = _menuItem.OrderCount.ToString();

            _itemsAddToCartContainer = FindViewById<TextView>(Resource.Id.items_add_to_cart_container);
            _itemsAddToCartContainer.Text = I18N.MENU_ITEM_ADD_TO_CART.ToUpper();
            // The button only passes the item to the backend; nothing in this handler changes
            // which control is visible.
            _itemsAddToCartContainer.Click += (sender, args) => LpBackend.Instance.OnClickedAddToCartButtonOnMenuItemScreen(_menuItem);

            _itemImage = FindViewById<ImageView>(Resource.Id.showMenu_itemImage);
            int screenWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
            _itemImage.LayoutParameters.Width = screenWidth;
            // The image box spans the screen at a 3:2 ratio, so a 1080 px wide screen gives a 720
            // px tall image.
            _itemImage.LayoutParameters.Height = (int)(2f / 3 * screenWidth);
            
            _previewText = FindViewById<TextView>(Resource.Id.preview_name);
            _previewText.Text = _menuItem.PreviewText;

            _descriptionTextview = FindViewById<TextView>(Resource.Id.description);
            // LinkMovementMethod makes links inside the HTML description respond to taps.
            _descriptionTextview.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            LoadHtmlToTextView(_menuItem.Description, _descriptionTextview);

            // The big image is drawn only once it is loaded; OnContentUpdated can draw it later
            // for a matching update.
            if(_menuItem.BigImage.IsLoaded())
                LoadLPImage(_itemImage, _menuItem.BigImage, Helpers.Consts.ImageTypesToLoad.ImageView);

            InitCartBar();
            LpBackend.Instance.ShowDeliveryCartIfNeeded();
            var tagView = FindViewById<TextView>(Resource.Id.menu_item_label);
            tagView.Visibility = string.IsNullOrEmpty(_menuItem.Tag) ? ViewStates.Gone : ViewStates.Visible;
            tagView.Text = _menuItem.Tag;
            // TagColor holds red, green and blue components at indexes 0 to 2; with no color the
            // layout's default background stays.
            if (_menuItem.TagColor != null)
                tagView.SetBackgroundColor(new Color(_menuItem.TagColor[0], _menuItem.TagColor[1], _menuItem.TagColor[2]));

            ViewGroup badgesContainer = FindViewById<ViewGroup>(Resource.Id.badges_container);
            Typeface badgesTypeface = Helpers.FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
            // Cleared first so the container holds only this item's badges.
            badgesContainer.RemoveAllViews();

            // Each badge is a round colored view with one character drawn in the icon typeface
            // loaded above; the three hot levels share one red and vegan uses green.
            foreach (MenuItem.BadgeType badgeType in _menuItem.BageTypes)
            {
                Color badgeColor = new Color();
                String badgeText = null;

                // A badge type not listed here keeps the default color and a null text, but it
                // still gets a view.
                switch (badgeType)
                {
                    case MenuItem.BadgeType.Hot1:
                        {
                            badgeColor = Color.Argb(255, 225, 65, 65);
                            badgeText = "5";
                            break;
                        }
                    case MenuItem.BadgeType.Hot2:
                        {
                            badgeColor = Color.Argb(255, 225, 65, 65);
                            badgeText = "6";
                            break;
                        }
                    case MenuItem.BadgeType.Hot3:
                        {
                            badgeColor = Color.Argb(255, 225, 65, 65);
                            badgeText = "7";
                            break;
                        }
                    case MenuItem.BadgeType.Vegan:
                        {
                            badgeColor = Color.Argb(255, 105, 165, 79);
                            badgeText = "4";
                            break;
                        }
                }

                TextView badgeView = new TextView(badgesContainer.Context);
                badgeView.SetTypeface(badgesTypeface, TypefaceStyle.Normal);
                badgeView.Text = badgeText;
                badgeView.SetTextColor(Color.White);
                badgeView.SetTextSize(Android.Util.ComplexUnitType.Dip, 24);
                
                Android.Support.V4.View.ViewCompat.SetBackground(badgeView, new global::Utils.Customdrawables.ColorCircleDrawable(badgeColor));
                // 4 dp converted to pixels for the current density, e.g. 8 px at density 2; the
                // top side gets no padding.
                int badgesPadding = (int)Android.Util.TypedValue.ApplyDimension(Android.Util.ComplexUnitType.Dip, 4.0f, badgesContainer.Context.Resources.DisplayMetrics);
                badgeView.SetPadding(badgesPadding, 0, badgesPadding, badgesPadding);
                badgesContainer.AddView(badgeView);
            }
        }

        /// <summary>
        /// Wraps the HTML in a font element whose inline style uses the light_blue resource color,
        /// so the description text takes that color.
        /// </summary>
        private void LoadHtmlToTextView(string text, TextView textView)
        {
            string hexColor = global::Utils.WebHelpers.HtmlHelper.GetRgbaColor(new Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.light_blue)));
            var styles = "color: " + hexColor;
            var formattedTextStart = "<font style='" + styles + "'>";
            var formattedTextEnd = "</font>";
            text = formattedTextStart + text + formattedTextEnd;

            // The view is emptied first so each call leaves only the new HTML, not text from an
            // earlier call.
            textView.Text = "";
            textView.AppendHtml(text);
        }

        protected override void OnStart()
        {
            base.OnStart();

            // OnStart runs on every return to the screen, so the count and controls reflect any
            // cart change made meanwhile.
            _amount.Text = _menuItem.OrderCount.ToString();
            UpdatePriceContainer();
            // This overrides the price text set by UpdatePriceContainer: PriceWithCurrency is
            // shown when PriceVisible is set; otherwise the price is hidden entirely.
            if (_menuItem.PriceVisible)
            {
                _itemPrice.Text = _menuItem.PriceWithCurrency;
                _itemPrice.Visibility = ViewStates.Visible;
            }
            else
            {
                _itemPrice.Visibility = ViewStates.Gone;
            }

            // Without the "delivery" feature no cart control is shown at all; with it, an item
            // already in the cart (count above 0) gets the stepper and one not in the cart gets
            // the add button.
            if (LpBackend.Instance.IsFeatureActive("delivery"))
            {
                FindViewById<View>(Resource.Id.items_control).Visibility = ViewStates.Visible;
                if (_menuItem.OrderCount > 0)
                {
                    ShowDeliveryAddRemoveControl();
                }
                else
                {
                    ShowDeliveryAddToCartControl();
                }
            }
            else
            {
                FindViewById<View>(Resource.Id.items_control).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// These two overrides keep exactly one of the add-to-cart button and the stepper visible.
        /// </summary>
        public override void ShowDeliveryAddToCartControl()
        {
            _itemsAddToCartContainer.Visibility = ViewStates.Visible;
            _itemsControlContainer.Visibility = ViewStates.Gone;
        }

        public override void ShowDeliveryAddRemoveControl()
        {
            _itemsAddToCartContainer.Visibility = ViewStates.Gone;
            _itemsControlContainer.Visibility = ViewStates.Visible;

            // The count text is refreshed as the stepper becomes visible.
            _amount.Text = _menuItem.OrderCount.ToString();
        }

        private void OnIncreaseAmount(object sender, EventArgs eventArgs)
        {
            // Counts stay within 0 to 99: at 99 the plus button does nothing.
            if (_menuItem.OrderCount == 99)
                return;
            // The new count is based on the item's current OrderCount and written to the cart by
            // item id; the label shows the computed value directly rather than reading it back.
            int count = _menuItem.OrderCount + 1;
            LpBackend.Instance.ApplyItemCountToCart(_menuItem.Id, count);
            _amount.Text = count.ToString();

            UpdateCartBar();
        }

        private void OnDecreaseAmount(object sender, EventArgs eventArgs)
        {
            // At 0 the minus button does nothing, so the count never goes below zero.
            if(_menuItem.OrderCount == 0)
                return;
            int count = _menuItem.OrderCount - 1;
            LpBackend.Instance.ApplyItemCountToCart(_menuItem.Id, count);
            _amount.Text = count.ToString();

            UpdateCartBar();
        }

        /// <summary>
        /// Shows the text from GetPriceTextToShow; when it is null or empty the price view becomes
        /// Invisible and keeps its space in the layout.
        /// </summary>
        private void UpdatePriceContainer()
        {
            bool isBonus;
            string priceText = _menuItem.GetPriceTextToShow(out isBonus);
            if (string.IsNullOrEmpty(priceText))
            {
                _itemPrice.Visibility = ViewStates.Invisible;
                return;
            }
            _itemPrice.Text = priceText;
            _itemPrice.Visibility = ViewStates.Visible;
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            // The item is refetched and its image redrawn only when the image is loaded and the
            // update bundle's CARD_ID equals this item's id; otherwise the existing item object is
            // reused below.
            if (_menuItem.BigImage.IsLoaded() && bundle != null && bundle.GetInt("CARD_ID") == _menuItem.Id)
            {
                _menuItem = LpBackend.Instance.GetMenuItem(_menuItem.Id);
                LoadLPImage(_itemImage, _menuItem.BigImage, Helpers.Consts.ImageTypesToLoad.ImageView);
            }
            UpdateCartBar();
            _previewText.Text = _menuItem.PreviewText;
            // The order here differs from OnStart: UpdatePriceContainer runs last, so its text and
            // visibility override these two lines.
            _itemPrice.Text = _menuItem.PriceWithCurrency ?? "";
            _itemPrice.Visibility = _menuItem.PriceVisible ? ViewStates.Visible : ViewStates.Gone;
            LoadHtmlToTextView(_menuItem.Description, _descriptionTextview);
            UpdatePriceContainer();
        }
    }
}
