/*
 * Lets the user choose an image through a content chooser, then decodes it to a Bitmap no larger
 * than needed and hands it to a registered callback. Subclasses supply the request codes and
 * launch the intent; the hosting screen forwards its activity result to ResultFromActivity.
 * Context and the callback are shared state: both must be set before a result arrives, and
 * DetachCallBacks clears them. Decoding makes two passes over the same URI: the first reads only
 * the image bounds, and the second decodes with a sample size computed from those bounds and
 * MaxNeedImageSize.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.Graphics;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers.TakePhoto;

namespace Frontend.Helpers.TakePhoto
{
	public abstract class TakePhotoHelper
	{
		public Java.IO.File FilePath;

		private Action<Bitmap> _imageLoaded;

		protected Context Context;

		/// <summary>
		/// Serves as both the width and the height bound when the sample size is computed.
		/// </summary>
		public int MaxNeedImageSize { get; set; }

		protected void SetContext(Context context)
		{
			Context = context;
		}

		public void SetCallBacks(Action<Bitmap> imageLoaded)
		{
			_imageLoaded = imageLoaded;
		}

		public virtual void DetachCallBacks()
		{
			_imageLoaded = null;
			Context = null;
		}

		/// <summary>
		/// Asks for any image MIME type through ACTION_GET_CONTENT and wraps it in a chooser titled
		/// with the localized text.
		/// </summary>
		protected Intent GetIntentTakePicture()
		{
			Intent intent = new Intent();
			intent.SetAction(Intent.ActionGetContent);
			intent.SetType("image/*");
			return Intent.CreateChooser(intent, I18N.SELECT_PICTURE);
		}

		/// <summary>
		/// A successful capture result returns true without reading anything. A successful pick
		/// with data returns true once decoding has been started; the Bitmap itself arrives later
		/// through the callback.
		/// </summary>
		public bool ResultFromActivity(int requestCode, Result resultCode, Intent data)
		{
			if (requestCode == CapturePhotoRequestCode && resultCode == Result.Ok)
			{
				return true;
			}
			 
			if (requestCode == TakePhotoRequestCode && resultCode == Result.Ok && data != null)
			{
				if (ReadStreamFromUri(data)) return true;
			}

			return false;
		}

		/// <summary>
		/// ReadBitmapFromStream is async void, so it returns to this method at its first await and
		/// handles its own failures. True here means the load was started, not that a Bitmap was
		/// produced.
		/// </summary>
		private bool ReadStreamFromUri(Intent data)
		{
			var uri = data.Data;

			try
			{
				ReadBitmapFromStream(uri);
				return true;
			}
			catch
			{
			}

			return false;
		}

		private async void ReadBitmapFromStream(Android.Net.Uri uri)
		{
			// InJustDecodeBounds makes the decoder fill in only the image dimensions, without
			// allocating pixels.
			var decodeBoundsOptions = new BitmapFactory.Options { InJustDecodeBounds = true };

			try
			{
				using (Stream inputStream = Context.ContentResolver.OpenInputStream(uri))
					await BitmapFactory.DecodeStreamAsync(inputStream, null, decodeBoundsOptions);
			}
			catch (Exception exception)
			{
				LpLogger.LOG_E("Can't first load photo", exception);
				return;
			}

			int inSampleSize = FastBitmapCache.CalculateInSampleSize(decodeBoundsOptions, MaxNeedImageSize, MaxNeedImageSize);
			var bitmapOption = new BitmapFactory.Options { InSampleSize = inSampleSize };

			Bitmap bitmap;

			try
			{
				// The stream is opened again because the first pass has already consumed it.
				using (Stream inputStream = Context.ContentResolver.OpenInputStream(uri))
					bitmap = await BitmapFactory.DecodeStreamAsync(inputStream, null, bitmapOption);
			}
			catch (Exception exception)
			{
				LpLogger.LOG_E("Can't second load photo", exception);
				return;
			}

			// If DetachCallBacks has already run, the callback is null and the decoded Bitmap is
			// dropped. A null Context after detaching makes OpenInputStream throw, and that error
			// is caught and logged above.
			_imageLoaded?.Invoke(bitmap);
		}

		protected abstract int CapturePhotoRequestCode { get; }
		protected abstract int TakePhotoRequestCode { get; }

		public abstract void TakePhoto();
		public abstract void StartCamera();
	}
}
