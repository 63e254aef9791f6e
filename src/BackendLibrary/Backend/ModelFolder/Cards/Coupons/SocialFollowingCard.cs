using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // A card asking to follow/like/review the partner in a social network: link and the text shown after it is done.
  [Serializable]
  [DataContract]
  public abstract class SocialFollowingCard : Coupon
  {
    [DataMember]
    public readonly string SuccessMessage;

    [DataMember]
    public readonly string Link;

    /// <summary>
    /// Passes null for the two Coupon arguments between preview text and priority. A social card
    /// carries only its link and its success message.
    /// </summary>
    protected SocialFollowingCard(int id, long version, string previewText, int priority, string successMessage, string link, int sectionId, string imageUrl)
      : base(id, version, previewText, null, null, priority, sectionId, imageUrl)
    {
      SuccessMessage = successMessage;
      Link = link;
    }
  }
}
