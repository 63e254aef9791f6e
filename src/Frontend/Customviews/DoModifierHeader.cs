/*
 * Header of a modifier group: a click toggles the linked group and turns the arrow to match, and
 * the header shows how many modifiers are chosen. GroupModifier, Arrow and the count view are
 * assigned from outside; while one of them is null, the calls that use it do nothing.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using TorriDor;

namespace Frontend.Customviews
{
    /// <summary>
    /// Заголовок группы модификаторов (do_group_modifier_header): название, выбранные модификаторы, их количество;
    /// нажатие сворачивает/разворачивает группу
    /// </summary>
    public class DoModifierHeader : LinearLayout
    {
        public ICollapsableView GroupModifier { get; set; }

        public View Arrow { get; set; }

        public DOGroupModifier.SelectionTypes SelectionType { get; set; }

        public TextView HeaderDescription { get; set; }

        public TextView CountInModifiersGroup { get; set; }

        protected DoModifierHeader(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public DoModifierHeader(Context context) : base(context)
        {
            Init();
        }

        public DoModifierHeader(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            // The current IsCollapsed decides the direction, so each click flips the state; clicks
            // before GroupModifier is set do nothing.
            Click += (sender, args) =>
            {
                if (GroupModifier != null)
                {
                    Expand(GroupModifier.DoCollapsable.IsCollapsed, true);
                }
            };
        }

        public void Expand(bool expand, bool animate)
        {
            if (GroupModifier == null)
                return;
            if (expand)
                GroupModifier.DoCollapsable.Expand(animate);
            else
                GroupModifier.DoCollapsable.Collaspse(animate);
            // A rotation of 180 turns the arrow over while the group is open; 0 restores it when
            // the group is collapsed.
            if (Arrow != null)
                Arrow.Rotation = expand ? 180 : 0;
        }

        public void SetCountModifiers(int count)
        {
            if (CountInModifiersGroup == null)
                return;
            CountInModifiersGroup.Text = count.ToString();
            // Example: a count of 3 in a multi-choice group shows "3"; a count of 0, or any count
            // in a SelectOne group, hides the text (Gone).
            CountInModifiersGroup.Visibility = count > 0 && SelectionType != DOGroupModifier.SelectionTypes.SelectOne
                ? ViewStates.Visible
                : ViewStates.Gone;
        }
    }
}
