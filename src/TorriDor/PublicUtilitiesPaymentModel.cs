using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor
{
	/// <summary>
	/// Оплата счёта (коммунальные услуги и т.п.): лицевой счёт, сумма и техническое имя поставщика.
	/// </summary>
	public class PublicUtilitiesPaymentModel : BasePaymentModel
	{
		public Bill Bill { get; set; }

		public override decimal Commission => Bill.Commission;

		public override string HandlerType => "PUBLIC_UTILITIES";

		/// <summary>
		/// A new handler is built on every read, from the Bill current at that moment.
		/// </summary>
		public override PaymentHandler Handler => new PublicUtilitiesHandler()
		{
			PersonalAccount = Bill.BillNumber,
			PurchaseAmount = Amount,
			TechName = Bill.TechName
		};

		/// <summary>
		/// The bill must not be null, since its amount is read for the base call before Bill is
		/// assigned.
		/// </summary>
		public PublicUtilitiesPaymentModel(Bill bill) : base(PaymentTypes.PublicUtilities, bill.GetPaymentAmount())
		{
			Bill = bill;
		}
	}
}
