/*
 * An LRU cache of decoded bitmaps sized in kilobytes, plus static helpers that decode bytes with
 * downsampling, check free heap before a full decode, render a barcode matrix to PNG bytes, and
 * load bytes into a view. LoadBitmap is the cached path: it looks up the id, decodes a scaled copy
 * on a miss through LoadScaledDownBitmapForDisplayAsync and CalculateInSampleSize, stores it, and
 * sets it on the ImageView. LoadImage is the uncached path, guarded by HasEnoughHeapForImage
 * through ConvertBytesToBitmap.
 */
using Android.Util;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;
using Frontend.Utils.Androidextensions;
using Android.Support.V4.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Java.Lang;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using Android.Views;
using Java.IO;
using ZXing.Common;
using Android.Content;
using System.Collections.Generic;
using BackendLibrary.SocialNetworks;
using Math = System.Math;
using Exception = Java.Lang.Exception;

namespace Frontend.Helpers
{
    public class FastBitmapCache : LruCache
    {
        private Dictionary<int, Bitmap> _templatesForInBitmap;

        /// <summary>
        /// size is the cache capacity in the same unit SizeOf returns, kilobytes.
        /// </summary>
        public FastBitmapCache(int size) : base(size)
        {
            _templatesForInBitmap = new Dictionary<int, Bitmap>();
            Log.Debug("[SZ]", "FastBitmapCahe of size " + size + "kb created");
        }

        protected override int SizeOf(Java.Lang.Object key, Java.Lang.Object value)
        {
            // Charges 4 bytes per pixel in whole KB: a 100x100 bitmap counts 40000/1024 = 39.
            // Integer division rounds down, so a bitmap under 256 pixels counts 0.
            if (value is Bitmap)
                return (value as Bitmap).Height * (value as Bitmap).Width * 4 / 1024;
            return base.SizeOf(key, value);
        }




        public void CallGcIfNeed()
        {
            var maxMemory = Runtime.GetRuntime().MaxMemory();
            var currHeap = Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory();

            // Forces a managed collection once the used Java heap exceeds a quarter of the
            // maximum, for example more than 64 MB of a 256 MB limit.
            if (currHeap > maxMemory / 4)
            {
                LpLogger.LOG_W(string.Format("Need GC Collect currHeap: {0} maxHeap: {1}", currHeap, maxMemory));
                System.GC.Collect();
            }
        }

        public async Task<bool> LoadBitmap(string bitmapId, ImageView imageView, LPImage image, int desiredWidth, int desiredHeight, CancellationToken ct)
        {
            var imageBytes = image.Image;
            var cacheBitmapId = new Java.Lang.String(bitmapId);

            // No image bytes clears the view and counts as handled.
            if (imageBytes == null)
            {
                imageView.SetImageDrawable(null);
                return true;
            }

            var bitmap = (Bitmap) Get(cacheBitmapId);

            if (bitmap == null)
            {
                var result = await LoadScaledDownBitmapForDisplayAsync(imageBytes, desiredWidth, desiredHeight);

                // An undecodable image is reported to the backend and shown as empty. The method
                // still returns true, as every path that does not throw does.
                if (result == null)
                {
                    LpLogger.LOG_W("Can't create image bitmap for bitmapId " + bitmapId);
                    imageView.SetImageDrawable(null);
                    LpBackend.Instance.OnIncorrectImageBytes(image);
                    return true;
                }

                // The bitmap is cached before the cancellation check, so a cancelled load still
                // fills the cache. Cancellation shows up as an OperationCanceledException, not as
                // a false result.
                Put (cacheBitmapId, result);
                ct.ThrowIfCancellationRequested();
                imageView.SetImageBitmap(result);

                return true;
            }
            ct.ThrowIfCancellationRequested();
            imageView.SetImageBitmap(bitmap);
            return true;
        }

        public static async Task<Bitmap> LoadScaledDownBitmapForDisplayAsync(byte[] imageBytes, int desiredWidth, int desiredHeight)
        {
            try
            {
                var options = new BitmapFactory.Options();

                // If either target dimension is 0, the bounds pass is skipped and the image
                // decodes at full size with no downsampling.
                if (desiredHeight != 0 && desiredWidth != 0)
                {
                    options.InJustDecodeBounds = true;
                    await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length, options);
                    options.InSampleSize = CalculateInSampleSize(options, desiredWidth, desiredHeight);
                }

                options.InJustDecodeBounds = false;
                return await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length, options);
            }
            catch (System.Exception ex)
            {
                // Any exception, including one from null imageBytes, is logged and becomes null,
                // so callers treat it like undecodable data.
                LpLogger.LOG_W("Error in LoadScaledDownBitmapForDisplayAsync", ex);
                return null;
            }
        }

        public static int CalculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
        {
            var height = options.OutHeight;
            var width = options.OutWidth;
            var inSampleSize = 1;

            if (height <= reqHeight && width <= reqWidth)
            {
                return inSampleSize;
            }

            var halfHeight = height / 2;
            var halfWidth = width / 2;

            // Calculate the largest inSampleSize value that is a power of 2 and keeps both
            // height and width larger than the requested height and width.
            while ((halfHeight / inSampleSize) > reqHeight && (halfWidth / inSampleSize) > reqWidth)
            {
                // Worked example: a 4000x3000 image with a 500x500 target halves to 2000x1500. The
                // loop goes from 1 to 2 (2000>500, 1500>500) and then to 4 (1000>500, 750>500). It
                // stops at 4 because 500>500 is false, so the decode comes out near 1000x750.
                inSampleSize *= 2;
            }

            return inSampleSize;
        }

        /// <summary>
        /// Fire-and-forget: the decode runs on the thread pool and the view is updated after the
        /// await. A null bitmap, from low heap or bad data, leaves the view unchanged.
        /// </summary>
        public static async void LoadImage(View view, byte[] image, Consts.ImageTypesToLoad type = Consts.ImageTypesToLoad.ImageView)
        {
            try
            {
                var bitmap = await Task.Run(() =>
                {
                    return ConvertBytesToBitmap(image,
                        Consts.ImageTypesToLoad.QRcode.Equals(type));
                });
                if (bitmap == null)
                    return;

                // BackgroundImage works on any View. Other types need an ImageView and do nothing
                // otherwise.
                if (Consts.ImageTypesToLoad.BackgroundImage.Equals(type))
                    view.SetBackground(new BitmapDrawable(bitmap));
                else
                {
                    var imageView = view as ImageView;
                    if (imageView == null)
                        return;

                    imageView.SetImageBitmap(bitmap);
                }
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_E("Error while creating image." + ex);
            }
        }

        public static byte[] ConvertBitMatrixToByteArray(BitMatrix bitMatrix)
        {
            var bitmap = Bitmap.CreateBitmap(bitMatrix.Width, 
                bitMatrix.Height, 
                Bitmap.Config.Rgb565);
            var pixels = new int[bitMatrix.Height * bitMatrix.Width];

            for (int i = 0; i < bitMatrix.Width; i++)
                for (int j = 0; j < bitMatrix.Height; j++)
                {
                    // Pixels are stored row-major at index j*Width+i for column i and row j. Set
                    // cells become 0 and clear cells 0xffffff.
                    if (bitMatrix[i,j])
                        pixels[ j * bitMatrix.Width + i] = 0;
                    else
                        pixels[j * bitMatrix.Width + i] = 0xffffff;
                }

            bitmap.SetPixels(pixels, 0, bitMatrix.Width, 0, 0, bitMatrix.Width, bitMatrix.Height);

            var stream = new MemoryStream();
            // PNG is lossless, and Android ignores the quality argument for it.
            bitmap.Compress(Bitmap.CompressFormat.Png, 0, stream);
            return stream.ToArray();
        }


        public static Bitmap ConvertBytesToBitmap(byte[] image, bool isQrCode = false)
        {           
            Bitmap bitmap = null;
            // Returns null without decoding when the heap check fails. QR codes decode as RGB565,
            // which takes two bytes per pixel instead of four.
            if (HasEnoughHeapForImage(image))
            {
                BitmapFactory.Options options = new BitmapFactory.Options();
                if (isQrCode)
                    options.InPreferredConfig = Bitmap.Config.Rgb565;
                bitmap = BitmapFactory.DecodeByteArray(image, 0, image.Length, options);
            }
            return bitmap;
        }

        public static bool HasEnoughHeapForImage(byte[] image)
        {
            try
            {
                var maxHeap = Runtime.GetRuntime().MaxMemory();
                var currHeap = Runtime.GetRuntime().TotalMemory() - Runtime.GetRuntime().FreeMemory();

                var options = new BitmapFactory.Options();
                options.InJustDecodeBounds = true;
                BitmapFactory.DecodeByteArray(image, 0, image.Length, options);
                int bytesForPixel = 4;

                if (options.InPreferredConfig == Bitmap.Config.Alpha8)
                    bytesForPixel = 1;
                if (options.InPreferredConfig == Bitmap.Config.Rgb565)
                    bytesForPixel = 2;                   


                // The bytes needed are the pixel bytes plus a 4 MB margin. A 1000x1000 image at 4
                // bytes needs 4,000,000 + 4,194,304 = 8,194,304 bytes free between the used and
                // the maximum heap.
                double bytesCountForBitmap = options.OutWidth * options.OutHeight * bytesForPixel + 1024 * 1024 * 4;

                Log.Debug("[BMP]", "Checking image to be size of: " + options.OutWidth * options.OutHeight * bytesForPixel);

                if (maxHeap - currHeap < bytesCountForBitmap)
                {
                    LpLogger.LOG_W("Don't have enough memory to display image. Currently using "+ currHeap + "b of maximum " + maxHeap +"b.");
                    return false;
                }

                return true;
            }
            catch (System.Exception ex)
            {
                // Any error counts as too little memory, so ConvertBytesToBitmap then returns
                // null.
                LpLogger.LOG_E("Got error in HasEnoughHeapForImage(byte[] image) " + ex);
                return false;
            }
        }
    }
}
