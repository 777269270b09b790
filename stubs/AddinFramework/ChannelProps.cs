// Stand-in for the host application's add-in framework: the base forms of an add-in's channel dialogs.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SplitMediaLabs.StreamingSdk;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public abstract class ChannelProps : Form
    {
        /// <summary>The channel's auth, which the host asks for the stream address.</summary>
        public StreamAuth _oAuth;
        protected ServicePropertiesList _serviceProfiles;
        private AddinHost _host;
        private Channel _channel;
        private Dictionary<string, string> _strings;

        public abstract Guid ServiceId { get; }
        public string ProfileId { get; set; }
        public Channel ChannelDefaults { get; set; }
        public Channel ChannelDefaults2 { get; set; }

        /// <summary>The host; its auth is given the same.</summary>
        public AddinHost Host
        {
            get { return _host; }
            set { _host = _oAuth.Host = value; }
        }

        /// <summary>The channel; its auth is given the same.</summary>
        public Channel Channel
        {
            get { return _channel; }
            set { _channel = _oAuth.Channel = value; }
        }

        public ServicePropertiesList ServiceProfiles
        {
            get { return _serviceProfiles ?? (_serviceProfiles = new ServicePropertiesList() { Id = ProfileId }); }
        }

        public void LoadServiceProfile(string profileId)
        {
            _serviceProfiles = ServicePropertiesList.Deserialize(Host.LoadShareServiceData("profile-" + profileId));
            _serviceProfiles.Id = profileId;
        }

        public void SaveServiceProfile(AddinHost host, string profileId)
        {
            host.StoreShareServiceData("profile-" + profileId, ServiceProfiles.Serialize());
        }

        /// <summary>The text for key from the add-in's strings file (key=text lines, beside the add-in).</summary>
        public string GetLocalizedText(string key, string defaultText = null)
        {
            if (_strings == null)
            {
                _strings = new Dictionary<string, string>();
                foreach (string line in File.ReadAllLines(Path.ChangeExtension(GetType().Assembly.Location, ".lang")))
                {
                    int split = line.IndexOf('=');
                    if (split > 0)
                        _strings[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            string text;
            return _strings.TryGetValue(key, out text) ? text : defaultText ?? key;
        }

        /// <summary>Gives each control its text from the strings file, with {0} as the service's name.</summary>
        public void LocalizeControl(Control control)
        {
            string text = GetLocalizedText(control.Name, control.Text);
            if (text.Contains("{0}"))
                text = string.Format(text, Channel.ServiceName);
            if (text != control.Text)
                control.Text = text;
            foreach (Control child in control.Controls)
                LocalizeControl(child);
        }

        /// <summary>The host's theme: input boxes keep dark text on their light background.</summary>
        public void ApplyTheme()
        {
            ApplyTheme(this);
        }

        private static void ApplyTheme(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is TextBoxBase || child is UpDownBase || child is ComboBox)
                    child.ForeColor = SystemColors.WindowText;
                ApplyTheme(child);
            }
        }

        /// <summary>Called by the host when it fixes the channel's settings.</summary>
        public void FixChannelSettings(bool isEditing)
        {
            OnBeforeFixChannelSettings(isEditing);
        }

        protected virtual void OnBeforeFixChannelSettings(bool isEditing)
        {
        }
    }

    public abstract class AutoSetupChannel : ChannelProps
    {
        public bool HideResolutionSetting { get; set; }

        /// <summary>The largest picture, in pixels, that the data rate in kbps carries.</summary>
        public long GetMaxPixelsByDataRate(int dataRate)
        {
            return dataRate * 512L;
        }

        /// <summary>
        /// Tests the channel's MaxBitrate against the host's upload capacity, at the test address
        /// that the channel's auth gives.
        /// </summary>
        public DialogResult TestBandwidth(Action<TestBandwidthEventArgs> onSuccess, Action<TestBandwidthEventArgs> onFailure)
        {
            var args = new StartStreamArgs(Channel, true);
            if (!_oAuth.GetRtmp(args) || string.IsNullOrEmpty(args.RtmpUrl))
            {
                onFailure(new TestBandwidthEventArgs());
                return DialogResult.OK;
            }
            int rate = int.Parse(Channel.MaxBitrate.TrimEnd('k'));
            bool dips = rate > Host.UploadCapacity;
            onSuccess(new TestBandwidthEventArgs() { DipCount = dips ? 1 : 0, SuggestedMaxRate = dips ? Host.UploadCapacity : rate });
            return DialogResult.OK;
        }
    }
}
