/*
 * Turns a register response into typed values. Parse reads each attribute of the root element as a
 * string and converts it with Convert, and the optional rejected-reason child supplies the
 * rejection text.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="register" accepted client-id public-id current-server-timestamp first-install first-install-timestamp
    /// multi-language selected-language-id multi-city selected-city-id&gt;&lt;rejected-reason&gt;CDATA&lt;/rejected-reason&gt;?&lt;/response&gt;
    /// </summary>
    public class RegisterResponse : Response
    {
        public bool Accepted { get; set; }
        public string RejectedReason { get; set; }
        public string ClientId { get; set; }
        public int PublicId { get; set; }
        public long CurrentServerTimestamp { get; set; }
        public bool FirstInstall { get; set; }
        public long FirstInstallTimestamp { get; set; }
        public bool MultiLanguage { get; set; }
        public int SelectedLanguageId { get; set; }
        public bool MultiCity { get; set; }
        public int SelectedCityId { get; set; }

        public RegisterResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            // Convert.ToBoolean on a string accepts only "true" or "false" in any letter case, so
            // a value such as "1" throws a FormatException and stops the whole parse.
            Accepted = Convert.ToBoolean(RootElement.GetAttributeValue("accepted"));
            // The rejected-reason child is optional, so RejectedReason stays null when it is
            // absent instead of being read.
            RejectedReason = RootElement.Contains("rejected-reason") ? RootElement.GetCData("rejected-reason") : null;
            ClientId = RootElement.GetAttributeValue("client-id");
            // The two ids are kept apart: the numeric public id is parsed to int, while the client
            // id stays the string it arrived as.
            PublicId = Convert.ToInt32(RootElement.GetAttributeValue("public-id"));
            CurrentServerTimestamp = Convert.ToInt64(RootElement.GetAttributeValue("current-server-timestamp"));
            FirstInstall = Convert.ToBoolean(RootElement.GetAttributeValue("first-install"));
            FirstInstallTimestamp = Convert.ToInt64(RootElement.GetAttributeValue("first-install-timestamp"));
            MultiLanguage = Convert.ToBoolean(RootElement.GetAttributeValue("multi-language"));
            SelectedLanguageId = Convert.ToInt32(RootElement.GetAttributeValue("selected-language-id"));
            MultiCity = Convert.ToBoolean(RootElement.GetAttributeValue("multi-city"));
            SelectedCityId = Convert.ToInt32(RootElement.GetAttributeValue("selected-city-id"));
        }
    }
}
