/*
 * Payment model for an NV service order: it takes the amount and fee percent from the wrapped item
 * and builds an NvServiceOrderHandler on demand.
 */
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor.Modules.Billing
{
	public class NvServicePaymentModel : BasePaymentModel
	{
		public NvServicePaymentItem Item
		{
			get;
			set;
		}

		public override decimal Commission
		{
			get
			{
				return this.Item.FeePercent;
			}
		}

		public override string HandlerType
		{
			get
			{
				return "NV_SERVICE_ORDER";
			}
		}

		public override PaymentHandler Handler
		{
			get
			{
				// Builds a new handler on every get, from the base Amount and the item's current
				// fields.
				NvServiceOrderHandler handler = new NvServiceOrderHandler()
				{
					PurchaseAmount = base.Amount,
					TechName = this.Item.TechName,
					OrderId = this.Item.DeliveryOrderId,
					AccountNumber = this.Item.AccountNumber
				};
				return handler;
			}
		}

		/// <summary>
		/// item must not be null, since item.Amount is read before Item is assigned. The amount is
		/// fixed at construction.
		/// </summary>
		public NvServicePaymentModel(NvServicePaymentItem item) : base(BasePaymentModel.PaymentTypes.NvServiceOrder, item.Amount)
		{
			this.Item = item;
		}
	}
}
