using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Frontend.Helpers
{
    /// <summary>
    /// Keeps the views a screen has loaded bitmaps into and frees those bitmaps when the view gets a new image or the screen is destroyed
    /// </summary>
    public class DrawableCleaner
    {
        public interface IDestroyable
        {
            void Destroy();
        }

        private readonly List<View> _views = new List<View>();

        /// <summary>Something else of the screen to free on destroy (an adapter with its bitmap cache)</summary>
        public IDestroyable AdditionalDestroy { get; set; }

        /// <summary>
        /// Duplicates are ignored so each view's bitmap is recycled only once.
        /// </summary>
        public void AddView(View view)
        {
            if (view != null && !_views.Contains(view))
                _views.Add(view);
        }

        /// <summary>Frees the bitmap the view shows now (it is going to get another one)</summary>
        public void RemoveView(View view)
        {
            // Views never added are not cleaned.
            if (view == null || !_views.Remove(view))
                return;
            Clean(view);
        }

        public void OnDestroy()
        {
            foreach (var view in _views)
                Clean(view);
            _views.Clear();
            AdditionalDestroy?.Destroy();
            // Cleared so a second OnDestroy does not destroy it again.
            AdditionalDestroy = null;
        }

        private static void Clean(View view)
        {
            var imageView = view as ImageView;
            // The drawable is detached before its bitmap is recycled, because drawing a recycled
            // bitmap throws.
            var drawable = imageView != null ? imageView.Drawable : view.Background;
            if (imageView != null)
                imageView.SetImageDrawable(null);
            else
                view.Background = null;
            var bitmap = (drawable as BitmapDrawable)?.Bitmap;
            if (bitmap != null && !bitmap.IsRecycled)
                bitmap.Recycle();
        }
    }
}
