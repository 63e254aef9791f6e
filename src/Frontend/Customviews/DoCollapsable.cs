/*
 * Switches a view between a set collapsed height and its wrapped height by rewriting its layout
 * height, and tracks the state in IsCollapsed, which starts false. A connected nested scroll view
 * lets an animated Expand scroll the view into sight.
 */
using Android.Support.V4.Widget;
using Android.Views;

namespace Frontend.Customviews
{
    /// <summary>
    /// Сворачивает вью до CollapsedHeight и разворачивает обратно (описание позиции, группы модификаторов)
    /// </summary>
    public class DoCollapsable
    {
        private readonly View _view;
        private NestedScrollView _scrollView;

        public int CollapsedHeight { get; set; }

        public bool IsCollapsed { get; private set; }

        public DoCollapsable(View view)
        {
            _view = view;
        }

        /// <summary> Прокрутка, в которой находится вью: при разворачивании вью прокручивается в видимую область </summary>
        public void ConnectScrollView(NestedScrollView scrollView)
        {
            _scrollView = scrollView;
        }

        public void Collaspse(bool animate)
        {
            SetHeight(CollapsedHeight);
            // A CollapsedHeight of 0 hides the view (Gone), so it takes no space; a positive
            // height keeps it visible at that size.
            _view.Visibility = CollapsedHeight > 0 ? ViewStates.Visible : ViewStates.Gone;
            IsCollapsed = true;
        }

        public void Expand(bool animate = true)
        {
            _view.Visibility = ViewStates.Visible;
            SetHeight(ViewGroup.LayoutParams.WrapContent);
            IsCollapsed = false;
            if (animate && _scrollView != null)
            {
                _scrollView.SmoothScrollTo(0, _view.Top);
            }
        }

        private void SetHeight(int height)
        {
            // A view without layout parameters gets new ones with full width. The height is then
            // set either way, and a layout pass is requested so the change shows.
            var layoutParameters = _view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, height);
            layoutParameters.Height = height;
            _view.LayoutParameters = layoutParameters;
            _view.RequestLayout();
        }
    }
}
