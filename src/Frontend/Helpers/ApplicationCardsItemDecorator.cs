/*
 * Adds spacing around RecyclerView children according to the view's resource id. Card-like views
 * in the grid get side and bottom gaps chosen by the column they sit in, and header-like views get
 * equal side gaps. The feedback card gets only a bottom gap, and anything else gets none. Side
 * offsets are reduced by the card shadow elevation, so the outline drawn around a card stays
 * within the base spacing.
 */
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Frontend.Utils.Androidextensions;

namespace Frontend.Helpers
{
    public class ApplicationCardsItemDecorator : RecyclerView.ItemDecoration
    {
        private int _padding;
        private int _cardPaddingSide;
        private int _cardPaddingMiddle;

        public ApplicationCardsItemDecorator(Context context)
        {
            // Base spacing is 8 dp converted to pixels. At a density of 2 that is 16 px, and with
            // a 2 px elevation dimension the side offset becomes 14 px and the middle offset 16 /
            // 2 - 2 = 6 px.
            var basePadding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, context.Resources.DisplayMetrics);
            var selectionOutlineWidth = context.Resources.GetDimensionPixelSize(Resource.Dimension.lp_card_shadow_elevation);

            _padding = basePadding;
            _cardPaddingSide = basePadding - selectionOutlineWidth;
            _cardPaddingMiddle = (basePadding / 2) - selectionOutlineWidth;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            if (view.Id == Resource.Id.lp_small_card            
                || view.Id == Resource.Id.syveTor_wide_card
                || view.Id == Resource.Id.lp_simple_card
                || view.Id == Resource.Id.lp_section_card_special
                || view.Id == Resource.Id.lp_gridview_item)
            {
                // Means that it is a card of some sort, that requires top-down or left-rignt padding
                int position = parent.GetChildAdapterPosition(view);
                var gridLayoutManager = parent.GetLayoutManager() as GridLayoutManager;

                // The span lookup gives the column the item starts in, not its width. Column 0
                // gets the wide outer gap on the left, column 1 gets it on the right, and any
                // other column leaves outRect as it came.
                int spanSize = gridLayoutManager.GetSpanSizeLookup().GetSpanIndex(position, gridLayoutManager.SpanCount);

                if (spanSize == 0)
                {
                    // on the left, offset some space small space left to make edit-choices look good
                    outRect.Set(_cardPaddingSide, 0, _cardPaddingMiddle, _padding);

                }
                if (spanSize == 1)
                {
                    // on the right, offset some space small space left to make edit-choices look good
                    outRect.Set(_cardPaddingMiddle, 0, _cardPaddingSide, _padding);
                }
            }
            else if (view.Id == Resource.Id.syveTor_section_header
                     || view.Id == Resource.Id.lp_status_card
                     || view.Id == Resource.Id.lp_child_section_item
                     || view.Id == Resource.Id.lp_child_section_item_new
                     || view.Id == Resource.Id.lp_image_element
                     || view.Id == Resource.Id.lp_map_element
                     || view.Id == Resource.Id.lp_page_header
                     || view.Id == Resource.Id.lp_map_pin
                )
            {
                // Means that it is a header of some sort, that requires only side padding
                outRect.Set(_cardPaddingSide, 0, _cardPaddingSide, _padding);
            }
            else if (view.Id == Resource.Id.lp_feedback_message_card)
            {
                // The feedback card spans edge to edge and gets only the bottom gap.
                outRect.Set(0, 0, 0, _padding);
            }
            else
            {
                outRect.Set(0, 0, 0, 0);
            }
        }
    }
}
