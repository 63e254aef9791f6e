using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace Modules.Feedback
{
    public partial class FeedbackSearchActivity
    {
        private partial class SearchAdapter
        {
            // rows of the outlet list are bill list rows (an icon and the outlet name)
            public SearchAdapter(List<Outlet> outlets, FeedbackSearchActivity parent, FeedbackMainFragment feedbackMainFragment)
                : base(new Dictionary<int, int> { { Resource.Id.Billing_BillItem, Resource.Layout.bills_list_item } })
            {
                _outlets = outlets;
                _parent = parent;
                _feedbackMainFragment = feedbackMainFragment;
                Update();
            }
        }
    }
}
