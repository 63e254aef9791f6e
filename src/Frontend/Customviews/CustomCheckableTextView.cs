/*
 * A text view that keeps its own checked flag and reports it to Android as the state_checked
 * drawable state, so state-list drawables or colors can show the selection. A click flips the flag
 * before the normal click handling runs. Setting Checked directly redraws only when the value
 * actually changes.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Frontend.Customviews
{
    class CustomCheckableTextView : StyledTextView, ICheckable
    {
        private bool _mChecked;
        /// <summary>
        /// This single-entry state set is merged into the drawable state whenever the view is
        /// checked.
        /// </summary>
        private static readonly int[] CHECKED_STATE_SET = { Android.Resource.Attribute.StateChecked };

        protected CustomCheckableTextView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CustomCheckableTextView(Context context) : base(context)
        {
        }

        public CustomCheckableTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomCheckableTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool PerformClick()
        {
            // Toggling before base.PerformClick means click listeners, such as the one
            // CustomRadioGroup attaches, already see the new value.
            Toggle();
            return base.PerformClick();
        }

        public void Toggle()
        {
            _mChecked = !_mChecked;
            RefreshDrawableState();
        }

        public bool Checked
        {
            get
            {
                return _mChecked;
            }
            set
            {
                if (_mChecked != value)
                {
                    _mChecked = value;
                    RefreshDrawableState();
                }
            }
        }

        protected override int[] OnCreateDrawableState(int extraSpace)
        {
            // Asks the base for one spare slot, so MergeDrawableStates has room to append the
            // checked state.
            int[] drawableState = base.OnCreateDrawableState(extraSpace + 1);
            if (Checked)
            {
                MergeDrawableStates(drawableState, CHECKED_STATE_SET);
            }
            return drawableState;
        }
    }
}
