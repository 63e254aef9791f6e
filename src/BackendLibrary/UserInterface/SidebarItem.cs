using System;

namespace BackendLibrary.UserInterface
{
    /// <summary>
    /// Row of the navigation drawer: title, icon-font symbol, kind and what a click does
    /// </summary>
    public class SidebarItem
    {
        /// <summary>
        /// All values are set once in the constructor and have no setters.
        /// </summary>
        public string Title { get; }
        public string Icon { get; }
        public SidebarMenuItemType ItemType { get; }
        /// <summary>
        /// The item only holds the delegate; whoever handles the click invokes it.
        /// </summary>
        public Action ClickAction { get; }

        public SidebarItem(string title, string icon, SidebarMenuItemType itemType, Action clickAction)
        {
            Title = title;
            Icon = icon;
            ItemType = itemType;
            ClickAction = clickAction;
        }
    }
}
