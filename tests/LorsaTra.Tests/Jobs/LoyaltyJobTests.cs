using System;
using System.Collections.Generic;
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
    /// <summary>Cards, bonus card, presents, promo codes and the question to rate the app, driven on the text device from the first start.</summary>
    [Collection("Device")]
    public class LoyaltyJobTests
    {
        /// <summary>
        /// Capping section 2 at two main-screen cards is what pushes the breakfast offer off the
        /// main screen, so the test can check both that it is absent there and that it can be
        /// reached through moreButton.
        /// </summary>
        [Fact]
        public void Cards_SectionsOnTheMainScreen_OfferAndCallCardsOpenTheirScreens()
        {
            // two offers on the main screen, the others behind the section's "more" button
            using var server = ServerWith(data => data.Element("sections").Elements("section").Single(e => (string)e.Attribute("id") == "2").SetAttributeValue("main-screen-cards-max-count", 2));
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            Assert.Contains("sectionHeaderTextView \"Offers\", moreButton", main);
            Assert.Contains("sectionHeaderTextView \"Presents\"", main);
            Assert.Contains("\"Free coffee\"", main);
            Assert.DoesNotContain("Breakfast until 11:00", main);
            string section = phone.Run("tap moreButton");
            Assert.Contains("FullSectionActivity", section);
            // Item reads the index from the section screen captured before any tap, and the same
            // string is reused after going back, so the list must keep its order between visits.
            string s = phone.Run("tap full_section_container " + Item(section, "Breakfast until 11:00"));
            Assert.Contains("CardActivity", s);
            Assert.Contains("Porridge and coffee for 199 RUB every morning.", s);
            // Going back returns to the full section list, which the next lookup by the old screen
            // depends on.
            phone.Run("back");
            s = phone.Run("tap full_section_container " + Item(section, "Call us"));
            Assert.Contains("MultiBrandListActivity", s);
            Assert.Contains("Call the coffee house", s);
            // The printed intent uses the DIAL action, so the app hands the number to the system
            // dialer rather than placing the call.
            s = phone.Run("tap multi_item_card_button 1");
            Assert.Contains("act=android.intent.action.DIAL dat=tel:+70000000000", s);
        }

        [Fact]
        public void BonusCard_ValidatedWithASum_ServerAddsFivePercentAsPoints()
        {
            // Removing the messages keeps any server message from appearing over the screens this
            // test reads after the card is used.
            using var server = ServerWith(data => data.Element("messages").Remove());
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            // The sum is typed digit by digit on the app's own keypad. A sum of 200 RUB at 5%
            // gives 10 points, so 150 starting points become 160.
            phone.Run("tap main_screen_list " + Item(main, "Bonus card: 5% of each purchase as points"));
            phone.Run("tap small_keyboard_number_2");
            phone.Run("tap small_keyboard_number_0");
            phone.Run("tap small_keyboard_number_0");
            string s = phone.Run("tap small_keyboard_number_accept");
            Assert.Contains("LoyaltyValidationCardActivity", s);
            Assert.Contains("sum_value TextView \"200.00 RUB\"", s);
            // The accept key being gone shows that the screen left sum entry for the validation
            // card.
            Assert.DoesNotContain("small_keyboard_number_accept", s);
            s = phone.Run("tap button");
            Assert.Contains("MainScreenActivity", s);
            Client client = phone.Server.State.Clients.Values.Single();
            // The app reports the validation after its screen has already returned, so the points
            // are polled instead of read once.
            Assert.True(Until(phone.Server.State, () => client.Points == 160));
            Assert.Contains("nav_drawer_points TextView \"160", phone.Run("tap toolbar"));
        }

        /// <summary>
        /// Cheesecake costs 300 and Free coffee costs 100 against 150 starting points. The first is
        /// refused with a dialog, and the second leaves 50.
        /// </summary>
        [Fact]
        public void Presents_FreeCoffeeTakes100Points_CheesecakeIsRefused()
        {
            using var server = ServerWith(data => data.Element("messages").Remove());
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            phone.Run("tap main_screen_list " + Item(main, "Cheesecake"));
            string s = phone.Run("tap bottom_control_panel");
            Assert.Contains("Not enough points 300", s);
            // The positive tap dismisses the refusal, and back leaves the card, so the main
            // screen's captured indexes still apply.
            phone.Run("tap positive");
            phone.Run("back");
            phone.Run("tap main_screen_list " + Item(main, "Free coffee"));
            s = phone.Run("tap bottom_control_panel");
            Assert.Contains("Get present 100", s);
            // Using a present takes two confirmations: the get-present dialog, then a second panel
            // tap and its dialog, after which the app returns to the main screen without the used
            // present.
            phone.Run("tap positive");
            phone.Run("tap bottom_control_panel");
            s = phone.Run("tap positive");
            Assert.Contains("MainScreenActivity", s);
            Assert.DoesNotContain("Free coffee", s);
            Client client = phone.Server.State.Clients.Values.Single();
            Assert.True(Until(phone.Server.State, () => client.Points == 50 && client.UsedPresents.Contains(10)));
            // Only the coffee's id may be recorded, so the refused cheesecake left no trace on the
            // server.
            Assert.DoesNotContain(11, client.UsedPresents);
            Assert.Contains("nav_drawer_points TextView \"50", phone.Run("tap toolbar"));
        }

        [Fact]
        public void PresentHint_ShowsOnAPresentTheClientCanAfford_UntilAPresentIsUsed()
        {
            // The added hint supplies the header and text the dialog must show. Raising the start
            // points to 500 makes the free coffee affordable, so its card opens with the hint.
            using var server = ServerWith(data =>
            {
                data.Element("partner-info").Add(new XElement("hints", new XElement("hint", new XAttribute("type", 3),
                    new XElement("header", "How to get a present"), new XElement("text", "Show this screen at the counter"))));
                data.Element("points").SetAttributeValue("start", 500);
                data.Element("messages").Remove();
            });
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            string s = phone.Run("tap main_screen_list " + Item(main, "Free coffee"));
            Assert.Contains("dialog AlertDialog \"How to get a present\"", s);
            Assert.Contains("Show this screen at the counter", s);
            // the free coffee used, the cheesecake (300 of the 400 points left) comes without the hint
            phone.Run("tap positive");
            phone.Run("tap bottom_control_panel");
            phone.Run("tap positive");
            phone.Run("tap bottom_control_panel");
            phone.Run("tap positive");
            // ValidatedAPresent turns true once the server has the use.
            Assert.True(Until(server.State, () => server.State.Clients.Values.Single().ValidatedAPresent));
            // The short wait lets the app take in the server's answer before the old main-screen
            // index is tapped.
            phone.Run("wait 500");
            s = phone.Run("tap main_screen_list " + Item(main, "Cheesecake"));
            Assert.Contains("A slice of cheesecake for 300 points.", s);
            Assert.DoesNotContain("How to get a present", s);
        }

        [Fact]
        public void PromoCodes_WrongCodeIsRetried_RightCodeAdds50Points()
        {
            // No server is passed and Begin is not used, so the first start's promo code question
            // stays open for the test to answer yes.
            using var phone = new Device.RemotePhone();
            string s = phone.Start();
            Assert.Contains("Do you have a promo code?", s);
            phone.Run("tap positive");
            phone.Run("type messageDialogEditText 111");
            // The unknown code 111 brings an error dialog. Tapping negative there gives up and
            // lands on the main screen.
            s = phone.Run("tap positive");
            Assert.Contains("Promo code 111 is not known", s);
            string main = phone.Run("tap negative");
            Assert.Contains("MainScreenActivity", main);
            // The main-screen item opens the same question again, so a code can be entered a
            // second time.
            phone.Run("tap main_screen_list " + Item(main, "Enter a promo code"));
            phone.Run("tap positive");
            phone.Run("type messageDialogEditText 12345");
            phone.Run("tap positive");
            Client client = phone.Server.State.Clients.Values.Single();
            // The 150 starting points plus the code's 50 give 200, and the server must also record
            // the code as used.
            Assert.True(Until(phone.Server.State, () => client.Points == 200 && client.UsedPromoCodes.Contains("12345")));
            // The confirmation comes after the server replies, so it is read from a later screen
            // rather than from the tap's own output.
            Assert.Contains("Promo code 12345: +50", phone.Run("wait 500"));
            phone.Run("tap positive");
        }

        [Fact]
        public void QrCodeCard_Tapped_ShowsItsCodeWithItsText()
        {
            // The coupon is added to section 2 with a qr-code element. The device prints a QR
            // image view with its encoded text, so the test can compare that text directly.
            using var server = ServerWith(data => data.Element("cards").Add(XElement.Parse(
                "<coupon type='show-qr-code' card-id='25' version='1' section-id='2' image-url-part='qr25'><priority value='6'/><previewtext>Your member code</previewtext>" +
                "<text>Show this code to the barista</text><qr-code>MEMBER-25-0001</qr-code></coupon>")));
            using var phone = new Device.RemotePhone(server);
            string s = phone.Run("tap main_screen_list " + Item(Begin(phone), "Your member code"));
            Assert.Contains("CardActivity", s);
            Assert.Contains("short_description_text_view TextView \"Show this code to the barista\"", s);
            Assert.Contains("ImageView qr \"MEMBER-25-0001\"", s);
            // On this card the bottom panel closes it and goes back to the main screen.
            Assert.Contains("MainScreenActivity", phone.Run("tap bottom_control_panel"));
        }

        [Fact]
        public void RateTheApp_OnceACardIsValidated_AskedAfterAUsedPresent_AndOpensTheMarket()
        {
            // with this partner id the app skips its one-hour wait after the install; without a sum to enter the bonus card validates at once
            using var server = ServerWith(data =>
            {
                data.Element("features").Add(new XElement("feature", new XAttribute("name", "no-sum-enter-on-bc")));
                data.Element("messages").Remove();
            });
            using var phone = new Device.RemotePhone(server, new Dictionary<string, string> { ["LP_PARTNER_ID"] = "1579" });
            string main = Begin(phone);
            // The card must be validated on the server before the present is used, since the
            // question depends on a validated card.
            phone.Run("tap main_screen_list " + Item(main, "Bonus card: 5% of each purchase as points"));
            phone.Run("tap button");
            Assert.True(Until(server.State, () => server.State.Clients.Values.Single().ValidatedACard));
            phone.Run("tap main_screen_list " + Item(main, "Free coffee"));
            phone.Run("tap bottom_control_panel");
            phone.Run("tap positive");
            phone.Run("tap bottom_control_panel");
            // On the second confirmation of the present, the rating question comes instead of the
            // return to the main screen.
            string s = phone.Run("tap positive");
            Assert.Contains("Please leave comment in app store", s);
            Assert.Contains("dat=market://details?id=com.syvetor.partner.lorsatra", phone.Run("tap positive"));
        }

        [Fact]
        public void ServerMessages_ComeAfterTheFirstCardUse_TheFeedbackFormReachesTheServerWithThatUse()
        {
            // without a sum to enter the bonus card validates at once
            using var server = ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "no-sum-enter-on-bc"))));
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            // There is no dialog at the start, because server messages only come after the first
            // card use.
            Assert.DoesNotContain("-- dialog", main);
            phone.Run("tap main_screen_list " + Item(main, "Bonus card: 5% of each purchase as points"));
            phone.Run("tap button");
            Client client = server.State.Clients.Values.Single();
            // GotDataMessages becomes true on the server once the app has fetched its messages
            // after the validation.
            Assert.True(Until(server.State, () => client.GotDataMessages));
            string s = phone.Run("wait 500");
            // The message grants 20 points, shown on its panel. The 150 starting points plus these
            // 20 give the 170 checked at the end.
            Assert.Contains("points_value TextView \"+20 \"", s);
            Assert.Contains("A welcome gift for your first visit", s);
            // Tapping the points panel and declining its dialog leads to the service feedback
            // form.
            phone.Run("tap points_panel");
            Assert.Contains("How was our service?", phone.Run("tap negative"));
            phone.Run("tap ratingStar5text");
            phone.Run("tap ok_button");
            // The feedback must carry the client coupon id of the first card use, which ties the
            // rating to that visit. Requiring a value above 0 keeps an unset id from matching an
            // unset FirstUseClientCouponId.
            Assert.True(Until(server.State, () => client.Feedbacks.Any(f => f.Type == "service" && f.Grade == 5 && f.ClientCouponId > 0 && f.ClientCouponId == client.FirstUseClientCouponId)));
            // By this point the message's 20 points are already on the client, so no polling is
            // needed.
            Assert.Equal(170, client.Points);
        }
    }
}
