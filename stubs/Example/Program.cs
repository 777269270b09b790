// The start: a short example that does the host application's part. It shows the elnono channel
// wizard with the host stand-in, prints the channel that it sets up, then goes live with it the way
// the host does later. Arguments: data folder, service config, upload capacity in kbps.
using System;
using System.IO;
using System.Windows.Forms;
using elnono;
using SplitMediaLabs.Xsplit.AddinFramework;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string folder = AppDomain.CurrentDomain.BaseDirectory;
        var host = new AddinHost()
        {
            DataFolder = args.Length > 0 ? args[0] : Path.Combine(folder, "data"),
            ServiceConfigFile = args.Length > 1 ? args[1] : Path.Combine(folder, "service.xml"),
            UploadCapacity = args.Length > 2 ? int.Parse(args[2]) : 2000
        };
        var channel = new Channel() { ServiceName = AutoSetup.ServiceName };
        const string profileId = "example";

        using (var wizard = new AutoSetup() { Host = host, Channel = channel, ProfileId = profileId })
        {
            if (wizard.ShowDialog() != DialogResult.OK)
            {
                Console.WriteLine("The wizard was cancelled.");
                return;
            }
            wizard.FixChannelSettings(false);
        }
        Console.WriteLine("Channel: {0}\nStream channel: {1}\nLink: {2}\nStream name: {3}\nData rate: {4}\nResolution: {5} x {6}",
            channel.Name, channel.StreamChannel, channel.Link, channel.StreamName, channel.MaxBitrate, channel.VideoWidth, channel.VideoHeight);

        using (var live = new AutoSetup() { Host = host, Channel = channel, ProfileId = profileId })
        {
            var streamArgs = new StartStreamArgs(channel, false);
            live._oAuth.GetRtmp(streamArgs);
            Console.WriteLine(streamArgs.Exception != null ? "Going live failed: " + streamArgs.Exception.Message : "Stream address: " + streamArgs.RtmpUrl);
        }
    }
}
