/*
 * Wraps a platform object for COM automation clients. They reach it through the explicit
 * IPmSCALEXIOPlatform members, because the class is COM-visible with that interface as its
 * default. Each explicit member follows one pattern: if the shared m_STAInvoker reports
 * InvokeRequired, the member wraps itself in an STACallWrapper and returns whatever
 * m_STAInvoker.Call yields; otherwise it uses the class or base-class member inside an
 * AutomationFlag scope. The constructor builds the software, identification, hardware and
 * connection-settings objects once from the passed platform object, and the public properties hand
 * out those same instances. LoadRealtimeApplicationControlled turns its arguments into LoadOption
 * flags and passes them to the inherited LoadApplication.
 */
using System;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Automation interface that represents a SCALEXIO platform.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(PlatformManagement.Automation.IPmSCALEXIOPlatform))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed partial class SCALEXIOPlatformAutomation : BasePlatformNGAutomation, torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform
    {
        /// <summary>
        /// This is the interface-facing getter. The class-level ConnectionSettings property below
        /// serves code that holds the class type, while this one adds the invoker check and the
        /// AutomationFlag scope around the read.
        /// </summary>
        PlatformManagement.Automation.IPmSCALEXIOPlatformConnectionSettings torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.ConnectionSettings
        {
            get
            {
                // The lambda calls this same explicit getter again, so the value is read by the
                // direct branch only when that re-entrant call finds InvokeRequired false.
                // Whatever Call returns is passed straight back as the property value.
                if (m_STAInvoker.InvokeRequired)
                {
                    // A lambda is used because a property getter cannot be converted to a delegate
                    // as a method group, unlike the explicit methods further down, which pass
                    // themselves directly.
                    var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOPlatformConnectionSettings>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).ConnectionSettings);
                    return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOPlatformConnectionSettings>(method);
                }
				PlatformManagement.Automation.IPmSCALEXIOPlatformConnectionSettings returnValue;
                // The flag object lives only for the using block, so its disposal runs even if the
                // read throws. The read binds to the public property, not back into this explicit
                // one, because explicitly implemented members cannot be reached through this.
                using (new Common.Automation.AutomationFlag(true))
                {
                    returnValue = this.ConnectionSettings;
                }
                return returnValue;
            }
        }
        /// <summary>
        /// There is one invoker per automation object. It is created by the field initializer
        /// before the constructor body runs and is shared by every explicit member in this class.
        /// </summary>
        private Common.Automation.STAInvoker m_STAInvoker = new Common.Automation.STAInvoker();
        /// <summary>
        /// The same platform object goes to the base constructor and to each of the four
        /// information objects, so all of them describe one platform.
        /// </summary>
        public SCALEXIOPlatformAutomation(torneTec.InterfaceDefinitions.PlatformManagement.IPlatformObject SCALEXIOPlatform)
            : base(SCALEXIOPlatform)
        {
            this.softwareInformation = new SCALEXIOSoftware(SCALEXIOPlatform);
			this.identificationInformation = new SCALEXIOIdentification(SCALEXIOPlatform);
			this.hardwareInformation = new SCALEXIOBoardHardware(SCALEXIOPlatform);

			this.connectionSettings = new SCALEXIOPlatformConnectionSettings(SCALEXIOPlatform);
        }
        /// <summary>
        /// These are the backing objects that Software, Identification, BoardHardware and
        /// ConnectionSettings return as they are, so repeated reads give the same instance rather
        /// than a new one.
        /// </summary>
        SCALEXIOSoftware softwareInformation;
        SCALEXIOIdentification identificationInformation;
        SCALEXIOBoardHardware hardwareInformation;
        SCALEXIOPlatformConnectionSettings connectionSettings;

        /// <summary>
        /// Returns the real-time application at the given index, or null when the owner platform
        /// does not implement IRTApplicationSupportingPlatform or the item is not an
        /// IControllableRealTimeApplication. Both checks use as, so a type mismatch yields null
        /// rather than an InvalidCastException.
        /// </summary>
        private torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IControllableRealTimeApplication GetRTA(int index)
        {
            torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IControllableRealTimeApplication rta = null;
            torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IRTApplicationSupportingPlatform myPlatform = this.OwnerPlatform as torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IRTApplicationSupportingPlatform;
            if(myPlatform != null)
            {
                // GetRTA is called only with index 0, by LoadRealtimeApplicationControlled, to
                // look for an application that is already present.
                rta = myPlatform.RTApplications.Item(index) as torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IControllableRealTimeApplication;
            }
            return rta;
        }

        

        /// <summary>
        /// BoardHardware, Identification, Software and ConnectionSettings are the class-level
        /// members that the explicit getters read. Each returns its constructor-built object typed
        /// as its automation interface.
        /// </summary>
        public  PlatformManagement.Automation.IPmSCALEXIOHardwareInformation BoardHardware => hardwareInformation;

		public PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation Identification => identificationInformation;

		/// <summary>
		/// Loads an application file onto the platform, optionally replacing the one already
		/// present and starting the new one. Example: StopCurrentlyRunningApplication true,
		/// StartAfterLoading true and both reduced-compatibility bits set gives None |
		/// OverwriteExistingModelExperiments | AutomaticallyStartAfterLoading |
		/// UseReducedCompatibilityBehaviorRCS03B | RestoreVariableStatesFromLastCal.
		/// </summary>
		public void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, torneTec.PlatformManagement.Automation.ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            // The accessibility and path checks come first, so a rejected call throws before any
            // running application is stopped or unloaded.
            ThrowIfNotAccessible();
            // A null or empty path and a path with no existing file both give an ArgumentException
            // with no message or parameter name. File.Exists also returns false for a path the
            // process cannot access.
            if (string.IsNullOrEmpty(ApplicationFullPath) || !System.IO.File.Exists(ApplicationFullPath))
            {
                throw new ArgumentException();
            }

            // Flags are OR-combined starting from None, so each option below only adds bits and
            // none is ever cleared.
            torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption loadOption = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.None;

            // Only the first real-time application is inspected. Null here means the platform
            // reported none or cannot supply a controllable one.
            torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IControllableRealTimeApplication rta = GetRTA(0);

            if (StopCurrentlyRunningApplication)
            {
                if (rta != null)
                {
                    // Stop runs before Unload, and both finish before LoadApplication is called
                    // further down.
                    rta.Stop();
                    rta.Unload();
                }
                // The overwrite option is set whenever StopCurrentlyRunningApplication is true,
                // whether or not an existing application was found.
                loadOption |= torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.OverwriteExistingModelExperiments;
            }
            else
            {
                // Without permission to stop, any existing application blocks the load, and
                // nothing on the platform has been changed by the time this throws.
                if (rta != null)
                {
                    throw new InvalidOperationException(); // already an instance
                }
            }

            // Auto-start is requested independently of the stop choice and of the
            // reduced-compatibility bits.
            if (StartAfterLoading)
            {
                loadOption |= torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.AutomaticallyStartAfterLoading;
            }


            // RCS03b is tested first and the branches are exclusive, so when both bits are set
            // only the RCS03B load option is added. With neither bit set, no reduced-compatibility
            // option is added.
            if (ReducedCompatibilityBehavior.HasFlag(PlatformManagement.Automation.ReducedCompatibilityBehavior.RCS03b))
            {
                loadOption |= torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.UseReducedCompatibilityBehaviorRCS03B;
            }
            else if (ReducedCompatibilityBehavior.HasFlag(PlatformManagement.Automation.ReducedCompatibilityBehavior.RCS03a))
            {
                loadOption |= torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.UseReducedCompatibilityBehaviorRCS03A;
            }

            // This option is added on every call, regardless of the other arguments.
            loadOption |= torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.RestoreVariableStatesFromLastCal;

            // The combined flags go to the inherited LoadApplication. An exception from it reaches
            // the caller after any earlier Stop and Unload have already taken effect.
            this.LoadApplication(ApplicationFullPath, loadOption);

            

        }

        


		public PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation Software => softwareInformation;

		public PlatformManagement.Automation.IPmSCALEXIOPlatformConnectionSettings ConnectionSettings => connectionSettings;

		/// <summary>
		/// Assignment, GeneralSettings, Platforms and the measurement and online-calibration
		/// members below throw NotSupportedException on every call, and their explicit wrappers let
		/// that exception reach the caller.
		/// </summary>
		public PlatformManagement.Automation.IPmSCALEXIOAssignment Assignment => throw new NotSupportedException();

		public bool CanStartMeasurement()
		{
			throw new NotSupportedException();
		}

		public bool CanStartOnlineCalibration()
		{
			throw new NotSupportedException();
		}

		public bool CanStopMeasurement()
		{
			throw new NotSupportedException();
		}

		public bool CanStopOnlineCalibration()
		{
			throw new NotSupportedException();
		}

		public PlatformManagement.Automation.IPmSCALEXIOGeneralSettings GeneralSettings => throw new NotSupportedException();

		public void StartMeasurement()
		{
			throw new NotSupportedException();
		}

		public void StartOnlineCalibration()
		{
			throw new NotSupportedException();
		}

		public void StopMeasurement()
		{
			throw new NotSupportedException();
		}

		public void StopOnlineCalibration()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The new modifier hides the inherited Platforms, so both this member and the explicit
		/// getter that reads this.Platforms throw instead of returning the base value.
		/// </summary>
		public new PlatformManagement.Automation.IPmPlatforms Platforms => throw new NotSupportedException();

		/// <summary>
		/// Uses the same invoker-then-flag pattern as the ConnectionSettings getter, reading the
		/// class-level Identification.
		/// </summary>
		PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Identification
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Identification);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation>(method);
				}
				PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.Identification;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Uses the same pattern, returning the constructor-built software object through the
		/// class-level Software.
		/// </summary>
		PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Software
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Software);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation>(method);
				}
				PlatformManagement.Automation.IPmSCALEXIOSoftwareInformation returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.Software;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Uses the same pattern, returning the constructor-built hardware object through the
		/// class-level BoardHardware.
		/// </summary>
		PlatformManagement.Automation.IPmSCALEXIOHardwareInformation torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.BoardHardware
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOHardwareInformation>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).BoardHardware);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOHardwareInformation>(method);
				}
				PlatformManagement.Automation.IPmSCALEXIOHardwareInformation returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.BoardHardware;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Reads the class-level GeneralSettings, so once the invoker check passes, the
		/// NotSupportedException is raised inside the AutomationFlag scope, which the using block
		/// still disposes.
		/// </summary>
		PlatformManagement.Automation.IPmSCALEXIOGeneralSettings torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.GeneralSettings
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOGeneralSettings>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).GeneralSettings);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOGeneralSettings>(method);
				}
				PlatformManagement.Automation.IPmSCALEXIOGeneralSettings returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.GeneralSettings;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Uses the same pattern as GeneralSettings; the exception from the class-level Assignment
		/// passes through the flag scope to the caller.
		/// </summary>
		PlatformManagement.Automation.IPmSCALEXIOAssignment torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Assignment
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmSCALEXIOAssignment>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Assignment);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmSCALEXIOAssignment>(method);
				}
				PlatformManagement.Automation.IPmSCALEXIOAssignment returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.Assignment;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.IPmPlatforms torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Platforms
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmPlatforms>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Platforms);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmPlatforms>(method);
				}
				PlatformManagement.Automation.IPmPlatforms returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.Platforms;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Uses the same pattern, returning RealTimeApplication typed as
		/// IPmControllableRealTimeApplication.
		/// </summary>
		PlatformManagement.Automation.IPmControllableRealTimeApplication torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.RealTimeApplication
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmControllableRealTimeApplication>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).RealTimeApplication);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmControllableRealTimeApplication>(method);
				}
				PlatformManagement.Automation.IPmControllableRealTimeApplication returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = this.RealTimeApplication;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Unlike the Platforms getter, which reads this.Platforms and so reaches the hiding
		/// member, this getter and the following ones up to ActiveVariableDescription read base
		/// members directly.
		/// </summary>
		string torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Name
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					// The string is returned from Call without conversion; the wrapper type
					// parameter must match the property type for the delegate to bind.
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Name);
					return m_STAInvoker.Call<string>(method);
				}
				string returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.Name;
				}
				return returnValue;
			}
		}

		string torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.DisplayName
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).DisplayName);
					return m_STAInvoker.Call<string>(method);
				}
				string returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.DisplayName;
				}
				return returnValue;
			}
		}

		string torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.UniqueName
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).UniqueName);
					return m_STAInvoker.Call<string>(method);
				}
				string returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.UniqueName;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// The bool result comes back from Call&lt;bool&gt; unchanged. In the direct branch,
		/// returnValue is returned only after the flag scope has been disposed.
		/// </summary>
		bool torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.IsAssignable
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).IsAssignable);
					return m_STAInvoker.Call<bool>(method);
				}
				bool returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.IsAssignable;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Uses the same pattern, returning the base ConnectionState value.
		/// </summary>
		PlatformManagement.Automation.ConnectionState torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.ConnectionState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.ConnectionState>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).ConnectionState);
					return m_STAInvoker.Call<PlatformManagement.Automation.ConnectionState>(method);
				}
				PlatformManagement.Automation.ConnectionState returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.ConnectionState;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.Capabilities torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Capabilities
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.Capabilities>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Capabilities);
					return m_STAInvoker.Call<PlatformManagement.Automation.Capabilities>(method);
				}
				PlatformManagement.Automation.Capabilities returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.Capabilities;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.PlatformType torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Type
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.PlatformType>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Type);
					return m_STAInvoker.Call<PlatformManagement.Automation.PlatformType>(method);
				}
				PlatformManagement.Automation.PlatformType returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.Type;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// CalibrationState and ProposedCalibrationState are separate base members, each read on
		/// its own under the same invoker check.
		/// </summary>
		PlatformManagement.Automation.PlatformCalibrationState torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.CalibrationState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.PlatformCalibrationState>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).CalibrationState);
					return m_STAInvoker.Call<PlatformManagement.Automation.PlatformCalibrationState>(method);
				}
				PlatformManagement.Automation.PlatformCalibrationState returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.CalibrationState;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.PlatformProposedCalibrationState torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.ProposedCalibrationState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.PlatformProposedCalibrationState>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).ProposedCalibrationState);
					return m_STAInvoker.Call<PlatformManagement.Automation.PlatformProposedCalibrationState>(method);
				}
				PlatformManagement.Automation.PlatformProposedCalibrationState returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.ProposedCalibrationState;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.IPmIOPlatforms torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.IOPlatforms
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.IPmIOPlatforms>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).IOPlatforms);
					return m_STAInvoker.Call<PlatformManagement.Automation.IPmIOPlatforms>(method);
				}
				PlatformManagement.Automation.IPmIOPlatforms returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.IOPlatforms;
				}
				return returnValue;
			}
		}

		PlatformManagement.Automation.MeasurementState torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.MeasurementState
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformManagement.Automation.MeasurementState>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).MeasurementState);
					return m_STAInvoker.Call<PlatformManagement.Automation.MeasurementState>(method);
				}
				PlatformManagement.Automation.MeasurementState returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.MeasurementState;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// VariableDescriptions and ActiveVariableDescription are typed object, so the base value
		/// is returned without any cast.
		/// </summary>
		object torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.VariableDescriptions
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<object>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).VariableDescriptions);
					return m_STAInvoker.Call<object>(method);
				}
				object returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.VariableDescriptions;
				}
				return returnValue;
			}
		}

		object torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.ActiveVariableDescription
		{
			get
			{
				if (m_STAInvoker.InvokeRequired)
				{
					var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<object>(() => ((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).ActiveVariableDescription);
					return m_STAInvoker.Call<object>(method);
				}
				object returnValue;
				using (new torneTec.Common.Automation.AutomationFlag(true))
				{
					returnValue = base.ActiveVariableDescription;
				}
				return returnValue;
			}
		}

		/// <summary>
		/// Explicit methods pass themselves as method groups to the wrapper delegates instead of
		/// lambdas. The direct branch calls the public method of the same name, which throws
		/// NotSupportedException.
		/// </summary>
		bool torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.CanStopOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).CanStopOnlineCalibration);
				return m_STAInvoker.Call<bool>(method);
			}
			bool returnValue;
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				returnValue = CanStopOnlineCalibration();
			}
			return returnValue;
		}

		/// <summary>
		/// Void members use STACallWrapperVoid and return right after Call, so the flag-scoped
		/// direct call runs only when no invoke is required.
		/// </summary>
		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.StartOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).StartOnlineCalibration);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				StartOnlineCalibration();
			}
		}

		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.StopOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).StopOnlineCalibration);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				StopOnlineCalibration();
			}
		}

		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.LoadRealtimeApplicationControlled(string ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, PlatformManagement.Automation.ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				// All four arguments are passed separately to Call alongside the four-parameter
				// wrapper, so the re-entrant call receives them in the same order. The direct
				// branch then runs the validation and flag building of the public method.
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string, bool, bool, PlatformManagement.Automation.ReducedCompatibilityBehavior> method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string, bool, bool, PlatformManagement.Automation.ReducedCompatibilityBehavior>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).LoadRealtimeApplicationControlled);
				m_STAInvoker.Call(method, ApplicationFullPath, StopCurrentlyRunningApplication, StartAfterLoading, ReducedCompatibilityBehavior);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				LoadRealtimeApplicationControlled(ApplicationFullPath, StopCurrentlyRunningApplication, StartAfterLoading, ReducedCompatibilityBehavior);
			}
		}

		bool torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.CanStartMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).CanStartMeasurement);
				return m_STAInvoker.Call<bool>(method);
			}
			bool returnValue;
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				returnValue = CanStartMeasurement();
			}
			return returnValue;
		}

		bool torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.CanStopMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).CanStopMeasurement);
				return m_STAInvoker.Call<bool>(method);
			}
			bool returnValue;
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				returnValue = CanStopMeasurement();
			}
			return returnValue;
		}

		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.StartMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).StartMeasurement);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				StartMeasurement();
			}
		}

		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.StopMeasurement()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).StopMeasurement);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				StopMeasurement();
			}
		}

		/// <summary>
		/// Goes straight to the base LoadRealtimeApplication, so none of the path check, overwrite
		/// or start handling of LoadRealtimeApplicationControlled applies on this route.
		/// </summary>
		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.LoadRealtimeApplication(string ApplicationFullPath)
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string> method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).LoadRealtimeApplication);
				m_STAInvoker.Call(method, ApplicationFullPath);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				base.LoadRealtimeApplication(ApplicationFullPath);
			}
		}

		/// <summary>
		/// Connect and Disconnect call the base members directly, with the same invoker check and
		/// AutomationFlag scope as the getters.
		/// </summary>
		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Connect()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Connect);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				base.Connect();
			}
		}

		void torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.Disconnect()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				torneTec.Common.Automation.STAInvoker.STACallWrapperVoid method = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).Disconnect);
				m_STAInvoker.Call(method);
				return;
			}
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				base.Disconnect();
			}
		}

		/// <summary>
		/// Uses the same method-group pattern as CanStopOnlineCalibration, ending in the public
		/// CanStartOnlineCalibration.
		/// </summary>
		bool torneTec.PlatformManagement.Automation.IPmSCALEXIOPlatform.CanStartOnlineCalibration()
		{
			if (m_STAInvoker.InvokeRequired)
			{
				var method = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(((PlatformManagement.Automation.IPmSCALEXIOPlatform)this).CanStartOnlineCalibration);
				return m_STAInvoker.Call<bool>(method);
			}
			bool returnValue;
			using (new torneTec.Common.Automation.AutomationFlag(true))
			{
				returnValue = CanStartOnlineCalibration();
			}
			return returnValue;
		}

		/// <summary>
		/// Forwards the disposing flag unchanged to the base implementation.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
