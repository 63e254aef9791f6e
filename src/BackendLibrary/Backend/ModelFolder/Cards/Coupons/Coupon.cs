/*
 * Base for coupon cards. It stores a short description and offer details, and counts how often the
 * card appeared on the main screen. It also records whether the card was used in a message and
 * holds an optional ActualPeriod.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // An abstract "coupon" card means that it can not be turned into ValidationInformation.
  [Serializable]
  [DataContract]
  public abstract class Coupon : Card
  {
    [DataMember]
    public readonly string ShortDescription;

    [DataMember]
    public readonly string OfferDetails;

    [DataMember] 
    public int ShownOnMainScreenCounter;

    [DataMember] 
    public long ShownOnMainScreenCounterLastIncrementTimestamp;

    [DataMember]
    public bool WasUsedInMessageWithCard;

    /// <summary>
    /// Not set by the constructor, so it stays null until assigned.
    /// </summary>
    [DataMember] public ActualPeriod ActualPeriod;

    public Coupon(
      int id, 
      long version, 
      string previewText, 
      string shortDescription,
      string offerDetails, 
      long priority, 
      int sectionId, 
      string imageUrl) : base(id, version, previewText, sectionId, priority, imageUrl)
    {
      ShortDescription = shortDescription;
      OfferDetails = offerDetails;
      ShownOnMainScreenCounter = 0;
      ShownOnMainScreenCounterLastIncrementTimestamp = 0;
      WasUsedInMessageWithCard = false;
    }

    /// <summary>
    /// Treats the image as loaded only when its byte array exists and holds more than 500 bytes. A
    /// 500-byte array counts as not loaded.
    /// </summary>
    public bool IsFrontsideImageLoaded()
    {
      return BigImage != null && BigImage.Image != null && BigImage.Image.Length > 500;
    }
  }
}
