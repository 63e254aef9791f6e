using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// Image download (GET): the image's url part put after the image server's url
    /// </summary>
    public class DownloadImageRequest
    {
        private readonly LPImage _image;

        public DownloadImageRequest(LPImage image)
        {
            _image = image;
        }

        public string GenerateRequestAndCatchExceptions()
        {
            // A missing image or a blank url gives null and a logged warning instead of a path.
            if (_image == null || string.IsNullOrWhiteSpace(_image.ImageUrl))
            {
                LpLogger.LOG_W("Can't generate image request: no image url");
                return null;
            }
            // Leading slashes collapse to one: "img/a.png" and "//img/a.png" both become
            // "/img/a.png".
            return "/" + _image.ImageUrl.TrimStart('/');
        }
    }
}
