/*
 * Packs a batch of Log records into a log request for the log server. It adds the user id, plus
 * the app build and OS name from the platform configuration. It then writes an optional info block
 * and one log element per record.
 */
using System.Globalization;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// Log records for the log server: &lt;request type="log" user-id build os&gt;&lt;info/&gt;?&lt;logs&gt;&lt;log level timestamp task?&gt;text&lt;/log&gt;*&lt;/logs&gt;
    /// </summary>
    public class LogRequest : Request
    {
        private readonly Log[] _logs;
        private readonly string _additionalInfo;
        private readonly string _userId;

        public LogRequest(Log[] logs, string additionalInfo, string userId) : base("log")
        {
            _logs = logs;
            _additionalInfo = additionalInfo;
            _userId = userId;
        }

        public override void Generate()
        {
            StartRequest();
            // A null user id or OS name becomes an empty attribute rather than a missing one.
            Writer.WriteAttributeString("user-id", _userId ?? "");
            Writer.WriteAttributeString("build", LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("os", LpBackend.Instance.PlatformConfiguration.OSName ?? "");
            // The info element is left out entirely when the extra text is null or empty.
            if (!string.IsNullOrEmpty(_additionalInfo))
            {
                Writer.WriteStartElement("info");
                Writer.WriteCData(_additionalInfo);
                Writer.WriteEndElement();
            }
            Writer.WriteStartElement("logs");
            // A null array throws here, and GenerateRequestAndCatchExceptions turns that into a
            // null result. An empty array gives an empty logs element.
            foreach (var log in _logs)
            {
                Writer.WriteStartElement("log");
                // The enum name of the level is lower-cased with invariant rules.
                Writer.WriteAttributeString("level", log.LevelString.ToLowerInvariant());
                Writer.WriteAttributeString("timestamp", log.Timestamp.ToString(CultureInfo.InvariantCulture));
                // The task attribute is omitted for records without a task, rather than written
                // empty.
                if (!string.IsNullOrEmpty(log.Task))
                {
                    Writer.WriteAttributeString("task", log.Task);
                }
                // The record text goes into CDATA, and null text is written as an empty CDATA
                // section.
                Writer.WriteCData(log.Data ?? "");
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
            EndRequest();
        }
    }
}
