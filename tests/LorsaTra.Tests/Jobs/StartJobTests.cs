/*
 * Starts the app on a remote phone and checks the first screens it reaches against a local server.
 * Each test reads the screen dump that Start and Run return as text. The third test disposes a
 * server first, so the app finds nothing on that port when it starts. It then opens a new server
 * on the same port before tapping "Try again".
 */
using System;
using System.IO;
using System.Xml.Linq;
using LpServer;
using Xunit;

namespace LorsaTra.Tests.Jobs
{
    /// <summary>The start: the launcher, the first loading against the server stand-in, the main screen with the partner's cards.</summary>
    [Collection("Device")]
    public class StartJobTests
    {
        [Fact]
        public void FirstLaunchShowsTheMainScreenWithTheServersCardsAndACardOpensItsScreen()
        {
            using (var phone = new Device.RemotePhone())
            {
                string screen = phone.Start();
                // The dialog is only declined when the dump shows its negative button, so the test
                // also passes when no dialog appears.
                if (screen.Contains("negative Button"))
                    screen = phone.Run("tap negative");
                Assert.Contains("MainScreenActivity", screen);
                foreach (string card in new[] { "Free coffee", "Cheesecake", "Order ahead" })
                    Assert.Contains(card, screen);
                // Exactly one client must be registered on the server after the first launch.
                Assert.Single(phone.Server.State.Clients);
                // Counts the '[' characters before "Free coffee" and takes one fewer as the list
                // position; for example, three of them split the text into four pieces, giving
                // item 2.
                int item = screen.Substring(0, screen.IndexOf("Free coffee")).Split('[').Length - 2;
                Assert.Contains("CardActivity", phone.Run("tap main_screen_list " + item));
            }
        }

        [Fact]
        public void WelcomeSlideshow_ShowsTheSixSlides_AndLeadsOnToTheMainScreen()
        {
            // The data gets one extra feature element that turns the welcome slideshow on.
            using var server = JobScreens.ServerWith(data => data.Element("features").Add(new XElement("feature", new XAttribute("name", "welcome-screen-slideshow"))));
            using var phone = new Device.RemotePhone(server);
            string s = JobScreens.Begin(phone);
            Assert.Contains("SlideshowActivity", s);
            Assert.Contains("slideshow_pager ViewPager page 0 of 6", s);
            // Five taps move from page 0 to page 5, the last of six; the sixth tap leaves the
            // slideshow.
            for (int i = 0; i < 5; i++) s = phone.Run("tap navigation_buttons");
            Assert.Contains("page 5 of 6", s);
            Assert.Contains("MainScreenActivity", phone.Run("tap navigation_buttons"));
        }

        [Fact]
        public void FirstLaunchWithoutTheServer_ShowsTheBuiltInTexts_AndTryAgainGoesOnToTheMainScreenOnceTheServerIsUp()
        {
            string data = Path.Combine(AppContext.BaseDirectory, "lp-data.xml");
            var gone = new Server(data);
            // Disposing the server leaves its URL and port known but unserved.
            gone.Dispose(); // its port: nothing listens there when the app starts
            using var phone = new Device.RemotePhone(gone);
            string s = phone.Start();
            // Polls up to 40 times at 500 each for the dialog marker to appear in the dump.
            for (int i = 0; i < 40 && !s.Contains("-- dialog"); i++) s = phone.Run("wait 500");
            Assert.Contains("AlertDialog: \"The app could not connect to the internet", s);
            Assert.Contains("positive Button \"Settings\"", s);
            Assert.Contains("negative Button \"Try again\"", s);

            // The new server takes the port of the disposed one, so the app's retry reaches it at
            // the address it already uses.
            using var server = new Server(data, new Uri(gone.Url).Port);
            s = phone.Run("tap negative");
            // Waits the same way for the promo-code question, which shows that loading went
            // through.
            for (int i = 0; i < 40 && !s.Contains("Do you have a promo code?"); i++) s = phone.Run("wait 500");
            Assert.Contains("Do you have a promo code?", s);
            Assert.Contains("MainScreenActivity", phone.Run("tap negative"));
            // Only the retry registered a client, so exactly one is on the new server.
            Assert.Single(server.State.Clients);
        }
    }
}
