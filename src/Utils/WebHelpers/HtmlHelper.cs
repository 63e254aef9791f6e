/*
 * Holds an html string and rewrites it in place for a WebView. Colored links and paragraph styles
 * are injected into opening tags, and an html/body wrapper with a utf-8 meta is added when
 * missing. Each method returns the same instance, so the calls can be chained, and the Html
 * property holds the result.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Android.Graphics;

namespace Utils.WebHelpers
{
    /// <summary>
    /// Prepares html text for a WebView: colored links, paragraph style, html/body wrapper
    /// </summary>
    public class HtmlHelper
    {
        public string Html { get; private set; }

        public HtmlHelper(string html)
        {
            // A null input becomes an empty string, so the Regex calls below never get null.
            Html = html ?? "";
        }

        /// <summary>CSS color of an Android color: rgba(r,g,b,alpha 0..1)</summary>
        public static string GetRgbaColor(Color color)
        {
            // Alpha is scaled from 0..255 to 0..1 with at most two decimals; for example, A = 128
            // gives 0.5.
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3:0.##})", color.R, color.G, color.B, color.A / 255.0);
        }

        public HtmlHelper ColoredHtmlLinks(Color linksColor, string paragraphStyle)
        {
            var linkStyle = "style='color: " + GetRgbaColor(linksColor) + "'";
            // Only "<a" followed by whitespace or ">" matches, so tags such as "<abbr" are left
            // alone. For example, "<a href" becomes "<a style='color: …' href", and a whitespace
            // match is always written back as a single space.
            Html = Regex.Replace(Html, "<a(\\s|>)", m => "<a " + linkStyle + (m.Groups[1].Value == ">" ? ">" : " "), RegexOptions.IgnoreCase);
            if (!string.IsNullOrEmpty(paragraphStyle))
                Html = Regex.Replace(Html, "<p(\\s|>)", m => "<p " + paragraphStyle + (m.Groups[1].Value == ">" ? ">" : " "), RegexOptions.IgnoreCase);
            return this;
        }

        public HtmlHelper WrapHtmlTag()
        {
            // A document that already contains "<html" anywhere, in any case, is left unwrapped.
            if (!Regex.IsMatch(Html, "<html", RegexOptions.IgnoreCase))
                Html = "<html><head><meta charset='utf-8'/></head><body>" + Html + "</body></html>";
            return this;
        }
    }
}
