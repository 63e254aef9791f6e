/*
 * A horizontal LinearLayout that creates its own action, price and coin text views and acts as a
 * single clickable button. SetActionButtonClick keeps at most one click handler attached.
 * EnableButton and ActionButtonInvalidate turn the enabled flag into clickability plus a 0.5 alpha
 * when disabled. BlockButtonWithText and SetAvailableButton work as a pair: the first disables the
 * button with a reason text, and the second restores the label it replaced.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Frontend.Customviews
{
    /// <summary>
    /// Wide button at the bottom of a screen: action text, optional price and coin sign
    /// </summary>
    public class BottomButton : LinearLayout
    {
        private const float DisabledAlpha = 0.5f;

        private EventHandler _actionClick;
        private bool _enableButton = true;
        private string _textBeforeBlock;

        public TextView ActionText { get; private set; }
        public TextView PriceText { get; private set; }
        public TextView PriceCoin { get; private set; }

        /// <summary>The clickable part is the whole panel</summary>
        public View ActionButton => this;

        /// <summary>
        /// Runtime constructor for wrapping an existing Java instance. It skips Init, so the child
        /// text views are not created on this path.
        /// </summary>
        protected BottomButton(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public BottomButton(Context context) : base(context)
        {
            Init(context);
        }

        public BottomButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            Orientation = Orientation.Horizontal;
            Clickable = true;
            ActionText = new TextView(context);
            PriceText = new TextView(context) { Visibility = ViewStates.Gone };
            PriceCoin = new TextView(context) { Visibility = ViewStates.Gone };
            AddView(ActionText);
            AddView(PriceText);
            AddView(PriceCoin);
        }

        public void SetActionButtonClick(EventHandler handler)
        {
            // The previous handler is removed first, so repeated calls do not stack handlers.
            // Passing null simply clears it.
            if (_actionClick != null)
                ActionButton.Click -= _actionClick;
            _actionClick = handler;
            if (_actionClick != null)
                ActionButton.Click += _actionClick;
        }

        public bool EnableButton
        {
            get { return _enableButton; }
            set
            {
                _enableButton = value;
                ActionButtonInvalidate();
            }
        }

        /// <summary>Applies the enabled state to the button look</summary>
        public void ActionButtonInvalidate()
        {
            ActionButton.Enabled = _enableButton;
            ActionButton.Clickable = _enableButton;
            ActionButton.Alpha = _enableButton ? 1f : DisabledAlpha;
            // Price visibility is derived again from its text, so a price written straight into
            // PriceText is shown or hidden on the next invalidate.
            PriceText.Visibility = string.IsNullOrEmpty(PriceText.Text) ? ViewStates.Gone : ViewStates.Visible;
        }

        public void SetPriceText(string price)
        {
            PriceText.Text = price;
            PriceText.Visibility = string.IsNullOrEmpty(price) ? ViewStates.Gone : ViewStates.Visible;
        }

        /// <summary>Disables the button and shows why on it</summary>
        public void BlockButtonWithText(string text)
        {
            // Only the first block saves the label, so blocking twice still restores the original
            // text rather than the first reason.
            if (_textBeforeBlock == null)
                _textBeforeBlock = ActionText.Text;
            ActionText.Text = text;
            EnableButton = false;
        }

        public void SetAvailableButton()
        {
            // If the button was never blocked, the label stays as it is and only the enabled state
            // changes.
            if (_textBeforeBlock != null)
            {
                ActionText.Text = _textBeforeBlock;
                _textBeforeBlock = null;
            }
            EnableButton = true;
        }
    }
}
