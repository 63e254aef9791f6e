/*
 * Adapts the photo-picking flow of TakePhotoHelper to an AppCompatActivity. SetActivity must run
 * before TakePhoto, which opens the image chooser from that activity under request code 2. The
 * activity then passes its result back to ResultFromActivity.
 */
using Android.App;
using Android.Support.V7.App;
using Frontend.Helpers.TakePhoto;

namespace Frontend.Helpers.TakePhoto
{
	public class TakePhotoFromActivity : TakePhotoHelper
	{
		private AppCompatActivity _parentActivity;

		protected override int CapturePhotoRequestCode => 1;

		protected override int TakePhotoRequestCode => 2;

		public void SetActivity(AppCompatActivity parentActivity)
		{
			SetContext(parentActivity);

			_parentActivity = parentActivity;
		}

		public override void DetachCallBacks()
		{
			base.DetachCallBacks();
			_parentActivity = null;
		}

		public override void TakePhoto()
		{
			_parentActivity.StartActivityForResult(GetIntentTakePicture(), TakePhotoRequestCode);
		}

		public override void StartCamera()
		{
		}
	}
}
