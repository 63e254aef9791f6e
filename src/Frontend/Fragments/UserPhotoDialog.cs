/*
 * Builds an alert dialog with two rows, change photo and delete photo, each with a left vector
 * icon, plus a Cancel button. Each row calls the matching method on the host Activity through
 * IUserProfilePhoto and then dismisses the dialog. If the Activity does not implement that
 * interface, a click only closes the dialog.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Graphics.Drawable;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Frontend.Utils.Androidextensions;
using BackendLibrary.Utils.i18n;
using Utils;

namespace Frontend.Fragments
{
    public class UserPhotoDialog : SafeDialogFragment
    {
        public override Dialog OnCreateDialog(Bundle p0)
        {
            var dlgBuilder = new Android.Support.V7.App.AlertDialog.Builder(Context, Resource.Style.Theme_Frontend_AlertDialog);
            // The inflater comes from the builder's themed context, so the body inflates with the
            // alert dialog theme.
            var inflater = LayoutInflater.From(dlgBuilder.Context);

            dlgBuilder.SetView(DialogBody(inflater));
            dlgBuilder.SetNegativeButton(I18N.CANCEL, OnCancelClick);

            return dlgBuilder.Create();
        }

        private void SetLeftDrawable(TextView textView, int drawableRes)
        {
            // VectorDrawableCompat loads the vector resource with the Activity's theme, so theme
            // attributes in the drawable resolve.
            var drawable = VectorDrawableCompat.Create(Activity.Resources, drawableRes, Activity.Theme);
            textView.SetCompoundDrawablesWithIntrinsicBounds(drawable, null, null, null);
        }

        private View DialogBody(LayoutInflater inflater)
        {
            // Inflated without a parent because the builder hosts the view.
            var view = inflater.Inflate(Resource.Layout.dlg_change_photo, null);
            var takePhotoView =  view.FindViewById<TextView>(Resource.Id.change);
            SetLeftDrawable(takePhotoView, Resource.Drawable.ic_account_photo_change);
            takePhotoView.Click += (sender, args) =>
            {
                ChangePhoto();
                // The photo action is requested before the dialog closes.
                Dismiss();
            };

            var deletePhotoView = view.FindViewById<TextView>(Resource.Id.delete);
            SetLeftDrawable(deletePhotoView, Resource.Drawable.ic_account_photo_delete);
            deletePhotoView.Click += (sender, args) =>
            {
                DeletePhoto();
                Dismiss();
            };

            return view;
        }

        /// <summary>
        /// The null-conditional call makes this a no-op when the Activity does not implement
        /// IUserProfilePhoto.
        /// </summary>
        private void DeletePhoto()
        {
            (Activity as IUserProfilePhoto)?.DeletePhoto();
        }

        private void ChangePhoto()
        {
            (Activity as IUserProfilePhoto)?.TakePhoto();
        }

        /// <summary>
        /// The sender is the alert dialog, which is closed directly.
        /// </summary>
        private void OnCancelClick(object sender, DialogClickEventArgs e)
        {
            (sender as IDialogInterface)?.Dismiss();
        }
    }
}
