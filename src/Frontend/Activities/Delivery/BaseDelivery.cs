/*
 * Gives delivery menu activities a bottom cart bar that shows the number of units and the total
 * price from LpBackend's Menu and opens the cart when clicked. A subclass calls InitCartBar after
 * setting its layout. Later calls to UpdateCartBar, from OnResume and from the add/remove control
 * hooks, refresh the figures and show or hide the bar as the backend decides. In a layout without
 * a cart_bar view, the bar methods have no effect.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Frontend.Helpers;

namespace Frontend.Activities.Delivery
{
    /// <summary>
    /// Базовый экран меню доставки (не цифровой заказ): панель корзины внизу (cart_bar) по Model.Menu
    /// </summary>
    public abstract class BaseDelivery : BaseActivity
    {
        private ViewGroup _cartBar;

        public void InitCartBar()
        {
            // Must run after SetContentView, since FindViewById searches the current layout. A
            // null result turns every later bar call into a no-op.
            _cartBar = FindViewById<ViewGroup>(Resource.Id.cart_bar);
            if (_cartBar == null)
                return;

            var iconsFont = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
            var cartIcon = _cartBar.FindViewById<TextView>(Resource.Id.cart_icon);
            cartIcon.SetTypeface(iconsFont, TypefaceStyle.Normal);
            cartIcon.Text = "P";
            _cartBar.FindViewById<TextView>(Resource.Id.cart_text).Visibility = ViewStates.Gone;
            _cartBar.FindViewById<TextView>(Resource.Id.cart_warning).Visibility = ViewStates.Gone;

            // A handler is added on every InitCartBar call, so one call per activity gives one
            // navigation per click.
            _cartBar.Click += (sender, args) => LpBackend.Instance.OnClickedGoToCartScreen();
            UpdateCartBar();
        }

        public void UpdateCartBar()
        {
            var menu = LpBackend.Instance.Menu;
            if (_cartBar == null || menu == null)
                return;

            // Shows the sum of OrderCount over cart items, not the number of entries: two of one
            // dish and three of another shows 5.
            int count = 0;
            foreach (var item in menu.GetCartItems())
                count += item.OrderCount;
            _cartBar.FindViewById<TextView>(Resource.Id.cart_number).Text = count.ToString();
            _cartBar.FindViewById<TextView>(Resource.Id.cart_price).Text = menu.TotalPriceInCurrency();

            // The backend decides visibility on each update; the count plays no part in it.
            if (LpBackend.Instance.IsDeliveryCartShowingNeeded())
                ShowCartBar();
            else
                HideCartBar();
        }

        public void ShowCartBar()
        {
            if (_cartBar != null)
                _cartBar.Visibility = ViewStates.Visible;
        }

        public void HideCartBar()
        {
            if (_cartBar != null)
                _cartBar.Visibility = ViewStates.Gone;
        }

        /// <summary> Переключение кнопок "в корзину" / "+ -": они есть только на экране пункта меню </summary>
        public virtual void ShowDeliveryAddToCartControl()
        {
            UpdateCartBar();
        }

        public virtual void ShowDeliveryAddRemoveControl()
        {
            UpdateCartBar();
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Refreshes the figures on return from another screen, such as the cart, where counts
            // may have changed.
            UpdateCartBar();
        }
    }
}
