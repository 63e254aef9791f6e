/*
 * Callback run when a sensitive action completes, receiving a PermissionChecker.
 */
using Android;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;

namespace Frontend.Helpers
{
    public interface IOnDoSensitiveActionResult
    {
        void OnSensitiveActionCompleted(PermissionChecker checker);
    }
}
