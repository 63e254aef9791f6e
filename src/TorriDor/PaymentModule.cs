/*
 * Drives checkout and card management through a single instance created by Initialize. A checkout
 * click builds a PaymentIntent for the object being paid, and later steps (sum confirmation,
 * method choice, Pay, adding a card, web-page navigation) read the gate, amount and model from
 * that intent. Bank cards, the stored method list, the last chosen method and the gate minimum
 * live in the cached data from BaseModule and reach disk only when Save runs. Members that read
 * PaymentObject or PaymentProcessingModel without a null check must be called after
 * OnClickedCheckoutButton. Static helpers format amounts with a space group separator and the
 * partner currency format.
 */
namespace TorriDor
{
    using BackendLibrary;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.PaymentProcessing;
    using BackendLibrary.Backend.PaymentProcessing.AddNewBankCard;
    using BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus;
    using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.LogFolder;
    using BackendLibrary.UserInterface;
    using BackendLibrary.Utils.i18n;
    using TorriDor.Utils;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using static BackendLibrary.LpBackend;
    using static BackendLibrary.LpBackendUtils;

    /// <summary>
    ///  Payment module class.
    /// </summary>
    public class PaymentModule : BaseModule<PaymentModuleCachedData>
    {
        /// <summary>
        /// Set by Initialize and cleared by Dispose, so Instance is null before the first
        /// Initialize and after disposal.
        /// </summary>
        private static PaymentModule _instance;

        public static PaymentModule Instance
        {
            get
            {
                return _instance;
            }
        }

        public IPaymentFrontend Frontend { get; }

        public override String CachedDataFileName { get { return "PaymentModule"; } }

        public MultiplyActionPreventer PayActionPreventer = new MultiplyActionPreventer(2000);

        /// <summary>
        /// Intent for the checkout in progress. It is replaced on every checkout click and is null
        /// until the first one; the Gate, GateInfo, PaymentObject and PaymentProcessingModel
        /// getters fall back on that null.
        /// </summary>
        private PaymentIntent currentPaymentIntent;

        /// <summary>
        /// The base constructor has already called Load when this body runs, so CachedData holds
        /// whatever the cache file yielded. A null result is replaced by empty data and written
        /// straight back, so the file exists afterwards.
        /// </summary>
        private PaymentModule()
        {
            Frontend = BackendLibrary.LpBackend.Instance.Frontend.InitPaymentModule();

            if (CachedData == null)
            {
                CachedData = new PaymentModuleCachedData();
            }

            Save();
        }

        /// <summary>
        /// Each call builds a fresh instance, reloading the cache file and replacing any earlier
        /// instance without disposing it.
        /// </summary>
        public static PaymentModule Initialize()
        {
            _instance = new PaymentModule();

            return _instance;
        }

        public static bool IsInitialized()
        {
            return _instance != null;
        }

        /// <summary>
        /// True only once the module exists and the stored method list has at least one entry; it
        /// does not sync cards itself.
        /// </summary>
        public static bool NeedToShowCardsAndPaymentMethodsOnUserProfileScreen()
        {
            return _instance != null && _instance.PaymentMethods != null && _instance.PaymentMethods.Count > 0;
        }

        /// <summary>
        /// These properties read and write straight through CachedData, so a change reaches the
        /// cache file only on the next Save.
        /// </summary>
        public String PPServerUrl
        {
            get { return CachedData.PPServerUrl; }
            set { CachedData.PPServerUrl = value; }
        }

        public Decimal PPServerGateMinAmount
        {
            get { return CachedData.PPServerGateMinAmount; }
            set { CachedData.PPServerGateMinAmount = value; }
        }

        public List<BankCard> BankCards
        {
            get { return CachedData.BankCards; }
            set { CachedData.BankCards = value; }
        }

        private List<PaymentMethod> PaymentMethods
        {
            get { return CachedData.PaymentMethods; }
            set { CachedData.PaymentMethods = value; }
        }

        internal PaymentMethod LastPaymentMethod
        {
            get { return CachedData.LastPaymentMethod; }
            set { CachedData.LastPaymentMethod = value; }
        }

        public IObjectForPayment PaymentObject
        {
            get
            {
                return currentPaymentIntent?.ObjectForPayment;
            }
        }

        public BasePaymentModel PaymentProcessingModel
        {
            get
            {
                return currentPaymentIntent?.PaymentProcessingModel;
            }
        }

        /// <summary>
        /// Falls back to Gate.Default when there is no intent. GetCurrentPaymentMethod and
        /// NeedToShowSelectPaymentMethodOnCheckoutScreen then force the Default method.
        /// </summary>
        public BasePaymentModel.Gate Gate
        {
            get
            {
                if (currentPaymentIntent != null)
                {
                    return currentPaymentIntent.PaymentProcessingModel.PaymentGate;
                }

                return BasePaymentModel.Gate.Default;
            }
        }

        public BaseGateInfo GateInfo
        {
            get
            {
                if (currentPaymentIntent != null)
                {
                    return currentPaymentIntent.PaymentProcessingModel.PaymentGateInfo;
                }

                return null;
            }
        }

        /// <summary>
        /// On checkout button clicked with given objectForPayment.
        /// </summary>
        /// <param name="objectForPayment">IObjectForPayment object.</param>
        public async Task<bool> OnClickedCheckoutButton(IObjectForPayment objectForPayment)
        {
            // Проверка связи
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                // Returns before creating an intent, so any earlier intent stays current when the
                // connection check fails.
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return false;
            }

            // Replacing the intent here switches every gate- and amount-dependent getter to the
            // new object before its initialization finishes.
            currentPaymentIntent = new PaymentIntent(objectForPayment);

            return await currentPaymentIntent.InitPaymentProcess();
        }

        /// <summary>
        /// Confirm the entered amount.
        /// </summary>
        public void OnClickedConfirmSumButton(decimal amount)
        {
            // Rejects zero, negatives and anything under the gate minimum. With a minimum of 50,
            // 49.99 shows the popup and 50 passes. The amount is stored on the model first, then
            // the checkout structure is built and the screen is shown for the model's payment
            // type.
            if (amount <= 0 || amount < Instance.PPServerGateMinAmount)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                return;
            }

            this.currentPaymentIntent.PaymentProcessingModel.Amount = amount;
            this.PaymentObject.InitCheckoutStructure();
            this.Frontend.ShowCheckoutScreen(this.currentPaymentIntent.PaymentProcessingModel.Type);
        }

        public void SetCurrentPaymentMethod(PaymentMethod method)
        {
            // Saved at once so the cache file holds the choice, then the frontend refreshes the
            // selection.
            LastPaymentMethod = method;
            Save();

            this.Frontend.SelectPaymentMethod();
        }

        public void SetCurrentPaymentMethodByBankCardId(int id)
        {
            // Picks the first card-backed method whose card id matches; if none matches, the last
            // method becomes null. AddCard runs UpdatePaymentMethods first so that a newly added
            // card has an entry.
            LastPaymentMethod = PaymentMethods.FirstOrDefault(arg => arg.GetCard() != null && arg.GetCard().BankCardId == id);

            Save();

            this.Frontend.SelectPaymentMethod();
        }

        public PaymentMethod GetCurrentPaymentMethod()
        {
            // Without an intent there is nothing to pick, and null is returned.
            if (currentPaymentIntent != null)
            {
                // A Default gate always yields a fresh Default method, overwriting any stored
                // choice.
                if (Gate == BasePaymentModel.Gate.Default)
                {
                    LastPaymentMethod = new PaymentMethod(PaymentMethod.Types.Default);
                    return LastPaymentMethod;
                }

                // A stored card method whose card no longer resolves is dropped, as happens after
                // that card was deleted.
                if (LastPaymentMethod != null && LastPaymentMethod.Type == PaymentMethod.Types.BankCardApp &&
                    LastPaymentMethod.GetCard() == null)
                {
                    LastPaymentMethod = null;
                }

                var availablePaymentMethodsForCurrentObject = currentPaymentIntent.GetPaymentMethodsForObject();

                // When the object allows exactly one method and nothing is chosen, that method is
                // chosen implicitly. With two or more methods the result stays null until the user
                // picks one.
                if (availablePaymentMethodsForCurrentObject.Count == 1 && LastPaymentMethod == null)
                {
                    LastPaymentMethod = availablePaymentMethodsForCurrentObject[0];
                }

                return LastPaymentMethod;
            }

            return null;
        }

        /// <summary>
        /// Pay / request to payment gate
        /// </summary>
        /// <returns>Result</returns>
        public async Task<bool> Pay()
        {
            // Saves first, so the cached selection is on disk before any branch below returns.
            Save();

            // Uses the same rule as GetCurrentPaymentAmount: the user-entered sum when it is
            // editable, otherwise the object's own amount.
            decimal amount = PaymentObject.IsSumEditable() ? PaymentProcessingModel.Amount : PaymentObject.GetPaymentAmount();
            if (amount > 0)
            {
                // A positive amount needs a real method. No method fails, and Default fails
                // whenever stored methods exist, since the user then had a choice. A zero amount
                // skips this check.
                if (LastPaymentMethod == null || (LastPaymentMethod.Type == PaymentMethod.Types.Default && PaymentMethods.Count > 0))
                {
                    MessagesConstructor.CreateOkMessage(PaymentTexts.SELECT_PAYMENT_METHOD_ERROR);
                    LpBackend.Instance.Frontend.HideLoadingIndicator();

                    return false;
                }
            }

            // Если карту нужно добавлять
            if (LastPaymentMethod.Type == PaymentMethod.Types.AddNewCardB2PYD && Gate == BasePaymentModel.Gate.Best2Pay)
            {
                // The add-card method on Best2Pay checks the gate minimum here. A positive amount
                // below the minimum is refused, while zero passes.
                if (amount < Instance.PPServerGateMinAmount && amount > 0)
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.DELIVERY_UNVAILABLE_MINIMAL_ORDER(FormatAmount(Instance.PPServerGateMinAmount)));
                    return false;
                }

                // Returns true because the payment continues from the add-card screen, where
                // AddCard sends the card details together with the payment for this gate.
                this.Frontend.ShowAddNewBankCardScreen();

                return true;
            }

            // Every other method goes through the intent's own payment request.
            return await currentPaymentIntent.Pay();
        }

        internal void OnClickedShowPaymentMethodsOnCheckoutScreen()
        {
            // Resolving the current method here can replace or auto-select LastPaymentMethod as a
            // side effect.
            this.Frontend.ShowPaymentMethods(this.GetCurrentPaymentMethod());
        }

        internal async void OnClickedShowPaymentMethodsOnProfileScreen()
        {
            // Cards are fetched from the server only when none were ever loaded; an empty list
            // counts as loaded.
            if (this.BankCards == null)
            {
                await SyncBankCards();
            }

            // Rebuilds the method list from the cards before checking whether anything is left to
            // show.
            UpdatePaymentMethods();

            if (this.PaymentMethods == null || PaymentMethods.Count == 0)
            {
                MessagesConstructor.CreateOkMessage(PaymentTexts.NO_PAYMENT_METHODS_FOUND);
                return;
            }

            this.Frontend.ShowPaymentMethodsProfile();
        }

        public List<PaymentMethod> GetPaymentMethodsForObject()
        {
            return this.currentPaymentIntent.GetPaymentMethodsForObject();
        }

        public decimal GetCurrentPaymentAmount()
        {
            return this.PaymentObject.IsSumEditable() ? this.PaymentProcessingModel.Amount : this.PaymentObject.GetPaymentAmount();
        }

        /// <summary>
        /// Filters the stored list in place, so the returned list is the cached object itself and
        /// the removal stays in CachedData until the next Save writes it.
        /// </summary>
        public List<PaymentMethod> GetAllPaymentMethods()
        {
            if (PaymentMethods == null)
            {
                PaymentMethods = new List<PaymentMethod>();
            }

            PaymentMethods.RemoveAll(obj => obj.Type == PaymentMethod.Types.Unknown || obj.Type == PaymentMethod.Types.BankCardCourier || obj.Type == PaymentMethod.Types.Default || obj.Type == PaymentMethod.Types.AddNewCardB2PYD);

            return PaymentMethods;
        }

        internal void UpdatePaymentMethods()
        {
            if (PaymentMethods == null)
            {
                PaymentMethods = new List<PaymentMethod>();
            }

            // Card methods are rebuilt from BankCards on every call. Old ones are removed, then
            // each card is inserted at index 0, which reverses card order: cards A, B, C give C,
            // B, A ahead of the other methods.
            PaymentMethods.RemoveAll(obj => obj.Type == PaymentMethod.Types.BankCardApp);

            if (BankCards != null)
            {
                foreach (var card in BankCards)
                {
                    PaymentMethods.Insert(0, new PaymentMethod(card));
                }
            }

            // Then the same types that GetAllPaymentMethods filters out are removed before saving.
            PaymentMethods.RemoveAll(obj => obj.Type == PaymentMethod.Types.Unknown || obj.Type == PaymentMethod.Types.BankCardCourier || obj.Type == PaymentMethod.Types.Default || obj.Type == PaymentMethod.Types.AddNewCardB2PYD);

            Save();
        }

        /// <summary>
        /// Delete Bank Card.
        /// </summary>
        /// <param name="card">BankCard objoect.</param>
        public async void DeleteBankCard(BankCard card)
        {
            LpBackend.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_KNOWN_CARD_DELETED();
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            // The server deletion runs first. On failure its message is shown and local cards and
            // methods are left untouched.
            var result = await new DeleteBankCardTask(card.BankCardId).Execute();
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (!result.Result)
            {
                MessagesConstructor.CreateOkMessage(result.Value);
                return;
            }

            // Local removal matches by id. A stored choice left without a card is then cleared so
            // that GetCurrentPaymentMethod will not return it.
            this.BankCards.RemoveAll(obj => obj.BankCardId == card.BankCardId);
            if (this.LastPaymentMethod != null && LastPaymentMethod.Type == PaymentMethod.Types.BankCardApp &&
                this.LastPaymentMethod.GetCard() == null)
            {
                this.LastPaymentMethod = null;
            }

            // Rebuilding drops the deleted card's method entry before the frontend list is
            // refreshed.
            this.UpdatePaymentMethods();
            this.Frontend.UpdatePaymentMethodsList();
        }

        /// <summary>
        /// Linear search that returns null when cards were never synced or no id matches.
        /// </summary>
        public BankCard GetBankCardById(int id)
        {
            if (this.BankCards == null)
            {
                return null;
            }

            foreach (var card in BankCards)
            {
                if (card.BankCardId == id)
                {
                    return card;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds on DotFormat. With dotEnable false the fraction is cut at the dot, so 1234.5
        /// gives '1 234.50' and then '1 234'.
        /// </summary>
        public static string GetDotFormattedText(decimal amount, bool dotEnable)
        {
            String amountText = DotFormat(amount);
            if (!dotEnable && amountText.Contains("."))
            {
                amountText = amountText.Split(new char[] { '.' })[0];
            }

            return amountText;
        }

        public static string DotFormat(decimal amount)
        {
            // The invariant culture keeps '.' as the decimal mark. Only the group separator is
            // changed to a space, and this is done on a clone because the invariant format is
            // read-only.
            NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            nfi.NumberGroupSeparator = " ";

            // '#,#.00' groups thousands and always prints two decimals, so 1234567.5 becomes '1
            // 234 567.50'. An amount under 1 gets no integer digit: 0.5 gives '.50'.
            String strAmount = amount.ToString("#,#.00", nfi);


            // Adds the missing leading zero, turning '.50' into '0.50' and 0 into '0.00'.
            if (strAmount.StartsWith("."))
            {
                strAmount = strAmount.Insert(0, "0");
            }

            return strAmount;
        }

        public static String FormatAmount(decimal amount)
        {
            String amountText = DotFormat(amount);

            // The partner currency format receives the formatted text as argument {0}.
            return String.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat, amountText);
        }

        public static String FormatAmount(double amount)
        {
            // A double is cast to decimal and then formatted by the decimal overload.
            return FormatAmount((decimal)amount);
        }

        public static String FormatAmount(String amount)
        {
            // Takes text that is already formatted and applies only the currency format.
            return String.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat, amount);
        }

        /// <summary>
        /// Send request to add new card with type ApplePay / Android Pay / Masterpass.
        /// </summary>
        /// <param name="token">token</param>
        /// <param name="type">BankCard.Types object (Apple Pay / Android Pay / MasterPass)</param>
        /// <param name="mask">mask like '51678900002913'</param>
        /// <returns>async bool</returns>
        public async Task<bool> SaveAppleOrAndroidPayToken(string token, BankCard.Types type, string mask)
        {
            // A blank token returns false before any loading indicator or server call.
            if (string.IsNullOrWhiteSpace(token))
            {
                return false;
            }

            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

            // The flag and token are written to the current model before the card request is sent.
            PaymentProcessingModel.IsAppleOrAndroidPay = true;
            PaymentProcessingModel.AppleOrAndroidToken = token;
            int id = await new AddBankCardTask(mask, type).Execute();

            // An id of zero means the server did not add the card. The loading indicator is hidden
            // only on this path; on success it is left shown.
            if (id == 0)
            {
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return false;
            }

            PaymentProcessingModel.AppleOrAndroidServerCardId = id;

            return true;
        }

        public void OnClickedShowCVVHint()
        {
            MessagesConstructor.CreateCVVHintMessage();
        }

        public bool NeedToShowAddNewCardButton()
        {
            // Best2Pay and YandexMoney take new cards through their own add-card method, so the
            // separate button is hidden for them. Other gates show it only if the object accepts
            // in-app card payments.
            if (Gate == BasePaymentModel.Gate.Best2Pay || Gate == BasePaymentModel.Gate.YandexMoney)
            {
                return false;
            }

            return currentPaymentIntent.ObjectForPayment.GetPaymentMethodsTypes().Any(method => method == PaymentMethod.Types.BankCardApp);
        }

        public async void OnClickedAddNewBankCard()
        {
            LpBackend.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_PAY_WITH_NEW_CARD();
            // Best2Pay and YandexMoney only select the add-new-card method, which Pay later turns
            // into the add-card screen. Vantiv loads the gate settings and opens the hosted page
            // at their URL. Other gates open the add-card screen directly.
            if (Gate == BasePaymentModel.Gate.Best2Pay || Gate == BasePaymentModel.Gate.YandexMoney)
            {
                SetCurrentPaymentMethod(new PaymentMethod(PaymentMethod.Types.AddNewCardB2PYD));
            }
            else if (Gate == BasePaymentModel.Gate.Vantiv)
            {
                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                // Awaited before GateInfo is cast and its Url is read.
                await new GateSettingsTask(currentPaymentIntent.PaymentProcessingModel).Execute();
                LpBackend.Instance.Frontend.HideLoadingIndicator();

                Frontend.OpenPaymentProcessingWebPage(null, (GateInfo as VantivGateInfo).Url);
            }
            else
            {
                Frontend.ShowAddNewBankCardScreen();
            }
        }

        public void OnClickedDeleteBankCard(BankCard card)
        {
            if (card != null)
            {
                // A card only builds the delete-card message; with no card the method list is just
                // rebuilt.
                MessagesConstructor.CreateDeleteBankCardMessage(card);
            }
            else
            {
                this.UpdatePaymentMethods();
            }
        }

        /// <summary>
        /// Validate all information
        /// </summary>
        /// <param name="pan">Cart PAN</param>
        /// <param name="date">Card expire date</param>
        /// <param name="cvv">Card cvv2 or cvv5</param>
        /// <param name="showError">need to show textfield errors</param>
        /// <returns>valid status</returns>
        public bool ValidateCardInputInformation(String pan, String date, String cvv, bool showError)
        {
            // Every check runs and records into one flag instead of returning early, so with
            // showError each failing field gets its error in the same pass.
            bool isError = false;

            // Check Luhn algorithm
            if (!LuhnCheck(pan.Replace(" ", "")))
            {
                if (showError)
                {
                    LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_DATE, TextFieldErrorType.BankCardPanError);
                }

                isError = true;
            }

            if (string.IsNullOrWhiteSpace(pan))
            {
                if (showError)
                {
                    LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_NUMBER, TextFieldErrorType.BankCardPanError);
                }

                isError = true;
            }

            pan = pan.Replace(" ", "");

            if (pan.Length < 12 && pan.Length > 0)
            {
                if (showError)
                {
                    LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_NUMBER_TOO_SHORT, TextFieldErrorType.BankCardPanError);
                }

                isError = true;
            }

            // Only numbers longer than 12 digits are checked against the card range; exactly 12
            // passes both length checks.
            if (pan.Length > 12 && pan.Length > 0)
            {
                var interval = ProductBankCard.GetProductBankCardToValidate(pan);
                // A range accepts any length between its bounds. Otherwise only the two bound
                // lengths are valid: bounds 16 and 19 accept 16 and 19 but reject 17.
                if (interval.IsInterval)
                {
                    if (pan.Length < interval.MinLength || pan.Length > interval.MaxLength)
                    {
                        if (showError)
                        {
                            LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_CHECKSUM, TextFieldErrorType.BankCardPanError);
                        }

                        isError = true;
                    }
                }
                else
                {
                    if (pan.Length != interval.MinLength && pan.Length != interval.MaxLength)
                    {
                        if (showError)
                        {
                            LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_CHECKSUM, TextFieldErrorType.BankCardPanError);
                        }

                        isError = true;
                    }
                }
            }

            // The expiry must be exactly five characters and contain a slash, as in '07/25'.
            if (string.IsNullOrWhiteSpace(date) || !date.Contains("/") || date.Length != 5)
            {
                if (showError)
                {
                    LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_DATE, TextFieldErrorType.BankCardDateError);
                }

                isError = true;
            }

            // The CVV must be three or four characters; its characters are not checked to be
            // digits.
            if (string.IsNullOrWhiteSpace(cvv) || cvv.Length < 3 || cvv.Length > 4)
            {
                if (showError)
                {
                    LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_DATE, TextFieldErrorType.BankCardCvvError);
                }

                isError = true;
            }

            String month;
            String year;
            int monthNumber;
            // The month is range-checked only when the date has a slash, so '13/25' and '00/25'
            // fail. The year is not checked.
            if (ParseDayMonth(date, out month, out year))
            {
                if (!int.TryParse(month, out monthNumber) || monthNumber > 12 || monthNumber <= 0)
                {
                    if (showError)
                    {
                        LpBackend.Instance.Frontend.SetTextFieldError(PaymentTexts.CREDIT_CARD_INCORRECT_DATE, TextFieldErrorType.BankCardDateError);
                    }

                    isError = true;
                }
            }

            return !isError;
        }

        public async void AddCard(String pan, String date, String cvv)
        {
            // Shows the field errors plus a general message, then stops before any loading
            // indicator appears.
            if (!ValidateCardInputInformation(pan, date, cvv, true))
            {
                MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                return;
            }

            String month;
            String year;
            // Validation already required a slash, so this split has both parts; '07/25' gives
            // month 7 and year 2025 after conversion.
            ParseDayMonth(date, out month, out year);

            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

            // Best2Pay and YandexMoney send the card details with the payment in one task. Other
            // gates first store the card and get back its server id.
            switch (PaymentProcessingModel.PaymentGate)
            {
                case BasePaymentModel.Gate.Best2Pay:
                case BasePaymentModel.Gate.YandexMoney:
                    await new PaymentIntentTask((BankCard)null, cvv, pan, (string)null, Convert.ToInt32(month),
                        Convert.ToInt32(year), true).ExecuteTask();
                    break;

                default:
                    int cardId = await new AddBankCardTask(pan, Convert.ToInt32(month), Convert.ToInt32(year),
                        cvv).Execute();
                    // SAVE NEW CARD
                    if (cardId != 0)
                    {
                        // After a successful add the cards are re-fetched and the methods rebuilt,
                        // so the new id can be found and selected.
                        await this.SyncBankCards();
                        this.UpdatePaymentMethods();

                        this.SetCurrentPaymentMethodByBankCardId(cardId);

                        LpBackend.Instance.Frontend.NavigateBackTwoScreens();
                    }
                    else
                    {
                        // CAN'T SAVE NEW CARD
                        MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                        LpBackend.Instance.Frontend.HideLoadingIndicator();
                    }
                    break;
            }
        }

        /// <summary>
        /// Splits on the first slash and prefixes '20' to the part after it. Without a slash both
        /// outputs are empty and false is returned.
        /// </summary>
        private bool ParseDayMonth(String date, out string month, out string year)
        {
            month = "";
            year = "";

            if (date.Contains("/"))
            {
                month = date.Split(new char[] { '/' })[0];
                year = "20" + date.Split(new char[] { '/' })[1];
                return true;
            }

            return false;
        }

        internal async Task<List<BankCard>> SyncBankCards()
        {
            // Replaces the whole card list with the server result, which may be null. Callers then
            // get an empty list, but BankCards itself stays null and is saved that way.
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            BankCards = await new BankCardsTask().Execute();
            LpBackend.Instance.Frontend.HideLoadingIndicator();

            Save();

            return BankCards ?? new List<BankCard>();
        }

        override public void Dispose()
        {
            // Deletes the cache file, so the next Initialize starts from empty cached data.
            Delete();
            _instance = null;
        }

        public String SaveCardButtonText
        {
            get
            {
                // On Best2Pay and YandexMoney, submitting the card also pays, so the button shows
                // the pay text.
                switch (Gate)
                {
                    case BasePaymentModel.Gate.Best2Pay:
                    case BasePaymentModel.Gate.YandexMoney:
                        return PaymentTexts.PAY;

                    default:
                        return PaymentTexts.SAVE_AND_SELECT_CARD;
                }
            }
        }

        public String PaymentButtonName
        {
            get
            {
                // Priority order: first a selected gift certificate on a checkout that has a
                // gift-certificate field, then a zero or negative total, then the total's text,
                // and last the model amount when the structure has no total.
                List<CheckoutField> checkoutStructureExtended = PaymentObject.CheckoutStructure;
                CheckoutField totalField = checkoutStructureExtended.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.Total);
                if (checkoutStructureExtended.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.GiftCertificate) != null &&
                    GiftCertificatesModule.IsInitialized() && GiftCertificatesModule.Instance.GetCurrentSelectedGiftCertificate() != null)
                {
                    return GiftCertificatesTexts.PAY_WITH_GIFT_CARD;
                }

                if (totalField != null)
                {
                    if (totalField.Value <= 0)
                    {
                        return PaymentTexts.ORDER_FOR_FREE;
                    }

                    // Donations use the donate label; every other type uses the pay label.
                    if (PaymentProcessingModel.Type == BasePaymentModel.PaymentTypes.Donation)
                    {
                        return I18N.DONATE + " " + totalField.FormattedValue;
                    }

                    return PaymentTexts.PAY + " " + totalField.FormattedValue;
                }

                if (PaymentProcessingModel.Type == BasePaymentModel.PaymentTypes.Donation)
                {
                    return I18N.DONATE + " " + FormatAmount(PaymentProcessingModel.Amount);
                }

                return PaymentTexts.PAY + " " + FormatAmount(PaymentProcessingModel.Amount);
            }
        }

        public String EditSumScreenHeader
        {
            get
            {
                return this.GetCheckoutScreenTitle();
            }
        }

        internal String GetPaymentMethodsScreenTitle(bool fromProfile)
        {
            if (!fromProfile)
            {
                return PaymentTexts.SELECT_PAYMENT_METHOD;
            }

            // From the profile, the header mentions other methods only if some stored method is
            // not a card.
            if (PaymentMethods.Count(arg => arg.Type != PaymentMethod.Types.BankCardApp) > 0)
            {
                return PaymentTexts.CARDS_AND_PAYMENT_METHODS;
            }

            return PaymentTexts.CARDS_ONLY_HEADER;
        }

        public bool NeedToShowSelectPaymentMethodOnCheckoutScreen()
        {
            // A method row is shown only for a non-Default gate, an object that lists method
            // types, and a positive total. Otherwise the Default method is stored as the choice,
            // without a Save.
            bool needToShowAsPaymentOption = PaymentObject.GetPaymentMethodsTypes() != null && Gate != BasePaymentModel.Gate.Default;
            CheckoutField totalField = PaymentObject.CheckoutStructure.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.Total);

            bool needToShowSelectedPaymentMethod = needToShowAsPaymentOption && totalField != null && totalField.Value > 0;

            if (needToShowSelectedPaymentMethod)
            {
                return true;
            }

            LastPaymentMethod = new PaymentMethod(PaymentMethod.Types.Default);

            return false;
        }

        public async Task<bool> OnNavigationEventOnPaymentProcessingWebPage(String uri, String htmlSource)
        {
            // Matching either of the two return-page checks starts a payment status check and
            // reports the navigation as handled. The Vantiv completion page instead passes the
            // page HTML to its gate info and returns that result. Any other page returns false.
            if (uri.Contains("syvetor.com"))
            {
                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(true));

                return true;
            }
            if (uri.Contains("yandex.ru") && uri.Contains("success") && Instance.PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.YandexMoney)
            {
                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(true));

                return true;
            }
            if (uri.Contains("HostedPaymentStatus=Complete") && Gate == BasePaymentModel.Gate.Vantiv)
            {
                return await (GateInfo as VantivGateInfo).TriggerAction(htmlSource);
            }

            return false;
        }

        public String GetCheckoutScreenTitle()
        {
            // Delivery and digital orders share the checkout header, donations have their own, and
            // any other type gets the generic payment title.
            switch (PaymentProcessingModel.Type)
            {
                case BasePaymentModel.PaymentTypes.DeliveryOrder:
                case BasePaymentModel.PaymentTypes.DigitalOrdering:
                    return I18N.CHECKOUT_HEADER;

                case BasePaymentModel.PaymentTypes.Donation:
                    return I18N.DONATION_HEADER;

                default:
                    return PaymentTexts.PAYMENT;
            }
        }

        internal void ApplyGiftCertificateToCurrentPayment()
        {
            // The certificate is applied only when the checkout structure has a gift-certificate
            // field; otherwise nothing changes.
            GiftCertificate giftCertificate = GiftCertificatesModule.Instance.GetCurrentSelectedGiftCertificate();
            CheckoutField giftCertificateCheckoutField = PaymentObject.CheckoutStructure.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.GiftCertificate);
            if (giftCertificateCheckoutField != null)
            {
                giftCertificateCheckoutField.SetValue(giftCertificate);
            }
        }

        internal void CancelGiftCertificateToCurrentPayment()
        {
            CheckoutField giftCertificateCheckoutField = PaymentObject.CheckoutStructure.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.GiftCertificate);
            if (giftCertificateCheckoutField != null)
            {
                // Clears the certificate by setting null on that same field.
                giftCertificateCheckoutField.SetValue((GiftCertificate)null);
            }
        }

        internal String GetStripeApiKey()
        {
            // Null when there is no intent or the gate info is not Stripe's. An empty key is
            // logged but still returned.
            string stripeApiKey = (GateInfo as StripeGateInfo)?.PublicApiKey;
            if (String.IsNullOrEmpty(stripeApiKey))
            {
                LpLogger.LOG_E("stripeApiKey Is Null Or Empty");
            }

            return stripeApiKey;
        }
    }
}
