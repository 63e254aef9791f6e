/*
 * Generic RecyclerView adapter base. Derived classes supply the item list through
 * GetAdapterItemList and bind each row through ProceedWithItem. This class inflates rows from a
 * view-type-to-layout map, answers view types and counts from the stored list, and loads images
 * asynchronously through a shared bitmap cache. Update fetches the whole list again and reports a
 * full data change. The list is first fetched from the constructor, before any derived constructor
 * body runs, so an override must not depend on fields that body sets.
 */
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary.LogFolder;
using TorriDor;
using Java.Lang;
using Math = System.Math;
using Android.Util;
using Android.Graphics;
using BackendLibrary.UtilsFolder;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Frontend.Helpers
{
    public abstract class UniversalRecyclerAdapter2<T> : RecyclerView.Adapter, View.IOnClickListener,
        DrawableCleaner.IDestroyable
    {
        #region Nested Classes

        /// <summary>
        /// Pairs a data element with the view type used for layout lookup and binding.
        /// </summary>
        public class AdapterItem
        {
            private T _dataItem;
            private int _itemType;

            public AdapterItem(T dataItem, int itemType)
            {
                _dataItem = dataItem;
                _itemType = itemType;
            }

            public T DataItem => _dataItem;

            public int ItemType => _itemType;
        }

        #endregion

        #region Protected Fields

        protected FastBitmapCache BitmapCache;
        protected IList<AdapterItem> _items;
        protected int _rawLayoutId;

        protected object ElementsPackId;


        /// <summary>
        /// Maps each view type to the layout resource inflated for it.
        /// </summary>
        protected Dictionary<int, int> ItemViewTypes;

        #endregion

        #region Constructor

        protected UniversalRecyclerAdapter2(Dictionary<int, int> itemViewTypes, object elementsPackId = null)
        {
            ItemViewTypes = itemViewTypes;
            ElementsPackId = elementsPackId;

            // The cache holds a fifth of the runtime's maximum heap, counted in KiB. A 256 MiB
            // limit gives 262144 / 5 = 52428 KiB.
            var maxMemory = (int) (Java.Lang.Runtime.GetRuntime().MaxMemory() / 1024);
            var cacheSize = maxMemory / 5;
            BitmapCache = new FastBitmapCache(cacheSize);

            _items = GetAdapterItemList();
        }

        #endregion

        #region Protected Methods

        protected abstract IList<AdapterItem> GetAdapterItemList();
        protected abstract void ProceedWithItem(AdapterViewHolder viewHolder, int itemType, T dataItem);

        #endregion

        #region Overridden Methods

        
        public void Destroy()
        {
            BitmapCache.CallGcIfNeed();
        }

        public void Update(int position = -1)
        {
            _items = GetAdapterItemList();
            NotifyDataSetChanged();
        }

        public override int GetItemViewType(int position)
        {
            try
            {
                // An out-of-range position yields -1 instead of throwing.
                return _items[position].ItemType;
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                return -1;
            }
        }

        protected async void LoadImageAsynchronously(ImageView imageView, int objectId, AdapterViewHolder cardViewHolder, LPImage image, string cacheId,
    int desiredWidth = 0, int desiredHeight = 0)
        {
            var bytes = image.Image;
            // Loaders are tracked per image view in the view holder. If this view is already
            // loading the same object, the call returns without starting again.
            if (cardViewHolder.GetBitmapLoaderTask(imageView) != null && cardViewHolder.GetBitmapLoaderTask(imageView).ObjectId == objectId)
            {
                // Cell already contains loader for this card
                return;
            }

            // Clearing the image first keeps a recycled view from showing the previous object's
            // picture while the new one loads, or when there is none.
            imageView.SetImageDrawable(null);

            if (cardViewHolder.GetBitmapLoaderTask(imageView) != null)
            {
                // Cancel loading of the previous card if any
                cardViewHolder.GetBitmapLoaderTask(imageView).Cancel();
                cardViewHolder.RemoveBitmapLoaderTask(imageView);
            }

            if (bytes == null)
            {
                return; // end of job for text cards
            }

            var bitmapLoadingCts = new System.Threading.CancellationTokenSource();
            // The token lets a later call for a different object cancel this load through
            // BitmapLoaderTask.Cancel.
            var task = BitmapCache.LoadBitmap(cacheId, imageView, image, desiredWidth, desiredHeight, bitmapLoadingCts.Token);
            var bitmapLoadTask = new BitmapLoaderTask(objectId, task, bitmapLoadingCts);
            
            cardViewHolder.PutBitmapLoaderTask(imageView, bitmapLoadTask);
            try
            {
                var loadResult = await bitmapLoadTask.AsyncTask;
                // Only a successful load clears the view's loader entry. Cancellation and other
                // errors are logged at debug level.
                if (loadResult)
                {
                    cardViewHolder.RemoveBitmapLoaderTask(imageView);
                }
            }
            catch (System.OperationCanceledException oce)
            {
                LpLogger.LOG_D($"Load bitmap operation cancelled {oce}");
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_D("bitmapLoaderTask.AsyncTask", e);
            }
        }

        #endregion

        #region Public Methods


        public override int ItemCount => _items.Count();

        public int GetAdapterPositionByDataItem(T dataItem)
        {
            // Returns the index of the first item whose data Equals the argument, or -1 when none
            // matches.
            return
                _items.Select((item, index) => new {item, index})
                    .FirstOrDefault(arg => arg.item.DataItem.Equals(dataItem))?.index ?? -1;
        }

        #endregion

        public override void OnBindViewHolder(RecyclerView.ViewHolder viewHolder, int position)
        {
            var holder = viewHolder as AdapterViewHolder;
            try
            {
                // An out-of-range position is ignored and the row is left unbound.
                ProceedWithItem(holder, _items[position].ItemType, _items[position].DataItem);
            }
            catch (System.ArgumentOutOfRangeException e)
            {
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            Log.Debug("[SZ]", "UniversalRecyclerAdapter2 OnCreateViewHolder " + viewType);
            // The viewType must be a key of ItemViewTypes. The layout is inflated without being
            // attached, so RecyclerView can add it itself.
            var view = LayoutInflater.From(parent.Context).Inflate(ItemViewTypes[viewType], parent, false);
            return new AdapterViewHolder(view);
        }

        public virtual void OnClick(View v)
        {
        }
    }
}
