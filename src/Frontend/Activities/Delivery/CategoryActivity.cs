/*
 * Shows the menu items of one delivery category. The category id comes from the intent extra, and
 * the backend turns it into a category whose header becomes the toolbar title. A
 * DeliveryMenuAdapter built for that id fills a vertical RecyclerView. The adapter and the cart
 * bar are refreshed on every start and on every OnContentUpdated call.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using BackendLibrary;

namespace Frontend.Activities.Delivery
{
    /// <summary>
    /// Экран категории меню доставки: пункты категории ("DELIVERY_CATEGORY_ID")
    /// </summary>
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class CategoryActivity : BaseDelivery
    {
        private DeliveryMenuAdapter _adapter;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DeliveryCategoryScreen;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.DigitalOrderingCategoryActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ShowPointsAction = false;

            // The id is -1 when the extra is absent. If the backend returns no category, the
            // activity finishes before the adapter is created, so _adapter can stay null and the
            // later calls guard it with ?.
            int categoryId = Intent.GetIntExtra("DELIVERY_CATEGORY_ID", -1);
            var category = LpBackend.Instance.GetMenuCategory(categoryId);
            if (category == null)
            {
                Finish();
                return;
            }
            SupportActionBar.Title = category.HeaderText;

            _adapter = new DeliveryMenuAdapter(categoryId) { HasStableIds = true };
            SetDestroyableObj(_adapter);
            var recyclerView = FindViewById<RecyclerView>(Resource.Id.sectionRecyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.SetAdapter(_adapter);

            InitCartBar();
        }

        protected override void OnStart()
        {
            base.OnStart();
            _adapter?.Update();
            UpdateCartBar();
        }

        protected override void OnContentUpdated(Bundle bundle = null)
        {
            _adapter?.Update();
            UpdateCartBar();
        }
    }
}
