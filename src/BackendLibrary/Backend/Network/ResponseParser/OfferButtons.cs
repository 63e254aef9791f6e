/*
 * Two serializable data-contract holders for offer buttons, one that opens a URL and one that
 * places a call. Each sets all of its public fields once, in its constructor.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.Network.ResponseParser
{
    // <open-url-button-offer open-in-full-brower><text/><url/></open-url-button-offer> of an offer.
    [Serializable]
    [DataContract]
    public class OfferButtonOpenUrl
    {
        [DataMember] public string Text;
        [DataMember] public string ActionText;
        [DataMember] public bool OpenInFullBrower;
        [DataMember] public string SecureTokenType;

        public OfferButtonOpenUrl(string text, string url, bool openInFullBrowser, string secureTokenType)
        {
            Text = text;
            // The URL goes into ActionText. The call button uses the same field name for its phone
            // number, so both buttons expose their target the same way.
            ActionText = url;
            OpenInFullBrower = openInFullBrowser;
            SecureTokenType = secureTokenType;
        }
    }

    // <call-button-offer><text/><phone/></call-button-offer> of an offer.
    [Serializable]
    [DataContract]
    public class OfferButtonCall
    {
        [DataMember] public string Text;
        [DataMember] public string ActionText;

        public OfferButtonCall(string text, string phone)
        {
            Text = text;
            ActionText = phone;
        }
    }
}
