/*
 * Pays for the digital order currently held by DOEngine, with zero commission. Each read of
 * Handler builds a new DOHandler from that current order's id, outlet, region and process type.
 * CurrentOrder must therefore be set before Handler is read.
 */
using BackendLibrary;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor
{
	/// <summary>
	/// Модель оплаты цифрового заказа: оплачивается текущий заказ DOEngine после "checkout"
	/// </summary>
	public class DOPaymentModel : BasePaymentModel
	{
		public DOPaymentModel(decimal amount) : base(PaymentTypes.DigitalOrdering, amount)
		{
		}

		public override decimal Commission => 0;

		public override string HandlerType => "DIGITAL_ORDERING";

		public override PaymentHandler Handler
		{
			get
			{
				var order = LpBackend.Instance.DOEngine.CurrentOrder;
				return new DOHandler()
				{
					PurchaseAmount = Amount,
					OrderId = order.OrderId,
					OutletId = order.OutletId,
					DistrictId = order.SelectedRegionId,
					Type = order.Process.Type
				};
			}
		}
	}
}
