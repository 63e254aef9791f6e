using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BackendLibrary.Backend.Network.ResponseParser
{
    // Helpers that read the LP server's XML answers.
    public static class XElementExtensions
    {
        // Value of the attribute, null when it is absent.
        public static string GetAttributeValue(this XElement element, string name)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute == null ? null : attribute.Value;
        }

        // Value of the child tag written as <name value="..."/> (its text when it has no value attribute).
        public static string GetAttributeValueTag(this XElement element, string name)
        {
            XElement child = element.Element(name);
            if (child == null)
                return null;
            XAttribute attribute = child.Attribute("value");
            // A value attribute takes precedence, so value="" returns "" rather than the element's
            // text.
            return attribute != null ? attribute.Value : child.Value;
        }

        // Text (CDATA) of the child tag, null when it is absent.
        public static string GetCData(this XElement element, string name)
        {
            XElement child = element.Element(name);
            // XElement.Value joins all text inside the child, including the text of its
            // descendants.
            return child == null ? null : child.Value;
        }

        public static XElement GetElement(this XElement element, string name)
        {
            // Returns only the first direct child with that name, or null when there is none.
            return element.Element(name);
        }

        // Children <itemName> of the child <listName>; empty when <listName> is absent.
        public static List<XElement> GetElementsList(this XElement element, string listName, string itemName)
        {
            XElement list = element.Element(listName);
            // Only direct children are searched at both levels, and ToList returns a new list each
            // call.
            return list == null ? new List<XElement>() : list.Elements(itemName).ToList();
        }

        public static bool Contains(this XElement element, string name)
        {
            // Only direct children count; a matching element nested deeper gives false.
            return element.Element(name) != null;
        }
    }
}
