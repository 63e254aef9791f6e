/*
 * Handles user actions for phone-based external registration and SMS confirmation, opening card
 * links and payment links, support and log emails, feedback, menu and geofencing queries, and
 * filling personal data from a social network profile. Most handlers check their input, require a
 * normal network connection, show a loading indicator and hand the work to a task scheduled on
 * Engine, so the outcome arrives later through that task and not through a return value. Phone
 * numbers typed in the masked format are normalized to PhonePrefix followed by digits only before
 * they reach a task. The field requestSmsCurrentCount is shared between calls and limits how many
 * SMS resends the user may ask for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ExternalIntegration.CheckClientExistence;
using BackendLibrary.Backend.ExternalIntegration.RegisterNewClient;
using BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest;
using BackendLibrary.Backend.ExternalIntegration.SmsVerification;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.PartnerInfo;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;
using TorriDor;
using TorriDor.ModelFolder.Cards.Coupons;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BackendLibrary
{
    public partial class LpBackend
    {
        /// <summary>
        /// Validates the masked phone from the start screen and schedules a client existence check;
        /// checkboxValue and the raw masked phone are passed along with the normalized number.
        /// </summary>
        public void OnClickedNextButtonOnExternalRegistrationStartScreen(string phone, bool checkboxValue = true)
        {
            // The mask must be exactly 18 characters; with a two-character prefix such as +1, "+1
            // (123) 456-78-90" has length 18. The backslash before PhonePrefix escapes its first
            // character, so a prefix beginning with a regex symbol such as + is matched literally.
            if (phone.Length != 18 ||
                !Regex.IsMatch(phone,
                    "^\\" + PhonePrefix +
                    " ([(]{1}[0-9]{3}[)]{1}[ ]|^[0-9]{3}[ ])[0-9]{3}(\\-){1}[0-9]{2}(\\-){1}[0-9]{2}$"))
            {
                Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                    TextFieldErrorType.ExternalRegistrationStartScreenPhoneError);
                return;
            }

            // Network is checked only after the format check, so an invalid phone shows the field
            // error even when offline.
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            // Removes the prefix, keeps only the digits and puts the prefix back in front, so "+1
            // (123) 456-78-90" becomes "+11234567890".
            var resultPhone =
                phone.Replace(PhonePrefix, "")
                    .ToCharArray()
                    .Where(char.IsDigit)
                    .Aggregate(PhonePrefix, (current, sym) => current + sym);

            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

            Engine.ScheduleTaskImmediately(new CheckClientExistenceTask(resultPhone, phone, checkboxValue));
        }

        /// <summary>
        /// Validates every field of the registration form before deciding, so each invalid field
        /// gets its own error at once; only with no errors is the entered data stored and a
        /// registration task scheduled.
        /// </summary>
        public void OnClickedNextButtonOnExternalRegistrationFormScreen(string phone, string name, string surname, string email)
        {
            var haveErrors = false;

            if (phone.Length != 18 || !Regex.IsMatch(phone,
                "^\\" + PhonePrefix + " ([(]{1}[0-9]{3}[)]{1}[ ]|^[0-9]{3}[ ])[0-9]{3}(\\-){1}[0-9]{2}(\\-){1}[0-9]{2}$"))
            {
                Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                    TextFieldErrorType.ExternalRegistrationFormScreenPhoneError);
                haveErrors = true;
            }
            // Name must be non-blank and at most 20 characters; surname only has to be non-blank.
            if (string.IsNullOrWhiteSpace(name) || name.Length > 20)
            {
                Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                    TextFieldErrorType.ExternalRegistrationFormScreenNameError);
                haveErrors = true;
            }
            if (string.IsNullOrWhiteSpace(surname))
            {
                Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                    TextFieldErrorType.ExternalRegistrationFormScreenSurnameError);
                haveErrors = true;
            }
            // Email is validated only when the partner configured an email question; otherwise the
            // email argument is ignored entirely.
            if (ExternalRegistrationSettings.EmailQuestion != null)
            {
                if (string.IsNullOrWhiteSpace(email) || !Regex.IsMatch(email, "^[a-zA-Z0-9\\-\\!\\#\\$\\%\\&\\'\\*\\+\\/\\=\\?\\^_\\`\\{\\|\\}\\~]+(\\.[a-zA-Z0-9\\-\\!\\#\\$\\%\\&\\'\\*\\+\\/\\=\\?\\^_\\`\\~]+)*@([a-zA-Z0-9]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?\\.)+[a-zA-Z]{2,6}$"))
                {
                    Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                        TextFieldErrorType.ExternalRegistrationFormScreenEmailError);
                    haveErrors = true;
                }
            }

            // The offline message is shown even when field errors were found, and it stops the
            // method before any data is stored.
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            if (!haveErrors)
            {
                // Stores the email answer both on the settings question and on the partner's email
                // question, then marks personal info as unsent so it is sent to the server later.
                if (ExternalRegistrationSettings.EmailQuestion != null)
                {
                    ExternalRegistrationSettings.EmailQuestion.EnteredAnswer = new EnteredAnswer(ExternalRegistrationSettings.EmailQuestion, email);
                    Engine.Instance.Model.PartnerInfo.Questions.FirstOrDefault(arg => arg.Subtype == ControlSubtype.Email).EnteredAnswer = ExternalRegistrationSettings.EmailQuestion.EnteredAnswer;
                    Engine.Instance.Model.HasUnsentPersonalInfo = true;
                    Engine.Instance.Model.SetCorrectUserDataFlags();
                }

                // Same normalization as on the start screen, giving PhonePrefix followed by digits
                // only.
                phone = phone.Replace(PhonePrefix, "");
                var resultPhone =
                    phone
                    .ToCharArray()
                    .Where(char.IsDigit)
                    .Aggregate(PhonePrefix, (current, sym) => current + sym);

                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

                Engine.ScheduleTaskImmediately(new RegisterNewClientTask(resultPhone, name, surname));

            }
        }

        /// <summary>
        /// Checks the SMS code length against the configured inclusive range and schedules
        /// verification; a code of exactly the minimum or maximum length is accepted.
        /// </summary>
        public void OnClickedNextButtonOnExternalSmsConfirmationScreen(string phone, string code)
        {

            if (string.IsNullOrWhiteSpace(code) || code.Length > ExternalSmsValidationSettings.SmsCodeMaxLength || code.Length < ExternalSmsValidationSettings.SmsCodeMinLength)
            {
                Frontend.SetTextFieldError(ExternalRegistrationSettings.HintErrorText,
                    TextFieldErrorType.ExternalRegistrationFormSmsCodeError);
                return;
            }

            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            phone = phone.Replace(PhonePrefix, "");
            var resultPhone =
                phone
                .ToCharArray()
                .Where(char.IsDigit)
                .Aggregate(PhonePrefix, (current, sym) => current + sym);

            Frontend.ShowLoadingIndicator(I18N.WAIT_CHECKING_CODE);

            Engine.ScheduleTaskImmediately(new SmsVerificationTask(resultPhone, code));
        }

        /// <summary>
        /// Requests a new SMS code while the resend budget lasts; the budget is kept in
        /// requestSmsCurrentCount across calls.
        /// </summary>
        public void OnClickedRequestSmsOnExternalSmsConfirmationScreen(string phone)
        {
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            // A value of -1 means the counter has not been started, so it is filled from the
            // configured maximum on the first request.
            if (requestSmsCurrentCount == -1)
                requestSmsCurrentCount = ExternalSmsValidationSettings.RetrySmsRequestMaxCount;

            phone = phone.Replace(PhonePrefix, "");
            var resultPhone =
                phone
                .ToCharArray()
                .Where(char.IsDigit)
                .Aggregate(PhonePrefix, (current, sym) => current + sym);


            // With a maximum of 3 the counter goes 3, 2, 1, 0 over three requests, and the fourth
            // request shows the max-retries message without scheduling a task.
            if (requestSmsCurrentCount == 0)
            {
                MessagesConstructor.CreateOkMessage(ExternalSmsValidationSettings.SmsEnterCodeMaxRetriesReached);
                return;
            }

            // Decremented before the task is scheduled, so a request that later fails still uses
            // up one attempt.
            requestSmsCurrentCount--;

            Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

            Engine.ScheduleTaskImmediately(new SmsCodeRequestTask(resultPhone));
        }

        public void OnClickedInfoButtonOnExternalRegistrationStartScreen()
        {
            MessagesConstructor.CreateOkMessage(ExternalRegistrationSettings.PhoneInfoMessageText);
        }

        /// <summary>
        /// Formats a countdown as minutes and seconds by adding the seconds to
        /// LpDateTime.DefaultDateTime; if that value falls on a whole hour, 75 gives "01:15", and
        /// since hours are not shown, 3675 also gives "01:15".
        /// </summary>
        public string GetSmsAuthorizationTimerText(int seconds)
        {
            var dt = LpDateTime.DefaultDateTime.AddSeconds(seconds);
            return dt.ToString("mm:ss");
        }

        /// <summary>
        /// Handles a card's open-link action. A link starting with the payment service URL is
        /// parsed into a payment item and sent to checkout; any other link, or none, records the
        /// card id on the model and schedules a sync.
        /// </summary>
        public async void OnOpenUrlCardTriggered(int cardId, string url = null)
        {
            if (!string.IsNullOrWhiteSpace(url) && url.StartsWith(Billing.NvServicePaymentsUrl))
            {
                try
                {
                    LpLogger.LOG_I("Payment link detected in " + cardId);
                    Frontend.ShowLoadingIndicator(I18N.LOADING);
                    var uri = new Uri(url);

                    var parsedQuery = HttpUtility.ParseQueryString(uri.Query);

                    string description = HttpUtility.UrlDecode(parsedQuery["description"]);
                    // Invariant culture makes "12.50" parse with a dot whatever the device culture
                    // is; a missing parameter converts to 0, and a malformed one throws into the
                    // catch below.
                    decimal amount = Convert.ToDecimal(parsedQuery["purchase-amount"], CultureInfo.InvariantCulture);
                    decimal fee = Convert.ToDecimal(parsedQuery["fee"], CultureInfo.InvariantCulture);

                    int deliveryOrderId = Convert.ToInt32(parsedQuery["order-id"]);
                    string serviceTechName = parsedQuery["tech-name"];
                    string accountNumber = parsedQuery["account-number"];

                    string handlerType = parsedQuery["handler-type"];

                    // Only this handler type starts checkout; for any other type the indicator is
                    // hidden and nothing else happens.
                    if (handlerType == "NV_SERVICE_ORDER")
                    {
                        var paymentItem = new NvServicePaymentItem()
                        {
                            FeePercent = fee,
                            DeliveryOrderId = deliveryOrderId,
                            CustomHeader = description,
                            TechName = serviceTechName,
                            AccountNumber = accountNumber,
                            Amount = amount,
                        };
                        await PaymentModule.Instance.OnClickedCheckoutButton(paymentItem);
                    }
                    else
                    {
                        Frontend.HideLoadingIndicator();
                    }
                }
                catch (Exception e)
                {
                    // Any parsing or checkout failure is logged as a warning and shown to the user
                    // as an unavailable-function message.
                    LpLogger.LOG_W("Error in payment link parsing", e);
                    Frontend.HideLoadingIndicator();
                    MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                }
            }
            else
            {
                // The card id is stored on the model before the sync task is scheduled.
                Engine.Instance.Model.OpenUrlTriggerCardId = cardId;
                Engine.ScheduleTaskImmediately(new SyncTask());
            }
        }

        /// <summary>
        /// The button is always shown in debug builds; otherwise it is shown only if the in-memory
        /// log holds at least one error-level entry.
        /// </summary>
        public bool NeedToShowSendLogsViaEmailButton()
        {
            if (PlatformConfiguration.IsDebugConfiguration)
                return true;

            var logs = LpLogger.GetLogs();
            return logs.Any(log => log.LogLev == LogLevel.Error);
        }

        /// <summary>
        /// Builds one line per log entry as "LEVEL | data | timestamp", encrypts the whole text
        /// with LpEncryptString and mails it with the message template placed before and after the
        /// data.
        /// </summary>
        public void SendErrorLogsViaEmail()
        {
            var logs = LpLogger.GetLogs();
            var result = new StringBuilder();
            foreach (var log in logs)
            {
                result.AppendLine(log.LevelString.ToUpper() + " | " + log.Data + " | " + log.Timestamp);
            }

            var data = result.ToString().LpEncryptString();

            // The subject joins PublicId, PartnerId, OS name and build version with dashes, so
            // support can match the mail to an install.
            SendEmail(
                "crash-logs@support-desk.example",
                "Logs " + PublicId + "-" + PartnerId + "-" + PlatformConfiguration.OSName + "-" +
                PlatformConfiguration.BuildVersion,
                I18N.SEND_ERROR_LOGS_MESSAGE + "\n\n" + data + "\n\n" +
                I18N.SEND_ERROR_LOGS_MESSAGE);
        }

        public void WriteEmailToSupport()
        {
            SendEmail(
                "support@support-desk.example",
                "Support " + PublicId + "-" + PartnerId + "-" + PlatformConfiguration.OSName + "-" +
                PlatformConfiguration.BuildVersion,
                I18N.SUPPORT_EMAIL_TEMPLATE_DESCRIBE_PROBLEM);
        }

        public void WriteEmailToSupportRestoreAccount()
        {
            SendEmail(
                "support@support-desk.example",
                "Support (Account restore) " + PublicId + "-" + PartnerId + "-" + PlatformConfiguration.OSName + "-" +
                PlatformConfiguration.BuildVersion,
                string.Format(I18N.SUPPORT_EMAIL_TEMPLATE_RESTORE_POINTS, PublicId));
        }

        /// <summary>
        /// Sends through EmailTaskAndroid and never throws: it returns quietly when the OS name
        /// contains the checked text, when the device cannot send email, or when anything fails.
        /// </summary>
        private void SendEmail(string to, string subject, string body)
        {
            try
            {
                // ToLower makes the OS name check case-insensitive.
                if (PlatformConfiguration.OSName.ToLower().Contains("andyos"))
                {
                    return;
                }

                var emailTask = new EmailTaskAndroid();
                if (!emailTask.CanSendEmail)
                {
                    return;
                }

                emailTask.SendEmail(to,subject,body);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>
        /// True only when the menu has exactly one sorted category; zero categories give false.
        /// </summary>
        public bool IsOneMenuCategory()
        {
            return new List<MenuCategory>(Engine.Instance.Model.Menu.SortedCategories).Count == 1;
        }

        /// <summary>
        /// Geofencing counts as enabled only if the module exists, its zone list is non-null and
        /// holds at least one zone, and the module itself reports geofences as enabled.
        /// </summary>
        public bool IsGeofencingEnabled()
        {
            var hasZones = false;
            if (Engine.GeofencingModule != null && Engine.GeofencingModule.GeofenceZones != null)
            {
                hasZones = Engine.GeofencingModule.GeofenceZones.Count > 0;
            }

            return Engine.GeofencingModule != null && Engine.GeofencingModule.GeofenceZones != null && hasZones &&
                   Engine.GeofencingModule.AreGeofencesEnabled();
        }

        /// <summary>
        /// Sets the chosen donation id on the card passed in, changing that card, before starting
        /// checkout with it.
        /// </summary>
        public async void OnSelectMakePaymentType(int id, MakePaymentCard card)
        {
            card.DonationId = id;
            await PaymentModule.Instance.OnClickedCheckoutButton(card);
        }

        /// <summary>
        /// Acts once per request: the flag is cleared before navigation, so later menu updates do
        /// not open the menu screen again until the flag is set once more.
        /// </summary>
        public void NotifyOnMenuUpdated()
        {
            if (GoToMenuScreenAfterUpdate)
            {
                GoToMenuScreenAfterUpdate = false;
                Frontend.HideLoadingIndicator();
                LpBackendUtils.OnClickedMenuCardOnMainScreen(
                    Engine.Instance.Model.AllCards.FirstOrDefault(
                        card => card is ShowMenuCard) as ShowMenuCard);
            }
        }

        /// <summary>
        /// Submits feedback, returns to the main screen and saves the model; the request for
        /// feedback after bonus card validation is cleared first, whatever the outcome.
        /// </summary>
        public void OnClickedDoneButtonOnFeedbackScreen(string feedback, int grade, int ccid = 0, int orderId = 0, int salesOutletId = -1)
        {
            Engine.Instance.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
            // A zero ccid is replaced with the client coupon id of the last pending validation if
            // one exists, so ccid 0 with a pending id of 42 becomes 42; a nonzero ccid is kept.
            ccid = ccid == 0 && Engine.LastPending != null ? Engine.LastPending.ValidationInfo.ClientCouponId : ccid;
            Instance.OnClickedSubmitButtonOnFeedbackMessagebox(feedback, grade, FeedbackType.Default, ccid,
                orderId, salesOutletId);
            Instance.Frontend.ShowMainScreen();
            Engine.ScheduleSaveModelImmediately();
        }

        /// <summary>
        /// Forwards to the engine's DOEngine instance.
        /// </summary>
        public DOEngine DOEngine
        {
            get { return Engine.Instance.DOEngine; }
        }

        /// <summary>
        /// Fetches the user's profile from the chosen social network with the token, stores a
        /// SocialAccount on the model, fills matching personal-info questions and saves them; an
        /// empty token only returns to the main screen.
        /// </summary>
        public async void LoadPersonalDataFromSocialNetwork(SocialAccount.SocialNetworkType type, string token, bool canNavigateBack, string email = null)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(token))
                {
                    Frontend.ShowMainScreen();
                    return;
                }

                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                // Each network gets its own profile URL with the token appended as a query
                // parameter.
                var wc = new WebClient();

                string url = "";

                switch (type)
                {
                    case SocialAccount.SocialNetworkType.Vkontakte:
                        {
                            url = "https://api.vk.com/method/users.get?fields=bdate&access_token=" + token;
                            break;
                        }
                    case SocialAccount.SocialNetworkType.Facebook:
                        {
                            url = "https://graph.facebook.com/me?fields="+HttpUtility.UrlEncode("id,first_name,last_name,birthday,email")+"&access_token=" + token;
                            break;
                        }
                    case SocialAccount.SocialNetworkType.Google:
                        {
                            url = "https://www.googleapis.com/plus/v1/people/me?access_token=" + token;
                            break;
                        }
                }

                var content = await wc.DownloadStringTaskAsync(url);

                JObject response = (JObject)JsonConvert.DeserializeObject(content);

                string id = null;
                string name = null;
                string surname = null;
                string birthday = null;

                // Each network is parsed inside its own try, so a missing field stops only that
                // block: fields read before the failure are still used by the question loop below,
                // but the account is not stored on the model.
                switch (type)
                {
                    case SocialAccount.SocialNetworkType.Vkontakte:
                        {
                            try
                            {
                                // The locals are still null here, so each field is taken from the
                                // response; only email can arrive already filled, in which case
                                // the caller's email wins over the profile.
                                if (string.IsNullOrWhiteSpace(id))
                                    id = response["response"].Value<JArray>()[0]["uid"].Value<string>();

                                // The VK birth date is kept as returned; an absent bdate becomes
                                // an empty string.
                                if (string.IsNullOrWhiteSpace(birthday))
                                    birthday = response["response"].Value<JArray>()[0]["bdate"] == null
                                        ? ""
                                        : response["response"].Value<JArray>()[0]["bdate"].Value<string>();

                                if (string.IsNullOrWhiteSpace(name))
                                    name = response["response"].Value<JArray>()[0]["first_name"].Value<string>();

                                if (string.IsNullOrWhiteSpace(surname))
                                    surname = response["response"].Value<JArray>()[0]["last_name"].Value<string>();

                                var acc = new SocialAccount(SocialAccount.SocialNetworkType.Vkontakte)
                                {
                                    Id = id,
                                    BirthDate = birthday,
                                    FirstName = name,
                                    LastName = surname
                                };
                                Engine.Instance.Model.VkontakteAccount = acc;
                            }
                            catch
                            {
                                // ignored
                            }
                            break;
                        }
                    case SocialAccount.SocialNetworkType.Google:
                        {
                            try
                            {
                                if (string.IsNullOrWhiteSpace(id))
                                    id = response["id"].Value<string>();

                                if (string.IsNullOrWhiteSpace(birthday))
                                {
                                    birthday = response["birthday"] == null ? "" : response["birthday"].Value<string>();
                                    if (!string.IsNullOrWhiteSpace(birthday))
                                    {
                                        // Reorders the Google date from year-month-day to
                                        // day.month.year, so "1990-04-25" becomes "25.04.1990".
                                        var day = birthday.Split('-')[2];
                                        var month = birthday.Split('-')[1];
                                        var year = birthday.Split('-')[0];
                                        birthday = day + "." + month + "." + year;
                                    }
                                }

                                if (string.IsNullOrWhiteSpace(name))
                                    name = response["name"].Value<JToken>()["givenName"].Value<string>();

                                if (string.IsNullOrWhiteSpace(surname))
                                    surname = response["name"].Value<JToken>()["familyName"].Value<string>();

                                if (string.IsNullOrWhiteSpace(email))
                                    email = response["emails"].Value<JArray>()[0]["value"].Value<string>();

                                var acc = new SocialAccount(SocialAccount.SocialNetworkType.Google)
                                {
                                    Id = id,
                                    BirthDate = birthday,
                                    FirstName = name,
                                    LastName = surname,
                                    Email = email
                                };
                                Engine.Instance.Model.GoogleAccount = acc;
                            }
                            catch
                            {
                                // ignored
                            }
                            break;
                        }
                    case SocialAccount.SocialNetworkType.Facebook:
                        {
                            try
                            {
                                if (string.IsNullOrWhiteSpace(id))
                                    id = response["id"].Value<string>();

                                if (string.IsNullOrWhiteSpace(birthday))
                                {
                                    birthday = response["birthday"] == null
                                        ? ""
                                        : response["birthday"].Value<string>();
                                    if (!string.IsNullOrWhiteSpace(birthday))
                                    {
                                        // Reorders the Facebook date from month/day/year to
                                        // day.month.year, so "04/25/1990" becomes "25.04.1990".
                                        var dayb = birthday.Split('/')[1];
                                        var monthb = birthday.Split('/')[0];
                                        var yearb = birthday.Split('/')[2];
                                        birthday = dayb + "." + monthb + "." + yearb;
                                    }
                                }

                                if (string.IsNullOrWhiteSpace(name))
                                    name = response["first_name"].Value<string>();

                                if (string.IsNullOrWhiteSpace(surname))
                                    surname = response["last_name"].Value<string>();

                                if (string.IsNullOrWhiteSpace(email))
                                    email = response["email"] == null ? "" : response["email"].Value<string>();

                                var acc = new SocialAccount(SocialAccount.SocialNetworkType.Facebook)
                                {
                                    Id = id,
                                    BirthDate = birthday,
                                    FirstName = name,
                                    LastName = surname,
                                    Email = email
                                };
                                Engine.Instance.Model.FacebookAccount = acc;
                            }
                            catch
                            {
                                // ignored
                            }
                            break;
                        }
                }

                var setPersonalInfoArgs = new List<EnteredAnswer>();

                // A question can match several checks; any date-type question receives the
                // birthday even if its metadata is not Birthday, and each filled answer is
                // collected for saving.
                foreach (var q in PersonalInfoQuestions)
                {
                    if (q.MetaData == QuestionFieldMeta.Email && !string.IsNullOrWhiteSpace(email))
                    {
                        q.EnteredAnswer = new EnteredAnswer(q, email);
                        setPersonalInfoArgs.Add(q.EnteredAnswer);
                    }
                    if (q.MetaData == QuestionFieldMeta.Name && !string.IsNullOrWhiteSpace(name))
                    {
                        q.EnteredAnswer = new EnteredAnswer(q, name);
                        setPersonalInfoArgs.Add(q.EnteredAnswer);
                    }
                    if (q.MetaData == QuestionFieldMeta.Surname && !string.IsNullOrWhiteSpace(surname))
                    {
                        q.EnteredAnswer = new EnteredAnswer(q, surname);
                        setPersonalInfoArgs.Add(q.EnteredAnswer);
                    }
                    if ((q.MetaData == QuestionFieldMeta.Birthday ||
                         q.Type == ControlType.Date) && !string.IsNullOrWhiteSpace(birthday))
                    {
                        q.EnteredAnswer = new EnteredAnswer(q, birthday);
                        setPersonalInfoArgs.Add(q.EnteredAnswer);
                    }
                }
                // The model is saved before the collected answers are handed on for saving and the
                // main screen is shown.
                Engine.ScheduleSaveModelImmediately();
                Frontend.HideLoadingIndicator();
                LpBackendUtils.SavePersonalInfoAndShowMainScreen(setPersonalInfoArgs, canNavigateBack);
            }
            catch (Exception e)
            {
                // Web errors log only their status; other exceptions are logged in full. Either
                // way the user is returned to the main screen.
                if (e is WebException)
                    LpLogger.LOG_W("Social auth: " + type + " | " + (e as WebException).Status);
                else
                    LpLogger.LOG_W("Social auth: " + type, e);
                Frontend.HideLoadingIndicator();
                Frontend.ShowMainScreen();
            }
        }

        /// <summary>
        /// Returns the authentication types configured in the partner info on the model.
        /// </summary>
        public List<AuthType> GetAuthTypes()
        {
            return Engine.Instance.Model.PartnerInfo.AuthTypes;
        }
    }
}
