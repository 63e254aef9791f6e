/*
 * A content card that also serves as the payment object for a donation, through IObjectForPayment.
 * The card fixes the payment terms: the only payment method is BankCardApp, the amount is
 * PaymentPriceSuggest, the sum is editable, and tips are disabled. GetPaymentModel wraps the card
 * in a DonationPaymentModel that is keyed by DonationId. After a payment, a success status screen
 * leads back to the main screen. The nested PaymentPurpose class supplies the selectable id and
 * title pairs.
 */
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;
using BackendLibrary.Utils.i18n;
using TorriDor.Modules.Billing;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace TorriDor.ModelFolder.Cards.Coupons
{
	[DataContract]
	[Serializable]
	public class MakePaymentCard : Card, IObjectForPayment
	{
		[DataMember]
		public decimal PaymentPriceSuggest { get; set; }

		[DataMember]
		public List<MakePaymentCard.PaymentPurpose> PaymentPurposes { get; set; }

		[DataMember]
		public string PaymentPurposeText { get; set; }

		[DataMember]
		public decimal Commission { get; set; }

		[DataMember]
		public int DonationId { get; set; }

		/// <summary>
		/// Has no DataMember, so it is outside the data contract. It stays null until
		/// InitCheckoutStructure runs.
		/// </summary>
		public List<CheckoutField> CheckoutStructure { get; set; }

		/// <summary>
		/// Tips are switched off throughout. DefaultTip is 0, Tips is null, and the three tip
		/// handlers below do nothing.
		/// </summary>
		public int DefaultTip
		{
			get
			{
				return 0;
			}
		}

		public List<int> Tips
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Commission and DonationId are not set here. DonationId stays 0 unless it is assigned
		/// later, and GetPaymentModel passes it on as is.
		/// </summary>
		public MakePaymentCard(int id, long version, string previewText, int sectionId, long priority, string imageUrl, decimal paymentPriceSuggest, List<MakePaymentCard.PaymentPurpose> paymentPurposes, string paymentPurposeText) : base(id, version, previewText, sectionId, priority, imageUrl)
		{
			this.PaymentPriceSuggest = paymentPriceSuggest;
			this.PaymentPurposes = paymentPurposes;
			this.PaymentPurposeText = paymentPurposeText;
		}

		public List<PaymentMethod.Types> GetPaymentMethodsTypes()
		{
			List<PaymentMethod.Types> types = new List<PaymentMethod.Types>()
			{
				PaymentMethod.Types.BankCardApp
			};
			return types;
		}

		public decimal GetPaymentAmount()
		{
			return this.PaymentPriceSuggest;
		}

		public bool NeedToShowDot()
		{
			return false;
		}

		public BasePaymentModel GetPaymentModel()
		{
			return new DonationPaymentModel(this.DonationId, this);
		}

		public async Task<bool> ExecuteTasksAfterPayment()
		{
			// The callback passed to the status screen returns the user to the main screen.
			PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(PaymentTexts.PAYMENT_PROCESS_SUCCESS_HEADER, () => LpBackend.Instance.Frontend.ShowMainScreen(), true);
			return true;
		}

		public async Task<bool> ExecuteTasksBeforePayment()
		{
			return true;
		}

		public string GetDescription()
		{
			return this.PaymentPurposeText;
		}

		public void InitCheckoutStructure()
		{
			// The total is read from PaymentModule's current processing amount, not from
			// PaymentPriceSuggest. Call this after that amount is set; because the sum is
			// editable, the two values can differ.
			this.CheckoutStructure = new List<CheckoutField>()
			{
				new CheckoutField(CheckoutField.CheckoutFieldTypes.Total, I18N.DONATION_TOTAL, PaymentModule.Instance.PaymentProcessingModel.Amount)
			};
		}

		public bool IsSumEditable()
		{
			return true;
		}

		public bool NeedToExecuteTasksAfterPayment()
		{
			return false;
		}

		public void OnTipPercentChanged(int percent)
		{
		}

		public void TipPercentDecreaseClick(ref string text)
		{
		}

		public void TipPercentIncreaseClick(ref string text)
		{
		}

		[DataContract]
		[Serializable]
		public class PaymentPurpose : ILpSelectable
		{
			[DataMember]
			public int Id { get; set; }

			[DataMember]
			public string Text { get; set; }

			public PaymentPurpose(int id, string text)
			{
				this.Id = id;
				this.Text = text;
			}

			public int GetId()
			{
				return this.Id;
			}

			public string GetTitle()
			{
				return this.Text;
			}
		}
	}
}
