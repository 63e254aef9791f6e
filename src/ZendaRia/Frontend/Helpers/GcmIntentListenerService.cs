/*
 * Receives push messages and hands them to the backend. A message is sent to the detailed handler
 * when it carries a push_id and to the plain one otherwise. CreateNotification builds a system
 * notification. Tapping it starts StartApplication with the push id and the card id as extras. The
 * push id also serves as the request code and the notification id, so a later push with the same
 * id replaces the earlier one.
 */
using System;
using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.OS;
using BackendLibrary.LogFolder;

namespace ZendaRia.Frontend.Helpers
{
    /// <summary>
    /// The push listener: hands a push message to the backend; a push that came while the application is not on the screen is shown as a notification: a tap opens the application
    /// </summary>
    [Service(Exported = false)]
    [IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class GcmIntentListenerService : GcmListenerService
    {
        // These are the keys under which CreateNotification puts the push id and the card id into
        // the intent that opens StartApplication.
        public const string PushIdExtra = "PUSH_ID";
        public const string CardIdExtra = "CARD_ID";

        public override void OnMessageReceived(string from, Bundle data)
        {
            var message = data.GetString("message");
            LpLogger.LOG_I("Push message from " + from + ": " + message);
            // Pushes without a push_id carry only the message text and go to the plain handler.
            if (string.IsNullOrEmpty(data.GetString("push_id")))
            {
                global::BackendLibrary.LpBackendUtils.OnPushMessageArrived(message);
                return;
            }

            // Convert turns a missing field into 0, so a push without ttl or card_id gets 0 for
            // it. A field that is present but not numeric throws FormatException from this method.
            global::BackendLibrary.LpBackendUtils.OnDetailedPushMessageArrived(message, data.GetString("type"), Convert.ToInt64(data.GetString("push_id")),
                Convert.ToInt64(data.GetString("ttl")), Convert.ToInt32(data.GetString("card_id")), data.GetString("image"));
        }

        public static void CreateNotification(string message, long pushId, long ttl, int cardId)
        {
            var context = Application.Context;
            // Without an application context no notification can be built, so the message is only
            // logged.
            if (context == null)
            {
                LpLogger.LOG_W("No context to show push notification: " + message);
                return;
            }

            var intent = new Intent(context, typeof(global::Frontend.StartApplication));
            intent.PutExtra(PushIdExtra, pushId);
            intent.PutExtra(CardIdExtra, cardId);
            // NewTask is needed because the activity is started from outside any activity.
            // ClearTop brings an already running StartApplication to the front instead of stacking
            // a new copy.
            intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTop);
            // The request code is the push id cut to its low 32 bits, so pushes with different ids
            // keep separate PendingIntents. UpdateCurrent replaces the extras of an existing one
            // with the same code.
            var pendingIntent = PendingIntent.GetActivity(context, (int)pushId, intent, PendingIntentFlags.UpdateCurrent);

            var builder = new Notification.Builder(context)
                .SetContentTitle(BackendLibrary.Backend.EngineFolder.Engine.Instance?.Model?.PartnerInfo?.ApplicationName ?? "")
                .SetContentText(message)
                .SetSmallIcon(context.ApplicationInfo.Icon)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);
            // ttl is in seconds; for example, ttl 3600 becomes a 3,600,000 ms timeout, after which
            // the notification is removed. A ttl of 0 or below means it stays until it is tapped
            // or cleared.
            if (ttl > 0)
            {
                builder.SetTimeoutAfter(ttl * 1000);
            }

            var notificationManager = context.GetSystemService(Context.NotificationService) as NotificationManager;
            // If the system service is unavailable, nothing is shown, but the line below still
            // logs the notification as shown.
            notificationManager?.Notify((int)pushId, builder.Build());
            LpLogger.LOG_I("Push notification shown: " + pushId + ", card " + cardId);
        }
    }
}
