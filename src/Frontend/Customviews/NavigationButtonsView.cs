/*
 * Bottom bar with a left and a right button, both created hidden and shown by whichever setter is
 * called. The long accent mode reuses the right button and hides the left one, which is why
 * OneLongButtonEnabled reads and writes the right button. Each button keeps only the handler last
 * passed for it, because SetButton detaches the previous handler before adding the new one.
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
    /// Bottom navigation of a screen: one long accent button, or two buttons (left and right)
    /// </summary>
    public class NavigationButtonsView : LinearLayout
    {
        private Button _leftButton;
        private Button _rightButton;
        private EventHandler _leftClick;
        private EventHandler _rightClick;

        protected NavigationButtonsView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public NavigationButtonsView(Context context) : base(context)
        {
            Init(context);
        }

        public NavigationButtonsView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        private void Init(Context context)
        {
            Orientation = Orientation.Horizontal;
            _leftButton = new Button(context) { Visibility = ViewStates.Gone };
            _rightButton = new Button(context) { Visibility = ViewStates.Gone };
            AddView(_leftButton);
            AddView(_rightButton);
        }

        /// <summary>
        /// Hides the base property so that disabling the bar also disables both buttons, not just
        /// the container.
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;
                _leftButton.Enabled = value;
                _rightButton.Enabled = value;
            }
        }

        /// <summary>Whether the long accent button can be pressed</summary>
        public bool OneLongButtonEnabled
        {
            get { return _rightButton.Enabled; }
            set { _rightButton.Enabled = value; }
        }

        /// <summary>One button over the whole width; a null handler keeps the current one</summary>
        public void SetOneLongAccentButton(string text, EventHandler handler)
        {
            // Only the left button is hidden here; SetButton makes the right one visible.
            _leftButton.Visibility = ViewStates.Gone;
            SetButton(_rightButton, ref _rightClick, text, handler);
        }

        public void SetButtons(string leftText, EventHandler leftHandler, string rightText, EventHandler rightHandler)
        {
            // Both buttons become visible with their texts, even when a handler is null.
            SetButton(_leftButton, ref _leftClick, leftText, leftHandler);
            SetButton(_rightButton, ref _rightClick, rightText, rightHandler);
        }

        private static void SetButton(Button button, ref EventHandler current, string text, EventHandler handler)
        {
            button.Text = text;
            button.Visibility = ViewStates.Visible;
            // Example: SetButtons("A", h1, …) followed by SetButtons("B", null, …) shows "B", and
            // a click still runs h1. Passing h2 instead detaches h1, so only h2 runs.
            if (handler == null)
                return;
            // current refers to _leftClick or _rightClick itself, so detaching and storing here
            // update that field directly.
            if (current != null)
                button.Click -= current;
            current = handler;
            button.Click += current;
        }
    }
}
