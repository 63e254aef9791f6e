/*
 * Builds payment-method rows for a dialog from a list of items of type T. Subclasses decide each
 * row's text and delete button through SetupMethodText and SetupDeleteButton. SetupButtons renders
 * a plain list. SetupRadioButtons renders a selectable list that pre-checks the item equal to
 * CurrentMethod and reports taps through SelectedPaymentMethod. InflateAddNewCard appends a row
 * whose click raises ClickAddNewCard.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Frontend.Customviews;
using TorriDor;


namespace Frontend.Activities {
    public abstract class AbstactDialogChooser<T> where T : class {
        /// <summary>
        /// Item to pre-check in SetupRadioButtons, compared with Equals; when it is null, every
        /// radio button starts unchecked.
        /// </summary>
        protected T CurrentMethod;

        public Action<T> SelectedPaymentMethod;

        public Action ClickAddNewCard;

        protected readonly Context Context;


        protected AbstactDialogChooser(Context context) {
            Context = context;
        }

        protected abstract void SetupMethodText(TextView paymentText, T method);
        protected abstract void SetupDeleteButton(View deleteButton, T method);


        public void InflateAddNewCard(ViewGroup viewGroup) {
            View addNewCardCell = LayoutInflater.From(Context).Inflate(Resource.Layout.cell_add_new_payment, viewGroup, false);
            addNewCardCell.Click += (sender, args) => {
                ClickAddNewCard?.Invoke();              
            };
            viewGroup.AddView(addNewCardCell);
        }


        public void SetupButtons(ViewGroup paymentListContainer, IList<T> methods) {
            // Clears the container first, so calling this again with a new list replaces the rows
            // instead of adding to them.
            paymentListContainer.RemoveAllViews();
            foreach (T method in methods) {

                View paymentCardMethod = LayoutInflater.From(Context).Inflate(Resource.Layout.dialog_cell_payment_card, paymentListContainer, false);
                View deleteButton = paymentCardMethod.FindViewById(Resource.Id.dialog_cell_card_payment_delete_btn);

                SetupDeleteButton(deleteButton, method);

                TextView paymentText = paymentCardMethod.FindViewById<TextView>(Resource.Id.dialog_cell_card_payment_text);

                SetupMethodText(paymentText, method);

                paymentListContainer.AddView(paymentCardMethod);
            }


        }

        public void SetupRadioButtons(CustomRadioGroup radioGroup, IList<T> methods) {

            // The group is not cleared here, unlike in SetupButtons, so rows are appended to
            // whatever the group already holds.
            foreach (T method in methods) {                
                View paymentCardMethod = LayoutInflater.From(Context).Inflate(Resource.Layout.dialog_cell_payment_card_radio_button, radioGroup, false);
                AppCompatRadioButton radioButton = paymentCardMethod.FindViewById<AppCompatRadioButton>(Resource.Id.dialog_cell_card_payment_radio_btn);
                SetupMethodText(radioButton, method);

                // Index 0 of GetCompoundDrawables is the left drawable; left padding is added only
                // when there is none and the device runs below API 17.
                if (radioButton.GetCompoundDrawables()[0] == null) {
                    if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr1) {
                        radioButton.SetPadding(Context.Resources.GetDimensionPixelSize(Resource.Dimension.do_group_modifier_horizontal_padding), 0, 0, 0);
                    }
                }
                
                if (CurrentMethod != null) {
                    if (CurrentMethod.Equals(method)) {
                        radioButton.Checked = true;
                    }
                }

                // The lambda captures this row's method, so each button reports its own item.
                radioButton.Click += (sender, args) => {

                    SelectedPaymentMethod?.Invoke(method);                   
                };

                radioGroup.AddView(paymentCardMethod);
			}

            // Runs once, after every row has been added to the group.
            radioGroup.ParseChildren(radioGroup);
		}
    }

}
