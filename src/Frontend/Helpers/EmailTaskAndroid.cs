/*
 * Builds a send intent for one recipient and passes it to the device's mail apps through a
 * chooser. CanSendEmail checks, with a blank intent of the same shape, that at least one app can
 * take it.
 */
using Android.App;
using Android.Content;

namespace Frontend.Helpers
{
	/// <summary>
	/// Composes an e-mail in the e-mail application of the device
	/// </summary>
	public class EmailTaskAndroid
	{
		private static Intent CreateEmailIntent(string to, string subject, string body)
		{
			var intent = new Intent(Intent.ActionSend);
			intent.SetType("message/rfc822");
			intent.PutExtra(Intent.ExtraEmail, new[] { to });
			intent.PutExtra(Intent.ExtraSubject, subject);
			intent.PutExtra(Intent.ExtraText, body);
			return intent;
		}

		public bool CanSendEmail
		{
			get { return Application.Context != null && CreateEmailIntent("", "", "").ResolveActivity(Application.Context.PackageManager) != null; }
		}

		public void SendEmail(string to, string subject, string body)
		{
			var chooser = Intent.CreateChooser(CreateEmailIntent(to, subject, body), subject);
			// NewTask is needed because the chooser is started from the application context, which
			// has no task of its own.
			chooser.AddFlags(ActivityFlags.NewTask);
			Application.Context.StartActivity(chooser);
		}
	}
}
