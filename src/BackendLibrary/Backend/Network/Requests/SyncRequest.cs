/*
 * Writes one sync request, reading every part from the model at generation time. Header attributes
 * and the application and features elements come first. They are followed by the loyalty cards,
 * coupons, known sections, pending uses written by WritePending, and feedback records. The
 * optional and social parts come last. Most optional parts are left out when unset: promo code -1,
 * open-url trigger card id 0, false change flag, empty device token.
 */
using System.Globalization;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// sync: what the client knows (cards, sections, features) and what it has to tell (card uses, feedback, promo code,
    /// push subscription, personal info, social accounts, likes, open-url trigger). Generated under Model.Lock.
    /// </summary>
    public class SyncRequest : Request
    {
        public SyncRequest() : base("sync")
        {
        }

        public override void Generate()
        {
            var model = Engine.Instance.Model;

            StartRequest();
            Writer.WriteAttributeString("public-id", model.PublicId.ToString(CultureInfo.InvariantCulture));
            // The points amount is read from the model when the request is generated.
            Writer.WriteAttributeString("points-amount", model.GetPointsAmount().ToString(CultureInfo.InvariantCulture));

            Writer.WriteApplicationElement();
            Writer.WriteFeaturesInfo();

            // The three loyalty cards are written only through these calls, because every
            // LoyaltyCard is excluded from the coupons loop below.
            Writer.WriteLoyaltyCardInformation(model.BonusCard);
            Writer.WriteLoyaltyCardInformation(model.DiscountCard);
            Writer.WriteLoyaltyCardInformation(model.PayWithPointsCard);

            Writer.WriteStartElement("coupons");
            // OfType<Card> also drops any AllCards entries that are not Card instances.
            foreach (Card card in model.AllCards.OfType<Card>().Where(card => !(card is LoyaltyCard)))
            {
                Writer.WriteCouponInformation(card);
            }
            Writer.WriteEndElement();

            Writer.WriteStartElement("sections");
            // Only the id and version of each section are sent, which tells the server which
            // section versions the client holds.
            foreach (var section in model.Sections)
            {
                Writer.WriteStartElement("section");
                Writer.WriteAttributeString("id", section.Id.ToString(CultureInfo.InvariantCulture));
                Writer.WriteAttributeString("version", section.Version.ToString(CultureInfo.InvariantCulture));
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();

            Writer.WriteStartElement("uses");
            // Every pending use in the model is written as a use element.
            foreach (var pending in model.Pendings)
            {
                WritePending(pending);
            }
            Writer.WriteEndElement();

            Writer.WriteFeedbackRecordsInfo();

            // -1 means no promo code has been entered.
            if (model.EnteredPromoCode != -1)
            {
                Writer.WriteStartElement("promo-code");
                Writer.WriteAttributeString("value", model.EnteredPromoCode.ToString(CultureInfo.InvariantCulture));
                Writer.WriteEndElement();
            }

            // The subscription is sent only when flagged as changed, and then as a literal true or
            // false.
            if (model.IsSubscriptionToPushChanged)
            {
                Writer.WriteStartElement("subscription-to-push");
                Writer.WriteAttributeString("value", model.SubscriptionToPush ? "true" : "false");
                Writer.WriteEndElement();
            }

            // Personal info needs both the send flag and a loaded PartnerInfo. With the flag set
            // and PartnerInfo null, the part is left out rather than failing.
            if (model.NeedToSendUserDataInSync && model.PartnerInfo != null)
            {
                Writer.WriteStartElement("current-personal-info");
                Writer.WriteAttributeString("last-edit-timestamp", model.UserDataLastEditTimestamp.ToString(CultureInfo.InvariantCulture));
                Writer.WriteQuestions(model.PartnerInfo.Questions);
                Writer.WriteEndElement();
            }

            // Twitter is not in this list, so a Twitter account is never sent in sync, and
            // accounts without an id are skipped.
            foreach (var account in new[] { model.VkontakteAccount, model.FacebookAccount, model.GoogleAccount, model.OdnoklassnikiAccount })
            {
                if (account != null && !string.IsNullOrEmpty(account.Id))
                {
                    Writer.WriteSocialAccountInfo(account);
                }
            }

            Writer.WriteStartElement("social-networks-likes");
            foreach (var account in new[] { model.VkontakteAccount, model.FacebookAccount })
            {
                // A null account gives an empty sequence through the ?? fallback. A present
                // account must have a non-null Likes list, or Where throws and the whole request
                // returns null. Only liked entries are sent.
                foreach (var like in account?.Likes.Where(like => like.IsLiked) ?? Enumerable.Empty<Like>())
                {
                    // XmlWriterExtentions.GetNetworkType derives the network name from the
                    // account.
                    Writer.WriteSocialLikeElement(XmlWriterExtentions.GetNetworkType(account), like.CardId);
                }
            }
            // Instagram and Tripadvisor likes are kept on the model itself and use fixed network
            // names. The social-networks-likes element is written even when it ends up empty.
            foreach (var like in model.InstagramLikes)
            {
                Writer.WriteSocialLikeElement("instagram", like.CardId);
            }
            if (model.UserLikeTripadvisor != null)
            {
                Writer.WriteSocialLikeElement("tripadvisor", model.UserLikeTripadvisor.CardId);
            }
            Writer.WriteEndElement();

            // Card id 0 means there is no trigger to report.
            if (model.OpenUrlTriggerCardId != 0)
            {
                Writer.WriteStartElement("open-url-trigger");
                Writer.WriteAttributeString("card-id", model.OpenUrlTriggerCardId.ToString(CultureInfo.InvariantCulture));
                Writer.WriteEndElement();
            }

            // The device token is sent as CDATA, and only when one is known.
            if (!string.IsNullOrEmpty(model.DeviceToken))
            {
                Writer.WriteStartElement("device-token");
                Writer.WriteCData(model.DeviceToken);
                Writer.WriteEndElement();
            }

            EndRequest();
        }

        /// <summary>
        /// Writes one use element: the type string from Pending.GetTypeString, the card id, the use
        /// timestamp and the numeric amounts, all in invariant culture. The validation ids are
        /// added only when ValidationInfo exists.
        /// </summary>
        private void WritePending(Pending pending)
        {
            Writer.WriteStartElement("use");
            Writer.WriteAttributeString("type", Pending.GetTypeString(pending.PendingType));
            Writer.WriteAttributeString("card-id", pending.CardId.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("client-timestamp", pending.UseTimestamp.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("amount", pending.Amount.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("multiplier", pending.Multiplier.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("discount", pending.Discount.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("points-spent", pending.PointsSpent.ToString(CultureInfo.InvariantCulture));
            if (pending.ValidationInfo != null)
            {
                Writer.WriteAttributeString("client-coupon-id", pending.ValidationInfo.ClientCouponId.ToString(CultureInfo.InvariantCulture));
                Writer.WriteAttributeString("server-id", pending.ValidationInfo.ServerId.ToString(CultureInfo.InvariantCulture));
                Writer.WriteAttributeString("generation-timestamp", pending.ValidationInfo.GenerationTimestamp.ToString(CultureInfo.InvariantCulture));
            }
            // All attributes are written before this child, since XmlWriter accepts attributes
            // only before element content. The qr-code element appears only for a non-empty code.
            if (!string.IsNullOrEmpty(pending.QrCode))
            {
                Writer.WriteStartElement("qr-code");
                Writer.WriteCData(pending.QrCode);
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();
        }
    }
}
