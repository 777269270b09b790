/*
 * Drives the sign-in page with good and bad credentials against the test API. A good sign-in fills
 * in the channel and stores the tokens with the host; each bad one shows its message and leaves
 * the wizard on the start page.
 */
using System.Windows.Forms;
using SplitMediaLabs.Xsplit.AddinFramework;
using Xunit;

namespace elnono.Tests
{
    public class SignInTests
    {
        [Fact]
        public void SignInFillsTheChannelStoresTheTokensAndCapsTheDataRate()
        {
            AddinHost host = Wizards.NewHost();
            using (AutoSetup wizard = Wizards.Show(host))
            {
                // Null means the click showed no message, so the sign-in went through.
                Assert.Null(Wizards.SignIn(wizard, "alice", "wonderland1"));

                Channel channel = wizard.Channel;
                Assert.Equal("Alice Live", channel.StreamChannel);
                Assert.Equal("https://live.elnono.com/alice", channel.Link);
                Assert.Equal("1001", channel.StreamName);
                Assert.StartsWith("rtmp://127.0.0.1/live/1001?key=", channel.RtmpUrl);
                Assert.Equal("inline", channel.RtmpConfig["rtmp_args"]);
                Assert.Equal("elnono - alice", channel.Name);
                Assert.Equal(3000, Wizards.Find<NumericUpDown>(wizard, "numDataRate").Maximum);
                Assert.True(Wizards.Find<Panel>(wizard, "pnlDataRate").Visible);

                // Tokens are saved in the host's shared service data under the service id plus the
                // username, and the newest entry is the last one in the list.
                ServicePropertiesList stored = ServicePropertiesList.Deserialize(host.LoadShareServiceData(wizard.ServiceId + "alice"));
                Assert.Equal(((AuthElnono)wizard._oAuth).AccessTokenJson.access_token, stored[stored.Count - 1].GetStringProperty("access_token"));
            }
        }

        [Fact]
        public void SignInMistakesShowTheirMessageAndStayOnThePage()
        {
            using (AutoSetup wizard = Wizards.Show(Wizards.NewHost()))
            {
                // Input made only of spaces counts as empty, for the username and the password
                // alike.
                Assert.Equal(wizard.GetLocalizedText("UsernameIsEmpty"), Wizards.SignIn(wizard, "  ", "wonderland1"));
                Assert.Equal(wizard.GetLocalizedText("PasswordIsEmpty"), Wizards.SignIn(wizard, "alice", " "));
                // Unlike the other messages, this one is a literal text rather than a localized
                // one.
                Assert.Equal("Wrong username or password.", Wizards.SignIn(wizard, "alice", "wonderland2"));
                // carol signs in but has no stream channel; the message fills the menu name into
                // its format placeholder.
                Assert.Equal(string.Format(wizard.GetLocalizedText("StreamChannelIsEmpty"), frmElnono.MenuName), Wizards.SignIn(wizard, "carol", "nochannel3"));
                Assert.True(Wizards.Find<Panel>(wizard, "pnlStart").Visible);
                Assert.False(Wizards.Find<Panel>(wizard, "pnlDataRate").Visible);
            }
        }
    }
}
