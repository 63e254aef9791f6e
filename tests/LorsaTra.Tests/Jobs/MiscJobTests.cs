using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LpServer;
using Xunit;
using static LorsaTra.Tests.Jobs.JobScreens;

namespace LorsaTra.Tests.Jobs
{
    /// <summary>Invite a friend, an open-url card with a personal token, a trigger open-url card, a Tripadvisor review's like, an outlet's phone link on the map, the digital code of the bonus card's QR code, the settings (city, language, push), driven on the text device from the first start.</summary>
    [Collection("Device")]
    public class MiscJobTests
    {
        /// <summary>
        /// Single fails the test if more than one client registered. The lock serialises the read
        /// with the server's own updates of the state.
        /// </summary>
        static Client TheClient(Server server) { lock (server.State) return server.State.Clients.Values.Single(); }

        // the drawer's settings row (the one with the icon "F")
        static string OpenSettings(Device.RemotePhone phone)
        {
            string s = phone.Run("tap toolbar");
            // The number of row texts printed before the F icon is the settings row's index. For
            // example, two earlier rows give a tap on sidebar_row_text 2.
            return phone.Run("tap sidebar_row_text " + Regex.Matches(s.Substring(0, s.IndexOf("sidebar_row_icon TextView \"F\"")), "sidebar_row_text").Count);
        }

        [Fact]
        public void InviteFriend_CardOpensInviteScreen_ShowsThePromoCodeTheServerGenerated()
        {
            // The invite code and its expiry are created by the server when the share button asks
            // for them. The screen must show that same code, both as text and inside the QR link.
            using var phone = new Device.RemotePhone();
            string main = Begin(phone);
            string s = phone.Run("tap main_screen_list " + Item(main, "Invite a friend"));
            Assert.Contains("InviteFriendDescriptionActivity", s);
            Assert.Contains("Invite your friends", s);
            s = phone.Run("tap share_to_friends_button");
            Assert.Contains("InviteFriendPromoCodeActivity", s);
            Client client = TheClient(phone.Server);
            Assert.True(client.InviteCode > 0 && client.InviteCodeExpiration > State.Now);
            Assert.Contains("yourPromoCode TextView \"" + client.InviteCode + "\"", s);
            Assert.Contains("qrCodeImageView ImageView qr \"https://lorsatra.example/invite?code=" + client.InviteCode + "&from=qr\"", s);
            // shared to Odnoklassniki: the link and the wall text carry the client's code
            s = phone.Run("tap socialNetworkButton 3");
            // The link and description are URL-encoded in the printed intent, so the code is
            // matched after invite%3Fcode%3D and at the end of the encoded wall text.
            Assert.Contains("invite%3Fcode%3D" + client.InviteCode + "&description=Join%20me%20at%20LorsaTra%20Coffee%20with%20my%20promo%20code%20" + client.InviteCode, s);
        }

        [Fact]
        public void OpenUrlCardWithTokenType_OpensTheUrlWithTheServersPersonalToken()
        {
            using var phone = new Device.RemotePhone();
            string main = Begin(phone);
            string s = phone.Run("tap main_screen_list " + Item(main, "Your account"));
            Assert.Contains("WebViewActivity", s);
            // The server issues exactly one token for this client. Its value names the page, and
            // its key goes into the URL's query.
            var token = Assert.Single(TheClient(phone.Server).UrlTokens);
            Assert.Equal("client-account", token.Value);
            Assert.Contains("webv WebView url \"https://lorsatra.example/account?token=" + token.Key + "\"", s);
        }

        [Fact]
        public void TriggerOpenUrlCard_DialogStaysOnAnotherPage_ClosesOnThePageWithTheTriggerText()
        {
            // The trigger holds a regex that is matched against the page HTML, and the in-app
            // browser keeps its dialog until a page matches it.
            using var server = ServerWith(data => data.Element("cards").Add(XElement.Parse(
                "<coupon type='open-url' card-id='38' version='1' section-id='2' image-url-part='survey38' open-in-full-browser='false'><priority value='6'/>" +
                "<previewtext>Take our survey</previewtext><trigger><html-regex>Thank you for your answers</html-regex></trigger>" +
                "<open-url-button priority='1'><text>Open the survey</text><url>https://survey.example/lorsatra</url></open-url-button></coupon>")));
            using var phone = new Device.RemotePhone(server);
            Assert.Contains("webv WebView url \"https://survey.example/lorsatra\"", phone.Run("tap main_screen_list " + Item(Begin(phone), "Take our survey")));
            // The page command loads the given HTML into the web view. A page without the trigger
            // text must leave the dialog open.
            Assert.Contains("-- dialog", phone.Run("page <html><body><p>How was your coffee?</p></body></html>"));
            Assert.DoesNotContain("-- dialog", phone.Run("page <html><body><p>Thank you for your answers!</p></body></html>"));
        }

        [Fact]
        public void TripadvisorReviewCard_ReviewLeft_TheLikeReachesTheServer()
        {
            using var server = ServerWith(data => data.Element("cards").Add(XElement.Parse(
                "<coupon type='tripadvisor-review' card-id='40' version='1' section-id='2' image-url-part='trip40'><priority value='7'/>" +
                "<previewtext>Review us on Tripadvisor</previewtext><success-message>Thank you for your review!</success-message>" +
                "<link>https://www.tripadvisor.ru/UserReview-lorsatra</link></coupon>")));
            using var phone = new Device.RemotePhone(server);
            phone.Run("tap main_screen_list " + Item(Begin(phone), "Review us on Tripadvisor"));
            // A page with the writeReviewSubmitted element counts as a submitted review and brings
            // the card's success message.
            Assert.Contains("Thank you for your review!", phone.Run("page <html><body><div class=\"writeReviewSubmitted\">Thanks</div></body></html>"));
            phone.Run("tap positive");
            // Likes maps a card id to a network, and 40 is the card id given in the coupon above.
            Assert.True(Until(server.State, () => TheClient(server).Likes.TryGetValue(40, out string network) && network == "tripadvisor"));
        }

        [Fact]
        public void OutletsMap_AnOutletsPhoneLink_DialsItsNumber()
        {
            using var phone = new Device.RemotePhone();
            phone.Run("tap main_screen_list " + Item(Begin(phone), "Our coffee houses"));
            // The outlet is tapped by its printed name, then its phone number is tapped by its
            // printed text.
            phone.Run("tap \"LorsaTra on Petrovka\"");
            Assert.Contains("act=android.intent.action.DIAL dat=tel:+70000000004", phone.Run("tap \"+7 000 000-00-04\""));
        }

        [Fact]
        public void BonusCardValidation_ShowDigitalCode_ShowsTheCodeTheServerGaveForTheQrCode()
        {
            // without a sum to enter the validation screen opens with the card, and its menu has the digital code switch
            using var server = ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "no-sum-enter-on-bc"))));
            using var phone = new Device.RemotePhone(server);
            string main = Begin(phone);
            string s = phone.Run("tap main_screen_list " + Item(main, "Bonus card: 5% of each purchase as points"));
            Assert.Contains("LoyaltyValidationCardActivity", s);
            // The switch must sit in the screen's menu, so the search starts at the printed menu
            // section.
            Assert.Contains("switch_button TextView", s.Substring(s.IndexOf("-- menu")));
            phone.Run("tap switch_button");
            s = phone.Run("wait 500");
            // After the switch the server holds one digital code. Its key must be non-empty, and
            // its value is the code the screen must show.
            var code = Assert.Single(TheClient(server).DigitalCodes);
            Assert.False(string.IsNullOrEmpty(code.Key));
            Assert.Contains("digital_code TextView \"" + code.Value + "\"", s);
            Assert.Contains("Tell this code at the counter", s);
        }

        [Fact]
        public void DebugItem_WithBuildModeTest_OpensTheDebugScreen()
        {
            // Setting LP_BUILD_MODE to Test is what puts a Debug row in the drawer.
            using var phone = new Device.RemotePhone(null, new System.Collections.Generic.Dictionary<string, string> { ["LP_BUILD_MODE"] = "Test" });
            Begin(phone);
            string s = phone.Run("tap toolbar");
            // The substring ends at the Debug row's own text, which is printed after its own
            // sidebar_row_text id. The count therefore includes that row, and subtracting one
            // gives its index.
            s = phone.Run("tap sidebar_row_text " + (Regex.Matches(s.Substring(0, s.IndexOf("\"Debug\"")), "sidebar_row_text").Count - 1));
            Assert.Contains("DebugActivity", s);
            // The device prints [ ] for an unchecked switch and [x] for a checked one.
            Assert.Contains("switchMode SwitchCompat [ ] \"BuildMode test\"", s);
        }

        [Fact]
        public void ChangeCity_FromSettings_ServerMovesTheClientToTheOtherCity()
        {
            // A second city makes the first start ask the user to choose one. View finds the id of
            // the view printed with a city's name, so that view can be tapped.
            using var server = ServerWith(data => data.Element("cities").Add(new XElement("city", new XAttribute("id", 2), "Kazan")));
            using var phone = new Device.RemotePhone(server);
            string s = phone.Start();
            Assert.Contains("Choose your city", s);
            phone.Run("tap " + View(s, "Moscow"));
            s = phone.Run("tap positive");
            // The promo code question may follow the city choice, and declining it reaches the
            // main screen.
            if (s.Contains("negative Button")) s = phone.Run("tap negative");
            // The points are set on the server directly, so that after the restart the drawer
            // shows whether the same client was kept.
            lock (server.State) TheClient(server).Points = 70;
            OpenSettings(phone);
            s = phone.Run("tap change_city_container");
            Assert.Contains("Choose your city", s);
            phone.Run("tap " + View(s, "Kazan"));
            s = phone.Run("tap positive");
            Assert.Contains("Please restart app", s);
            // The move is checked before the restart. The repeat check after it shows that
            // registering again did not reset the city.
            Assert.Equal(2, TheClient(server).CityId);
            // the restart registers with the client's id: the same client and its points
            phone.Run("tap positive");
            Assert.Contains("nav_drawer_points TextView \"70", phone.Run("tap toolbar"));
            Assert.Equal(2, TheClient(server).CityId);
        }

        [Fact]
        public void ChangeLanguage_FromSettings_TheTextsComeInTheNewLanguage()
        {
            // Adding a second language makes the first start ask the user to choose one.
            using var server = ServerWith(data => data.Element("languages").Add(new XElement("language", new XAttribute("id", 2), "Русский")));
            using var phone = new Device.RemotePhone(server);
            string s = phone.Start();
            phone.Run("tap " + View(s, "English"));
            // The No promo code button on the following question shows that the texts came in
            // English.
            Assert.Contains("\"No promo code\"", phone.Run("tap positive"));
            phone.Run("tap negative");
            s = OpenSettings(phone);
            Assert.Contains("change_language_text TextView \"Change language\"", s);
            s = phone.Run("tap change_language_container");
            phone.Run("tap " + View(s, "Русский"));
            Assert.Contains("Please restart app", phone.Run("tap positive"));
            // After the restart the settings texts must come in Russian, and the server must hold
            // language 2 for the client.
            phone.Run("tap positive");
            Assert.Contains("change_language_text TextView \"Сменить язык\"", OpenSettings(phone));
            Assert.Equal(2, TheClient(server).LanguageId);
        }

        [Fact]
        public void PushSubscription_TurnedOffInSettings_StaysOff()
        {
            // This feature puts the push checkbox into the settings, printed as checked by
            // default.
            using var server = ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "unsubscribe-for-push-button"))));
            using var phone = new Device.RemotePhone(server);
            Begin(phone);
            Assert.Contains("subscribe_push_checkbox CheckBox [x]", OpenSettings(phone));
            phone.Run("tap subscribe_push_checkbox");
            // The server must record the unsubscription before back is tapped, so that reopening
            // the settings shows the stored state.
            Assert.True(Until(server.State, () => !TheClient(server).SubscriptionToPush));
            phone.Run("wait 500");
            phone.Run("back");
            Assert.Contains("subscribe_push_checkbox CheckBox [ ]", OpenSettings(phone));
        }

        [Fact]
        public void GeofenceAndPush_TheZoneReachesTheServer_APushSyncsOrIsANotification()
        {
            using var phone = new Device.RemotePhone();
            Begin(phone);
            // The geofence command simulates entering zone 1, and the server must then list that
            // zone for the client.
            Assert.DoesNotContain("no zone", phone.Run("geofence 1"));
            Assert.True(Until(phone.Server.State, () => TheClient(phone.Server).GeofenceTriggers.Contains(1)));
            // The points are raised on the server only, so the 420 in the top bar after the push
            // shows that the open app synced.
            lock (phone.Server.State) TheClient(phone.Server).Points = 420;
            phone.Run("push message=Your points have grown push_id=7");
            Assert.Contains("tv_topbar_points TextView \"420\"", phone.Run("wait 1000"));
            // With the app left by back, the next push must appear as a notification titled with
            // the app name.
            phone.Run("back");
            Assert.Contains("-- notification \"LorsaTra Coffee: Come back\"", phone.Run("push message=Come back push_id=8"));
        }

        [Fact]
        public void District_ChosenFromTheList_ServerMovesTheClientToIt()
        {
            // The chosen district's id is expected on the server as the client's CityId, which is
            // what the final check reads.
            using var server = ServerWith(data => data.Element("districts").Add(
                XElement.Parse("<district id='11' priority='0'><name>Arbat</name></district>"), XElement.Parse("<district id='12' priority='0'><name>Khamovniki</name></district>")));
            using var phone = new Device.RemotePhone(server);
            string s = phone.Start();
            // The district list can take time to appear, so the test reads the screen up to 20
            // times at 500 ms intervals.
            for (int i = 0; i < 20 && !s.Contains("choice_items_list"); i++) s = phone.Run("wait 500");
            phone.Run("tap choice_items_list " + Item(s, "Khamovniki"));
            // Confirming the district leads on to the promo code question.
            Assert.Contains("Do you have a promo code?", phone.Run("tap \"SELECT\""));
            Assert.True(Until(server.State, () => TheClient(server).CityId == 12));
        }

        [Fact]
        public void AboutUs_ShowsThePartnersAndTheAppsTextsFromTheServer()
        {
            using var phone = new Device.RemotePhone();
            Begin(phone);
            phone.Run("tap toolbar");
            string s = phone.Run("tap \"Navigation about us\"");
            // Both about texts load into web views at about:blank, and the device prints each
            // view's loaded text.
            Assert.Contains("about_partner_web_view WebView url \"about:blank\" text \"A coffee house with a loyalty programme.\"", s);
            Assert.Contains("about_application_web_view WebView url \"about:blank\" text \"The coffee house's app: points, presents and orders.", s);
        }
    }
}
