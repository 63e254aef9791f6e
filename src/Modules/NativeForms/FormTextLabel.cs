/*
 * Shows a read-only label inside a form: the field title in a small text layout, reported as an
 * answer with a null value. Only the Field constructor inflates the layout. Because it attaches to
 * this view directly, no AddView call is needed. The other constructors leave _text null, so Text
 * returns null for them. HightlightWrongAnswer and SetFocusToAnswer do nothing for a label.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.FormProxy;

namespace Modules.NativeForms
{
    public class FromTextLabel : FrameLayout, IFormProxy
    {
        protected Field Field;
        /// <summary>
        /// Readonly, and assigned only in the Field constructor.
        /// </summary>
        private readonly TextView _text;

        protected FromTextLabel(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FromTextLabel(Context context) : base(context)
        {
        }

        public FromTextLabel(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FromTextLabel(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FromTextLabel(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public FromTextLabel(Context context, Field field) : base(context)
        {
            Field = field;
            // attachToRoot is true, so the inflated layout is already a child of this view and
            // view is this FrameLayout.
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.form_text_small, this, true);
            _text = view.FindViewById<TextView>(Resource.Id.formText);
            _text.Text = field.Title;
        }

        public EnteredAnswer GetAnswer()
        {
            // A label carries no input, so its answer value is always null.
            return new EnteredAnswer(Field, null);
        }

        public Field GetField()
        {
            return Field;
        }

        public void HightlightWrongAnswer()
        {
        }

        public void SetFocusToAnswer()
        {
        }

        /// <summary>
        /// Exposes the label view so callers can restyle it.
        /// </summary>
        public TextView Text => _text;
    }
}
