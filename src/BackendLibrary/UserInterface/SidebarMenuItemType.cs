/*
 * Names the side menu entries, numbered from 0 in the order declared, so Main is 0 and Debug is 8.
 */
namespace BackendLibrary.UserInterface
{
    public enum SidebarMenuItemType
    {
        Main,
        AboutAs,
        ShareWithFriend,
        UserProfile,
        ShowMenu,
        SplitOrder,
        Settings,
        Techsupport,
        Debug,
    }
}
