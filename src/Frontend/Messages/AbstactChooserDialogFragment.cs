/*
 * Base class for single-choice dialogs. OnCreateDialog builds an AlertDialog with the DialogStyle
 * theme and the subclass's TitleDialog, inflates the chooser layout, and hands its
 * CustomRadioGroup to the subclass's InitList to fill. The inflated root is kept in RootLayout for
 * subclasses.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using Utils;
using Frontend.Customviews;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace Frontend.Messages
{
    public abstract class AbstactChooserDialogFragment : SafeDialogFragment
    {
        protected View RootLayout;

        public override Dialog OnCreateDialog(Bundle p0)
        {
            var builder = new AlertDialog.Builder(Context, Resource.Style.DialogStyle);
            builder.SetTitle(TitleDialog);
            // Inflating from the builder's context applies the dialog theme to the inflated views.
            LayoutInflater inflater = Android.Views.LayoutInflater.From(builder.Context);
            builder.SetView(this.InitPaymentMenthods(inflater));
            return builder.Create();
        }

        protected abstract string TitleDialog { get; }

        protected abstract void InitList(Android.Content.Context inflaterContext, CustomRadioGroup radioGroup);

        private View InitPaymentMenthods(LayoutInflater inflater)
        {
            RootLayout = inflater.Inflate(Resource.Layout.living_address_completion_dialog_layout, null);

            var  radioGroup = RootLayout.FindViewById<CustomRadioGroup>(Resource.Id.dialogCountrySelectionAnswers);

            // Subclasses receive the themed inflater context, so rows they create match the dialog
            // style.
            InitList(inflater.Context, radioGroup);

            return RootLayout;
        }
    }
}
