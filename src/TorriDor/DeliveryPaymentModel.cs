using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;

namespace TorriDor
{
	/// <summary>
	/// Модель оплаты заказа доставки по старому меню (add-delivery-order): номер заказа с сервера и сумма корзины
	/// </summary>
	public class DeliveryPaymentModel : BasePaymentModel
	{
		private readonly int _deliveryOrderId;

		/// <summary> Номер заказа приходит в ответе add-delivery-order, уже после создания модели </summary>
		public int DeliveryOrderId => (PaymentModule.Instance.PaymentObject as DeliveryPaymentItem)?.OrderId ?? _deliveryOrderId;

		/// <summary>
		/// The amount is fixed here, while the commission is not.
		/// </summary>
		public DeliveryPaymentModel(int deliveryOrderId, decimal amount) : base(PaymentTypes.DeliveryOrder, amount)
		{
			_deliveryOrderId = deliveryOrderId;
		}

		/// <summary>
		/// Read from the menu on each access, not stored at creation.
		/// </summary>
		public override decimal Commission => Engine.Instance.Model.Menu.Commission;

		public override string HandlerType => "DELIVERY_ORDER";

		/// <summary>
		/// Each access builds a new handler with the amount given at creation.
		/// </summary>
		public override PaymentHandler Handler => new DeliveryOrderHandler()
		{
			PurchaseAmount = Amount
		};
	}
}
