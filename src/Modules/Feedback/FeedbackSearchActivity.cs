/*
 * Lets the user pick an outlet for feedback. A RecyclerView lists LpBackend's outlets, and a
 * search field in the action bar filters them as the user types. Tapping a row passes that outlet
 * to the static FeedbackMainFragment and closes the screen. Each change to the query builds a new
 * SearchAdapter from the ranked list that SetCorrectSearchList returns. The static fragment has to
 * be assigned before this activity starts, since both the first adapter and every per-query
 * adapter receive it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;

namespace Modules.Feedback
{
    [Activity(Theme = "@style/SyveTorSecondaryTheme", LaunchMode = Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public partial class FeedbackSearchActivity : Frontend.Activities.BaseActivity
    {
        private SearchAdapter _billsListAdapter;

        /// <summary>
        /// Shared static handed to every adapter; it receives the selected outlet.
        /// </summary>
        public static FeedbackMainFragment FeedbackMainFragment;

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.Default; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Feedback_SearchActivity_MainLayout);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            
            var billList = LpBackend.Instance.Outlets;

            var mainListView = FindViewById<RecyclerView>(Resource.Id.RecyclerView);

            _billsListAdapter = new SearchAdapter(billList, this, FeedbackMainFragment);

            _billsListAdapter.HasStableIds = true;

            // HasFixedSize tells the RecyclerView that changes in the adapter's items do not alter
            // the list view's own size.
            mainListView.HasFixedSize = true;

            var layoutManager = new LinearLayoutManager(this);

            mainListView.SetLayoutManager(layoutManager);

            mainListView.AddItemDecoration(new Frontend.Helpers.ApplicationCardsItemDecorator(this));

            mainListView.SetAdapter(_billsListAdapter);

            _billsListAdapter.Update();
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.main_bills_search, menu);

            var searchView = MenuItemCompat.GetActionView(menu.FindItem(Resource.Id.MenuItemSearch)) as Android.Support.V7.Widget.SearchView;
            if (searchView != null)
            {
                // A width of int.MaxValue lets the search view fill the action bar; Iconified
                // false and the focus request open it already expanded for typing.
                searchView.MaxWidth = int.MaxValue;
                searchView.Focusable = true;
                searchView.Iconified = false;
                searchView.RequestFocusFromTouch();

                searchView.QueryHint = I18N.FEEDBACK_SEARCH_PLACEHOLDER;

                // Each text change replaces the adapter instead of updating the old one, so the
                // list always shows the result of the latest query.
                searchView.QueryTextChange += (sender, args) =>
                {
                    var billsList = SetCorrectSearchList(args.NewText);

                    _billsListAdapter = new SearchAdapter(billsList, this, FeedbackMainFragment);

                    FindViewById<RecyclerView>(Resource.Id.RecyclerView).SetAdapter(_billsListAdapter);

                    _billsListAdapter.Update();
                };
            }

            return true;
        }

        /// <summary>
        /// Ranks outlets in three groups, each sorted by name, and drops outlets that match none.
        /// First come names starting with the query, ignoring case. Next come names containing the
        /// query with its first letter capitalised, or in full upper case. Last come addresses
        /// containing the capitalised query. Example: " mall " becomes "mall", so "Mall Plaza"
        /// ranks first, "Big Mall" second, and an outlet whose address holds "Mall" third.
        /// </summary>
        private List<Outlet> SetCorrectSearchList(string text)
        {
            var listWithoutFilter = LpBackend.Instance.Outlets.ToList();

            // Empty or whitespace-only text returns every outlet unfiltered. Any other text stays
            // non-empty after Trim(' '), which removes only spaces, so text[0] below always
            // exists.
            if (string.IsNullOrWhiteSpace(text))
            {
                return listWithoutFilter;
            }

            text = text.Trim(' ');

            var startIndexOutlets = new List<Outlet>();
            startIndexOutlets.AddRange(listWithoutFilter.Where(outlet => outlet.Name.ToLower().StartsWith(text.ToLower())));

            foreach (var outlet in startIndexOutlets)
            {
                // Removing earlier matches keeps each outlet in at most one group.
                listWithoutFilter.Remove(outlet);
            }

            var containOutlets = new List<Outlet>();
            var lowerCaseFirstChar = char.ToUpper(text[0]) + text.Substring(1);
            containOutlets.AddRange(listWithoutFilter.Where(outlet => outlet.Name.Contains(lowerCaseFirstChar) || outlet.Name.Contains(lowerCaseFirstChar.ToUpper())));

            foreach (var outlet in containOutlets)
            {
                listWithoutFilter.Remove(outlet);
            }

            var otherOutlets = new List<Outlet>();
            otherOutlets.AddRange(listWithoutFilter.Where(outlet => outlet.Address.Contains(lowerCaseFirstChar)));

            var all = new List<Outlet>();
            all.AddRange(startIndexOutlets.OrderBy(outlet => outlet.Name));
            all.AddRange(containOutlets.OrderBy(outlet => outlet.Name));
            all.AddRange(otherOutlets.OrderBy(outlet => outlet.Name));

            return all;
        }

        private partial class SearchAdapter : Frontend.Helpers.UniversalRecyclerAdapter2<Outlet>
        {
            private List<Outlet> _outlets;
            private readonly FeedbackSearchActivity _parent;
            private readonly FeedbackMainFragment _feedbackMainFragment;

            protected override IList<AdapterItem> GetAdapterItemList()
            {
                // Falls back to the backend's full outlet list when no list was supplied.
                if (_outlets == null)
                {
                    _outlets = LpBackend.Instance.Outlets;
                }
                return _outlets.Select(dataItem => new AdapterItem(dataItem, Resource.Id.Billing_BillItem)).ToList();
            }

            protected override void ProceedWithItem(Frontend.Helpers.AdapterViewHolder viewHolder, int itemType, Outlet dataItem)
            {
                var typeface = Frontend.Helpers.FontsLoader.LoadTypeface(viewHolder.FindViewById<TextView>(Resource.Id.BillCenter).Context, "icon_fonts.ttf");

                viewHolder.FindViewById<TextView>(Resource.Id.BillCenter).SetTypeface(typeface, TypefaceStyle.Normal);
                viewHolder.FindViewById<TextView>(Resource.Id.BillCenter).Text = "K";

                viewHolder.FindViewById<TextView>(Resource.Id.BillDescription).Text = dataItem.Name;

                // The outlet name is stored on the row view so the click handler can find the
                // outlet again.
                viewHolder.ItemView.SetTag(Resource.Id.Map, dataItem.Name);
                // Unsubscribing before subscribing keeps a recycled row from calling the handler
                // more than once per click.
                viewHolder.ItemView.Click -= ItemViewOnClick;
                viewHolder.ItemView.Click += ItemViewOnClick;
            }

            private void ItemViewOnClick(object sender, EventArgs eventArgs)
            {
                var outletNameId = (sender as View).GetTag(Resource.Id.Map);
                // Looks the outlet up by name, so when names repeat, the first match in the
                // backend list is chosen.
                _feedbackMainFragment.SetSelectedOutlet(LpBackend.Instance.Outlets.FirstOrDefault(outlet => outlet.Name == outletNameId.ToString()));
                _parent.Finish();
            }
        }
    }
}
