/*
 * Converts the raw add-delivery-order answer into three properties and tolerates absent
 * attributes.
 */
using System;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// Ответ add-delivery-order: принят ли заказ, его номер, текст результата (текст корневого элемента)
    /// </summary>
    public class AddDeliveryOrderResponse : Response
    {
        public bool Accepted { get; set; }
        public int OrderId { get; set; }
        public string ResultText { get; set; }

        public AddDeliveryOrderResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            // An absent accepted attribute gives null, which Convert.ToBoolean turns into false.
            Accepted = Convert.ToBoolean(RootElement.Attribute("accepted")?.Value);
            var orderId = RootElement.Attribute("order-id")?.Value;
            // A blank or missing order-id yields 0 instead of throwing; "42" gives 42.
            OrderId = string.IsNullOrWhiteSpace(orderId) ? 0 : Convert.ToInt32(orderId);
            ResultText = RootElement.Value;
        }
    }
}
