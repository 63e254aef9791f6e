/*
 * GcmRegistrationIntentService is an Android intent service that fetches a GCM registration token
 * for SenderId through InstanceID and passes it to the backend with SetDeviceToken. A static lock
 * serializes token fetches. Failures are logged and no token is sent. DeleteToken runs its removal
 * on a new background thread and ignores any exception.
 */
using Android.App;
using Android.Content;
using BackendLibrary.LogFolder;
using System;
using System.Threading;
using Android.OS;

namespace ZendaRia.Frontend.Helpers
{
    [Service(Exported = false)]
    public class GcmRegistrationIntentService : IntentService
    {
        private static readonly object locker = new object();

        public const string SenderId = "YOUR_GCM_SENDER_ID";

        public GcmRegistrationIntentService() : base("RegistrationIntentService")
        {

        }

        /// <summary>
        /// IntentService runs this on its worker thread, so the blocking GetToken call stays off
        /// the UI thread.
        /// </summary>
        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                // The static lock keeps concurrent token requests from overlapping within the
                // process.
                lock (locker)
                {
                    var instanceId = Android.Gms.Iid.InstanceID.GetInstance(this);
                    string token = instanceId.GetToken(SenderId, Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope, null);
                    LpLogger.LOG_D("geted new device Token");
                    SendRegistrationToAppServer(token);
                }
            }
            catch (Exception e)
            {
                // On any failure the error is logged and the backend's device token is left
                // unchanged.
                LpLogger.LOG_E("Failed to get GCM registration token. ", e);   
            }

        }

        private void SendRegistrationToAppServer(string token)
        {
            BackendLibrary.LpBackend.Instance.SetDeviceToken(token);
        }

        public static void DeleteToken(Context context)
        {
            // The deletion is a blocking call, so it runs on its own thread. The caller returns at
            // once and gets no signal of success or failure.
            new Thread(() =>
            {
                try
                {
                    Android.Gms.Iid.InstanceID instanceId = Android.Gms.Iid.InstanceID.GetInstance(context);
                    instanceId.DeleteToken(SenderId, Android.Gms.Gcm.GoogleCloudMessaging.InstanceIdScope);
                    LpLogger.LOG_W("device Token was deleted");
                }
                catch (Exception)
                {
                }
            }).Start();
        }
    }
} 
