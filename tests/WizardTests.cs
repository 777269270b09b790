/*
 * Walks signed-in wizards through the data-rate, resolution and finish pages using the shared
 * helpers. It checks what each page writes into the channel, and how Back, Finish, Cancel and
 * Close move through or end the wizard. It also covers the opt-out request, the copying of
 * defaults into a pre-installed channel, and how low rates, failed bandwidth tests and skipped
 * tests are handled. Each wizard gets a fresh host.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SplitMediaLabs.Xsplit.AddinFramework;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;
using Xunit;

namespace elnono.Tests
{
    public class WizardTests
    {
        /// <summary>
        /// Types a rate into the data-rate box and clicks Next, returning the last message shown,
        /// or null as Wizards.Click does.
        /// </summary>
        static string Next(AutoSetup wizard, decimal dataRate)
        {
            Wizards.Find<NumericUpDown>(wizard, "numDataRate").Value = dataRate;
            return Wizards.Click(wizard, "btnNext");
        }

        /// <summary>
        /// Looks the control up by name anywhere in the wizard; Find throws if no control has that
        /// name.
        /// </summary>
        static bool Shown(AutoSetup wizard, string name)
        {
            return Wizards.Find<Control>(wizard, name).Visible;
        }

        [Fact]
        public void TheDataRateBecomesTheChannelsMaxBitrate()
        {
            using (AutoSetup wizard = Wizards.SignedIn(Wizards.NewHost()))
            {
                // 1500 is accepted with no message, the rate is written as "1500k", and the
                // resolution page comes next.
                Assert.Null(Next(wizard, 1500));
                Assert.Equal("1500k", wizard.Channel.MaxBitrate);
                Assert.True(Shown(wizard, "cboResolution"));
            }
        }

        [Fact]
        public void TheBandwidthTestSetsTheRateAndTheResolutionListPreselectsTheLargestFitting43Size()
        {
            using (AutoSetup wizard = Wizards.SignedIn(Wizards.NewHost()))
            {
                var rate = Wizards.Find<NumericUpDown>(wizard, "numDataRate");
                var result = Wizards.Find<Label>(wizard, "lblBwTestResult");
                var sizes = Wizards.Find<ComboBox>(wizard, "cboResolution");

                Next(wizard, 1500); // within the host's upload capacity of 2000: no dips
                Assert.Equal(string.Format(wizard.GetLocalizedText("msgBwTestSuccess"), 1500), result.Text);
                // The list holds these sizes in this order. The preselected one is the largest 4:3
                // size for the rate, so 1500 picks 960x720 and the 2000 below picks 1024x768.
                Assert.Equal(new[] { "640x360", "640x480", "800x600", "960x540", "960x720", "1024x768", "1280x720", "1920x1080" },
                    sizes.Items.Cast<Resolution>().Select(r => r.Width + "x" + r.Height));
                Assert.Equal("960 x 720 (4:3)", ((Resolution)sizes.SelectedItem).LongDesc);

                Wizards.Click(wizard, "btnBack");
                Next(wizard, 2500); // above it: the test dips and suggests 2000
                Assert.Equal(2000, rate.Value);
                Assert.Equal(wizard.GetLocalizedText("msgDataRateAdjusted"), result.Text);
                Assert.Equal("1024 x 768 (4:3)", ((Resolution)sizes.SelectedItem).LongDesc);

                // Next on the resolution page writes the chosen size and the tested rate into the
                // channel and turns off the mixer's default resolution.
                Assert.Null(Wizards.Click(wizard, "btnNext"));
                Assert.Equal("2000k", wizard.Channel.MaxBitrate);
                Assert.Equal(1024, wizard.Channel.VideoWidth);
                Assert.Equal(768, wizard.Channel.VideoHeight);
                Assert.True(wizard.Channel.DontUseDefaultMixerResolution);
                Assert.True(Shown(wizard, "pnlFinish"));
            }
        }

        [Fact]
        public void FinishKeepsTheChannelBackWalksBackAndCancelOrTheCloseBoxCancel()
        {
            // A closed wizard is disposed with it.
            AutoSetup wizard = Wizards.SignedIn(Wizards.NewHost());
            // Goes forward to the finish page, then presses Back three times. That reaches the
            // resolution page, then the data-rate page where the resolution list is hidden, then
            // the start page where Back is disabled.
            Next(wizard, 1500);
            Wizards.Click(wizard, "btnNext");
            Wizards.Click(wizard, "btnBack");
            Assert.True(Shown(wizard, "cboResolution"));
            Wizards.Click(wizard, "btnBack");
            Assert.False(Shown(wizard, "cboResolution"));
            Wizards.Click(wizard, "btnBack");
            Assert.True(Shown(wizard, "pnlStart"));
            Assert.False(Wizards.Find<Button>(wizard, "btnBack").Enabled);

            // After signing in again, the third Next is the one on the finish page, and it closes
            // the wizard with OK.
            Wizards.SignIn(wizard, "alice", "wonderland1");
            Next(wizard, 1500);
            Wizards.Click(wizard, "btnNext");
            Wizards.Click(wizard, "btnNext");
            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.True(wizard.IsDisposed);

            wizard = Wizards.Show(Wizards.NewHost());
            Wizards.Click(wizard, "btnCancel");
            Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
            Assert.True(wizard.IsDisposed);

            wizard = Wizards.Show(Wizards.NewHost());
            wizard.Close();
            Assert.Equal(DialogResult.Cancel, wizard.DialogResult);
        }

        [Fact]
        public void OptingOutDisablesTheButtonsAndClosingSendsTheRequest()
        {
            // Console output is captured because the opt-out request is written there. The finally
            // block restores the old writer so later tests print normally, and tests run one at a
            // time so none writes into the capture.
            var printed = new StringWriter();
            TextWriter console = System.Console.Out;
            System.Console.SetOut(printed);
            try
            {
                AutoSetup wizard = Wizards.Show(Wizards.NewHost());
                var optOut = Wizards.Find<CheckBox>(wizard, "neverShowAgain");
                Assert.Equal("I no longer want to be linked to elnono.", optOut.Text);
                optOut.Checked = true;
                Assert.False(Wizards.Find<Button>(wizard, "btnNext").Enabled);
                Assert.False(Wizards.Find<Button>(wizard, "btnBack").Enabled);
                // Unchecking enables the buttons again and sends nothing; the request is printed
                // only when the wizard closes with the box checked.
                optOut.Checked = false;
                Assert.True(Wizards.Find<Button>(wizard, "btnNext").Enabled);
                Assert.Equal("", printed.ToString());
                optOut.Checked = true;
                wizard.Close();
            }
            finally
            {
                System.Console.SetOut(console);
            }
            Assert.Equal("SendChannelWizardOptOutRequest(1, 1)", printed.ToString().Trim());
        }

        [Fact]
        public void FixingTheSettingsCopiesTheDefaultsIntoAPreInstalledChannelOnly()
        {
            // The same defaults go to a pre-installed channel and to a plain one. Only the
            // pre-installed one takes them, so its 800k becomes 2500k, while the other keeps 800k
            // and its unset height of 0.
            var defaults = new Channel() { MaxBitrate = "2500k", VideoWidth = 1280, VideoHeight = 720 };
            foreach (bool preInstalled in new[] { true, false })
            {
                var channel = new Channel() { ServiceName = AutoSetup.ServiceName, MaxBitrate = "800k", IsPreInstalled = preInstalled };
                using (AutoSetup wizard = Wizards.Create(Wizards.NewHost(), channel))
                {
                    wizard.ChannelDefaults2 = defaults;
                    wizard.FixChannelSettings(false);
                }
                Assert.Equal(preInstalled ? "2500k" : "800k", channel.MaxBitrate);
                Assert.Equal(preInstalled ? 720 : 0, channel.VideoHeight);
                Assert.Equal(preInstalled, channel.IsPreInstalled);
            }
        }

        [Fact]
        public void ALowRateIsRefusedAFailedTestIsShownAndASkippedTestAsks()
        {
            // A private API server, so that disposing it below leaves the shared one running.
            using (var api = Wizards.StartApi())
            using (AutoSetup wizard = Wizards.SignedIn(Wizards.NewHost(api)))
            {
                // 150 is refused with a message, and the wizard stays on the data-rate page.
                Assert.Equal(wizard.GetLocalizedText("msgMaxBitrateIsTooLow"), Next(wizard, 150));
                Assert.False(Shown(wizard, "cboResolution"));

                api.Dispose(); // the test address cannot be had
                // With the server gone the bandwidth test fails, yet the wizard still moves on and
                // shows the failure in the result label.
                Assert.Null(Next(wizard, 1500));
                Assert.Equal(wizard.GetLocalizedText("msgBwTestFailedOrCancelled"), Wizards.Find<Label>(wizard, "lblBwTestResult").Text);
                Assert.True(Shown(wizard, "cboResolution"));

                // Answering No to the warning about the skipped test keeps the wizard off the
                // finish page. Reply is static, so it is reset for later tests.
                Wizards.Reply = DialogResult.No;
                try
                {
                    Assert.Equal(wizard.GetLocalizedText("msgNoBwTestWarning"), Wizards.Click(wizard, "btnNext"));
                    Assert.False(Shown(wizard, "pnlFinish"));
                }
                finally
                {
                    Wizards.Reply = DialogResult.OK;
                }
            }
        }
    }
}
