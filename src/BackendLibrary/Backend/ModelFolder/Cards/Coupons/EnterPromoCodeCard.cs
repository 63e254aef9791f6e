using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Forms;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // You can choose the text shown to a client on the form "User has entered a promocode."
  [Serializable]
  [DataContract]
  public class EnterPromoCodeCard : Coupon
  {
    [DataMember] 
    public readonly string TextToAskPromoCode;

    /// <summary>
    /// Passes null for ShortDescription and OfferDetails, so code reading them from a Coupon must
    /// expect null for this card.
    /// </summary>
    public EnterPromoCodeCard(
      int id,
      long version, 
      string previewText, 
      string textToAskPromoCode, 
      int priority, 
      int sectionId, 
      string imageUrl) : base(id, version, previewText, null, null, priority, sectionId, imageUrl)
    {
      TextToAskPromoCode = textToAskPromoCode;
    }
  }
}
