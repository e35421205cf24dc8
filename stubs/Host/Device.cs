// Stand-in for the SCALEXIO real-time system and the host's device operations (torneTec.DataAccessOperations).
// A simulated system is read from a system description file; applications are read from their files.
// Nothing is contacted. Not the real device or its driver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.DataAccessOperations
{
    /// <summary>
    /// A SCALEXIO system as a system description file gives it: addresses, board name, serial number and
    /// its hardware in the network and the assembly view. It holds at most one real-time application.
    /// </summary>
    public sealed class SimulatedSystem : IDisposable
    {
        private static ulong lastId;

        public sealed class HardwareItem
        {
            public string Type;
            public string Name;
            public Dictionary<string, object> Properties = new Dictionary<string, object>();
            public List<HardwareItem> Children = new List<HardwareItem>();
        }

        internal sealed class Application
        {
            public ulong Id;
            public string Path;
            public string Name;
            public DateTime BuildDate;
            public int State;
            public Dictionary<uint, string> Parts = new Dictionary<uint, string>();
        }

        public IPAddress IPAddress { get; private set; }
        public string MacAddress { get; private set; }
        public string BoardName { get; private set; }
        public string SerialNumber { get; private set; }
        public List<HardwareItem> Network { get; private set; }
        public List<HardwareItem> Assembly { get; private set; }
        internal Application LoadedApplication;
        internal Action<RealTimeApplication.RealTimeApplicationChangedEventArgs> ApplicationChanged;

        /// <summary>Raised when the system leaves the network.</summary>
        public event Action<SimulatedSystem> Withdrawn;

        /// <summary>Reads a system description file.</summary>
        public static SimulatedSystem Load(string descriptionFile)
        {
            XElement root = XDocument.Load(descriptionFile).Root;
            return new SimulatedSystem
            {
                IPAddress = IPAddress.Parse((string)root.Attribute("IPAddress")),
                MacAddress = (string)root.Attribute("MACAddress"),
                BoardName = (string)root.Attribute("BoardName"),
                SerialNumber = (string)root.Attribute("SerialNumber"),
                Network = ReadItems(root.Element("Network")),
                Assembly = ReadItems(root.Element("Assembly")),
            };
        }

        private static List<HardwareItem> ReadItems(XElement parent)
        {
            if (parent == null) return new List<HardwareItem>();
            return parent.Elements("Node").Select(element => new HardwareItem
            {
                Type = (string)element.Attribute("Type"),
                Name = (string)element.Attribute("Name"),
                Properties = element.Elements("Property").ToDictionary(
                    property => (string)property.Attribute("Name"),
                    property => Convert.ChangeType((string)property.Attribute("Value"),
                        Type.GetType("System." + ((string)property.Attribute("Type") ?? "String")), CultureInfo.InvariantCulture)),
                Children = ReadItems(element),
            }).ToList();
        }

        /// <summary>The system leaves the network.</summary>
        public void Withdraw()
        {
            if (Withdrawn != null) Withdrawn(this);
        }

        internal static ulong NextId() { return ++lastId; }

        internal void Raise(ulong id, bool loaded, bool unloaded, bool stateChanged)
        {
            Action<RealTimeApplication.RealTimeApplicationChangedEventArgs> handlers = ApplicationChanged;
            if (handlers == null) return;
            RealTimeApplication.RealTimeApplicationChangedEventArgs args = new RealTimeApplication.RealTimeApplicationChangedEventArgs(this, id, loaded, unloaded, stateChanged);
            foreach (Action<RealTimeApplication.RealTimeApplicationChangedEventArgs> handler in handlers.GetInvocationList()) handler(args);
        }

        public void Dispose()
        {
        }
    }

    public static class Platform
    {
        private static readonly Dictionary<string, Action<NewPlatformEventArgs>> newPlatformHandlers = new Dictionary<string, Action<NewPlatformEventArgs>>();

        public sealed class NewPlatformEventArgs : EventArgs
        {
            public NewPlatformEventArgs(IDisposable platformHandle) { PlatformHandle = platformHandle; }
            public IDisposable PlatformHandle { get; }
        }

        public static IResult GetPlatformInformation(IDisposable platformHandle, out IFunction<string, object> information)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            information = system == null ? null : new MapFunction(new Dictionary<string, object>
            {
                { "IPAddress", system.IPAddress },
                { "MacAddress", system.MacAddress },
                { "BoardName", system.BoardName },
                { "SerialNumber", system.SerialNumber },
            });
            return Result.Of(system != null);
        }

        public static void RegisterOnNewPlatform(IPAddress address, Action<NewPlatformEventArgs> handler)
        {
            Action<NewPlatformEventArgs> handlers;
            newPlatformHandlers.TryGetValue(address.ToString(), out handlers);
            newPlatformHandlers[address.ToString()] = handlers + handler;
        }

        public static void UnregisterOnNewPlatform(IPAddress address, Action<NewPlatformEventArgs> handler)
        {
            Action<NewPlatformEventArgs> handlers;
            if (newPlatformHandlers.TryGetValue(address.ToString(), out handlers)) newPlatformHandlers[address.ToString()] = handlers - handler;
        }

        /// <summary>A system appears on the network: those waiting for its IP address are told.</summary>
        public static void Announce(SimulatedSystem system)
        {
            Action<NewPlatformEventArgs> handlers;
            if (newPlatformHandlers.TryGetValue(system.IPAddress.ToString(), out handlers) && handlers != null)
            {
                handlers(new NewPlatformEventArgs(system));
            }
        }
    }

    public static class RealTimeApplication
    {
        public enum ApplicationState { Loaded = 2, Running = 3, Stopped = 4 }

        public sealed class RealTimeApplicationChangedEventArgs : EventArgs
        {
            internal RealTimeApplicationChangedEventArgs(SimulatedSystem system, ulong id, bool loaded, bool unloaded, bool stateChanged)
            {
                System = system; ApplicationId = id; Loaded = loaded; Unloaded = unloaded; StateChanged = stateChanged;
            }
            public SimulatedSystem System { get; }
            public ulong ApplicationId { get; }
            public bool Loaded { get; }
            public bool Unloaded { get; }
            public bool StateChanged { get; }
        }

        public sealed class DownloadProgressEventArgs : EventArgs
        {
            public int Progress;
            public string ApplicationName;
            public string Message;
            public string Status;
        }

        private static SimulatedSystem.Application Find(IDisposable platformHandle, ulong id)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            return system != null && system.LoadedApplication != null && system.LoadedApplication.Id == id ? system.LoadedApplication : null;
        }

        public static IResult GetApplicationIds(IDisposable platformHandle, out IEnumerable<ulong> ids)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            ids = system != null && system.LoadedApplication != null ? new[] { system.LoadedApplication.Id } : new ulong[0];
            return Result.Of(system != null);
        }

        public static IResult GetLoadedApplication(IDisposable platformHandle, string path, out ulong id)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            SimulatedSystem.Application application = system == null ? null : system.LoadedApplication;
            id = application != null && string.Equals(Path.GetFullPath(application.Path), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase) ? application.Id : 0;
            return Result.Of(system != null);
        }

        public static IResult GetApplicationInformation(IDisposable platformHandle, ulong id, out IFunction<string, object> information)
        {
            SimulatedSystem.Application application = Find(platformHandle, id);
            information = application == null ? null : new MapFunction(new Dictionary<string, object>
            {
                { "Path", application.Path },
                { "Name", application.Name },
                { "BuildDate", (DateTime?)application.BuildDate },
                { "State", application.State },
            });
            return Result.Of(application != null);
        }

        public static IResult GetApplicationPartIds(IDisposable platformHandle, ulong id, out IEnumerable<uint> partIds)
        {
            SimulatedSystem.Application application = Find(platformHandle, id);
            partIds = application == null ? null : application.Parts.Keys.ToList();
            return Result.Of(application != null);
        }

        public static IResult GetApplicationPartInformation(IDisposable platformHandle, uint partId, out IFunction<string, object> information)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            string name = null;
            bool found = system != null && system.LoadedApplication != null && system.LoadedApplication.Parts.TryGetValue(partId, out name);
            information = found ? new MapFunction(new Dictionary<string, object> { { "Name", name } }) : null;
            return Result.Of(found);
        }

        public static IResult StartApplication(IDisposable platformHandle, ulong id) { return SetState(platformHandle, id, ApplicationState.Running); }

        public static IResult StopApplication(IDisposable platformHandle, ulong id) { return SetState(platformHandle, id, ApplicationState.Stopped); }

        private static IResult SetState(IDisposable platformHandle, ulong id, ApplicationState state)
        {
            SimulatedSystem.Application application = Find(platformHandle, id);
            if (application == null) return Result.Failure;
            application.State = (int)state;
            ((SimulatedSystem)platformHandle).Raise(id, false, false, true);
            return Result.Success;
        }

        public static IResult UnloadApplication(IDisposable platformHandle, ulong id)
        {
            SimulatedSystem.Application application = Find(platformHandle, id);
            if (application == null) return Result.Failure;
            SimulatedSystem system = (SimulatedSystem)platformHandle;
            system.LoadedApplication = null;
            system.Raise(id, false, true, false);
            return Result.Success;
        }

        /// <summary>
        /// Downloads the application file: its name is the file name, its build date the file's time, and each
        /// non-empty line of the file is one application part. The application loaded before is unloaded first.
        /// Started after the download when the steerer answers AutoStart with true.
        /// </summary>
        public static IResult Download(ISteerer steerer, IDisposable platformHandle, string path, Action<DownloadProgressEventArgs> progress, out ulong id)
        {
            id = 0;
            SimulatedSystem system = platformHandle as SimulatedSystem;
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path).Select(line => line.Trim()).Where(line => line.Length > 0).ToArray();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return Result.Failure;
            }
            if (system == null) return Result.Failure;
            if (system.LoadedApplication != null) UnloadApplication(system, system.LoadedApplication.Id);

            SimulatedSystem.Application application = new SimulatedSystem.Application
            {
                Id = SimulatedSystem.NextId(),
                Path = path,
                Name = Path.GetFileNameWithoutExtension(path),
                BuildDate = File.GetLastWriteTime(path),
                State = (int)ApplicationState.Loaded,
            };
            for (int i = 0; i < lines.Length; i++)
            {
                application.Parts[(uint)SimulatedSystem.NextId()] = lines[i];
                if (progress != null)
                {
                    progress(new DownloadProgressEventArgs { Progress = (i + 1) * 100 / lines.Length, ApplicationName = application.Name, Message = lines[i], Status = "Loading" });
                }
            }
            system.LoadedApplication = application;
            id = application.Id;
            system.Raise(id, true, false, false);
            object autoStart = steerer == null ? null : steerer.Query("AutoStart", null);
            if (autoStart is bool && (bool)autoStart) StartApplication(system, id);
            return Result.Success;
        }

        public static void RegisterOnApplicationStateChanged(IDisposable platformHandle, Action<RealTimeApplicationChangedEventArgs> handler)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            if (system != null) system.ApplicationChanged += handler;
        }

        public static void UnregisterOnApplicationStateChanged(IDisposable platformHandle, Action<RealTimeApplicationChangedEventArgs> handler)
        {
            SimulatedSystem system = platformHandle as SimulatedSystem;
            if (system != null) system.ApplicationChanged -= handler;
        }
    }
}
