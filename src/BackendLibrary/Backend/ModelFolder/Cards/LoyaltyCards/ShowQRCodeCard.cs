/*
 * Card model holding the text and the QR string to display.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  // Shows a fixed QR code (QRCodeString) with a text.
  [Serializable]
  [DataContract]
  public class ShowQRCodeCard : Card
  {
    [DataMember] public string Text;
    [DataMember] public string QRCodeString;

    /// <summary>
    /// The base constructor takes sectionId before priority, in the same order as this constructor.
    /// </summary>
    public ShowQRCodeCard(int id, long version, string previewText, int sectionId, int priority, string text, string qrCodeString, string imageUrl)
      : base(id, version, previewText, sectionId, priority, imageUrl)
    {
      Text = text;
      QRCodeString = qrCodeString;
    }
  }
}
