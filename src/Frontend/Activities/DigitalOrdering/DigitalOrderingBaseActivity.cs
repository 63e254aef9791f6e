/*
 * Base for digital-ordering screens that share a cart bar. InitCartBar finds the bar and wires a
 * tap on it to open the cart screen. UpdateCartBar, which also runs on every resume, refreshes
 * price, count and warning from the engine's current order and shows the bar only while the cart
 * has items. InitCartBar has to run after the layout is set and before the show and hide methods,
 * because they use the bar it stores.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Frontend.Activities.DigitalOrdering;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;
using Frontend.Utils.Androidextensions;
using Java.Lang;
using Exception = System.Exception;

namespace Frontend.Activities.DigitalOrdering
{
    [Activity(Label = "DigitalOrderingBaseActivity")]
    public abstract class DigitalOrderingBaseActivity : BaseActivity 
    {
        private ViewGroup _cartBar;

        public void InitCartBar()
        {
            _cartBar = FindViewById<ViewGroup>(Resource.Id.cart_bar);

            var iconsFont = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
            FindViewById<TextView>(Resource.Id.cart_icon).SetTypeface(iconsFont, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.cart_icon).Text = "P";

            // On the cart screen itself the bar shows only its text; the icon and count are
            // hidden.
            _cartBar.FindViewById<TextView>(Resource.Id.cart_icon).Visibility = this is DigitalOrderingCartActivity ? ViewStates.Gone : ViewStates.Visible; 
            _cartBar.FindViewById<TextView>(Resource.Id.cart_number).Visibility = this is DigitalOrderingCartActivity ? ViewStates.Gone : ViewStates.Visible; 
            _cartBar.FindViewById<TextView>(Resource.Id.cart_text).Visibility = this is DigitalOrderingCartActivity ? ViewStates.Visible : ViewStates.Gone; 

            _cartBar.Click += (sender, args) =>
            {
                LpBackend.Instance.DOEngine.ShowDOCartScreen();
            };
        }

        public void UpdateCartBar()
        {
            // Does nothing until InitCartBar has run, or while there is no current order.
            if (_cartBar == null || LpBackend.Instance.DOEngine.CurrentOrder == null)
                return;

            // Filled by GetFormattedSummary; a true value makes the warning visible.
            var mayNotEnoughMoney = false;
            _cartBar.FindViewById<TextView>(Resource.Id.cart_price).Text = LpBackend.Instance.DOEngine.CurrentOrder.GetFormattedSummary(out mayNotEnoughMoney);
            _cartBar.FindViewById<TextView>(Resource.Id.cart_warning).Visibility = mayNotEnoughMoney ? ViewStates.Visible : ViewStates.Gone;
            _cartBar.FindViewById<TextView>(Resource.Id.cart_number).Text = LpBackend.Instance.DOEngine.CurrentOrder.CartCount.ToString();

            // The bar is shown when the cart holds items and hidden when it is empty; the
            // visibility checks skip calls that would not change anything.
            if (LpBackend.Instance.DOEngine.CurrentOrder.GetCartItemsList().Count > 0 && _cartBar.Visibility != ViewStates.Visible)
                ShowCartBar();
            if (LpBackend.Instance.DOEngine.CurrentOrder.GetCartItemsList().Count <= 0 && _cartBar.Visibility != ViewStates.Gone)
                HideCartBar(); 
        }

        public void HideCartBar()
        {
            _cartBar.Visibility = ViewStates.Gone;
        }

        public void ShowCartBar()
        {
            _cartBar.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Refreshing here picks up cart changes made on other screens.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            UpdateCartBar();
		}
	}
}
