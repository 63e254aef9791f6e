/*
 * Binds main-screen elements from the backend to RecyclerView rows. GetAdapterItemList fetches the
 * main-screen cards, records their card ids and converts them to adapter items, and each
 * ProceedWith method fills one kind of row and wires its clicks. Clickable views get the element
 * id attached through SetOnClickListenerWithId, and OnClick reads it back and routes by view id to
 * the matching backend call. Slideshow rows are set up once per created view holder in
 * PostCreatedViewHolder, where the big slideshow also gets an auto-advance timer shared by the
 * whole adapter. OnStart and OnStop start and stop that timer if it exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Fragments;
using Frontend.Utils.Androidextensions;
using TorriDor;
using TorriDor.Droid.Customviews;
using TorriDor.Droid.Utils;
using Timer = System.Timers.Timer;

namespace Frontend.Helpers
{
    public class MainScreenAdapter : ApplicationCardsAdapter
    {
        private readonly AppCompatActivity _activity;
        /// <summary>
        /// Ids of every AbstractCard in the last list fetched from the backend. Each reload
        /// replaces the set rather than clearing it, so a reference taken earlier from
        /// LoadedCardIds keeps the older set.
        /// </summary>
        private HashSet<int> _loadedCardIds;

        #region Constructor

        public MainScreenAdapter(AppCompatActivity activity) : base(null)
        {
            _activity = activity;
            _loadedCardIds = new HashSet<int>();
        }

        #endregion

        #region Overridden Methods

        public override ApplicationScreenType GetScreenType()
        {
            return ApplicationScreenType.MainScreen;
        }

        /// <summary>
        /// Single auto-advance timer for the big slideshow; it stays null until the first big
        /// slideshow view holder is created.
        /// </summary>
        private Timer _timer;

        /// <summary>
        /// Does nothing until the timer exists.
        /// </summary>
        public void OnStart()
        {
            _timer?.Start();
        }

        public void OnStop()
        {
            _timer?.Stop();
        }

        /// <summary>
        /// Runs once per newly created view holder, so adapters, indicators, listeners and sizes
        /// set here persist across rebinds. Per-item data is applied later in the ProceedWith
        /// methods.
        /// </summary>
        protected override void PostCreatedViewHolder(int viewType, AdapterViewHolder vh)
        {
            switch (viewType)
            {
                case Resource.Layout.syveTor_big_slide_show_item:
                {
                    var pager = vh.FindViewById<ViewPager>(Resource.Id.bigSSviewPagerId);
                    var adapter = new BigSlideshowFragmentAdapter(_activity);
                    pager.Adapter = adapter;

                    var indicator = vh.FindViewById<CirclePageIndicator>(Resource.Id.bigSSindicator);
                    indicator.SetViewPager(pager);
                    indicator.SetSnap(true);
                    indicator.SetRadiusMultipier(4);

                    // autoscroll only for sliders from main screen (cause `if` below)
                    if (_timer == null)
                    {
                        // Pages change automatically every 7000 ms. The timer and both handlers
                        // below capture the pager, indicator and adapter of the first big
                        // slideshow view holder only; holders created later get no timer wiring.
                        _timer = new Timer(7000);
                        _timer.Start();
                        _timer.Elapsed +=
                            (sender, args) =>
                                _activity.RunOnUiThread(
                                    () =>
                                    {
                                        // Elapsed fires on a thread-pool thread, so paging is
                                        // posted to the UI thread. The last page wraps to 0: with
                                        // 5 pages, page 4 goes to 0 and page 2 goes to 3.
                                        var nextItem = indicator.GetCurrentPage() == adapter.Count - 1
                                            ? 0
                                            : indicator.GetCurrentPage() + 1;
                                        pager.SetCurrentItem(nextItem, true);
                                    });

                        // Stop existing timer and launch new if user clicked on side
                        pager.PageSelected +=
                            (sender, args) =>
                            {
                                // Any page change, including one the timer triggers, restarts the
                                // 7 s interval, so a manual swipe gets a full interval before the
                                // next auto-advance.
                                _timer.Stop();
                                _timer.Start();
                            };
                    }

                    // The slide size comes back as a pair with the width as the key and the height
                    // as the value.
                    var key = BigSlideshowFragmentAdapter.GetSlideSize(_activity);
                    var width = key.Key;
                    var height = key.Value;

                    // Resize slider height
                    var layoutParams = vh.ItemView.LayoutParameters;
                    layoutParams.Height = height;
                    layoutParams.Width = width;

                    var bottomButton = vh.FindViewById<BottomButton>(Resource.Id.bigSlideShow_bottomButton);
                    // Uses the holder's AdapterPosition at click time, not the position at
                    // creation, so the click follows the row if items move.
                    bottomButton.SetActionButtonClick((sender, args) => RefactoredOnClick(vh.AdapterPosition));
                }
                    break;

                case Resource.Layout.syveTor_small_slide_show_item:

                    // Get recyclerView
                    var recyclerView = vh.FindViewById<RecyclerView>(Resource.Id.smallSSrecyclerViewId);
                    // Nested scrolling is turned off so the horizontal inner list does not take
                    // part in the outer list's nested scrolling.
                    ViewCompat.SetNestedScrollingEnabled(recyclerView, false);

                    // Set LayoutManager and Adapter
                    var smallSlideShowAdapter = new SmallSlideShowMainScreenAdapter(BitmapCache);
                    // The inner adapter shares this adapter's bitmap cache; its data is filled in
                    // later by ProceedWithSmallSlideShow.
                    recyclerView.SetAdapter(smallSlideShowAdapter);
                    recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context, LinearLayoutManager.Horizontal, false));

                    // Set Page Indicator
                    var pagerIndicator = vh.FindViewById<CirclePageIndicator>(Resource.Id.bigSSindicator);
                    // The snap helper makes the horizontal list stop on whole slides, and the same
                    // helper is handed to the indicator through SetSnapHelper.
                    var pagerSnapHelper = new LpPagerSnapHelper();
                    pagerSnapHelper.AttachToRecyclerView(recyclerView);
                    var indicatorBackground = new Android.Graphics.Color(ContextCompat.GetColor(_activity, Resource.Color.lp_tab_selected_color))
                    { A = 126 };  // 126 = 50%
                    pagerIndicator.SetSnapHelper(pagerSnapHelper, recyclerView);
                    pagerIndicator.SetFillColor(indicatorBackground);
                    pagerIndicator.SetSnap(true);
                    pagerIndicator.SetRadiusMultipier(4);

                    // Resize slider height
                    var displayWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
                    // Slides are two thirds as tall as the screen is wide, so a screen 1080 px
                    // wide gives 720 px.
                    var sliderHeight = (int)(0.6666667f * displayWidth);
                    var sliderLayoutParams = recyclerView.LayoutParameters;
                    sliderLayoutParams.Height = sliderHeight;
                    sliderLayoutParams.Width = displayWidth;
                    
                    break;
            }
        }

        /// <summary>
        /// Besides converting cards to adapter items, this rebuilds the loaded-card id set.
        /// Elements that are not AbstractCard are converted but not recorded.
        /// </summary>
        protected override IList<AdapterItem> GetAdapterItemList()
        {
            var cards = LpBackend.Instance.GetMainScreenCards();

            _loadedCardIds = new HashSet<int>();
            foreach (var card in cards.OfType<AbstractCard>())
            {
                _loadedCardIds.Add(card.Id);
            }

            return ConvertToAdapterItems(cards);
        }

        protected override void ProceedWithBigSlideShow(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
        {
            // Only the button text comes from the element here. The click handler was attached at
            // creation and looks up the element by position.
            var section = dataItem as SectionBigSlideshowElement;
            if (section != null)
            {
                AbstractCard card = section.FakeCard;
                var bottomButton = viewHolder.FindViewById<BottomButton>(Resource.Id.bigSlideShow_bottomButton);
                bottomButton.ActionText.Text = card.GetBigSlideshowButtonText();
            }
        }

        protected override void ProceedWithSmallSlideShow(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
        {
            var section = dataItem as SectionSmallSlideshowElement;
            if (section != null)
            {
                var recyclerView = viewHolder.FindViewById<RecyclerView>(Resource.Id.smallSSrecyclerViewId);
                // The cast relies on PostCreatedViewHolder having installed a
                // SmallSlideShowMainScreenAdapter on this recycler view.
                var adapter = recyclerView.GetAdapter() as SmallSlideShowMainScreenAdapter;
                adapter.SetData(section.Section.Cards);
            }
        }

        public override void ProceedWithImageElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem) {}

        public override void ProceedWithFeedbackElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            // A mismatched element is logged and the row is left as it was.
            if (!(element is FeedbackMessageCard))
            {
                LpLogger.LOG_E($"ProceedWithFeedbackMessage - element is not FeedbackMessage. element={element}");
                return;
            }

            var messageText = viewHolder.FindViewById<TextView>(Resource.Id.feedbackMessageCardMessageTextView);
            messageText.Text = (element as FeedbackMessageCard).MessageText;

            var noThanksButton = viewHolder.FindViewById<TextView>(Resource.Id.noThanksButton);
            noThanksButton.Text = I18N.LEAVE_FEEDBACK_NOT_THIS_TIME.ToUpper();
            // Removing the handler before adding it keeps a rebound holder from collecting one
            // subscription per bind.
            noThanksButton.Click -= OnNoThanksButtonClick;
            noThanksButton.Click += OnNoThanksButtonClick;

            var rating = viewHolder.FindViewById<CustomRatingLayout>(Resource.Id.feedbackmessage_ratingbar);
            // The rating handler is attached only if the layout reports that none is set. After a
            // rating is passed to the backend, the bar is reset to 0.
            if (!rating.isRatingChangeHandlerSet())
                rating.RatingBarChange += (sender, args) =>
                {
                    LpBackend.Instance.ShowFullFeedbackMessage(rating.Rating);
                    rating.Rating = 0;
                };
        }

        public override void ProceedWithSpecialCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var card = element as AbstractCard;

            var tvSpecialCardTitle = viewHolder.FindViewById<TextView>(Resource.Id.textViewSpecialCardHeader);
            tvSpecialCardTitle.Text = card.PreviewText;

            var frameSpecialCard = viewHolder.FindViewById<View>(Resource.Id.frameSpecialCard);
            SetOnClickListenerWithId(viewHolder, frameSpecialCard, card.Id);
             
            var ivSpecialCard = viewHolder.FindViewById<ImageView>(Resource.Id.imageViewSpecialCard);
            if (ivSpecialCard != null)
            {
               // The image is requested at half the wide row width by a third of it. The trailing
               // 1 in the cache id keeps these entries apart from child-section images, which use
               // 2, for the same id and version.
               LoadImageAsynchronously(ivSpecialCard, card.Id, viewHolder, card.PreviewImage ,$"{card.Id} {card.Version} 1", SectionWideRowWidth / 2,
                    SectionWideRowWidth / 3);
            }

            var flSpecialCardTransparentForeground = viewHolder.FindViewById<View>(Resource.Id.frameSpecialCardStroke);
            // The stroke overlay is always hidden on the main screen.
            flSpecialCardTransparentForeground.Visibility = ViewStates.Gone;
        }

        public override void ProceedWithSectionHeaderElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var section = element as AbstractSection;

            var header = viewHolder.FindViewById<TextView>(Resource.Id.sectionHeaderTextView);
            header.Text = section.HeaderText;

            var parentSection = section as ParentSection;
            // Only parent sections have a more button to configure; other sections stop after the
            // header text.
            if (parentSection == null)
            {
                return;
            }
            
            bool isMoreButtonVisible;
            // The more button is always shown with a small slideshow. With child sections the
            // count to show equals the card count, so the button is hidden. Otherwise it is shown
            // when the cards exceed CardsCountToShow: 10 cards and a limit of 6 give min(10, 6) =
            // 6, and 10 > 6 shows it.
            if (parentSection.IsSmallSlideshowEnabled())
            {
                isMoreButtonVisible = true;
            }
            else
            {
                int cardsCountToShow;
                if (parentSection.ChildSections.Count > 0)
                {
                    cardsCountToShow = section.Cards.Count;
                }
                else
                {
                    cardsCountToShow = Math.Min(section.Cards.Count, parentSection.CardsCountToShow);
                }
                isMoreButtonVisible = section.Cards.Count > cardsCountToShow;
            }

            var moreButton = viewHolder.FindViewById<Button>(Resource.Id.moreButton);
            moreButton.Visibility = isMoreButtonVisible ? ViewStates.Visible : ViewStates.Gone;
            moreButton.Text = I18N.MAIN_SCREEN_MORE_BUTTON.ToUpper();
            // The more button carries the section id, which OnClick passes to the backend.
            SetOnClickListenerWithId(viewHolder, moreButton, section.Id);
        }

        public override void ProceedWithWideCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var card = element as AbstractCard;

            var cardRoot = viewHolder.FindViewById<View>(Resource.Id.cardViewRootFrame);

            // Wide cards use the wide row width; simple cards below use the narrower section row
            // width.
            PopulateCardContent(viewHolder, card, SectionWideRowWidth, CardImageHeight);

            SetOnClickListenerWithId(viewHolder, cardRoot, card.Id);
        }

        public override void ProceedWithSimpleCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var cardRootFrame = viewHolder.FindViewById<View>(Resource.Id.cardViewRootFrame);

            // Non-card elements get no content and no click handler.
            if (element is AbstractCard)
            {
                var card = element as AbstractCard;

                PopulateCardContent(viewHolder, card, SectionRowWidth, CardImageHeight);
                
                SetOnClickListenerWithId(viewHolder, cardRootFrame, card.Id);
            }
        }

        public override void ProceedWithChildSectionElement(AdapterViewHolder viewHolder, IMainScreenElement element)
        {
            var section = element as ChildSection;
            var sectionRootFrame = viewHolder.FindViewById<View>(Resource.Id.childSectionHeaderCardView);
            SetOnClickListenerWithId(viewHolder, sectionRootFrame, section.Id);

            var childSectionText = viewHolder.FindViewById<TextView>(Resource.Id.childSectionTextView);
            // Set here and again in the branch below, which overrides it in both cases.
            childSectionText.Text = String.IsNullOrWhiteSpace(section.HeaderText) ? "" : section.HeaderText;

            var childSectionImage = viewHolder.FindViewById<ImageView>(Resource.Id.childSectionImage);
            

            childSectionText.Visibility = ViewStates.Visible;
            // Resetting visibility and background first clears state left by an earlier binding of
            // this recycled holder.
            childSectionImage.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // The header image replaces the text only when the section asks for it and its image
            // data is loaded. In that case the text view stays visible but empty.
            if (section.NeedToShowImage && section.HeaderImage.IsLoaded())
            {
                childSectionImage.Visibility = ViewStates.Visible;
                childSectionText.Text = "";
                LoadImageAsynchronously(childSectionImage, section.Id, viewHolder, section.HeaderImage,
                    $"{section.Id} {section.Version} 2", 0, 0);
            }
            else
            {
                childSectionText.Text = String.IsNullOrWhiteSpace(section.HeaderText)
                    ? ""
                    : section.HeaderText;
                childSectionImage.Visibility = ViewStates.Gone;
                
            }


            // Colors are read as three components (red, green, blue) and built fully opaque. A
            // null array falls back to the resource color.
            if (section.BackgroundColor != null)
            {
                childSectionText.SetBackgroundColor(new Android.Graphics.Color(
                    section.BackgroundColor[0],
                    section.BackgroundColor[1],
                    section.BackgroundColor[2]));
            }
            else
            {
                var color = new Android.Graphics.Color(ContextCompat.GetColor(sectionRootFrame.Context,
                    Resource.Color.lp_child_section_header_background));
                childSectionText.SetBackgroundColor(color);
            }

            if (section.TextColor != null)
            {
                childSectionText.SetTextColor(new Android.Graphics.Color(
                    section.TextColor[0],
                    section.TextColor[1],
                    section.TextColor[2]));
            }
            else
            {
                var color = new Android.Graphics.Color(ContextCompat.GetColor(sectionRootFrame.Context,
                    Resource.Color.lp_child_section_header_text));
                childSectionText.SetTextColor(color);
            }
        }

        public override void ProceedWithDigitalOrderingStatusCard(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
        {
            var paidOrder = dataItem as DOPaidOrder;

            var statusText = viewHolder.FindViewById<TextView>(Resource.Id.doStatusCardStartNumberEditText);
            statusText.Text = paidOrder.GetFormattedNumberText();

            var moreInfo = viewHolder.FindViewById<TextView>(Resource.Id.doStatusCardMoreInfoText);
            moreInfo.Text = paidOrder.GetDetails();

            var customInfo = viewHolder.FindViewById<TextView>(Resource.Id.doStatusCardCustomIdMappedText);
            // Custom text, when present, is shown on an extra line; otherwise that line is removed
            // from the layout.
            if (string.IsNullOrEmpty(paidOrder.CustomTextToShowInsteadOfPosId))
            {
                customInfo.Visibility = ViewStates.Gone;
            }
            else
            {
                customInfo.Visibility = ViewStates.Visible;
                customInfo.Text = paidOrder.CustomTextToShowInsteadOfPosId;
            }

            var statusFrame = viewHolder.FindViewById<View>(Resource.Id.doStatusCardFrame);
            // The click id here is the order id, not a card id; OnClick looks the order up among
            // the backend's orders.
            SetOnClickListenerWithId(viewHolder, statusFrame, paidOrder.OrderId);
        }

        #endregion

        #region Private Methods

        private void OnNoThanksButtonClick(object sender, EventArgs args)
        {
            LpBackend.Instance.OnClickedDismissButtonOnFeedbackMessageCard();
            // Signals the removal of position 1 after the backend dismisses the feedback card. The
            // item list itself is not reloaded here.
            NotifyItemRemoved(1);
        }

        private void SetOnClickListenerWithId(AdapterViewHolder viewHolder, View view, int id)
        {
            // The holder keeps only the id from the last call, while each view keeps its own, so
            // OnClick reads ids from the clicked view.
            viewHolder.ElementId = id;
            view.SetElementId(id);
            view.SetOnClickListener(this);
        }

        public void RefactoredOnClick(int position)
        {
            // Only the big slideshow type is handled; a click on any other view type is logged as
            // an error.
            var dataItem = _items[position].DataItem;
            var viewType = GetItemViewType(position);
            switch (viewType)
            {
                case Resource.Layout.syveTor_big_slide_show_item:
                    var el = dataItem as SectionBigSlideshowElement;
                    if (el != null)
                    {
                        AbstractCard card = el.FakeCard;
                        LpBackend.Instance.OnClickedCardOnMainScreen(card.Id);
                    }
                    break;
                default:
                    LpLogger.LOG_E(string.Format("MainScreenAdapter OnClick position: {0}, ItemViewType: {1}", position,
                        GetItemViewType(position)));
                    break;
            }
        }

        public override void OnClick(View v)
        {
            // Routes by the clicked view's resource id. Cards and special cards open a card, and
            // child-section headers and more buttons open a section. Status frames show the paid
            // order's details only if the order is still among the backend's orders.
            switch (v.Id)
            {
                case Resource.Id.cardViewRootFrame:
                    LpBackend.Instance.OnClickedCardOnMainScreen(v.GetElementId());
                    break;
                case Resource.Id.childSectionHeaderCardView:
                    LpBackend.Instance.OnClickedMoreButtonOnMainScreenSectionAndroid(v.GetElementId());
                    break;
                case Resource.Id.moreButton:
                    LpBackend.Instance.OnClickedMoreButtonOnMainScreenSectionAndroid(v.GetElementId());
                    break;
                case Resource.Id.doStatusCardFrame:
                    var paidOrder = LpBackend.Instance.DOEngine.Orders.FirstOrDefault(o => o.OrderId == v.GetElementId());
                    paidOrder?.ShowFullInformation();
                    break;
                case Resource.Id.frameSpecialCard:
                    LpBackend.Instance.OnClickedCardOnMainScreen(v.GetElementId());
                    break;
            }
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Exposes the current set object, which each reload replaces as described on the field.
        /// </summary>
        public HashSet<int> LoadedCardIds => _loadedCardIds;

        #endregion
    }
}
