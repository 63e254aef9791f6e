/*
 * Base for cards from sync. It records whether the card was opened, names its type the way the
 * server does and writes an info log line when the card is validated. CardTypeString tests the
 * concrete type against a fixed list in order and falls back to the class name.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
  // A card that comes in sync (<coupon type="..."> or a loyalty card element).
  [Serializable]
  [DataContract]
  public abstract class Card : AbstractCard
  {
    /// <summary>
    /// Part of the data contract, so it is written and read together with the card.
    /// </summary>
    [DataMember]
    public bool WasOpened;

    protected Card(int id, long version, string previewText, int sectionId, long priority, string imageUrl)
      : base(id, version, previewText, sectionId, priority, imageUrl)
    {
    }

    // The card type as the server names it (element name of a loyalty card, "type" of a coupon).
    public string CardTypeString
    {
      get
      {
        // The first matching test wins, so a class that derives from two listed types gets the
        // earlier name; a card type left out of this list reports its C# class name.
        if (this is BonusCard) return "bonuscard";
        if (this is DiscountCard) return "discountcard";
        if (this is PayWithPointsCard) return "pay-with-points-card";
        if (this is ShowQRCodeCard) return "show-qr-code";
        if (this is Present) return "present";
        if (this is Offer) return "offer";
        if (this is InviteFriendCard) return "invite-friend";
        if (this is OpenUrlCard) return "open-url";
        if (this is MakeCallCard) return "make-call";
        if (this is FollowGroupFacebookCard) return "follow-group-facebook";
        if (this is FollowGroupVkontakteCard) return "follow-group-vkontakte";
        if (this is FollowInstagramCard) return "follow-instagram";
        if (this is AddReviewTripadvisorCard) return "tripadvisor-review";
        if (this is PosOnMapCard) return "pos-on-map";
        if (this is EnterPromoCodeCard) return "enter-promo-code";
        if (this is ShowMenuCard) return "menu";
        if (this is ShowGiftCertificatesCard) return "gift-certificate-card";
        if (this is BillPaymentCard) return "bill-payment";
        if (this is ShowFeedbackFormCard) return "feedback-form";
        if (this is FormCard) return "form";
        if (this is TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard) return "make-payment";
        return GetType().Name;
      }
    }

    public void AddSpecialLogAboutValidation()
    {
      // Example: a card whose CardTypeString is "present", with id 7 and version 3 in section 2,
      // logs "VALIDATION: card present id=7 version=3 section=2".
      LpLogger.LOG_I("VALIDATION: card " + CardTypeString + " id=" + Id + " version=" + Version + " section=" + SectionId);
    }
  }
}
