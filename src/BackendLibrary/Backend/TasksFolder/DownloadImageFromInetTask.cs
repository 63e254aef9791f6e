/*
 * Background task that downloads one image through the shared download routine and then runs a
 * continuation. Unless the caller supplies one, the continuation refreshes the frontend for the
 * image, but only when the image reports itself loaded after the attempt.
 */
using BackendLibrary.CacheFolder;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class DownloadImageFromInetTask : AbstractLoadImageTask
    {
        private readonly LPImage _image;

        private readonly bool _keepInRam;

        private readonly System.Action _successContinuationAction;

        public DownloadImageFromInetTask(LPImage image, bool keepInRAM = false, System.Action successContinuationAction = null) : base($"DownloadImageFromInetTask for image {image}", false)
        {
            _image = image;
            _keepInRam = keepInRAM;
            _successContinuationAction = successContinuationAction;
            if (successContinuationAction == null)
            {
                _successContinuationAction = ContinuationAction;
            }
        }

        public override void ExecuteTask()
        {
            DownloadImageFromInet(_image, _keepInRam);

            // Runs after every download attempt that returns, whether or not bytes were obtained,
            // so a custom continuation must check the image itself.
            _successContinuationAction();
        }

        public void ContinuationAction()
        {
            if (_image.IsLoaded())
            {
                ActionAfterImageLoaded(_image);
            }
        }
    }
}
