/*
 * Runs an action that needs a runtime permission and asks the user first when the permission is
 * not yet granted. DoTheSensetiveAction runs the action at once if it is granted. Otherwise
 * DoTheWork posts the permission request to the UI thread and blocks on a monitor until the
 * activity forwards its result to OnRequestPermissionsResult, which records the outcome and pulses
 * the waiter. The sensitive action or the denied action then runs, and the activity is told
 * through IOnDoSensitiveActionResult.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using BackendLibrary.LogFolder;

namespace Frontend.Helpers
{
    public class PermissionChecker
    {
        private bool _isPermissionGranted;
        /// <summary>
        /// Weak, so a pending checker does not keep the activity alive. If the activity is gone,
        /// DoTheSensetiveAction does nothing.
        /// </summary>
        private readonly WeakReference<AppCompatActivity> _contextReference;
        private readonly string _textToExplain;
        private readonly Action _sensetiveAction;
        private readonly Action _actionOnPermissionDenied;
        
        private readonly object _locker = new object();

        public string PermissionString { get; }

        public PermissionChecker(AppCompatActivity context, string permission, string textToExplain, Action sensetiveAction, Action actionOnPermissionDenied)
        {
            _isPermissionGranted = false;
            _contextReference = new WeakReference<AppCompatActivity>(context);
            PermissionString = permission;
            _textToExplain = textToExplain;
            _sensetiveAction = sensetiveAction;
            _actionOnPermissionDenied = actionOnPermissionDenied;
        }

        public void DoTheSensetiveAction()
        {
            AppCompatActivity context;
            if (!_contextReference.TryGetTarget(out context))
                return;
            

            if (ContextCompat.CheckSelfPermission(context, PermissionString) == Permission.Granted)
            {
                _sensetiveAction();
                ((context as IOnDoSensitiveActionResult))?.OnSensitiveActionCompleted(this);
                return;
            }

            // Waiting on the main thread would block the thread that delivers the permission
            // result, so the wait moves to a new thread.
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                var thread = new Thread(() =>
                {
                    lock (_locker)
                    {
                        DoTheWork(context);
                    }
                });
                thread.Start();
                return;
            }
            lock (_locker)
            {
                DoTheWork(context);
            }
        }

        public void OnRequestPermissionsResult(AppCompatActivity context, int requestCode, string[] permissions, Permission[] grantResults)
        {
            // Only the first grant result is read, which matches the single permission requested.
            if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
            {
                _isPermissionGranted = true;
            }
            lock (_locker)
            {
                Monitor.PulseAll(_locker);
            }
        }

        private void DoTheWork(AppCompatActivity context)
        {
            context.RunOnUiThread(() =>
            {
                RequestPermissionRationale(context, PermissionString, _textToExplain, _actionOnPermissionDenied);
            });

            // _locker is held from before the request is posted until Monitor.Wait releases it, so
            // the result callback cannot pulse before the wait begins.
            Monitor.Wait(_locker);
            if (_isPermissionGranted)
            {
                _sensetiveAction();
            }
            else
            {
                _actionOnPermissionDenied();
            }

            (context as IOnDoSensitiveActionResult).OnSensitiveActionCompleted(this);
        }

        private void RequestPermissionRationale(AppCompatActivity context, string permission, string textToExplain,
            Action actionOnPermissionDenied)
        {
            ActivityCompat.ShouldShowRequestPermissionRationale((Activity)context, permission);

            // Requests only PermissionString, with request code 1. The activity's result callback
            // must call OnRequestPermissionsResult on this instance, or the waiting thread never
            // wakes.
            ActivityCompat.RequestPermissions((Activity)context, new[] { permission }, 1);
        }
    }
}
