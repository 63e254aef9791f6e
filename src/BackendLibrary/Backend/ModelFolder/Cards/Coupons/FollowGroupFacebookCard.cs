/*
 * Defines a social-following card that stores a GroupId and builds a mobile Facebook address from
 * Link.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  /* This card contains Link field and GroupId field       */
  [Serializable]
  [DataContract]
  public class FollowGroupFacebookCard : SocialFollowingCard
  {
    [DataMember] 
    public readonly string GroupId;

    public string FullLink => "http://m.facebook.com/" + Link;

    public FollowGroupFacebookCard(
      int id, 
      long version, 
      string previewText,
      int priority,
      string successMessage,
      string link,
      string groupId,
      int sectionId, 
      string imageUrl) : base(id, version, previewText, priority, successMessage, link, sectionId, imageUrl)
    {
      GroupId = groupId;
    }
  }
}
