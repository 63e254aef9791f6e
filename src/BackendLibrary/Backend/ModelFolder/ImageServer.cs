using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Server of card and section images (sync &lt;image-servers&gt;), the one with the highest priority is used first
    /// </summary>
    [Serializable]
    [DataContract]
    public class ImageServer
    {
        [DataMember] public string Url;
        [DataMember] public int Priority;

        public ImageServer(string url, int priority)
        {
            Url = url != null ? url.TrimEnd('/') : null;
            Priority = priority;
        }

        /// <summary>Higher priority first</summary>
        public static int PriorityComparator(ImageServer first, ImageServer second)
        {
            return second.Priority.CompareTo(first.Priority);
        }

        public override bool Equals(object obj)
        {
            return obj is ImageServer server && server.Url == Url && server.Priority == Priority;
        }

        public override int GetHashCode()
        {
            return (Url ?? "").GetHashCode() ^ Priority;
        }

        public override string ToString()
        {
            return Url + " (" + Priority + ")";
        }
    }
}
