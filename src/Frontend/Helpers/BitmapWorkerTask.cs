/*
 * Decodes raw image bytes into a bitmap sampled down toward a target size, then shows it in an
 * ImageView and stores it in a FastBitmapCache under the given id. Execute starts the decode,
 * awaits it, and passes the result to OnPostExecute. Only a weak reference to the view is kept. A
 * bitmap is applied only while the view's AsyncDrawable still points back to this task, so a view
 * rebound to other data does not get a stale image.
 */
using System;
using Android.Widget;
using Java.Lang;
using Android.Graphics;
using System.Threading.Tasks;

namespace Frontend.Helpers
{
    public class BitmapWorkerTask
    {
        WeakReference<ImageView> _imageViewReference;
        byte[] _imageBytes = null;

        FastBitmapCache fastBitmapCache;
        Java.Lang.String cacheBitmapId;

        int _desiredWidth;
        int _desiredHeight;

        public bool IsCancelled { get; set; }

        public BitmapWorkerTask(ImageView imageView, byte[] imageBytes,
            FastBitmapCache fastBitmapCache, Java.Lang.String cacheBitmapId, int desiredWidth, int desiredHeight)
        {
            _imageViewReference = new WeakReference<ImageView>(imageView);
            _imageBytes = imageBytes;
            this.fastBitmapCache = fastBitmapCache;
            this.cacheBitmapId = cacheBitmapId;
            _desiredWidth = desiredWidth;
            _desiredHeight = desiredHeight;
        }

        private Task<Bitmap> _task;

        /// <summary>
        /// async void: the call returns at the first await, so callers cannot await the load.
        /// </summary>
        public async void Execute()
        {
			_task = LoadScaledDownBitmapForDisplayAsync();

            var result = await _task;
            OnPostExecute(result);
        }

        public async Task<Bitmap> LoadScaledDownBitmapForDisplayAsync ()
		{
			var options = new BitmapFactory.Options ();
			// The first pass only reads the image dimensions into options and allocates no pixels.
			// The second pass decodes with the sample size chosen from those dimensions.
			options.InJustDecodeBounds = true;
			await BitmapFactory.DecodeByteArrayAsync (_imageBytes, 0, _imageBytes.Length, options);

			options.InSampleSize = LpFrontend.CalculateInSampleSize (options, _desiredWidth, _desiredHeight);
			options.InJustDecodeBounds = false;
			return await BitmapFactory.DecodeByteArrayAsync (_imageBytes, 0, _imageBytes.Length, options);
		}

        protected void OnPostExecute(Bitmap bitmap)
        {
            // IsCancelled is checked only here, so cancelling does not stop the decode; it only
            // turns the result into a cleared image.
            if (IsCancelled)
                bitmap = null;

            if (_imageViewReference != null)
            {
                ImageView imageView;
                _imageViewReference.TryGetTarget(out imageView);

                if (imageView == null)
                    return;

                // A null bitmap, whether cancelled or undecodable, clears the view without the
                // task-identity check below.
                if (bitmap != null)
                {
                    var bitmapWorkerTask = GetBitmapWorkerTask(imageView);
                    if (this == bitmapWorkerTask)
                    {
                        fastBitmapCache.Put(cacheBitmapId, bitmap);
                        imageView.SetImageBitmap(bitmap);
                    }
                }
                else
                    imageView.SetImageDrawable(null);
            }
        }

        BitmapWorkerTask GetBitmapWorkerTask(ImageView imageView)
        {
            if (imageView != null)
            {
                var asyncDrawable = imageView.Drawable as AsyncDrawable;
                if (asyncDrawable != null)
                    return asyncDrawable.BitmapWorkerTask;
            }

            return null;
        }

        public byte[] ImageBytes
        {
            get { return _imageBytes;}
            set { _imageBytes = value;}
        }

        public void Cancel (bool cancel)
        {
            if (_task != null && _task.IsCompleted)
                _task.Dispose ();
            IsCancelled = cancel;
        }
    }
}
