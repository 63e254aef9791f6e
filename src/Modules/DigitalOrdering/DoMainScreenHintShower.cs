/*
 * Leads the user to the menu card on the main-screen list and then shows a hint fragment that
 * highlights it. ShowDoHintFragment blocks touches on the RecyclerView and scrolls the card's
 * section to the top if it is not there already. It waits for the scroll listener to report the
 * end, then finds the section and card views among the laid-out children. The rectangle spanning
 * both views is made relative to the window's visible frame and passed, with the space below it,
 * to DigitalOrderingHintFragment. The constructor casts the list's adapter and layout manager, so
 * the list must already have a MainScreenAdapter and a MainScreenGridLayoutManager.
 */
using System;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using Frontend.Activities.DigitalOrdering;
using Frontend.Helpers;
using TorriDor;

namespace Modules.DigitalOrdering
{
    public class DoMainScreenHintShower
    {
        private readonly Activity _activity;
        private readonly RecyclerView _mainScreenList;
        private readonly MainScreenAdapter _mainScreenListAdapter;
        private readonly HintListScrollListener _mainScreenScrollListener;
        private readonly MainScreenGridLayoutManager _mainScreenLayoutManager;

        /// <summary>
        /// While this is false, the Touch handler marks every touch as handled, so the user cannot
        /// scroll the list during the automatic scroll and hint setup.
        /// </summary>
        private bool _enableTouchRecyclerView = true;

        public DoMainScreenHintShower(Activity activity, RecyclerView mainScreenList)
        {
            _activity = activity;
            _mainScreenList = mainScreenList;

            _mainScreenListAdapter = (MainScreenAdapter)_mainScreenList.GetAdapter();
            
            _mainScreenScrollListener = new HintListScrollListener();
            _mainScreenList.AddOnScrollListener(_mainScreenScrollListener);

            _mainScreenLayoutManager = (MainScreenGridLayoutManager)_mainScreenList.GetLayoutManager();

            _mainScreenList.Touch += MainScreenListOnTouch;
        }

        private void MainScreenListOnTouch(object sender, View.TouchEventArgs touchEventArgs)
        {
            touchEventArgs.Handled = !_enableTouchRecyclerView;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it; touch stays disabled until the method
        /// runs to its end.
        /// </summary>
        public async void ShowDoHintFragment()
        {
            _enableTouchRecyclerView = false;

            var menuCard = LpBackend.Instance.GetShowMenuCard();
            var section = LpBackend.Instance.Sections.FirstOrDefault(s => s.Id == menuCard.SectionId);
            var sectionPosition = _mainScreenListAdapter.GetAdapterPositionByDataItem(section);

            if (section != null)
            {
                if (NeedScrollToView(section.Id))
                {
                    _mainScreenList.SmoothScrollToPosition(sectionPosition);
                    _mainScreenScrollListener.StartedAutoScrolling = true;

                    // StartedAutoScrolling tells the listener that this scroll was started here.
                    // If the end is not signalled within 2000 ms, the flag is cleared so a later
                    // scroll is not taken for this one.
                    var wait = await _mainScreenScrollListener.ScrollEnded.WaitAsync(2000);
                    if (!wait)
                    {
                        _mainScreenScrollListener.StartedAutoScrolling = false;
                    };
                }

                // The views are looked up after the wait so their positions reflect the finished
                // scroll; if either one is not laid out, no hint is shown.
                ComputeAndShowHintFragment(menuCard.Id, section.Id);
            }

            _enableTouchRecyclerView = true;
        }

        /// <summary>
        /// Returns false only when the section view is laid out and its top (decorated top minus
        /// top margin) is within 5 px of PaddingTop plus ScrollTopOffSet. Example: padding 0,
        /// offset 20, decorated top 30 and margin 8 give a top of 22, which is off by 2, so no
        /// scroll is needed. A section that is not among the laid-out children always returns true.
        /// </summary>
        public bool NeedScrollToView(int sectionId)
        {
            View sectionView, couponView;
            // Passing -1 as the card id means only the section view matters here.
            FindHighLightViews(-1, sectionId, out sectionView, out couponView);

            var sectionLp = sectionView?.LayoutParameters as RecyclerView.LayoutParams;
            if (sectionLp != null)
            {
                var topOfView = _mainScreenLayoutManager.GetDecoratedTop(sectionView) - sectionLp.TopMargin;

                return Math.Abs((_mainScreenLayoutManager.PaddingTop + _mainScreenLayoutManager.ScrollTopOffSet) - topOfView) > 5;
            }
            return true;
        }

        public void ResetAutoScrolling()
        {
            _mainScreenScrollListener.StartedAutoScrolling = false;
        }

        private void ComputeAndShowHintFragment(int menuCardId, int sectionId)
        {
            View sectionView, couponView;
            FindHighLightViews(menuCardId, sectionId, out sectionView, out couponView);

            if (sectionView != null && couponView != null)
            {
                ShowHintFragmentForViews(sectionView, couponView);
            }
        }

        private void ShowHintFragmentForViews(View sectionView, View couponView)
        {
            var decorRect = new Rect();
            _activity.Window.DecorView.GetWindowVisibleDisplayFrame(decorRect);

            var highlightRect = GetHightLightRectByViews(sectionView, couponView);
            var highlightRectWithoutStatusBar = CorrectStatusBar(highlightRect, decorRect);
            // Measured from the uncorrected highlight bottom, since that value and the visible
            // frame are both in screen coordinates.
            var descriptionHeight = decorRect.Bottom - highlightRect.Bottom;

            var frag = new DigitalOrderingHintFragment
            {
                Arguments = new Bundle()
            };

            frag.Arguments.PutParcelable("DO_HINT_RECT", highlightRectWithoutStatusBar);
            frag.Arguments.PutInt("DO_HINT_DESCRIPTION_HEIGHT", descriptionHeight);

            frag.ShowFragment();
        }

        /// <summary>
        /// Scans only the children the RecyclerView has laid out at the moment, matching on
        /// ElementId; an element whose id equals both ids counts as the section.
        /// </summary>
        private void FindHighLightViews(int menuCardId, int sectionId, out View sectionView, out View couponView)
        {
            sectionView = null;
            couponView = null;

            for (var i = 0; i < _mainScreenList.ChildCount; i++)
            {
                var childView = _mainScreenList.GetChildAt(i);
                var adapterViewHolder = _mainScreenList.GetChildViewHolder(childView);

                if (adapterViewHolder is AdapterViewHolder)
                {
                    var elementId = ((AdapterViewHolder) adapterViewHolder).ElementId;

                    if (elementId == sectionId)
                    {
                        sectionView = childView;
                    }
                    else if (elementId == menuCardId)
                    {
                        couponView = childView;
                    }
                }
            }
        }

        /// <summary>
        /// The top-left corner comes from the first view and the bottom-right from the second.
        /// Example: first at (0,300) and second at (16,500), sized 200x150, give (0,300,216,650).
        /// </summary>
        private Rect GetHightLightRectByViews(View first, View second)
        {
            var firstLocation = new int[2];
            first.GetLocationOnScreen(firstLocation);

            var secondLocation = new int[2];
            second.GetLocationOnScreen(secondLocation);

            return new Rect(firstLocation[0], firstLocation[1],
                secondLocation[0] + second.Width,
                secondLocation[1] + second.Height
                );
        }

        /// <summary>
        /// Shifts the rectangle by the visible frame's left and top; for instance, a frame top of
        /// 60 turns (0,300,216,650) into (0,240,216,590).
        /// </summary>
        private Rect CorrectStatusBar(Rect highLightRect, Rect decorRect)
        {
            return new Rect(
                highLightRect.Left - decorRect.Left, 
                highLightRect.Top - decorRect.Top,
                highLightRect.Right - decorRect.Left,
                highLightRect.Bottom - decorRect.Top);
        }
    }
}
