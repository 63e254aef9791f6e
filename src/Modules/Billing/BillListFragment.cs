/*
 * Shows a list of bill cards in a RecyclerView: every bill, or only unpaid ones, depending on the
 * IS_ALL_BILLS argument read when the view is created. The fragment builds a private adapter. Its
 * GetAdapterItemList pulls cards from LpBackend, and its bind overrides fill section headers and
 * bill cards and route taps on a card or its pay button back to LpBackend. UpdateList swaps in a
 * fresh adapter, but only after OnCreateView has run. In the unpaid view, an empty-state layout
 * replaces the list when the backend reports no unpaid cards.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Frontend.Helpers;
using BackendLibrary.UserInterface;
using TorriDor;
using ApplicationCardsAdapter = Frontend.Helpers.ApplicationCardsAdapter;
using BackendLibrary.Utils.i18n;
using Android.Graphics;

namespace Modules.Billing
{
    public class BillListFragment : Fragment
    {
        /// <summary>
        /// Null until OnCreateView runs; UpdateList uses that as its sign that the view exists.
        /// </summary>
        BillsListAdapter _billsListAdapter;
        bool isAllBillsView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.bil_bill_list_fragment, container, false);
            // Defaults to true, so a fragment given an empty bundle shows all bills; Arguments
            // itself must be set before the view is created or this line throws.
            isAllBillsView = Arguments.GetBoolean("IS_ALL_BILLS", true);
            
            var _recyclerView = view.FindViewById<RecyclerView>(Resource.Id.cards_view);

            _billsListAdapter = new BillsListAdapter(isAllBillsView);
            // Set before the adapter is attached to the RecyclerView below, since stable ids can't
            // be switched once the adapter has observers.
            _billsListAdapter.HasStableIds = true;

            _recyclerView.HasFixedSize = true;

            var layoutmanager = new LinearLayoutManager(view.Context);
            _recyclerView.SetLayoutManager(layoutmanager);
            _recyclerView.AddItemDecoration(new ApplicationCardsItemDecorator(view.Context));

            _recyclerView.SetAdapter(_billsListAdapter);

            // The empty-state title always uses the no-unpaid text, even in the all-bills
            // fragment, where that layout is hidden below.
            view.FindViewById<TextView>(Resource.Id.title).Text = I18N.NO_UNPAID_BILLS;
            // The balloon ear's text is drawn with the icon font, so the literal set below is a
            // glyph in that font rather than readable text.
            Typeface iconFont = FontsLoader.LoadTypeface(Activity, "icon_fonts.ttf");
            view.FindViewById<TextView>(Resource.Id.baloon_ear).SetTypeface(iconFont, TypefaceStyle.Normal);
            view.FindViewById<TextView>(Resource.Id.baloon_ear).Text = "2";
            // Items load before visibility is decided; the empty-state check below asks the
            // backend again rather than reading the adapter.
            _billsListAdapter.Update();

            // The all-bills view always shows the list, even when it has no items; only the unpaid
            // view can fall back to the empty-state layout.
            if (isAllBillsView)
            {
                _recyclerView.Visibility = ViewStates.Visible;
                view.FindViewById(Resource.Id.no_bills_layout).Visibility = ViewStates.Gone;
            }
            else if (LpBackend.Instance.GetUnpaidBillCards().Count > 0)
            {
                _recyclerView.Visibility = ViewStates.Visible;
                view.FindViewById(Resource.Id.no_bills_layout).Visibility = ViewStates.Gone;
            }
            else
            {
                _recyclerView.Visibility = ViewStates.Gone;
                view.FindViewById(Resource.Id.no_bills_layout).Visibility = ViewStates.Visible;
            }

            return view;
        }

        /// <summary>
        /// Used when new bills arrived from server
        /// </summary>
        public void UpdateList()
        {   
            // A null adapter means OnCreateView hasn't run, so there is no RecyclerView yet and
            // the call does nothing.
            if (_billsListAdapter != null)
            {
                // A new adapter rather than a refresh of the old one; it keeps the same
                // isAllBillsView flag, so the tab stays in its mode.
                _billsListAdapter = new BillsListAdapter(isAllBillsView);
                _billsListAdapter.HasStableIds = true;
                // If the fragment's view is gone, View is null and the new adapter is built and
                // updated but attached to nothing.
                View?.FindViewById<RecyclerView>(Resource.Id.cards_view).SetAdapter(_billsListAdapter);

                _billsListAdapter.Update();
            }
        }

        /// <summary>
        /// Binds the cards of one tab; _isAllBillsView, fixed at construction, picks which backend
        /// list GetAdapterItemList reads.
        /// </summary>
        private class BillsListAdapter : ApplicationCardsAdapter
        {
            private readonly bool _isAllBillsView;

            /// <summary>
            /// elementsPackId passes straight to the base; the fragment never supplies it, so it
            /// stays null.
            /// </summary>
            public BillsListAdapter(bool isAllBillsView, object elementsPackId=null)
                : base(elementsPackId)
            {
                _isAllBillsView = isAllBillsView;
            }

            public override ApplicationScreenType GetScreenType()
            {
                return ApplicationScreenType.BillingsListScreen;
            }

            public override void ProceedWithSectionHeaderElement(AdapterViewHolder viewHolder, IMainScreenElement element)
            {
                // Elements that aren't an AbstractSection are skipped, leaving the holder's views
                // as they were.
                var section = element as BackendLibrary.Backend.ModelFolder.AbstractSection;

                if (section == null)
                {
                    return;
                }

                viewHolder.FindViewById<TextView>(Resource.Id.section_header_text).Text = section.HeaderText;
                // Section headers on this screen never show their button.
                viewHolder.FindViewById<Button>(Resource.Id.section_header_button).Visibility = ViewStates.Gone;
            }


            public override void ProceedWithCardTextElement(AdapterViewHolder viewHolder, IMainScreenElement element)
            {
        
                var bill = element as Bill;

                if (bill == null)
                {
                    return;
                }

                // The adapter itself handles taps on the card, and OnClick reads the bill id back
                // from this tag.
                viewHolder.FindViewById<TextView>(Resource.Id.textcardbackground).SetOnClickListener(this);
                viewHolder.FindViewById<TextView>(Resource.Id.textcardbackground).SetTag(Resource.Id.bill_id, bill.Id);

                viewHolder.FindViewById<TextView>(Resource.Id.bill_name).Text = bill.Name;

                // The description shows only when it has visible text and
                // IsFullDetalizationAvailable returns false; otherwise it is hidden.
                if (!string.IsNullOrWhiteSpace(bill.Description) && !bill.IsFullDetalizationAvailable())
                {
                    viewHolder.FindViewById<TextView>(Resource.Id.bill_desc).Visibility = ViewStates.Visible;
                    viewHolder.FindViewById<TextView>(Resource.Id.bill_desc).Text = bill.Description;
                }
                else
                {
                    viewHolder.FindViewById<TextView>(Resource.Id.bill_desc).Visibility = ViewStates.Gone;
                }


                viewHolder.FindViewById<TextView>(Resource.Id.pay_header).Text = bill.GetFormattedTotalPaymentPriceVisible();
                viewHolder.FindViewById<TextView>(Resource.Id.pay_button).Text = PaymentTexts.PAY.ToUpper();

                // The amount's color depends on NeedToPay: the first RGB value when it returns
                // true, the second otherwise.
                viewHolder.FindViewById<TextView>(Resource.Id.pay_header).SetTextColor(bill.NeedToPay()
                    ? Color.Rgb(235, 90, 90)
                    : Color.Rgb(70, 164, 107)
                    );

                // Exactly one of the disabled placeholder and the live pay container is visible
                // for each bill.
                if (bill.PaymentButtonEnabled)
                {
                    viewHolder.FindViewById(Resource.Id.pay_button_disabled).Visibility = ViewStates.Gone;
                    viewHolder.FindViewById(Resource.Id.pay_button_container).Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.FindViewById(Resource.Id.pay_button_disabled).Visibility = ViewStates.Visible;
                    viewHolder.FindViewById(Resource.Id.pay_button_container).Visibility = ViewStates.Gone;
                }

                // Holders are recycled across bills, so the id is re-tagged on every bind and
                // PayButtonOnClick reads it from the sender.
                viewHolder.FindViewById(Resource.Id.pay_button_container).SetTag(Resource.Id.bill_id, bill.Id);
                // Removing before adding keeps a single handler when a recycled holder is bound
                // again; without it each rebind would add one more, and one tap would fire several
                // pay calls.
                viewHolder.FindViewById(Resource.Id.pay_button_container).Click -= PayButtonOnClick;
                viewHolder.FindViewById(Resource.Id.pay_button_container).Click += PayButtonOnClick;
            }

            private void PayButtonOnClick(object sender, EventArgs eventArgs)
            {
                var tab = sender as View;
                // The tag holds the boxed bill.Id stored during binding; Convert.ToInt32 turns it
                // back into an int.
                var id = Convert.ToInt32(tab.GetTag(Resource.Id.bill_id));
                // Looks the bill up in the backend's current list; if no bill has that id, null is
                // passed on.
                var bill = LpBackend.Instance.Billing.Bills.FirstOrDefault(candidate => candidate.Id == id);

                LpBackend.Instance.OnClickedPayButtonOnBillScreen(bill);
            }


            protected override System.Collections.Generic.IList<UniversalRecyclerAdapter2<IMainScreenElement>.AdapterItem> GetAdapterItemList()
            {
                System.Collections.Generic.List<IMainScreenElement> retrievedItems;

                try
                {
                    // The flag set at construction decides which backend list fills this tab.
                    retrievedItems = _isAllBillsView ? LpBackend.Instance.GetAllBillCards() : LpBackend.Instance.GetUnpaidBillCards();
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException while reading the backend lists gives an empty
                    // list, so the tab renders no items instead of failing.
                    retrievedItems = new System.Collections.Generic.List<IMainScreenElement>();
                }

                return ConvertToAdapterItems(retrievedItems);
            }

            public override void OnClick(Android.Views.View v)
            {
                
                // Only the card background is registered with this listener; any other id does
                // nothing.
                if(v.Id == Resource.Id.textcardbackground)
                {
                    // The tag is turned into a string and then parsed, so a boxed 42 becomes "42"
                    // and then 42.
                    LpBackend.Instance.OnClickedBillOnBillingsListScreen(Convert.ToInt32((v.GetTag(Resource.Id.bill_id).ToString())));
                }
            }

            
        }
    }
}
