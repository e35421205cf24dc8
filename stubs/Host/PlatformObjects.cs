// Stand-in for the host framework's platform objects (torneTec.PlatformManagement.PlatformObjects): the
// platform base class the plug-in derives from, its verification helper, parsers, I/O platforms, register
// info, resources and messages. Plain: only what the plug-in and the example call. Not the real host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using torneTec.Common.Automation;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.RegisterInfo;
using torneTec.PlatformManagement.PlatformObjects.Utils;

namespace torneTec.PlatformManagement.PlatformObjects
{
    public delegate IEnumerable<T> ChildNodesSort<T>(T parent, IEnumerable<T> children);

    /// <summary>
    /// The host's base of a platform: creation from the configuration, plug state and connection, the hardware
    /// tree and the platform tree, real-time applications through the download manager, platform information.
    /// </summary>
    public abstract class BasePlatformNG : IPlatformObject, IPlatformInformation, IHardwareTree, IRTApplicationSupportingPlatform, IDisposable
    {
        protected PlugState plugState = PlugState.Unplugged;
        protected STAInvoker m_STAInvoker = new STAInvoker();
        private string displayName;
        private MessageWrapper messageWrapper;
        private object automationObject;
        private List<IPlatformNode> platformTree = new List<IPlatformNode>();

        protected BasePlatformNG(IPlatformCreationInfo creationInfo, string platformName)
        {
            PoName = platformName;
            displayName = platformName;
            object registerInfo = null;
            if (creationInfo != null) creationInfo.CreationInfo.TryGetValue("RegisterInfo", out registerInfo);
            RegistrationInfo = registerInfo as RegisterInfoBase;
        }

        public string PoName { get; }
        public IPlatformObject OwnerPlatform { get { return this; } }
        public string DisplayName { get { return DisplayNameInternal; } }
        protected virtual string DisplayNameInternal { get { return displayName; } set { displayName = value; } }
        public RegisterInfoBase RegistrationInfo { get; }
        public IFeatureManager FeatureManager { get; private set; }
        public MessageWrapper MessageWrapper { get { return messageWrapper ?? (messageWrapper = new MessageWrapper(GetSubModuleNumber())); } }
        public PlatformVerificationHelper VerificationHelper { get; private set; }
        public PlatformType PlatformType { get { return PlatformTypeInternal; } }
        public PlatformType ProvidedPlatformType { get { return PlatformTypeInternal; } }
        public IList<IPlatformNode> PlatformTree { get { return platformTree; } }
        /// <summary>The automation object the host hands to automation clients.</summary>
        public object AutomationObject { get { return automationObject ?? (automationObject = NewAutomationFacade()); } }
        internal ConnectionState HardwareConnectionState { get { return HardwareConnectionStateInternal; } }
        internal IEnumerable<IHardwareNode> HardwareRootNodes
        {
            get { return HardwareNodesBuilderInternal == null ? new List<IHardwareNode>() : HardwareNodesBuilderInternal.RootNodes.ToList(); }
        }

        protected internal bool Disposed { get; private set; }
        protected IDownloadManager DownloadManagerInternal { get; set; }
        protected HardwareNodesBuilder HardwareNodesBuilderInternal { get; private set; }
        protected PlatformXmlParser XmlParserInternal { get; } = new PlatformXmlParser(Properties.Resources.SupportInfoFile);
        protected PlugState PlugStateInternal { get { return plugState; } }
        protected ConnectionState HardwareConnectionStateInternal { get; private set; }
        protected abstract PlatformType PlatformTypeInternal { get; }
        protected virtual IEnumerable<string> BoardProperties { get { return new string[0]; } }
        protected virtual string RTApplicationFileFilter { get { return string.Empty; } }
        public virtual string PlatformNodes { get { return "<PlatformNodes />"; } }
        public virtual ChildNodesSort<IPlatformNode> ChildNodesSorter { get { return (parent, children) => children; } }

        public virtual event EventHandler<RTPEventArgs> RealTimeApplicationLoaded;
        public virtual event EventHandler<RTPEventArgs> RealTimeApplicationStarted;
        public virtual event EventHandler<RTPEventArgs> RealTimeApplicationStopped;
        public virtual event EventHandler<RTPEventArgs> RealTimeApplicationUnloaded;

        public IRealTimeApplications RTApplications
        {
            get
            {
                return new RealTimeApplications(DownloadManagerInternal == null ? new List<IRealTimeApplication>() : DownloadManagerInternal.GetLoadedApplications().ToList());
            }
        }

        /// <summary>Reads the configuration, verifies the system and builds the hardware and the platform tree.</summary>
        public virtual bool Create(object featureManager, object configuration)
        {
            FeatureManager = featureManager as IFeatureManager;
            XmlNode config = configuration is XmlDocument ? ((XmlDocument)configuration).DocumentElement : configuration as XmlNode;
            if (config != null)
            {
                foreach (XmlNode item in config.ChildNodes.OfType<XmlElement>()) ReadConfigurationItem(item);
            }
            VerificationHelper = CreatePlatformVerificationHelper();
            VerificationHelper.Initialize();
            plugState = VerificationHelper.DetectBoard().Plugged ? PlugState.Plugged : PlugState.Unplugged;
            HardwareConnectionStateInternal = ConnectionState.Connected;
            InitHardwareTree(false);
            CreatePlatformTree();
            DownloadManagerInternal = NewDownloadManager();
            return true;
        }

        protected virtual void ReadConfigurationItem(XmlNode node)
        {
        }

        protected abstract PlatformVerificationHelper CreatePlatformVerificationHelper();
        protected abstract HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler);
        protected abstract PlatformNodesBuilder NewPlatformNodesBuilder();
        protected abstract IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options, bool silent);
        protected abstract IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options,
            Func<IEnumerable<string>, object, bool> startTransactionFunctor, Action<IEnumerable<string>, object> finishTransactionFunctor,
            Action<IEnumerable<string>, object> cancelTransactionFunctor);

        protected virtual IDownloadManager NewDownloadManager()
        {
            return null;
        }

        protected virtual object NewAutomationFacade()
        {
            return null;
        }

        protected virtual int GetSubModuleNumber()
        {
            return 0;
        }

        protected void InitHardwareTree(bool rebuild)
        {
            if (HardwareNodesBuilderInternal != null && !rebuild) return;
            HardwareNodesBuilderInternal = NewHardwareNodesBuilder(name => name, (reason, node, parent) => !Disposed);
            HardwareNodesBuilderInternal.BuildHardwareNodes();
        }

        protected void CreatePlatformTree()
        {
            platformTree = NewPlatformNodesBuilder().Build().ToList();
        }

        protected void ClearPlatformTree()
        {
            platformTree.Clear();
        }

        protected virtual void ConnectToHardware(int runningState)
        {
            HardwareConnectionStateInternal = ConnectionState.Connected;
            InitHardwareTree(true);
            CreatePlatformTree();
            if (DownloadManagerInternal != null) DownloadManagerInternal.Dispose();
            DownloadManagerInternal = NewDownloadManager();
        }

        protected virtual void DisconnectFromHardware()
        {
            if (DownloadManagerInternal != null) DownloadManagerInternal.Dispose();
            DownloadManagerInternal = null;
            ClearPlatformTree();
            if (HardwareNodesBuilderInternal != null) HardwareNodesBuilderInternal.RootNodes.Clear();
            HardwareConnectionStateInternal = ConnectionState.Disconnected;
        }

        internal void Connect()
        {
            if (HardwareConnectionStateInternal == ConnectionState.Disconnected && plugState == PlugState.Plugged) ConnectToHardware(0);
        }

        internal void Disconnect()
        {
            if (HardwareConnectionStateInternal == ConnectionState.Connected) DisconnectFromHardware();
        }

        internal IRealTimeApplication LoadApplication(string applicationFullPath, LoadOption options)
        {
            return LoadRTApplication(applicationFullPath, options, true);
        }

        /// <summary>Takes the result of a verification: a change of the plug state disconnects or reconnects.</summary>
        internal void OnVerified(DetectionInfo detection)
        {
            PlugState detected = detection.Plugged ? PlugState.Plugged : PlugState.Unplugged;
            if (detected == plugState) return;
            plugState = detected;
            if (detected == PlugState.Unplugged) Disconnect(); else Connect();
        }

        public IEnumerable<IHardwareNode> FindNodes(Predicate<IHardwareNode> match)
        {
            List<IHardwareNode> found = new List<IHardwareNode>();
            Stack<IHardwareNode> open = new Stack<IHardwareNode>(HardwareRootNodes.Reverse());
            while (open.Count > 0)
            {
                IHardwareNode node = open.Pop();
                if (match(node)) found.Add(node);
                foreach (IHardwareNode child in node.Children.Reverse()) open.Push(child);
            }
            return found;
        }

        /// <summary>Reads the named properties of every node again from the data (all of them when none is named).</summary>
        public void UpdateProperties(IEnumerable<string> propertyNames)
        {
            foreach (AdvancedHardwareNode<TorneTec.Hbc.Data.IObjectBase> node in FindNodes(node => node is AdvancedHardwareNode<TorneTec.Hbc.Data.IObjectBase>))
            {
                node.UpdateProperties(propertyNames);
            }
        }

        /// <summary>True for an existing file whose extension the file filter names.</summary>
        protected bool CheckApplicationPath(string applicationFullPath)
        {
            if (string.IsNullOrEmpty(applicationFullPath) || !File.Exists(applicationFullPath)) return false;
            string extension = "*" + Path.GetExtension(applicationFullPath);
            return RTApplicationFileFilter.Split('|').Where((part, index) => index % 2 == 1)
                .SelectMany(patterns => patterns.Split(';'))
                .Any(pattern => pattern.Trim().Equals(extension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Asks for the application file on the console; empty when nothing is typed.</summary>
        protected string GetRTApplicationPathInterActive()
        {
            Console.Write("Application file ({0}): ", RTApplicationFileFilter);
            return (Console.ReadLine() ?? string.Empty).Trim();
        }

        public static BaseMessage NewMessageWithModuleName(BaseMessage message, string moduleName)
        {
            message.InstanceName = moduleName;
            return message;
        }

        public bool HasPlatformInformation(PlatformInformation information) { return HasPlatformInformationInternal(information); }

        public object GetPlatformInformation(PlatformInformation information) { return GetPlatformInformationInternal(information); }

        protected virtual bool HasPlatformInformationInternal(PlatformInformation information)
        {
            return information == PlatformInformation.Name || information == PlatformInformation.BoardName
                || information == PlatformInformation.PlatformID || information == PlatformInformation.Identifier;
        }

        protected virtual object GetPlatformInformationInternal(PlatformInformation information)
        {
            switch (information)
            {
                case PlatformInformation.Name: return PoName;
                case PlatformInformation.BoardName: return RegistrationInfo == null ? null : RegistrationInfo.BoardName;
                case PlatformInformation.PlatformID:
                case PlatformInformation.Identifier: return RegistrationInfo == null ? 0 : RegistrationInfo.PortAddress;
                default: return null;
            }
        }

        public virtual object InvokeMenuCommand(object source, int commandId) { return null; }

        public virtual bool GetMenuItemEnabled(object source, int commandId) { return true; }

        public virtual string GetMenuItemText(object source, int commandId) { return string.Empty; }

        /// <summary>Writes the platform's name and type and the board properties of its processor board.</summary>
        public virtual void SerializeHardware(XmlNode parentNode)
        {
            Append(parentNode, "Name", PoName);
            Append(parentNode, "PlatformType", PlatformType.ToString());
            IHardwareNode board = FindNodes(node => node.HardwareType == "ProcessorBoard").FirstOrDefault();
            foreach (string name in board == null ? new string[0] : BoardProperties)
            {
                IHardwareProperty property = board.GetProperty(name);
                if (property != null) Append(parentNode, name, property.ToString());
            }
        }

        private static void Append(XmlNode parentNode, string name, string text)
        {
            XmlNode node = parentNode.OwnerDocument.CreateElement(name);
            node.InnerText = text;
            parentNode.AppendChild(node);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (Disposed) return;
            if (disposing)
            {
                if (VerificationHelper != null) VerificationHelper.Dispose();
                if (DownloadManagerInternal != null) DownloadManagerInternal.Dispose();
                DownloadManagerInternal = null;
            }
            Disposed = true;
        }
    }

    /// <summary>Builds the platform tree over the hardware tree; the node images come from the PlatformNodes resource.</summary>
    public sealed class PlatformNodesBuilder
    {
        private readonly BasePlatformNG platform;
        private readonly Dictionary<string, string> images;

        public PlatformNodesBuilder(IPlatformObject platform, IFeatureManager featureManager, PlatformXmlParser parser, string platformNodes)
        {
            this.platform = (BasePlatformNG)platform;
            images = XElement.Parse(platformNodes).Elements("Node").ToDictionary(node => (string)node.Attribute("Type"), node => (string)node.Attribute("Image"));
        }

        public IEnumerable<IPlatformNode> Build()
        {
            return platform.ChildNodesSorter(null, platform.HardwareRootNodes.Select(node => (IPlatformNode)new PlatformNode(node, this)).ToList());
        }

        private sealed class PlatformNode : IPlatformNode
        {
            private readonly IHardwareNode source;
            private readonly PlatformNodesBuilder builder;

            public PlatformNode(IHardwareNode source, PlatformNodesBuilder builder) { this.source = source; this.builder = builder; }
            public string Type { get { return source.HardwareType; } }
            public string DisplayText { get { return source.Name; } }
            public object Source { get { return source; } }
            public string Image { get { string image; return builder.images.TryGetValue(Type, out image) ? image : "Default"; } }

            public IEnumerable<IPlatformNode> Children
            {
                get { return builder.platform.ChildNodesSorter(this, source.Children.Select(child => (IPlatformNode)new PlatformNode(child, builder)).ToList()); }
            }
        }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.Utils
{
    public sealed class DetectionInfo
    {
        public DetectionInfo(bool plugged, int boardCount) { Plugged = plugged; }
        public bool Plugged { get; }
    }

    /// <summary>Detects the platform's system; Verify takes the detected plug state over to the platform.</summary>
    public abstract class PlatformVerificationHelper : IDisposable
    {
        private readonly IPlatformObject owner;

        protected PlatformVerificationHelper(IPlatformObject owner)
        {
            this.owner = owner;
            VerificationEnabled = true;
        }

        public event EventHandler Verified;

        /// <summary>Whether the host verifies by itself; an explicit Verify always runs.</summary>
        public bool VerificationEnabled { get; set; }

        public virtual void Initialize()
        {
        }

        public abstract DetectionInfo DetectBoard();

        public void Verify()
        {
            DetectionInfo detection = DetectBoard();
            BasePlatformNG platform = owner as BasePlatformNG;
            if (platform != null) platform.OnVerified(detection);
            if (Verified != null) Verified(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public sealed class SupportInfoProperty
    {
        public SupportInfoProperty(string name, string format) { Name = name; Format = format; }
        public string Name { get; }
        public string Format { get; }
    }

    /// <summary>Reads the support info description: which properties of which hardware type are written.</summary>
    public sealed class PlatformXmlParser
    {
        private readonly XElement root;

        public PlatformXmlParser(string xml)
        {
            root = XElement.Parse(xml);
        }

        /// <summary>The properties named for the hardware type, or null when the type is not named.</summary>
        public IEnumerable<SupportInfoProperty> GetSupportInfoProperties(string hardwareType)
        {
            XElement type = root.Elements("HardwareType").FirstOrDefault(element => (string)element.Attribute("Name") == hardwareType);
            return type == null ? null : type.Elements("Property")
                .Select(property => new SupportInfoProperty((string)property.Attribute("Name"), (string)property.Attribute("Format") ?? "{0}")).ToList();
        }
    }
}

namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>Holds a host transaction over platforms from the request until it is finished, cancelled or disposed.</summary>
    public sealed class TransactionHelperAdvanced : IDisposable
    {
        private readonly ITransactionState state;
        private readonly TransactionType type;
        private IEnumerable<string> held;

        public TransactionHelperAdvanced(ITransactionState state, TransactionType type, MessageWrapper messageWrapper, bool silent)
        {
            this.state = state;
            this.type = type;
        }

        public bool RequestTransaction(IEnumerable<string> platformNames)
        {
            if (state != null && !state.TryEnter(platformNames, type)) return false;
            held = platformNames.ToList();
            return true;
        }

        public bool StartTransaction(IEnumerable<string> platformNames, object context) { return held != null; }

        public void FinishTransaction(IEnumerable<string> platformNames, object context) { Release(); }

        public void CancelTransaction(IEnumerable<string> platformNames, object context) { Release(); }

        public void Dispose() { Release(); }

        private void Release()
        {
            if (held != null && state != null) state.Leave(held);
            held = null;
        }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.IOPlatforms
{
    public enum IOPlatformType { Undefined = 0, DS2601, DS2621, DS2642, DS2655, DS2680, DS6101, DS6201, DS6221, DS6241, DS6301, DS6601 }

    /// <summary>An I/O board of a platform; what it answers comes from the functors the platform sets.</summary>
    public sealed class IOPlatform : IIOBoard, IDisposable
    {
        internal IOPlatform(IHardwareNode source) { Source = source; }
        public IHardwareNode Source { get; private set; }
        public Func<string> BoardRevisionGetterFunctor { get; set; }
        public Func<string> DisplayNameGetterFunctor { get; set; }
        public Func<IOPlatformType> TypeGetterFunctor { get; set; }
        public string BoardRevision { get { return BoardRevisionGetterFunctor(); } }
        public string DisplayName { get { return DisplayNameGetterFunctor(); } }
        public IOPlatformType Type { get { return TypeGetterFunctor(); } }

        public void Dispose()
        {
            BoardRevisionGetterFunctor = null;
            DisplayNameGetterFunctor = null;
            TypeGetterFunctor = null;
        }
    }

    public static class IOPlatformFactory
    {
        public static IOPlatform Create(IHardwareNode node) { return new IOPlatform(node); }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.RegisterInfo
{
    /// <summary>What the host knows of a registered platform.</summary>
    public abstract class RegisterInfoBase
    {
        public abstract InterfaceConnectionType ConnectionType { get; }
        public virtual InterfaceConnectionType ConnectionTypeInternal { get { return ConnectionType; } }
        public virtual PlatformType Type { get { return PlatformType.Undefined; } }
        public IDictionary<string, object> Configuration { get; } = new Dictionary<string, object>();
        public int PortAddress { get; set; }
        public string ProcessorName { get; set; }
        public string BoardName { get; set; }
        public string AliasName { get; set; }
        public string MACAddress { get; set; }
        public string NetClient { get; set; }
        public string IPAddress { get; set; }
        public string SerialNumber { get; set; }
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.Properties
{
    public static class Resources
    {
        public const string ID_ContextMenu_LoadApplication = "Load Application...";
        public const string ID_ContextMenu_Properties = "Properties...";
        public const string ID_ContextMenu_UpdateFirmware = "Update Firmware...";

        /// <summary>Which properties of which hardware type go into the support info.</summary>
        public const string SupportInfoFile =
            "<SupportInfo>" +
            "<HardwareType Name='SCALEXIO'><Property Name='FirmwareVersion' /><Property Name='MACAddress' /></HardwareType>" +
            "<HardwareType Name='SmartSystem'><Property Name='SerialNumber' /></HardwareType>" +
            "<HardwareType Name='SmartIOCNETLinkBoard'><Property Name='FPGACoreVersion' /></HardwareType>" +
            "<HardwareType Name='SmartIoBoard'><Property Name='DSNumber' /><Property Name='SlotNumber' /><Property Name='BoardVersion' /></HardwareType>" +
            "<HardwareType Name='Application'><Property Name='ApplicationName' /><Property Name='ApplicationState' /></HardwareType>" +
            "</SupportInfo>";
    }
}

namespace torneTec.PlatformManagement.PlatformObjects.Messages
{
    /// <summary>A message of the host's platform objects module.</summary>
    public abstract class PlatformObjectsMessage : BaseMessage
    {
        protected PlatformObjectsMessage(Severity severity, int code, params string[] parameters)
            : base(severity)
        {
            ModuleName = "PlatformObjects";
            MainModuleNumber = 6;
            MessageCode = code;
            DialogFormat = severity == Severity.Error ? DialogFormat.OneButtonError : DialogFormat.OneButtonOk;
            foreach (string parameter in parameters) AddParameter(parameter);
        }
    }

    public sealed class ErrorUnplugged : PlatformObjectsMessage { public ErrorUnplugged(string platformName) : base(Severity.Error, 101, platformName) { } }
    public sealed class InfoLoadingApplication : PlatformObjectsMessage { public InfoLoadingApplication(string path, string platformName) : base(Severity.Info, 102, path, platformName) { } }
    public sealed class ErrorApplicationTypeMismatch : PlatformObjectsMessage { public ErrorApplicationTypeMismatch(string path, string platformType) : base(Severity.Error, 103, path, platformType) { } }
    public sealed class InfoDownloadSucceeded : PlatformObjectsMessage { public InfoDownloadSucceeded(string path) : base(Severity.Info, 104, path) { } }
    public sealed class ErrorDownloadFailed : PlatformObjectsMessage { public ErrorDownloadFailed(string path) : base(Severity.Error, 105, path) { } }
    public sealed class InfoDownloadAborted : PlatformObjectsMessage { public InfoDownloadAborted(string path) : base(Severity.Info, 106, path) { } }
    public sealed class ErrorInvalidApplicationPath : PlatformObjectsMessage { public ErrorInvalidApplicationPath(string path) : base(Severity.Error, 107, path) { } }
}
