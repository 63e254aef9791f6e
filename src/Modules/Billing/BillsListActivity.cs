/*
 * Shows bills in two tabs: all bills and unpaid bills. Each tab is a BillListFragment told its
 * mode by the IS_ALL_BILLS argument. OnCreate sets the layout and toolbar, titles the action bar
 * from the backend's billing header, fills a pager adapter with both fragments in a fixed order
 * and links the tab strip to the pager. The Up button closes the activity.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using Java.Lang;
using ZXing;
using Android.Support.Design.Widget;
using System.Collections.Generic;
using Android.Animation;
using Android.Graphics;
using Android.Widget;
using Android.Support.V4.Content;
using Android.Util;

namespace Modules.Billing
{
    [Activity(Theme = "@style/SyveTorTheme.CardScreen", LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop, ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class BillsListActivity : Frontend.Activities.BaseActivity
    {
        ViewPager _viewPager;
        TabLayout _tabLayout;

        public override BackendLibrary.ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.BillingsListScreen; }
        }

        /// <summary>
        /// Keeps fragments and titles in two parallel lists; AddFragment appends to both, so one
        /// position index serves GetItem and GetPageTitleFormatted alike.
        /// </summary>
        class ViewPagerAdapter : FragmentPagerAdapter
        {
            List<Android.Support.V4.App.Fragment> mFragmentList = new List<Android.Support.V4.App.Fragment>();
            List<string> mFragmentTitleList = new List<string>();

            /// <summary>
            /// Constructor taking a Java handle, used by the Android runtime bridge when it wraps
            /// an existing Java instance.
            /// </summary>
            public ViewPagerAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
                : base(javaReference, transfer)
            {
            }

            public ViewPagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm) { }

            public void AddFragment(Android.Support.V4.App.Fragment fragment, string title)
            {
                mFragmentList.Add(fragment);
                mFragmentTitleList.Add(title);
            }

            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
                return new Java.Lang.String(mFragmentTitleList[position]);
            }


            public override int Count
            {
                get { return mFragmentList.Count; }
            }

            /// <summary>
            /// Returns the instance added earlier rather than creating one per call.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                return mFragmentList[position];
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.main_scr_layout);

            // On JellyBean and JellyBeanMr1 the toolbar isn't installed as the support action bar;
            // on every other level it is.
            if (Build.VERSION.SdkInt != Android.OS.BuildVersionCodes.JellyBean && Build.VERSION.SdkInt != Android.OS.BuildVersionCodes.JellyBeanMr1)
            {
                var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);
            }

            // The title is empty while the backend has no billing data.
            SupportActionBar.Title = LpBackend.Instance.Billing == null ? "" : LpBackend.Instance.Billing.Header;
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            _viewPager = FindViewById<ViewPager>(Resource.Id.pager);
            ViewPagerAdapter adapter = new ViewPagerAdapter(SupportFragmentManager);
            // Position 0 is all bills and position 1 is unpaid bills, following the AddFragment
            // order below.
            BillListFragment allBills = new Modules.Billing.BillListFragment();
            allBills.Arguments = new Bundle();
            allBills.Arguments.PutBoolean("IS_ALL_BILLS", true);
            BillListFragment unpaidBills = new Modules.Billing.BillListFragment();
            unpaidBills.Arguments = new Bundle();
            unpaidBills.Arguments.PutBoolean("IS_ALL_BILLS", false);

            adapter.AddFragment(allBills,I18N.ALL_BILLS_HEADER);
            adapter.AddFragment(unpaidBills,I18N.UNPAID_BILLS_HEADER);
            _viewPager.Adapter = adapter;

            _tabLayout = FindViewById<TabLayout>(Resource.Id.bill_list_tab_layout);
            // SetupWithViewPager builds the tabs from the adapter's page titles, so the adapter
            // must be assigned first, as it is above.
            _tabLayout.SetupWithViewPager(_viewPager);
            // Selecting a tab scrolls the pager to that page with a smooth animation.
            _tabLayout.TabSelected += (object sender, TabLayout.TabSelectedEventArgs args) =>
            {
                _viewPager.SetCurrentItem(_tabLayout.SelectedTabPosition, true);
            };
        }

        protected override void OnStart()
        {
            base.OnStart();

        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Respond to the action bar's Up/Home button
                case Android.Resource.Id.Home:
                    // Home is the Up arrow enabled in OnCreate; finishing returns to the previous
                    // screen.
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
