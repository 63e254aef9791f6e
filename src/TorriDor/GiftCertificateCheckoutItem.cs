/*
 * Presents a gift-certificate purchase to the payment flow: the price comes from the certificate
 * item, the only payment method is the in-app bank card, and there are no tips and no tasks before
 * or after payment. The tip handlers do nothing. The email given when paying is stored on the item
 * before PaymentModule is asked to pay.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class GiftCertificateCheckoutItem : IObjectForPayment
    {
        public string Email { get; set; }
        public GiftCertificateImage GiftCertificateImage { get; set; }
        public GiftCertificateItem GiftCertificateItem { get; set; }
        public List<CheckoutField> CheckoutStructure { get; set; }

        public int DefaultTip => 0;

        public List<int> Tips => null;

        public GiftCertificateCheckoutItem(string email, GiftCertificateImage giftCertificateImage, GiftCertificateItem giftCertificateItem)
        {
            GiftCertificateItem = giftCertificateItem;
            GiftCertificateImage = giftCertificateImage;
            Email = email;
        }

        public List<PaymentMethod.Types> GetPaymentMethodsTypes()
        {
            return new List<PaymentMethod.Types> { PaymentMethod.Types.BankCardApp };
        }

        /// <summary>
        /// The email is checked first; a valid one is saved to Email before the payment starts,
        /// otherwise a message asks for input and nothing is paid. Being async void, its caller
        /// cannot await the payment or catch its exceptions.
        /// </summary>
        internal async void Pay(string text)
        {
            if (RegularExpressions.IsEmailCorrect(text))
            {
                Email = text;
                await PaymentModule.Instance.Pay();
            }
            else
            {
                MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_ME_PLEASE);
            }
        }

        public decimal GetPaymentAmount()
        {
            return GiftCertificateItem.Price;
        }

        /// <summary>
        /// Each call builds a new CertificatePaymentModel bound to this item.
        /// </summary>
        public BasePaymentModel GetPaymentModel()
        {
            return new CertificatePaymentModel(this);
        }

        public async Task<bool> ExecuteTasksBeforePayment()
        {
            return true;
        }

        public async Task<bool> ExecuteTasksAfterPayment()
        {
            return true;
        }

        public bool NeedToExecuteTasksAfterPayment()
        {
            return false;
        }

        public string GetDescription()
        {
            return "";
        }

        public bool IsSumEditable()
        {
            return false;
        }

        public bool NeedToShowDot()
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the list on each call, holding a single total row equal to the certificate
        /// price.
        /// </summary>
        public void InitCheckoutStructure()
        {
            CheckoutStructure = new List<CheckoutField>();

            CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Total, I18N.DO_TOTAL, GetPaymentAmount()));
        }

        public void OnTipPercentChanged(int percent)
        {
            
        }

        public void TipPercentIncreaseClick(ref string text)
        {
           
        }

        public void TipPercentDecreaseClick(ref string text)
        {
           
        }
    }
}
