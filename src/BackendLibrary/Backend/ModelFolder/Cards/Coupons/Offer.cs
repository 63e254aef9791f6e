/*
 * An offer coupon with an expiry timestamp, optional url and call buttons, and the text used when
 * the offer is shared.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // An offer: text, image, validity period and optional "open url"/"call" buttons.
  [Serializable]
  [DataContract]
  public class Offer : Coupon
  {
    [DataMember] public long ExpirationTimestamp;
    /// <summary>
    /// Either button may be null; GetTextToShare checks the url button before using it.
    /// </summary>
    [DataMember] public OfferButtonOpenUrl OpenUrlButtonOffer;
    [DataMember] public OfferButtonCall CallButtonOffer;

    public Offer(int id, long version, string previewText, string shortDescription, string offerDetails, int priority,
      int sectionId, long expirationTimestamp, string imageUrl, OfferButtonOpenUrl openUrlButtonOffer, OfferButtonCall callButtonOffer)
      : base(id, version, previewText, shortDescription, offerDetails, priority, sectionId, imageUrl)
    {
      ExpirationTimestamp = expirationTimestamp;
      OpenUrlButtonOffer = openUrlButtonOffer;
      CallButtonOffer = callButtonOffer;
    }

    // Text sent when the offer is shared: its title, description and link.
    public string GetTextToShare()
    {
      // Example: preview "Sale", a blank short description and a url button with action "x" give
      // "Sale\nx"; blank parts add no line.
      string text = PreviewText;
      if (!string.IsNullOrWhiteSpace(ShortDescription))
        text += "\n" + ShortDescription;
      if (OpenUrlButtonOffer != null && !string.IsNullOrWhiteSpace(OpenUrlButtonOffer.ActionText))
        text += "\n" + OpenUrlButtonOffer.ActionText;
      return text;
    }
  }
}
