/*
 * Menu-opening card whose IsDigitalOrdering flag chooses the target; its preview image is built
 * with LPImage.CreateSpecialCardPreviewImage.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Opens the menu: the synced menu (sync-menu) or the digital ordering module.
  [Serializable]
  [DataContract]
  public class ShowMenuCard : Card
  {
    [DataMember]
    public bool IsDigitalOrdering;

    public ShowMenuCard(int id, long version, string previewText, int priority, int sectionId, string imageUrl, bool isDigitalOrdering)
      : base(id, version, previewText, sectionId, priority, imageUrl)
    {
      IsDigitalOrdering = isDigitalOrdering;
      // Runs after the flag is set, so the card passed in already carries IsDigitalOrdering.
      PreviewImage = BackendLibrary.UtilsFolder.LPImage.CreateSpecialCardPreviewImage(this, imageUrl);
    }
  }
}
