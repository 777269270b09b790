// Stand-in for the host application's add-in framework: a channel and what passes with it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public class Channel
    {
        public string Name { get; set; }
        public string ServiceName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string StreamChannel { get; set; }
        public string Link { get; set; }
        public string StreamName { get; set; }
        public string RtmpUrl { get; set; }
        public string MaxBitrate { get; set; }
        public int VideoWidth { get; set; }
        public int VideoHeight { get; set; }
        public bool DontUseDefaultMixerResolution { get; set; }
        public bool IsPreInstalled { get; set; }
        public Dictionary<string, string> RtmpConfig { get; } = new Dictionary<string, string>();

        public void SetRtmpConfig(string name, string value)
        {
            RtmpConfig[name] = value;
        }

        /// <summary>Takes the settings of source; the channel stays pre-installed or not.</summary>
        public void CopyFrom2(Channel source)
        {
            foreach (PropertyInfo property in typeof(Channel).GetProperties())
            {
                if (property.CanWrite && property.Name != nameof(IsPreInstalled))
                    property.SetValue(this, property.GetValue(source));
            }
        }
    }

    public class StartStreamArgs
    {
        public StartStreamArgs(Channel channel, bool xsplitbwtest)
        {
            Channel = channel;
            this.xsplitbwtest = xsplitbwtest;
        }

        public Channel Channel { get; private set; }
        /// <summary>True when the bandwidth tester asks for its test address.</summary>
        public bool xsplitbwtest { get; private set; }
        public string RtmpUrl { get; set; }
        public Exception Exception { get; set; }
    }

    /// <summary>An error whose message the host shows to the user as it is.</summary>
    public class ShowMessageException : Exception
    {
        public ShowMessageException(string message) : base(message)
        {
        }
    }

    public class TestBandwidthEventArgs : EventArgs
    {
        public int DipCount { get; set; }
        public int SuggestedMaxRate { get; set; }
    }
}
