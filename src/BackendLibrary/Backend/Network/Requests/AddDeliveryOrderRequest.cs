/*
 * Builds the add-delivery-order request from the menu in the model. The header holds the menu
 * version, pick-up or delivery, the current payment method's type string and the total. It is
 * followed by one item element per cart item with id, count and price, and then the delivery form
 * answers.
 */
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using TorriDor;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// Заказ доставки по меню (Model.Menu): тип заказа, способ оплаты, позиции корзины и ответы на вопросы формы доставки
    /// </summary>
    public class AddDeliveryOrderRequest : Request
    {
        public AddDeliveryOrderRequest() : base("add-delivery-order")
        {
        }

        public override void Generate()
        {
            var menu = Engine.Instance.Model.Menu;

            StartRequest();

            Writer.WriteAttributeString("menu-version", menu.Version.ToString(CultureInfo.InvariantCulture));
            // Every delivery type other than PickUp is sent as delivery.
            Writer.WriteAttributeString("delivery-type", menu.Type == Menu.DeliveryType.PickUp ? "pick-up" : "delivery");
            Writer.WriteAttributeString("payment-type", PaymentModule.Instance.GetCurrentPaymentMethod().PaymentTypeStr);
            // Invariant culture keeps the number format independent of the device locale.
            Writer.WriteAttributeString("total", menu.TotalPrice().ToString(CultureInfo.InvariantCulture));

            // The items element is written even for an empty cart, and then it has no children.
            Writer.WriteStartElement("items");
            foreach (var item in menu.GetCartItems())
            {
                Writer.WriteStartElement("item");
                Writer.WriteAttributeString("id", item.Id.ToString(CultureInfo.InvariantCulture));
                Writer.WriteAttributeString("count", item.OrderCount.ToString(CultureInfo.InvariantCulture));
                Writer.WriteAttributeString("price", item.GetPrice().ToString(CultureInfo.InvariantCulture));
                Writer.WriteEndElement();
            }
            Writer.WriteEndElement();

            Writer.WriteStartElement("entered-answers");
            // The answers go inside entered-answers and are written by the shared WriteQuestions
            // helper.
            Writer.WriteQuestions(menu.GetDeliveryQuestions());
            Writer.WriteEndElement();

            EndRequest();
        }
    }
}
