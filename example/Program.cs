// A console program that does the host's part for the SCALEXIO platform plug-in and no more.
// It runs on the stand-ins in stubs/ (host framework, data access layer and a simulated SCALEXIO system).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using torneTec.DataAccessDataAccess;
using torneTec.DataAccessOperations;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Host;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.Platforms.Automation;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Helpers;

namespace torneTec.PlatformManagement.Example
{
    /// <summary>What the host does for one SCALEXIO system: mirror it, register it, create its platform.</summary>
    public sealed class ExampleHost
    {
        public string DescriptionFile;
        public SimulatedSystem System;
        public Access Access = new Access();
        public HostFeatureManager Features = new HostFeatureManager();
        public AccessPlatformSynchronisation Synchronizer;
        public SCALEXIORegisterInfo RegisterInfo = new SCALEXIORegisterInfo();
        public PlatformCreationInfo CreationInfo = new PlatformCreationInfo();
        public SCALEXIOPlatform Platform;
        public bool Created;

        public static ExampleHost Start(string descriptionFile, bool showChannels, bool showApplicationParts)
        {
            ExampleHost host = new ExampleHost { DescriptionFile = descriptionFile, System = SimulatedSystem.Load(descriptionFile) };
            host.Synchronizer = new AccessPlatformSynchronisation(host.Access);
            IObjectBase platformObject;
            using (TransactionHelper.CreateWriteTransaction(host.Access))
            {
                platformObject = AccessPlatformSynchronisation.AddPlatformToSynchronizer(host.System, host.Synchronizer, true, true);
            }
            host.RegisterInfo.BoardName = host.System.BoardName;
            host.RegisterInfo.MACAddress = host.System.MacAddress;
            host.RegisterInfo.IPAddress = host.System.IPAddress.ToString();
            host.RegisterInfo.SerialNumber = host.System.SerialNumber;
            host.CreationInfo.CreationInfo["CorePlatformManagementAccess"] = host.Access;
            host.CreationInfo.CreationInfo["DeviceHandle"] = host.System;
            host.CreationInfo.CreationInfo["ObjectBase"] = platformObject;
            host.CreationInfo.CreationInfo["AccessPlatformSyncronizer"] = host.Synchronizer;
            host.CreationInfo.CreationInfo["RegisterInfo"] = host.RegisterInfo;
            host.Platform = new SCALEXIOPlatform(host.CreationInfo, host.System.BoardName);
            XmlDocument configuration = new XmlDocument();
            configuration.LoadXml(string.Format("<Configuration><ShowChannels>{0}</ShowChannels><ShowApplicationParts>{1}</ShowApplicationParts></Configuration>",
                showChannels ? 1 : 0, showApplicationParts ? 1 : 0));
            host.Created = host.Platform.Create(host.Features, configuration);
            return host;
        }

        public IPmSCALEXIOPlatform Automation { get { return (IPmSCALEXIOPlatform)Platform.AutomationObject; } }

        public IHardwareNode Node(string hardwareType)
        {
            return Platform.FindNodes(node => node.HardwareType == hardwareType).FirstOrDefault();
        }
    }

    public static class Program
    {
        private static readonly int[] PlatformMenuIds = { 1, 4, 5, 7 };
        private static readonly int[] ApplicationMenuIds = { 20, 21, 22 };
        private static IControllableRealTimeApplication2 lastApplication;

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: SCALEXIOExample.exe <system description file>");
                return 2;
            }
            ExampleHost host = ExampleHost.Start(args[0], true, true);
            Console.WriteLine("Create: {0}, platform {1}", host.Created, host.Platform.DisplayName);
            host.Platform.RealTimeApplicationLoaded += (sender, e) => Console.WriteLine("Event: loaded {0} ({1})", e.Name, e.FullPath);
            host.Platform.RealTimeApplicationStarted += (sender, e) => Console.WriteLine("Event: started {0}", e.Name);
            host.Platform.RealTimeApplicationStopped += (sender, e) => Console.WriteLine("Event: stopped {0}", e.Name);
            host.Platform.RealTimeApplicationUnloaded += (sender, e) => Console.WriteLine("Event: unloaded {0}", e.Name);

            Dictionary<string, Action<string[]>> commands = Commands(host);
            Console.WriteLine("Type help for the commands.");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                Action<string[]> command;
                if (!commands.TryGetValue(words[0], out command))
                {
                    Console.WriteLine("unknown command {0}; type help", words[0]);
                    continue;
                }
                try
                {
                    command(words.Skip(1).ToArray());
                }
                catch (IndexOutOfRangeException)
                {
                    Console.WriteLine("missing argument; type help");
                }
                catch (Exception ex) when (ex is ArgumentException || ex is InvalidOperationException || ex is NotSupportedException || ex is ObjectDisposedException)
                {
                    Console.WriteLine("{0}: {1}", ex.GetType().Name, ex.Message);
                }
            }
            host.Platform.Dispose();
            return 0;
        }

        private static Dictionary<string, Action<string[]>> Commands(ExampleHost host)
        {
            SCALEXIOPlatform platform = host.Platform;
            Dictionary<string, Action<string[]>> commands = new Dictionary<string, Action<string[]>>
            {
                { "load", a => { if (a.Length == 0) platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 1); else host.Automation.LoadRealtimeApplication(a[0]); } },
                { "reload", a => platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 4) },
                { "controlled", a => host.Automation.LoadRealtimeApplicationControlled(a[0], a[1] == "1", a[2] == "1", ReducedCompatibilityBehavior.None) },
                { "start", a => platform.InvokeMenuCommand(ApplicationNode(host), 20) },
                { "stop", a => platform.InvokeMenuCommand(ApplicationNode(host), 21) },
                { "unload", a => platform.InvokeMenuCommand(ApplicationNode(host), 22) },
                { "app", a => Application(platform, a[0]) },
                { "connection", a => Print(host.Automation.ConnectionSettings) },
                { "identification", a => Print(host.Automation.Identification) },
                { "hardware", a => Print(host.Automation.BoardHardware) },
                { "software", a => Print(host.Automation.Software) },
                { "unsupported", a => Console.WriteLine(host.Automation.GeneralSettings) },
                { "info", a => Information(platform) },
                { "register", a => Register(host, a) },
                { "properties", a => platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 5) },
                { "firmware", a => platform.InvokeMenuCommand(host.Node("ProcessorBoard"), 7) },
                { "menus", a => Menus(host) },
                { "support", a => Support(platform) },
                { "boards", a => { foreach (IIOBoard board in platform.IOBoards) Console.WriteLine("{0}: {1}, revision {2}", board.DisplayName, board.Type, board.BoardRevision); } },
                { "tree", a => Tree(platform.PlatformTree, string.Empty) },
                { "view", a => host.Features.ViewProvider.SetView((PlatformView)Enum.Parse(typeof(PlatformView), a[0], true)) },
                { "disconnect", a => host.Automation.Disconnect() },
                { "connect", a => host.Automation.Connect() },
                { "goaway", a => host.System.Withdraw() },
                { "comeback", a => Platform.Announce(host.System = SimulatedSystem.Load(host.DescriptionFile)) },
                { "verify", a => { platform.VerificationHelper.Verify(); Information(platform); } },
            };
            commands["help"] = a => Console.WriteLine(
                "load [path] | reload | controlled <path> <stop 0|1> <start 0|1> | start | stop | unload | app start|stop|unload|state|parts\n" +
                "connection | identification | hardware | software | unsupported | info | register [board alias mac netclient]\n" +
                "properties | firmware | menus | support | boards | tree | view network|assembly\n" +
                "disconnect | connect | goaway | comeback | verify | help | quit");
            return commands;
        }

        private static IHardwareNode ApplicationNode(ExampleHost host)
        {
            IHardwareNode node = host.Node("Application");
            if (node == null) Console.WriteLine("no application node");
            return node;
        }

        private static void Application(SCALEXIOPlatform platform, string action)
        {
            // The application object stays in hand after its application is unloaded, as a client's would.
            IControllableRealTimeApplication2 application = platform.RTApplications.Item(0) as IControllableRealTimeApplication2 ?? lastApplication;
            lastApplication = application;
            if (application == null)
            {
                Console.WriteLine("no application loaded");
                return;
            }
            switch (action)
            {
                case "start": Console.WriteLine("Start: {0}", application.Start()); break;
                case "stop": Console.WriteLine("Stop: {0}", application.Stop()); break;
                case "unload": Console.WriteLine("Unload: {0}", application.Unload()); break;
                case "state": Console.WriteLine("{0}: {1}", application.Name, application.State); break;
                case "parts": foreach (IRealTimeApplicationPart part in application.ApplicationParts) Console.WriteLine("{0} {1}", part.ID, part.Name); break;
                default: Console.WriteLine("app start|stop|unload|state|parts"); break;
            }
        }

        private static void Print(object information)
        {
            foreach (Type type in information.GetType().GetInterfaces().Where(type => type.Name.StartsWith("IPmSCALEXIO")))
            {
                foreach (System.Reflection.PropertyInfo property in type.GetProperties()) Console.WriteLine("{0}: {1}", property.Name, property.GetValue(information));
            }
        }

        private static void Information(SCALEXIOPlatform platform)
        {
            foreach (PlatformInformation information in Enum.GetValues(typeof(PlatformInformation)))
            {
                if (platform.HasPlatformInformation(information)) Console.WriteLine("{0}: {1}", information, platform.GetPlatformInformation(information));
            }
        }

        private static void Register(ExampleHost host, string[] values)
        {
            IPmSCALEXIORegisterInfo registerInfo = (IPmSCALEXIORegisterInfo)host.Platform.RegistrationInfo;
            if (values.Length == 4)
            {
                registerInfo.BoardName = values[0];
                registerInfo.AliasName = values[1];
                registerInfo.MACAddress = values[2];
                registerInfo.NetClient = values[3];
            }
            else if (values.Length != 0)
            {
                Console.WriteLine("register [board alias mac netclient]");
                return;
            }
            Print(registerInfo);
        }

        private static void Menus(ExampleHost host)
        {
            Menus(host.Platform, host.Node("ProcessorBoard"), PlatformMenuIds);
            Menus(host.Platform, host.Node("Application"), ApplicationMenuIds);
        }

        private static void Menus(SCALEXIOPlatform platform, IHardwareNode node, int[] ids)
        {
            foreach (int id in node == null ? new int[0] : ids)
            {
                Console.WriteLine("{0} menu {1}: \"{2}\" enabled {3}", node.Name, id, platform.GetMenuItemText(node, id), platform.GetMenuItemEnabled(node, id));
            }
        }

        private static void Support(SCALEXIOPlatform platform)
        {
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateElement("SupportInfo"));
            platform.SerializeHardware(document.DocumentElement);
            using (XmlWriter writer = XmlWriter.Create(Console.Out, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                document.WriteTo(writer);
            }
            Console.WriteLine();
        }

        private static void Tree(IEnumerable<IPlatformNode> nodes, string indent)
        {
            foreach (IPlatformNode node in nodes)
            {
                Console.WriteLine("{0}{1} [{2}, {3}]", indent, node.DisplayText, node.Type, node.Image);
                Tree(node.Children, indent + "  ");
            }
        }
    }
}
