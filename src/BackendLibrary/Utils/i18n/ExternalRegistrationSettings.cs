/*
 * Data-contract models for a partner's external registration. ExternalIntegrationInfo pairs the
 * integration server address with the texts for the phone registration screens and with the texts
 * and limits for the SMS code screen. Every member is a plain property filled by serialization,
 * and no type here has any logic.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Forms;

namespace BackendLibrary.Utils.i18n
{
    /// <summary>Внешняя интеграция партнёра (get-partner-info): сервер EI и настройки экранов регистрации и SMS</summary>
    [DataContract]
    public class ExternalIntegrationInfo
    {
        [DataMember] public string ServerUrl { get; set; }
        [DataMember] public ExternalRegistrationSettings ExternalRegistrationSettings { get; set; }
        [DataMember] public ExternalSmsValidationSettings ExternalSmsValidationSettings { get; set; }
    }

    /// <summary>Тексты и параметры экранов внешней регистрации (ввод телефона, анкета, "телефон не найден")</summary>
    [DataContract]
    public class ExternalRegistrationSettings
    {
        [DataMember] public bool UserAuthorized { get; set; }
        [DataMember] public string Header { get; set; }
        [DataMember] public string EnterPhoneText { get; set; }
        [DataMember] public string YourPhoneText { get; set; }
        [DataMember] public string CheckboxText { get; set; }
        [DataMember] public string EulaLink { get; set; }
        [DataMember] public string HintErrorText { get; set; }
        [DataMember] public string PhoneInfoMessageText { get; set; }
        [DataMember] public string EnterRegistrationDataText { get; set; }
        [DataMember] public string YourNameText { get; set; }
        [DataMember] public string YourSurnameText { get; set; }
        /// <summary>
        /// Typed as the forms QuestionField model, while the other screen texts are plain strings.
        /// </summary>
        [DataMember] public QuestionField EmailQuestion { get; set; }
        [DataMember] public string ExternalAccountNotFoundHeader { get; set; }
        /// <summary>Формат с {0} - телефон</summary>
        [DataMember] public string ExternalAccountNotFoundMessage { get; set; }
        /// <summary>
        /// Code that builds the object with new gets an empty list rather than null. DataContract
        /// deserialization skips initializers, though, so a deserialized object whose data lacks
        /// this member holds null.
        /// </summary>
        [DataMember] public List<ExternalCallButton> ExternalAccountCallButtonsList { get; set; } = new List<ExternalCallButton>();
    }

    /// <summary>Кнопка звонка в поддержку на сообщении "телефон не найден"</summary>
    [DataContract]
    public class ExternalCallButton
    {
        [DataMember] public string Text { get; set; }
        [DataMember] public string Phone { get; set; }

        /// <summary>
        /// This is the only constructor and it needs both values. Instances read from data are
        /// filled by DataContract deserialization, which does not call it.
        /// </summary>
        public ExternalCallButton(string text, string phone)
        {
            Text = text;
            Phone = phone;
        }
    }

    /// <summary>Тексты и ограничения экрана ввода кода из SMS</summary>
    [DataContract]
    public class ExternalSmsValidationSettings
    {
        [DataMember] public string Header { get; set; }
        [DataMember] public string SmsInformationText { get; set; }
        [DataMember] public string SmsEnterCodePlaceholderText { get; set; }
        [DataMember] public string SmsNotRecievedText { get; set; }
        [DataMember] public string SmsRetryButtonText { get; set; }
        [DataMember] public string SmsEnterCodeMaxRetriesReached { get; set; }
        /// <summary>
        /// These limits are plain ints, so each one absent from the data is 0.
        /// </summary>
        [DataMember] public int SmsCodeMinLength { get; set; }
        [DataMember] public int SmsCodeMaxLength { get; set; }
        [DataMember] public int RetrySmsRequestMaxCount { get; set; }
        [DataMember] public int RetrySmsRequestTimeoutSeconds { get; set; }
    }
}
