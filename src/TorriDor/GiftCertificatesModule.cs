/*
 * Keeps the user's saved gift certificates and the one chosen for the current payment. The list
 * lives in the BaseModule cached data and is written with Save after each change, while the
 * selection is held only in memory and is passed on to PaymentModule when it is set or cancelled.
 * The instance is reachable through Instance after Initialize, and Dispose deletes the cached data
 * and clears both the instance and the selection. FormatCodeWithPattern shapes typed input into
 * the XXXX-XXXX-XXXX form that AddNewGiftCertificate accepts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.LogFolder;

namespace TorriDor
{
    public class GiftCertificatesModule: BaseModule<GiftCertificatesModuleCachedData>
    {
        private static GiftCertificatesModule _instance;

        public const string Pattern = "XXXX-XXXX-XXXX";

        private GiftCertificate currentGiftCertificateForPayment;

        public static GiftCertificatesModule Instance => _instance;

        public IGiftCertificatesFrontend Frontend { get; }

        /// <summary>
        /// The frontend is created first, empty cached data is created when CachedData is null, and
        /// Save writes it at once.
        /// </summary>
        private GiftCertificatesModule()
        {
            Frontend = LpBackend.Instance.Frontend.InitGiftCertificatesModule();

            if (CachedData == null)
            {
                CachedData = new GiftCertificatesModuleCachedData();
            }
			
			Save();
        }


        /// <summary>
        /// Each call builds a new module and replaces any earlier instance.
        /// </summary>
        public static GiftCertificatesModule Initialize()
        {
            _instance = new GiftCertificatesModule();

            return _instance;
        }


        public List<GiftCertificate> GiftCertificates
        {
            get { return CachedData.GiftCertificates; }
            set { CachedData.GiftCertificates = value; }
        }

        public void OnClickedAddNewGiftCertificate()
        {
            Frontend.ShowAddGiftCertificateScreen();
        }

        public GiftCertificate GetCurrentSelectedGiftCertificate()
        {
            return currentGiftCertificateForPayment;
        }

        public void ClearSelectedGiftCertificate()
        {
            currentGiftCertificateForPayment = null;
        }

        /// <summary>
        /// Selecting also applies the certificate to the payment in progress.
        /// </summary>
        public void SelectGiftCertificate(GiftCertificate certificate)
        {
            currentGiftCertificateForPayment = certificate;
            PaymentModule.Instance.ApplyGiftCertificateToCurrentPayment();
        }

		/// <summary>
		/// Checks run in order: empty input, then format, then duplicate. Each failure shows a
		/// message and returns false; success saves the list and selects the new certificate.
		/// </summary>
		public bool AddNewGiftCertificate(string number)
        {
            if (GiftCertificates == null)
                GiftCertificates = new List<GiftCertificate>();

            if (string.IsNullOrWhiteSpace(number))
            {
                MessagesConstructor.CreateOkMessage(GiftCertificatesTexts.ERROR_GIFT_CERTIFICATE_ENTER_NUMBER);
				return false;
            }

            // The regex is not anchored, so the length check is what holds input to 14 characters:
            // "1234-5678-9012" passes, while "1234-5678-90123" matches the regex but fails on
            // length.
            if (!Regex.IsMatch(number, @"\(?([0-9]{4})\)?([-])([0-9]{4})?([-])([0-9]{4})") || number.Length != Pattern.Length)
            {
                MessagesConstructor.CreateOkMessage(GiftCertificatesTexts.ERROR_GIFT_CERTIFICATE_INCORRECT_NUMBER);
                return false;
            }

            // Duplicates are found by exact string match on Number.
            if (GiftCertificates.Any(arg => arg.Number == number))
            {
                LpLogger.LOG_D("Gift certificate " + number + " was alredy added");
                MessagesConstructor.CreateOkMessage(GiftCertificatesTexts.ERROR_GIFT_CERTIFICATE_ALREADY_EXISTS);
                return false;
            }

            GiftCertificate newCertificate = new GiftCertificate(number);
            GiftCertificates.Add(newCertificate);

            Save();

            SelectGiftCertificate(newCertificate);
			return true;
        }

        /// <summary>
        /// Removal waits for the user to confirm; then the list screen is refreshed and the list is
        /// saved.
        /// </summary>
        public void DeleteGiftCertificate(GiftCertificate certificate)
        {
            if (GiftCertificates == null)
                return;

            MessagesConstructor.CreateOkCancelMessage(GiftCertificatesTexts.DELETE_GIFT_CARD, () =>
            {
                GiftCertificates.Remove(certificate);
                Frontend.UpdateGiftCertificatesList();
                Save();
            });
        }


        public static bool IsInitialized()
        {
            return _instance != null;
        }

        public static bool NeedToShowsOnUserProfileScreen()
        {
            return false;
        }


        public override void Dispose()
        {
            Delete();
            _instance = null;
            currentGiftCertificateForPayment = null;
        }

        public override string CachedDataFileName => "GiftCertificatesModule"; 


        /// <summary>
        /// With no saved certificates the user goes straight to the add screen; otherwise the list
        /// is shown.
        /// </summary>
        public void OnClickedUseGiftCertificateForPayment()
        {
            if (GiftCertificates == null || GiftCertificates.Count <= 0)
            {
                Frontend.ShowAddGiftCertificateScreen();
            }
            else
            {
                Frontend.ShowGiftCertificatesListScreen();
            }
        }

        public void OnClickedCancelUsingGiftCertificateForPayment()
        {
            currentGiftCertificateForPayment = null;
            PaymentModule.Instance.CancelGiftCertificateToCurrentPayment();
        }

        /// <summary>
        /// Strips dashes, removes the last character or appends symbol, then inserts a dash after
        /// every fourth character and trims a trailing one. For example, "1234-5" plus "6" becomes
        /// "123456" and then "1234-56"; deleting from "1234-5" leaves "1234", since "1234-" is
        /// trimmed. When adding, input that is already 14 characters long is returned unchanged.
        /// </summary>
        public string FormatCodeWithPattern(string number, string symbol, bool isDelete)
        {
            if (string.IsNullOrWhiteSpace(number) & isDelete)
            {
                return "";
            }

            if (number == null)
            {
                number = "";
            }

            if (number.Length >= Pattern.Length && !isDelete)
            {
                return number;
            }

            number = number.Replace("-", "");

            if (isDelete)
            {
                number = number.Substring(0, number.Length - 1);
            }
            else
            {
                number += symbol;
            }

            string numberPattern = "";

            for (int i = 0; i < number.Length; i++)
            {
                char c = number[i];
                numberPattern = numberPattern + c;
                if ((i + 1) % 4 == 0)
                {
                    numberPattern += "-";
                }
            }

            numberPattern = numberPattern.TrimEnd('-');

            return numberPattern;
        }

        public void OnClickedShowGiftCertificatesOnProfileScreen()
        {
            Frontend.ShowGiftCertificatesListScreenProfile();
        }
    }
}
