// Stand-in for the host application's add-in framework: named values that the host keeps for a service.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace SplitMediaLabs.Xsplit.AddinFramework
{
    public class ServiceProperties : Dictionary<string, string>
    {
        public string GetStringProperty(string name)
        {
            string value;
            return TryGetValue(name, out value) ? value : null;
        }

        public void SetStringProperty(string name, string value)
        {
            this[name] = value;
        }

        public int GetIntegerProperty(string name)
        {
            string value = GetStringProperty(name);
            return value == null ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
        }

        public void SetIntegerProperty(string name, int value)
        {
            this[name] = value.ToString(CultureInfo.InvariantCulture);
        }

        public byte[] GetDataProperty(string name)
        {
            string value = GetStringProperty(name);
            return value == null ? null : Convert.FromBase64String(value);
        }

        public void SetDataProperty(string name, byte[] value)
        {
            this[name] = value == null ? null : Convert.ToBase64String(value);
        }
    }

    public class ServicePropertiesList : List<ServiceProperties>
    {
        public string Id { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>The list in text, or an empty list where there is none.</summary>
        public static ServicePropertiesList Deserialize(string text)
        {
            return string.IsNullOrEmpty(text) ? new ServicePropertiesList() : JsonConvert.DeserializeObject<ServicePropertiesList>(text);
        }
    }
}
