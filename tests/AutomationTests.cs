using System;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Example;
using Xunit;

namespace torneTec.PlatformManagement.Tests
{
    /// <summary>Automation information, platform information, register info, connection.</summary>
    public class AutomationTests
    {
        [Fact]
        public void Information_ComesFromSystemDescription()
        {
            ExampleHost host = Host.Start(systemFile: Host.EditedSystem("Intel Core i7-6820EQ", "Intel Atom E3950"));
            IPmSCALEXIOPlatform automation = host.Automation;
            Assert.Equal("Intel Atom E3950", automation.BoardHardware.CPU);
            Assert.Equal(2.8, automation.BoardHardware.Frequency);
            Assert.Equal(8192, automation.BoardHardware.RAMSize);
            Assert.Equal(32768, automation.BoardHardware.FlashDriveSize);
            Assert.Equal("2.1", automation.BoardHardware.ProductVersion);
            Assert.Equal("DS6001", automation.Identification.BoardType);
            Assert.Equal("00:0C:29:4A:61:0F", automation.Identification.MACAddress);
            Assert.Equal("127.0.0.1", automation.ConnectionSettings.IPAddress);
            Assert.Equal("DS6001", automation.ConnectionSettings.BoardName);
            Assert.Equal("", automation.ConnectionSettings.AliasName);
            Assert.Equal("5.12", automation.Software.BIOSVersion);
            Assert.Equal("3.2.1", automation.Software.FPGACoreVersion);
            Assert.Equal("2026-03-02", automation.Software.LastFPGAUpdate);
            Assert.Throws<NotSupportedException>(() => automation.GeneralSettings);
            Assert.Throws<NotSupportedException>(() => automation.Assignment);
            Assert.Throws<NotSupportedException>(() => automation.StartMeasurement());
            Assert.Throws<NotSupportedException>(() => automation.CanStartOnlineCalibration());
        }

        [Fact]
        public void PlatformInformation_AnswersForTheSystem()
        {
            ExampleHost host = Host.Start();
            IPlatformInformation information = host.Platform;
            Assert.Equal(68, information.GetPlatformInformation(PlatformInformation.PlatformState));
            Assert.Equal("SCALEXIO", information.GetPlatformInformation(PlatformInformation.PlatformTypeString));
            Assert.Equal("00:0C:29:4A:61:0F", information.GetPlatformInformation(PlatformInformation.MacAddress));
            Assert.Equal("DS6001", information.GetPlatformInformation(PlatformInformation.OfflineName));
            Assert.Equal(InterfaceConnectionType.OneInterface, information.GetPlatformInformation(PlatformInformation.EthernetInterfaceCount));
            Assert.Same(host.Access, information.GetPlatformInformation(PlatformInformation.ControlAPIAccess));
        }

        [Fact]
        public void RegisterInfo_ReadsBack()
        {
            ExampleHost host = Host.Start();
            IPmSCALEXIORegisterInfo registerInfo = (IPmSCALEXIORegisterInfo)host.Platform.RegistrationInfo;
            registerInfo.AliasName = "Bench 3";
            registerInfo.NetClient = "client";
            Assert.Equal("Bench 3", registerInfo.AliasName);
            Assert.Equal("client", registerInfo.NetClient);
            Assert.Equal("DS6001", registerInfo.BoardName);
            Assert.Equal(PlatformType.SCALEXIO, registerInfo.Type);
        }

        [Fact]
        public void Connection_FollowsTheSystem()
        {
            ExampleHost host = Host.Start();
            IPlatformInformation information = host.Platform;
            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            host.Automation.Disconnect();
            Assert.Equal(69, information.GetPlatformInformation(PlatformInformation.PlatformState));
            Assert.Empty(host.Platform.IOBoards);
            host.Automation.Connect();
            Assert.Equal(68, information.GetPlatformInformation(PlatformInformation.PlatformState));
            Assert.Equal("engine", host.Platform.RTApplications.Item(0).Name);
            Assert.Equal(2, System.Linq.Enumerable.Count(host.Platform.IOBoards));

            host.System.Withdraw();
            host.Platform.VerificationHelper.Verify();
            Assert.Equal(69, information.GetPlatformInformation(PlatformInformation.PlatformState));
            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            Assert.Contains("ErrorUnplugged", Host.Output.ToString());

            torneTec.DataAccessOperations.Platform.Announce(torneTec.DataAccessOperations.SimulatedSystem.Load(Host.File("system.xml")));
            host.Platform.VerificationHelper.Verify();
            Assert.Equal(68, information.GetPlatformInformation(PlatformInformation.PlatformState));
            Assert.Equal("00:0C:29:4A:61:0F", information.GetPlatformInformation(PlatformInformation.MacAddress));
            host.Automation.LoadRealtimeApplication(Host.File("vehicle.rta"));
            Assert.Equal("vehicle", host.Platform.RTApplications.Item(0).Name);
            host.Platform.Dispose();
        }

        [Fact]
        public void Connection_IgnoresSystemOnOtherAddress()
        {
            ExampleHost host = Host.Start();
            host.System.Withdraw();
            host.Platform.VerificationHelper.Verify();
            torneTec.DataAccessOperations.Platform.Announce(torneTec.DataAccessOperations.SimulatedSystem.Load(Host.EditedSystem("127.0.0.1", "127.0.0.2")));
            host.Platform.VerificationHelper.Verify();
            Assert.Equal(69, ((IPlatformInformation)host.Platform).GetPlatformInformation(PlatformInformation.PlatformState));
        }
    }
}
