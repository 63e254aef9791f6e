/*
 * Fills the item screen of digital ordering. It shows a short description that collapses behind a
 * gradient when too tall, quantity buttons on the bottom panel, and one header plus one selectable
 * list per modifier group. InitModifers stores the menu position and cart item that the modifier
 * handlers, the increase button and ShowToDoModifer later read, so it has to run before those are
 * used. Each modifier toggle updates the cart item, then refreshes its group header and the total
 * price. ShowToDoModifer finds a group's header by counting header views in the container, then
 * scrolls to it and flashes it.
 */
using System;
using System.Collections.Generic;
using Android.Animation;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;
using TorriDor;
using Orientation = Android.Widget.Orientation;

namespace Frontend.Activities.Viewhelpers {
    
    public class DigitalOrderingItemActivityViews : ImageParalaxViewController {

        /// <summary>
        /// Set by InitModifers; read by ShowToDoModifer, by the free-options hint and by the
        /// increase button's limit.
        /// </summary>
        DOPosition _menuPosition;
        /// <summary>
        /// Cart entry that modifier selections are written to; set by InitModifers.
        /// </summary>
        DOCartPosition _cartItem;


        public DigitalOrderingItemActivityViews(BaseActivity activity) : base(activity) {
            
        }


       

        public override void SetDescription(string description, string stub = null) {
            base.SetDescription(description, stub);
            // Width is capped at the screen width and height is left unspecified, so
            // MeasuredHeight is the full height the text needs at that width.
            ShortDescription.Measure(View.MeasureSpec.MakeMeasureSpec(Activity.Resources.DisplayMetrics.WidthPixels, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified));
            int measuredHeight = ShortDescription.MeasuredHeight;

            int collapsedHeight = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.do_item_collapsed_short_description_height);
            // Only text taller than the collapsed dimension gets collapsed; shorter text is shown
            // as is.
            if (measuredHeight > collapsedHeight) {
                CollapsedDescription(collapsedHeight);
            }
        }


        void CollapsedDescription(int collapsedHeight) {            
            DoCollapsable collapsableView = new DoCollapsable(ShortDescription);
            collapsableView.ConnectScrollView(NestedScrollVIew);
            collapsableView.CollapsedHeight = collapsedHeight;
            collapsableView.Collaspse(false);

            // The gradient is set as the foreground, over the clipped text.
            Drawable gradient = GetSecondaryGradient();
            ShortDescription.Foreground = gradient;
            
            ShortDescription.Click += (sender, args) => {
                // The handler acts only while the text is collapsed, so once it has expanded
                // further taps do nothing; the gradient stays attached with alpha 0.
                if (collapsableView.IsCollapsed) {   
                    // Hide gradient
                    ObjectAnimator anim = ObjectAnimator.OfPropertyValuesHolder(gradient, PropertyValuesHolder.OfInt("alpha", 255, 0));
                    anim.SetDuration(400);
                    anim.Start();
                    
                    collapsableView.Expand();
                }
            };
        }




        public void SetupCartItem(DOCartPosition doCartPosition) {
            BottomControlPanel.PriceCoin.Text = "A";
            BottomControlPanel.CardOrder.Text = doCartPosition.Count.ToString();

            // Decrease stops at 1: at count 1 the press is ignored, and at 3 the count drops to 2,
            // after which the count and total price labels are updated.
            BottomControlPanel.DecreaseButton.Click += (sender, args) => {
                                                           // Stick to min order = 1
                                                           if (doCartPosition.Count < 2) {
                                                               return;
                                                           }
                                                           doCartPosition.Count = doCartPosition.Count - 1;
                                                           BottomControlPanel.CardOrder.Text = doCartPosition.Count.ToString();
                                                           BottomControlPanel.PriceText.Text = doCartPosition.GetTotalPriceString();
                                                       };

            // The limit check reads _cartItem and _menuPosition, so InitModifers must have run
            // first; the count itself is changed on doCartPosition.
            BottomControlPanel.IncreaseButton.Click += (sender, args) => {
                                                           // Stick to max order
                                                           if (_cartItem.Count >= _menuPosition.MaxCountToUse) {
                                                               return;
                                                           }
                                                           doCartPosition.Count = doCartPosition.Count + 1;
                                                           BottomControlPanel.CardOrder.Text = doCartPosition.Count.ToString();
                                                           
                                                           BottomControlPanel.PriceText.Text = doCartPosition.GetTotalPriceString();
                                                       };
        }




        public void ShowToDoModifer(DOGroupModifier doGroupModifier) {
            if (doGroupModifier == null) {
                return;
            }

            // The group's position in _menuPosition.GroupModifiers is matched against the order of
            // headers in ModifiersContainer, which InitModifers builds in the same order.
            int containerChildIndex = _menuPosition.GroupModifiers.IndexOf(doGroupModifier);
            if (containerChildIndex == -1) {
                return;
            }

            int groupIndex = -1;
            View doHeaderView = null;

            // Counts only header views, skipping group lists and dividers. Example: for target
            // index 1 with children header A, list A, divider, header B, the loop stops at header
            // B with groupIndex 1. If no header reaches the index, doHeaderView is left as the
            // last child visited.
            for (int i = 0; i < ModifiersContainer.ChildCount; i++) {
                doHeaderView = ModifiersContainer.GetChildAt(i);
                if (doHeaderView.Id == Resource.Id.do_header_group_modifier_id) {
                    groupIndex++;
                    if (groupIndex == containerChildIndex) {
                        break;
                    }
                }
            }
            
            _ScrollToAndFlashView(doHeaderView);
        }


        void _SmoothScrollToView(View view) {
            int distToCategoryElement = NestedScrollVIew.GetVerticalDistToView(view);
            // Subtracts the toolbar height so the header ends up just below the toolbar instead of
            // under it.
            distToCategoryElement -= Toolbar.Height;
            NestedScrollVIew.SmoothScrollBy(0, distToCategoryElement);
        }


        void _ScrollToAndFlashView(View doHeaderView) {
            if (doHeaderView == null) {
                return;
            }
            _SmoothScrollToView(doHeaderView);

            // Takes a colour from a resource and replaces its alpha with an integer resource value
            // cast to a byte.
            Color flashingColor = new Color(ContextCompat.GetColor(Activity, Resource.Color.main_special_gray_reversed)) {
                A = (byte)Activity.Resources.GetInteger(Resource.Integer.flashing_animation_alpha)
            };

            doHeaderView.Flash(flashingColor);
        }





        public void InitModifers(DOPosition menuPosition, DOCartPosition cartItem) {
            _cartItem = cartItem;
            _menuPosition = menuPosition;

            // Clears earlier views, so a repeated call rebuilds the list instead of appending to
            // it.
            ModifiersContainer.RemoveAllViews();
            List<DOGroupModifier> doGroupModifierList = menuPosition.GroupModifiers;
            foreach (DOGroupModifier doGroupModifier in doGroupModifierList) {
                DoModifierHeader doModifierHeaderView = _InitModifierHeader(doGroupModifier, ModifiersContainer);
                ModifiersContainer.AddView(doModifierHeaderView);

                LinearLayout groupModifierRoot = _InitGroupModifiersRoot(doGroupModifier);
                // Header and list are linked only for collapsible groups: the list is cast to
                // ICollapsableView, and the header is expanded and tied to the scroll view.
                if (doGroupModifier.CollapsibleType(menuPosition) != DOGroupModifierSetting.Collapsible.False) {
                    ICollapsableView groupModifier = groupModifierRoot as ICollapsableView;
                    doModifierHeaderView.GroupModifier = groupModifier;

                    doModifierHeaderView.Expand(false, false);   
                    doModifierHeaderView.GroupModifier.DoCollapsable.ConnectScrollView(NestedScrollVIew);
                }

                // Inside each group list, the free-options hint, if any, comes before the modifier
                // rows.
                _AddDescriptionAboutFree(doGroupModifier, groupModifierRoot);
                foreach (DOModifier doModifier in doGroupModifier.Modifiers) {
                    View modifierView = _InitModifier(doModifier, doGroupModifier, groupModifierRoot, doModifierHeaderView);
                    groupModifierRoot.AddView(modifierView);
                }
                ModifiersContainer.AddView(groupModifierRoot);
                // Reference comparison with the last list element, so no divider follows the final
                // group.
                if (doGroupModifier != doGroupModifierList[doGroupModifierList.Count-1]) {
                    // Add gap between two doGroupModifiers
                    _AddHorizontalLine(ModifiersContainer);
                }
            }
        }


        View _InitModifier(DOModifier doModifier, DOGroupModifier doGroupModifier,ViewGroup root, DoModifierHeader doModifierHeader) {
            bool selectOne = (doGroupModifier.SelectionType == DOGroupModifier.SelectionTypes.SelectOne);
            // Single-choice groups get radio rows and all others get checkbox rows; both layouts
            // share the button id looked up next.
            View groupModifierUnit = LayoutInflater.From(Activity).Inflate(selectOne
                                                                         ? Resource.Layout.do_single_group_modifier_item  
                                                                         : Resource.Layout.do_multiple_group_modifier_item
                                                                     , root, false);
            var select = groupModifierUnit.FindViewById(Resource.Id.group_modifier_item_radio_button_or_checkbox) as CompoundButton;
            // Set before the CheckedChange handler is attached, so it triggers no cart update; the
            // lines below register defaults in the cart directly.
            select.Checked = doGroupModifier.DefaultModifiers.Contains(doModifier);
            // Fake button
            groupModifierUnit.Click += (sender, e) => {
                // Tapping anywhere on the row toggles the button as if it were pressed.
                select.PerformClick();
            };
            if (select.Checked) { // Fixing iterative selecting
                _cartItem.SelectModifier(doGroupModifier, doModifier);
            }
            select.CheckedChange += (sender, args) => {
                // Add iterative selecting
                if (args.IsChecked) {
                    if (selectOne) {
                        // Radio rows act only when checked; unchecking a radio row leaves the cart
                        // as it is.
                        _cartItem.SelectModifierRadio(doGroupModifier, doModifier);
                    } else {
                        // When the cart refuses the selection, the device vibrates and the box is
                        // unchecked again; changing Checked raises this event once more with the
                        // opposite state.
                        bool res = _cartItem.SelectModifier(doGroupModifier, doModifier);
                        if (!res) {
                            Activity.Vibrate();
                            select.Checked = false;
                        }
                    }
                } else {    
                    if (!selectOne) {
                        // A refused deselection vibrates and re-checks the box in the same way.
                        bool res = _cartItem.DeselectModifier(doGroupModifier, doModifier);
                        if (!res) {
                            Activity.Vibrate();
                            select.Checked = true;
                        }
                    }
                }

                // After every change, the header text, selected count and total price are read
                // back from the cart item.
                doModifierHeader.HeaderDescription.Text = _cartItem.ModifiersTextWithComma(doGroupModifier);
                doModifierHeader.SetCountModifiers( _cartItem.GetModifiersCountInModifiersGroup(doGroupModifier.Id));

                BottomControlPanel.PriceText.Text = _cartItem.GetTotalPriceString();
            };

            TextView modifierTitle = groupModifierUnit.FindViewById<TextView>(Resource.Id.modifier_text);
            modifierTitle.Text = doModifier.Title;

            TextView modifierPrice = groupModifierUnit.FindViewById<TextView>(Resource.Id.modifier_price);
            modifierPrice.Text = doModifier.FormattedPrice;

            return groupModifierUnit;
        }

        void _AddDescriptionAboutFree(DOGroupModifier doGroupModifier, ViewGroup groupModifierRoot) {
            string freePriceString = doGroupModifier.GetFreeOptionsString(_menuPosition);
            // The hint is added only when the group reports a non-empty free-options string.
            if (!String.IsNullOrEmpty(freePriceString)) {
                // Add hint about free items
                TextView textAboutFree = LayoutInflater.From(Activity)
                                                       .Inflate(Resource.Layout.do_group_modifier_hint, groupModifierRoot,
                                                                false).JavaCast<TextView>();
                textAboutFree.Text = freePriceString;
                groupModifierRoot.AddView(textAboutFree);
            }
        }


        DoModifierHeader _InitModifierHeader(DOGroupModifier doGroupModifier, ViewGroup modifiersContainer) {
            DoModifierHeader doModifierHeader = LayoutInflater.From(Activity)
                                                        .Inflate(Resource.Layout.do_group_modifier_header,
                                                                 modifiersContainer, false).JavaCast<DoModifierHeader>();

            TextView modifierTitle = doModifierHeader.FindViewById<TextView>(Resource.Id.group_modifier_name);
            modifierTitle.Text = doGroupModifier.Title;

            TextView requiredLabel = doModifierHeader.FindViewById<TextView>(Resource.Id.group_modifier_required_label);
            // Required groups show the label and hide the arrow; all other groups hide the label
            // with Gone, so it takes no space.
            requiredLabel.Visibility = doGroupModifier.Required ? ViewStates.Visible : ViewStates.Gone;
            requiredLabel.Text = I18N.DO_REQUIRED;
            
            TextView groupModifierHeaderDescription = doModifierHeader.FindViewById<TextView>(Resource.Id.group_modifier_header_description);

            groupModifierHeaderDescription.Text = doGroupModifier.DefaultModifiersText;
            
            View modifierGroupArrow = doModifierHeader.FindViewById(Resource.Id.group_modifier_arrow);


            doModifierHeader.SelectionType = doGroupModifier.SelectionType;
            doModifierHeader.HeaderDescription = groupModifierHeaderDescription;
            doModifierHeader.Arrow = modifierGroupArrow;
            if (doGroupModifier.Required) {
                // Hide arrow, it can't be expanded
                doModifierHeader.Arrow.Visibility = ViewStates.Gone;
            }
            doModifierHeader.CountInModifiersGroup =
                doModifierHeader.FindViewById<TextView>(Resource.Id.group_modifier_countInModifiersGroup);
            // The initial count is the number of default modifiers, matching the defaults
            // registered in _InitModifier.
            doModifierHeader.SetCountModifiers(doGroupModifier.DefaultModifiers.Count);

            return doModifierHeader;
        }


        LinearLayout _InitGroupModifiersRoot(DOGroupModifier doGroupModifier) {
            LinearLayout groupModifierRoot;
            // Uses a radio container for single choice and a check container otherwise; both are
            // used as LinearLayout and, for collapsible groups, as ICollapsableView.
            if (doGroupModifier.SelectionType == DOGroupModifier.SelectionTypes.SelectOne) {
                groupModifierRoot = new DoGroupRadioModifier(Activity);
            } else {
                groupModifierRoot = new DoGroupCheckModifier(Activity);
            }

            int paddingHorizontal = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.do_group_modifier_horizontal_padding);
            groupModifierRoot.SetPadding(paddingHorizontal, 0, paddingHorizontal, 0);

            // Every group list gets this same id.
            groupModifierRoot.Id = Resource.Id.do_modifier_group_id;
            groupModifierRoot.Orientation = Orientation.Vertical;
            groupModifierRoot.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            return groupModifierRoot;
        }


        void _AddHorizontalLine(LinearLayout modifiersContainer) {
            // attachToRoot is true, so the divider is added to the container directly and nothing
            // needs returning.
            LayoutInflater.From(Activity).Inflate(Resource.Layout.do_group_modifier_divider, modifiersContainer, true);
        }
        
    }
}
