/*
 * Partner data from get-partner-info, kept inside Model and saved with it as a DataContract.
 * Several lists start out empty, but Outlets has no initializer and may be null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Utils.i18n;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder.PartnerInfo
{
    /// <summary>
    /// Information about the partner (get-partner-info): texts, contacts, outlets, personal info questions, hints
    /// </summary>
    [Serializable]
    [DataContract]
    public class PartnerInfo
    {
        [DataMember] public long Version;
        [DataMember] public string ApplicationName;
        [DataMember] public string ApplicationsMarketLink;
        [DataMember] public string ImageUrl;
        [DataMember] public LPImage InfoScreenImage;
        /// <summary>
        /// Defaults to "{0}", a format with one placeholder and nothing around it.
        /// </summary>
        [DataMember] public string CurrencyFormat = "{0}";
        /// <summary>
        /// Defaults to 1, so it is a neutral factor until the server sends another value.
        /// </summary>
        [DataMember] public int Multiplier = 1;
        [DataMember] public string QrCodePrefix;
        [DataMember] public string PhonePrefix;
        [DataMember] public string TextAboutApp;
        [DataMember] public string TextAboutPartner;
        [DataMember] public string EulaText;
        [DataMember] public string TextToShowWithDigitalCode;
        [DataMember] public string DigitalCodeValidationHintText;
        [DataMember] public string TextLeaveFeedbackAfterBonusCardValidation;
        [DataMember] public string TextEnterPersonalInfo;
        [DataMember] public string TextEnterPersonalInfoFirstLaunch;
        [DataMember] public string TextEnterPersonalInfoSecondLaunch;
        [DataMember] public string TextEnterPersonalInfoAfterValidation;
        [DataMember] public Phone TechSupportPhone;
        /// <summary>
        /// Model.DefaultTechSupportPhone checks this first and then falls back to the outlets'
        /// phones.
        /// </summary>
        [DataMember] public Phone PartnerPhone;
        [DataMember] public Site PartnerSite;
        [DataMember] public List<PartnerContact> PartnerContacts = new List<PartnerContact>();
        /// <summary>
        /// No initializer, so this can be null. Model reads it only through ?. calls.
        /// </summary>
        [DataMember] public List<Outlet> Outlets;
        /// <summary>
        /// The personal info questions. Model sorts copies of this list and writes entered answers
        /// into its items by question Id.
        /// </summary>
        [DataMember] public List<QuestionField> Questions = new List<QuestionField>();
        [DataMember] public List<Hint> Hints = new List<Hint>();
        [DataMember] public bool IsAuthorizationEnabled;
        [DataMember] public List<AuthType> AuthTypes = new List<AuthType>();
        [DataMember] public ExternalIntegrationInfo ExternalIntegration;
    }
}
