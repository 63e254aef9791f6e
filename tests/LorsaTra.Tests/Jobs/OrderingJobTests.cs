/*
 * These tests drive ordering from the main screen's "Order ahead" card and check the orders the
 * server records. OrderAndPay runs the full digital-ordering flow up to payment, and the server's
 * PaymentsSucceed flag, set before the phone starts, decides whether the gateway pays.
 * DeliveryServer removes the card's digital-ordering module so that the same card opens the
 * delivery menu instead. MuffinToDeliveryCheckout then walks that menu to the delivery checkout.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using LpServer;
using Xunit;
using static LorsaTra.Tests.Jobs.JobScreens;

namespace LorsaTra.Tests.Jobs
{
    /// <summary>Digital ordering from the main screen's menu card: process and outlet, menu, cart, checkout, payment.</summary>
    [Collection("Device")]
    public class OrderingJobTests
    {
        // main screen -> menu card -> the outlet on the map -> menu; a cappuccino with oat milk and an espresso in the cart; checkout with a new card
        static string OrderAndPay(Device.RemotePhone phone, bool gatewayPays)
        {
            // The flag is set under the state lock and before Start, so it is already in place
            // when the order is paid.
            lock (phone.Server.State) phone.Server.State.PaymentsSucceed = gatewayPays;
            phone.Start();
            string s = phone.Run("tap negative");
            s = phone.Run("tap main_screen_list " + Item(s, "Order ahead"));
            // The map screen must list the Tverskaya outlet as tappable before the map container
            // is tapped to choose it.
            Assert.Contains("\"LorsaTra on Tverskaya\" [tap]", s);
            phone.Run("tap deliveryProcessInitialFragmentMapContainer");
            s = phone.Run("tap bottomButton");
            Assert.Contains("DigitalOrderingMainActivity", s);
            s = phone.Run("tap rvMainMenu " + Item(s, "Coffee"));
            phone.Run("tap sectionRecyclerView " + Item(s, "Cappuccino"));
            phone.Run("tap do_header_group_modifier_id");
            // Modifier 0 of the opened group is the option that later shows in the cart as "Oat
            // milk".
            phone.Run("tap modifier_text 0");
            s = phone.Run("tap bottom_control_panel");
            phone.Run("tap sectionRecyclerView " + Item(s, "Espresso"));
            phone.Run("tap bottom_control_panel");
            s = phone.Run("tap cart_bar");
            Assert.Contains("cartItemModifier \"Oat milk\"", s);
            phone.Run("tap bottomPanel");
            phone.Run("tap PaymentChoose");
            phone.Run("tap cell_add_new_payment");
            phone.Run("type input_card_number 4111111111111111");
            phone.Run("type input_card_data 12/30");
            phone.Run("type input_card_cvv 123");
            s = phone.Run("tap Bottom_Button_Fragment");
            // The button text is read from the data, so this check also pins the total at 280.00.
            Assert.Contains("Pay 280.00 RUB", s); // the data has the text of PAY
            // The returned screen is what the phone shows after paying, either the failure text or
            // the next step.
            return phone.Run("tap BottomButton");
        }

        [Fact]
        public void Checkout_CreatesTheOrderOnTheServer_WithTheMenuSubtotal_AndLeavesItUnpaid()
        {
            using var phone = new Device.RemotePhone();
            string s = OrderAndPay(phone, false);
            Assert.Contains("The payment was not made", s);
            Order order = phone.Server.State.Orders.Values.Single();
            // 150 + 40 + 90 = 280, the same 280.00 RUB that the pay button showed.
            Assert.Equal(150 + 40 + 90, order.Total);
            // Item ids are sorted before comparing, so the order in which the server stores the
            // two items does not matter.
            Assert.Equal(new[] { "1", "2" }, order.Items.Select(i => (string)i["id"]).OrderBy(id => id));
            Assert.False(order.Paid);
            Assert.Equal("ACCEPTED", order.Status);
        }

        [Fact]
        public void Payment_WhenTheGatewayPays_PaysTheOrder_AndTheMainScreenShowsItsStatus()
        {
            using var phone = new Device.RemotePhone();
            OrderAndPay(phone, true);
            Order order = phone.Server.State.Orders.Values.Single();
            // Paid and READY are checked together through Until, and the last argument is passed
            // to it as well.
            Assert.True(Until(phone.Server.State, () => order.Paid && order.Status == "READY", 15000));
            phone.Run("wait 1000");
            phone.Run("tap bottomButton");
            string s = phone.Run("screen");
            Assert.Contains("\"READY\\n", s);
            // The main screen has a row titled with the order's own id, and tapping it opens that
            // order's details.
            s = phone.Run("tap main_screen_list " + Item(s, "Order number header pick up #" + order.Id));
            Assert.Contains("DigitalOrderingOrderInfoActivity", s);
            Assert.Contains("Modifiers TextView \"Oat milk\"", s);
            Assert.Contains("TotalValue TextView \"280.00 RUB\"", s);
        }

        // the same menu card without the digital-ordering module opens the delivery menu (sync-menu)
        static Server DeliveryServer()
        {
            // Every call loads lp-data.xml from the test output folder into a new server, so
            // changes to card 30 stay within one test.
            var server = new Server(Path.Combine(AppContext.BaseDirectory, "lp-data.xml"));
            server.State.Card(30).Element("digital-ordering-module").Remove();
            return server;
        }

        // main screen -> the delivery menu -> a muffin in the cart -> the delivery checkout
        static void MuffinToDeliveryCheckout(Device.RemotePhone phone, string main)
        {
            // main is the main screen text that the caller already has, and Item picks the "Order
            // ahead" row from it.
            string s = phone.Run("tap main_screen_list " + Item(main, "Order ahead"));
            Assert.Contains("Delivery.CategoryActivity", s);
            phone.Run("tap sectionRecyclerView " + Item(s, "Muffin"));
            phone.Run("tap items_add_to_cart_container");
            // Back leaves the item screen so that the cart bar can be tapped.
            phone.Run("back");
            phone.Run("tap cart_bar");
            phone.Run("tap bottomPanel");
        }

        [Fact]
        public void Delivery_MenuCardWithoutTheModule_SendsTheCartAsADeliveryOrder()
        {
            using var server = DeliveryServer();
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            MuffinToDeliveryCheckout(phone, phone.Run("tap negative"));
            phone.Run("type formEditText Tverskaya 5");
            string s = phone.Run("tap BottomButton");
            // The confirm dialog adds the 50 RUB delivery fee to the cart, giving 230 RUB.
            Assert.Contains("Delivery 50 RUB. Order for 230 RUB?", s);
            phone.Run("tap positive");
            Order order = server.State.Orders.Values.Single();
            Assert.Equal("DELIVERY", order.ProcessType);
            // 180 + 50 = 230, the same total that the dialog showed.
            Assert.Equal(180 + 50, order.Total);
            Assert.Equal("CACHE_COURIER", order.PaymentType); // the only method offered, shown on the checkout
        }

        [Fact]
        public void Delivery_ZipCodeOfTheDeliveryArea_IsTakenOnTheNextOrder()
        {
            using var server = DeliveryServer();
            var menu = server.State.Data.Element("menu");
            // The added zip question has priority 2 and so comes second on the form, which is why
            // it is typed as formEditText#1.
            menu.Element("delivery-questions").Add(XElement.Parse("<question id='302' type='edit-text' priority='2' meta='zip'><value-to-show>Zip</value-to-show></question>"));
            menu.Add(XElement.Parse("<zip-codes><zip-code value='101000'/></zip-codes>"));
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            string main = phone.Run("tap negative");
            // The loop reuses the main screen text from the first start, so the "Order ahead" row
            // must keep its position for the second order.
            for (int order = 0; order < 2; order++)
            {
                MuffinToDeliveryCheckout(phone, main);
                phone.Run("type formEditText Tverskaya 5"); // the second time the saved answers are filled in
                phone.Run("type formEditText#1 101000");
                Assert.Contains("Order for 230 RUB?", phone.Run("tap BottomButton"));
                phone.Run("tap positive");
                // Done closes the confirmation screen so that the next round starts from the main
                // screen again.
                phone.Run("tap \"Done\"");
            }
            // Two orders show that the zip 101000 was accepted both times.
            Assert.Equal(2, server.State.Orders.Count);
        }
    }
}
