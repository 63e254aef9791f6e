/*
 * Reads the prompt that asks the user to pick a language and the list of languages on offer.
 * Languages starts empty, so a missing languages element gives an empty list.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="get-languages"&gt;&lt;text-to-ask-language&gt;CDATA&lt;/text-to-ask-language&gt;
    /// &lt;languages&gt;&lt;language id&gt;name&lt;/language&gt;*&lt;/languages&gt;&lt;/response&gt;
    /// </summary>
    public class GetLanguagesResponse : Response
    {
        public List<Language> Languages { get; set; }
        public string TextToAskLanguage { get; set; }

        public GetLanguagesResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Languages = new List<Language>();
            TextToAskLanguage = RootElement.GetCData("text-to-ask-language");
            foreach (var languageElement in RootElement.GetElementsList("languages", "language"))
            {
                // Each language's name is its element text. A missing id becomes 0, and a
                // non-numeric one throws and aborts Parse.
                Languages.Add(new Language(Convert.ToInt32(languageElement.GetAttributeValue("id")), languageElement.Value));
            }
        }
    }
}
