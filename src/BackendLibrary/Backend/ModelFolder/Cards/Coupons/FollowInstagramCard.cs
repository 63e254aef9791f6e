/*
 * An Instagram follow card that adds the account's page id and builds the full profile address
 * from Link.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  /* This card contains Link field and PageId field (instagram account to follow) */
  [Serializable]
  [DataContract]
  public class FollowInstagramCard : SocialFollowingCard
  {
    [DataMember] 
    public readonly string PageId;

    /// <summary>
    /// Link is stored by the base class and appended unchanged after the fixed Instagram site
    /// address; a null Link yields the address alone.
    /// </summary>
    public string FullLink => "https://www.instagram.com/" + Link;

    public FollowInstagramCard(
      int id, 
      long version, 
      string previewText,
      int priority,
      string successMessage,
      string link,
      string pageId,
      int sectionId, 
      string imageUrl) : base(id, version, previewText, priority, successMessage, link, sectionId, imageUrl)
    {
      PageId = pageId;
    }
  }
}
