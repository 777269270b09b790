using System;
using System.IO;
using elnono;
using SplitMediaLabs.Xsplit.AddinFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace elnono.Tests
{
    /// <summary>Joins the add-in's wizard to a host the way the host does.</summary>
    static class Wizards
    {
        public static AddinHost NewHost()
        {
            return new AddinHost() { DataFolder = Path.Combine(Path.GetTempPath(), "elnono-tests", Guid.NewGuid().ToString()) };
        }

        public static AutoSetup Create(AddinHost host, Channel channel = null)
        {
            return new AutoSetup() { Host = host, Channel = channel ?? new Channel() { ServiceName = AutoSetup.ServiceName }, ProfileId = "profile-1" };
        }
    }
}
