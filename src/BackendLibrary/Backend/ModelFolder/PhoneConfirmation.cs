/*
 * Defines the phone confirmation state and an XML extension method that builds it from a
 * phone-confirmation element. The parser sits in a separate namespace within the same file.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// State of the confirmation of the client's phone (sync and check-promo-code &lt;phone-confirmation&gt;)
    /// </summary>
    [Serializable]
    [DataContract]
    public class PhoneConfirmation
    {
        [DataMember] public string Phone;
        [DataMember] public bool Required;
        [DataMember] public bool Confirmed;
        [DataMember] public string Text;

        public PhoneConfirmation(string phone, bool required, bool confirmed, string text)
        {
            Phone = phone;
            Required = required;
            Confirmed = confirmed;
            Text = text;
        }
    }
}

namespace BackendLibrary.Backend.Network.ResponseParser
{
    public static class PhoneConfirmationParser
    {
        /// <summary>&lt;phone-confirmation phone required confirmed&gt;&lt;text&gt;CDATA&lt;/text&gt;&lt;/phone-confirmation&gt;</summary>
        public static PhoneConfirmation ParsePhoneConfirmation(this XElement element)
        {
            // Convert.ToBoolean accepts "true" and "false" in any letter case, returns false for a
            // null string and throws FormatException for any other text. Text is null when the
            // element has no text child.
            return new PhoneConfirmation(
                element.GetAttributeValue("phone"),
                Convert.ToBoolean(element.GetAttributeValue("required")),
                Convert.ToBoolean(element.GetAttributeValue("confirmed")),
                element.Contains("text") ? element.GetCData("text") : null);
        }
    }
}
