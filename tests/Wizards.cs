using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Xml;
using elnono.Api;
using SplitMediaLabs.Xsplit.AddinFramework;
using XSplit.ControlLibrary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elnono.Tests
{
    /// <summary>Joins the add-in's wizard to a host and to the web API replacement the way the host does.</summary>
    static class Wizards
    {
        public static readonly ApiServer Api = StartApi();
        /// <summary>The messages that the wizard showed; each is answered with Reply.</summary>
        public static readonly List<string> Messages = new List<string>();
        public static DialogResult Reply = DialogResult.OK;

        static Wizards()
        {
            frmMessageBox.Answer = text =>
            {
                Messages.Add(text);
                return Reply;
            };
        }

        /// <summary>A web API replacement on a free loopback port.</summary>
        public static ApiServer StartApi()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return new ApiServer(port, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "api.json"));
        }

        /// <summary>A host with its own data folder, whose service config points at api.</summary>
        public static AddinHost NewHost(ApiServer api = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), "elnono-tests", Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var config = new XmlDocument();
            config.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "service.xml"));
            config.SelectSingleNode("config/apiUrl").InnerText = (api ?? Api).Url;
            config.Save(Path.Combine(folder, "service.xml"));
            return new AddinHost() { DataFolder = folder, ServiceConfigFile = Path.Combine(folder, "service.xml"), UploadCapacity = 2000 };
        }

        public static AutoSetup Create(AddinHost host, Channel channel = null)
        {
            return new AutoSetup() { Host = host, Channel = channel ?? new Channel() { ServiceName = AutoSetup.ServiceName }, ProfileId = "profile-1" };
        }

        public static AutoSetup Show(AddinHost host)
        {
            AutoSetup wizard = Create(host);
            wizard.Show();
            return wizard;
        }

        public static T Find<T>(Control wizard, string name) where T : Control
        {
            return (T)wizard.Controls.Find(name, true)[0];
        }

        /// <summary>Clicks the button and gives the last message that it showed, or null.</summary>
        public static string Click(Control wizard, string button)
        {
            Messages.Clear();
            Find<Button>(wizard, button).PerformClick();
            return Messages.Count > 0 ? Messages[Messages.Count - 1] : null;
        }

        /// <summary>A shown wizard past its sign-in page.</summary>
        public static AutoSetup SignedIn(AddinHost host, string username = "alice", string password = "wonderland1")
        {
            AutoSetup wizard = Show(host);
            Assert.Null(SignIn(wizard, username, password));
            return wizard;
        }

        /// <summary>Next on the sign-in page.</summary>
        public static string SignIn(Control wizard, string username, string password)
        {
            Find<TextBox>(wizard, "txtUsername").Text = username;
            Find<TextBox>(wizard, "txtPassword").Text = password;
            return Click(wizard, "btnNext");
        }
    }
}
