using Android.Text;
using Org.Xml.Sax;

namespace Utils.Helpers
{
    /// <summary>
    /// Html.FromHtml before Android 7 drops ul/ol/li: puts each item on its own line with a bullet (or its number)
    /// </summary>
    public class ListTagHandler : Java.Lang.Object, Html.ITagHandler
    {
        /// <summary>
        /// One list at a time: opening or closing any ul or ol resets the kind and the numbering.
        /// </summary>
        private bool _ordered;
        private int _index;

        public void HandleTag(bool opening, string tag, IEditable output, IXMLReader xmlReader)
        {
            switch (tag.ToLowerInvariant())
            {
                case "ul":
                case "ol":
                    _ordered = tag.ToLowerInvariant() == "ol";
                    _index = 0;
                    // The closing tag adds a line break, so the text after a list starts on a new
                    // line.
                    if (!opening)
                        output.Append("\n");
                    break;
                case "li":
                    if (opening)
                    {
                        _index++;
                        // The break goes before each item. An ordered list gives "1. ", "2. " and
                        // so on.
                        output.Append("\n" + (_ordered ? _index + ". " : "• "));
                    }
                    break;
            }
        }
    }
}
