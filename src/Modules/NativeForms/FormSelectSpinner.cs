/*
 * A dropdown form field: a title plus a Spinner whose items are the answers' Values, in order. The
 * constructor preselects the answer whose Id matches the stored answer, which may be a List<int>
 * (its first element is used) or a plain int. GetAnswer maps the selected position back into
 * field.Answers by the same order and returns a single int Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary.FormProxy;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using Frontend.Helpers;

namespace Modules.NativeForms
{
    public class FormSelectSpinner : FrameLayout, IFormProxy
    {
        // Fields
        protected Field Field;
        protected Spinner Spinner;

        // Constructors

        protected FormSelectSpinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FormSelectSpinner(Context context) : base(context)
        {
        }

        public FormSelectSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FormSelectSpinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FormSelectSpinner(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public FormSelectSpinner(Context context, Field field)
            : base(context)
        {
            Field = field;

            var root = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_spinner, this, true);
            SetTitle(root);

            Spinner = root.FindViewById<Spinner>(Resource.Id.native_form_input_spinner);
            // This is a deferred query; it is run once by ToArray and again by Any.
            IEnumerable<String> options =
                field.Answers.Select(answer => answer.Value);

            LeftPaddingSpinnerAdapter adapter = new LeftPaddingSpinnerAdapter(context, options.ToArray())
            {
                DefaultTextColor = new Color(ContextCompat.GetColor(Context, Resource.Color.almostWhite))
            };
            Spinner.Adapter = adapter;

            // With no answers, Any() is false and no selection is attempted.
            if (field.EnteredAnswer != null && options.Any())
            {
                int selectedRestaurant = -1;
                // Any other Value type leaves -1 as the id to look up.
                if ((field.EnteredAnswer?.Value as List<int>)?.Count > 0)
                {
                    selectedRestaurant = (field.EnteredAnswer.Value as List<int>)[0];
                }
                else if (field.EnteredAnswer?.Value is int)
                {
                    selectedRestaurant = (int)field.EnteredAnswer.Value;
                }

                // Adapter positions follow field.Answers order. For answer ids [10, 20, 30] and a
                // stored 20, the index is 1. An id that is not found gives -1, and the spinner
                // keeps its default position.
                int selectedIndex = new List<int>(field.Answers.Select(item => item.Id)).IndexOf(selectedRestaurant);

                if (selectedIndex >= 0)
                {
                    Spinner.SetSelection(selectedIndex);
                }
            }
        }

        // Methods
        private void SetTitle(View root)
        {
            var title = root.FindViewById<TextView>(Resource.Id.native_form_title);
            // A null or empty title removes the title view from the layout.
            if (!string.IsNullOrEmpty(Field.Title))
            {
                title.Text = Field.Title;
                title.Visibility = ViewStates.Visible;
            }
            else
            {
                title.Visibility = ViewStates.Gone;
            }
        }

        public EnteredAnswer GetAnswer()
        {
            int selectedOptionIndex = Spinner.SelectedItemPosition;
            // The position is used directly as an index into field.Answers; the returned value is
            // a bare int, not a list.
            return new EnteredAnswer(Field, Field.Answers[selectedOptionIndex].Id);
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
            // This focuses the whole FrameLayout, not the Spinner inside it.
            RequestFocus();
        }
    }
}
