/*
 * Collects server-provided UI texts keyed by id, together with the version number of the text set.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.TextsFolder;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="get-i18n" version="N"&gt;&lt;text id="KEY"&gt;CDATA&lt;/text&gt;*&lt;/response&gt;
    /// </summary>
    public class GetI18NResponse : Response
    {
        public ServerTexts ServerTexts { get; set; }

        public GetI18NResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            var texts = new Dictionary<string, string>();
            foreach (var textElement in RootElement.Elements("text"))
            {
                var id = textElement.GetAttributeValue("id");
                // Texts without an id are skipped. A repeated id keeps the last value, because the
                // indexer overwrites where Add would throw.
                if (!string.IsNullOrEmpty(id))
                {
                    texts[id] = textElement.Value;
                }
            }
            // A missing version converts to 0.
            ServerTexts = new ServerTexts(Convert.ToInt64(RootElement.GetAttributeValue("version")), texts);
        }
    }
}
