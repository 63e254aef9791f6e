/*
 * Resolves interface texts by key, falling back to the key itself. AbstractTextsSource holds a
 * serializable key-to-text dictionary. Its indexer returns the stored text. When the key, the
 * dictionary or the stored value is null, or the key is absent, it logs a warning and returns the
 * key unchanged. ResourcesTexts fills that dictionary with built-in English texts or adopts a
 * given one, and ServerTexts adopts a given one and records a Version number with it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.LogFolder;

namespace BackendLibrary.TextsFolder
{
    /// <summary>
    /// Texts of the interface by key (I18N); a missing key gives the key itself
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class AbstractTextsSource
    {
        /// <summary>
        /// A public field that constructors and callers replace wholesale, so the indexer does not
        /// assume it is set.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Texts = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string value;
                // The key check must come first, because Dictionary.TryGetValue throws
                // ArgumentNullException on a null key. Example: on a default ResourcesTexts,
                // this["CLOSE"] gives "Close", while this["NO_SUCH"] logs a warning and gives
                // "NO_SUCH"; a null key logs and gives null.
                if (key != null && Texts != null && Texts.TryGetValue(key, out value) && value != null)
                {
                    return value;
                }
                LpLogger.LOG_W("No text for key: " + key);
                return key;
            }
        }
    }

    /// <summary>
    /// Texts built into the application, used until the server's texts are loaded
    /// </summary>
    [Serializable]
    [DataContract]
    public class ResourcesTexts : AbstractTextsSource
    {
        /// <summary>
        /// Replaces the empty dictionary made by the field initializer with the built-in texts.
        /// </summary>
        public ResourcesTexts()
        {
            // the first launch's failure messages and the buttons of the server messages rebuilt from the cache
            Texts = new Dictionary<string, string>
            {
                { "FIRST_LAUNCH_NO_INTERNET", "The app could not connect to the internet to load its data." },
                { "FIRST_LAUNCH_NO_INTERNET_PROXY", "Your network connects through a proxy, which may block the app." },
                { "TRY_USE_MOBILE_CONNECTION", "Try the mobile connection instead of Wi-Fi." },
                { "TRY_USE_WIFI_CONNECTION", "Try a Wi-Fi connection." },
                { "TRY_MOVE_TO_INTERNAL_MEMORY", "Try moving the app to the internal memory." },
                { "SETTINGS", "Settings" },
                { "TRY_AGAIN", "Try again" },
                { "EXIT", "Exit" },
                { "FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE", "The service is unavailable now. Please try again later." },
                { "FAILED_FIRST_LAUNCH_TRY_AGAIN1", "The app could not load its data. Please try again." },
                { "SEND_ERROR_LOGS", "Send error logs" },
                { "CHECK_CAFE_INTERNET_ACCESS", "Check that you are signed in to the cafe's Wi-Fi." },
                { "CHECK_WIFI_CONNECTION", "Check your Wi-Fi or mobile connection." },
                { "CONTINUE", "Continue" },
                { "FORCE_UPDATE", "This version of the app is out of date. Please update it." },
                { "UPDATE", "Update" },
                { "OK", "OK" },
                { "CANCEL", "Cancel" },
                { "CALL", "Call" },
                { "MORE_INFO", "More info" },
                { "CLOSE", "Close" },
                { "DONE", "Done" },
                { "LATER", "Later" },
            };
        }

        public ResourcesTexts(Dictionary<string, string> texts)
        {
            // A null argument becomes an empty dictionary, so every lookup falls back to its key.
            // A given dictionary is kept as the same object, so later changes by its owner show
            // through the indexer.
            Texts = texts ?? new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Texts of the partner's application from get-i18n, kept in TextsCache by version
    /// </summary>
    [Serializable]
    [DataContract]
    public class ServerTexts : AbstractTextsSource
    {
        [DataMember]
        public long Version;

        public ServerTexts(long version, Dictionary<string, string> texts)
        {
            Version = version;
            Texts = texts ?? new Dictionary<string, string>();
        }
    }
}
