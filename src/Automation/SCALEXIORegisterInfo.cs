/*
 * Describes how a SCALEXIO platform is registered and exposes that description to COM automation.
 * The class fixes the connection type to USB and the platform type to SCALEXIO. Its constructor
 * resets the port address, processor name and configuration inherited from RegisterInfoBase. Each
 * explicit IPmSCALEXIORegisterInfo property routes through the per-instance STAInvoker when
 * marshaling is required. Otherwise it forwards, inside an AutomationFlag scope, to the inherited
 * member of the same name.
 */
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IPmSCALEXIORegisterInfo))]
    public class SCALEXIORegisterInfo : torneTec.PlatformManagement.PlatformObjects.RegisterInfo.RegisterInfoBase, IPmSCALEXIORegisterInfo
    {
        /// <summary>
        /// Both the public and the internal connection type are constant USB, and nothing in this
        /// class lets a caller change them.
        /// </summary>
        public override InterfaceConnectionType ConnectionType
        {
            get { return InterfaceConnectionType.USB; }
        }

        public override InterfaceConnectionType ConnectionTypeInternal
        {
            get { return InterfaceConnectionType.USB; }
        }

        /// <summary>
        /// Runs after the base constructor, so these resets replace whatever RegisterInfoBase put
        /// into the port address, processor name and configuration.
        /// </summary>
        public SCALEXIORegisterInfo()
        {
            this.PortAddress = 0;
            this.ProcessorName = string.Empty;
            this.Configuration.Clear();
        }

        /// <summary>
        /// Constant platform type; the COM Type getter further down forwards to it.
        /// </summary>
        public override PlatformType Type => PlatformType.SCALEXIO;

        /// <summary>
        /// The getter re-enters this interface getter through Call when the invoker requires it.
        /// Otherwise it reads the inherited BoardName with the AutomationFlag held for the duration
        /// of the read.
        /// </summary>
        string torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo.BoardName
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).BoardName));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.BoardName;
            }
            // Setters use the void wrapper, whose lambda receives the value as its argument and
            // assigns it through this same interface setter. The direct branch writes the
            // inherited BoardName inside an AutomationFlag scope.
            set
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(v => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).BoardName = v), value);
                }
                else
                {
                    using (new global::torneTec.Common.Automation.AutomationFlag(true))
                        this.BoardName = value;
                }
            }
        }

        /// <summary>
        /// Same get and set routing as BoardName, applied to the inherited AliasName.
        /// </summary>
        string torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo.AliasName
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).AliasName));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.AliasName;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(v => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).AliasName = v), value);
                }
                else
                {
                    using (new global::torneTec.Common.Automation.AutomationFlag(true))
                        this.AliasName = value;
                }

            }
        }

        string torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo.MACAddress
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).MACAddress));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.MACAddress;
            }
            set
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(v => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).MACAddress = v), value);
                }
                else
                {
                    using (new global::torneTec.Common.Automation.AutomationFlag(true))
                        this.MACAddress = value;
                }
            }
        }

        /// <summary>
        /// Same get and set routing, applied to the inherited NetClient value.
        /// </summary>
        string torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo.NetClient
        {
            get
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).NetClient));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.NetClient;
            }
            set
            {
#line hidden
                if (this.m_STAInvoker.InvokeRequired)
                {
                    this.m_STAInvoker.Call<string>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(v => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).NetClient = v), value);
                }
                else
                {
                    using (new global::torneTec.Common.Automation.AutomationFlag(true))
                        this.NetClient = value;
                }
            }
        }

        /// <summary>
        /// Read-only on the COM side; it forwards to Type, which this class defines as SCALEXIO.
        /// </summary>
        PlatformType torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo.Type
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                    return this.m_STAInvoker.Call<PlatformType>(new global::torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType>(() => ((global::torneTec.PlatformManagement.Automation.IPmSCALEXIORegisterInfo)this).Type));
                using (new global::torneTec.Common.Automation.AutomationFlag(true))
                    return this.Type;
            }
        }

        /// <summary>
        /// Consulted by every explicit interface member of this instance to decide whether a call
        /// must be marshaled before it runs.
        /// </summary>
        private global::torneTec.Common.Automation.STAInvoker m_STAInvoker = new global::torneTec.Common.Automation.STAInvoker();
    }
}
