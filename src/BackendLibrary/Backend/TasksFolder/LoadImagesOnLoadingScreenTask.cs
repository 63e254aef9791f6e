/*
 * Gets the images needed on the loading screen: the bonus card preview, the start present preview
 * and the partner info-screen image. Under the model lock each image is tried on its own, so a
 * failure on one is logged and the others still load. Each image comes from the cache when
 * present; otherwise it is downloaded, but only if network use was allowed. The optional
 * continuation runs after the lock is released.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using System;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.LogFolder;
    using BackendLibrary.UtilsFolder;
    using TorriDor;

    public class LoadImagesOnLoadingScreenTask : AbstractLoadImageTask {
        /// <summary>
        /// When false, images missing from the cache stay unloaded.
        /// </summary>
        private readonly bool _useNetwork;
        private readonly Action _continuationAction;

        public LoadImagesOnLoadingScreenTask(bool useNetwork, Action continuationAction = null) : base("LoadImagesOnLoadingScreenTask", true) {
            _useNetwork = useNetwork;
            _continuationAction = continuationAction;
        }

        public override void ExecuteTask() {
            lock (ModelFolder.Model.Lock) {
                try {
                    if (Engine.Instance.Model.BonusCard != null) {
                        LoadImage(Engine.Instance.Model.BonusCard.PreviewImage);
                    }
                } catch (Exception e) {
                    LpLogger.LOG_W("Cannot download necessary image for bonuscard", e);
                }
                try {
                    var startPresent = Engine.Instance.Model.GetCard(Engine.Instance.Model.StartPresentId);
                    if (startPresent != null) {
                        LoadImage(startPresent.PreviewImage);
                    }
                } catch (Exception e) {
                    LpLogger.LOG_W("Cannot download necessary image for startPresent", e);
                }
                try {
                    // A null PartnerInfo or a null InfoScreenImage throws here and is logged like
                    // any other failure.
                    if (!string.IsNullOrWhiteSpace(Engine.Instance.Model.PartnerInfo.ImageUrl)) {
                        LoadImage(Engine.Instance.Model.PartnerInfo.InfoScreenImage);
                    }
                } catch (Exception e) {
                    LpLogger.LOG_W("Cannot download necessary image for PartnerInfo", e);
                }                
            }

            // Runs after the lock is released, and runs even when every image failed.
            _continuationAction?.Invoke();
        }

        private void LoadImage(LPImage image) {
            // Already-loaded images are skipped, so repeated runs do no extra loading.
            if (image.IsLoaded()) {
                return;
            }
            if (ImagesCache.ImageExists(image)) {
                LoadImageFromCache(image);
            } else if (_useNetwork) {
                DownloadImageFromInet(image, true);
            }
        }
    }
}
