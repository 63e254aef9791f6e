/*
 * Describes a gift-certificate purchase as a payment with zero commission, its amount taken from
 * the checkout item's price.
 */
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor
{
    public class CertificatePaymentModel : BasePaymentModel
    {
        public CertificatePaymentModel(GiftCertificateCheckoutItem item) : base(PaymentTypes.BuyCertificate, item.GetPaymentAmount())
        {
            Item = item;
        }

        public GiftCertificateCheckoutItem Item { get; set; }

        public override decimal Commission => 0;

        public override string HandlerType => "BUY_CERTIFICATE";

        /// <summary>
        /// A new handler is built on each read from the item's current certificate, image and
        /// email.
        /// </summary>
        public override PaymentHandler Handler => new GiftCertificateHandler()
        {
            CertificateId = Item.GiftCertificateItem.Id,
            CertificateImageId = Item.GiftCertificateImage.Id,
            CertificateEmail = Item.Email
        };
    }
}
