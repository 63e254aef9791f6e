/*
 * Names each kind of image, from cards and sections to menu and DO items, with its thirteen
 * members taking the values 0 to 12 in the order declared.
 */
using BackendLibrary.Backend;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.PlatformConfiguration;

namespace BackendLibrary.UtilsFolder
{
	public enum LPImageType
	{
		CardImage,
		CardPreview,
		GiftCertificateImage,
		ParentSection,
		ChildSection,
		MenuCategoryImage,
		MenuItemImagePreview,
		MenuItemImageBig,
		MenuCardPreview,
		MenuCardBig,
		InfoScreenImage,
		DOCategoryImage,
		DOMenuPositionImage,
	}
}
