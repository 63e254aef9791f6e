/*
 * Shared image-loading steps for tasks: fill an LPImage from the local image cache, or download
 * its bytes from the image servers and store them in the cache, then tell the frontend which model
 * object's picture changed. Subclasses call DownloadImageFromInet or LoadImageFromCache inside
 * their ExecuteTask, then ActionAfterImageLoaded; all three work from the image's ObjectId and
 * ImageType. Downloading rotates Engine's current image server, which is shared state, so a switch
 * made by one download also sends later downloads to the new server.
 */
using System;
using System.Linq;

using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public abstract class AbstractLoadImageTask : Task
    {
        protected AbstractLoadImageTask(string taskName, bool isNecessaryTask = false) : base(taskName, isNecessaryTask)
        {
        }

        /// <summary>
        /// Copies cached bytes into the image. It does nothing when the image is already loaded or
        /// the cache has no entry for it, so calling it again is harmless.
        /// </summary>
        protected void LoadImageFromCache(LPImage image)
        {
            if (image.IsLoaded())
            {
                return;
            }

            if (!ImagesCache.ImageExists(image))
            {
                return;
            }

            ImagesCache.LoadImage(image);
        }

        /// <summary>
        /// With keepImageInRAM false, the bytes only go to the cache and the image object stays as
        /// it was. With true, they also end up in image.Image, taken from either the cache or the
        /// download.
        /// </summary>
        protected void DownloadImageFromInet(LPImage image, bool keepImageInRAM = false)
        {
            if (image.IsLoaded())
            {
                return;
            }

            // A cached copy counts as done: no request is sent, and the bytes are read back into
            // memory only when asked for.
            if (ImagesCache.ImageExists(image))
            {
                if (keepImageInRAM)
                {
                    LoadImageFromCache(image);
                }
                return;
            }

            // An image with no URL can't be requested, so it is logged and skipped.
            if (string.IsNullOrWhiteSpace(image.ImageUrl))
            {
                LpLogger.LOG_W("Can't download image " + image.ImageType + " (ID: " + image.ObjectId + ") because of empty md5");
                return;
            }


            DownloadImageRequest checkQueueIdsRequest = new DownloadImageRequest(image);

            // The request is built once, and the same content is sent to each server tried.
            var requestContent = checkQueueIdsRequest.GenerateRequestAndCatchExceptions();

            // One attempt per known image server, so zero servers means nothing is sent and three
            // servers means at most three tries. Example: server A throws, so the server is
            // switched; B answers 503, so it is switched again; C returns valid bytes, which are
            // cached and end the loop.
            int serversCount = Engine.Instance.Model.ImageServers.Count;
            for (int i = 0; i < serversCount; i++)
            {
                try
                {
                    byte[] result = null;
                    try
                    {
                        result = ServerRequester.SendGetRequest(requestContent, ToString(), Engine.CurrentImageServer.Url, 30000).Result;
                    } catch (Exception)
                    {
                        Engine.SwitchImageServer();
                        continue;
                    }

                    // A null body is judged by the last status code the requester recorded.
                    if (result == null)
                    {
                        var statusCode = ServerRequester.CurrentStatusCode;
                        // A 4xx client error is treated as final: the loop ends without trying the
                        // other servers.
                        if (statusCode >= 400 && statusCode < 500)
                        {
                            i = serversCount - 1;
                            LpLogger.LOG_W("Error image server code for image: " + image.ObjectId + " " + image.ImageType + " : " + statusCode);
                            break;
                        }
                        // A 5xx switches servers. Any other status with a null body keeps the
                        // current server, so the next attempt goes to the same one.
                        if (statusCode >= 500 && statusCode < 600)
                        {
                            Engine.SwitchImageServer();
                        }
                    }
                    else
                    {
                        // Bytes that fail the image check are not cached. The exception is caught
                        // below and logged, and the loop goes on without switching servers.
                        if (!AbstractSimpleServerRequester.ImageBytesCorrect(result))
                        {
                            throw new LpWrongBytesForImageException(requestContent);
                        }

                        // Valid bytes are written to the cache before the loop ends, so later
                        // LoadImageFromCache calls find them.
                        ImagesCache.SaveImage(image, result);

                        if (keepImageInRAM)
                        {
                            image.Image = result;
                        }

                        i = serversCount - 1;

                        break;
                    }

                }
                catch (Exception e)
                {
                    // Every exception caught here is logged and swallowed so the loop can try
                    // again; none of them reaches the caller.
                    if (e is LpWrongBytesForImageException)
                    {
                        LpLogger.LOG_W("Incorrect bytes for: " + image + ", " + e.Message);
                    }
                    else
                    {
                        LpLogger.LOG_W("Can't download image " + image + ", attempt = " + i);
                    }

                }
            }

        }

        /// <summary>
        /// Looks up the object the image belongs to by ObjectId, using its type, and asks the
        /// frontend to redraw that object's picture. Image types not listed here do nothing.
        /// </summary>
        protected void ActionAfterImageLoaded(LPImage image)
        {
            switch (image.ImageType) {
                case LPImageType.CardPreview:
                    var card = Engine.Instance.Model.GetCard(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdatePreviewImage(card);
                    break;
                case LPImageType.CardImage:
                    var couponCard = Engine.Instance.Model.GetCard(image.ObjectId);
                    LpBackend.Instance.Frontend.OnCouponImageLoaded(couponCard);
                    break;
                case LPImageType.ParentSection:
                    LpBackend.Instance.Frontend.UpdateMainScreen();
                    break;
                case LPImageType.ChildSection:
                    var section = Section.GetSectionById(image.ObjectId) as ChildSection;
                    LpBackend.Instance.Frontend.UpdateChildSectionImage(section);
                    break;
                case LPImageType.MenuCategoryImage:
                    var category = MenuCategory.FindCategoryById(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateCategoryPreviewImage(category);
                    break;
                case LPImageType.DOCategoryImage:
                    var doCategory = Engine.Instance.DOEngine.Categories.FirstOrDefault(el => el.Id == image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateDOCategoryPreviewImage(doCategory);
                    break;
                case LPImageType.DOMenuPositionImage:
                    var doPosition = Engine.Instance.DOEngine.GetMenuPosition(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateDOPositionPreviewImage(doPosition as DOMenuPosition);
                    break;
                case LPImageType.MenuItemImagePreview:
                    var menuItemForPreview = Engine.Instance.Model.Menu.FindMenuItemById(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateMenuItemPreviewImage(menuItemForPreview);
                    break;
                case LPImageType.MenuItemImageBig:
                    var menuItemForBigImage = Engine.Instance.Model.Menu.FindMenuItemById(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateMenuItemBigImage(menuItemForBigImage);
                    break;
                // Menu card images reuse the menu item lookup and the same frontend updates as
                // menu item images.
                case LPImageType.MenuCardPreview:
                    var menuCardForPreview = Engine.Instance.Model.Menu.FindMenuItemById(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateMenuItemPreviewImage(menuCardForPreview);
                    break;
                case LPImageType.MenuCardBig:
                    var menuCardForBigImage = Engine.Instance.Model.Menu.FindMenuItemById(image.ObjectId);
                    LpBackend.Instance.Frontend.UpdateMenuItemBigImage(menuCardForBigImage);
                    break;
                case LPImageType.GiftCertificateImage:
                    var giftCertificate = Engine.Instance.Model.GiftCertificateImages.FirstOrDefault(certificateImage => certificateImage.Id == image.ObjectId);
                    // A certificate missing from the model's list is skipped rather than passed to
                    // the frontend.
                    if (giftCertificate != null)
                    {
                        LpBackend.Instance.Frontend.UpdateGiftCertificateImage(giftCertificate);
                    }
                    break;
                case LPImageType.InfoScreenImage:
                    // The info screen image is copied into partner info and saved at once.
                    // Partner-info listeners are then notified, instead of a single view being
                    // updated.
                    Engine.Instance.Model.PartnerInfo.InfoScreenImage.Image = image.Image;
                    Engine.ScheduleSaveModelImmediately();
                    LpBackend.Instance.OnPartnerInfoChanged();
                    break;

            }
        }
    }
}
