/*
 * Shows the delivery step of a digital-ordering process. The process is looked up by the id stored
 * in the fragment arguments, and its availability decides which warning appears and whether the
 * address field is shown. Each edit of the address field runs a location search. Results arrive
 * both as the search call's return value and through its callback, and both paths update the same
 * adapter and the same visibility. Tapping a result hands the matching place to the process: a
 * returned warning replaces the list, otherwise the address is written back into the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Media.Midi;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views.InputMethods;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Utils;
using Frontend.Utils.Androidextensions;
using Java.Lang;
using TorriDor;
using TorriDor.Utils;
using ViewExtension = Frontend.Utils.Androidextensions.ViewExtension;

namespace Frontend.Activities.DigitalOrdering
{
    public class DeliveryProcessInitialFragment : Fragment
    {
        /// <summary>
        /// Holds the places found for the current query; the fragment subscribes to ItemClick to
        /// learn which row was tapped.
        /// </summary>
        public class SearchAdapter : RecyclerView.Adapter
        {
            public List<Place> FoundPlaces { get; private set; }
            public Action<int> ItemClick;

            public SearchAdapter()
            {
                FoundPlaces = new List<Place>();
            }

            /// <summary>
            /// Keeps the passed list itself as the data source and redraws every row, so no
            /// per-item change tracking is needed.
            /// </summary>
            public void Update(List<Place> places)
            {
                FoundPlaces = places;
                NotifyDataSetChanged();
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.DOProcessDeliverySearchAddressListItem, parent, false);
                var vh = new SearchAdapter.ViewHolder(itemView);
                // The position is read when the click happens, not when the holder is created, so
                // a recycled holder reports the row it shows at that moment.
                itemView.Click += (sender, args) => OnClick(vh.AdapterPosition);
                return vh;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var viewHolder = holder as ViewHolder;

                Place foundPlace = FoundPlaces[position];
                // An address with exactly four comma-separated parts is split over two lines by
                // joining parts 0 and 1, and parts 2 and 3, with the commas dropped. For example,
                // "Main St, 5, Springfield, 12345" gives "Main St 5" and " Springfield 12345". Any
                // other part count puts the whole address on the first line and leaves the second
                // empty.
                var parts = foundPlace.Address.Split(',');
                var firstLine = parts.Length == 4 ? parts[0] + parts[1] : FoundPlaces[position].Address;
                var secondLine = parts.Length == 4 ? parts[2] + parts[3] : "";

                viewHolder.Icon.SetIconFontSymbol(foundPlace.IsTemporary ? "I" : "K");
                viewHolder.FirstLineAddress.Text = firstLine;
                viewHolder.SecondLineAddress.Text = secondLine;
            }

            public override int ItemCount
            {
                get { return FoundPlaces.Count; }
            }

            public void OnClick(int adapterPosition)
            {
                ItemClick?.Invoke(adapterPosition);
            }
            
            public class ViewHolder : RecyclerView.ViewHolder
            {
                public TextView FirstLineAddress;
                public TextView SecondLineAddress;
                public TextView Icon;

                public ViewHolder(View itemView) : base(itemView)
                {
                    FirstLineAddress = itemView.FindViewById<TextView>(Resource.Id.do_process_delivery_search_address_text_first_line);
                    SecondLineAddress = itemView.FindViewById<TextView>(Resource.Id.do_process_delivery_search_address_text_second_line);
                    Icon = itemView.FindViewById<TextView>(Resource.Id.do_process_delivery_search_address_icon);
                }
            }
        }
        private const string PROCESS_ID = "PROCESS_ID";
        private DOProcess _process;
        private SearchAdapter _searchAdapter;
        private EditText _adressInput;
        private TextView _deliveryWarning;
        private RecyclerView _searchRecyclerView;
        
        /// <summary>
        /// The empty constructor lets Android recreate the fragment; the process id then comes back
        /// from the restored Arguments.
        /// </summary>
        public DeliveryProcessInitialFragment()
        {
        }

        /// <summary>
        /// Stores the id in Arguments rather than a field, so it survives the fragment being
        /// recreated.
        /// </summary>
        public DeliveryProcessInitialFragment(int processId)
        {
            var args = new Bundle();
            args.PutInt(PROCESS_ID, processId);
            Arguments = args;
        }

        /// <summary>
        /// Returns null when no process has this id; OnCreateView reads Description from the result
        /// straight away, so the id must exist in the engine.
        /// </summary>
        private DOProcess GetDOProcessById(int id)
        {
            return LpBackend.Instance.DOEngine.Processes.FirstOrDefault(p => p.Id == id);
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.DOProcessDeliveryInitial, container, false) as ViewGroup;

            _process = GetDOProcessById(Arguments.GetInt(PROCESS_ID));
            _adressInput = view.FindViewById<EditText>(Resource.Id.do_process_delivery_initial_adress_input);
            var addressWrapper = view.FindViewById<TextInputLayout>(Resource.Id.do_process_delivery_initial_adress_input_wrapper);
            addressWrapper.Hint = I18N.ADDRESS;
            view.FindViewById<TextView>(Resource.Id.do_process_delivery_initial_text_description).Text = _process.Description;
            var noAddressText = view.FindViewById<TextView>(Resource.Id.no_address_text);
            _deliveryWarning = view.FindViewById<TextView>(Resource.Id.do_process_delivery_initial_text_warning_delivery);
            string warning = null;
            // Availability decides the layout. When ordering is unavailable and there is a
            // warning, the warning goes into the no-address text. When it is available and there
            // is a warning, the delivery warning view is shown. The address field appears only
            // when ordering is available.
            var deliveryAvailable = _process.IsOrderingAvailable(out warning);
            noAddressText.Visibility = !deliveryAvailable && !string.IsNullOrEmpty(warning) ? ViewStates.Visible : ViewStates.Gone;
            noAddressText.Text = warning;
            _deliveryWarning.Visibility = deliveryAvailable && !string.IsNullOrEmpty(warning) ? ViewStates.Visible : ViewStates.Gone;
            addressWrapper.Visibility = deliveryAvailable ? ViewStates.Visible : ViewStates.Gone;
            _searchRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.do_process_delivery_initial_search_address_list);
            _searchRecyclerView.HasFixedSize = true;
            _searchRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            _searchAdapter = new SearchAdapter();
            _searchRecyclerView.SetAdapter(_searchAdapter);
            // The list starts hidden and is shown only once a non-empty query has results.
            _searchRecyclerView.Visibility = ViewStates.Gone;
            _searchAdapter.ItemClick += ItemClick;

            var noAddressContainer = view.FindViewById(Resource.Id.no_address_container);
            view.FindViewById<TextView>(Resource.Id.no_address_icon).SetIconFontSymbol("'");
            noAddressContainer.Visibility = ViewStates.Gone;
            _adressInput.TextChanged += (sender, args) =>
            {
                // Emptiness is captured per edit, so the callback for this query judges visibility
                // by the text the query started with.
                bool isEmpty = !args.Text.Any();
                // The callback handles results delivered later. For a non-empty query it refreshes
                // the list and shows either the list or the no-address container; when the field
                // is empty it hides both.
                var searchResult = LpBackendUtils.GetLocationSearchResults(_process, args.Text.ToString(), obj =>
                {
                    var visible = obj.Count > 0;
                    _searchAdapter.Update(obj);
                    _searchRecyclerView.Visibility = !isEmpty && visible ? ViewStates.Visible : ViewStates.Gone;
                    noAddressContainer.Visibility = !isEmpty && !visible ? ViewStates.Visible : ViewStates.Gone;
                });

                // The returned list is shown at once when the query is non-empty and has hits.
                // Otherwise only the list is hidden, and the no-address container keeps whatever
                // the callback last set.
                if (!isEmpty && searchResult.Count > 0)
                {
                    _searchAdapter.Update(searchResult);
                    _searchRecyclerView.Visibility = ViewStates.Visible;
                }
                else
                {
                    _searchRecyclerView.Visibility = ViewStates.Gone;
                }

                // Any edit hides a warning left over from an earlier selection.
                _deliveryWarning.Visibility = ViewStates.Gone;
            };

            return view;
        }

        private void ItemClick(int i)
        {
            // The place passed on is the first whose address equals the tapped one, so with
            // duplicate addresses the earliest in the list is selected.
            var address = _searchAdapter.FoundPlaces[i].Address;
            string warning;
            _process.SelectProcess(_searchAdapter.FoundPlaces.FirstOrDefault(p=>p.Address== address), out warning);
            // A non-blank warning from the process hides the list and shows the text in the
            // warning view, and the field text is left as it is.
            if (!string.IsNullOrWhiteSpace(warning))
            {
                _searchRecyclerView.Visibility = ViewStates.Gone;
                _deliveryWarning.Visibility = ViewStates.Visible;
                _deliveryWarning.Text = warning;
            }
            else
            {
                // Writing the address fires the TextChanged handler again, which searches for the
                // chosen address and hides the delivery warning.
                _adressInput.Text = address;
            }
        }
    }
}
