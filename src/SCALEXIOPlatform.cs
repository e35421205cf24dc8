/*
 * Adapts one real-time hardware platform to the platform-management framework. It takes a data
 * access object, device handle, object base and synchronizer from the creation info, builds
 * relation and state accessors over that data model in Create, and keeps a hardware-node tree in
 * step through their change events. Connecting and disconnecting attach and detach the platform
 * from the synchronizer, the message dispatch server and a cached list of IO board wrappers.
 * Loading runs through an exclusive transaction, optional .sdf resolution and a download manager
 * whose load and unload notices, like application state changes, are re-raised as the public
 * real-time application events. The current platform view decides which topology relations drive
 * tree resynchronisation and which root node the support file output starts from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.Platforms.Messages;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.Platforms.Properties;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.Common.ServiceProviderInterfaces;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.CmnDSFilterManagerInterfacesLib2;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructureInterfaces.TypeFactories;
using torneTec.Common.CmnDSMessageDispatchServer2;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using TorneTec.Hbc.Data;
using torneTec.DataAccessOperations;
using torneTec.DataAccessHelpers;
using torneTec.DataAccessDataAccess;
using TorneTec.Hbc.Data.TransactionAspect;
using TorneTec.Hbc.Data.Helpers.Helpers;
using TransactionHelper = TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Class for the SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    public sealed class SCALEXIOPlatform : BasePlatformNG, IIOBoardSupportingPlatform
    {
        #region private properties

        /// <summary>
        /// Set from the ShowChannels configuration item and read each time the node visibility
        /// functor runs, so channel nodes appear only while it is true.
        /// </summary>
        private bool showChannels = false;
        /// <summary>
        /// Set from the ShowApplicationParts configuration item; decides whether application part
        /// nodes are built under each application node.
        /// </summary>
        private bool showApplicationParts = false;
        /// <summary>Holds the IP address of the platform.</summary>
        private string ipAddress = string.Empty;
        /// <summary>
        /// Dispatcher used to subscribe to messages for this platform's IP address; created in
        /// AttachToMessageDispatchServer and released as a COM object in
        /// DetachFromMessageDispatchServer.
        /// </summary>
        private IDsMessageDispatcher messageDispatcher = null;
        /// <summary>
        /// Filter manager looked up from the service provider after advising returned a filter id;
        /// it holds the filter registered under filterId until detach.
        /// </summary>
        private IDSFilterManager filterManager = null;
        /// <summary>Holds the platform parser instance.</summary>
        protected PlatformXmlParser m_parser = null;
        /// <summary>
        /// Data-model object of this platform. The relation and state accessors start their child
        /// and value queries from it, and ConnectToHardware replaces it with the object returned by
        /// the synchronizer.
        /// </summary>
        private IObjectBase objectBase = null;
        /// <summary>
        /// Data access object from the creation info; every read or write transaction and every
        /// accessor in this class is opened against it.
        /// </summary>
        private Access corePMAccess = null;
        /// <summary>
        /// Device handle. It is null until it comes from the creation info or the verification
        /// helper, and it is set back to null once the platform is removed from the synchronizer.
        /// </summary>
        private IDisposable platformHandle = null;
        /// <summary>
        /// Synchronizer passed along with the handle whenever the platform is added to or removed
        /// from synchronisation.
        /// </summary>
        private IDisposable accessPlatformSyncronizer = null;
        /// <summary>
        /// Wrappers for the IO board nodes of the current tree. They are filled on connect and on
        /// view change, rebuilt by IOBoards when the board count differs, and disposed by
        /// DestroyIOPlatforms.
        /// </summary>
        private List<IOPlatform> ioPlatforms = new List<IOPlatform>();
        /// <summary>
        /// Relation accessors created once in Create. The topology, subsidiary and connected-node
        /// ones drive tree resynchronisation depending on the view, while the two application ones
        /// drive application node updates.
        /// </summary>
        private IRelationAccessor raToRealTimeApplicationInstances = null;
        private IRelationAccessor raToRealTimeApplicationPartInstances = null;
        private IRelationAccessor raToHardwareTopology = null;
        private IRelationAccessor raToSubsidiary = null;
        private IRelationAccessor raToConnectedNodes = null;
        private IRelationAccessor raToIOChannels = null;
        private IRelationAccessor raToIOChannelSets = null;
        /// <summary>
        /// State accessor whose Changed event refreshes application nodes and raises the started
        /// and stopped events.
        /// </summary>
        private IDataAccessor<int> dataAccessorRtaState = null;
        /// <summary>
        /// Filter id written by the dispatcher; the code treats -1 as no active subscription.
        /// </summary>
        private int filterId = -1;
        /// <summary>
        /// Current view. Assembly listens to topology and subsidiary changes, any other value
        /// listens to connected-node changes, and the view also picks the root node for support
        /// file output.
        /// </summary>
        private PlatformView platformView = PlatformView.Network;
        /// <summary>
        /// Source of the current view and of view change notices; it stays null when the feature
        /// manager offers no such feature, and then the Network default is kept.
        /// </summary>
        private IPlatformViewChange platformViewContextMenuProvider = null;
        /// <summary>
        /// Accessors keyed by relation name; this map is what the hardware nodes builder receives.
        /// </summary>
        private IDictionary<string, IRelationAccessor> relationAccessors = null;
        private SCALEXIOPlatformAutomation automationFacade = null;
        /// <summary>
        /// Gate for relationAccessor_Changed. It is cleared when a resynchronisation starts and set
        /// again when a transaction ends, so at most one resynchronisation runs per transaction.
        /// </summary>
        private bool transactionClosed = true;
        /// <summary>
        /// Private backing events; the public event accessors forward to them so that this class
        /// can raise them directly.
        /// </summary>
        private event EventHandler<RTPEventArgs> RealTimeApplicationLoadedInternal = null;
        private event EventHandler<RTPEventArgs> RealTimeApplicationStartedInternal = null;
        private event EventHandler<RTPEventArgs> RealTimeApplicationStoppedInternal = null;
        private event EventHandler<RTPEventArgs> RealTimeApplicationUnloadedInternal = null;
        #endregion private properties

        #region construction/destruction

        /// <summary>
        /// Default constructor
        /// </summary>
        public SCALEXIOPlatform() : base(null, null)
        {
        }

        /// <summary>
        /// Constructor for BVTFactory-based creation.
        /// </summary>
        public SCALEXIOPlatform(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
            // Get Core Platform Management access
            object accessInstance = null;
            // Each creation info entry is optional, and an entry of the wrong type leaves its
            // field null. The access object is read before the object base so that GetIpAddress
            // can already use it.
            if (creationInfo != null && creationInfo.CreationInfo.TryGetValue("CorePlatformManagementAccess", out accessInstance))
            {
                corePMAccess = accessInstance as Access;
            }

            object handleInstance = null;
            if (creationInfo != null && creationInfo.CreationInfo.TryGetValue("DeviceHandle", out handleInstance))
            {
                platformHandle = handleInstance as IDisposable;
            }

            object boardObjBaseInstance = null;
            if (creationInfo != null && creationInfo.CreationInfo.TryGetValue("ObjectBase", out boardObjBaseInstance))
            {
                objectBase = boardObjBaseInstance as IObjectBase;
                // The address is only read when both the object base and the access object are
                // present; otherwise it stays empty and the display name carries no IP suffix.
                ipAddress = GetIpAddress();
            }

            object accessPlatformSyncronizerInstance = null;
            if (creationInfo != null && creationInfo.CreationInfo.TryGetValue("AccessPlatformSyncronizer", out accessPlatformSyncronizerInstance))
            {
                accessPlatformSyncronizer = accessPlatformSyncronizerInstance as IDisposable;
            }
        }

        /// <summary>
        /// Returns the IP Address
        /// </summary>
        /// <returns></returns>
        private string GetIpAddress()
        {
            string address = string.Empty;
            // Reads the IP property of the object base inside a read transaction. It returns an
            // empty string when the object base or the access object is missing.
            if (objectBase != null && corePMAccess != null)
            {
                using (IDisposable transaction = TransactionHelper.CreateReadTransactionSafe(corePMAccess))
                {
                    IDataAccessor<string> ipAddressMapper = DataAccessor.IPAddress<string>(corePMAccess);
                    address = ipAddressMapper.GetValue(objectBase).ToString();
                }
            }
            return address;
        }

        /// <summary>
        /// Returns the MAC Address
        /// </summary>
        /// <returns></returns>
        private string GetMacAddress()
        {
            string address = string.Empty;
            // Asks the device for its platform information and reads the MacAddress entry. Without
            // a handle, or when the query fails, the result stays an empty string.
            if (platformHandle != null)
            {
                IFunction<string, Object> pipResult;
                IResult result = Platform.GetPlatformInformation(platformHandle, out pipResult);
                if(result.Succeeded && pipResult != null)
                {
                   address = pipResult.Apply("MacAddress").ToString();
                }
            }

            return address;
        }

        /// <summary>
        /// Disconnects from the realtime system
        /// </summary>
        protected override void DisconnectFromHardware()
        {
            // All three topology accessors are detached whatever the current view, because which
            // of them were attached depends on the view at connect or view change time.
            raToHardwareTopology.Changed -= relationAccessor_Changed;
            raToSubsidiary.Changed -= relationAccessor_Changed;
            raToConnectedNodes.Changed -= relationAccessor_Changed;

            dataAccessorRtaState.Changed -= RtaState_Changed;
            raToRealTimeApplicationInstances.Changed -= RtpTopology_Changed;

            corePMAccess.TransactionAspect.Changed -= TransactionAspect_Changed;

            // The dispatcher subscription and the IO board wrappers are released before the base
            // disconnect. The platform leaves the synchronizer last, inside a write transaction,
            // and the handle is cleared so later calls see no device.
            DetachFromMessageDispatchServer();
            DestroyIOPlatforms();

            base.DisconnectFromHardware();

            using (TransactionHelper.CreateWriteTransaction(corePMAccess))
            {
                AccessPlatformSynchronisation.RemovePlatformFromSynchronizer(platformHandle, accessPlatformSyncronizer, true);

                platformHandle = null;
            }
        }

        /// <summary>
        /// Connects to the real time system
        /// </summary>
        protected override void ConnectToHardware(int runningState)
        {
            // The handle comes from the verification helper, which must be the platform-specific
            // helper built in CreatePlatformVerificationHelper for the cast to yield an instance.
            platformHandle = (base.VerificationHelper as SCALEXIOVerificationHelper).GetCurrentPlatformHandle();

            using (TransactionHelper.CreateWriteTransaction(corePMAccess))
            {
                // Adding the handle to the synchronizer runs in a write transaction and replaces
                // objectBase with the object the synchronizer returns.
                objectBase = AccessPlatformSynchronisation.AddPlatformToSynchronizer(platformHandle, accessPlatformSyncronizer, true, true);
            }

            // Subscribes the same view-dependent relations as Create, mirroring what
            // DisconnectFromHardware removes.
            if (platformView == PlatformView.Assembly)
            {
                raToHardwareTopology.Changed += relationAccessor_Changed;
                raToSubsidiary.Changed += relationAccessor_Changed;
            }
            else
            {
                raToConnectedNodes.Changed += relationAccessor_Changed;
            }
            
            dataAccessorRtaState.Changed += RtaState_Changed;
            raToRealTimeApplicationInstances.Changed += RtpTopology_Changed;

            corePMAccess.TransactionAspect.Changed += TransactionAspect_Changed;
            
            base.ConnectToHardware(runningState);
            // IO board wrappers are created from the tree's board nodes after the base connect,
            // and only then is the dispatcher subscription renewed.
            ioPlatforms.AddRange(GetIOPlatforms());
            AttachToMessageDispatchServer();
        }

        /// <summary>
        /// Gets the platform type.
        /// </summary>
        protected override PlatformType PlatformTypeInternal
        {
            get
            {
                return PlatformManagement.Automation.PlatformType.SCALEXIO;
            }
        }

        /// <summary>
        /// Gets the sub module number.
        /// </summary>
        protected override int GetSubModuleNumber()
        {
            // Parses the resource text as an integer; a non-numeric resource makes int.Parse
            // throw.
            return int.Parse(Resources.DS_SUBMODUL);
        }

        /// <summary>
        /// Gets or sets the display name of the platform.
        /// </summary>
        protected override string DisplayNameInternal
        {
            get
            {
                return GetDisplayName();
            }
            set
            {
                base.DisplayNameInternal = value;
            }
        }

        private string GetDisplayName()
        {
            string displayName = PoName;
            if (!string.IsNullOrEmpty(ipAddress))
            {
                displayName = string.Concat(displayName, " (IP: ", ipAddress, ")");
            }
            return displayName;
        }

        /// <summary>
        /// Gets the names of the board properties.
        /// </summary>
        protected override IEnumerable<string> BoardProperties
        {
            get
            {
                return new string[] { "FirmwareVersion", "ProcessorFrequency", "GlobalRAMSize", "ProcessorType" };
            }
        }

        /// <summary>
        /// Creates the platform.
        /// </summary>
        public override bool Create(object featureManager, object configuration)
        {
            bool result = false;
            // Nothing is set up and false is returned unless the constructor received both the
            // access object and the object base.
            if (corePMAccess != null && objectBase != null)
            {
                IFeatureManager manager = featureManager as IFeatureManager;
                if (manager != null)
                {
                    // The view provider is optional. When present, its current view is taken over
                    // and its ViewChanged event is followed until Dispose.
                    platformViewContextMenuProvider = manager.GetFeature(PlatformManagementConstants.PlatformViewTypeProvider) as IPlatformViewChange;
                    if (platformViewContextMenuProvider != null)
                    {
                        platformView = platformViewContextMenuProvider.CurrentView;
                        platformViewContextMenuProvider.ViewChanged += platformViewContextMenuProvider_ViewChanged;
                    }
                }

                // All accessors are created and subscribed inside a single read transaction.
                using (IDisposable transaction = TransactionHelper.CreateReadTransactionSafe(corePMAccess))
                {
                    raToHardwareTopology = Relation.ToHardwareTopology(corePMAccess);
                    raToSubsidiary = Relation.ToSubsidiary(corePMAccess);
                    raToConnectedNodes = Relation.ToConnectedNodes(corePMAccess);
                    raToRealTimeApplicationInstances = Relation.ToRealTimeApplicationInstances(corePMAccess);
                    raToIOChannels = Relation.ToIOChannels(corePMAccess);
                    raToRealTimeApplicationPartInstances = Relation.ToRealTimeApplicationPartInstances(corePMAccess);
                    raToIOChannelSets = Relation.ToIOChannelSets(corePMAccess);

                    // The keys here are the names under which the hardware nodes builder receives
                    // each relation accessor.
                    relationAccessors = new Dictionary<string, IRelationAccessor>();
                    relationAccessors.Add("ToHardwareTopology", raToHardwareTopology);
                    relationAccessors.Add("ToRealTimeApplicationInstances", raToRealTimeApplicationInstances);
                    relationAccessors.Add("ToSubsidiary", raToSubsidiary);
                    relationAccessors.Add("ToRealTimeApplicationPartInstances", raToRealTimeApplicationPartInstances);
                    relationAccessors.Add("ToConnectedNodes", raToConnectedNodes);
                    relationAccessors.Add("ToIOChannels", raToIOChannels);
                    relationAccessors.Add("ToIOChannelSets", raToIOChannelSets);

                    // Only the relations of the current view feed tree resynchronisation;
                    // platformViewContextMenuProvider_ViewChanged moves the subscription when the
                    // view changes.
                    if (platformView == PlatformView.Assembly)
                    {
                        raToHardwareTopology.Changed += relationAccessor_Changed;
                        raToSubsidiary.Changed += relationAccessor_Changed;
                    }
                    else
                    {
                        raToConnectedNodes.Changed += relationAccessor_Changed;
                    }

                    dataAccessorRtaState = DataAccessor.State<int>(corePMAccess);
                    dataAccessorRtaState.Changed += RtaState_Changed;
                    raToRealTimeApplicationInstances.Changed += RtpTopology_Changed;
                    raToRealTimeApplicationPartInstances.Changed += raToRealTimeApplicationPartInstances_Changed;

                    IEnumerable<IObjectBase> applications = raToRealTimeApplicationInstances.Children(objectBase);
                    foreach (IObjectBase application in applications)
                    {
                        dataAccessorRtaState.GetValue(application);
                        break;
                    }

                    corePMAccess.TransactionAspect.Changed += TransactionAspect_Changed;
                }

                // Success also needs the handle and synchronizer from the creation info. The
                // dispatcher subscription is only tried in that case, while the automation facade
                // is created whenever the base creation succeeds.
                result = base.Create(featureManager, configuration);
                if (result)
                {
                    result = objectBase != null && corePMAccess != null && platformHandle != null && accessPlatformSyncronizer != null;
                    if (result)
                    {
                        AttachToMessageDispatchServer();
                    }
                    automationFacade = new SCALEXIOPlatformAutomation(this);
                }
            }
            return result;
        }

        /// <summary>
        /// Marks the transaction as closed.
        /// </summary>
        private void TransactionAspect_Changed(Access sender, TransactionEndEventArgs e)
        {
            // Reopens the resynchronisation gate at the end of every transaction.
            transactionClosed = true;
        }

        /// <summary>
        /// Sets the visibility of the applications
        /// </summary>
        private void RtpTopology_Changed(IForest<IObjectBase> sender, ForestChangedEventArgs<IObjectBase> e)
        {
            // Rebuilds all application nodes under the processor board from scratch: existing ones
            // are removed, then one node is inserted for each current application instance.
            RemoveApplicationNodes();

            IEnumerable<IObjectBase> applications = raToRealTimeApplicationInstances.Children(objectBase);

            foreach (IObjectBase application in applications)
            {
                if (showApplicationParts)
                {
                    raToRealTimeApplicationPartInstances.Children(application);
                }

                dataAccessorRtaState.GetValue(application);

                InsertApplicationNode(application);
            }
        }

        /// <summary>
        /// Diffs each application node's children against the data model. E.g. child nodes for
        /// parts A and B with model parts B and C removes the node for A and adds a node for C.
        /// </summary>
        private void raToRealTimeApplicationPartInstances_Changed(IForest<IObjectBase> sender, ForestChangedEventArgs<IObjectBase> e)
        {
            IEnumerable<IHardwareNode> applicationNodes = FindNodes(
                delegate (IHardwareNode node)
                {
                    return node.HardwareType == "Application";
                });
            foreach (AdvancedHardwareNode<IObjectBase> applicationNode in applicationNodes)
            {
                // Update the application parts to the Smart Hardware node 
                // refereed by the application node.
                IEnumerable<IObjectBase> applicationParts = raToRealTimeApplicationPartInstances.Children(applicationNode.Source);
                // Maps each existing child's source to its node. Dictionary.Add throws if two
                // children share a source.
                Dictionary<IObjectBase, AdvancedHardwareNode<IObjectBase>> nodesMap = new Dictionary<IObjectBase, AdvancedHardwareNode<IObjectBase>>();

                foreach (AdvancedHardwareNode<IObjectBase> node in applicationNode.Children)
                {
                    nodesMap.Add(node.Source, node);
                }

                // Both sets are computed lazily by Except, which also drops duplicates. Removals
                // run before additions.
                IEnumerable<IObjectBase> nodesAdd = applicationParts.Except(nodesMap.Keys);
                IEnumerable<IObjectBase> nodesRemove = nodesMap.Keys.Except(applicationParts);

                // remove
                foreach (IObjectBase nodeRemove in nodesRemove)
                {
                    applicationNode.Remove(nodesMap[nodeRemove]);
                }

                // add
                foreach (IObjectBase nodeAdd in nodesAdd)
                {
                    AdvancedHardwareNode<IObjectBase> newHardwareNode = (HardwareNodesBuilderInternal as SmartHardwareNodesBuilder).CreateApplicationPartNode(nodeAdd);

                    applicationNode.Add(newHardwareNode);
                }

                // Marks the application node dirty after its children changed.
                applicationNode.SetDirty();
            }
        }

        /// <summary>
        /// Sets the status of the application
        /// </summary>
        private void RtaState_Changed(object sender, PropertyChangedEventArgs<IObjectBase, int> e)
        {
            // Every application node is revisited on any state change, not just the one named in
            // the event, and the state is read from the data model for each node.
            IEnumerable<IHardwareNode> applicationNodes = FindNodes( delegate( IHardwareNode node )
                { 
                    AdvancedHardwareNode<IObjectBase> advancedNode = node as AdvancedHardwareNode<IObjectBase>; 
                    return (( advancedNode != null ) && ( node.HardwareType == "Application" )); 
                } );
            
            foreach ( AdvancedHardwareNode<IObjectBase> applicationNode in applicationNodes )
            {
                // Running raises the started event and Stopped raises the stopped event, each with
                // the node's name, path and parsed build date. Other states raise nothing.
                if (dataAccessorRtaState.GetValue(applicationNode.Source) == (int)RealTimeApplication.ApplicationState.Running)
                {
                    // Exceptions from reading the properties, parsing the build date or running
                    // the handlers are swallowed so that the property refresh below still runs.
                    try
                    {
                        RealTimeApplicationStartedInternal(this, new RTPEventArgs(applicationNode.GetProperty("ApplicationName").ToString(), applicationNode.GetProperty("ApplicationFullPath").ToString(), DateTime.Parse(applicationNode.GetProperty("ApplicationBuildDate").ToString())));
                    }
                    catch (Exception)
                    { }
                }
                else if (dataAccessorRtaState.GetValue(applicationNode.Source) == (int)RealTimeApplication.ApplicationState.Stopped)
                {
                    try
                    {
                        RealTimeApplicationStoppedInternal(this, new RTPEventArgs(applicationNode.GetProperty("ApplicationName").ToString(), applicationNode.GetProperty("ApplicationFullPath").ToString(), DateTime.Parse(applicationNode.GetProperty("ApplicationBuildDate").ToString())));
                    }
                    catch(Exception)
                    { }
                }

                // Only the ApplicationState property is refreshed on the node, which is then
                // marked dirty.
                List<string> propertyNames = new List<string>();
                propertyNames.Add("ApplicationState");
                applicationNode.UpdateProperties(propertyNames);
                applicationNode.SetDirty();
            }
        }

        /// <summary>
        /// This function resynchrinize the hardware node
        /// </summary>
        private void relationAccessor_Changed(IForest<IObjectBase> sender, ForestChangedEventArgs<IObjectBase> e)
        {
            // While a resynchronisation has already run in the current transaction, further
            // changes are ignored until TransactionAspect_Changed resets the flag.
            if (!transactionClosed)
                return;

            // Only changes that report changed children close the gate and trigger a full
            // resynchronisation of the tree with the data model, and only when the builder is a
            // smart builder.
            if (e.ChildrenChanged != null)
            {
                transactionClosed = false;
                SmartHardwareNodesBuilder builder = HardwareNodesBuilderInternal as SmartHardwareNodesBuilder;
                if (builder != null)
                {
                    builder.ResynchronizeHardwareNodesTreeWithSource();
                }
            }
        }
        /// <summary>
        /// Gets the name of the platform
        /// </summary>
        private string BoardName
        {
            get
            {
                string name = null;
                // Same device query as GetMacAddress, but the result is null rather than empty
                // when there is no handle or the query fails.
                if (platformHandle != null)
                {
                    IFunction<string, Object> pipResult = null;
                    IResult result = Platform.GetPlatformInformation(platformHandle, out pipResult);
                    if (result.Succeeded && pipResult != null)
                    {
                        name = pipResult.Apply("BoardName").ToString();
                    }
                }
                return name;
            }
        }

        /// <summary>
        /// Attaches to the MessageDispatchServer
        /// </summary>
        /// <returns></returns>
        private bool AttachToMessageDispatchServer()
        {
            // The service provider is fetched first so the filter manager can be looked up once
            // advising has returned a filter id.
            ISpServiceProvider serviceProvider = Factory.CreateObjectQualified<ISpServiceProvider>(ObjectFactoryTypeNames.ServiceProvider);

            bool isDispatcherAdviced = false;

            try
            {
                messageDispatcher = new MessageDispatcherClass();
                if (messageDispatcher != null)
                {
                    try
                    {
                        Int32 ipAddressValue = 0;
                        IPAddress outAddress;

                        if (IPAddress.TryParse(ipAddress, out outAddress))
                        {
                            ipAddressValue = ((outAddress.GetAddressBytes()[3] << 24) | (outAddress.GetAddressBytes()[2] << 16)
                                                | (outAddress.GetAddressBytes()[1] << 8) | (outAddress.GetAddressBytes()[0]));
                        }

                        if (ipAddressValue != 0)
                        {
                            //subscribe to address using IP address
                            messageDispatcher.AdviseByIp(ipAddressValue, out filterId);
                            
                            if (filterId != -1)
                            {
                                Guid filterManagerGuid = typeof(IDSFilterManager).GUID;
                                // Registering the filter is optional. A missing provider or
                                // manager, or a SystemException during the lookup, still counts as
                                // advised.
                                if (Guid.Empty.Equals(filterManagerGuid) == false  && serviceProvider != null)
                                {
                                    try
                                    {
                                        object filterManagerObject = serviceProvider.GetService(filterManagerGuid);
                                        if (filterManagerObject != null)
                                        {
                                            filterManager = filterManagerObject as IDSFilterManager;
                                            if (filterManager != null)
                                            {
                                                //Add filter to Filter Manager
                                                filterManager.AddFilter(filterId);
                                            }
                                        }
                                    }
                                    catch (SystemException)
                                    {
                                        // filter manager not supported by client
                                    }
                                }

                                isDispatcherAdviced = true;
                            }
                        }

                    }
                    catch (COMException)
                    {
                        // A COM failure while advising resets the id, so that detach does not try
                        // to unadvise.
                        filterId = -1;
                    }
                }
            }
            catch (COMException)
            {
                // Unable to listen message dispatcher
            }

            return isDispatcherAdviced;
        }

        /// <summary>
        /// Detaches from the MessageDispatchServer
        /// </summary>
        private void DetachFromMessageDispatchServer()
        {
            // The filter is removed and the manager released before the dispatcher is unadvised.
            // Both COM references are released and nulled, so a second call only resets filterId.
            if (filterManager != null)
            {
                // Remove filter from Filter Manager
                filterManager.RemoveFilter(filterId);
                
                // Release
                Marshal.ReleaseComObject(filterManager);
                filterManager = null;
            }
            
            if(messageDispatcher != null)
            {
                if (filterId != -1)
                {
                    try
                    {
                        messageDispatcher.Unadvise(filterId);
                    }
                    catch (COMException)
                    {
                        // Unable to unadvise
                    }
                }
                
                // Release
                Marshal.ReleaseComObject(messageDispatcher);
                messageDispatcher = null;
            }

            filterId = -1;
        }

        /// <summary>
        /// Reads the configuration item
        /// </summary>
        protected override void ReadConfigurationItem(XmlNode node)
        {
            // Both flags are stored as integers where any non-zero value means true, e.g. "0"
            // gives false and "2" gives true. Non-numeric text makes int.Parse throw, and all
            // other items go to the base.
            switch (node.Name)
            {
                case "ShowChannels":
                    {
                        int i = int.Parse(node.InnerText);
                        showChannels = Convert.ToBoolean(i);
                        return;
                    }
                case "ShowApplicationParts":
                    {
                        int i = int.Parse(node.InnerText);
                        showApplicationParts = Convert.ToBoolean(i);
                        return;
                    }
            }

            base.ReadConfigurationItem(node);
        }

        #endregion construction/destruction

        #region protected methods

        /// <summary>
        /// <see cref="BasePlatformNG.CreatePlatformVerificationHelper"/>
        /// </summary>
        protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
        {
            // The helper receives the handle, access object and synchronizer as they are at this
            // moment.
            SCALEXIOVerificationHelper result = new SCALEXIOVerificationHelper(this, true, FeatureManager as IObjectFactory, 2500, platformHandle, corePMAccess, accessPlatformSyncronizer);

            result.Verified += VerificationHelper_Verified;

            return result;
        }

        private void VerificationHelper_Verified(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reload the real-time application
        /// </summary>
        public void ReloadRTApplication()
        {
            // Does nothing unless the download manager reports a loaded application. The first
            // loaded application is offered for reload with its path and state, and a Yes answer
            // reloads it with ForcedOffline through the normal transactional load.
            ControllableRealTimeApplication controllableRtApp = null;
            bool isLoaded = IsRTApplicationLoaded();
            if (isLoaded)
            {
                controllableRtApp = GetRTApplication();
                if (controllableRtApp != null)
                {
                    string filePath = controllableRtApp.FullPath;
                    LoadOption loadOption = LoadOption.ForcedOffline;

                    // The application is already loaded, ask the user if there should be a reload
                    DialogResultCode userAnswer = MessageWrapper.Submit(NewMessageWithModuleName(new QuestReload(filePath, controllableRtApp.State.ToString(), this.OwnerPlatform.PoName), this.OwnerPlatform.PoName));
                    if (userAnswer == DialogResultCode.Yes)
                    {
                        this.LoadRTApplication(filePath, loadOption, false);
                    }
                }
            }
        }


        /// <summary>
        /// Implements the RT-Application load manner of the SCALEXIO platform.
        /// </summary>
        protected override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options, bool silent)
        {
            // Requests an exclusive transaction for this platform's name. When it is refused, null
            // is returned; otherwise the helper's start, finish and cancel callbacks are handed to
            // the internal load.
            using (TransactionHelperAdvanced transaction = new TransactionHelperAdvanced(FeatureManager as ITransactionState, TransactionType.Exclusive, MessageWrapper, silent))
            {
                bool isRequestSuccessful = transaction.RequestTransaction(new string[] { this.PoName });
                if (isRequestSuccessful)
                {
                    return LoadRtApplicationInternal(applicationFullPath, options, transaction.StartTransaction, transaction.FinishTransaction, transaction.CancelTransaction);
                }
            }
            return null;
        }

        /// <summary>
        /// Implements the RT-Application load manner of the SCALEXIO platform.
        /// </summary>
        protected override IRealTimeApplication LoadRtApplicationInternal(string applicationFullPath, LoadOption options,
                                                                         Func<IEnumerable<string>, object, bool> startTransactionFunctor,
                                                                         Action<IEnumerable<string>, object> finishTransactionFunctor,
                                                                         Action<IEnumerable<string>, object> cancelTransactionFunctor)
        {
            // A refused transaction start calls no callback. Every other early exit calls cancel.
            // Once the transaction has started, a Succeeded or Failed download calls finish and
            // any other result calls cancel.
            IRealTimeApplication result = null;
            string[] platformName = new string[] { PoName };
            // An unplugged platform is rejected with an error message before anything else
            // happens.
            if (this.PlugStateInternal == PlugState.Unplugged)
            {
                cancelTransactionFunctor(platformName, applicationFullPath);
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorUnplugged(this.PoName), this.PoName));
                return null;
            }

            // A missing path is asked for interactively; if the user supplies none, the load is
            // cancelled without a message.
            if (string.IsNullOrEmpty(applicationFullPath))
            {
                applicationFullPath = GetRTApplicationPathInterActive();
            }

            if (string.IsNullOrEmpty(applicationFullPath))
            {
                cancelTransactionFunctor(platformName, applicationFullPath);
                return null;
            }

            // The extension test ignores case. For an .sdf file, the platform type of its first
            // listed RTP is compared with this platform's type; with no RTP or no RTP info, the
            // compared type is -1.
            if (!string.IsNullOrEmpty(applicationFullPath) && Path.GetExtension(applicationFullPath).ToLower() == ".sdf")
            {
                ISdfParser2 sdfParserProvider = FeatureManager.GetFeature("SdfParserProvider") as ISdfParser2;
                if (sdfParserProvider != null)
                {
                    int rtpPlatformType = -1;
                    IEnumerable<string> rtPlatforms = sdfParserProvider.GetRTPs(applicationFullPath);
                    string firstRtp = rtPlatforms.FirstOrDefault();
                    IRtpInfo foundRtp = null;
                    if (!string.IsNullOrEmpty(firstRtp))
                    {
                        foundRtp = sdfParserProvider.GetRtpInfo(applicationFullPath, firstRtp);
                        if (foundRtp != null)
                        {
                            rtpPlatformType = foundRtp.PlatformType;
                        }
                    }

                    if ((int)ProvidedPlatformType != rtpPlatformType)
                    {
                        cancelTransactionFunctor(platformName, applicationFullPath);
                        MessageWrapper.Submit(NewMessageWithModuleName(new ErrorApplicationTypeMismatch(applicationFullPath, PlatformType.ToString()), PoName));
                        return null;
                    }


                    // The description's target path is used, falling back to the first RTP's own
                    // target path, and it replaces the .sdf path. Without an .sdf parser the .sdf
                    // path is passed on unchanged.
                    string rtpPath = sdfParserProvider.GetTargetPath(applicationFullPath);
                    if (string.IsNullOrEmpty(rtpPath))
                    {
                        if (foundRtp != null)
                        {
                            rtpPath = foundRtp.TargetPath;
                        }
                    }
                    applicationFullPath = rtpPath;
                }
            }

            if (CheckApplicationPath(applicationFullPath))
            {
                bool isTransactionStarted = startTransactionFunctor(platformName, applicationFullPath);

                if (isTransactionStarted)
                {
                    // Automatic verification is paused during the download and re-enabled in the
                    // finally block, while Verify is still called explicitly here and after a
                    // successful load.
                    VerificationHelper.VerificationEnabled = false;
                    VerificationHelper.Verify();

                    BaseMessage message = NewMessageWithModuleName(new InfoLoadingApplication(applicationFullPath, PoName), PoName);
                    using (MessageWrapper.IContext context = MessageWrapper.CreateLazyContext(message))
                    {
                        try
                        {
                            Cursor.Current = Cursors.WaitCursor;

                            // The download manager is created on first use, which also wires up
                            // the loaded and unloaded event forwarding.
                            if (DownloadManagerInternal == null)
                            {
                                DownloadManagerInternal = NewDownloadManager();
                            }
                            DownloadSteerer steerer = new DownloadSteerer(options, MessageWrapper, this);
                            IRealTimeApplication controllableRTApp = null;
                            PNGDownloadResult downloadResult = DownloadManagerInternal.LoadRealTimeApplication(applicationFullPath, steerer, out controllableRTApp);

                            // Succeeded refreshes all properties, verifies and returns the
                            // application. Failed reports an error and returns null. Loaded
                            // returns whatever the manager handed back and reports an abort when
                            // that is null; it then cancels the transaction like any other result.
                            if (downloadResult == PNGDownloadResult.Succeeded)
                            {
                                UpdateProperties(new torneTec.Common.Foundation.BasicDataStructures.Enumerable.EmptyEnumerable<string>());
                                VerificationHelper.Verify();

                                result = controllableRTApp;

                                finishTransactionFunctor(platformName, applicationFullPath);

                                MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadSucceeded(applicationFullPath), PoName));
                            }
                            else if (downloadResult == PNGDownloadResult.Failed)
                            {
                                finishTransactionFunctor(platformName, applicationFullPath);

                                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorDownloadFailed(applicationFullPath), PoName));
                            }
                            else
                            {
                                if (downloadResult == PNGDownloadResult.Loaded)
                                {
                                    result = controllableRTApp;

                                    if (result == null)
                                    {
                                        MessageWrapper.Submit(NewMessageWithModuleName(new InfoDownloadAborted(applicationFullPath), PoName));
                                    }
                                }

                                cancelTransactionFunctor(platformName, applicationFullPath);
                            }
                        }
                        finally
                        {
                            // Runs even when the download throws; in that case neither finish nor
                            // cancel is called.
                            Cursor.Current = Cursors.Default;

                            VerificationHelper.VerificationEnabled = true;
                        }
                    }
                }
            }
            else
            {
                // invalid file
                cancelTransactionFunctor(platformName, applicationFullPath);
                MessageWrapper.Submit(NewMessageWithModuleName(new ErrorInvalidApplicationPath(applicationFullPath), PoName));
            }

            return result;
        }

        /// <summary>
        /// Returns a <see cref="SmartHardwareNodesBuilder"/> instance.
        /// </summary>
        protected override HardwareNodesBuilder NewHardwareNodesBuilder(Func<string, string> uniqueStringGetter, Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
        {
            // The builder gets the view and the accessor map as they are now; Create fills the map
            // before it calls the base creation.
            SmartHardwareNodesBuilder smartBuilder = new SmartHardwareNodesBuilder(this, XmlParserInternal,
                                                                                      uniqueStringGetter,
                                                                                      modifyHandler,
																					  GetFromconfiguration,
                                                                                      this.objectBase,
                                                                                      this.corePMAccess,
                                                                                      platformView,
                                                                                      relationAccessors);

            // Only SmartChannel nodes depend on showChannels, and every other type is visible. The
            // flag is read each time the functor runs, so a later change takes effect on the next
            // visibility query.
            smartBuilder.NodeVisibilityGetterFunctor = (node) =>
                    {
                        bool isVisible = true;

                        if (node.HardwareType == "SmartChannel")
                        {
                            isVisible = showChannels;
                        }

                        return isVisible;
                    };

            return smartBuilder;
        }

		
		/// <summary>
		/// Lets the builder query the two configuration flags by name; any other name yields false.
		/// </summary>
		private bool GetFromconfiguration( string option )
		{
			bool result = false;
			switch(option)
			{
                case "ShowChannels":
					result = showChannels;
					break;
                case "ShowApplicationParts":
					result = showApplicationParts;
					break;
			}
			return result;
		}
        /// <summary>
        /// Returns a new <see cref="PlatformNodesBuilder"/> instance.
        /// </summary>
        protected override PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, Resources.PlatformNodes);
        }

        /// <summary>
        /// Returns a new <see cref="SCALEXIODownloadManager"/> instance.
        /// </summary>
        protected override IDownloadManager NewDownloadManager()
        {
            // The new manager's ApplicationStateChanged is forwarded to the public loaded and
            // unloaded events, and Dispose detaches it again.
            SCALEXIODownloadManager downloadManager = new SCALEXIODownloadManager(platformHandle, objectBase, corePMAccess, this, MessageWrapper, null);
            downloadManager.ApplicationStateChanged += DownloadManager_ApplicationStateChanged;
            return downloadManager;
        }
        #endregion protected methods

        #region private methods

        /// <summary>
        /// Only Loaded and Unloaded are forwarded, each only when a subscriber exists. Handler
        /// exceptions are swallowed, and other reasons are ignored.
        /// </summary>
        private void DownloadManager_ApplicationStateChanged(object sender, ApplicationStateEventArgs e)
        {
            switch (e.Reason)
            {
                case ApplicationStateEventReason.Loaded:
                    {
                        if (RealTimeApplicationLoadedInternal != null)
                        {
                            try
                            {
                                RealTimeApplicationLoadedInternal(this, new RTPEventArgs(e.Application.Name, e.Application.FullPath, e.Application.BuildDateTime));
                            }
                            catch (Exception)
                            { }
                        }
                        break;
                    }
                case ApplicationStateEventReason.Unloaded:
                    {
                        if (RealTimeApplicationUnloadedInternal != null)
                        {
                            try
                            {
                                RealTimeApplicationUnloadedInternal(this, new RTPEventArgs(e.Application.Name, e.Application.FullPath, e.Application.BuildDateTime));
                            }
                            catch (Exception)
                            { }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns the first ProcessorBoard node, or null when the builder is not a smart builder,
        /// no such node exists, or the node is not a simple hardware node.
        /// </summary>
        private SimpleHardwareNode GetProcessorBoardNode()
        {
            SimpleHardwareNode processorBoardNode = null;
            SmartHardwareNodesBuilder builder = this.HardwareNodesBuilderInternal as SmartHardwareNodesBuilder;
            if (builder != null)
            {
                IEnumerable<IHardwareNode> resultProcessorBoardNodes = FindNodes(
                        delegate(IHardwareNode node)
                        {
                            return node.HardwareType == "ProcessorBoard";
                        });
                processorBoardNode = resultProcessorBoardNodes.FirstOrDefault() as SimpleHardwareNode;
            }
            return processorBoardNode;
        }

        /// <summary>
        /// Same lookup as GetProcessorBoardNode for the SmartSystem node, which serves as the root
        /// of the Assembly view support output.
        /// </summary>
        private SimpleHardwareNode GetSmartSystemNode()
        {
            SimpleHardwareNode smartSystemNode = null;
            SmartHardwareNodesBuilder builder = this.HardwareNodesBuilderInternal as SmartHardwareNodesBuilder;
            if (builder != null)
            {
                IEnumerable<IHardwareNode> resultSmartSystemNodes = FindNodes(
                        delegate (IHardwareNode node)
                        {
                            return node.HardwareType == "SmartSystem";
                        });
                smartSystemNode = resultSmartSystemNodes.FirstOrDefault() as SimpleHardwareNode;
            }
            return smartSystemNode;
        }

        private void RemoveApplicationNodes()
        {
            SimpleHardwareNode processorBoardNode = GetProcessorBoardNode();

            if (processorBoardNode != null)
            {
                // Matching children are copied into a list first, so that removing them does not
                // change the sequence being enumerated.
                IEnumerable<IHardwareNode> nodes = new List<IHardwareNode>(processorBoardNode.Children.Where(x => x.HardwareType == "Application"));
                foreach (IHardwareNode application in nodes)
                {
                    processorBoardNode.Remove(application);
                }
            }
        }

        /// <summary>
        /// Inserts a node for the application under the processor board and, when part display is
        /// on, one child node per application part. Nothing happens without a processor board node.
        /// </summary>
        private void InsertApplicationNode(IObjectBase application)
        {
            SimpleHardwareNode processorBoardNode = GetProcessorBoardNode();

            if (processorBoardNode != null)
            {
                SmartHardwareNodesBuilder builder = this.HardwareNodesBuilderInternal as SmartHardwareNodesBuilder;
                AdvancedHardwareNode<IObjectBase> hardwareApplicationNode = builder.CreateApplicationNode(application);
                builder.InsertHardwareNode(hardwareApplicationNode, processorBoardNode);

                if (showApplicationParts)
                {
                    IEnumerable<IObjectBase> applicationParts = raToRealTimeApplicationPartInstances.Children(application);
                    foreach (IObjectBase applicationPart in applicationParts)
                    {
                        AdvancedHardwareNode<IObjectBase> hardwareApplicationPartNode = builder.CreateApplicationPartNode(applicationPart);
                        builder.InsertHardwareNode(hardwareApplicationPartNode, hardwareApplicationNode);
                    }
                }
            }
        }

        #endregion private methods

        #region public properties

        /// <summary>Gets the download file filter for SCALEXIO realtime application files.</summary>
        protected override string RTApplicationFileFilter
        {
            get
            {
                return Resources.FileFilter;
            }
        }

        /// <summary>
        /// Gets the application specific resource file
        /// which contains images for the different hardware nodes.
        /// </summary>
        public override string PlatformNodes
        {
            get
            {
                return Resources.PlatformNodes;
            }
        }

        /// <summary>
        /// Deliver a instance of <see cref="SCALEXIOPlatformAutomation"/>
        /// used by platform automation client code.
        /// </summary>
        protected override object NewAutomationFacade()
        {
            // A single facade is shared. Create may already have made it, and Dispose disposes and
            // clears it.
            if (automationFacade == null)
            {
                automationFacade = new SCALEXIOPlatformAutomation(this);
            }
            return automationFacade;
        }

        public override ChildNodesSort<IPlatformNode> ChildNodesSorter
        {
            get
            {
                // Orders children in groups: applications by display text, then SmartAngleUnits by
                // display text, then SmartIoBoard by slot number, then all others in their
                // original order. E.g. [Fan, Board slot 3, App B, Board slot 1, App A] becomes
                // [App A, App B, Board slot 1, Board slot 3, Fan].
                return (parent, children) =>
                {
                    List<IPlatformNode> result = new List<IPlatformNode>();
                    // Starts as a copy of all children; every grouped node is removed from it, so
                    // only ungrouped nodes are left for the end.
                    List<IPlatformNode> createRestChildrenList = new List<IPlatformNode>(children);

                    IEnumerable<IPlatformNode> applications = children.Where(x => x.Type == "Application");

                    if (applications.Count() > 0)
                    {
                        result.AddRange(from x in applications orderby x.DisplayText select x);
                        foreach (IPlatformNode subNode in applications)
                        {
                            createRestChildrenList.Remove(subNode);
                        }
                    }

                    IEnumerable<IPlatformNode> angleUnitsList = children.Where(x => x.Type == "SmartAngleUnits");

                    if (angleUnitsList.Count() > 0)
                    {
                        result.AddRange(from x in angleUnitsList orderby x.DisplayText select x);
                        foreach (IPlatformNode subNode in angleUnitsList)
                        {
                            createRestChildrenList.Remove(subNode);
                        }
                    }

                    IEnumerable<IPlatformNode> ioBoardList = children.Where(x => x.Type == "SmartIoBoard");
                    if (ioBoardList.Count() > 0)
                    {
                        // Boards without a SlotNumber property get -1 and sort ahead of numbered
                        // boards.
                        result.AddRange(from x in ioBoardList orderby GetSlotNumber(x) select x);
                        foreach (IPlatformNode subNode in ioBoardList)
                        {
                            createRestChildrenList.Remove(subNode);
                        }
                    }

                    result.AddRange(createRestChildrenList);
                    return result;
                };
            }
        }

        /// <summary>
        /// Gets the slot number of the specified node.
        /// </summary>
        /// <param name="node">Node whose slot number must be retrieval.</param>
        private int GetSlotNumber(IPlatformNode node)
        {
            // Returns -1 when the node's source is not a SmartIoBoard hardware node or lacks
            // SlotNumber. The property value must be a boxed int for the cast to succeed.
            int result = -1;
            IHardwareNode src = node.Source as IHardwareNode;
            if (src != null && src.HardwareType == "SmartIoBoard")
            {
                IHardwareProperty slotIdProp = src.GetProperty("SlotNumber");
                if (slotIdProp != null)
                {
                    result = (int)slotIdProp.Value;
                }
            }
            return result;
        }

        #endregion public properties

        #region implementation of IPlatformProviderExtensibility

        /// <summary>
        /// <see cref="IPlatformProvider.GetPlatformInformation(PlatformManagement.Automation.PlatformInformation)"/>
        /// </summary>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            // Answers the platform-specific items here and delegates every other item to the base.
            object result;
            switch (poInformation)
            {
                case PlatformInformation.PlatformState:
                    {
                        // Either an unplugged state or a lost hardware connection selects the
                        // first value.
                        if (this.PlugStateInternal == PlugState.Unplugged || this.HardwareConnectionStateInternal == ConnectionState.Disconnected)
                        {
                            result = 69;
                        }
                        else
                        {
                            result = 68;
                        }
                        break;
                    }
                case PlatformInformation.PlatformChangeCount:
                    {
                        result = 0;
                        break;
                    }
                case PlatformInformation.PlatformTypeString:
                    {
                        result = Resources.PlatformTypeString;
                        break;
                    }
                case PlatformInformation.MacAddress:
                    {
                        result = GetMacAddress();
                        break;
                    }
                case PlatformInformation.IPAddress:
                    {
                        result = ipAddress;
                        break;
                    }
                case PlatformInformation.EthernetInterfaceCount:
                    {
                        result = InterfaceConnectionType.OneInterface;
                        break;
                    }
                case PlatformInformation.OfflineName:
                    {
                        // The offline name is the device's board name, which is null when no
                        // handle exists or the query fails.
                        result = BoardName;
                        break;
                    }
                case PlatformInformation.ControlAPIAccess:
                    {
                        // Hands out the data access object itself.
                        result = corePMAccess;
                        break;
                    }
                default:
                    {
                        result = base.GetPlatformInformationInternal(poInformation);
                        break;
                    }
            }
            return result;
        }

        /// <summary>
        /// Reports true for the items answered here and defers every other item to the base.
        /// </summary>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool result;
            switch (poInformation)
            {
                case PlatformInformation.PlatformState:
                case PlatformInformation.PlatformChangeCount:
                case PlatformInformation.PlatformTypeString:
                case PlatformInformation.IPAddress:
                case PlatformInformation.OfflineName:
                case PlatformInformation.MacAddress:
                case PlatformInformation.ControlAPIAccess:
                    {
                        result = true;
                        break;
                    }
                default:
                    {
                        result = base.HasPlatformInformationInternal(poInformation);
                        break;
                    }
            }
            return result;
        }

        #endregion implementation of IPlatformProviderExtensibility
        /// <summary>
        /// Maps a requested state to a device call using the node's runtime id, which is read from
        /// the data model in a read transaction. It returns false for nodes without an object
        /// source and for states other than Running, Paused and Unloaded.
        /// </summary>
        private bool SetApplicationState(IHardwareNode node, int state)
        {
            bool retVal = false;

            AdvancedHardwareNode<IObjectBase> advNode = node as AdvancedHardwareNode<IObjectBase>;
            if (advNode != null)
            {
                IObjectBase source = advNode.Source;
                if (source != null)
                {
                    ulong id = 0;
                    using (IDisposable transaction = TransactionHelper.CreateReadTransactionSafe(corePMAccess))
                    {
                        id = DataAccessor.RuntimeId<ulong>(corePMAccess).GetValue(source);
                    }

                    switch (state)
                    {
                        case (int)ApplicationState.Running:
                            retVal = RealTimeApplication.StartApplication(platformHandle, id).Succeeded;
                            break;
                        case (int)ApplicationState.Paused:
                            retVal = RealTimeApplication.StopApplication(platformHandle, id).Succeeded;
                            break;
                        // Unloading asks for confirmation first; any answer but Yes leaves the
                        // result false.
                        case (int)ApplicationState.Unloaded:
                            DialogResultCode userAnswer = MessageWrapper.Submit(NewMessageWithModuleName(new QuestUnload(advNode.GetProperty("ApplicationName").ToString(), advNode.GetProperty("ApplicationState").ToString()), this.PoName));
                            if (userAnswer == DialogResultCode.Yes)
                            {
                                retVal = RealTimeApplication.UnloadApplication(platformHandle, id).Succeeded;
                            }
                            break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Unkown is returned when the node is not an advanced node; otherwise the ApplicationState
        /// property value is unboxed to the enum.
        /// </summary>
        private static ApplicationState GetApplicationState( IHardwareNode node )
        {
            ApplicationState state = ApplicationState.Unkown;

            AdvancedHardwareNode<IObjectBase> advNode = node as AdvancedHardwareNode<IObjectBase>;
            if (advNode != null)
            {
                state = (ApplicationState)advNode.GetProperty("ApplicationState").Value;
            }

            return state;
        }
        /// <summary>
        /// Without a download manager, no application counts as loaded.
        /// </summary>
        private bool IsRTApplicationLoaded()
        {
            bool isLoaded = false;
            if (DownloadManagerInternal != null)
            {
                isLoaded = DownloadManagerInternal.GetLoadedApplications().Any();
            }
            return isLoaded;
        }

        private ControllableRealTimeApplication GetRTApplication()
        {
            ControllableRealTimeApplication controllableRtApp = null;
            if (DownloadManagerInternal != null)
            {
                controllableRtApp = DownloadManagerInternal.GetLoadedApplications().FirstOrDefault() as ControllableRealTimeApplication;
            }
            return controllableRtApp;
        }

        #region context menu

        /// <summary>
        /// <see cref="IPlatformExtensibility.InvokeMenuCommand(Object, Int32)"/>.
        /// </summary>
        public override object InvokeMenuCommand(object source, int commandId)
        {
            // Sources that are not hardware nodes do nothing and return null. Handled commands
            // also return null, and other ids go to the base.
            object result = null;

            IHardwareNode platformNode = source as IHardwareNode;

            if (platformNode != null)
            {
                switch (commandId)
                {
                    // Command 1 loads with a null path, so the user is asked for the file.
                    case 1:
                        {
                            this.LoadRTApplication(null, LoadOption.ForcedOffline, false);
                            break;
                        }
                    case 4:
                        {
                            ReloadRTApplication();
                            break;
                        }
                    case 5:
                        {
                            // An existing property grid is brought forward. Only when no grid
                            // feature exists are modal property pages shown, titled with the
                            // platform name.
                            IXGridProvider xPropertyGridProvider = FeatureManager.GetFeature("XGridProvider") as IXGridProvider;

                            if (xPropertyGridProvider != null)
                            {
                                xPropertyGridProvider.BringToFront();
                            }
                            else
                            {
                                IPropertyPagesProvider propertyPagesProvider = FeatureManager.GetFeature(PlatformManagementConstants.s_FeatureProviderPropertyPages) as IPropertyPagesProvider;

                                if (propertyPagesProvider != null)
                                {
                                    propertyPagesProvider.dialogTitle = PoName + " " + Resources.CaptionProperties;
                                    propertyPagesProvider.ShowModalPropertyPages(this, platformNode.Name);
                                }
                            }
                            break;
                        }
                    case 7:
                        {
                            InterfaceDefinitions.PlatformManagement.Internal.IUpdateFirmwareProvider updateFirmwareProvider = FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider) as InterfaceDefinitions.PlatformManagement.Internal.IUpdateFirmwareProvider;

                            if (updateFirmwareProvider == null)
                            {
                                break;
                            }
                            updateFirmwareProvider.UpdateFirmware(this);

                            break;
                        }
                    // Commands 20, 21 and 22 start, stop and unload the application behind the
                    // clicked node.
                    case 20:
                        {
                            SetApplicationState(platformNode, (int)ApplicationState.Running);
                            break;
                        }
                    case 21:
                        {
                            SetApplicationState(platformNode, (int)ApplicationState.Paused);
                            break;
                        }
                    case 22:
                        {
                            SetApplicationState(platformNode, (int)ApplicationState.Unloaded);
                            break;
                        }
                    default:
                        {
                            result = base.InvokeMenuCommand(source, commandId);
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="IPlatformExtensibility.GetMenuItemEnabled"/>.
        /// </summary>
        public override bool GetMenuItemEnabled(object source, int commandId)
        {
            bool result = false;

            IHardwareNode platformNode = source as IHardwareNode;

            if (platformNode != null)
            {
                // Reload needs a loaded application. Start is enabled unless the application is
                // running, stop only while it is running, and unload always.
                switch (commandId)
                {
                    case 4:
                        {
                            result = IsRTApplicationLoaded();
                            break;
                        }
                    case 20:
                        {
                            result = GetApplicationState(platformNode) != ApplicationState.Running;
                            break;
                        }
                    case 21:
                        {
                            result = GetApplicationState(platformNode) == ApplicationState.Running;
                            break;
                        }
                    case 22:
                        {
                            result = true;
                            break;
                        }
                    default:
                        {
                            result = base.GetMenuItemEnabled(source, commandId);
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// <see cref="IPlatformExtensibility.GetMenuItemText(Object, Int32)"/>.
        /// </summary>
        public override string GetMenuItemText(object source, int commandId)
        {
            string result = string.Empty;

            IHardwareNode platformNode = source as IHardwareNode;

            if (platformNode != null)
            {
                // Only commands 1, 5 and 7 get text here; every other id yields an empty string.
                switch (commandId)
                {
                    case 1:
                        {
                            result = PlatformObjects.Properties.Resources.ID_ContextMenu_LoadApplication;
                            break;
                        }
                    case 5:
                        {
                            result = PlatformObjects.Properties.Resources.ID_ContextMenu_Properties;
                            break;
                        }
                    case 7:
                        {
                            result = PlatformObjects.Properties.Resources.ID_ContextMenu_UpdateFirmware;
                            break;
                        }
                    default:
                        {
                            // ignore
                            break;
                        }
                }
            }
            return result;
        }

        #endregion

        #region IIOBoardSupportingPlatform
        private IEnumerable<IOPlatform> GetIOPlatforms()
        {
            List<IOPlatform> platforms = new List<IOPlatform>();

            // Creates one wrapper per IO board node of the current tree, going through the STA
            // invoker when the calling thread requires it.
            IEnumerable<SimpleHardwareNode> boards = HardwareNodesBuilder.GetIOBoardHardwareNodes(this);
            foreach (IHardwareNode node in boards)
            {
                IOPlatform ioBoard = null;
                if (m_STAInvoker != null && m_STAInvoker.InvokeRequired)
                {
                    // Call the special function via the STA-Thread.
                    ioBoard = m_STAInvoker.Call<IOPlatform, IHardwareNode>(IOPlatformFactory.Create, node);
                }
                else
                {
                    ioBoard = IOPlatformFactory.Create(node);
                }

                // The getters read the wrapper's Source when they are called, so they reflect the
                // node at that time. A missing BoardVersion gives an empty string.
                ioBoard.BoardRevisionGetterFunctor = () =>
                {
                    IHardwareNode boardNode = ioBoard.Source;
                    string proprertyValue = string.Empty;
                    object boardVersion = boardNode.GetProperty("BoardVersion");

                    if (boardVersion != null)
                    {
                        proprertyValue = boardVersion.ToString();
                    }
                    return proprertyValue;
                };

                ioBoard.DisplayNameGetterFunctor = () =>
                {
                    IHardwareNode boardNode = ioBoard.Source;
                    return boardNode.Name;
                };

                ioBoard.TypeGetterFunctor = () =>
                {
                    IHardwareNode boardNode = ioBoard.Source;
                    IOPlatformType boardType = IOPlatformType.Undefined;
                    // The board type is parsed from the node's DSNumber, upper-cased and trimmed,
                    // against the IOPlatformType names.
                    Enum.TryParse<IOPlatformType>(boardNode.DSNumber.ToUpper().Trim(), out boardType);

                    return boardType;
                };
                platforms.Add(ioBoard);
            }

            return platforms;
        }

        private void DestroyIOPlatforms()
        {
            // Disposes every cached wrapper and empties the cache, so the next fill starts fresh.
            foreach (IOPlatform ioBoard in ioPlatforms)
            {
                ioBoard.Dispose();
            }
            ioPlatforms.Clear();
        }

        public IEnumerable<IIOBoard> IOBoards
        {
            get
            {
                // The cache is rebuilt only when the number of board nodes differs from the cached
                // count, e.g. 3 nodes against 2 wrappers rebuilds all three. A change that keeps
                // the count keeps the old wrappers.
                IEnumerable<SimpleHardwareNode> boards = HardwareNodesBuilder.GetIOBoardHardwareNodes(this);
                if ((boards.Count() != ioPlatforms.Count))
                {
                    DestroyIOPlatforms();

                    IEnumerable<IOPlatform> platforms = GetIOPlatforms();
                    this.ioPlatforms.AddRange(platforms);
                }

                IEnumerable<IIOBoard> result = ioPlatforms.Cast<IIOBoard>();
                return result;
            }
        }

        #endregion

        #region disposing
        protected override void Dispose(bool disposing)
        {
            // Returns at once when the base is already disposed, so a second call does nothing.
            if (base.Disposed)
            {
                return;
            }

            if (disposing)
            {
                // Releases the wrappers, the dispatcher subscription and the event subscriptions
                // made in Create, ConnectToHardware and NewDownloadManager, then disposes the
                // automation facade.
                DestroyIOPlatforms();

                // The dispatcher is detached only while a handle exists.
                if (platformHandle != null)
                {
                    DetachFromMessageDispatchServer();
                }

                if (raToRealTimeApplicationInstances != null)
                {
                    raToRealTimeApplicationInstances.Changed -= RtpTopology_Changed;
                    raToRealTimeApplicationInstances = null;
                }

                if (raToRealTimeApplicationPartInstances != null)
                {
                    raToRealTimeApplicationPartInstances.Changed -= raToRealTimeApplicationPartInstances_Changed;
                }

                if (dataAccessorRtaState != null)
                {
                    dataAccessorRtaState.Changed -= RtaState_Changed;
                    dataAccessorRtaState = null;
                }

                if (platformViewContextMenuProvider != null)
                {
                    platformViewContextMenuProvider.ViewChanged -= platformViewContextMenuProvider_ViewChanged;
                }

                if (raToHardwareTopology != null)
                {
                    raToHardwareTopology.Changed -= relationAccessor_Changed;
                }

                if (raToConnectedNodes != null)
                {
                    raToConnectedNodes.Changed -= relationAccessor_Changed;
                }

                if (raToSubsidiary != null)
                {
                    raToSubsidiary.Changed -= relationAccessor_Changed;
                }
                if (corePMAccess != null)
                {
                    corePMAccess.TransactionAspect.Changed -= TransactionAspect_Changed;
                }
                if (base.DownloadManagerInternal != null)
                {
                    base.DownloadManagerInternal.ApplicationStateChanged -= DownloadManager_ApplicationStateChanged;
                }

                if (automationFacade != null)
                {
                    ((IDisposable)automationFacade).Dispose();
                    automationFacade = null;
                }
            }

            base.Dispose(disposing);

            // Removing the platform from the synchronizer comes after the base dispose and runs in
            // a write transaction; the handle and synchronizer are cleared afterwards.
            if (disposing && (platformHandle != null))
            {
                using (TransactionHelper.CreateWriteTransaction(corePMAccess))
                {
                    AccessPlatformSynchronisation.RemovePlatformFromSynchronizer(platformHandle, accessPlatformSyncronizer, true);

                    platformHandle = null;
                    accessPlatformSyncronizer = null;
                }
            }
        }
        #endregion

        #region generate support file

        /// <summary>
        /// Serialises the hardware for the platform extensibility.
        /// </summary>
        /// <param name="parentNode">Parentnode.</param>
        public override void SerializeHardware(XmlNode parentNode)
        {
            // Writes the base content first, then appends the platform-specific tags to the same
            // parent.
            base.SerializeHardware(parentNode);

            AppendParentTags(parentNode);
        }

        /// <summary>
        /// Appends the parent tags.
        /// </summary>
        /// <param name="platformParentNodes">Platform parent nodes.</param>
        private void AppendParentTags(XmlNode platformParentNodes)
        {

            XmlNode childNode = null;
            
            // SystemType is written only when the first real-time application supports parts:
            // SingleProcessorSystem for exactly one part, MultiProcessorSystem otherwise,
            // including a null part list.
            if( RTApplications != null && RTApplications.Count > 0 )
            {
                IControllableRealTimeApplication2 app = RTApplications.Item( 0 ) as IControllableRealTimeApplication2;
                if( app != null )
                {
                   string systeType = "MultiProcessorSystem";
                   childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "SystemType", null);
                   IEnumerable<IRealTimeApplicationPart> parts = app.ApplicationParts;
                   if( parts != null && parts.Count() == 1 )
                   {
                      systeType = "SingleProcessorSystem";
                   }
                   childNode.InnerText = systeType;
                   platformParentNodes.AppendChild( childNode );
                }
            }

            // The View element records the current view. The Network view also writes the
            // processor board block straight under the parent, passing no node so the
            // Assembly-only property loop is skipped.
            childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "View", null);
            if (platformView == PlatformView.Network)
            {
                childNode.InnerText = "Network";
                platformParentNodes.AppendChild(childNode);
                WriteProccessorBoardSupportInfoFile(platformParentNodes, null);
            }
            else
            {
                childNode.InnerText = "Assembly";
                platformParentNodes.AppendChild(childNode);
            }

            string sPlatformType = ProvidedPlatformType.ToString();

            // A fresh parser over the support info resource is stored in m_parser, which
            // WriteSupportInfo and WriteProccessorBoardSupportInfoFile read.
            m_parser = new PlatformXmlParser(PlatformObjects.Properties.Resources.SupportInfoFile);
            IHardwareNode node = null;
            // The tree written below is rooted at the SmartSystem node in the Assembly view and at
            // the processor board otherwise. The root's own properties go straight into the parent
            // because appendChildTags is false.
            if (platformView == PlatformView.Assembly)
            {
                node = GetSmartSystemNode();
            }
            else
            {
                node = GetProcessorBoardNode();
            }
            WriteSupportInfo(node, sPlatformType, platformParentNodes, false);
        }

        private void WriteProccessorBoardSupportInfoFile(XmlNode platformParentNodes, IHardwareNode node)
        {
            XmlNode childNode = null;
            // Writes an ApplicationPart and ApplicationID pair for each part of the first
            // application, or one placeholder ApplicationPart when no application is loaded.
            if (RTApplications != null && RTApplications.Count > 0)
            {
                IControllableRealTimeApplication2 app = RTApplications.Item(0) as IControllableRealTimeApplication2;
                if (app != null)
                {
                    foreach( IRealTimeApplicationPart part in app.ApplicationParts )
                    {
                        childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "ApplicationPart", null);
                        childNode.InnerText = part.Name;
                        platformParentNodes.AppendChild(childNode);

                        childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "ApplicationID", null);
                        childNode.InnerText = part.ID.ToString();
                        platformParentNodes.AppendChild(childNode);
                    }
                }
            }
            else //Application part
            {
                childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "ApplicationPart", null);
                childNode.InnerText = "No application loaded.";
                platformParentNodes.AppendChild(childNode);
            }

            // The IP address and serial number are always written; the board and alias names only
            // when they are not empty.
            childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "IPAddress", null);
            childNode.InnerText = RegistrationInfo.IPAddress;
            platformParentNodes.AppendChild(childNode);

            childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "SerialNumber", null);
            childNode.InnerText = RegistrationInfo.SerialNumber;
            platformParentNodes.AppendChild(childNode);

            if( !string.IsNullOrEmpty( RegistrationInfo.BoardName ) )
            {
                childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "BoardName", null);
                childNode.InnerText = RegistrationInfo.BoardName;
                platformParentNodes.AppendChild(childNode);
            }

            if( !string.IsNullOrEmpty( RegistrationInfo.AliasName) )
            {
                childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, "AliasName", null);
                childNode.InnerText = RegistrationInfo.AliasName; 
                platformParentNodes.AppendChild(childNode);
            }

            // In the Assembly view with a node, the property list registered under the platform's
            // key is written without the suppression check.
            if (platformView == PlatformView.Assembly && node != null && m_parser != null)
            {
                IEnumerable<SupportInfoProperty> propertyList = m_parser.GetSupportInfoProperties("SCALEXIO");
                if(propertyList != null)
                {
                    foreach(SupportInfoProperty supportInfo in propertyList)
                    {
                        AppendProperiesToChildNode(platformParentNodes, node, supportInfo.Name, supportInfo.Format, true);
                    }
                }
            }
        }

        /// <summary>
        /// Write the SupportInfo file.
        /// </summary>
        /// <param name="node">The hardware root node e.g. having .ProcessorBoard</param>
        /// <param name="sPlatformType"></param>
        /// <param name="platformParentNode"></param>
        /// <param name="appendChildTags"></param>
        private void WriteSupportInfo(IHardwareNode node, string sPlatformType, XmlNode platformParentNode, bool appendChildTags)
        {
            // Recursively writes a hardware node. Below the root, each node becomes an element
            // named after its hardware type and filled with the properties the parser lists for
            // that type.
            if (node != null)
            {
                XmlNode childNode = null;
                if (appendChildTags)
                {
                    childNode = platformParentNode.OwnerDocument.CreateNode(XmlNodeType.Element, sPlatformType, null);
                }
                else
                    childNode = platformParentNode;

                IEnumerable<SupportInfoProperty> propertyList = m_parser.GetSupportInfoProperties(sPlatformType);
                if (propertyList != null)
                {
                    foreach (SupportInfoProperty supportInfo in propertyList)
                    {
                        AppendProperiesToChildNode(childNode, node, supportInfo.Name, supportInfo.Format, false);
                    }
                }

                // A ProcessorBoard type with no listed properties gets the processor board block
                // instead; the name comparison ignores case.
                if (propertyList == null && sPlatformType.ToUpper().Equals("PROCESSORBOARD"))
                {
                    WriteProccessorBoardSupportInfoFile(childNode, node);
                }

                // The element is attached only if it passes CheckValueToWriteIntoSupportFile on
                // its text so far; e.g. an Application element with no text is skipped.
                if (appendChildTags)
                {
                    bool writeContent = CheckValueToWriteIntoSupportFile(childNode.Name, childNode.InnerText);
                    if (writeContent)
                    {
                        platformParentNode.AppendChild(childNode);
                    }
                }

                // Children are written into childNode even when it was not attached, so a skipped
                // element drops its whole subtree.
                foreach( IHardwareNode subNode in node.Children)
                {
                    WriteSupportInfo(subNode, subNode.HardwareType, childNode, true);
                }
            }
        }

        /// <summary>
        /// Checks the value t be written into the property list file
        /// </summary>
        /// <param name="sPropertyName"></param>
        /// <param name="value"></param>
        bool CheckValueToWriteIntoSupportFile(string sPropertyName, object value)
        {
            // Suppresses an Application entry with empty text and, in the Assembly view, the RAM
            // size, flash size, processor frequency and MAC address entries; everything else is
            // written. A null value skips the first rule.
            bool writeProperty = true;
            if ( (value != null) && ( value.ToString().Equals("") && sPropertyName.Equals("Application") ) )
            {
                writeProperty = false;
            }
            else if (platformView == PlatformView.Assembly && (sPropertyName.Equals("GlobalRAMSize") || 
                sPropertyName.Equals("FlashDriveSize") ||
                sPropertyName.Equals("ProcessorFrequency") ||
                sPropertyName.Equals("MACAddress")))
            {
                writeProperty = false;
            }
            return writeProperty;
        }

        /// <summary>
        /// Appends the properies to child node.
        /// </summary>
        /// <param name="platformParentNodes">Platform parent nodes.</param>
        /// <param name="processorBoard">Processor board.</param>
        /// <param name="propertyName">Property name.</param>
        /// <param name="propertyFormat">Property format.</param>
        /// <param name="bWithoutCheck">If set to <c>true</c> without check.</param>
        private void AppendProperiesToChildNode(XmlNode platformParentNodes, IHardwareNode processorBoard, string propertyName, string propertyFormat, bool bWithoutCheck)
        {
            // Nothing is written for a property the node does not have. When bWithoutCheck is
            // true, the suppression rules are bypassed.
            bool writeContent = true;
            IHardwareProperty hwProperty = processorBoard.GetProperty(propertyName);
            if (hwProperty != null)
            {
                if (!bWithoutCheck)
                {
                    writeContent = CheckValueToWriteIntoSupportFile(propertyName, hwProperty.Value);
                }

                if (writeContent)
                {
                    AppendChildNode(platformParentNodes, hwProperty, propertyName, propertyFormat);
                }
            }
        }

        /// <summary>
        /// Appends the child node.
        /// </summary>
        /// <param name="platformParentNodes">Platform parent nodes.</param>
        /// <param name="hwProperty">Hw property.</param>
        /// <param name="tagName">Tag name.</param>
        /// <param name="propertyFormat">Property format.</param>
        private void AppendChildNode(XmlNode platformParentNodes, IHardwareProperty hwProperty, string tagName, string propertyFormat)
        {
            XmlNode childNode = platformParentNodes.OwnerDocument.CreateNode(XmlNodeType.Element, tagName, null);

            // The property object itself is the format argument, formatted with its own provider;
            // e.g. a format of "{0}" yields its text. The result is trimmed before it becomes the
            // element text.
            string propertyValue = string.Format(hwProperty.FormatProvider, propertyFormat, hwProperty);
            childNode.InnerText = propertyValue.Trim();
            platformParentNodes.AppendChild(childNode);
        }

        #endregion
        #region public events
        /// <summary>
        /// <see cref="IRTApplicationSupportingPlatform.RealTimeApplicationLoaded"/>
        /// </summary>
        public override event EventHandler<RTPEventArgs> RealTimeApplicationLoaded
        {
            // Forwards to the private backing event, so handlers attached here receive the raises
            // made in RtaState_Changed and DownloadManager_ApplicationStateChanged.
            add
            {
                RealTimeApplicationLoadedInternal += value;
            }
            remove
            {
                RealTimeApplicationLoadedInternal -= value;
            }
        }
        /// <summary>
        /// <see cref="IRTApplicationSupportingPlatform.RealTimeApplicationStarted"/>
        /// </summary>
        public override event EventHandler<RTPEventArgs> RealTimeApplicationStarted
        {
            add
            {
                RealTimeApplicationStartedInternal += value;
            }
            remove
            {
                RealTimeApplicationStartedInternal -= value;
            }
        }
        /// <summary>
        /// <see cref="IRTApplicationSupportingPlatform.RealTimeApplicationStopped"/>
        /// </summary>
        public override event EventHandler<RTPEventArgs> RealTimeApplicationStopped
        {
            add
            {
                RealTimeApplicationStoppedInternal += value;
            }
            remove
            {
                RealTimeApplicationStoppedInternal -= value;
            }
        }
        /// <summary>
        /// <see cref="IRTApplicationSupportingPlatform.RealTimeApplicationUnloaded"/>
        /// </summary>
        public override event EventHandler<RTPEventArgs> RealTimeApplicationUnloaded
        {
            add
            {
                RealTimeApplicationUnloadedInternal += value;
            }
            remove
            {
                RealTimeApplicationUnloadedInternal -= value;
            }
        }
        #endregion

        void platformViewContextMenuProvider_ViewChanged(object sender, EventArgs e)
        {
            // Moves the relationAccessor_Changed subscription to the relations of the new view,
            // following the same rule as Create.
            platformView = platformViewContextMenuProvider.CurrentView;
            if (platformView == PlatformView.Assembly)
            {
                raToHardwareTopology.Changed += relationAccessor_Changed;
                raToSubsidiary.Changed += relationAccessor_Changed;
                raToConnectedNodes.Changed -= relationAccessor_Changed;
            }
            else
            {
                raToHardwareTopology.Changed -= relationAccessor_Changed;
                raToSubsidiary.Changed -= relationAccessor_Changed;
                raToConnectedNodes.Changed += relationAccessor_Changed;
            }

            // When the platform is plugged, the tree is rebuilt for the new view. Wrappers are
            // disposed first because each wraps a board node of the old tree; then the tree is
            // cleared, reinitialised and recreated, and new wrappers are made from it.
            if (plugState == PlugState.Plugged)
            {
                DestroyIOPlatforms();
                ClearPlatformTree();
                InitHardwareTree(true);
                CreatePlatformTree();
                ioPlatforms.AddRange(GetIOPlatforms());
            }
        }
    }
}
