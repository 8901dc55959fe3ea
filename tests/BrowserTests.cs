using System.Text;
using Xunit;

namespace ZenTree.Tests
{
    public class BrowserTests
    {
        static LocalServer PageServer()
        {
            return new LocalServer("/", Encoding.UTF8.GetBytes("<html><body><script>window.open('/');</script></body></html>"));
        }

        [Fact]
        public void B1_AddressFieldNavigatesOnEnterAndBrowserHubOpensAndCloses()
        {
            using (LocalServer server = PageServer())
            {
                string output = new Start().Run("browser",
                    "wait 0.5\ndown Return\ntype Url " + server.Url + "/\nup Return\nwait 1\nshow Browser\n" +
                    "type Url " + server.Url + "/other\nshow Canvas/Url\n" +
                    "type HubUrl " + server.Url + "/\nwait 0.5\nshow Canvas/BrowserPanel\nclick Canvas/BrowserPanel/Close\nshow Canvas\n");

                Assert.Contains("Error: 正在加载...\nError: 加载完成...", output);
                Assert.Contains("url=\"" + server.Url + "/\"", output);
                Assert.Contains("Url pos=(0.0, 0.0, 0.0) input=\"" + server.Url + "/\"", output);
                Assert.Contains("BrowserPanel pos=(0.0, 0.0, 0.0)\n  HubBrowser pos=(0.0, 0.0, 0.0) url=\"" + server.Url + "/\"", output);
                Assert.Contains("BrowserPanel (inactive) pos=(0.0, 0.0, 0.0)\n    HubBrowser pos=(0.0, 0.0, 0.0) url=\"about:blank\"", output);
            }
        }

        [Fact]
        public void B2_MissingPageShowsExplanationAndNewWindowMakesBall()
        {
            using (LocalServer server = PageServer())
            {
                string output = new Start().Run("browser",
                    "down Return\ntype Url " + server.Url + "/missing\nup Return\nwait 1\nshow Canvas/Url\n" +
                    "down Return\ntype Url " + server.Url + "/\nup Return\nwait 1\nshow Sphere\n");

                Assert.Contains("HUD paused", output);
                Assert.Contains("Url pos=(0.0, 0.0, 0.0) input=\"about:blank\"", output);
                Assert.Contains("Sphere pos=(6.0, 4.0, 5.0) renderer=on color=RGBA(1.000, 1.000, 1.000, 1.000) url=\"" + server.Url + "/\"", output);
            }
        }

        [Fact]
        public void B3_PlayerPicksCoinsAndTriggersTheAreaOnce()
        {
            string output = new Start().Run("browser",
                "point Player\ndown 0\npoint Coin\nup 0\nwait 0.2\ndown 0\npoint Coin2\nup 0\nwait 0.2\nshow Player\n" +
                "down 0\npoint MassiveCoin\nup 0\nwait 0.2\ndown 0\npoint Area\nup 0\nwait 1.5\nshow Reward\n" +
                "down 0\nmouse 200 540\nup 0\nwait 0.2\ndown 0\npoint Area\nup 0\nwait 1.5\nshow Player\n");

            Assert.Contains("Player pos=(0.0, 0.0, 0.0) renderer=on color=RGBA(1.000, 1.000, 1.000, 1.000) coins=2", output);
            Assert.Contains("HUD loads the browse level", output);
            Assert.Contains("Reward pos=(0.0, -3.0, 3.0)", output);
            Assert.Contains("Player pos=(0.0, -3.0, 0.0) renderer=on color=RGBA(1.000, 1.000, 1.000, 1.000) coins=3", output);
        }
    }
}
