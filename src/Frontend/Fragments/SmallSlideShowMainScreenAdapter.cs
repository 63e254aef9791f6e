/*
 * RecyclerView adapter that shows cards as small tiles with preview text and an image loaded
 * asynchronously through a shared bitmap cache. A tap reaches the view holder's listener with the
 * current adapter position, and ItemClick forwards the card id to the backend. Each image load is
 * registered on the holder under its ImageView, so rebinding a recycled holder cancels the old
 * load. Rebinding to the same card leaves a running load alone.
 */
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Frontend.Helpers;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using System;
using System.Runtime.CompilerServices;

namespace Frontend.Fragments
{
    /// <summary>
    /// Адаптер для работы слайдшоу небольших личных карточек с флагом ShowOnMainScreen 
    /// </summary>
    public class SmallSlideShowMainScreenAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// SetData stores the caller's list reference; later changes to that list are not announced
        /// to the RecyclerView.
        /// </summary>
        private List<AbstractCard> _cards = new List<AbstractCard>();
        private readonly FastBitmapCache _bitmapCache;

        public SmallSlideShowMainScreenAdapter(FastBitmapCache bitmapCache) {
            _bitmapCache = bitmapCache;   
        }

        public void SetData(List<AbstractCard> cards)
        {
            _cards = cards;
            // Redraws every item, with no per-item diff.
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of other types are left unbound.
            var viewHolder = holder as SmallSlideViewHolder;
            if (viewHolder == null) return;

            var card = _cards[position];

            viewHolder.PreviewText.Text = card.PreviewText;
            LoadImageAsynchronously(viewHolder.Image, card.Id, viewHolder, card.PreviewImage,
                "" + card.Id + " " + card.Version + " " + "1");
        }

        private void ItemClick(int adapterPosition)
        {
            // AdapterPosition is −1 while a holder is being detached, and the list may have shrunk
            // since binding, so out-of-range positions are ignored.
            if (adapterPosition < 0 || adapterPosition >= _cards.Count) return;
            LpBackend.Instance.OnClickedCardOnMainScreen(_cards[adapterPosition].Id);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new SmallSlideViewHolder(LayoutInflater.From(parent.Context)
                .Inflate(Resource.Layout.veiw_small_slideshow_item, parent, false), ItemClick);
        }

        /// <summary>
        /// Асинхронно показывает картинку
        /// </summary>
        protected async void LoadImageAsynchronously(ImageView imageView, int objectId, AdapterViewHolder cardViewHolder, BackendLibrary.UtilsFolder.LPImage image, string cacheId, int desiredWidth = 0, int desiredHeight = 0)
        {
            // The flow is: skip if this view is already loading the same object, clear the image,
            // cancel any other pending load, then register and await a new cache load.
            var data = image.Image;

            // A registered task is removed only after a true result, so after a false result or an
            // exception a later bind of the same object also returns here.
            if (cardViewHolder.GetBitmapLoaderTask(imageView) != null &&
                cardViewHolder.GetBitmapLoaderTask(imageView).ObjectId == objectId)
            {
                return;
            }

            //установим заглушку
            imageView.SetImageDrawable(null);


            //Если до этого мы запускали уже загрузку для этого вьюхолдера то отменим ее
            //Если загрузки не было, то operation будет null
            if (cardViewHolder.GetBitmapLoaderTask(imageView) != null)
            {
                // The old task is cancelled and unregistered before a new one can be registered
                // for the same view.
                cardViewHolder.GetBitmapLoaderTask(imageView).Cancel();
                cardViewHolder.RemoveBitmapLoaderTask(imageView);
            }

            // The image stays cleared when there is no image data.
            if (data == null)
            {
                return;
            }

            // One token source per load; BitmapLoaderTask keeps it so Cancel can stop this load.
            var cancellationToken = new System.Threading.CancellationTokenSource();
            var bitmapLoaderTask = new BitmapLoaderTask(objectId, _bitmapCache.LoadBitmap(cacheId, imageView, image, desiredWidth, desiredHeight, cancellationToken.Token), cancellationToken);
            
            // Registered before awaiting, so a bind that happens during the load sees the task and
            // can cancel it.
            cardViewHolder.PutBitmapLoaderTask(imageView, bitmapLoaderTask);

            //Асинхронно получим данные, стартанет задача асинхронной конвертации
            try
            {
                var result = await bitmapLoaderTask.AsyncTask;
                if (true == result)
                {
                    cardViewHolder.RemoveBitmapLoaderTask(imageView);
                }
            }
            catch (System.OperationCanceledException e)
            {
                // Cancellation comes from a later bind and is only logged at debug level.
                LpLogger.LOG_D("Load bitmap operation cancelled " + e);
            }
            catch (Exception e)
            {
                LpLogger.LOG_D("bitmapLoaderTask.AsyncTask", e);
            }
        }

        public override int ItemCount => _cards.Count;
    }

    /// <summary>
    /// Реализует ViewHolder для небольших слайдов с личными карточками которые имеют флаг ShowOnMainScreen
    /// </summary>
    public class SmallSlideViewHolder : Helpers.AdapterViewHolder
    {
        public ImageView Image;
        public TextView PreviewText;

        /// <summary>
        /// Создает ViewHolder
        /// </summary>
        public SmallSlideViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            PreviewText = itemView.FindViewById<TextView>(Resource.Id.title);
            Image = itemView.FindViewById<ImageView>(Resource.Id.image);

            // AdapterPosition is read at click time rather than bind time, so the position matches
            // the current data; ItemClick checks its range.
            itemView.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.parent).Click += delegate (object sender, EventArgs args) { listener.Invoke(AdapterPosition); };
        }
    }
}
