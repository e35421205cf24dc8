// Stand-in for the host's data access layer (TorneTec.Hbc.Data and torneTec.DataAccess*): an in-memory
// store of objects with named values and named relations, change events and transactions. Not the real layer.
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using TorneTec.Hbc.Data.TransactionAspect;

namespace TorneTec.Hbc.Data
{
    public interface IObjectBase
    {
    }

    public interface IRelationAccessor : IForest<IObjectBase>
    {
        event VoidFunctor<IForest<IObjectBase>, ForestChangedEventArgs<IObjectBase>> Changed;
    }

    public interface IDataAccessor<T>
    {
        T GetValue(IObjectBase item);
        event EventHandler<PropertyChangedEventArgs<IObjectBase, T>> Changed;
    }

    public sealed class PropertyChangedEventArgs<TItem, TValue> : EventArgs
    {
    }

    public sealed class Access
    {
        private readonly Dictionary<string, Dictionary<IObjectBase, object>> values = new Dictionary<string, Dictionary<IObjectBase, object>>();
        private readonly Dictionary<string, RelationAccessor> relations = new Dictionary<string, RelationAccessor>();
        private readonly Dictionary<string, Action<IObjectBase>> valueChanged = new Dictionary<string, Action<IObjectBase>>();
        private readonly Dictionary<string, object> accessors = new Dictionary<string, object>();
        private int writeDepth;

        public Transactions TransactionAspect { get; } = new Transactions();

        public IObjectBase CreateObject() { return new ObjectBase(); }

        public object GetValue(IObjectBase item, string name)
        {
            Dictionary<IObjectBase, object> column;
            object value;
            return values.TryGetValue(name, out column) && column.TryGetValue(item, out value) ? value : null;
        }

        public IEnumerable<string> ValueNames(IObjectBase item)
        {
            return values.Where(column => column.Value.ContainsKey(item)).Select(column => column.Key).ToList();
        }

        public void SetValue(IObjectBase item, string name, object value)
        {
            Dictionary<IObjectBase, object> column;
            if (!values.TryGetValue(name, out column)) values[name] = column = new Dictionary<IObjectBase, object>();
            column[item] = value;
            Action<IObjectBase> changed;
            if (valueChanged.TryGetValue(name, out changed)) changed(item);
        }

        /// <summary>Removes every value of the item.</summary>
        public void DeleteObject(IObjectBase item)
        {
            foreach (Dictionary<IObjectBase, object> column in values.Values) column.Remove(item);
        }

        public IDataAccessor<T> Values<T>(string name)
        {
            object accessor;
            if (!accessors.TryGetValue(name, out accessor))
            {
                DataAccessor<T> typed = new DataAccessor<T>(this, name);
                Action<IObjectBase> changed;
                valueChanged.TryGetValue(name, out changed);
                valueChanged[name] = changed + typed.Raise;
                accessors[name] = accessor = typed;
            }
            return (IDataAccessor<T>)accessor;
        }

        public RelationAccessor Relation(string name)
        {
            RelationAccessor relation;
            if (!relations.TryGetValue(name, out relation)) relations[name] = relation = new RelationAccessor();
            return relation;
        }

        internal IDisposable BeginTransaction(bool write)
        {
            if (write) writeDepth++;
            return new Transaction(this, write);
        }

        private void EndTransaction(bool write)
        {
            if (write && --writeDepth == 0) TransactionAspect.RaiseChanged(this);
        }

        private sealed class ObjectBase : IObjectBase
        {
        }

        private sealed class Transaction : IDisposable
        {
            private Access access;
            private readonly bool write;
            public Transaction(Access access, bool write) { this.access = access; this.write = write; }
            public void Dispose() { if (access != null) access.EndTransaction(write); access = null; }
        }

        private sealed class DataAccessor<T> : IDataAccessor<T>
        {
            private readonly Access access;
            private readonly string name;
            public DataAccessor(Access access, string name) { this.access = access; this.name = name; }
            public event EventHandler<PropertyChangedEventArgs<IObjectBase, T>> Changed;
            public T GetValue(IObjectBase item) { object value = access.GetValue(item, name); return value is T ? (T)value : default(T); }
            public void Raise(IObjectBase item) { if (Changed != null) Changed(item, new PropertyChangedEventArgs<IObjectBase, T>()); }
        }
    }

    /// <summary>A named relation: top nodes and the children of each parent.</summary>
    public sealed class RelationAccessor : IRelationAccessor
    {
        private readonly List<IObjectBase> topNodes = new List<IObjectBase>();
        private readonly Dictionary<IObjectBase, List<IObjectBase>> children = new Dictionary<IObjectBase, List<IObjectBase>>();

        public event VoidFunctor<IForest<IObjectBase>, ForestChangedEventArgs<IObjectBase>> Changed;

        public IEnumerable<IObjectBase> TopNodes { get { return topNodes.ToList(); } }

        public IEnumerable<IObjectBase> Children(IObjectBase parent)
        {
            List<IObjectBase> list;
            return children.TryGetValue(parent, out list) ? list.ToList() : new List<IObjectBase>();
        }

        public void AddTopNode(IObjectBase item) { topNodes.Add(item); Raise(true, null); }

        public void RemoveTopNode(IObjectBase item) { if (topNodes.Remove(item)) Raise(true, null); }

        public void AddChild(IObjectBase parent, IObjectBase child)
        {
            List<IObjectBase> list;
            if (!children.TryGetValue(parent, out list)) children[parent] = list = new List<IObjectBase>();
            list.Add(child);
            Raise(false, new[] { parent });
        }

        public void RemoveChild(IObjectBase parent, IObjectBase child)
        {
            List<IObjectBase> list;
            if (children.TryGetValue(parent, out list) && list.Remove(child)) Raise(false, new[] { parent });
        }

        private void Raise(bool topNodesChanged, IEnumerable<IObjectBase> parents)
        {
            if (Changed != null) Changed(this, new ForestChangedEventArgs<IObjectBase>(topNodesChanged, parents));
        }
    }
}

namespace TorneTec.Hbc.Data.TransactionAspect
{
    public sealed class TransactionEndEventArgs : EventArgs
    {
    }

    /// <summary>Raises Changed when the outermost write transaction ends.</summary>
    public sealed class Transactions
    {
        public event VoidFunctor<Access, TransactionEndEventArgs> Changed;
        internal void RaiseChanged(Access access) { if (Changed != null) Changed(access, new TransactionEndEventArgs()); }
    }
}

namespace TorneTec.Hbc.Data.Helpers.Helpers
{
    public static class TransactionHelper
    {
        public static IDisposable CreateReadTransaction(Access access) { return access.BeginTransaction(false); }
        public static IDisposable CreateReadTransactionSafe(Access access) { return access.BeginTransaction(false); }
        public static IDisposable CreateWriteTransaction(Access access) { return access.BeginTransaction(true); }
    }
}

namespace torneTec.DataAccessHelpers
{
    using TorneTec.Hbc.Data;

    /// <summary>The named values the plug-in reads.</summary>
    public static class DataAccessor
    {
        public static IDataAccessor<T> IPAddress<T>(Access access) { return access.Values<T>("IPAddress"); }
        public static IDataAccessor<T> State<T>(Access access) { return access.Values<T>("State"); }
        public static IDataAccessor<T> RuntimeId<T>(Access access) { return access.Values<T>("RuntimeId"); }
    }
}

namespace torneTec.DataAccessDataAccess
{
    using TorneTec.Hbc.Data;
    using TorneTec.Hbc.Data.Helpers.Helpers;
    using torneTec.DataAccessOperations;

    /// <summary>The named relations of the data access layer.</summary>
    public static class Relation
    {
        public static RelationAccessor Platforms(Access access) { return access.Relation("Platforms"); }
        public static RelationAccessor ToHardwareTopology(Access access) { return access.Relation("ToHardwareTopology"); }
        public static RelationAccessor ToSubsidiary(Access access) { return access.Relation("ToSubsidiary"); }
        public static RelationAccessor ToConnectedNodes(Access access) { return access.Relation("ToConnectedNodes"); }
        public static RelationAccessor ToRealTimeApplicationInstances(Access access) { return access.Relation("ToRealTimeApplicationInstances"); }
        public static RelationAccessor ToRealTimeApplicationPartInstances(Access access) { return access.Relation("ToRealTimeApplicationPartInstances"); }
        public static RelationAccessor ToIOChannels(Access access) { return access.Relation("ToIOChannels"); }
        public static RelationAccessor ToIOChannelSets(Access access) { return access.Relation("ToIOChannelSets"); }
    }

    /// <summary>
    /// Mirrors simulated systems into an Access: each system's platform object (with its IP address) in the
    /// relation Platforms while the system is there, and, while it is added to the synchronizer, its hardware
    /// (network view: ToConnectedNodes, assembly view: ToHardwareTopology) and its applications and parts.
    /// </summary>
    public sealed class AccessPlatformSynchronisation : IDisposable
    {
        private readonly Access access;
        private readonly Dictionary<SimulatedSystem, IObjectBase> entities = new Dictionary<SimulatedSystem, IObjectBase>();
        private readonly HashSet<SimulatedSystem> synchronized = new HashSet<SimulatedSystem>();
        private readonly Dictionary<ulong, IObjectBase> applications = new Dictionary<ulong, IObjectBase>();

        public AccessPlatformSynchronisation(Access access) { this.access = access; }

        public static IObjectBase AddPlatformToSynchronizer(IDisposable platformHandle, IDisposable synchronizer, bool withHardware, bool withApplications)
        {
            AccessPlatformSynchronisation sync = synchronizer as AccessPlatformSynchronisation;
            SimulatedSystem system = platformHandle as SimulatedSystem;
            if (sync == null || system == null) return null;
            IObjectBase entity;
            if (!sync.entities.TryGetValue(system, out entity))
            {
                entity = CreateEntity(sync, system);
            }
            if (sync.synchronized.Add(system))
            {
                if (withHardware)
                {
                    sync.MirrorHardware(entity, system.Network, Relation.ToConnectedNodes(sync.access));
                    sync.MirrorHardware(entity, system.Assembly, Relation.ToHardwareTopology(sync.access));
                }
                if (withApplications)
                {
                    IEnumerable<ulong> ids;
                    RealTimeApplication.GetApplicationIds(system, out ids);
                    foreach (ulong id in ids) sync.AddApplication(system, entity, id);
                    RealTimeApplication.RegisterOnApplicationStateChanged(system, sync.OnApplicationChanged);
                }
            }
            return entity;
        }

        private static IObjectBase CreateEntity(AccessPlatformSynchronisation sync, SimulatedSystem system)
        {
            IObjectBase entity = sync.access.CreateObject();
            sync.access.SetValue(entity, "IPAddress", system.IPAddress.ToString());
            sync.entities[system] = entity;
            system.Withdrawn += sync.OnWithdrawn;
            Relation.Platforms(sync.access).AddTopNode(entity);
            return entity;
        }

        /// <summary>Stops mirroring the system's hardware and applications; with clear, their objects leave the layer.</summary>
        public static void RemovePlatformFromSynchronizer(IDisposable platformHandle, IDisposable synchronizer, bool clear)
        {
            AccessPlatformSynchronisation sync = synchronizer as AccessPlatformSynchronisation;
            SimulatedSystem system = platformHandle as SimulatedSystem;
            if (sync == null || system == null || !sync.synchronized.Remove(system)) return;
            RealTimeApplication.UnregisterOnApplicationStateChanged(system, sync.OnApplicationChanged);
            IObjectBase entity;
            if (clear && sync.entities.TryGetValue(system, out entity))
            {
                foreach (string name in new[] { "ToConnectedNodes", "ToHardwareTopology", "ToRealTimeApplicationInstances" })
                {
                    RelationAccessor relation = sync.access.Relation(name);
                    foreach (IObjectBase child in relation.Children(entity)) relation.RemoveChild(entity, child);
                }
            }
        }

        public static IObjectBase GetPlatformEntity(IDisposable platformHandle, IDisposable synchronizer)
        {
            AccessPlatformSynchronisation sync = synchronizer as AccessPlatformSynchronisation;
            SimulatedSystem system = platformHandle as SimulatedSystem;
            IObjectBase entity = null;
            if (sync != null && system != null) sync.entities.TryGetValue(system, out entity);
            return entity;
        }

        private void OnWithdrawn(SimulatedSystem system)
        {
            using (TransactionHelper.CreateWriteTransaction(access))
            {
                RemovePlatformFromSynchronizer(system, this, true);
                IObjectBase entity = entities[system];
                entities.Remove(system);
                system.Withdrawn -= OnWithdrawn;
                Relation.Platforms(access).RemoveTopNode(entity);
            }
        }

        private void MirrorHardware(IObjectBase parent, IEnumerable<SimulatedSystem.HardwareItem> items, RelationAccessor relation)
        {
            foreach (SimulatedSystem.HardwareItem item in items)
            {
                IObjectBase node = access.CreateObject();
                access.SetValue(node, "HardwareType", item.Type);
                access.SetValue(node, "Name", item.Name);
                foreach (KeyValuePair<string, object> property in item.Properties) access.SetValue(node, property.Key, property.Value);
                MirrorHardware(node, item.Children, relation);
                relation.AddChild(parent, node);
            }
        }

        private void AddApplication(SimulatedSystem system, IObjectBase entity, ulong id)
        {
            IFunction<string, object> info;
            if (!RealTimeApplication.GetApplicationInformation(system, id, out info).Succeeded) return;
            IObjectBase application = access.CreateObject();
            access.SetValue(application, "Name", info.Apply("Name"));
            access.SetValue(application, "Path", info.Apply("Path"));
            access.SetValue(application, "BuildDate", info.Apply("BuildDate"));
            access.SetValue(application, "RuntimeId", id);
            access.SetValue(application, "State", info.Apply("State"));
            IEnumerable<uint> partIds;
            RealTimeApplication.GetApplicationPartIds(system, id, out partIds);
            foreach (uint partId in partIds)
            {
                IFunction<string, object> partInfo;
                RealTimeApplication.GetApplicationPartInformation(system, partId, out partInfo);
                IObjectBase part = access.CreateObject();
                access.SetValue(part, "Name", partInfo.Apply("Name"));
                access.SetValue(part, "RuntimeId", (ulong)partId);
                Relation.ToRealTimeApplicationPartInstances(access).AddChild(application, part);
            }
            applications[id] = application;
            Relation.ToRealTimeApplicationInstances(access).AddChild(entity, application);
        }

        private void OnApplicationChanged(RealTimeApplication.RealTimeApplicationChangedEventArgs e)
        {
            SimulatedSystem system = e.System;
            IObjectBase entity;
            if (!entities.TryGetValue(system, out entity)) return;
            using (TransactionHelper.CreateWriteTransaction(access))
            {
                IObjectBase application;
                applications.TryGetValue(e.ApplicationId, out application);
                if (e.Loaded)
                {
                    AddApplication(system, entity, e.ApplicationId);
                }
                else if (e.Unloaded && application != null)
                {
                    applications.Remove(e.ApplicationId);
                    Relation.ToRealTimeApplicationInstances(access).RemoveChild(entity, application);
                    access.DeleteObject(application);
                }
                else if (e.StateChanged && application != null)
                {
                    IFunction<string, object> info;
                    RealTimeApplication.GetApplicationInformation(system, e.ApplicationId, out info);
                    access.SetValue(application, "State", info.Apply("State"));
                }
            }
        }

        public void Dispose()
        {
            foreach (SimulatedSystem system in synchronized.ToList()) RemovePlatformFromSynchronizer(system, this, false);
        }
    }
}
