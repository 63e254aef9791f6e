/*
 * Shows a field's answers as a list of checkboxes and reads back the checked ones as a list of
 * answer ids. The constructor inflates one row per answer, tags each row with the answer's id, and
 * pre-checks rows whose id is in a previously entered List<int>. GetAnswer walks the same
 * container's children and reads those tags, so the tag key written here and the key read there
 * must stay the same.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace Modules.NativeForms
{
    public class FormCheckboxMultiselect : FormMultiSelect
    {
        protected LinearLayout LayoutGroup;

        public FormCheckboxMultiselect(Context context, Field field) : base(context)
        {
            Field = field;

            //діфолтне відображення
            var root = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_multiselect, this, true);
            SetTitle(root);

            LayoutGroup = root.FindViewById<LinearLayout>(Resource.Id.native_form_input_multiselect_container);

            // If there is no entered answer, or its Value is not a List<int>, the cast yields null
            // and no box starts checked.
            List<int> selectedAnswerId = field.EnteredAnswer?.Value as List<int>;
            foreach (Answer answer in field.Answers)
            {
                View v = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_multiselect_element, LayoutGroup, false);
                CheckBox cb = v.FindViewById<CheckBox>(Resource.Id.native_form_input_multiselect_element_cb);
                cb.Text = answer.Value;
                // The id goes on the row view rather than the CheckBox, so GetAnswer reads the tag
                // from each child of LayoutGroup and only then looks up the CheckBox inside it.
                v.SetTag(Resource.Id.native_form_input_multiselect_tag, answer.Id);
                LayoutGroup.AddView(v);

                if (selectedAnswerId != null && selectedAnswerId.Contains(answer.Id))
                {
                    cb.Checked = true;
                }
            }
        }

        public override EnteredAnswer GetAnswer()
        {
            var multiselectAnswers = new List<int>();
            // Children without the tag are skipped. The result follows view order, not the order
            // of checking: for answers with ids 7, 3 and 9 where 7 and 9 are checked, the result
            // is [7, 9]. If nothing is checked, the result is an empty list.
            for (int i = 0; i < LayoutGroup.ChildCount; i++)
            {
                View innerView = LayoutGroup.GetChildAt(i);
                Java.Lang.Object tag = innerView.GetTag(Resource.Id.native_form_input_multiselect_tag);
                if (tag != null)
                {
                    // The tag comes back as a Java object wrapping the stored int, and its string
                    // form converts back to the id.
                    int id = System.Convert.ToInt32(tag.ToString());

                    CheckBox cb = innerView.FindViewById<CheckBox>(Resource.Id.native_form_input_multiselect_element_cb);

                    if (cb.Checked)
                    {
                        multiselectAnswers.Add(id);
                    }
                }
            }

            return new EnteredAnswer(Field, multiselectAnswers);
        }
    }
}
