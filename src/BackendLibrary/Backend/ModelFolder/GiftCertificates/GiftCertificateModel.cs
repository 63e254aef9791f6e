/*
 * Defines a gift certificate design image, built as a card with empty preview text and section 0,
 * and a certificate denomination with a priority, name, description and decimal price that is
 * formatted for display.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.GiftCertificates
{
    /// <summary>Картинка (дизайн) подарочного сертификата, выбираемая при покупке</summary>
    [Serializable]
    [DataContract]
    public class GiftCertificateImage : AbstractCard
    {
        /// <summary>
        /// Preview text is empty and section id is 0; only id, version, priority and image are
        /// given.
        /// </summary>
        public GiftCertificateImage(int id, long version, long priority, string imageUrl)
            : base(id, version, "", 0, priority, imageUrl)
        {
        }
    }

    /// <summary>Номинал подарочного сертификата (название, описание, цена)</summary>
    [Serializable]
    [DataContract]
    public class GiftCertificateItem
    {
        [DataMember] public int Id;
        [DataMember] public long Priority;
        [DataMember] public string Name;
        [DataMember] public string Description;
        /// <summary>
        /// Decimal amount passed as is to the payment module's formatting.
        /// </summary>
        [DataMember] public decimal Price;

        public GiftCertificateItem(int id, long priority, string name, string description, decimal price)
        {
            Id = id;
            Priority = priority;
            Name = name;
            Description = description;
            Price = price;
        }

        public string GetPriceToShow()
        {
            // Formatting is left to the payment module's FormatAmount.
            return TorriDor.PaymentModule.FormatAmount(Price);
        }

        public static int PriorityComparator(GiftCertificateItem first, GiftCertificateItem second)
        {
            // Higher priority first: 10 sorts before 3.
            return second.Priority.CompareTo(first.Priority);
        }
    }
}
