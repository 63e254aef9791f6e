/*
 * Maps a server error answer onto enums and optional payloads: the error kind, a forced-update
 * description, a list of wipe actions and a replacement server root. UpdateInfo and ServerRoot
 * stay null unless their elements appear. Unknown strings never throw; they fall back to the
 * Default and None enum members.
 */
using System;
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;error error-type="not-registered|force-update|internal-error|bad-request|bad-server|wipe"&gt;
    ///   &lt;update version build url/&gt; &lt;wipe type/&gt;* &lt;server-root url/&gt; &lt;/error&gt;
    /// </summary>
    public class ErrorResponse : Response
    {
        public ErrorType ErrorType { get; set; }
        public UpdateInfo UpdateInfo { get; set; }
        public List<Wipe> Wipes { get; set; }
        public string ServerRoot { get; set; }

        public ErrorResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            // The list is created before anything else. It is therefore empty rather than null
            // when no wipe element exists, and still non-null if the update conversion below
            // throws.
            Wipes = new List<Wipe>();
            ErrorType = ParseErrorType(RootElement.GetAttributeValue("error-type"));

            if (RootElement.Contains("update"))
            {
                var update = RootElement.GetElement("update");
                // Any update element is treated as forced. A missing build converts to 0, while a
                // non-numeric one throws.
                UpdateInfo = new UpdateInfo(UpdateType.Force, update.GetAttributeValue("version"),
                    Convert.ToInt32(update.GetAttributeValue("build")), update.GetAttributeValue("url"));
            }

            // Elements reads direct children named wipe, so several can stack: wipe-logs followed
            // by wipe-keychain gives [Logs, Keychain].
            foreach (var wipeElement in RootElement.Elements("wipe"))
            {
                Wipes.Add(ParseWipe(wipeElement.GetAttributeValue("type")));
            }

            if (RootElement.Contains("server-root"))
            {
                ServerRoot = RootElement.GetElement("server-root").GetAttributeValue("url");
            }
        }

        private static ErrorType ParseErrorType(string type)
        {
            switch (type)
            {
                case "bad-request":
                    return ErrorType.BadRequest;
                case "force-update":
                    return ErrorType.ForceUpdate;
                case "internal-error":
                    return ErrorType.InternalError;
                case "not-registered":
                    return ErrorType.NotRegistered;
                case "bad-server":
                    return ErrorType.BadServer;
                case "wipe":
                    return ErrorType.Wipe;
                default:
                    return ErrorType.Default;
            }
        }

        /// <summary>
        /// An unrecognised or missing type maps to Wipe.None, and that None is still added to
        /// Wipes.
        /// </summary>
        public static Wipe ParseWipe(string type)
        {
            switch (type)
            {
                case "wipe-model":
                    return Wipe.Model;
                case "wipe-cards-images":
                    return Wipe.CardsImages;
                case "wipe-sections-images":
                    return Wipe.SectionsImages;
                case "wipe-logs":
                    return Wipe.Logs;
                case "wipe-all":
                    return Wipe.All;
                case "wipe-keychain":
                    return Wipe.Keychain;
                default:
                    return Wipe.None;
            }
        }
    }
}
