/*
 * Gift certificate screens returned by IFrontend.InitGiftCertificatesModule, including a profile
 * version of the list screen.
 */
namespace TorriDor
{
    public interface IGiftCertificatesFrontend
    {
        void ShowGiftCertificatesListScreen();

        void ShowGiftCertificatesListScreenProfile();

        void ShowAddGiftCertificateScreen();

        void UpdateGiftCertificatesList();
    }
}
