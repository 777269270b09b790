/*
 * xUnit tests of going live with an elnono channel. Each test builds a host and channel through
 * the Wizards helpers, often signs in, then asks a new AutoSetup's auth for the stream address the
 * way the host does later. They check four things: a later AutoSetup on the same host still gets
 * the publish address after the channel's password is changed; an expired access token is renewed;
 * a channel with no earlier sign-in on its host signs in with its password or passes the server's
 * error text on as a ShowMessageException; and the bandwidth-test address each account gets.
 */
using System;
using System.Threading;
using elnono.Api;
using SplitMediaLabs.Xsplit.AddinFramework;
using Xunit;

namespace elnono.Tests
{
    public class GoLiveTests
    {
        /// <summary>
        /// Prefix of the address getpublishurl.php answers for channel id 1001, which the asserts
        /// show is alice's. The key after it is a new GUID on each answer, so only the prefix is
        /// compared.
        /// </summary>
        const string PublishAddress = "rtmp://127.0.0.1/live/1001?key=";

        /// <summary>
        /// The wizard is disposed before its channel is returned, so later AutoSetups see only what
        /// the channel and the host keep.
        /// </summary>
        static Channel SignedInChannel(AddinHost host, string username, string password)
        {
            using (AutoSetup wizard = Wizards.SignedIn(host, username, password))
                return wizard.Channel;
        }

        [Fact]
        public void GoingLiveGivesThePublishAddressWithTheTokenInMemoryOrTheStoredOne()
        {
            AddinHost host = Wizards.NewHost();
            Channel channel;
            using (AutoSetup wizard = Wizards.Show(host))
            {
                Wizards.SignIn(wizard, "alice", "wonderland2"); // the stored token is the later try's
                // The try above used a password the server refuses (the third test shows this),
                // while wonderland1 is alice's right one, so this try must give null.
                Assert.Null(Wizards.SignIn(wizard, "alice", "wonderland1"));
                channel = wizard.Channel;
                var args = new StartStreamArgs(channel, false);
                // With xsplitbwtest false, the call must return true and fill RtmpUrl with the
                // publish address.
                Assert.True(wizard._oAuth.GetRtmp(args));
                Assert.StartsWith(PublishAddress, args.RtmpUrl);
            }

            channel.Password = "not the password"; // only the stored token can sign in
            // A new AutoSetup on the same host stands for the host going live later. It holds only
            // the channel and what the host kept.
            using (AutoSetup live = Wizards.Create(host, channel))
            {
                var args = new StartStreamArgs(channel, false);
                Assert.True(live._oAuth.GetRtmp(args));
                Assert.Null(args.Exception);
                Assert.StartsWith(PublishAddress, args.RtmpUrl);

                string url, name;
                // The address must equal the one above, although the server gives a new key on
                // each getpublishurl answer. The stream name must be the channel id.
                Assert.True(live._oAuth.GetRtmp(out url, out name));
                Assert.Equal(args.RtmpUrl, url);
                Assert.Equal("1001", name);
                Assert.True(live._oAuth.CheckRtmp());
            }
        }

        [Fact]
        public void AnExpiredTokenIsRenewedWithTheRefreshToken()
        {
            // This test runs its own ApiServer so that it can change TokenLifetime.
            using (ApiServer api = Wizards.StartApi())
            {
                // A token issued at time t expires at t+1s, so after the 1.5 s sleep Check finds
                // Expires earlier than now and answers TokenExpired.
                api.TokenLifetime = TimeSpan.FromSeconds(1);
                AddinHost host = Wizards.NewHost(api);
                Channel channel = SignedInChannel(host, "alice", "wonderland1");
                Thread.Sleep(1500);
                // Only tokens issued from here on, such as the one the refresh gives, get an hour.
                // The expired token keeps its old Expires.
                api.TokenLifetime = TimeSpan.FromHours(1);

                // With a wrong password, only the refresh token can lead to the address.
                channel.Password = "not the password";
                using (AutoSetup live = Wizards.Create(host, channel))
                {
                    var args = new StartStreamArgs(channel, false);
                    live._oAuth.GetRtmp(args);
                    Assert.Null(args.Exception);
                    Assert.StartsWith(PublishAddress, args.RtmpUrl);
                }
            }
        }

        [Fact]
        public void WithoutAStoredTokenThePasswordSignsInElseTheServersTextReachesTheHost()
        {
            // The fresh host holds nothing from an earlier sign-in, so going live must use this
            // username and password.
            var channel = new Channel() { ServiceName = AutoSetup.ServiceName, Username = "alice", Password = "wonderland1", StreamName = "1001" };
            using (AutoSetup live = Wizards.Create(Wizards.NewHost(), channel))
            {
                var args = new StartStreamArgs(channel, false);
                Assert.True(live._oAuth.GetRtmp(args));
                Assert.StartsWith(PublishAddress, args.RtmpUrl);
            }

            channel = new Channel() { ServiceName = AutoSetup.ServiceName, Username = "alice", Password = "wonderland2", StreamName = "1001" };
            using (AutoSetup live = Wizards.Create(Wizards.NewHost(), channel))
            {
                var args = new StartStreamArgs(channel, false);
                // token.php refuses wonderland2 with error_desc "Wrong username or password.", and
                // that text must reach the host as the message of a ShowMessageException in
                // args.Exception.
                Assert.False(live._oAuth.GetRtmp(args));
                Assert.IsType<ShowMessageException>(args.Exception);
                Assert.Equal("Wrong username or password.", args.Exception.Message);
            }
        }

        [Fact]
        public void TheBandwidthTestAddressIsTheAccountsElseTheDefaultWithTheStreamName()
        {
            AddinHost host = Wizards.NewHost();
            Channel bob = SignedInChannel(host, "bob", "builder2");
            Channel alice = SignedInChannel(host, "alice", "wonderland1");
            // Both channels were signed in on the same host. Bob's expected address is one of its
            // own, while alice's ends with her stream name, 1001.
            using (AutoSetup live = Wizards.Create(host, bob))
            {
                var args = new StartStreamArgs(bob, true);
                live._oAuth.GetRtmp(args);
                Assert.Equal("rtmp://127.0.0.1/bwtest/1002", args.RtmpUrl);
            }
            using (AutoSetup live = Wizards.Create(host, alice))
            {
                var args = new StartStreamArgs(alice, true);
                live._oAuth.GetRtmp(args);
                Assert.Equal("rtmp://twoshot1001.live.g.elnono.com/test_bandwidth/1001", args.RtmpUrl);
            }
        }
    }
}
