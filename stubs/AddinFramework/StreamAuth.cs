// Stand-in for the host application's add-in framework: the base of a channel's auth.
using System.Collections.Generic;
using System.Net;
using System.Xml;
using SplitMediaLabs.Xsplit.AddinFramework;

namespace SplitMediaLabs.StreamingSdk
{
    public abstract class StreamAuth
    {
        public Channel Channel { get; set; }
        public AddinHost Host { get; set; }

        /// <summary>The channel's account.</summary>
        public string Username
        {
            get { return Channel.Username; }
            set { Channel.Username = value; }
        }

        public string Password
        {
            get { return Channel.Password; }
            set { Channel.Password = value; }
        }

        public abstract string ApiDomain { get; }
        public abstract bool CheckRtmp();
        public abstract Dictionary<string, string> GetChannels();
        public abstract bool GetRtmp(out string rtmpUrl, out string streamName);

        public virtual bool GetRtmp(StartStreamArgs streamArgs)
        {
            return false;
        }

        public XmlDocument GetXmlConfig(string path)
        {
            return Host.GetXmlConfig(path);
        }

        public XmlDocument GetXmlConfigDefault(string path)
        {
            return Host.GetXmlConfig(path);
        }

        public static string UrlEncode(string text)
        {
            return WebUtility.UrlEncode(text);
        }
    }
}
