// Stand-in for the host's automation base classes: what the plug-in's automation objects derive from.
// They live in the namespace the plug-in's automation files resolve them in. Not the real host.
using System;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    public abstract class BaseAutomation : IDisposable
    {
        protected BaseAutomation(IPlatformObject owner) { OwnerPlatform = owner; }

        public IPlatformObject OwnerPlatform { get; }
        protected bool Disposed { get; private set; }

        /// <summary>Throws when this object or its platform is disposed.</summary>
        protected void ThrowIfNotAccessible()
        {
            BasePlatformNG platform = OwnerPlatform as BasePlatformNG;
            if (Disposed || (platform != null && platform.Disposed)) throw new ObjectDisposedException(GetType().Name);
        }

        /// <summary>The processor board node of the platform's hardware tree, or null.</summary>
        protected IHardwareNode GetProcessorNode()
        {
            IHardwareTree tree = OwnerPlatform as IHardwareTree;
            return tree == null ? null : tree.FindNodes(node => node.HardwareType == "ProcessorBoard").FirstOrDefault();
        }

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing) { Disposed = true; }
    }

    /// <summary>The automation of a platform: its names and states, loading and connection reach the platform.</summary>
    public abstract class BasePlatformNGAutomation : BaseAutomation
    {
        protected BasePlatformNGAutomation(IPlatformObject platform) : base(platform) { }

        private BasePlatformNG OwnerPlatformNG { get { return (BasePlatformNG)OwnerPlatform; } }

        public string Name { get { return OwnerPlatformNG.PoName; } }
        public string DisplayName { get { return OwnerPlatformNG.DisplayName; } }
        public string UniqueName { get { return OwnerPlatformNG.PoName; } }
        public bool IsAssignable { get { return false; } }
        public ConnectionState ConnectionState { get { return OwnerPlatformNG.HardwareConnectionState; } }
        public Capabilities Capabilities { get { return Capabilities.None; } }
        public PlatformType Type { get { return OwnerPlatformNG.PlatformType; } }
        public PlatformCalibrationState CalibrationState { get { return PlatformCalibrationState.Offline; } }
        public PlatformProposedCalibrationState ProposedCalibrationState { get { return PlatformProposedCalibrationState.Offline; } }
        public MeasurementState MeasurementState { get { return MeasurementState.Stopped; } }
        public IPmIOPlatforms IOPlatforms { get { return null; } }
        public IPmPlatforms Platforms { get { return null; } }
        public IPmControllableRealTimeApplication RealTimeApplication { get { return null; } }
        public object VariableDescriptions { get { return null; } }
        public object ActiveVariableDescription { get { return null; } }

        public void LoadApplication(string applicationFullPath, LoadOption options)
        {
            ThrowIfNotAccessible();
            OwnerPlatformNG.LoadApplication(applicationFullPath, options);
        }

        public void LoadRealtimeApplication(string applicationFullPath)
        {
            LoadApplication(applicationFullPath, LoadOption.None);
        }

        public void Connect()
        {
            ThrowIfNotAccessible();
            OwnerPlatformNG.Connect();
        }

        public void Disconnect()
        {
            ThrowIfNotAccessible();
            OwnerPlatformNG.Disconnect();
        }
    }
}
