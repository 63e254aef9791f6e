/*
 * A vertical LinearLayout that turns every ICheckable among its children, however deeply nested,
 * into one single-choice group. Views added through the overridden AddView are searched
 * recursively. Each checkable found is recorded in Checkables and gets a click handler that checks
 * it and unchecks every other recorded one. GetCheckedViewContainer maps the current choice back
 * to the direct child of this group that holds it.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace Frontend.Customviews
{
    public class CustomRadioGroup : LinearLayout
    {
        public List<ICheckable> Checkables { get; private set; } = new List<ICheckable>();

        protected CustomRadioGroup(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Init(); }

        public CustomRadioGroup(Context context) : base(context) { Init(); }

        public CustomRadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }

        public CustomRadioGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(); }

        public CustomRadioGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Init(); }

        private void Init()
        {
            Orientation = Orientation.Vertical;
        }

        public override void AddView(View child, int index, ViewGroup.LayoutParams @params)
        {
            base.AddView(child, index, @params);
            // The base add runs first, then the new view and any ViewGroup contents it already has
            // are registered.
            ParseChild(child);
        }

        public override void RemoveAllViews()
        {
            base.RemoveAllViews();
            // Only the list is replaced; views added afterwards are registered into the new list.
            Checkables = new List<ICheckable>();
        }

        public View GetCheckedViewContainer()
        {
            ICheckable checkedView = null;

            // If several are checked, the last one in registration order wins. If none is checked,
            // the method returns null.
            foreach (var checkable in Checkables)
            {
                if (checkable.Checked)
                {
                    checkedView = checkable;
                }
            }

            if (checkedView == null)
            {
                return null;
            }

            View result = checkedView as View;
            // Climbs from the checkable through its parents until it reaches a view whose parent
            // is this group. For example, a text view inside a row layout yields the row.
            while (result.Parent != this)
            {
                result = (View)result.Parent;
            }

            return result;
        }

        public void ParseChild(View child)
        {
            // Calling ParseChild again for the same view registers it twice and attaches a second
            // handler.
            if (child is ICheckable)
            {
                Checkables.Add((ICheckable)child);
                child.Click += (sender, args) =>
                {
                    foreach (var checkable in Checkables)
                    {
                        // Compares each checkable with the clicked view by reference. Clicking the
                        // second of three items leaves them false, true, false.
                        checkable.Checked = checkable == sender;
                    }
                };
            } else if (child is ViewGroup)
            {
                ParseChildren((ViewGroup)child);
            }
        }
        
        public void ParseChildren(ViewGroup child)
        {
            for (int i = 0; i < child.ChildCount; i++)
            {
                ParseChild(child.GetChildAt(i));
            }
        }
    }
}
