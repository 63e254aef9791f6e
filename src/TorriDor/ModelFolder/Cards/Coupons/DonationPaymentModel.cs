/*
 * Describes a donation paid from a MakePaymentCard, which supplies the suggested amount and the
 * commission. Each read of Handler builds a new DonationHandler, with the card's id as the source
 * and DonationId as the purpose.
 */
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor.ModelFolder.Cards.Coupons
{
	/// <summary>
	/// Пожертвование по карточке MakePaymentCard: цель платежа (donationId) и источник (карточка).
	/// </summary>
	public class DonationPaymentModel : BasePaymentModel
	{
		public int DonationId { get; set; }

		public MakePaymentCard Card { get; set; }

		public override decimal Commission => Card.Commission;

		public override string HandlerType => "DONATION";

		public override PaymentHandler Handler => new DonationHandler()
		{
			PurchaseAmount = Amount,
			PaymentSource = Card.Id.ToString(),
			PaymentPurposeId = DonationId
		};

		/// <summary>
		/// The card's PaymentPriceSuggest is read only once here to become the base amount.
		/// </summary>
		public DonationPaymentModel(int donationId, MakePaymentCard card) : base(PaymentTypes.Donation, card.PaymentPriceSuggest)
		{
			DonationId = donationId;
			Card = card;
		}
	}
}
