/*
 * The single-choice counterpart of the checkbox list: it shows one RadioButton per answer inside a
 * CustomRadioGroup. Each row is tagged with its answer id under the same tag key, and rows are
 * pre-checked from a stored List<int>. GetAnswer returns a one-element id list, or null when no
 * tagged button is checked.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using Frontend.Customviews;

namespace Modules.NativeForms
{
    public class FormSelectRadio : FormMultiSelect
    {
        // Fields
        protected CustomRadioGroup RadioGroup;

        // Constructors
        public FormSelectRadio(Context context, Field field) : base(context)
        {
            Field = field;

            var root = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_radio, this, true);
            SetTitle(root);

            RadioGroup = root.FindViewById<CustomRadioGroup>(Resource.Id.native_form_input_radio_container);

            List<int> selectedAnswerId = field.EnteredAnswer?.Value as List<int>;

            foreach (Answer answer in field.Answers)
            {
                View v = LayoutInflater.From(context).Inflate(Resource.Layout.native_form_input_radio_element, RadioGroup, false);
                RadioButton cb = v.FindViewById<RadioButton>(Resource.Id.native_form_input_radio_element_cb);
                cb.Text = answer.Value;
                // This reuses the multiselect tag key, and GetAnswer reads it back with the same
                // key.
                v.SetTag(Resource.Id.native_form_input_multiselect_tag, answer.Id);
                RadioGroup.AddView(v);

                // If the stored list matches several answers, each matching button is checked in
                // turn; which one stays checked is decided by CustomRadioGroup.
                if (selectedAnswerId != null && selectedAnswerId.Contains(answer.Id))
                {
                    cb.Checked = true;
                }
            }
        }

        // Methods
        public override EnteredAnswer GetAnswer()
        {
            // The tag sits on the row view, not the RadioButton, so it is read from the checked
            // button's container.
            var radioButtonParentView = RadioGroup.GetCheckedViewContainer();
            Java.Lang.Object tag = radioButtonParentView?.GetTag(Resource.Id.native_form_input_multiselect_tag);
            // Callers get null instead of an EnteredAnswer when nothing is selected.
            if (tag == null)
            {
                return null;
            }

            int id = System.Convert.ToInt32(tag.ToString());

            // Id 4 becomes the list [4], the same shape the checkbox list produces.
            return new EnteredAnswer(Field, new List<int>{id});
        }
    }
}
