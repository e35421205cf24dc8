/*
 * Tracks whether a SCALEXIO platform is still visible and reports that state through DetectBoard.
 * Initialize subscribes to changes of the platforms relation. When the top nodes change and the
 * current handle no longer resolves to a platform entity, the helper marks the system invisible
 * and drops the handle. It then unsubscribes and registers for new-platform notifications on the
 * IP address cached at construction. OnNewPlatform adopts a newly reported platform whose address
 * text matches, restores visibility and re-subscribes. Dispose removes any pending registration
 * and the change subscription.
 */
using System;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.InterfaceDefinitions.PlatformManagement;
using System.Diagnostics;
using System.Net;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.DataAccessOperations;
using torneTec.DataAccessDataAccess;

namespace torneTec.PlatformManagement.Platforms
{

    #region Class SCALEXIOVerificationHelper

    /// <summary>
    /// Implements the torneTec.PlatformManagement.PlatformObjects.Utils.PlatformVerificationHelper for SCALEXIO platforms.
    /// </summary>
    public sealed class SCALEXIOVerificationHelper : PlatformVerificationHelper
    {
        /// <summary>
        /// The handle of the watched platform. It is set to null while the platform is gone and
        /// replaced by the handle of the platform that reappears on the same address.
        /// </summary>
        private IDisposable platformHandle = null;
        private Access corePMAccess;
        private IRelationAccessor relationAccessorPlatforms;
        private IDisposable accessPlatformSyncronizer;

        /// <summary>
        /// Starts true, so DetectBoard reports the platform as present until a relation change
        /// shows it has disappeared.
        /// </summary>
        private bool systemVisible = true;
        /// <summary>
        /// Guards the handle, the visibility flag and subscription changes between Initialize, the
        /// change handler and the new-platform callback. Monitor locks are reentrant, so the
        /// SystemVisible setter can lock again inside those blocks.
        /// </summary>
        private object syncObject = new object();

        /// <summary>
        /// Cached once in the constructor; it is the only key used to recognize the platform when
        /// it returns.
        /// </summary>
        private string ipAddress = string.Empty;

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SCALEXIOVerificationHelper"/> class.
        /// </summary>
        /// <param name="owner">Instance of the owner platform.</param>
        public SCALEXIOVerificationHelper(IPlatformObject owner, bool autoSynchronize, IObjectFactory typeFactory, double timeSpan, IDisposable platformHandle, Access corePMAccess, IDisposable accessPlatformSyncronizer):
            base(owner)
        {
            this.platformHandle = platformHandle;
            this.corePMAccess = corePMAccess;
            this.accessPlatformSyncronizer = accessPlatformSyncronizer;

            // Without a data access object no relation accessor exists, and Initialize and Dispose
            // then skip all subscription work.
            if (this.corePMAccess != null)
                relationAccessorPlatforms = Relation.Platforms(corePMAccess);

            IPlatformInformation infoOwner = owner as IPlatformInformation;

            // When the owner reports no IP address, the field keeps its default. The later
            // TryParse calls then decide whether any new-platform registration happens.
            if (infoOwner != null && infoOwner.HasPlatformInformation(PlatformInformation.IPAddress))
                ipAddress = infoOwner.GetPlatformInformation(PlatformInformation.IPAddress) as String;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            Debug.WriteLine("[SCALEXIO Verification] SCALEXIOVerificationHelper.Dispose");

            // An invisible system still has a registration left by the change handler, so that
            // registration is removed before the helper goes away.
            if (!SystemVisible)
            {
                IPAddress ip = null;
                if (IPAddress.TryParse(ipAddress, out ip))
                    UnregisterOnNewPlatform(ip);
            }

            // Unsubscribing and dropping the accessor keeps change events from reaching a disposed
            // helper.
            if (relationAccessorPlatforms != null)
            {
                relationAccessorPlatforms.Changed -= relationAccessorPlatforms_Changed;
                relationAccessorPlatforms = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// Performs specific initialization with in-build properties.
        /// </summary>
        public override void Initialize()
        {
            Debug.WriteLine("[SCALEXIO Verification] ScalexioVerificationHelper.Initialize");

            base.Initialize();

            lock (syncObject)
            {
                if (relationAccessorPlatforms != null)
                {
                    using (TorneTec.Hbc.Data.Helpers.Helpers.TransactionHelper.CreateReadTransaction(corePMAccess))
                    {
                        relationAccessorPlatforms.Changed += relationAccessorPlatforms_Changed;
                        var topPlatform = relationAccessorPlatforms.TopNodes;
                    }
                }
            }
        }

        #region PlatformAccessPlatform Event Handling

        private void relationAccessorPlatforms_Changed(IForest<IObjectBase> sender, ForestChangedEventArgs<IObjectBase> e)
        {
            Debug.WriteLine("[SCALEXIO Verification] SCALEXIOVerificationHelper.relationAccessorPlatforms_Changed");

            lock (syncObject)
            {
                // Only a change of the top nodes is treated as a possible disappearance; other
                // forest changes are ignored.
                if (e.TopNodesChanged)
                {
                    IObjectBase platformEntity = AccessPlatformSynchronisation.GetPlatformEntity(platformHandle, accessPlatformSyncronizer);

                    // A null entity means the current handle no longer matches a platform. The
                    // handler unsubscribes itself, so further changes are ignored until
                    // OnNewPlatform subscribes again.
                    if (platformEntity == null)
                    {
                        SystemVisible = false;

                        platformHandle = null;
                        relationAccessorPlatforms.Changed -= relationAccessorPlatforms_Changed;

                        // SCALEXIO plattform has to come back on the same IP address!
                        IPAddress ip = null;
                        if (IPAddress.TryParse(ipAddress, out ip))
                            RegisterOnNewPlatform(ip);
                    }
                }
            }
        }

        private void RegisterOnNewPlatform(IPAddress ip)
        {
            Platform.RegisterOnNewPlatform(ip, OnNewPlatform);
        }

        private void UnregisterOnNewPlatform(IPAddress ip)
        {
            Platform.UnregisterOnNewPlatform(ip, OnNewPlatform);
        }

        #endregion

        #region Test Methods

        /// <summary>
        /// Detects a plugged platform.
        /// </summary>
        /// <returns>Returns a torneTec.PlatformManagement.PlatformObjects.Utils.DetectionInfo object containing the status of the detection and any detected properties.</returns>
        public override DetectionInfo DetectBoard()
        {
            Debug.WriteLine(string.Format("[SCALEXIO Verification] SCALEXIOVerificationHelper.DetectBoard ({0})", SystemVisible));

            // Reports only the current visibility flag; no hardware access happens here.
            DetectionInfo retVal = new DetectionInfo(SystemVisible, 1);

            return retVal;
        }

        #endregion

        private bool SystemVisible
        {
            get { return systemVisible; }
            set
            {
                lock (syncObject) { systemVisible = value; }
            }
        }

        #region ALIAS

        /// <summary>
        /// Called for each new platform reported at the registered address. The address from
        /// GetPlatformInformation, turned into text, must equal the cached ipAddress exactly before
        /// the handle is adopted. A failed lookup or a different address leaves the helper waiting.
        /// </summary>
        private void OnNewPlatform(Platform.NewPlatformEventArgs args)
        {
            lock (syncObject)
            {
                IPAddress ip = null;
                if (IPAddress.TryParse(ipAddress, out ip))
                {
                    IDisposable newPlatformHandle = args.PlatformHandle;
                    IFunction<string, object> infos;

                    IResult result = Platform.GetPlatformInformation(newPlatformHandle, out infos);

                    if (result.Succeeded && infos != null)
                    {
                        if ((infos.Apply("IPAddress") as IPAddress).ToString().Equals(ipAddress))
                        {
                            platformHandle = newPlatformHandle;
                            SystemVisible = true;

                            // The new-platform registration is removed before change events
                            // resume, which returns the helper to the state Initialize set up.
                            UnregisterOnNewPlatform(ip);

                            relationAccessorPlatforms.Changed += relationAccessorPlatforms_Changed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns null after the platform has disappeared and until a matching platform is adopted
        /// again.
        /// </summary>
        internal IDisposable GetCurrentPlatformHandle()
        {
            return platformHandle;
        }

        #endregion ALIAS
    }

    #endregion Class SCALEXIOVerificationHelper
}
