/*
 * Stores downloaded image bytes as cache files whose names join the image type, the object id and
 * an MD5 of the url. Since names share prefixes, every file of one object, of one type or of all
 * images can be deleted by prefix. SaveImage clears the object's files before writing, so each
 * object keeps at most one stored url.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// Downloaded images: one file per image object and image url ("image_{type}_{objectId}_{md5 of url}")
	/// </summary>
	public static class ImagesCache
	{
		private const string ImagePrefix = "image_";

		private static string GetObjectPrefix(LPImage image)
		{
			// The trailing underscore keeps object 1 from matching object 12: "image_CardImage_1_"
			// is not a prefix of "image_CardImage_12_...".
			return ImagePrefix + image.ImageType + "_" + image.ObjectId + "_";
		}

		private static string GetFileName(LPImage image)
		{
			using (var md5 = MD5.Create())
			{
				// A null url is hashed as an empty string. The hash becomes 32 lowercase hex
				// characters and is used only to form the file name.
				var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(image.ImageUrl ?? ""));
				return GetObjectPrefix(image) + string.Concat(hash.Select(b => b.ToString("x2")));
			}
		}

		public static bool ImageExists(LPImage image)
		{
			// A blank url returns false without computing a hash.
			return image != null && !string.IsNullOrWhiteSpace(image.ImageUrl) && Cache.FileExists(GetFileName(image));
		}

		public static void SaveImage(LPImage image, byte[] bytes)
		{
			// older versions of the image of this object are not needed anymore
			DeleteImage(image);
			// The earlier DeleteImage also removes a file with the same url, which is then written
			// again here.
			Cache.SaveBytes(GetFileName(image), bytes);
		}

		public static void LoadImage(LPImage image)
		{
			// Image becomes null when no file exists.
			image.Image = Cache.LoadBytes(GetFileName(image));
		}

		public static void DeleteImage(LPImage image)
		{
			if (image == null)
			{
				return;
			}
			Cache.DeleteAllFilesWithPrefix(GetObjectPrefix(image));
		}

		/// <summary>Images left on the device by a previous installation (called at the initial loading)</summary>
		public static void DeleteGarbage()
		{
			// Counted before deleting, only for the log line. Names ending in ".tmp" are excluded
			// from the count.
			var count = Cache.IsolatedStorage.GetFileNames().Count(name => name.StartsWith(ImagePrefix));
			Cache.DeleteAllFilesWithPrefix(ImagePrefix);
			LpLogger.LOG_D("Images garbage deleted: " + count);
		}

		private static void DeleteImagesOfTypes(params LPImageType[] types)
		{
			foreach (var type in types)
			{
				// The trailing underscore keeps one type from matching another type whose name it
				// begins.
				Cache.DeleteAllFilesWithPrefix(ImagePrefix + type + "_");
			}
		}

		public static void DeleteAllCardsImages()
		{
			DeleteImagesOfTypes(LPImageType.CardImage, LPImageType.CardPreview);
		}

		public static void DeleteAllGiftCertificatesImages()
		{
			DeleteImagesOfTypes(LPImageType.GiftCertificateImage);
		}

		public static void DeleteAllSectionsImages()
		{
			DeleteImagesOfTypes(LPImageType.ParentSection, LPImageType.ChildSection);
		}

		public static void DeleteAllDeliveryImages()
		{
			DeleteImagesOfTypes(LPImageType.MenuCategoryImage, LPImageType.MenuItemImagePreview, LPImageType.MenuItemImageBig,
				LPImageType.MenuCardPreview, LPImageType.MenuCardBig, LPImageType.DOCategoryImage, LPImageType.DOMenuPositionImage);
		}
	}
}
