/*
 * Builds the partner's settings model from a get-partner-info answer. Scalar attributes and CDATA
 * texts go through one object initializer. Collections (contacts, questions, outlets, hints, auth
 * types) and optional parts (site, external integration) are filled on the instance afterwards.
 * PartnerInfo is assigned before those later steps, so if one of them throws, the property already
 * holds a partly filled model. Errors inside the external-integration section are logged rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using AuthType = BackendLibrary.Backend.ModelFolder.PartnerInfo.AuthType;
using PartnerInfoModel = BackendLibrary.Backend.ModelFolder.PartnerInfo.PartnerInfo;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="get-partner-info" version image-url multiplier is-authorization-enabled&gt;
    ///   texts as CDATA children (application-name, currency-format, text-about-app ...),
    ///   &lt;techsupport-phone phone-to-call phone-to-show/&gt; &lt;partner-phone .../&gt; &lt;partner-site url&gt;text&lt;/partner-site&gt;
    ///   &lt;contacts&gt;&lt;contact type link&gt;text&lt;/contact&gt;*&lt;/contacts&gt; &lt;questions&gt;...&lt;/questions&gt; &lt;outlets&gt;...&lt;/outlets&gt;
    ///   &lt;hints&gt;&lt;hint type&gt;&lt;header/&gt;&lt;text image/&gt;{1..3}&lt;/hint&gt;*&lt;/hints&gt; &lt;auth-types&gt;&lt;auth-type name/&gt;*&lt;/auth-types&gt;
    ///   &lt;external-integration server-url&gt;&lt;external-registration user-authorized .../&gt;&lt;external-sms-validation .../&gt;&lt;/external-integration&gt;
    /// &lt;/response&gt;
    /// </summary>
    public class GetPartnerInfoResponse : Response
    {
        public PartnerInfoModel PartnerInfo { get; set; }

        public GetPartnerInfoResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            var root = RootElement;
            // Multiplier falls back to 1 when absent, unlike the other numbers, which Convert
            // turns into 0. CurrencyFormat falls back to the bare composite-format placeholder
            // "{0}". Missing texts stay null, and a missing phone element gives a null Phone.
            var info = new PartnerInfoModel
            {
                Version = Convert.ToInt64(root.GetAttributeValue("version")),
                ImageUrl = root.GetAttributeValue("image-url"),
                Multiplier = root.GetAttributeValue("multiplier") != null ? Convert.ToInt32(root.GetAttributeValue("multiplier")) : 1,
                IsAuthorizationEnabled = Convert.ToBoolean(root.GetAttributeValue("is-authorization-enabled")),
                CurrencyFormat = root.GetCData("currency-format") ?? "{0}",
                ApplicationName = root.GetCData("application-name"),
                ApplicationsMarketLink = root.GetCData("applications-market-link"),
                QrCodePrefix = root.GetCData("qr-code-prefix"),
                PhonePrefix = root.GetCData("phone-prefix"),
                TextAboutApp = root.GetCData("text-about-app"),
                TextAboutPartner = root.GetCData("text-about-partner"),
                EulaText = root.GetCData("eula-text"),
                TextToShowWithDigitalCode = root.GetCData("text-to-show-with-digital-code"),
                DigitalCodeValidationHintText = root.GetCData("digital-code-validation-hint-text"),
                TextLeaveFeedbackAfterBonusCardValidation = root.GetCData("text-leave-feedback-after-bonuscard-validation"),
                TextEnterPersonalInfo = root.GetCData("text-enter-personal-info"),
                TextEnterPersonalInfoFirstLaunch = root.GetCData("text-enter-personal-info-first-launch"),
                TextEnterPersonalInfoSecondLaunch = root.GetCData("text-enter-personal-info-second-launch"),
                TextEnterPersonalInfoAfterValidation = root.GetCData("text-enter-personal-info-after-validation"),
                TechSupportPhone = ParsePhone(root.GetElement("techsupport-phone")),
                PartnerPhone = ParsePhone(root.GetElement("partner-phone")),
            };
            PartnerInfo = info;

            if (root.Contains("partner-site"))
            {
                // The Site is built from the url attribute and the element's own text.
                info.PartnerSite = new Site(root.GetElement("partner-site").GetAttributeValue("url"), root.GetElement("partner-site").Value);
            }
            foreach (var contactElement in root.GetElementsList("contacts", "contact"))
            {
                // Contacts are appended, so PartnerContacts must already exist on a new
                // PartnerInfo. An unknown type becomes ContactType.Default instead of being
                // dropped.
                info.PartnerContacts.Add(new PartnerContact(ParseContactType(contactElement.GetAttributeValue("type")),
                    contactElement.GetAttributeValue("link"), contactElement.Value));
            }
            // Questions and outlets are replaced wholesale by the shared parsers. Contacts, hints
            // and auth types, by contrast, are appended.
            info.Questions = ParseQuestions(root, "questions");
            info.Outlets = ParseOutlets(root);
            foreach (var hintElement in root.GetElementsList("hints", "hint"))
            {
                var texts = new List<HintText>();
                foreach (var textElement in hintElement.Elements("text"))
                {
                    texts.Add(new HintText(textElement.Value, textElement.GetAttributeValue("image")));
                }
                // The hint type arrives as a number and is cast straight to HintType, so a value
                // with no matching member is kept as is. Up to three text entries fill the three
                // slots in order; extras are ignored and missing ones are null, so two texts give
                // (t0, t1, null).
                info.Hints.Add(new Hint((HintType)Convert.ToInt32(hintElement.GetAttributeValue("type")), hintElement.GetCData("header"),
                    texts.Count > 0 ? texts[0] : null, texts.Count > 1 ? texts[1] : null, texts.Count > 2 ? texts[2] : null));
            }
            foreach (var authElement in root.GetElementsList("auth-types", "auth-type"))
            {
                // Names are matched to AuthType case-insensitively, and unknown names are skipped.
                // Enum.TryParse also accepts numeric strings, so "5" parses even when no member
                // has that value.
                if (Enum.TryParse(authElement.GetAttributeValue("name"), true, out AuthType authType))
                {
                    info.AuthTypes.Add(authType);
                }
            }
            if (root.Contains("external-integration"))
            {
                info.ExternalIntegration = ParseExternalIntegration(root.GetElement("external-integration"));
            }
        }

        /// <summary>
        /// Used for both phone elements; a missing element gives null rather than an empty Phone.
        /// </summary>
        private static Phone ParsePhone(XElement element)
        {
            return element == null ? null : new Phone(element.GetAttributeValue("phone-to-call"), element.GetAttributeValue("phone-to-show"));
        }

        /// <summary>
        /// Maps the server's contact type strings onto ContactType; the vk string maps to
        /// Vkontakte. Anything unlisted, including null, gives Default.
        /// </summary>
        private static ContactType ParseContactType(string type)
        {
            switch (type)
            {
                case "twitter": return ContactType.Twitter;
                case "facebook": return ContactType.Facebook;
                case "vk": return ContactType.Vkontakte;
                case "instagram": return ContactType.Instagram;
                case "odnoklassniki": return ContactType.Odnoklassniki;
                case "foursquare": return ContactType.Foursquare;
                case "tripadvisor": return ContactType.Tripadvisor;
                case "email": return ContactType.Email;
                default: return ContactType.Default;
            }
        }

        /// <summary>
        /// The server URL is set before the try, so it survives any failure below. Each section is
        /// built only when its element exists.
        /// </summary>
        private ExternalIntegrationInfo ParseExternalIntegration(XElement element)
        {
            var integration = new ExternalIntegrationInfo { ServerUrl = element.GetAttributeValue("server-url") };
            // One try covers both sections. If registration parsing throws, the SMS settings are
            // never read and the integration is returned with whatever was already set.
            try
            {
                var registration = element.GetElement("external-registration");
                if (registration != null)
                {
                    integration.ExternalRegistrationSettings = new ExternalRegistrationSettings
                    {
                        UserAuthorized = Convert.ToBoolean(registration.GetAttributeValue("user-authorized")),
                        Header = registration.GetCData("header"),
                        EnterPhoneText = registration.GetCData("enter-phone-text"),
                        YourPhoneText = registration.GetCData("your-phone-text"),
                        CheckboxText = registration.GetCData("checkbox-text"),
                        EulaLink = registration.GetCData("eula-link"),
                        HintErrorText = registration.GetCData("hint-error-text"),
                        PhoneInfoMessageText = registration.GetCData("phone-info-message-text"),
                        EnterRegistrationDataText = registration.GetCData("enter-registration-data-text"),
                        YourNameText = registration.GetCData("your-name-text"),
                        YourSurnameText = registration.GetCData("your-surname-text"),
                        ExternalAccountNotFoundHeader = registration.GetCData("account-not-found-header"),
                        ExternalAccountNotFoundMessage = registration.GetCData("account-not-found-message"),
                    };
                    // Only the first question the shared parser returns is kept; an empty result
                    // leaves EmailQuestion null.
                    var emailQuestions = ParseQuestions(registration, "email-question");
                    integration.ExternalRegistrationSettings.EmailQuestion = emailQuestions.Count > 0 ? emailQuestions[0] : null;
                    foreach (var buttonElement in registration.GetElementsList("call-buttons", "call-button"))
                    {
                        // Buttons are appended, so ExternalAccountCallButtonsList must already be
                        // initialised by ExternalRegistrationSettings. Each button takes its text
                        // from the element text and its number from the phone attribute.
                        integration.ExternalRegistrationSettings.ExternalAccountCallButtonsList.Add(
                            new ExternalCallButton(buttonElement.Value, buttonElement.GetAttributeValue("phone")));
                    }
                }
                var sms = element.GetElement("external-sms-validation");
                if (sms != null)
                {
                    // Numeric limits come from attributes, and missing ones become 0. A
                    // non-numeric one throws into the catch below and leaves
                    // ExternalSmsValidationSettings unset.
                    integration.ExternalSmsValidationSettings = new ExternalSmsValidationSettings
                    {
                        Header = sms.GetCData("header"),
                        SmsInformationText = sms.GetCData("sms-information-text"),
                        SmsEnterCodePlaceholderText = sms.GetCData("sms-enter-code-placeholder-text"),
                        SmsNotRecievedText = sms.GetCData("sms-not-recieved-text"),
                        SmsRetryButtonText = sms.GetCData("sms-retry-button-text"),
                        SmsEnterCodeMaxRetriesReached = sms.GetCData("sms-enter-code-max-retries-reached"),
                        SmsCodeMinLength = Convert.ToInt32(sms.GetAttributeValue("sms-code-min-length")),
                        SmsCodeMaxLength = Convert.ToInt32(sms.GetAttributeValue("sms-code-max-length")),
                        RetrySmsRequestMaxCount = Convert.ToInt32(sms.GetAttributeValue("retry-sms-request-max-count")),
                        RetrySmsRequestTimeoutSeconds = Convert.ToInt32(sms.GetAttributeValue("retry-sms-request-timeout-seconds")),
                    };
                }
            }
            catch (Exception e)
            {
                // The error is logged and the partial integration is still returned, so callers
                // get settings even when this section is malformed.
                LpLogger.LOG_E("Can't parse external integration", e);
            }
            return integration;
        }
    }
}
