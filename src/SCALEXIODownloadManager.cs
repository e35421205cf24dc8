/*
 * Tracks the real-time applications on a platform handle (Source) and wraps each one in a
 * controllable object. That object's start, stop, unload, state and part queries call
 * RealTimeApplication with the stored application ID. The constructor seeds a set of known
 * applications from the IDs the platform reports and subscribes to state-change notifications.
 * Those notifications add, remove or look up entries and raise ApplicationStateChanged. Loading
 * reuses, starts or unloads an already-loaded application according to the DownloadSteerer
 * options, or downloads it and forwards progress as DownloadProgressed. Every access to the loaded
 * set goes through lockObject, and Dispose clears the set and undoes both subscriptions.
 */
using TorneTec.Hbc.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.DataAccessOperations;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.Platforms.Messages;
using torneTec.Common.Foundation.Misc;

namespace torneTec.PlatformManagement.Platforms
{
	public sealed class SCALEXIODownloadManager : BaseDownloadManagerNG<IDisposable>
	{
		public SCALEXIODownloadManager(IDisposable platformHandle, IObjectBase objectBaseOfPlatform, Access corePMAccess, IPlatformObject owner, MessageWrapper msgWrapper, EventHandler<RtaLoadProgressEventArgs> progressEventHandler)
			: base(platformHandle, owner, msgWrapper, progressEventHandler)
		{
			this.corePMAccess = corePMAccess;
			this.objectBaseOfPlatform = objectBaseOfPlatform;
			// Without a handle or access object nothing is seeded and no state-change subscription
			// is made.
			if (Source != null && this.corePMAccess != null)
			{
				IEnumerable<ulong> appIDs = null;
				// CreateApplicationObject returns null for an ID whose information cannot be read
				// or has no build date, and AddRealtimeApplicationInternal ignores null, so such
				// IDs are skipped here.
				if(RealTimeApplication.GetApplicationIds(Source, out appIDs).Succeeded && appIDs != null)
				{
					foreach(var id in appIDs)
					{
						AddRealtimeApplicationInternal(CreateApplicationObject(id));
					}
				}

				RealTimeApplication.RegisterOnApplicationStateChanged(Source, OnApplicationStateChanged);
			}
			// The same handler reference is detached again in Dispose.
			if (this.progressEventHandler != null) DownloadProgressed += this.progressEventHandler;
		}

		public override IEnumerable<IRealTimeApplication> GetLoadedApplications()
		{
			lock (lockObject)
			{
				// The copy is taken under the lock, so callers can enumerate it while state
				// notifications change the underlying set.
				List<ControllableRealTimeApplication> lList = new List<ControllableRealTimeApplication>(loadedApplications);
				return lList.Cast<IRealTimeApplication>();
			}
		}

		/// <summary>
		/// Path, Name and BuildDate are read once, when the object is created. The as-cast yields
		/// null when BuildDate is not a DateTime, and the method then returns null. The functors
		/// set below query the platform live on every call, using the captured appID.
		/// </summary>
		private ControllableRealTimeApplication CreateApplicationObject(ulong appID)
		{
			string path = null;
			string name = null;
			DateTime? buildDate = new DateTime?();

			IFunction<string, object> appInformation = null;
			if (!RealTimeApplication.GetApplicationInformation(Source, appID, out appInformation).Succeeded || appInformation == null)
			{
				return null;
			}
			path = appInformation.Apply("Path") as string;
			name = appInformation.Apply("Name") as string;
			buildDate = appInformation.Apply("BuildDate") as DateTime?;

			if(!buildDate.HasValue)
			{
				return null;
			}

			ControllableRealTimeApplication app = new ControllableRealTimeApplication(path, name, buildDate.Value);
			app.ApplicationStateGetterFunctor = () =>
			{
				// A failed information call, or a state value not matched below, yields Unkown.
				ApplicationState state = ApplicationState.Unkown;
				if (RealTimeApplication.GetApplicationInformation(this.Source, appID, out appInformation).Succeeded && appInformation != null)
				{
					int stateValue = (int)appInformation.Apply("State");
					switch (stateValue)
					{
						case (int)DataAccessOperations.RealTimeApplication.ApplicationState.Loaded:
							state = ApplicationState.Loaded;
							break;
						case (int)DataAccessOperations.RealTimeApplication.ApplicationState.Running:
							state = ApplicationState.Running;
							break;
						case (int)DataAccessOperations.RealTimeApplication.ApplicationState.Stopped:
							state = ApplicationState.Stopped;
							break;
						default:
							state = ApplicationState.Unkown;
							break;
					}
				}
				return state;
			};
			app.IdGetterFunctor = () => { return appID; };
			// The start, stop and unload functors each submit an info or error message naming the
			// application and the owner platform, then return the success flag to the caller.
			app.StartFunctor = () => 
			{
				bool succeed = RealTimeApplication.StartApplication(Source, app.ID).Succeeded;
				if(succeed)
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoStartSucceeded(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				else
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorStartFailed(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				return succeed;
			};
			app.StopFunctor = () =>
			{
				bool succeed = RealTimeApplication.StopApplication(Source, app.ID).Succeeded;
				if (succeed)
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoStopSucceeded(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				else
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorStopFailed(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				return succeed;
			};
			app.UnloadFunctor = () =>
			{
				bool succeed = RealTimeApplication.UnloadApplication(Source, app.ID).Succeeded;
				if (succeed)
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new InfoUnloadSucceeded(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				else
				{
					MessageWrapper.Submit(BasePlatformNG.NewMessageWithModuleName(new ErrorUnloadFailed(app.Name, OwnerPlatform.PoName), OwnerPlatform.PoName));
				}
				return succeed;
			};
			// Parts whose information cannot be read are left out, and the list is empty when the
			// part ID query fails.
			app.ApplicationPartsGetterFunctor = () => 
			{
				List<IRealTimeApplicationPart> parts = new List<IRealTimeApplicationPart>();
				IEnumerable<uint> partIds = null;
				if (RealTimeApplication.GetApplicationPartIds(Source, appID, out partIds).Succeeded && partIds != null)
				{
					foreach(var partId in partIds)
					{
						appInformation = null;
						if(RealTimeApplication.GetApplicationPartInformation(Source, partId, out appInformation).Succeeded && appInformation != null)
						{
							string partName = appInformation.Apply("Name") as string;
							parts.Add(new RealTimeApplicationPart(partId, partName));
						}
					}
				}
				return parts;
			};
			// Source carries the application ID that GetRealTimeApplication and
			// OnApplicationStateChanged match on through appID.Equals(x.Source).
			app.Source = appID;
			return app;
		}

		/// <summary>
		/// This overload always downloads, without checking whether the application is already
		/// loaded, and reports only Succeeded or Failed. The steerer must answer the "AutoStart"
		/// query with a bool, or the unboxing cast throws.
		/// </summary>
		public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer)
		{
			bool startAfterLoad = (bool)steerer.Query("AutoStart", null);
			ulong appID = 0;
			IResult result = RealTimeApplication.Download(steerer, Source, application, OnDonwloadProgressed, out appID);
			if (result.Succeeded)
			{
				return PNGDownloadResult.Succeeded;
			}
			else
			{
				return PNGDownloadResult.Failed;
			}
		}

		/// <summary>
		/// Copies the platform progress data into RtaLoadProgressEventArgs. Exceptions thrown by
		/// subscribers are passed to an empty handler, so they do not reach the download.
		/// </summary>
		private void OnDonwloadProgressed(RealTimeApplication.DownloadProgressEventArgs e)
		{
			if(DownloadProgressed != null)
			{
				RtaLoadProgressEventArgs args = new RtaLoadProgressEventArgs(e.Progress);
				args.Application = e.ApplicationName;
				args.Message = e.Message;
				args.Status = e.Status;
				DynamicDelegateInvoker.InvokeEvent<RtaLoadProgressEventArgs, Exception>(DownloadProgressed, this, args, exInfo => { });
			}
		}

		/// <summary>
		/// Example: the application is already loaded and Stopped, and the options hold
		/// DownloadIfNotLoaded and DownloadStoppedOverwrite but not ReDownloadIfModifiedRunning.
		/// Both unload checks keep the ID, StartApplication is called, the result is Loaded and no
		/// download happens. Without DownloadIfNotLoaded, the loaded copy is always unloaded and
		/// downloaded again.
		/// </summary>
		public override PNGDownloadResult LoadRealTimeApplication(string application, ISteerer steerer, out IRealTimeApplication loadedApplication)
		{
			PNGDownloadResult loadResult = PNGDownloadResult.Succeeded;
			loadedApplication = null;
			ulong loadedApplicationID = 0;
			ulong newLoadedApplicationID = 0;
			IFunction<string, object> rtaInformation = null;
			// An ID is treated as loaded only if its information can also be read; rtaInformation
			// then holds the state that the later checks use.
			if(RealTimeApplication.GetLoadedApplication(Source, application, out loadedApplicationID).Succeeded
				&& loadedApplicationID != 0
				&& RealTimeApplication.GetApplicationInformation(Source, loadedApplicationID, out rtaInformation).Succeeded
				&& rtaInformation != null)
			{
				newLoadedApplicationID = loadedApplicationID;
			}
			// The steerer must be a DownloadSteerer; otherwise the as-cast gives null and reading
			// Options throws.
			if(newLoadedApplicationID != 0 && !(steerer as DownloadSteerer).Options.HasFlag(LoadOption.DownloadIfNotLoaded))
			{
				RealTimeApplication.UnloadApplication(Source, newLoadedApplicationID);
				newLoadedApplicationID = 0;
			}
			int appStateRunning = (int)DataAccessOperations.RealTimeApplication.ApplicationState.Running;
			// Runs only when the first check kept the application. The state is the one read
			// before any unload.
			if (newLoadedApplicationID != 0 && rtaInformation != null && (int)rtaInformation.Apply("State") == appStateRunning 
				&& (steerer as DownloadSteerer).Options.HasFlag(LoadOption.ReDownloadIfModifiedRunning))
			{
				RealTimeApplication.UnloadApplication(Source, newLoadedApplicationID);
				newLoadedApplicationID = 0;
			}
			int appStateStopped = (int)DataAccessOperations.RealTimeApplication.ApplicationState.Stopped;
			if (newLoadedApplicationID != 0)
			{
				// The start call's result is not checked, so the outcome stays Loaded either way.
				if ((rtaInformation != null && (int)rtaInformation.Apply("State") == appStateStopped) &&
					(steerer as DownloadSteerer).Options.HasFlag(LoadOption.DownloadStoppedOverwrite))
				{
					RealTimeApplication.StartApplication(Source, newLoadedApplicationID);
				}

				loadResult = PNGDownloadResult.Loaded;
			}
			else
			{
				bool startAfterLoad = (bool)steerer.Query("AutoStart", null);
				ulong appID = 0;
				IResult result = RealTimeApplication.Download(steerer, Source, application, OnDonwloadProgressed, out appID);
				if (result.Succeeded)
				{
					loadResult = PNGDownloadResult.Succeeded;
					newLoadedApplicationID = appID;
				}
				else
				{
					loadResult = PNGDownloadResult.Failed;
				}
			}
			// A Succeeded download whose wrapper cannot be found or built becomes Failed. A Loaded
			// result stays Loaded even if the wrapper is null.
			if(newLoadedApplicationID != 0)
			{
				loadedApplication = GetRealTimeApplication(newLoadedApplicationID);
				if (loadedApplication == null && loadResult == PNGDownloadResult.Succeeded)
				{
					loadResult = PNGDownloadResult.Failed;
				}
			}	
			return loadResult;
		}

		/// <summary>
		/// Returns the cached wrapper whose Source equals appID, or creates and caches one.
		/// AddRealtimeApplicationInternal takes lockObject again, which Monitor allows on the same
		/// thread. Any exception is swallowed, and the method returns whatever app held at that
		/// point, possibly null.
		/// </summary>
		private IRealTimeApplication GetRealTimeApplication(ulong appID)
		{
			IRealTimeApplication app = null;
			lock (lockObject)
			{
				try
				{
					List<ControllableRealTimeApplication> rtaList = new List<ControllableRealTimeApplication>(loadedApplications);
					if (!rtaList.Any(x => appID.Equals(x.Source)))
					{
						app = CreateApplicationObject(appID);
						AddRealtimeApplicationInternal(app as ControllableRealTimeApplication);
					}
					else
					{

						app = rtaList.First(x => appID.Equals(x.Source));

					}
				}
				catch(Exception) 
				{
				}
			}
			return app;
		}

		public override event EventHandler<ApplicationStateEventArgs> ApplicationStateChanged;
		public override event EventHandler<RtaLoadProgressEventArgs> DownloadProgressed;

		/// <summary>
		/// A Loaded notification creates and caches a wrapper if none exists. Unloaded removes the
		/// cached wrapper, and a state change only looks one up. The event is raised only when a
		/// wrapper was found, so unknown IDs on unload or state change produce no event.
		/// </summary>
		private void OnApplicationStateChanged(RealTimeApplication.RealTimeApplicationChangedEventArgs e)
		{
			ControllableRealTimeApplication sourceApp = null;
			ApplicationStateEventReason reason = ApplicationStateEventReason.None;
			ulong appId = e.ApplicationId;
			if (e.Loaded)
			{
				reason = ApplicationStateEventReason.Loaded;
				sourceApp = GetRealTimeApplication(appId) as ControllableRealTimeApplication;
				
			}
			else if (e.Unloaded)
			{
				reason = ApplicationStateEventReason.Unloaded;
				List<ControllableRealTimeApplication> rtaList;
				lock (lockObject)
				{
					rtaList = new List<ControllableRealTimeApplication>(loadedApplications);
				}
				// The lookup runs on a snapshot outside the lock;
				// RemoveRealtimeApplicationInternal takes the lock again for the removal.
				sourceApp = rtaList.FirstOrDefault(x => appId.Equals(x.Source));
				if (sourceApp != null)
				{
					ControllableRealTimeApplication removedApp = rtaList.FirstOrDefault(x => appId.Equals(x.Source));
					if (removedApp != null)
					{
						RemoveRealtimeApplicationInternal(removedApp);
					}
				}
			}
			else if(e.StateChanged)
			{
				try
				{
					reason = ApplicationStateEventReason.Use;
					lock (lockObject)
					{
						List<ControllableRealTimeApplication> rtaList = new List<ControllableRealTimeApplication>(loadedApplications);
						sourceApp = rtaList.FirstOrDefault(x => appId.Equals(x.Source));
					}
				}
				catch (Exception) 
				{
				}
				
			}
			if (sourceApp != null && ApplicationStateChanged != null)
			{
				ApplicationStateEventArgs args = new ApplicationStateEventArgs(reason, sourceApp);
				DynamicDelegateInvoker.InvokeEvent<ApplicationStateEventArgs, Exception>(ApplicationStateChanged, this, args, exInfo => { });
			}
		}

		private bool AddRealtimeApplicationInternal(ControllableRealTimeApplication application)
		{
			lock (lockObject)
			{
				// HashSet.Add returns false for an element already in the set, so a duplicate is
				// not added twice. A null application is never added.
				return application != null && loadedApplications.Add(application);
			}
		}

		private bool RemoveRealtimeApplicationInternal(ControllableRealTimeApplication application)
		{
			lock (lockObject)
			{
				// Returns false when the application is not in the set.
				return loadedApplications.Remove(application);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Cleanup runs only while Disposed is false, but base.Dispose is called on every call.
			if (!Disposed)
			{
				lock (lockObject)
				{
					loadedApplications.Clear();
				}
				if (this.progressEventHandler != null) DownloadProgressed -= this.progressEventHandler;
				if (Source != null)
				{
					RealTimeApplication.UnregisterOnApplicationStateChanged(Source, OnApplicationStateChanged);
				}
			}
			base.Dispose(disposing);
		}

		private IObjectBase objectBaseOfPlatform;
		private Access corePMAccess;

		/// <summary>
		/// Only read or changed while lockObject is held; readers work on copies taken under the
		/// lock.
		/// </summary>
		private HashSet<ControllableRealTimeApplication> loadedApplications = new HashSet<ControllableRealTimeApplication>();
		private object lockObject = new object();
	}
}
