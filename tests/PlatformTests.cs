using System;
using System.IO;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.PlatformManagement.Tests
{
    public class PlatformTests
    {
        [Fact]
        public void Create_ShowsNameAndAddress()
        {
            ExampleHost host = Host.Start();
            Assert.True(host.Created);
            Assert.Equal("DS6001 (IP: 127.0.0.1)", host.Platform.DisplayName);
        }
    }
}
