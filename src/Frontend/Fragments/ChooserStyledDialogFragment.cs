/*
 * Abstract chooser dialog built on BaseDialogFragment that shows a styled header and a vertical
 * list of rows. Each row has an icon, a title and a description. For each position the subclass
 * binds an inflated row and returns its data, FillItem writes that data into the row, and a Cancel
 * button closes the dialog.
 */
using Android.OS;
using Frontend.Utils.Androidextensions;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Frontend.Helpers;
using BackendLibrary.Utils.i18n;

namespace Frontend.Fragments
{
    public abstract class ChooserStyledDialogFragment : BaseDialogFragment
    {
        /// <summary>
        /// Immutable data for one row; ColorAccent switches the icon and title to the accent color.
        /// </summary>
        public class Item
        {
            public string Title { get; }
            public string Description { get; }
            public string Icon { get; }
            public bool ColorAccent { get; }

            public Item(string title, string description, string icon, bool colorAccent = false)
            {
                Title = title;
                Description = description;
                Icon = icon;
                ColorAccent = colorAccent;
            }
        }

        /// <summary>
        /// Read again on every loop iteration in OnCreateDialogView.
        /// </summary>
        protected abstract int ItemCount { get; }

        /// <summary>
        /// Receives the inflated row before FillItem runs, so anything written here to the title,
        /// description or icon views is overwritten by the returned Item.
        /// </summary>
        protected abstract Item BindItem(int position, View view);

        protected abstract string Title { get; }

        public override void OnCreateDialogView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // DialogHeader is assigned by the base class before this hook runs.
            SetupFontDialogHeader();
            SetTitle(Title);

            for (int i = 0; i < ItemCount; i++)
            {
                var item = inflater.Inflate(Resource.Layout.dlg_chooser_item, container, false);
                var item1 = BindItem(i, item);
                FillItem(item, item1.Title, item1.Description, item1.Icon, item1.ColorAccent);
                container.AddView(item);
            }

            // Registered during the hook so ProceedWithButtons lays it out; it is the way to close
            // the otherwise non-cancelable dialog.
            SetNegativeButton(I18N.CANCEL, delegate { Dismiss(); });
        }

        private void SetupFontDialogHeader()
        {
            var typefaceName = FontType.GetByMarkupRepresentation("regular").GetAssetsFileName(false, false);
            var typefaces = FontsLoader.LoadTypeface(Context, typefaceName);
            DialogHeader.SetTypeface(typefaces, Android.Graphics.TypefaceStyle.Normal);
            DialogHeader.SetTextColor(new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.white_87)));
        }

        private void FillItem(View item, string title, string description, string icon, bool colorAccent = false)
        {
            var titleView = item.FindViewById<TextView>(Resource.Id.item_title);
            var descriptionView = item.FindViewById<TextView>(Resource.Id.description);
            var iconView = item.FindViewById<TextView>(Resource.Id.icon);

            titleView.Text = title;
            descriptionView.Text = description;
            iconView.SetIconFontSymbol(icon);
            
            // Without the flag, the icon and title keep their layout colors.
            if (colorAccent)
            {
                var iconColor = new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.add_photo_color));
                iconView.SetTextColor(iconColor);
                titleView.SetTextColor(iconColor);
            }
        }
    }
}
