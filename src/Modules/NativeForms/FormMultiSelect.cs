/*
 * Abstract base for multi-select form fields. A subclass supplies GetAnswer and its own layout,
 * and must set Field before calling SetTitle with the inflated root. SetTitle shows the field
 * title, or hides the title view when the title is empty. SetFocusToAnswer clears focus and then
 * flashes the visible title in the accent color, or flashes the whole control when the title is
 * hidden. SetTitle must run before SetFocusToAnswer, because Title is only assigned there.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.FormProxy;
using Frontend.Utils.Androidextensions;

namespace Modules.NativeForms
{
    public abstract class FormMultiSelect : Android.Widget.FrameLayout, IFormProxy
    {
        protected Field Field;
        protected TextView Title;

        protected FormMultiSelect(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected FormMultiSelect(Context context) : base(context)
        {
        }

        protected FormMultiSelect(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected FormMultiSelect(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        protected FormMultiSelect(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }


        /// <summary>
        /// Requires Field to be set and root to contain a view with Resource.Id.title.
        /// </summary>
        protected void SetTitle(View root)
        {
            Title = root.FindViewById<TextView>(Resource.Id.title);
            if (!string.IsNullOrEmpty(Field.Title)) {
                Title.Text = Field.Title;
                Title.Visibility = ViewStates.Visible;
            }
            else {
                // Gone removes the title from the layout entirely, and SetFocusToAnswer uses this
                // state to choose what to flash.
                Title.Visibility = ViewStates.Gone;
            }
        }

        public abstract EnteredAnswer GetAnswer();

        public Field GetField()
        {
            return Field;
        }

        public void HightlightWrongAnswer()
        {
        }

        public void SetFocusToAnswer()
        {
            // Focus is cleared before the flash.
            ClearFocus();

            if (Title.Visibility == ViewStates.Gone) {
                _ScrollToAndFlashView(this);
            }
            else {
                _ScrollToAndFlashView(Title);
            }
        }

        private void _ScrollToAndFlashView(View doHeaderView)
        {
            // The null check makes a missing target a no-op.
            if (doHeaderView != null) {
                SmoothScrollToView(doHeaderView);
                FlashView(doHeaderView);
            }
        }

        private void SmoothScrollToView(View view)
        {
        }

        private void FlashView(View doHeaderView)
        {
            // The accent color with its alpha replaced by an integer resource. The cast to byte
            // keeps only the low 8 bits, so the resource must lie between 0 and 255.
            Color initial = new Color(ContextCompat.GetColor(Context, Resource.Color.colorAccent)) { A = (byte)Resources.GetInteger(Resource.Integer.half_translucent_alpha) };
            // Flash is an extension method from Frontend.Utils.Androidextensions.
            doHeaderView.Flash(initial);
        }
    }
}
