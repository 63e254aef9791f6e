/*
 * Describes one card use waiting for server confirmation. The private constructor fills the fields
 * shared by every kind of use, and four factories add the fields specific to each kind. A bonus
 * card gets amount and multiplier, a discount card gets the discount, a pay-with-points card gets
 * amount, multiplier and points spent, and a present gets nothing more. Fields a factory does not
 * set keep their default of 0. GetTypeString gives the protocol name, which ToString also uses in
 * log text.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A card use made on the device (validation screen) and not yet confirmed by the server: sent with sync as &lt;use&gt;
    /// until a &lt;use&gt; answer with the same type, card id and client timestamp comes back.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Pending
    {
        /// <summary>
        /// Decides which of the numeric fields below carry meaning; the rest stay 0.
        /// </summary>
        [DataMember] public PendingType PendingType;
        [DataMember] public int CardId;
        [DataMember] public int Amount;
        [DataMember] public int Multiplier;
        [DataMember] public int Discount;
        [DataMember] public int PointsSpent;
        [DataMember] public ValidationInformation ValidationInfo;
        [DataMember] public long UseTimestamp;
        [DataMember] public string QrCode;

        /// <summary>
        /// Private, so every instance comes from a factory and its numeric fields match its
        /// PendingType.
        /// </summary>
        private Pending(PendingType type, int cardId, ValidationInformation validationInfo, long useTimestamp, string qrCode)
        {
            PendingType = type;
            CardId = cardId;
            ValidationInfo = validationInfo;
            UseTimestamp = useTimestamp;
            QrCode = qrCode;
        }

        public static Pending CreateBonusCardPending(int cardId, int amount, int multiplier, ValidationInformation validationInfo, long useTimestamp, string qrCode)
        {
            // The object initializer runs after the constructor, so Amount and Multiplier are
            // added on top of the shared fields; Discount and PointsSpent remain 0.
            return new Pending(PendingType.BonusCard, cardId, validationInfo, useTimestamp, qrCode) { Amount = amount, Multiplier = multiplier };
        }

        public static Pending CreatePresentPending(int cardId, ValidationInformation validationInfo, long useTimestamp, string qrCode)
        {
            return new Pending(PendingType.Present, cardId, validationInfo, useTimestamp, qrCode);
        }

        public static Pending CreateDiscountCardPending(int cardId, int discount, ValidationInformation validationInfo, long useTimestamp, string qrCode)
        {
            return new Pending(PendingType.DiscountCard, cardId, validationInfo, useTimestamp, qrCode) { Discount = discount };
        }

        /// <summary>
        /// pointsSpent comes last, after qrCode, unlike the order of the fields.
        /// </summary>
        public static Pending CreatePayWithPointsCardPending(int cardId, int amount, int multiplier, ValidationInformation validationInfo, long useTimestamp, string qrCode, int pointsSpent)
        {
            return new Pending(PendingType.PayWithPointsCard, cardId, validationInfo, useTimestamp, qrCode)
            {
                Amount = amount, Multiplier = multiplier, PointsSpent = pointsSpent
            };
        }

        /// <summary>Name of the type in the LP protocol (the same as in the &lt;uses&gt; answer of sync)</summary>
        public static string GetTypeString(PendingType type)
        {
            // The default branch covers PayWithPointsCard and also any PendingType without its own
            // case.
            switch (type)
            {
                case PendingType.Present:
                    return "present";
                case PendingType.BonusCard:
                    return "bonuscard";
                case PendingType.DiscountCard:
                    return "discountcard";
                default:
                    return "pay-with-points-card";
            }
        }

        public override string ToString()
        {
            // For example, a bonus card 12 used at 1000 with amount 5 prints "bonuscard 12 at
            // 1000, amount 5, points 0".
            return GetTypeString(PendingType) + " " + CardId + " at " + UseTimestamp + ", amount " + Amount + ", points " + PointsSpent;
        }
    }
}
