using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Example;
using Xunit;

namespace torneTec.PlatformManagement.Tests
{
    /// <summary>Loading, reloading, controlled loading and controlling applications.</summary>
    public class ApplicationTests
    {
        private readonly ExampleHost host = Host.Start();
        private readonly List<string> events = new List<string>();

        public ApplicationTests()
        {
            host.Platform.RealTimeApplicationLoaded += (sender, e) => events.Add("loaded " + e.Name);
            host.Platform.RealTimeApplicationStarted += (sender, e) => events.Add("started " + e.Name);
            host.Platform.RealTimeApplicationStopped += (sender, e) => events.Add("stopped " + e.Name);
            host.Platform.RealTimeApplicationUnloaded += (sender, e) => events.Add("unloaded " + e.Name);
        }

        private IControllableRealTimeApplication2 Application
        {
            get { return host.Platform.RTApplications.Item(0) as IControllableRealTimeApplication2; }
        }

        [Fact]
        public void LoadFromMenu_DownloadsTheFileAsked()
        {
            Host.Answer(Host.File("vehicle.rta"));
            host.Platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 1);
            Assert.Contains("InfoDownloadSucceeded", Host.Output.ToString());
            Assert.Equal(new[] { "loaded vehicle" }, events);
            Assert.Equal(new[] { "VehicleDynamics", "Powertrain" }, Application.ApplicationParts.Select(part => part.Name));
            IHardwareNode node = host.Node("ProcessorBoard").Children.Single(child => child.HardwareType == "Application");
            Assert.Equal(Host.File("vehicle.rta"), node.GetProperty("ApplicationFullPath").ToString());
        }

        [Fact]
        public void Load_ResolvesSdfAndRefusesWrongInput()
        {
            host.Automation.LoadRealtimeApplication(Host.File("vehicle.sdf"));
            Assert.Equal(Host.File("vehicle.rta"), Application.FullPath);

            Host.Answer("");
            host.Automation.LoadRealtimeApplication(Host.File("other.sdf"));
            Assert.Contains("ErrorApplicationTypeMismatch", Host.Output.ToString());
            host.Automation.LoadRealtimeApplication(Host.File("missing.rta"));
            Assert.Contains("ErrorInvalidApplicationPath", Host.Output.ToString());
            host.Automation.LoadRealtimeApplication(Host.File("system.xml"));
            Assert.Equal(2, Host.Output.ToString().Split('\n').Count(line => line.Contains("ErrorInvalidApplicationPath")));
            host.Platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 1);
            Assert.Equal(new[] { "loaded vehicle" }, events);
            Assert.Equal("vehicle", Application.Name);
        }

        [Fact]
        public void Reload_OnlyWhenLoadedAndConfirmed()
        {
            IHardwareNode board = host.Node("ProcessorBoard");
            Assert.False(host.Platform.GetMenuItemEnabled(board, 4));
            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            Assert.True(host.Platform.GetMenuItemEnabled(board, 4));
            ulong firstId = Application.ID;

            Host.Answer("n", "y");
            host.Platform.InvokeMenuCommand(board, 4);
            Assert.Equal(firstId, Application.ID);
            host.Platform.InvokeMenuCommand(board, 4);
            Assert.Contains("Question QuestReload", Host.Output.ToString());
            Assert.NotEqual(firstId, Application.ID);
            Assert.Equal(new[] { "loaded engine", "unloaded engine", "loaded engine" }, events);
        }

        [Fact]
        public void ControlledLoad_ReplacesAndStarts()
        {
            host.Automation.LoadRealtimeApplicationControlled(Host.File("vehicle.rta"), false, false, ReducedCompatibilityBehavior.None);
            Assert.Throws<InvalidOperationException>(() =>
                host.Automation.LoadRealtimeApplicationControlled(Host.File("engine.rta"), false, false, ReducedCompatibilityBehavior.None));
            Assert.Throws<ArgumentException>(() =>
                host.Automation.LoadRealtimeApplicationControlled(Host.File("missing.rta"), true, false, ReducedCompatibilityBehavior.None));

            host.Automation.LoadRealtimeApplicationControlled(Host.File("engine.rta"), true, true, ReducedCompatibilityBehavior.RCS03b);
            Assert.Equal("engine", Application.Name);
            Assert.Equal(ApplicationState.Running, Application.State);
            Assert.Equal(new[] { "loaded vehicle", "stopped vehicle", "unloaded vehicle", "loaded engine", "started engine" }, events);
        }

        [Fact]
        public void ApplicationNodeMenus_FollowState()
        {
            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            Func<int, bool> enabled = id => host.Platform.GetMenuItemEnabled(host.Node("Application"), id);
            Assert.True(enabled(20) && !enabled(21));

            host.Platform.InvokeMenuCommand(host.Node("Application"), 20);
            Assert.True(!enabled(20) && enabled(21));
            Assert.Equal(ApplicationState.Running, host.Node("Application").GetProperty("ApplicationState").Value);
            host.Platform.InvokeMenuCommand(host.Node("Application"), 21);
            Assert.Equal(ApplicationState.Stopped, Application.State);

            Host.Answer("n", "y");
            host.Platform.InvokeMenuCommand(host.Node("Application"), 22);
            Assert.Equal(1, host.Platform.RTApplications.Count);
            host.Platform.InvokeMenuCommand(host.Node("Application"), 22);
            Assert.Equal(0, host.Platform.RTApplications.Count);
            Assert.Null(host.Node("Application"));
            Assert.Equal(new[] { "loaded engine", "started engine", "stopped engine", "unloaded engine" }, events);
        }

        [Fact]
        public void ApplicationObject_ReportsSuccessAndFailure()
        {
            host.Automation.LoadRealtimeApplication(Host.File("engine.rta"));
            IControllableRealTimeApplication2 application = Application;
            Assert.True(application.Start());
            Assert.Equal(ApplicationState.Running, application.State);
            Assert.True(application.Stop());
            Assert.Equal(new[] { "EngineControl" }, application.ApplicationParts.Select(part => part.Name));
            Assert.True(application.Unload());
            Assert.False(application.Start());
            Assert.False(application.Stop());
            Assert.False(application.Unload());
            Assert.Equal(ApplicationState.Unkown, application.State);
            string output = Host.Output.ToString();
            foreach (string message in new[] { "InfoStartSucceeded", "InfoStopSucceeded", "InfoUnloadSucceeded", "ErrorStartFailed", "ErrorStopFailed", "ErrorUnloadFailed" })
            {
                Assert.Contains(message + " SCALEXIOPlatform 6/1821", output);
            }
        }
    }
}
