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
        [DataMember]
        public Dictionary<string, string> Texts = new Dictionary<string, string>();

        public string this[string key]
        {
            get
            {
                string value;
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
        public ResourcesTexts()
        {
        }

        public ResourcesTexts(Dictionary<string, string> texts)
        {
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
