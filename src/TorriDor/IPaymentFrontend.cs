/*
 * Payment screens and updates returned by IFrontend.InitPaymentModule, from adding a bank card and
 * choosing a method to the checkout and status screens, plus checks for whether Android Pay or
 * Apple Pay is available.
 */
using System;
using BackendLibrary.Backend;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.LogFolder;
using Modules.PaymentProcessing;

namespace TorriDor
{
    public interface IPaymentFrontend
    {
        void ShowAddNewBankCardScreen();

        void UpdatePaymentMethodsList();

        void UpdatePaymentButtonText();

        /// <summary>
        /// url is optional and defaults to null.
        /// </summary>
        void OpenPaymentProcessingWebPage(string html, string url = null);

        void ShowEditSumScreen();

        void SelectPaymentMethod();

        void ShowCheckoutScreen(BasePaymentModel.PaymentTypes type);

        /// <summary>
        /// Receives the message, an Action and a success flag; when the action runs is left to the
        /// implementation.
        /// </summary>
        void ShowPaymentStatusScreen(string message, System.Action action, bool success);

        void UpdateCheckoutFieldValue(CheckoutField field);

        void ShowPaymentMethods(PaymentMethod lastMethod);

        void ShowPaymentMethodsProfile();

        bool IsAndroidPayAvailable();

        bool IsApplePayAvailable();
    }
}
