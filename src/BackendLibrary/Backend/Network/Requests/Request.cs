/*
 * Base of the XML requests. A subclass gives its type to the constructor and implements Generate,
 * and GenerateRequestAndCatchExceptions runs Generate against a fresh XmlWriter over a string
 * builder and returns the text. Generate must open with StartRequest, which writes the request
 * element and the common header, and close with EndRequest. The two helper methods do both for
 * bodies with one attribute or none.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// LP request: &lt;request protocol-version="9" type="..." client-id="..." current-client-timestamp="ms" .../&gt;
    /// Subclasses write their attributes and children between StartRequest and EndRequest.
    /// </summary>
    public abstract class Request
    {
        /// <summary>
        /// StartRequest writes this as protocol-version on every request.
        /// </summary>
        public const int ProtocolVersion = 9;

        private readonly string _type;

        protected XmlWriter Writer { get; private set; }

        protected Request(string type)
        {
            _type = type;
        }

        public abstract void Generate();

        /// <summary>The request's XML, null when it can't be generated</summary>
        public string GenerateRequestAndCatchExceptions()
        {
            try
            {
                var builder = new StringBuilder();
                // The XML declaration is omitted, so the result starts directly with the request
                // element.
                using (Writer = XmlWriter.Create(builder, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    // Disposing the writer at the end of the using block flushes it, so the
                    // builder is read only afterwards, when the text is complete.
                    Generate();
                }
                Writer = null;
                return builder.ToString();
            }
            catch (Exception e)
            {
                // Any exception is logged with the request type and turned into a null result.
                // That includes a null model field or null list that a subclass reads.
                LpLogger.LOG_E("Can't generate request: " + _type, e);
                return null;
            }
        }

        protected void StartRequest()
        {
            Writer.WriteStartElement("request");
            Writer.WriteAttributeString("protocol-version", ProtocolVersion.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("type", _type);
            // A missing engine or model gives an empty client-id instead of an exception.
            Writer.WriteAttributeString("client-id", Engine.Instance?.Model?.ClientId ?? "");
            // This is the current time in milliseconds from LpDateTime, written as an
            // invariant-culture number.
            Writer.WriteAttributeString("current-client-timestamp", LpDateTime.DateTimeTotalMillis(LpDateTime.Now).ToString(CultureInfo.InvariantCulture));
        }

        protected void EndRequest()
        {
            Writer.WriteEndElement();
        }

        protected void GenerateOneAttributeRequest(string name, object value)
        {
            StartRequest();
            // Convert.ToString with invariant culture formats numbers independently of the locale,
            // and a null value becomes an empty string.
            Writer.WriteAttributeString(name, Convert.ToString(value, CultureInfo.InvariantCulture));
            EndRequest();
        }

        protected void GenerateEmptyRequest()
        {
            StartRequest();
            EndRequest();
        }
    }
}
