/*
 * Shows a two-column grid of digital-ordering category cards, either the top-level menu when the
 * intent carries no category id or the children of the category it names. The nested adapter asks
 * the backend's DOEngine for category views for that id and binds each card's title, icon, count
 * badge and image. The list reloads on every start and again when a content update arrives whose
 * type is ValidatingNodeConsistency. A tap on a card reads the category id stored on the card view
 * and passes it to the backend.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.UserInterface;
using Frontend.Helpers;
using TorriDor;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Java.Lang;

namespace Frontend.Activities.DigitalOrdering
{
    [Activity(Theme = "@style/SyveTorTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DigitalOrderingMainActivity : DigitalOrderingBaseActivity
    {
        /// <summary>
        /// Intent extra key for the category to show; when the extra is absent GetIntExtra returns
        /// -1, which picks the engine's own title and is also handed unchanged to the adapter's
        /// category lookup.
        /// </summary>
        public const string CategoryIdKey = "CATEGORY_ID_KEY";

        /// <summary>
        /// Created in OnCreate and used by OnStart and OnContentUpdated, which rely on the Android
        /// lifecycle running OnCreate first.
        /// </summary>
        private MainMenuAdapter _adapter;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DOMenuScreen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.DigitalMain);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            ShowPointsAction = false;

            var categoryId = Intent.GetIntExtra(CategoryIdKey, -1);
            if (categoryId == -1)
            {
                SupportActionBar.Title = LpBackend.Instance.DOEngine.Title;
            }
            else
            {
                // If no category has this id, category is null and the null-conditional leaves the
                // action bar title null.
                var category = LpBackend.Instance.DOEngine.Categories.FirstOrDefault(c => c.Id == categoryId);

                SupportActionBar.Title = category?.Title;
            }

            var rvMainMenu = FindViewById<RecyclerView>(Resource.Id.rvMainMenu);

            _adapter = new MainMenuAdapter(categoryId)
            {
                HasStableIds = true
            };
            SetDestroyableObj(_adapter);

            rvMainMenu.HasFixedSize = true;

            // Grid of two columns; the span of each item is decided by
            // ApplicationCardsSpanSizeLookup, which is given the adapter.
            var menuLayoutManager = new GridLayoutManager(this, 2);
            menuLayoutManager.SetSpanSizeLookup(new ApplicationCardsSpanSizeLookup(_adapter));
            rvMainMenu.SetLayoutManager(menuLayoutManager);

            rvMainMenu.AddItemDecoration(new ApplicationCardsItemDecorator(this));

            rvMainMenu.SetAdapter(_adapter);

            InitCartBar();
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Runs on every start, so coming back from another screen reloads the cards; the
            // content-update path below makes the same call.
            _adapter.Update(-1);
        }
        
        protected override void OnContentUpdated(Bundle bundle = null)
        {
            // Starts at -1 so that a null bundle or a bundle without "UPDATE_TYPE" matches no
            // update type and is ignored; only ValidatingNodeConsistency triggers a reload.
            var updateType = -1;

            if (bundle != null && bundle.ContainsKey("UPDATE_TYPE"))
            {
                updateType = bundle.GetInt("UPDATE_TYPE");
            }

            if (updateType == (int)ServerQuestionTypes.ValidatingNodeConsistency)
            {
                _adapter.Update(-1);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar up arrow closes this activity, returning to whatever screen is
                // beneath it on the back stack.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Adapter for one level of the category menu; it is also the click listener for its cards.
        /// </summary>
        private class MainMenuAdapter : ApplicationCardsAdapter
        {
            /// <summary>
            /// The -1 initialiser is always overwritten by the constructor.
            /// </summary>
            private readonly int _categoryId = -1;

            public MainMenuAdapter(int categoryId) : base(null)
            {
                _categoryId = categoryId;
            }

            protected override IList<AdapterItem> GetAdapterItemList()
            {
                // Reads a fresh list from the engine on each call for the category id fixed at
                // construction.
                var list = LpBackend.Instance.DOEngine.GetCategoriesViews(_categoryId);
                return ConvertToAdapterItems(list);
            }

            public override ApplicationScreenType GetScreenType() => ApplicationScreenType.DOMenuScreen;

            /// <summary>
            /// The category id is stored as a tag on the card container so OnClick can recover it;
            /// if dataItem is not a DOCategory, category is null.
            /// </summary>
            public override void ProceedWithDigitalOrderingCategoryElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
            {
                var container = viewHolder.FindViewById<View>(Resource.Id.cvMain);
                var category = dataItem as DOCategory;

                PopulateCategoryCard(viewHolder, category, SectionRowWidth, CardImageHeight);

                container.SetTag(Resource.Id.image_item_id, category.Id);
                container.SetOnClickListener(this);
            }

            public override void OnClick(View v)
            {
                // Only clicks on a card container are handled; any other view is ignored.
                if (v.Id != Resource.Id.cvMain) return;

                // The tag holds the boxed int set in ProceedWithDigitalOrderingCategoryElement,
                // round-tripped through text, e.g. 12 becomes "12" and then 12.
                var categoryId = System.Convert.ToInt32(v.GetTag(Resource.Id.image_item_id).ToString());

                LpBackend.Instance.OnClickedDOCategory(categoryId);
            }

            #region Data Population

            protected void PopulateCategoryCard(AdapterViewHolder cardViewHolder, DOCategory category, int desiredCardWidth, int desiredCardHeight)
            {
                var titleField = cardViewHolder.FindViewById<TextView>(Resource.Id.category_title);
                titleField.Text = category.Title;

                var iconField = cardViewHolder.FindViewById<TextView>(Resource.Id.category_icon);
                var typeface = FontsLoader.LoadTypeface(iconField.Context, "icon_fonts.ttf");
                iconField.SetTypeface(typeface, TypefaceStyle.Normal);
                // The icon is shown only on the card whose id equals the engine's
                // PresentsCategoryId; all other cards hide it.
                if (category.Id == LpBackend.Instance.DOEngine.PresentsCategoryId)
                {
                    iconField.Visibility = ViewStates.Visible;
                }
                else
                {
                    iconField.Visibility = ViewStates.Gone;
                }
                iconField.Text = "@";

                var notificationIcon = cardViewHolder.FindViewById<View>(Resource.Id.lDOPromotionBg);
                var notificationField = cardViewHolder.FindViewById<TextView>(Resource.Id.DOPromotionCount);

                var count = category.GetFullCount();

                // The badge is hidden for a count of zero or below; the text size shrinks with
                // digit count, e.g. 5 gives 16dip, 42 gives 12dip and 150 gives 8dip.
                notificationIcon.Visibility = count > 0 ? ViewStates.Visible : ViewStates.Gone;
                notificationField.Text = count.ToString();
                notificationField.SetTextSize(Android.Util.ComplexUnitType.Dip, count > 9 ? (count > 99 ? 8 : 12) : 16);

                var image = cardViewHolder.FindViewById<ImageView>(Resource.Id.category_image);
                // The card layout may have no image view, in which case no image is loaded.
                if (image != null)
                {
                    // The tag joins id, version and 1 with spaces, e.g. id 7 and version 3 give "7
                    // 3 1", so a new category version yields a different tag.
                    var imageTag = string.Concat(category.Id, " ", category.Version, " ", 1);
                    LoadImageAsynchronously(image, category.Id, cardViewHolder, category.Image, imageTag, desiredCardWidth, desiredCardHeight);
                }
            }

            #endregion

        }
    }
}
