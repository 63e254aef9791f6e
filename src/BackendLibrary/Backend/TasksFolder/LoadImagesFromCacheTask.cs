/*
 * Loads a batch of images from the local image cache and runs the post-load action for each image
 * that ended up loaded. Every cache load is made before any post-load action runs. Images that are
 * still not loaded are skipped.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using System.Collections.Generic;
    using BackendLibrary.UtilsFolder;

    public class LoadImagesFromCacheTask : AbstractLoadImageTask {
        private readonly List<LPImage> _images;

        public LoadImagesFromCacheTask(List<LPImage> images) : base("LoadImagesFromCacheTask", false) {
            _images = images;
        }

        /// <summary>
        /// Wraps a single image in a one-element list.
        /// </summary>
        public LoadImagesFromCacheTask(LPImage image) : this(new List<LPImage> { image }) {
        }

        public override void ExecuteTask() {
            foreach (var image in _images) {
                LoadImageFromCache(image);
            }

            foreach (var image in _images) {
                if (image.IsLoaded()) {
                    ActionAfterImageLoaded(image);
                }
            }
        }
    }
}
