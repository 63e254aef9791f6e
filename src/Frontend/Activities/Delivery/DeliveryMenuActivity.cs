/*
 * One adapter serves both delivery menu lists: the menu screen here, which lists categories, and
 * CategoryActivity, which lists one category's items. DeliveryMenuActivity builds the adapter with
 * id -1, titles the bar, and reports the navigation to the backend once its views are set up.
 * DeliveryMenuAdapter picks its card source and screen type from the sign of its id, and binds
 * headers, text and menu cards into rows. It tags each clickable view with a type name and an id,
 * so that its single OnClick can route taps back to the backend.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;

namespace Frontend.Activities.Delivery
{
    /// <summary>
    /// Экран меню доставки: заголовок, текст меню и категории (Model.Menu)
    /// </summary>
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeliveryMenuActivity : BaseDelivery
    {
        private DeliveryMenuAdapter _adapter;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DeliveryOrMenuScreen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DigitalOrderingCategoryActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            // Menu.Header is used first. If Menu or its Header is null, the preview text of the
            // show-menu card is used instead, and the title stays null when both are missing.
            SupportActionBar.Title = LpBackend.Instance.Menu?.Header ?? LpBackend.Instance.GetShowMenuCard()?.PreviewText;
            ShowPointsAction = false;

            // Any negative id makes the adapter list the menu's categories instead of one
            // category's items.
            _adapter = new DeliveryMenuAdapter(-1) { HasStableIds = true };
            SetDestroyableObj(_adapter);
            var recyclerView = FindViewById<RecyclerView>(Resource.Id.sectionRecyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.SetAdapter(_adapter);

            InitCartBar();
            LpBackend.Instance.OnNavigatedToDeliveryMenuScreen();
        }

        protected override void OnStart()
        {
            base.OnStart();
            // This OnCreate has no early exit, so the adapter always exists here and needs no null
            // guard.
            _adapter.Update();
            UpdateCartBar();
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            _adapter.Update();
            UpdateCartBar();
        }
    }

    /// <summary>
    /// Список меню доставки: категории (categoryId = -1) или пункты одной категории
    /// </summary>
    internal class DeliveryMenuAdapter : ApplicationCardsAdapter
    {
        private readonly int _categoryId;

        public DeliveryMenuAdapter(int categoryId) : base(null)
        {
            _categoryId = categoryId;
        }

        protected override IList<AdapterItem> GetAdapterItemList()
        {
            // Worked case: -1 gives the category cards of the whole menu, while 7 gives the item
            // cards of category 7. Both lists pass through ConvertToAdapterItems.
            var list = _categoryId < 0
                ? LpBackend.Instance.GetMenuCategoriesCards()
                : LpBackend.Instance.GetMenuItemsCards(_categoryId);
            return ConvertToAdapterItems(list);
        }

        public override ApplicationScreenType GetScreenType()
        {
            // Uses the same id-sign rule as GetAdapterItemList, so it matches the ScreenType of
            // whichever activity created the adapter.
            return _categoryId < 0 ? ApplicationScreenType.DeliveryOrMenuScreen : ApplicationScreenType.DeliveryCategoryScreen;
        }

        public override void ProceedWithSectionHeaderElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var headerText = viewHolder.FindViewById<TextView>(Resource.Id.section_header_text);
            // A header element that is not a MenuCategory is taken as the Menu itself. If it is
            // neither, the header text becomes null and no click is wired.
            var category = element as MenuCategory;
            if (category == null)
            {
                headerText.Text = (element as Menu)?.Header;
                return;
            }
            headerText.Text = category.HeaderText;
            // Category headers are clickable only in the categories list. The type tag stores the
            // class name that OnClick compares against.
            if (_categoryId < 0)
            {
                headerText.SetTag(Resource.Id.typeKey, typeof(MenuCategory).Name);
                headerText.SetTag(Resource.Id.idKey, category.Id);
                headerText.SetOnClickListener(this);
            }
        }

        public override void ProceedWithTextElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            viewHolder.FindViewById<TextView>(Resource.Id.textViewHeader).Text = (element as SimpleTextElement)?.Text;
        }

        public override void ProceedWithDeliveryCardImageElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            ProceedWithMenuCard(viewHolder, element as MenuCard);
        }

        public override void ProceedWithDeliveryCardTextElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
        {
            ProceedWithMenuCard(viewHolder, dataItem as MenuCard);
        }

        public override void ProceedWithSimpleCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            ProceedWithMenuCard(viewHolder, element as MenuCard);
        }

        /// <summary>
        /// Shared binding for the image, text and simple card layouts. A null card, meaning the
        /// element was not a MenuCard, leaves the row untouched.
        /// </summary>
        private void ProceedWithMenuCard(AdapterViewHolder viewHolder, MenuCard menuCard)
        {
            if (menuCard == null)
                return;
            var title = viewHolder.FindViewById<TextView>(Resource.Id.section_text);
            title.Text = menuCard.PreviewText;
            var subText = viewHolder.FindViewById<TextView>(Resource.Id.section_subtext);
            // Not every card layout has a subtext view, so the price line is written only where
            // the view exists.
            if (subText != null)
            {
                bool needToShowCoin;
                var price = menuCard.GetPriceTextToShow(out needToShowCoin);
                // Example: price "5.00" with OrderCount 2 shows "5.00  x2". A count of 0 or less
                // shows the price alone.
                subText.Text = menuCard.OrderCount > 0 ? price + "  x" + menuCard.OrderCount : price;
            }

            // The row container with id rl takes the click when the layout has one; otherwise the
            // title does.
            var clickable = viewHolder.FindViewById<View>(Resource.Id.rl) ?? title;
            clickable.SetTag(Resource.Id.typeKey, typeof(MenuCard).Name);
            clickable.SetTag(Resource.Id.idKey, menuCard.Id);
            clickable.SetOnClickListener(this);
        }

        public override void OnClick(View v)
        {
            var type = v.GetTag(Resource.Id.typeKey)?.ToString();
            var idTag = v.GetTag(Resource.Id.idKey);
            if (type == null || idTag == null)
                return;
            // The id is parsed back from the tag's string form, because tags come back as Java
            // objects.
            int id = Convert.ToInt32(idTag.ToString());
            // A MenuCategory tag is reported as a category click on the menu screen, and a
            // MenuCard tag as an item click on the category screen. Any other type name is
            // ignored.
            if (type == typeof(MenuCategory).Name)
                LpBackend.Instance.OnClickedCategoryOnDeliveryMenuScreen(id);
            else if (type == typeof(MenuCard).Name)
                LpBackend.Instance.OnClickedMenuItemOnDeliveryCategoryScreen(id);
        }
    }
}
