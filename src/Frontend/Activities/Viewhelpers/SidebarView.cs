/*
 * Wires the navigation drawer: Init sizes it, fills in the user name, photo and points, builds one
 * row per sidebar item from LpBackend and sets the footer text. Init must run before UpdatePoints,
 * OnResume or any clicks, because SetUserInfo looks up the views those use. InitItems also
 * attaches the user-profile click to the container that SetUserInfo found. Toggle and
 * OnBackPressed open and close the drawer at the start edge while respecting its lock mode.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using TorriDor;

namespace Frontend.Activities.Viewhelpers {
    public class SidebarView {

        readonly DrawerLayout _drawerLayout;
        readonly View _drawer;
        readonly Context _context;

        View _userInfoContainer;
        TextView _points;
        TextView _userName;

        public SidebarView(DrawerLayout drawerLayout) {
            _drawerLayout = drawerLayout;
            _drawer = drawerLayout.FindViewById<View>(Resource.Id.nav_drawer);
            _context = drawerLayout.Context;
        }


        /// <summary>
        /// Order matters: SetUserInfo sets _userInfoContainer before InitItems adds a click handler
        /// to it.
        /// </summary>
        public void Init() {
            FixTopPadding();
            SetupWidth();
            SetUserInfo();
            InitItems();
            InitFooter();
        }


        void FixTopPadding() {
            View topFrame = _drawer.FindViewById(Resource.Id.sidebar_top_frame);
            // Consider transparent StatusBar (as for Notes 4)
            if (Build.VERSION.SdkInt == BuildVersionCodes.Kitkat) {     // API 19
                // Only on API 19 is the status bar height added to the top frame's existing top
                // padding.
                int statusBarHeight = _context.GetStatusBarSize();
                topFrame.SetPadding(topFrame.PaddingLeft, topFrame.PaddingTop + statusBarHeight, topFrame.PaddingRight, topFrame.PaddingBottom);
            }
        }


        void SetUserInfo() {
            _points = _drawer.FindViewById<TextView>(Resource.Id.nav_drawer_points);

            UpdatePoints();

            _userName = _drawer.FindViewById<TextView>(Resource.Id.nav_drawer_user_name);
            UpdateUser();

            UpdateUserProfileImage();

            _userInfoContainer = _drawer.FindViewById(Resource.Id.nav_drawer_user_info_container);
        }


        void UpdateUser() {
            _userName.Text = LpBackend.Instance.GetUserName();
            
        }


        /// <summary>
        /// async void, so callers carry on before the image is set and cannot observe any failure.
        /// </summary>
        async void UpdateUserProfileImage() {
            byte[] serverUserImgBytes = LpBackend.Instance.GetUserProfileImage();
            var userImage = _drawer.FindViewById<ImageView>(Resource.Id.nav_drawer_user_photo);
            if (serverUserImgBytes != null) {
               // Decodes to a square the size of the view's layout height in pixels, for example
               // 96 by 96 when the height is 96.
               int decodeImageSizePx = userImage.LayoutParameters.Height;
                userImage.SetImageBitmap(await FastBitmapCache.LoadScaledDownBitmapForDisplayAsync(serverUserImgBytes, decodeImageSizePx, decodeImageSizePx));
   
                 
            } else {
                // With no server image, a bundled placeholder is shown.
                userImage.SetImageResource(Resource.Drawable.no_photo);
            }
        }


        void InitFooter() {
            TextView syveTorText = _drawerLayout.FindViewById<TextView>(Resource.Id.nav_drawer_syvetor);
            // The footer text view is optional, so it is filled only when present.
            if (syveTorText != null) {
                syveTorText.Text = I18N.INFO_SCREEN_COPYRIGHT;    
            }             
        }


        void InitItems() {
            ViewGroup sidebarLayout = _drawer.FindViewById<ViewGroup>(Resource.Id.nav_drawer_part_one);

            // Add proper gap
            bool needChangeLayout = true;
            
            // Items go to part one until the first Settings or Techsupport item; that item and all
            // following ones go to part two, whatever their types.
            foreach (SidebarItem sidebarItem in LpBackend.Instance.GetSidebarItems()) {
                        if (needChangeLayout) {
                            if (sidebarItem.ItemType == SidebarMenuItemType.Settings || sidebarItem.ItemType == SidebarMenuItemType.Techsupport) {
                                needChangeLayout = false;
                                sidebarLayout = _drawer.FindViewById<ViewGroup>(Resource.Id.nav_drawer_part_two);
                            }
                        }

                View rowView = LayoutInflater.From(_context).Inflate(Resource.Layout.sidebar_row_layout, sidebarLayout, false);
                SetContentRow(rowView, sidebarItem);
                sidebarLayout.AddView(rowView);

                // setup user info on click
                if (sidebarItem.ItemType == SidebarMenuItemType.UserProfile) {
                    // The user-profile item still gets its own row; its action is also bound to
                    // the user info block at the top.
                    _userInfoContainer.Click += (sender, e) => {
                        sidebarItem.ClickAction();
                    };
                }
            }
        }

        void SetContentRow(View rowView, SidebarItem sidebarItem) {
            TextView icon = rowView.FindViewById<TextView>(Resource.Id.sidebar_row_icon);
            icon.SetIconFontSymbol(sidebarItem.Icon);

            TextView menuTitle = rowView.FindViewById<TextView>(Resource.Id.sidebar_row_text);
            menuTitle.Text = sidebarItem.Title;

            // Runs the item's action, then closes the drawer.
            rowView.Click += (sender, args) => {
                  sidebarItem.ClickAction();
                _drawerLayout.CloseDrawer(_drawer);
            };
        }


        void SetupWidth() {
            ViewGroup.LayoutParams layoutParams = _drawer.LayoutParameters;
            // Example: a 1080 px wide screen with a 168 px action bar gives 912 px; at density 3
            // the 400 dp cap is 1200 px, so 912 stays.
            layoutParams.Width = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx() - _context.GetActionBarHeightPx();

            int sideBarMaxWidthPx = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 400f, _context.Resources.DisplayMetrics);
            if (layoutParams.Width > sideBarMaxWidthPx) {
                layoutParams.Width = sideBarMaxWidthPx;
            }

            _drawer.LayoutParameters = layoutParams;
        }


        public void Toggle() {
            int drawerLockMode = _drawerLayout.GetDrawerLockMode((int)GravityFlags.Start);
            // A drawer locked open is never closed here, and a drawer locked closed is never
            // opened.
            if (_drawerLayout.IsDrawerVisible((int)GravityFlags.Start) && (drawerLockMode != DrawerLayout.LockModeLockedOpen)) {
                _drawerLayout.CloseDrawer((int)GravityFlags.Start);
            } else if (drawerLockMode != DrawerLayout.LockModeLockedClosed) {
                _drawerLayout.OpenDrawer((int)GravityFlags.Start);
            }
        }


        public void OnResume() {
            // For case user set his own image
            UpdateUserProfileImage();
            UpdateUser();
        }

        public bool OnBackPressed() {
            if (_drawerLayout != null && _drawerLayout.IsDrawerOpen((int)GravityFlags.Start)) {
                _drawerLayout.CloseDrawer((int)GravityFlags.Start);
                // Returns false when the press was used to close the drawer, and true when the
                // drawer was left as it was.
                return false;
            }
            return true;
        }

        public void UpdatePoints() {
            // With the hide_points_everywhere feature on, the points view is removed from layout;
            // otherwise it shows the backend points.
            bool isPointsHide = LpBackend.Instance.IsFeatureActive("hide_points_everywhere");
            if (isPointsHide) {
                _points.Visibility = ViewStates.Gone;
            }
            else {
                _points.Visibility = ViewStates.Visible;
                _points.SetTextWithLastSymbolCoin(LpBackend.Instance.Points + " A");
            }
        }
    }
}
