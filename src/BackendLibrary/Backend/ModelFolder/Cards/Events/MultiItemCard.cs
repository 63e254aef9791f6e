using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace BackendLibrary.Backend.ModelFolder.Cards.Events
{
  // A card with a list of buttons (urls to open or phones to call), sorted by their priority.
  [Serializable]
  [DataContract]
  public abstract class MultiItemCard : Coupon
  {
    [DataMember]
    public List<ButtonItem> Buttons;

    protected MultiItemCard(int id, long version, string previewText, int priority, List<ButtonItem> buttons, int sectionId, string imageUrl)
      : base(id, version, previewText, null, null, priority, sectionId, imageUrl)
    {
      // A null list becomes empty. Buttons go into a new list, highest priority first. Equal
      // priorities keep their given order, and the caller's list is not reordered.
      Buttons = (buttons ?? new List<ButtonItem>()).OrderByDescending(button => button.Priority).ToList();
    }
  }
}
