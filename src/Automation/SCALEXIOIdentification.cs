/*
 * Exposes identification data of one SCALEXIO platform to COM automation clients. Each explicit
 * IPmSCALEXIOIdentificationInformation property first asks the per-instance STAInvoker whether the
 * call must be marshaled. If so, it routes the call through the invoker; otherwise it opens an
 * AutomationFlag scope and forwards to the matching public property. The public properties check
 * access, then read the name, IP address, MAC address and identifier from the owner platform's
 * IPlatformInformation store. The board type comes from the processor node's MainboardType
 * property. Absent values come back as an empty string or zero instead of an error.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms.Automation;
using PlatformInterfaces = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmSCALEXIOIdentificationInformation))]
    public sealed class SCALEXIOIdentification : BaseAutomation, IPmSCALEXIOIdentificationInformation
    {
        private IPlatformObject platform;

        // Creates an instance of the SCALEXIOIdentification class.
        public SCALEXIOIdentification(IPlatformObject SCALEXIOPlatform)
            : base(SCALEXIOPlatform)
        {
            this.platform = SCALEXIOPlatform;
        }

        /// <summary>
        /// When the invoker reports that marshaling is required, Call runs a wrapper that re-enters
        /// this same interface getter. The direct branch keeps an AutomationFlag scope open while
        /// the public BoardType getter runs and disposes it once the value is returned.
        /// </summary>
        string torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation.BoardType
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation)this).BoardType));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.BoardType;
            }
        }

        /// <summary>
        /// Same routing as BoardType; the int result is carried back through Call&lt;int&gt;
        /// unchanged.
        /// </summary>
        int torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation.Identifier
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<int>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<int>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation)this).Identifier));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.Identifier;
            }
        }

        /// <summary>
        /// Same routing; the public BoardName reads the Name entry of the platform information, not
        /// a hardware property.
        /// </summary>
        string torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation.BoardName
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation)this).BoardName));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.BoardName;
            }
        }

        string torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation.IPAddress
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation)this).IPAddress));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.IPAddress;
            }
        }

        string torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation.MACAddress
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIOIdentificationInformation)this).MACAddress));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.MACAddress;
            }
        }

        /// <summary>
        /// Created by the field initializer, so the invoker exists before the base constructor runs
        /// and before any interface property can be reached.
        /// </summary>
        private global::torneTec.Common.Automation.STAInvoker m_STAInvoker = new global::torneTec.Common.Automation.STAInvoker();

        /// <summary>
        /// Provides property access for the SCALEXIO board description.
        /// </summary>
        /// <value>
        /// The board description.
        /// </value>
        public string BoardName
        {
            get
            {
                // The access check comes first, so when it throws no platform information is read.
                this.ThrowIfNotAccessible();

                string value = string.Empty;

                // The owner platform serves name, IP address, MAC address and identifier through
                // this interface. Each property asks HasPlatformInformation before reading, so an
                // absent entry yields the default instead of a lookup.
                IPlatformInformation information = this.OwnerPlatform as IPlatformInformation;

                if (information.HasPlatformInformation(PlatformInformation.Name))
                {
                    // The as cast turns a non-string entry into null rather than throwing, so the
                    // result can be null even though the default is an empty string.
                    value = information.GetPlatformInformation(PlatformInformation.Name) as string;
                }

                return value;
            }
        }

        /// <summary>
        /// Provides property access for a string with the SCALEXIO board type.
        /// </summary>
        /// <value>
        /// The board type.
        /// </value>
        public string BoardType
        {
            get
            {
                this.ThrowIfNotAccessible();

                string retVal = string.Empty;

                // The board type is not kept in the platform information store but on the
                // processor hardware node. A missing node or a missing MainboardType property
                // leaves the default in place.
                PlatformInterfaces.IHardwareNode processorNode = this.GetProcessorNode();

                if (processorNode != null)
                {
                    PlatformInterfaces.IHardwareProperty boardInfo = processorNode.GetProperty("MainboardType");

                    if (boardInfo != null)
                    {
                        retVal = boardInfo.Value as string;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Provides property access for a string with IP address.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public string IPAddress
        {
            get
            {
                this.ThrowIfNotAccessible();

                string ipAddress = string.Empty;

                IPlatformInformation information = this.OwnerPlatform as IPlatformInformation;

                if (information.HasPlatformInformation(PlatformInformation.IPAddress))
                {
                    ipAddress = information.GetPlatformInformation(PlatformInformation.IPAddress) as string;
                }

                return ipAddress;
            }
        }

        /// <summary>
        /// Provides property access for the SCALEXIO board identifier.
        /// </summary>
        /// <value>
        /// The board identifier.
        /// </value>
        public int Identifier
        {
            get
            {
                this.ThrowIfNotAccessible();

                int identifier = 0;

                IPlatformInformation information = this.OwnerPlatform as IPlatformInformation;

                if (information.HasPlatformInformation(PlatformInformation.Identifier))
                {
                    // Unlike the string properties this is a direct unboxing cast, so the stored
                    // entry has to be a boxed int. When the platform has no identifier, the result
                    // stays 0.
                    identifier = (int)information.GetPlatformInformation(PlatformInformation.Identifier);
                }

                return identifier;
            }
        }

        /// <summary>
        /// Provides property access for the MAC address.
        /// </summary>
        /// <value>
        /// The MAC address.
        /// </value>
        public string MACAddress
        {
            get
            {
                this.ThrowIfNotAccessible();

                string macAddress = string.Empty;

                IPlatformInformation information = this.OwnerPlatform as IPlatformInformation;

                if (information.HasPlatformInformation(PlatformInformation.MacAddress))
                {
                    macAddress = information.GetPlatformInformation(PlatformInformation.MacAddress) as string;
                }

                return macAddress;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
