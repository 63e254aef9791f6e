/*
 * Renders a boolean form field as a single checkbox and returns its state as an EnteredAnswer.
 * Only the constructor that takes a Field runs BaseInit. The other constructors leave Field and
 * CheckBox null, so GetAnswer needs an instance built from a Field. HightlightWrongAnswer and
 * SetFocusToAnswer do nothing for this control.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.FormProxy;
using Android.Support.V7.Widget;

namespace Modules.NativeForms
{
    public class FormCheckbox : Android.Widget.FrameLayout, IFormProxy
    {
        protected Field Field;
        protected AppCompatCheckBox CheckBox;

        /// <summary>
        /// The JNI handle constructor used by the Android runtime for an existing Java peer.
        /// </summary>
        protected FormCheckbox(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FormCheckbox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FormCheckbox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FormCheckbox(Context context) : base(context)
        {
        }

        public FormCheckbox(Context context, Field field) : base(context)
        {
            Field = field;
            BaseInit(context);
        }

        private void BaseInit(Context context)
        {
            // Inflated without attaching, then added explicitly with AddView below.
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.form_checkbox, this, false);
            CheckBox = view.FindViewById<AppCompatCheckBox>(Resource.Id.checkBox);
            CheckBox.Text = Field.Title;
            // The box is checked only for a stored answer whose value is the boolean true. A null
            // answer, a non-bool value or false leaves it unchecked.
            CheckBox.Checked = Field.EnteredAnswer != null && Field.EnteredAnswer.Value is bool && (bool) Field.EnteredAnswer.Value;
            AddView(view);
        }

        public EnteredAnswer GetAnswer()
        {
            // The answer is the current checked state as a bool.
            return new EnteredAnswer(Field, CheckBox.Checked);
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
    }
}
