// Stand-in for the host's hardware nodes and their builders (torneTec.PlatformManagement.PlatformObjects.HardwareNodes):
// the node tree of a system built from the data access layer, in the network or the assembly view. Not the real host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using TorneTec.Hbc.Data;
using TorneTec.Hbc.Data.Helpers.Helpers;

namespace torneTec.PlatformManagement.PlatformObjects.HardwareNodes
{
    public enum HardareNodeModifyReason { Insert }

    /// <summary>A property value; ToString and IFormattable give the value.</summary>
    public sealed class HardwareProperty : IHardwareProperty
    {
        public HardwareProperty(object value) { Value = value; }
        public object Value { get; }
        public IFormatProvider FormatProvider { get { return CultureInfo.CurrentCulture; } }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            IFormattable formattable = Value as IFormattable;
            return formattable != null ? formattable.ToString(format, formatProvider) : Convert.ToString(Value, formatProvider);
        }

        public override string ToString() { return ToString(null, FormatProvider); }
    }

    public class SimpleHardwareNode : IHardwareNode
    {
        protected readonly Dictionary<string, IHardwareProperty> properties = new Dictionary<string, IHardwareProperty>();
        private readonly List<IHardwareNode> children = new List<IHardwareNode>();

        public SimpleHardwareNode(string hardwareType, string name) { HardwareType = hardwareType; Name = name; }

        public string Name { get; }
        public string HardwareType { get; }
        public string DSNumber { get { IHardwareProperty number = GetProperty("DSNumber"); return number == null ? string.Empty : number.ToString(); } }
        public IEnumerable<IHardwareNode> Children { get { return children.ToList(); } }

        public IHardwareProperty GetProperty(string name) { IHardwareProperty property; return properties.TryGetValue(name, out property) ? property : null; }
        public void Add(IHardwareNode node) { children.Add(node); }
        public void Remove(IHardwareNode node) { children.Remove(node); }
    }

    /// <summary>A node over a source object; its properties are read from the source by a reader.</summary>
    public class AdvancedHardwareNode<T> : SimpleHardwareNode
    {
        private readonly Func<T, string, object> reader;
        private readonly List<string> propertyNames;

        public AdvancedHardwareNode(string hardwareType, string name, T source, IEnumerable<string> propertyNames, Func<T, string, object> reader)
            : base(hardwareType, name)
        {
            Source = source;
            this.reader = reader;
            this.propertyNames = propertyNames.ToList();
            UpdateProperties(this.propertyNames);
        }

        public T Source { get; }
        /// <summary>Set when the node must be drawn again.</summary>
        public bool Dirty { get; private set; }

        public void SetDirty() { Dirty = true; }

        /// <summary>Reads the named properties again; all of them when none is named.</summary>
        public void UpdateProperties(IEnumerable<string> names)
        {
            foreach (string name in names.Any() ? names.ToList() : propertyNames) properties[name] = new HardwareProperty(reader(Source, name));
        }
    }

    public abstract class HardwareNodesBuilder
    {
        public List<IHardwareNode> RootNodes { get; } = new List<IHardwareNode>();

        public abstract void BuildHardwareNodes();

        public static IEnumerable<SimpleHardwareNode> GetIOBoardHardwareNodes(IHardwareTree platform)
        {
            return platform.FindNodes(node => node.HardwareType == "SmartIoBoard").OfType<SimpleHardwareNode>().ToList();
        }
    }

    /// <summary>
    /// Builds the hardware tree of a platform object from the data access layer: in the network view along
    /// ToConnectedNodes, in the assembly view along ToHardwareTopology and ToSubsidiary; the applications (and,
    /// when configured, their parts) go under the processor board.
    /// </summary>
    public sealed class SmartHardwareNodesBuilder : HardwareNodesBuilder
    {
        private static readonly Dictionary<string, string> applicationProperties = new Dictionary<string, string>
        {
            { "ApplicationName", "Name" }, { "ApplicationFullPath", "Path" }, { "ApplicationBuildDate", "BuildDate" }, { "ApplicationState", "State" },
        };

        private readonly Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler;
        private readonly Func<string, bool> configuration;
        private readonly IObjectBase platformObject;
        private readonly Access access;
        private readonly PlatformView view;
        private readonly IDictionary<string, IRelationAccessor> relations;

        public SmartHardwareNodesBuilder(IPlatformObject platform, PlatformXmlParser parser, Func<string, string> uniqueStringGetter,
            Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler, Func<string, bool> configuration,
            IObjectBase platformObject, Access access, PlatformView view, IDictionary<string, IRelationAccessor> relations)
        {
            this.modifyHandler = modifyHandler;
            this.configuration = configuration;
            this.platformObject = platformObject;
            this.access = access;
            this.view = view;
            this.relations = relations;
        }

        public Func<IHardwareNode, bool> NodeVisibilityGetterFunctor { get; set; }

        public override void BuildHardwareNodes()
        {
            RootNodes.Clear();
            if (platformObject == null || access == null) return;
            using (TransactionHelper.CreateReadTransaction(access))
            {
                RootNodes.AddRange(BuildChildren(platformObject));
            }
        }

        public void ResynchronizeHardwareNodesTreeWithSource()
        {
            BuildHardwareNodes();
        }

        private List<IHardwareNode> BuildChildren(IObjectBase parent)
        {
            IEnumerable<IObjectBase> children = view == PlatformView.Network
                ? relations["ToConnectedNodes"].Children(parent)
                : relations["ToHardwareTopology"].Children(parent).Concat(relations["ToSubsidiary"].Children(parent));
            List<IHardwareNode> nodes = new List<IHardwareNode>();
            foreach (IObjectBase child in children)
            {
                AdvancedHardwareNode<IObjectBase> node = new AdvancedHardwareNode<IObjectBase>((string)access.GetValue(child, "HardwareType"),
                    (string)access.GetValue(child, "Name"), child, access.ValueNames(child), access.GetValue);
                if (NodeVisibilityGetterFunctor != null && !NodeVisibilityGetterFunctor(node)) continue;
                foreach (IHardwareNode subNode in BuildChildren(child)) node.Add(subNode);
                if (node.HardwareType == "ProcessorBoard")
                {
                    foreach (IObjectBase application in relations["ToRealTimeApplicationInstances"].Children(platformObject))
                    {
                        AdvancedHardwareNode<IObjectBase> applicationNode = CreateApplicationNode(application);
                        if (configuration("ShowApplicationParts"))
                        {
                            foreach (IObjectBase part in relations["ToRealTimeApplicationPartInstances"].Children(application)) applicationNode.Add(CreateApplicationPartNode(part));
                        }
                        node.Add(applicationNode);
                    }
                }
                nodes.Add(node);
            }
            return nodes;
        }

        public AdvancedHardwareNode<IObjectBase> CreateApplicationNode(IObjectBase application)
        {
            return new AdvancedHardwareNode<IObjectBase>("Application", (string)access.GetValue(application, "Name"), application, applicationProperties.Keys,
                (source, name) => name == "ApplicationState"
                    ? (object)(ApplicationState)(access.GetValue(source, "State") as int? ?? 0)
                    : access.GetValue(source, applicationProperties[name]));
        }

        public AdvancedHardwareNode<IObjectBase> CreateApplicationPartNode(IObjectBase part)
        {
            return new AdvancedHardwareNode<IObjectBase>("ApplicationPart", (string)access.GetValue(part, "Name"), part, access.ValueNames(part), access.GetValue);
        }

        public void InsertHardwareNode(IHardwareNode node, SimpleHardwareNode parent)
        {
            if (modifyHandler(HardareNodeModifyReason.Insert, node, parent)) parent.Add(node);
        }
    }
}
