using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A new build of the application in the market: polite (sync &lt;update&gt;) or force (error response)
    /// </summary>
    [Serializable]
    [DataContract]
    public class UpdateInfo
    {
        [DataMember] public UpdateType Type;
        [DataMember] public string UpdateVersion;
        [DataMember] public int UpdateBuild;
        [DataMember] public string UpdateUrl;

        public UpdateInfo(UpdateType type, string updateVersion, int updateBuild, string updateUrl)
        {
            Type = type;
            UpdateVersion = updateVersion;
            UpdateBuild = updateBuild;
            UpdateUrl = updateUrl;
        }

        public override string ToString()
        {
            return Type + " update to " + UpdateVersion + " (" + UpdateBuild + "): " + UpdateUrl;
        }
    }
}
