/*
 * Extends the bottom button with a horizontal counter of three text views, a minus, the current
 * number and a plus, built in code by the two context constructors. The counter views are exposed
 * as properties, so the owning screen can read the number and attach click handlers to the signs.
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
    /// Нижняя кнопка экрана позиции/карточки со счётчиком количества: "-", количество, "+"
    /// </summary>
    public class BottomCounterControlPanel : BottomButton
    {
        public LinearLayout CountSelector { get; private set; }
        public TextView DecreaseButton { get; private set; }
        public TextView CardOrder { get; private set; }
        public TextView IncreaseButton { get; private set; }

        protected BottomCounterControlPanel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public BottomCounterControlPanel(Context context) : base(context)
        {
            InitCounter(context);
        }

        public BottomCounterControlPanel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            InitCounter(context);
        }

        /// <summary>
        /// Runs once per instance. The counter starts at "1", and its row is inserted at child
        /// index 0, so it sits before any views the base button already holds.
        /// </summary>
        private void InitCounter(Context context)
        {
            CountSelector = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            DecreaseButton = new TextView(context) { Text = "-", Clickable = true };
            CardOrder = new TextView(context) { Text = "1" };
            IncreaseButton = new TextView(context) { Text = "+", Clickable = true };
            CountSelector.AddView(DecreaseButton);
            CountSelector.AddView(CardOrder);
            CountSelector.AddView(IncreaseButton);
            AddView(CountSelector, 0);
        }
    }
}
