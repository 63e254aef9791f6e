/*
 * Describes an image to fetch for a model object: the owner's id and version, the image kind, the
 * server key and the requested pixel size. The static Create methods fix the kind for each use and
 * take the size from LpBackend's PlatformConfiguration, so a caller passes only the owner and the
 * key. Downloaded bytes are put into the Image field, and IsLoaded reports whether any are there.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.UtilsFolder
{
    /// <summary>
    /// Image of a model object: its key on the image servers (ImageUrl, "md5"), the object it belongs to and the size to ask for.
    /// The bytes are kept in RAM only (Image); on disk they live in ImagesCache.
    /// </summary>
    [DataContract]
    [Serializable]
    public class LPImage
    {
        [DataMember] public int ObjectId;
        [DataMember] public long Version;
        [DataMember] public LPImageType ImageType;
        [DataMember] public string ImageUrl;
        [DataMember] public int Width;
        [DataMember] public int Height;

        /// <summary>
        /// NonSerialized keeps the bytes out of binary serialization, and without DataMember they
        /// are left out of the data contract too. A restored LPImage therefore reports IsLoaded
        /// false until bytes are set again.
        /// </summary>
        [NonSerialized] public byte[] Image;

        /// <summary>
        /// A new ImageSize is built on each read, so changing the returned object does not change
        /// Width or Height.
        /// </summary>
        public ImageSize Size => new ImageSize(Width, Height);

        public LPImage(int objectId, long version, LPImageType imageType, string imageUrl, ImageSize size)
        {
            ObjectId = objectId;
            Version = version;
            ImageType = imageType;
            ImageUrl = imageUrl;
            // A null size, as when no platform configuration is available, leaves Width and Height
            // at 0.
            if (size != null)
            {
                Width = size.Width;
                Height = size.Height;
            }
        }

        public bool IsLoaded()
        {
            // An empty array counts as not loaded, the same as null.
            return Image != null && Image.Length > 0;
        }

        /// <summary>
        /// Null while LpBackend.Instance or its configuration is null. Every factory then passes a
        /// null size, giving 0 by 0.
        /// </summary>
        private static BackendLibrary.PlatformConfiguration.IPlatformConfiguration Config => LpBackend.Instance?.PlatformConfiguration;

        public static LPImage CreatePreviewImage(AbstractCard card, string imageUrl)
        {
            return new LPImage(card.Id, card.Version, LPImageType.CardPreview, imageUrl, Config?.GetPreviewIconSize());
        }

        public static LPImage CreateSpecialCardPreviewImage(AbstractCard card, string imageUrl)
        {
            return new LPImage(card.Id, card.Version, LPImageType.CardPreview, imageUrl, Config?.GetSpecialCardImageSize());
        }

        public static LPImage CreateCardImage(AbstractCard card, string imageUrl)
        {
            return new LPImage(card.Id, card.Version, LPImageType.CardImage, imageUrl, Config?.GetCardImageSize());
        }

        public static LPImage CreateMenuCardPreviewImage(AbstractCard card, string imageUrl)
        {
            // Menu card previews use the menu item preview size, not the card preview size.
            return new LPImage(card.Id, card.Version, LPImageType.MenuCardPreview, imageUrl, Config?.GetMenuItemPreviewImage());
        }

        public static LPImage CreateMenuCardBigImage(AbstractCard card, string imageUrl)
        {
            return new LPImage(card.Id, card.Version, LPImageType.MenuCardBig, imageUrl, Config?.GetMenuItemBigImageSize());
        }

        public static LPImage CreateMenuItemPreviewImage(MenuItem menuItem, string imageUrl)
        {
            return new LPImage(menuItem.Id, menuItem.Version, LPImageType.MenuItemImagePreview, imageUrl, Config?.GetMenuItemPreviewImage());
        }

        public static LPImage CreateMenuItemBigImage(MenuItem menuItem, string imageUrl)
        {
            return new LPImage(menuItem.Id, menuItem.Version, LPImageType.MenuItemImageBig, imageUrl, Config?.GetMenuItemBigImageSize());
        }

        public static LPImage CreateMenuCategoryImage(int id, long version, string imageUrl)
        {
            return new LPImage(id, version, LPImageType.MenuCategoryImage, imageUrl, Config?.GetMenuCategoryImageSize());
        }

        public static LPImage CreateDOCategoryImage(int id, long version, string imageUrl)
        {
            // Uses the menu category size but keeps its own image kind, DOCategoryImage.
            return new LPImage(id, version, LPImageType.DOCategoryImage, imageUrl, Config?.GetMenuCategoryImageSize());
        }

        public static LPImage CreateDOMenuPositionImage(int id, long version, string imageUrl)
        {
            return new LPImage(id, version, LPImageType.DOMenuPositionImage, imageUrl, Config?.GetMenuItemPreviewImage());
        }

        public static LPImage CreateParentSectionImage(int id, long version, string imageUrl)
        {
            return new LPImage(id, version, LPImageType.ParentSection, imageUrl, Config?.GetParentSectionHeaderImageSize());
        }

        public static LPImage CreateChildSectionImage(int id, long version, string imageUrl)
        {
            return new LPImage(id, version, LPImageType.ChildSection, imageUrl, Config?.GetChildSectionHeaderImageSize());
        }

        public static LPImage CreateInfoScreenImage(string imageUrl, long version)
        {
            // Info screen images have no owner object, so ObjectId is 0. They use the card image
            // size.
            return new LPImage(0, version, LPImageType.InfoScreenImage, imageUrl, Config?.GetCardImageSize());
        }

        public override string ToString()
        {
            // Produces text such as "CardImage (ID: 12, version: 3, md5: ...)".
            return ImageType + " (ID: " + ObjectId + ", version: " + Version + ", md5: " + ImageUrl + ")";
        }
    }
}
