/*
 * A standalone IFormProxy counter field: it shows the field title and a whole number that starts
 * at 1, with minus and plus buttons. The displayed text is the only state; each click parses it,
 * changes it by one and writes it back, and the value never goes below 1. Only the (Context,
 * Field) constructor sets the field and builds the views. GetAnswer returns the text as a string.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary.FormProxy;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.ModelFolder.Forms;
using Frontend.Helpers;

namespace Modules.NativeForms
{
    public class FormNumberPicker : LinearLayout, IFormProxy
    {
        // Fields

        private Field _field;
        private TextView _valueView;
        private TextView _descriptionView;

        // Constructors

        protected FormNumberPicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FormNumberPicker(Context context) : base(context)
        {
        }

        public FormNumberPicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FormNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs,
            defStyleAttr)
        {
        }

        public FormNumberPicker(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
            attrs, defStyleAttr, defStyleRes)
        {
        }

        public FormNumberPicker(Context context, Field field) : base(context)
        {
            _field = field;

            Init(context);
        }

        // Methods

        private void Init(Context context)
        {
            // The layout is attached directly to this LinearLayout.
            var root = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_numberpicker, this, true);
            _valueView = root.FindViewById<TextView>(Resource.Id.native_form_input_numberpicker_value);
            _descriptionView = root.FindViewById<TextView>(Resource.Id.native_form_input_numberpicker_description);

            // The value always starts at 1, regardless of any answer already stored on the field.
            _valueView.Text = "1";
            _descriptionView.Text = _field.Title;


            TextView plusView = root.FindViewById<TextView>(Resource.Id.native_form_input_numberpicker_btn_plus);
            TextView minusView = root.FindViewById<TextView>(Resource.Id.native_form_input_numberpicker_btn_minus);
            // The buttons are drawn in an icon font, so "-" and "+" are rendered as that font's
            // glyphs.
            var typeface = FontsLoader.LoadTypeface(context, "icon_fonts.ttf");
            minusView.SetTypeface(typeface, Android.Graphics.TypefaceStyle.Normal);
            plusView.SetTypeface(typeface, Android.Graphics.TypefaceStyle.Normal);

            minusView.Text = "-";
            plusView.Text = "+";

            minusView.Click += (sender, args) =>
            {
                int val = Convert.ToInt32(_valueView.Text);

                // 1 is the floor: pressing minus at 1 does nothing, and at 3 it gives 2.
                if (val == 1)
                    return;

                _valueView.Text = (--val).ToString();
            };

            plusView.Click += (sender, args) =>
            {
                int val = Convert.ToInt32(_valueView.Text);

                // There is no upper bound; each press adds one to the parsed text.
                _valueView.Text = (++val).ToString();
            };
        }

        public EnteredAnswer GetAnswer()
        {
            // The answer value is the string, for example "3", not an int.
            return new EnteredAnswer(_field, _valueView.Text);
        }

        public Field GetField()
        {
            return _field;
        }

        /// <summary>
        /// Both methods are empty here: no highlighting is done and focus is not moved.
        /// </summary>
        public void HightlightWrongAnswer()
        {

        }

        public void SetFocusToAnswer()
        {

        }
    }
}
