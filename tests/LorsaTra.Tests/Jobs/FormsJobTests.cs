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
    /// <summary>Feedback, form cards, lpform:// forms, personal info and external registration, driven on the text device from the first start.</summary>
    [Collection("Device")]
    public class FormsJobTests
    {
        [Fact]
        public void Feedback_RatedAndWritten_ReachesTheServerInSync()
        {
            // The phone builds its own server here, so the test reaches that server through
            // phone.Server.
            using var phone = new Device.RemotePhone();
            phone.Start();
            // After Start, the negative button leads to the main screen, whose text Item searches
            // for the row labelled "Leave feedback".
            string s = phone.Run("tap negative");
            s = phone.Run("tap main_screen_list " + Item(s, "Leave feedback"));
            Assert.Contains("feedback_text EditText", s);
            phone.Run("tap feedback_outlet_text");
            // Typing into the menu search must echo the query before the outlet list is used, and
            // the first result, RecyclerView 0, is expected to be the Tverskaya outlet.
            Assert.Contains("SearchView \"Tverskaya\"", phone.Run("type MenuItemSearch Tverskaya"));
            Assert.Contains("feedback_outlet_text EditText \"LorsaTra on Tverskaya\"", phone.Run("tap RecyclerView 0"));
            // The tapped star sets the grade, which is checked as 4 below.
            phone.Run("tap ratingStar4text");
            phone.Run("type feedback_text Great coffee");
            s = phone.Run("tap ok_button");
            // Once feedback_text is gone from the returned screen, the feedback screen has closed
            // after OK.
            Assert.DoesNotContain("feedback_text", s);
            // Single also asserts that this run registered exactly one client.
            Client client = phone.Server.State.Clients.Values.Single();
            // The feedback count goes through Until instead of being read directly, because the
            // one-feedback check is what the Grade and Text reads below depend on.
            Assert.True(Until(phone.Server.State, () => client.Feedbacks.Count == 1));
            Assert.Equal(4, client.Feedbacks[0].Grade);
            Assert.Equal("Great coffee", client.Feedbacks[0].Text);
        }

        [Fact]
        public void FormCard_Answered_ServerKeepsTheAnswers()
        {
            using var phone = new Device.RemotePhone();
            phone.Start();
            string s = phone.Run("tap negative");
            s = phone.Run("tap main_screen_list " + Item(s, "Tell us about you"));
            Assert.Contains("A short survey", s);
            phone.Run("type formEditText Latte");
            s = phone.Run("tap texts_of_button_layout");
            Assert.Contains("Thank you, the form is sent", s);
            s = phone.Run("tap positive");
            Assert.Contains("MainScreenActivity", s);
            FilledForm form = phone.Server.State.Clients.Values.Single().FilledForms.Single();
            // Card 33 and answer key 201 are the card and field ids in the stock data behind the
            // "Tell us about you" row.
            Assert.Equal(33, form.CardId);
            Assert.Equal("Latte", form.Answers[201]);
        }

        [Fact]
        public void LpForm_FromAnOpenUrlButton_IsLoadedAndSubmitted()
        {
            using var server = ServerWith(data => data.Element("cards").Add(XElement.Parse(
                "<coupon type='open-url' card-id='36' version='1' section-id='3' image-url-part='url36'><priority value='10'/>" +
                "<previewtext><![CDATA[Our survey]]></previewtext><open-url-button priority='1'><text><![CDATA[Fill in]]></text>" +
                "<url><![CDATA[lpform://form?id=1&version=1]]></url></open-url-button></coupon>")));
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            string s = phone.Run("tap negative");
            s = phone.Run("tap main_screen_list " + Item(s, "Our survey"));
            Assert.Contains("FormActivity", s);
            phone.Run("type formEditText The cakes");
            s = phone.Run("tap texts_of_button_layout");
            Assert.Contains("Thank you, the form is sent", s);
            FilledForm form = server.State.Clients.Values.Single().FilledForms.Single();
            // Form 1 and field 101 match the id in the card's lpform URL and the field the form
            // shows.
            Assert.Equal(1, form.FormId);
            Assert.Equal("The cakes", form.Answers[101]);
        }

        [Fact]
        public void LpForm_DropdownWithAnEmptyEnteredAnswer_IsShown()
        {
            using var server = ServerWith(data =>
            {
                // This card points to form 2, which the next element adds with a single dropdown
                // field.
                data.Element("cards").Add(XElement.Parse(
                    "<coupon type='open-url' card-id='36' version='1' section-id='3' image-url-part='url36'><priority value='10'/>" +
                    "<previewtext><![CDATA[Our survey]]></previewtext><open-url-button priority='1'><text><![CDATA[Fill in]]></text>" +
                    "<url><![CDATA[lpform://form?id=2&version=1]]></url></open-url-button></coupon>"));
                // The field has two answers and an empty entered-answer element, and the test
                // shows that this still renders the spinner.
                data.Element("forms").Add(XElement.Parse(
                    "<form id='2' version='1'><header><![CDATA[Visit]]></header><submit-button><![CDATA[Send]]></submit-button>" +
                    "<fields><field id='301' type='select' subtype='dropdown' priority='1'><title><![CDATA[Your coffee house]]></title>" +
                    "<answer id='1' priority='1'>Tverskaya</answer><answer id='2' priority='2'>Arbat</answer><entered-answer></entered-answer></field></fields></form>"));
            });
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            string s = phone.Run("tap negative");
            s = phone.Run("tap main_screen_list " + Item(s, "Our survey"));
            Assert.Contains("Your coffee house", s);
            // With nothing entered, the spinner is expected to show position 0 as selected.
            Assert.Contains("native_form_input_spinner Spinner selected 0", s);
        }

        [Fact]
        public void PersonalInfo_EnteredInTheProfile_ServerKeepsNameAndEmail()
        {
            // The show-pis-on-info-screen feature is what adds the profile row to the side menu.
            using var server = ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "show-pis-on-info-screen"))));
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            phone.Run("tap negative");
            string s = phone.Run("tap toolbar");
            // the user profile row is the one with the icon "["
            var rows = Regex.Matches(s, @"sidebar_row_icon TextView ""([^""]*)""").Select(m => m.Groups[1].Value).ToList();
            // The regex lists the sidebar icons in screen order, so the index of "[" is the
            // position of the profile row among the sidebar_row_text entries.
            s = phone.Run("tap sidebar_row_text " + rows.IndexOf("["));
            Assert.Contains("UserProfileActivity", s);
            // the profile shows the e-mail, then the name (by priority)
            phone.Run("type formEditText anna@example.com");
            // The #1 suffix addresses the second formEditText on the screen, which here is the
            // name.
            phone.Run("type formEditText#1 Anna");
            s = phone.Run("tap bottom_button");
            Assert.Contains("MainScreenActivity", s);
            Client client = server.State.Clients.Values.Single();
            Assert.True(Until(server.State, () => client.Answers.Count == 2));
            // Keys 2 and 1 are the question ids of the e-mail and the name.
            Assert.Equal("anna@example.com", client.Answers[2]);
            Assert.Equal("Anna", client.Answers[1]);
            // a reinstall (a new client) finds this account by the e-mail
            lock (server.State)
            {
                // A fresh register call stands in for a reinstall and returns XML whose client-id
                // attribute names the new client.
                string id = (string)XElement.Parse(new LpAnswers(server.State).Answer("register", "")).Attribute("client-id");
                // The restore request pairs that new client id with the e-mail the first client
                // saved, and success must be "true".
                string restored = new LpAnswers(server.State).Answer("restore-account", "<request client-id='" + id + "'><email>anna@example.com</email></request>");
                Assert.Equal("true", (string)XElement.Parse(restored).Attribute("success"));
            }
        }

        [Fact]
        public void ExternalRegistration_NewClient_RegistersAndConfirmsTheSmsCode()
        {
            // Elements() adds only the children of the <x> wrapper to partner-info, so the phone
            // prefix and both external-integration blocks become direct children.
            using var server = ServerWith(data => data.Element("partner-info").Add(XElement.Parse(
                "<x><phone-prefix>+7</phone-prefix><external-integration><external-registration user-authorized='false'>" +
                "<header>Join us</header><enter-phone-text>Enter your phone</enter-phone-text><your-phone-text>Phone</your-phone-text>" +
                "<eula-link>&lt;a href='https://example.com/terms'&gt;Terms&lt;/a&gt;</eula-link><checkbox-text>I already have a card</checkbox-text>" +
                "<hint-error-text>Check this field</hint-error-text><enter-registration-data-text>About you</enter-registration-data-text>" +
                "<account-not-found-header>Not found</account-not-found-header><account-not-found-message>No account for {0}</account-not-found-message></external-registration>" +
                "<external-sms-validation sms-code-min-length='4' sms-code-max-length='4' retry-sms-request-max-count='3' retry-sms-request-timeout-seconds='60'>" +
                "<header>SMS code</header><sms-information-text>We sent a code to {0}</sms-information-text><sms-enter-code-placeholder-text>Code</sms-enter-code-placeholder-text>" +
                "<sms-not-recieved-text>No SMS?</sms-not-recieved-text><sms-retry-button-text>Send again</sms-retry-button-text>" +
                "<sms-enter-code-max-retries-reached>Too many attempts</sms-enter-code-max-retries-reached></external-sms-validation></external-integration></x>").Elements()));
            using var phone = new Device.RemotePhone(server);
            // With external registration configured, Start itself lands on the greeting screen, so
            // no negative tap comes first.
            string s = phone.Start();
            Assert.Contains("ExternalRegistrationGreetingActivity", s);
            phone.Run("type registration_input_phone +7 (999) 000-00-02");
            s = phone.Run("tap navigation_buttons");
            Assert.Contains("ExternalRegistrationRegisterActivity", s);
            phone.Run("type registration_input_name Anna");
            phone.Run("type registration_input_surname Petrova");
            s = phone.Run("tap navigation_buttons");
            Assert.Contains("SmsAuthorizationActivity", s);
            Client client = server.State.Clients.Values.Single();
            string code;
            // The test cannot get the code by SMS, so it reads the code the server stored for the
            // client under the state lock.
            lock (server.State) code = client.SmsCode;
            phone.Run("type sms_authorization_input_password " + code);
            s = phone.Run("tap navigation_buttons");
            // The screen text is passed as the failure message, so the last screen is shown if the
            // client never gets a known card.
            Assert.True(Until(server.State, () => client.KnownCards.Count > 0), s);
            Assert.True(client.Authorized);
            // The typed "+7 (999) 000-00-02" is expected to be stored as the digits after the +7
            // prefix, "+79990000002".
            Assert.Equal("+79990000002", client.Phone);
            Assert.Equal("Anna", client.Name);
            // The wait gives the app time to show the dialog that the negative tap then closes.
            phone.Run("wait 1500");
            s = phone.Run("tap negative");
            Assert.Contains("MainScreenActivity", s);
        }

        [Fact]
        public void PersonalInfoAfterValidation_IsNotAskedAtFirstLaunch()
        {
            // Only the first question whose meta is email gets when-show="after-validation", and
            // with it the first launch goes straight to the main screen.
            using var server = ServerWith(data => data.Descendants("question").First(q => (string)q.Attribute("meta") == "email").SetAttributeValue("when-show", "after-validation"));
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            Assert.Contains("MainScreenActivity", phone.Run("tap negative"));
        }

        [Fact]
        public void PersonalInfoAtFirstLaunch_WrongEmailIsRefused_RightOneIsSent()
        {
            // The enter-personal-info-at-first-launch feature makes the form appear right after
            // the first dialog.
            using var server = ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "enter-personal-info-at-first-launch"))));
            using var phone = new Device.RemotePhone(server);
            phone.Start();
            Assert.Contains("FormActivity", phone.Run("tap negative"));
            // "anna" has no @domain part, so submitting it must bring up the correct-info dialog.
            phone.Run("type formEditText anna");
            phone.Run("type formEditText#1 Anna");
            Assert.Contains("Personal info screen enter correct info", phone.Run("tap texts_of_button_layout"));
            phone.Run("tap positive");
            // After the dialog closes, only the e-mail is typed again, and the name from #1 is
            // expected to still be in place.
            phone.Run("type formEditText anna@example.com");
            phone.Run("tap texts_of_button_layout");
            Client client = server.State.Clients.Values.Single();
            Assert.True(Until(server.State, () => client.Answers.Count == 2));
            Assert.Equal("anna@example.com", client.Answers[2]);
            // The wait returns the screen once sending is done, and it must be the main screen.
            Assert.Contains("MainScreenActivity", phone.Run("wait 500"));
        }
    }
}
