// Stand-in for the host's interface definitions and automation enums (torneTec.InterfaceDefinitions.* and
// torneTec.PlatformManagement.Automation). Only what the plug-in and the example use. Not the real host.
using System;
using System.Collections.Generic;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Automation
{
    public enum PlatformType { Undefined = 0, SCALEXIO = 26 }

    public enum InterfaceConnectionType { USB, OneInterface }

    public enum ConnectionState { Disconnected, Connected }

    [Flags]
    public enum Capabilities { None = 0 }

    public enum PlatformCalibrationState { Offline }

    public enum PlatformProposedCalibrationState { Offline }

    public enum MeasurementState { Stopped }

    [Flags]
    public enum ReducedCompatibilityBehavior { None = 0, RCS03a = 1, RCS03b = 2 }

    public interface IPmPlatforms
    {
    }

    public interface IPmIOPlatforms
    {
    }

    public interface IPmControllableRealTimeApplication
    {
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement
{
    public interface IPlatformObject
    {
        string PoName { get; }
    }

    public interface IPlatformCreationInfo
    {
        IDictionary<string, object> CreationInfo { get; }
    }

    public sealed class PlatformCreationInfo : IPlatformCreationInfo
    {
        public IDictionary<string, object> CreationInfo { get; } = new Dictionary<string, object>();
    }

    public enum PlatformInformation
    {
        PlatformState, PlatformChangeCount, PlatformTypeString, MacAddress, IPAddress, EthernetInterfaceCount,
        OfflineName, ControlAPIAccess, BoardName, PlatformID, Name, Identifier
    }

    public interface IPlatformInformation
    {
        bool HasPlatformInformation(PlatformInformation information);
        object GetPlatformInformation(PlatformInformation information);
    }

    public enum PlugState { Unplugged, Plugged }

    public enum PlatformView { Network, Assembly }

    public interface IPlatformViewChange
    {
        PlatformView CurrentView { get; }
        event EventHandler ViewChanged;
    }

    public interface IFeatureManager
    {
        object GetFeature(string name);
    }

    public enum TransactionType { Shared, Exclusive }

    /// <summary>Which platforms are in a transaction of the host now.</summary>
    public interface ITransactionState
    {
        bool TryEnter(IEnumerable<string> platformNames, TransactionType type);
        void Leave(IEnumerable<string> platformNames);
    }

    public static class PlatformManagementConstants
    {
        public const string PlatformViewTypeProvider = "PlatformViewTypeProvider";
        public const string s_FeatureProviderPropertyPages = "PropertyPagesProvider";
        public const string UpdateFirmwareProvider = "UpdateFirmwareProvider";
    }

    public interface IPropertyPagesProvider
    {
        string dialogTitle { get; set; }
        void ShowModalPropertyPages(IPlatformObject platform, string nodeName);
    }

    public interface IXGridProvider
    {
        void BringToFront();
    }

    public interface IRtpInfo
    {
        int PlatformType { get; }
        string TargetPath { get; }
    }

    public interface ISdfParser2
    {
        IEnumerable<string> GetRTPs(string sdfPath);
        IRtpInfo GetRtpInfo(string sdfPath, string rtpName);
        string GetTargetPath(string sdfPath);
    }

    public interface IPlatformNode
    {
        string Type { get; }
        string DisplayText { get; }
        object Source { get; }
        /// <summary>The image the tree shows for the node.</summary>
        string Image { get; }
        IEnumerable<IPlatformNode> Children { get; }
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.Internal
{
    public interface IUpdateFirmwareProvider
    {
        void UpdateFirmware(IPlatformObject platform);
    }
}

namespace torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces
{
    public enum ApplicationState { Unkown = 0, Unloaded = 1, Loaded = 2, Running = 3, Stopped = 4, Paused = 5 }

    [Flags]
    public enum LoadOption
    {
        None = 0,
        ForcedOffline = 1,
        OverwriteExistingModelExperiments = 2,
        AutomaticallyStartAfterLoading = 4,
        UseReducedCompatibilityBehaviorRCS03A = 8,
        UseReducedCompatibilityBehaviorRCS03B = 16,
        RestoreVariableStatesFromLastCal = 32,
        DownloadIfNotLoaded = 64,
        ReDownloadIfModifiedRunning = 128,
        DownloadStoppedOverwrite = 256,
    }

    public interface ISteerer
    {
        object Query(string question, object context);
    }

    public interface IRealTimeApplication
    {
        string Name { get; }
        string FullPath { get; }
        DateTime BuildDateTime { get; }
    }

    public interface IControllableRealTimeApplication : IRealTimeApplication
    {
        ulong ID { get; }
        ApplicationState State { get; }
        bool Start();
        bool Stop();
        bool Unload();
    }

    public interface IRealTimeApplicationPart
    {
        ulong ID { get; }
        string Name { get; }
    }

    public interface IControllableRealTimeApplication2 : IControllableRealTimeApplication
    {
        IEnumerable<IRealTimeApplicationPart> ApplicationParts { get; }
    }

    public interface IRealTimeApplications
    {
        int Count { get; }
        IRealTimeApplication Item(int index);
    }

    public sealed class RTPEventArgs : EventArgs
    {
        public RTPEventArgs(string name, string fullPath, DateTime buildDate) { Name = name; FullPath = fullPath; BuildDate = buildDate; }
        public string Name { get; }
        public string FullPath { get; }
        public DateTime BuildDate { get; }
    }

    public interface IRTApplicationSupportingPlatform
    {
        IRealTimeApplications RTApplications { get; }
        event EventHandler<RTPEventArgs> RealTimeApplicationLoaded;
        event EventHandler<RTPEventArgs> RealTimeApplicationStarted;
        event EventHandler<RTPEventArgs> RealTimeApplicationStopped;
        event EventHandler<RTPEventArgs> RealTimeApplicationUnloaded;
    }

    public interface IHardwareProperty : IFormattable
    {
        object Value { get; }
        IFormatProvider FormatProvider { get; }
    }

    public interface IHardwareProperties
    {
        IHardwareProperty GetProperty(string name);
    }

    public interface IHardwareNode : IHardwareProperties
    {
        string Name { get; }
        string HardwareType { get; }
        string DSNumber { get; }
        IEnumerable<IHardwareNode> Children { get; }
    }

    public interface IHardwareTree
    {
        IEnumerable<IHardwareNode> FindNodes(Predicate<IHardwareNode> match);
    }

    public interface IIOBoard
    {
        string BoardRevision { get; }
        string DisplayName { get; }
        torneTec.PlatformManagement.PlatformObjects.IOPlatforms.IOPlatformType Type { get; }
    }

    public interface IIOBoardSupportingPlatform
    {
        IEnumerable<IIOBoard> IOBoards { get; }
    }
}
