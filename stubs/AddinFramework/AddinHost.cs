// Stand-in for the host application's add-in framework: the host's side, with the settings
// (data folder, service config, upload capacity) that the host would take from its own setup.
using System;
using System.IO;
using System.Xml;
using SplitMediaLabs.Xsplit.AddinFramework.Classes;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public class AddinHost
    {
        /// <summary>Folder where the host keeps the add-ins' data, so that a later start finds it.</summary>
        public string DataFolder { get; set; }

        /// <summary>The service config XML of the add-in.</summary>
        public string ServiceConfigFile { get; set; }

        /// <summary>The upload capacity, in kbps, that the bandwidth tester finds.</summary>
        public int UploadCapacity { get; set; }

        /// <summary>The host's output sizes; the first entry is the stage's own size.</summary>
        public ResolutionList SelectedResolutions { get; set; }

        public AddinHost()
        {
            SelectedResolutions = new ResolutionList
            {
                new Resolution(1280, 720), new Resolution(320, 240), new Resolution(640, 360), new Resolution(640, 480),
                new Resolution(800, 600), new Resolution(960, 540), new Resolution(960, 720), new Resolution(1280, 720),
                new Resolution(1920, 1080)
            };
        }

        public string LoadShareServiceData(string key)
        {
            string path = DataPath(key);
            return File.Exists(path) ? File.ReadAllText(path) : null;
        }

        public void StoreShareServiceData(string key, string data)
        {
            Directory.CreateDirectory(DataFolder);
            File.WriteAllText(DataPath(key), data);
        }

        private string DataPath(string key)
        {
            return Path.Combine(DataFolder, Uri.EscapeDataString(key));
        }

        /// <summary>Requests that the host carries out; this host prints them.</summary>
        public void CallFunction(string name, params object[] args)
        {
            Console.WriteLine(name + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>The node at the path in the service config, as a document, or null.</summary>
        public XmlDocument GetXmlConfig(string path)
        {
            if (!File.Exists(ServiceConfigFile))
                return null;
            var config = new XmlDocument();
            config.Load(ServiceConfigFile);
            XmlNode node = config.SelectSingleNode(path);
            if (node == null)
                return null;
            var result = new XmlDocument();
            result.AppendChild(result.ImportNode(node, true));
            return result;
        }
    }
}
