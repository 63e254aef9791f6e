/*
 * Click handlers for adding a new card or choosing a listed gift certificate.
 */
using TorriDor;

namespace Modules.GiftCertificates
{
    public interface IGiftCertificateDialogSelector
    {
        void OnClickAddNewCard();

        void OnClickSelectedPaymentMethod(GiftCertificate giftCertificate);
    }
}
