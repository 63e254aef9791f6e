/*
 * Shows a list of items of type T as buttons built by a subclass-supplied chooser, and switches to
 * an empty-state layout when the list has no items. OnCreate sets the layout and toolbar, then
 * creates Chooser before the list is first drawn. It fills the empty-state views from the abstract
 * properties and finally calls UpdatePaymentMethodsList, which can be called again later to
 * redraw.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Frontend.Activities.Viewhelpers;
using Frontend.Utils.Androidextensions;
using Java.Lang;
using Exception = System.Exception;

namespace Frontend.Activities
{
    public abstract class AbstactMethodsActivity<T> : BaseActivity, IListUpdateble where T : class
    {
        private Android.Support.V7.Widget.Toolbar _toolbar;
        private ViewGroup _listContainer;
        private ViewSwitcher _viewSwitcher;
        protected AbstactDialogChooser<T> Chooser;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.PaymentStartScreen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.PaymentMethodActivity);
            InitToolbar();

            _listContainer = FindViewById<ViewGroup>(Resource.Id.list_container);
            _viewSwitcher = FindViewById<ViewSwitcher>(Resource.Id.view_switcher);
            _viewSwitcher.SetFadeAnimations();

            // Chooser must be assigned before UpdatePaymentMethodsList runs, because that method
            // calls SetupButtons on it.
            Chooser = InitChooser();

            InitEmptyImage();

            UpdatePaymentMethodsList();
        }

        private void InitToolbar()
        {
            _toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(_toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = ActivityTitle;
        }

        protected abstract AbstactDialogChooser<T> InitChooser();

        public void UpdatePaymentMethodsList()
        {
            // MethodsList is read only once, so the buttons and the choice of visible view are
            // based on the same list.
            var currentList = MethodsList;

            Chooser.SetupButtons(_listContainer, currentList);

            // ViewSwitcher shows one child at a time. ShowNext runs only when the wanted view is
            // the hidden one, so repeated calls with the same outcome keep the current view
            // instead of flipping back.
            if (currentList.Any())
            {
                if (_viewSwitcher.NextView.Id == Resource.Id.scroll_view)
                {
                    _viewSwitcher.ShowNext();
                }
            }
            else
            {
                if (_viewSwitcher.NextView.Id == Resource.Id.empty_layout)
                    _viewSwitcher.ShowNext();
            }
        }

        private void InitEmptyImage()
        {
            FindViewById<ImageView>(Resource.Id.empty_image).SetImageResource(EmptyImageResource);
            FindViewById<TextView>(Resource.Id.empty_title).Text = EmptyTitleText;
            FindViewById<TextView>(Resource.Id.empty_description).Text = EmptyDescriptionText;
        }

        protected abstract int EmptyImageResource { get; }
        protected abstract string EmptyTitleText { get; }
        protected abstract string EmptyDescriptionText { get; }
        protected abstract string ActivityTitle { get; }
        protected abstract IList<T> MethodsList { get; }
    }
}
