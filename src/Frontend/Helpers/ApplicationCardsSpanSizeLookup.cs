/*
 * Sizes grid cells by the adapter's view type: the five card types that the item decorator also
 * treats as cards occupy one span, and every other type occupies two.
 */
using Android.Support.V7.Widget;
using Frontend.Utils.Androidextensions;
using TorriDor.Droid.Utils;

namespace Frontend.Helpers
{
    public class ApplicationCardsSpanSizeLookup : GridLayoutManager.SpanSizeLookup
    {

        private ApplicationCardsAdapter _adapter;

        public ApplicationCardsSpanSizeLookup(ApplicationCardsAdapter adapter)
        {
            _adapter = adapter;
        }

        /// <summary>
        /// Returning 2 for headers, status cards and other non-card rows makes them take two
        /// columns. In a two-span grid they fill the whole row, while cards pair up side by side.
        /// </summary>
        public override int GetSpanSize(int position)
        {
            if (_adapter.GetItemViewType(position) == Resource.Id.lp_small_card || 
                _adapter.GetItemViewType(position) == Resource.Id.syveTor_wide_card ||
                _adapter.GetItemViewType(position) == Resource.Id.lp_simple_card ||
                _adapter.GetItemViewType(position) == Resource.Id.lp_section_card_special ||
                _adapter.GetItemViewType(position) == Resource.Id.lp_gridview_item)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
    }
}
