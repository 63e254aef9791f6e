/*
 * Defines a social-following card whose only addition is a mobile VK address built from Link.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Utils;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  /* This card contains Link field        */
  [Serializable]
  [DataContract]
  public class FollowGroupVkontakteCard : SocialFollowingCard
  {
    public string FullLink => "http://m.vk.com/" + Link;

    public FollowGroupVkontakteCard(
      int id, 
      long version, 
      string previewText,
      int priority,
      string successMessage,
      string link,
      int sectionId,
      string imageUrl) : base(id, version, previewText, priority, successMessage, link, sectionId, imageUrl)
    {
    }
  }
}
