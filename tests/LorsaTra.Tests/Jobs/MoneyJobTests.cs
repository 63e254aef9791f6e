using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LpServer;
using Xunit;
using static LorsaTra.Tests.Jobs.JobScreens;

namespace LorsaTra.Tests.Jobs
{
    /// <summary>Gift certificates, bills and donations paid through the payment-processing stand-in (gate STUB), driven on the text device.</summary>
    [Collection("Device")]
    public class MoneyJobTests
    {
        // on the checkout screen: a new bank card (saved on the payment server) becomes the payment method
        static string AddCard(Device.RemotePhone phone)
        {
            phone.Run("tap PaymentChoose");
            phone.Run("tap cell_add_new_payment");
            // The last four digits, 1111, are what later screens print for the saved card.
            phone.Run("type input_card_number 4111 1111 1111 1111");
            // The expiry is entered as month and year separated by a slash.
            phone.Run("type input_card_data 12/30");
            phone.Run("type input_card_cvv 123");
            return phone.Run("tap Bottom_Button_Fragment");
        }

        [Fact]
        public void GiftCertificates_FetchedAfterSync_UserPicksOneAndPays_UnpaidByDefault()
        {
            using var phone = new Device.RemotePhone();
            phone.Start();
            // Declining the first start's promo code question goes straight to the main screen.
            string main = phone.Run("tap negative");
            // The certificates must already have been fetched during the first sync, before the
            // user opens them.
            lock (phone.Server.State) Assert.True(phone.Server.State.Clients.Values.Single().GotGiftCertificates);
            string s = phone.Run("tap main_screen_list " + Item(main, "Gift certificates"));
            Assert.Contains("GiftCertificateActivity", s);
            phone.Run("tap certificate_image");
            s = phone.Run("tap item_container");
            Assert.Contains("GiftCertificateChekoutActivity", s);
            Assert.Contains("name TextView \"Certificate 1000\"", s);
            AddCard(phone);
            // The recipient field is filled before paying.
            phone.Run("type post_installation_info_gift_card_number friend@example.com");
            s = phone.Run("tap BottomButton");
            // Payments fail by default, yet the server still records the attempt, at the
            // certificate's 1000.
            Assert.Contains("The payment was not made", s);
            phone.Run("tap positive");
            lock (phone.Server.State) Assert.Equal(1000m, phone.Server.State.Payments.Values.Single().Amount);
        }

        [Fact]
        public void Bills_ListedFromTheServer_UnpaidUntilPaymentsSucceed_ThenTheBillIsGone()
        {
            using var phone = new Device.RemotePhone();
            phone.Start();
            string main = phone.Run("tap negative");
            string s = phone.Run("tap main_screen_list " + Item(main, "Pay your bills"));
            Assert.Contains("bill_name \"Rent, December\"", s);
            s = phone.Run("tap cards_view 1");
            Assert.Contains("BillNumber TextView \"A-1\"", s);
            s = phone.Run("tap NavigationButtons");
            Assert.Contains("BillingCheckoutActivity", s);
            AddCard(phone);
            s = phone.Run("tap BottomButton");
            Assert.Contains("The payment was not made", s);
            phone.Run("tap positive");
            // From here on the payment server accepts payments.
            lock (phone.Server.State) phone.Server.State.PaymentsSucceed = true;
            phone.Run("wait 2000"); // the pay button takes one tap in 2 s
            phone.Run("tap BottomButton");
            s = phone.Run("wait 500");
            // Paid 500.00 is the bill's amount, confirmed once the retried payment goes through.
            Assert.Contains("Paid 500.00", s);
            s = phone.Run("tap Navigation_Buttons");
            Assert.Contains("MainScreenActivity", s);
            // Reopening the bills list shows that the paid bill is no longer listed.
            s = phone.Run("tap main_screen_list " + Item(main, "Pay your bills"));
            Assert.Contains("BillsListActivity", s);
            Assert.DoesNotContain("Rent, December", s);
        }

        [Fact]
        public void Donation_PurposeAndSum_PaidWithANewCard_UnpaidByDefault()
        {
            using var phone = new Device.RemotePhone();
            phone.Start();
            string main = phone.Run("tap negative");
            string s = phone.Run("tap main_screen_list " + Item(main, "Support the animal shelter"));
            // Next stays disabled until a purpose is chosen.
            Assert.Contains("positive Button \"Next\" (disabled)", s);
            phone.Run("tap " + View(s, "Food"));
            s = phone.Run("tap positive");
            // The sum keypad starts at 100, and accepting it unchanged leads to the amount later
            // checked on the server.
            Assert.Contains("number_input_line_edit TextView \"100\"", s);
            s = phone.Run("tap small_keyboard_number_accept");
            Assert.Contains("DonationChekoutActivity", s);
            AddCard(phone);
            s = phone.Run("tap BottomButton");
            Assert.Contains("The payment was not made", s);
            phone.Run("tap positive");
            lock (phone.Server.State)
            {
                // Single also asserts that only the one failed attempt was recorded.
                Payment payment = phone.Server.State.Payments.Values.Single();
                Assert.Equal(100m, payment.Amount);
                Assert.Equal("DONATION", payment.Handler);
            }
        }

        [Fact]
        public void NewCard_ExpiryWithTheMonthErased_KeepsTheScreenWithSaveDisabled()
        {
            using var phone = new Device.RemotePhone();
            phone.Start();
            string main = phone.Run("tap negative");
            string s = phone.Run("tap main_screen_list " + Item(main, "Support the animal shelter"));
            phone.Run("tap " + View(s, "Food"));
            phone.Run("tap positive");
            phone.Run("tap small_keyboard_number_accept");
            phone.Run("tap PaymentChoose");
            phone.Run("tap cell_add_new_payment");
            phone.Run("type input_card_number 4111 1111 1111 1111");
            // Typing /30 leaves the month empty. The form shows no error, and saving stays
            // disabled.
            s = phone.Run("type input_card_data /30");
            Assert.DoesNotContain("-- error", s);
            Assert.Contains("Bottom_Button_Fragment BottomButton [tap] (disabled)", s);
        }

        [Fact]
        public void PaymentMethod_KeptAcrossARestart_TheCardIsPreselectedAndPaysAgain()
        {
            using var server = ServerWith(data => { });
            // A fresh temporary directory holds the app data shared by both phones, and it is
            // deleted in finally even if an assert fails.
            string dir = Path.Combine(Path.GetTempPath(), "lorsatra-restart-" + Guid.NewGuid().ToString("N"));
            // Donate returns the checkout screen captured before paying, which is where the
            // preselected method is printed.
            string Donate(Device.RemotePhone phone, bool newCard)
            {
                string s = phone.Run("tap main_screen_list " + Item(Begin(phone), "Support the animal shelter"));
                phone.Run("tap " + View(s, "Food"));
                phone.Run("tap positive");
                s = phone.Run("tap small_keyboard_number_accept");
                if (newCard) AddCard(phone);
                phone.Run("tap BottomButton");
                return s;
            }
            try
            {
                // The first phone is disposed before the second starts on the same directory,
                // which acts as a restart of the app.
                using (var first = new Device.RemotePhone(server, dataDir: dir)) Donate(first, true);
                using var second = new Device.RemotePhone(server, dataDir: dir);
                Assert.Contains("PaymentChoose TextView \"Card •••• 1111\"", Donate(second, false));
                // There are two payments: the first made with the new card, and the second with
                // the card kept across the restart.
                lock (server.State) Assert.Equal(2, server.State.Payments.Count);
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void BankCards_SavedByOneClient_AreNotOfferedToAnother()
        {
            using var server = ServerWith(data => { });
            string Checkout(Device.RemotePhone phone)
            {
                string main = Begin(phone);
                string s = phone.Run("tap main_screen_list " + Item(main, "Support the animal shelter"));
                phone.Run("tap " + View(s, "Food"));
                phone.Run("tap positive");
                phone.Run("tap small_keyboard_number_accept");
                // Checkout returns the screen listing the payment methods.
                return phone.Run("tap PaymentChoose");
            }
            using (var first = new Device.RemotePhone(server))
            {
                Checkout(first);
                // Back closes the list, because AddCard opens it again itself.
                first.Run("back");
                AddCard(first);
                // The card is saved on the server for the first client. Single holds because only
                // this phone has registered so far.
                Assert.True(Until(server.State, () => server.State.Clients.Values.Single().BankCards.Count == 1));
            }
            using var second = new Device.RemotePhone(server);
            // The second phone registers as another client, so its list must offer only adding a
            // card, with no 1111.
            string dialog = Checkout(second);
            Assert.Contains("cell_add_new_payment", dialog);
            Assert.DoesNotContain("1111", dialog);
        }
    }
}
