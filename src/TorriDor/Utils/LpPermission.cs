/*
 * Permissions that IFrontend.DoWithPermissionCheck can be asked about; their values run from 0 to
 * 3.
 */
namespace TorriDor.Utils
{
    public enum LpPermission
    {
        PhoneState,
        Location,
        Accounts,
        ReadStorage
    }
}
