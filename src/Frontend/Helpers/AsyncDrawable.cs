/*
 * Placeholder drawable that remembers which BitmapWorkerTask is filling its image. It holds the
 * task only weakly, so the drawable does not keep that task alive.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Frontend.Helpers
{
    class AsyncDrawable : ColorDrawable
    {
        private WeakReference<BitmapWorkerTask> _bitmapWorkerTaskReference;

        public AsyncDrawable(Color placeholderColor, BitmapWorkerTask bitmapWorkerTask)
        {
            _bitmapWorkerTaskReference = new WeakReference<BitmapWorkerTask>(bitmapWorkerTask);
        }

        /// <summary>
        /// Null once the task has been collected.
        /// </summary>
        public BitmapWorkerTask BitmapWorkerTask
        {
            get
            {
                BitmapWorkerTask bitmapWorkerTask;
                _bitmapWorkerTaskReference.TryGetTarget(out bitmapWorkerTask);
                return bitmapWorkerTask;
            }
        }
    }
}
