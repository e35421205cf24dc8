using System;
using System.Linq;
using System.Xml;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Example;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.Platforms;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Helpers;
using torneTec.DataAccessDataAccess;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace torneTec.PlatformManagement.Tests
{
    /// <summary>Creation, menus, support info, I/O boards, tree and view.</summary>
    public class PlatformTests
    {
        [Fact]
        public void Create_ShowsNameAndAddress()
        {
            ExampleHost host = Host.Start();
            Assert.True(host.Created);
            Assert.Equal("DS6001 (IP: 127.0.0.1)", host.Platform.DisplayName);
        }

        [Theory]
        [InlineData("CorePlatformManagementAccess")]
        [InlineData("DeviceHandle")]
        [InlineData("ObjectBase")]
        [InlineData("AccessPlatformSyncronizer")]
        public void Create_FailsWithoutCreationInfoEntry(string entry)
        {
            ExampleHost host = Host.Start();
            host.CreationInfo.CreationInfo.Remove(entry);
            SCALEXIOPlatform platform = new SCALEXIOPlatform(host.CreationInfo, "other");
            Assert.False(platform.Create(host.Features, new XmlDocument()));
        }

        [Fact]
        public void PropertiesFirmwareAndMenuTexts()
        {
            ExampleHost host = Host.Start();
            IHardwareNode board = host.Node("ProcessorBoard");
            host.Platform.InvokeMenuCommand(board, 5);
            host.Platform.InvokeMenuCommand(board, 7);
            Assert.Contains("Property pages \"DS6001 Properties\" of DS6001, node DS6001 Processor Board", Host.Output.ToString());
            Assert.Contains("Firmware update of DS6001", Host.Output.ToString());
            Assert.Equal(new[] { "Load Application...", "Properties...", "Update Firmware...", "" },
                new[] { 1, 5, 7, 20 }.Select(id => host.Platform.GetMenuItemText(board, id)));
        }

        private static XmlElement Support(ExampleHost host)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("SupportInfo"));
            host.Platform.SerializeHardware(document.DocumentElement);
            return document.DocumentElement;
        }

        [Fact]
        public void SupportInfo_FollowsApplicationAndView()
        {
            ExampleHost host = Host.Start();
            XmlElement info = Support(host);
            Assert.Null(info["SystemType"]);
            Assert.Equal("No application loaded.", info["ApplicationPart"].InnerText);
            Assert.Equal("SCX-104233", info["SerialNumber"].InnerText);
            Assert.Equal("3.2.1", info["SmartIOCNETLinkBoard"]["FPGACoreVersion"].InnerText);
            Assert.Equal(new[] { "5", "2" }, info.SelectNodes("//SmartIoBoard/SlotNumber").Cast<XmlNode>().Select(node => node.InnerText));

            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            Assert.Equal("SingleProcessorSystem", Support(host)["SystemType"].InnerText);
            host.Automation.LoadRealtimeApplication(Host.File("vehicle.rta"));
            info = Support(host);
            Assert.Equal("MultiProcessorSystem", info["SystemType"].InnerText);
            Assert.Equal(new[] { "VehicleDynamics", "Powertrain" }, info.SelectNodes("ApplicationPart").Cast<XmlNode>().Select(node => node.InnerText));
            Assert.Equal("Loaded", info.SelectSingleNode("//Application/ApplicationState").InnerText);

            host.Features.ViewProvider.SetView(PlatformView.Assembly);
            info = Support(host);
            Assert.Equal("Assembly", info["View"].InnerText);
            Assert.Equal("VehicleDynamics", info["ProcessorBoard"]["ApplicationPart"].InnerText);
            Assert.Null(info.SelectSingleNode("//ProcessorBoard/GlobalRAMSize"));
        }

        [Fact]
        public void IOBoards_ParseTypeFromDSNumber()
        {
            ExampleHost host = Host.Start(systemFile: Host.EditedSystem("<Property Name=\"DSNumber\" Value=\"DS2655\" />", "<Property Name=\"DSNumber\" Value=\"DS9999\" />"));
            Assert.Equal(new[] { "DS2655 FPGA Base Board Undefined 1.3", "DS2601 Signal Measurement Board DS2601 2.0" },
                host.Platform.IOBoards.Select(board => board.DisplayName + " " + board.Type + " " + board.BoardRevision));
        }

        private static string Tree(System.Collections.Generic.IEnumerable<IPlatformNode> nodes)
        {
            return string.Join(",", nodes.Select(node => node.DisplayText + (node.Children.Any() ? "(" + Tree(node.Children) + ")" : "")));
        }

        [Fact]
        public void Tree_SortedAndRebuiltInOtherView()
        {
            ExampleHost host = Host.Start();
            host.Automation.LoadRealtimeApplication(Host.File("vehicle.rta"));
            host.Features.ViewProvider.SetView(PlatformView.Assembly);
            Assert.Equal("SCALEXIO Rack(Angle Unit A,Angle Unit B,DS2601 Signal Measurement Board,DS2655 FPGA Base Board,"
                + "DS6001 Processor Board(vehicle(VehicleDynamics,Powertrain)),DS6011 IOCNET Link Board)", Tree(host.Platform.PlatformTree));

            // A subsidiary added in the assembly view resynchronizes the hardware tree.
            using (TransactionHelper.CreateWriteTransaction(host.Access))
            {
                IObjectBase unit = host.Access.CreateObject();
                host.Access.SetValue(unit, "HardwareType", "SmartAngleUnits");
                host.Access.SetValue(unit, "Name", "Angle Unit C");
                Relation.ToSubsidiary(host.Access).AddChild((IObjectBase)host.CreationInfo.CreationInfo["ObjectBase"], unit);
            }
            Assert.Single(host.Platform.FindNodes(node => node.Name == "Angle Unit C"));
            host.Features.ViewProvider.SetView(PlatformView.Network);
            Assert.Equal("DS6001 Processor Board(vehicle(VehicleDynamics,Powertrain),DS6011 IOCNET Link Board("
                + "DS2601 Signal Measurement Board(Analog In 1,Analog In 2),DS2655 FPGA Base Board(Digital In 1)))", Tree(host.Platform.PlatformTree));

            // A disposed platform no longer follows the application parts.
            AdvancedHardwareNode<IObjectBase> application = (AdvancedHardwareNode<IObjectBase>)host.Node("Application");
            host.Platform.Dispose();
            using (TransactionHelper.CreateWriteTransaction(host.Access))
            {
                Relation.ToRealTimeApplicationPartInstances(host.Access).AddChild(application.Source, host.Access.CreateObject());
            }
            Assert.Equal(2, application.Children.Count());
        }

        [Fact]
        public void Configuration_HidesChannelsAndParts()
        {
            ExampleHost host = Host.Start(showChannels: false, showApplicationParts: false);
            host.Automation.LoadRealtimeApplication(Host.File("vehicle.rta"));
            Assert.Equal("DS6001 Processor Board(vehicle,DS6011 IOCNET Link Board(DS2601 Signal Measurement Board,DS2655 FPGA Base Board))",
                Tree(host.Platform.PlatformTree));
        }
    }
}
