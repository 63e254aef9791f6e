/*
 * Holds a serializable menu model: categories, menu cards, delivery and pickup question forms,
 * pricing and working-hours settings, and the cart, which is each card's OrderCount. Cards are
 * stored in MenuItems, and SortCategories rebuilds each category's Cards list from MenuItems by
 * SectionId under Model.Lock, dropping categories that end up empty. ClearCart, GetCartItems and
 * so SubtotalPrice read cards through Categories, so they see only cards placed there by the last
 * sort. SubtotalPrice feeds DeliveryPrice and TotalPrice. Before an order form is shown, question
 * lists are prefilled from the partner's stored answers and logged-in social accounts, and
 * GetDeliveryQuestions picks a list by Type and fills its time and date fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using BackendLibrary.UserInterface;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Descrubes menu, thats consists of MenuCategory \ MenuCards \ DeliveryQuestions and every parameter
    /// in Delivery order
    /// </summary>
    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Menu : IMainScreenElement
    {
        public enum DeliveryType
        {
            Delivery,
            PickUp
        }

        public enum IconType
        {
            Cart,
            Instruments
        }

        public enum ViewType
        {
            CardView,
            ListView
        }

        /// <summary>
        /// Header of menu 
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Header { get; set; }

        /// <summary>
        /// Version of Menu. Used to check, if menu was updated
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public long Version { get; set; }

        /// <summary>
        /// Description of Menu. Used if menu was updated   
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string MenuScreenText { get; set; }

        /// <summary>
        /// Additional info in using delivery in partner application
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DeliveryFormText { get; set; }

        /// <summary>
        /// Categories of menu cards
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<MenuCategory> Categories { get; set; }

        /// <summary>
        /// MenuCards
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<MenuCard> MenuItems { get; set; }

        /// <summary>
        /// Questions, that quired to deliver order with card bonuses
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<QuestionField> DeliveryQuestions { get; set; }

        /// <summary>
        /// Minimal amount of order price to order with any type of delivery
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int MinimalDeliveryOrderAmount { get; set; }

        /// <summary>
        /// Additional info for delivery working hours in partner application
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DeliveryWorkingHoursText { get; set; }

        /// <summary>
        /// Intervals of working hours in week
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<DeliveryDay> DeliveryWorkingHours { get; set; }

        /// <summary>
        /// Flag equailng possibility of making orders when restaurant is closed
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool OrderingOutsideWorkingHoursEnabled { get; set; }

        /// <summary>
        /// Available zipcodes for delivery order with card bonuses
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<int> ZipCodes { get; set; }

        /// <summary>
        /// Delivery price
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int DeliveryPriceAmount { get; set; }

        /// <summary>
        /// Amount of order, starting from which delivery will be free
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int DeliveryPriceFreeAfterAmount { get; set; }

        /// <summary>
        /// Text of eula, thats showed in delivery menu
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DeliveryEula { get; set; }

        /// <summary>
        /// Flag eqauling, that eula checkbox must be checked to make order with card bonuses
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool DeliveryEulaChecked { get; set; }

        /// <summary>
        /// Questions for PickUp type of order
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<QuestionField> PickUpFormQuestions { get; set; }

        /// <summary>
        /// Additional info for pickup in partner application
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string PickUpFormText { get; set; }

        /// <summary>
        /// Icon in top right corner of partner application
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public IconType Icon { get; set; }

        /// <summary>
        /// Name of button for additional details in top left corner of partner application
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string DetailsButtonName { get; set; }

        /// <summary>
        /// Menu cards may represent text
        /// In case of DetailsText != null opening application will show on the main screen:
        /// Menu cards = DetailsText
        /// Categories = DetailsButton 
        /// </summary>            
        [System.Runtime.Serialization.DataMember]
        public string DetailsText { get; set; }

        /// <summary>
        /// Enabled payment options for types of menu orders
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<PaymentMethod.Types> PaymentOptions { get; set; }

        /// <summary>
        /// Selected payment type for preorders
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public PaymentMethod.Types SelectedPaymentOption { get; set; }

        /// <summary>
        /// Flag equaling for displaying menu cards in MenuScreen in ListView or CardView mode
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public ViewType MenuViewType { get; set; }

        [System.Runtime.Serialization.DataMember]
        public decimal Commission { get; set; }

        /// <summary>
        /// Delivery type of made order
        /// </summary>
        public DeliveryType Type { get; set; }

        /// <summary>
        /// List arguments left out stay null, and so do PickUpFormQuestions and ZipCodes.
        /// AddCategory, AddMenuItem, SortCategories and the cart methods dereference these lists,
        /// so callers must assign them first. DeliveryPriceFreeAfterAmount stays 0, and with that
        /// value DeliveryPrice returns 0 for any subtotal of 0 or more.
        /// </summary>
        public Menu(long version = 0 , string header = null, 
            List<MenuCategory> categories = null,
            List<MenuCard> menuItems = null, string menuScreenText = null, 
            string deliveryFormText = null, List<QuestionField> deliveryQuestions = null)
        {
            Version = version;            
            MenuScreenText = menuScreenText;
            DeliveryFormText = deliveryFormText;

            Categories = categories;            
            MenuItems = menuItems;
            DeliveryQuestions = deliveryQuestions;

            Header = header;

            DeliveryPriceAmount = 0;

            OrderingOutsideWorkingHoursEnabled = false;

            // Preorders start with the Default payment type until the partner settings select
            // another.
            SelectedPaymentOption = PaymentMethod.Types.Default;
        }

        public void RemoveCategory(MenuCategory categoryToRemove)
        {
            // Matches by Id, so the argument can be a fresh instance standing for the stored one;
            // the stored instance is what gets removed.
            MenuCategory category = Categories.FirstOrDefault(c => c.Id == categoryToRemove.Id);
            if(category != null)
            {
                Categories.Remove(category);
                // Deletes the header image of the stored category, not of the argument, after it
                // leaves the list.
                ImagesCache.DeleteImage(category.HeaderImage);
            }
        }

        public void AddCategory(MenuCategory category)
        {
            // Uses List.Contains, so the check follows the type's Equals rather than the Id match
            // used by RemoveCategory.
            if(Categories.Contains(category))
            {
                LpLogger.LOG_W("Category was already added");
                return;
            }
            Categories.Add(category);
        }

        public void UpdateCategory(MenuCategory categoryToUpdate)
        {
            // Remove-then-add places the updated category at the end of the list and deletes the
            // old header image from ImagesCache; SortCategories restores priority order.
            RemoveCategory(categoryToUpdate);
            AddCategory(categoryToUpdate);
        }

        public void SortCategories()
        {
            // SortedCategories calls this while already holding Model.Lock; C# lock is re-entrant
            // on the same thread, so the nested acquire does not block.
            lock (Model.Lock)
            {
                // Work is done on a copy and assigned at the end, so a caller still holding the
                // old Categories list never sees a half-built state; null entries are dropped
                // here.
                List<MenuCategory> copyCategories = new List<MenuCategory>(Categories);
                copyCategories.RemoveAll(category => category == null);
                
                foreach (MenuCategory category in copyCategories)
                {
                    // Cards is rebuilt from MenuItems on every sort, so earlier changes made
                    // directly to a category's Cards do not survive it.
                    category.Cards = new List<AbstractCard>();

                    // Scans all of MenuItems once per category. Each category gets the same
                    // MenuCard instances that MenuItems holds, so an OrderCount set through either
                    // list is seen by both.
                    var itemsInCategory = MenuItems
                        .Where(item => item.SectionId == category.Id);
                    
                    foreach (var itemInCategory in itemsInCategory)
                    {
                        category.Cards.Add(itemInCategory);
                    }

                    category.Cards.Sort(AbstractCard.PriorityComparator);
                }

                // Walks backwards so RemoveAt does not shift entries not yet checked. Empty
                // categories leave Categories itself: for A with 3 items and B with none,
                // Categories becomes [A], and B returns only if added again.
                for (int index = copyCategories.Count - 1; index >= 0; index--)
                {
                    if (copyCategories[index].Cards.Count <= 0)
                    {
                        copyCategories.RemoveAt(index);
                    }
                }
                copyCategories.Sort(AbstractSection.PriorityComparator);
                Categories = copyCategories;
            }
        }

        /// <summary>
        /// Every read re-sorts and replaces Categories, so the getter changes state and costs a
        /// full rebuild.
        /// </summary>
        public List<MenuCategory> SortedCategories
        {
            get
            {
                lock (Model.Lock)
                {
                    SortCategories();
                    return Categories;
                }
            }
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            // Returns the same element type whatever screen type is passed.
            return MainScreenElementType.SectionHeaderElement;
        }

        public void RemoveMenuItem(MenuCard menuItemToDelete)
        {
            // Matches by Id like RemoveCategory, and deletes both cached images of the stored card
            // before removing it.
            MenuCard itemToRemove = MenuItems.FirstOrDefault(card => card.Id == menuItemToDelete.Id);
            if(itemToRemove != null)
            {
                ImagesCache.DeleteImage(itemToRemove.PreviewImage);
                ImagesCache.DeleteImage(itemToRemove.BigImage);
                MenuItems.Remove(itemToRemove);
            }            
        }

        public void AddMenuItem(MenuCard menuItem)
        {
            // Duplicate check uses List.Contains, i.e. Equals, not the Id match used by
            // RemoveMenuItem.
            if(MenuItems.Contains(menuItem))
            {
                LpLogger.LOG_W("MenuItem was already added");
                return;
            }
            MenuItems.Add(menuItem);            
        }

        public void UpdateMenuItem(MenuCard menuItemToUpdate)
        {
            RemoveMenuItem(menuItemToUpdate);
            AddMenuItem(menuItemToUpdate);
        }

        /// <summary>
        /// Clears order count of cards
        /// </summary>
        public void ClearCart()
        {
            // Resets only cards currently placed in categories; a MenuItems entry outside every
            // category keeps its count. Every card is expected to be a MenuCard, since any other
            // AbstractCard makes the as-cast null and the assignment throws.
            Categories.ForEach(category => category.Cards.ForEach(item => (item as MenuCard).OrderCount = 0));
        }

        public List<MenuCard> GetCartItems()
        {
            // Flattens all category cards and keeps those with a nonzero OrderCount. The category
            // half of the pair is never used.
            var itemsInCart = Categories
                .SelectMany(category => category.Cards, (category, item) => new {category, item})
                .Where(a => (a.item as MenuCard).OrderCount != 0)
                .Select(a => a.item as MenuCard);

            return itemsInCart.ToList();
        }

        public void SetDeliveryCartEmpty()
        {
            // Reading SortedCategories runs a sort first, so category cards are rebuilt from
            // MenuItems before being reset.
            var itemsInCart = SortedCategories
                .SelectMany(category => category.Cards);

            foreach (var item in itemsInCart)
            {
                (item as MenuCard).OrderCount = 0;
            }

            // Also clears every MenuItems entry, which covers cards that the sort did not place in
            // any category.
            foreach (var item in MenuItems)
            {
                item.OrderCount = 0;
            }
        }

        public int SubtotalPrice()
        {
            // Multiplies each decoded price by its count: a card priced 150 with count 2 plus one
            // priced 100 with count 1 gives 400. Only cards reachable through Categories are
            // counted.
            return GetCartItems().Sum(item => item.GetPrice() * item.OrderCount);
        }

        public int DeliveryPrice()
        {
            // Reads the threshold, subtotal and price from the menu held by Engine.Instance.Model,
            // not from this instance. int.MinValue turns the free threshold off. With a threshold
            // of 1000, a subtotal of 1200 gives 0 and a subtotal of 800 gives DeliveryPriceAmount.
            if(Engine.Instance.Model.Menu.DeliveryPriceFreeAfterAmount != int.MinValue &&
                Engine.Instance.Model.Menu.SubtotalPrice() >= Engine.Instance.Model.Menu.DeliveryPriceFreeAfterAmount)
            {
                return 0;
            }

            return Engine.Instance.Model.Menu.DeliveryPriceAmount;
        }

        public int TotalPrice()
        {
            // For a subtotal of 800 and a delivery price of 200 this gives 1000.
            return SubtotalPrice() + DeliveryPrice();
        }

        public string TotalPriceInCurrency()
        {
            return string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat,
                PurchaseAmount.IncreaseCurrencyRanc(SubtotalPrice(), Engine.Instance.Model.PartnerInfo.Multiplier));
        }

        public MenuCard FindMenuItemById(int id)
        {
            // Returns null when no item has the Id.
            return MenuItems.FirstOrDefault(menuItem => menuItem.Id == id);
        }

        public void ApplyAnswersFromModelQuestions()
        {
            // Prefills both forms, so either delivery type is ready whichever the user picks.
            SetAnswersForQuestions(DeliveryQuestions);
            SetAnswersForQuestions(PickUpFormQuestions);
        }

        private void SetAnswersForQuestions(List<QuestionField> questions)
        {
            // Without partner info or its stored questions there is nothing to copy, and the
            // social-account fallback below is skipped too.
            if (Engine.Instance.Model.PartnerInfo == null)
            {
                return;
            }

            List<QuestionField> modelQuestions =
                Engine.Instance.Model.PartnerInfo.Questions;
            if (modelQuestions == null)
            {
                return;
            }

            if (questions == null)
            {
                return;
            }

            foreach (QuestionField question in questions)
            {
                // Questions with Default metadata cannot be matched, and already answered ones are
                // skipped so that an answer the user entered is never overwritten.
                if (question == null || question.MetaData == QuestionFieldMeta.Default ||
                    question.HasAnswer() || question.HasAnswer())
                {
                    continue;
                }

                // Copies answers from stored partner questions with the same metadata; if several
                // match, the last one in the list wins.
                foreach (QuestionField modelQuestion in modelQuestions
                    .Where(modelQuestion => question.MetaData == modelQuestion.MetaData &&
                                            modelQuestion.HasAnswer()))
                {
                    question.EnteredAnswer = modelQuestion.EnteredAnswer;
                }

                // Fallback order is stored partner answer, then the VK account, then the Facebook
                // account; each later source runs only while the question is still unanswered.
                if (!question.HasAnswer())
                {
                    ApplySocialAccountData(question, Engine.Instance.Model.VkontakteAccount);
                }

                if (!question.HasAnswer())
                {
                    ApplySocialAccountData(question, Engine.Instance.Model.FacebookAccount);
                }
            }
        }

        private void ApplySocialAccountData(QuestionField question, SocialAccount account)
        {
            // Only an account that exists and whose network LpBackend reports as logged in is
            // used.
            if (account == null || !LpBackend.Instance.IsLoggedIn(account.NetworkType))
            {
                return;
            }
            // Each case fills the answer only from a non-empty profile value. Phone and any other
            // metadata leave the question unchanged.
            switch (question.MetaData)
            {
                case QuestionFieldMeta.Email:
                    if (!string.IsNullOrEmpty(account.Email))
                        question.EnteredAnswer = new EnteredAnswer(question, account.Email);
                    break;
                case QuestionFieldMeta.Name:
                    if (!string.IsNullOrEmpty(account.FirstName))
                        question.EnteredAnswer = new EnteredAnswer(question, account.FirstName);
                    break;
                case QuestionFieldMeta.Surname:
                    if (!string.IsNullOrEmpty(account.LastName))
                        question.EnteredAnswer = new EnteredAnswer(question, account.LastName);
                    break;
                case QuestionFieldMeta.Birthday:
                    if (!string.IsNullOrEmpty(account.BirthDate))
                        question.EnteredAnswer = new EnteredAnswer(question, account.BirthDate);
                    break;
                case QuestionFieldMeta.Phone:                    
                    break;
            }
        }

        public bool IsEulaChecked()
        {            
            // Returns the stored flag; nothing here tracks whether the user ticked the box.
            return DeliveryEulaChecked;            
        }

        public void HideMenuItem(int menuItemIdToDelete)
        {            
            // Removes the card only from category lists and keeps it in MenuItems, so the next
            // SortCategories puts it back.
            foreach (MenuCategory category in Categories)
            {                
                category.Cards.RemoveAll(card => card.Id == menuItemIdToDelete);
            }
        }

        public void ApplyDeliveryQuestions(List<QuestionField> questions)
        {
            List<QuestionField> currentQuestions = DeliveryQuestions;

            // Replaces the list when none is stored or the counts differ. Otherwise it replaces it
            // only if some incoming question has no stored match on Id, Required, Type, Title and
            // Priority, so an unchanged list keeps the stored objects and their entered answers. A
            // null argument throws on Count.
            if (currentQuestions == null || questions.Count != currentQuestions.Count)
            {
                DeliveryQuestions = questions;
            }
            else if (questions.Select(question =>
                    currentQuestions.FirstOrDefault(currentQuestion =>
                        currentQuestion.Id == question.Id &&
                        currentQuestion.Required == question.Required &&
                        currentQuestion.Type == question.Type &&
                        currentQuestion.Title == question.Title &&
                        currentQuestion.Priority == question.Priority))
                .Any(currentQuestion => currentQuestion == null))
            {
                DeliveryQuestions = questions;
            }
        }
        /// <summary>
        /// Same replacement rule as ApplyDeliveryQuestions, applied to PickUpFormQuestions.
        /// </summary>
        public void ApplyPickUpQuestions(List<QuestionField> questions)
        {
            List<QuestionField> currentQuestions = PickUpFormQuestions;

            if (currentQuestions == null || questions.Count != currentQuestions.Count)
            {
                PickUpFormQuestions = questions;
            }
            else if (questions.Select(question =>
                    currentQuestions.FirstOrDefault(currentQuestion =>
                        currentQuestion.Id == question.Id &&
                        currentQuestion.Required == question.Required &&
                        currentQuestion.Type == question.Type &&
                        currentQuestion.Title == question.Title &&
                        currentQuestion.Priority == question.Priority))
                .Any(currentQuestion => currentQuestion == null))
            {
                PickUpFormQuestions = questions;
            }
        }

        private void SetNowInTimeField(IEnumerable<Field> questions)
        {
            // Only the first Time field is filled, and any existing answer is overwritten. The
            // value is one hour ahead as a time of day: at 14:20 it is 15:20, and at 23:30 it
            // wraps to 00:30 with no change of date.
            Field timeField =
                questions
                    .FirstOrDefault(field => field.Type == ControlType.Time);
            if (timeField != null)
            {
                DateTime hourInFuture = LpDateTime.Now.AddHours(1);
                string timeString = LpDateTime.TimeToStringServerFormat(hourInFuture.TimeOfDay);

                timeField.EnteredAnswer = new EnteredAnswer(timeField, timeString);
            }
        }

        /// <summary>
        /// Only the first Date field is filled, with today's date in server format, replacing any
        /// existing answer.
        /// </summary>
        private void SetNowInDateField(IEnumerable<Field> questions)
        {
            Field dateField =
                questions
                    .FirstOrDefault(field => field.Type == ControlType.Date);
            if (dateField != null)
            {
                string dateString = LpDateTime.DateToStringServerFormat(LpDateTime.Now);

                dateField.EnteredAnswer = new EnteredAnswer(dateField, dateString);
            }
        }

        public List<QuestionField> GetDeliveryQuestions()
        {
            // Any Type other than Delivery selects the pickup list. The selected list must not be
            // null, because both fill helpers enumerate it.
            List<QuestionField> deliveryQuestions = Type==DeliveryType.Delivery ? DeliveryQuestions : PickUpFormQuestions;

            // Runs on every call, so each call resets the time and date answers to the current
            // clock.
            SetNowInTimeField(deliveryQuestions);
            SetNowInDateField(deliveryQuestions);

            return deliveryQuestions;
        }
    }
}
