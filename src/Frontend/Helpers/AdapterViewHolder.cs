/*
 * Caches the child views of one RecyclerView row by resource id, so repeated binds skip searching
 * the view tree. It also keeps a map from each ImageView's id to the BitmapLoaderTask loading into
 * it.
 */
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace Frontend.Helpers
{
    public class AdapterViewHolder : RecyclerView.ViewHolder
    {
        private readonly Dictionary<int, Android.Views.View> _cachedViews;
        private readonly Dictionary<int, BitmapLoaderTask> _imageLoaders;

        public BitmapLoaderTask BitmapLoaderTask;
        public int ElementId;

        public AdapterViewHolder(Android.Views.View itemRootView):
            base (itemRootView)
        {
            _cachedViews = new Dictionary<int, Android.Views.View>();
            _imageLoaders = new Dictionary<int, BitmapLoaderTask>();
        }

        public Android.Views.View FindViewById(int resourceId)
        {
            return FindViewById<Android.Views.View>(resourceId);
        }

        public K FindViewById<K>(int resourceId) where K : Android.Views.View
        {
            // A cached entry is returned as is, even a null from a lookup that found nothing.
            // Asking for the same id with a different K makes the cast throw.
            if (_cachedViews.ContainsKey(resourceId))
                return (K)_cachedViews[resourceId];

            var result = ItemView.FindViewById<K>(resourceId);

            _cachedViews.Add(resourceId, result);

            return result;

        }

        public void PutBitmapLoaderTask(ImageView imageView, BitmapLoaderTask task)
        {
            // Dictionary.Add throws when this view id already has a task, so call
            // RemoveBitmapLoaderTask before putting a new one.
            _imageLoaders.Add(imageView.Id, task);
        }

        public BitmapLoaderTask GetBitmapLoaderTask(ImageView imageView)
        {
            BitmapLoaderTask result;
            _imageLoaders.TryGetValue(imageView.Id, out result);
            return result;
        }

        public void RemoveBitmapLoaderTask(ImageView imageView)
        {
            _imageLoaders.Remove(imageView.Id);
        }
    }
}
