/*
 * Two collapsible containers for a group of modifiers. Each creates its DoCollapsable on first
 * access and passes itself in as the view to resize. The radio variant also tracks the check
 * button of every row added and keeps at most one of them checked.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Frontend.Customviews
{
    /// <summary>
    /// Контейнер модификаторов группы с выбором нескольких (checkbox), сворачиваемый
    /// </summary>
    public class DoGroupCheckModifier : LinearLayout, ICollapsableView
    {
        private DoCollapsable _doCollapsable;

        public DoGroupCheckModifier(Context context) : base(context)
        {
        }

        public DoCollapsable DoCollapsable => _doCollapsable ?? (_doCollapsable = new DoCollapsable(this));
    }

    /// <summary>
    /// Контейнер модификаторов группы с выбором одного (radio), сворачиваемый: отмеченный снимает отметку с остальных
    /// </summary>
    public class DoGroupRadioModifier : LinearLayout, ICollapsableView
    {
        private readonly List<CompoundButton> _buttons = new List<CompoundButton>();
        private DoCollapsable _doCollapsable;

        public DoGroupRadioModifier(Context context) : base(context)
        {
        }

        public DoCollapsable DoCollapsable => _doCollapsable ?? (_doCollapsable = new DoCollapsable(this));

        public override void AddView(View child)
        {
            base.AddView(child);
            // A row without a compound button under this id is still added to the layout, but it
            // takes no part in the exclusive checking.
            var button = child.FindViewById(Resource.Id.group_modifier_item_radio_button_or_checkbox) as CompoundButton;
            if (button == null)
                return;
            _buttons.Add(button);
            button.CheckedChange += (sender, args) =>
            {
                // Unchecking the others raises their own CheckedChange with IsChecked false, which
                // returns here at once, so the loop does not recurse. Example: with A checked,
                // checking B unchecks A, and B stays checked.
                if (!args.IsChecked)
                    return;
                foreach (var other in _buttons)
                {
                    if (other != button && other.Checked)
                        other.Checked = false;
                }
            };
        }
    }
}
