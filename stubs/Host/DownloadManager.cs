// Stand-in for the host's download manager framework (torneTec.PlatformManagement.PlatformObjects.DownloadManager):
// the base the SCALEXIO download manager derives from, the steerer and the application objects. Not the real host.
using System;
using System.Collections.Generic;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.PlatformObjects.DownloadManager
{
    public enum PNGDownloadResult { Succeeded, Failed, Loaded }

    public enum ApplicationStateEventReason { None, Loaded, Unloaded, Use }

    public sealed class ApplicationStateEventArgs : EventArgs
    {
        public ApplicationStateEventArgs(ApplicationStateEventReason reason, IRealTimeApplication application) { Reason = reason; Application = application; }
        public ApplicationStateEventReason Reason { get; }
        public IRealTimeApplication Application { get; }
    }

    public sealed class RtaLoadProgressEventArgs : EventArgs
    {
        public RtaLoadProgressEventArgs(int progress) { Progress = progress; }
        public int Progress { get; }
        public string Application { get; set; }
        public string Message { get; set; }
        public string Status { get; set; }
    }

    public interface IDownloadManager : IDisposable
    {
        event EventHandler<ApplicationStateEventArgs> ApplicationStateChanged;
        IEnumerable<IRealTimeApplication> GetLoadedApplications();
        PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication);
    }

    public abstract class BaseDownloadManagerNG<T> : IDownloadManager
    {
        protected EventHandler<RtaLoadProgressEventArgs> progressEventHandler;

        protected BaseDownloadManagerNG(T source, IPlatformObject owner, MessageWrapper messageWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler)
        {
            Source = source;
            OwnerPlatform = owner;
            MessageWrapper = messageWrapper;
            this.progressEventHandler = progressEventHandler;
        }

        public T Source { get; }
        public IPlatformObject OwnerPlatform { get; }
        public MessageWrapper MessageWrapper { get; }
        protected bool Disposed { get; private set; }

        public abstract event EventHandler<ApplicationStateEventArgs> ApplicationStateChanged;
        public abstract event EventHandler<RtaLoadProgressEventArgs> DownloadProgressed;
        public abstract IEnumerable<IRealTimeApplication> GetLoadedApplications();
        public abstract PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer);
        public abstract PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication);

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing) { Disposed = true; }
    }

    /// <summary>Answers the download's questions from the load options.</summary>
    public sealed class DownloadSteerer : ISteerer
    {
        public DownloadSteerer(LoadOption options, MessageWrapper messageWrapper, IPlatformObject owner) { Options = options; }

        public LoadOption Options { get; }

        public object Query(string question, object context)
        {
            return question == "AutoStart" ? (object)Options.HasFlag(LoadOption.AutomaticallyStartAfterLoading) : null;
        }
    }

    /// <summary>A real-time application whose control runs the functors its download manager sets.</summary>
    public sealed class ControllableRealTimeApplication : IControllableRealTimeApplication2
    {
        public ControllableRealTimeApplication(string fullPath, string name, DateTime buildDateTime) { FullPath = fullPath; Name = name; BuildDateTime = buildDateTime; }

        public string Name { get; }
        public string FullPath { get; }
        public DateTime BuildDateTime { get; }
        public object Source { get; set; }
        public Func<ApplicationState> ApplicationStateGetterFunctor { get; set; }
        public Func<ulong> IdGetterFunctor { get; set; }
        public Func<bool> StartFunctor { get; set; }
        public Func<bool> StopFunctor { get; set; }
        public Func<bool> UnloadFunctor { get; set; }
        public Func<IEnumerable<IRealTimeApplicationPart>> ApplicationPartsGetterFunctor { get; set; }

        public ApplicationState State { get { return ApplicationStateGetterFunctor(); } }
        public ulong ID { get { return IdGetterFunctor(); } }
        public IEnumerable<IRealTimeApplicationPart> ApplicationParts { get { return ApplicationPartsGetterFunctor(); } }
        public bool Start() { return StartFunctor(); }
        public bool Stop() { return StopFunctor(); }
        public bool Unload() { return UnloadFunctor(); }
    }

    public sealed class RealTimeApplicationPart : IRealTimeApplicationPart
    {
        public RealTimeApplicationPart(ulong id, string name) { ID = id; Name = name; }
        public ulong ID { get; }
        public string Name { get; }
    }

    public sealed class RealTimeApplications : IRealTimeApplications
    {
        private readonly IList<IRealTimeApplication> applications;
        public RealTimeApplications(IList<IRealTimeApplication> applications) { this.applications = applications; }
        public int Count { get { return applications.Count; } }
        /// <summary>The application at the index, or null.</summary>
        public IRealTimeApplication Item(int index) { return index >= 0 && index < applications.Count ? applications[index] : null; }
    }
}
