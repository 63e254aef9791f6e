using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
    /// <summary>A way to contact the partner (social network page, e-mail...) from partner info</summary>
    [Serializable]
    [DataContract]
    public class PartnerContact
    {
        /// <summary>
        /// All three values are stored as given.
        /// </summary>
        [DataMember] public ContactType Type;
        [DataMember] public string Link;
        [DataMember] public string Text;

        public PartnerContact(ContactType type, string link, string text)
        {
            Type = type;
            Link = link;
            Text = text;
        }
    }

    /// <summary>The partner's web site from partner info</summary>
    [Serializable]
    [DataContract]
    public class Site
    {
        [DataMember] public string Url;
        [DataMember] public string Text;

        public Site(string url, string text)
        {
            Url = url;
            // A null or empty text falls back to the url, so the link always has visible text.
            Text = string.IsNullOrEmpty(text) ? url : text;
        }
    }

    /// <summary>The image element on top of the main screen (partner's info screen image)</summary>
    public class MainScreenImageElement : BackendLibrary.UserInterface.IMainScreenElement
    {
        public BackendLibrary.UserInterface.MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            // The same element type for every screen type.
            return BackendLibrary.UserInterface.MainScreenElementType.ImageElement;
        }
    }
}
