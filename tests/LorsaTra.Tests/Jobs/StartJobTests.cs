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
                if (screen.Contains("negative Button"))
                    screen = phone.Run("tap negative");
                Assert.Contains("MainScreenActivity", screen);
                foreach (string card in new[] { "Free coffee", "Cheesecake", "Order ahead" })
                    Assert.Contains(card, screen);
                Assert.Single(phone.Server.State.Clients);
                int item = screen.Substring(0, screen.IndexOf("Free coffee")).Split('[').Length - 2;
                Assert.Contains("CardActivity", phone.Run("tap main_screen_list " + item));
            }
        }
    }
}
