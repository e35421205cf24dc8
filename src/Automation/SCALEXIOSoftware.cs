/*
 * Reports version strings for the owner platform's software to COM automation clients. Five of the
 * six values are named properties of the processor node returned by base.GetProcessorNode(): the
 * BIOS, FPGA and firmware versions and the last FPGA and firmware updates. The FPGA core version
 * instead comes from the first node in the platform's hardware tree whose HardwareType is
 * "SmartIOCNETLinkBoard". Each public getter calls ThrowIfNotAccessible first and returns an empty
 * string when the node or the property is missing. COM callers go through explicit interface
 * getters, which either pass the call to m_STAInvoker or run the public getter inside an
 * AutomationFlag scope.
 */
using torneTec.PlatformManagement.Automation;
#region Using directives


using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.Common.Automation;

#endregion

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// The SCALEXIOSoftware object represents the software of a SCALEXIO platform.
    /// </summary>
    [ComDefaultInterface(typeof(IPmSCALEXIOSoftwareInformation))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public sealed class SCALEXIOSoftware : BaseAutomation, IPmSCALEXIOSoftwareInformation
    {
        /// <summary>
        /// Used as an IHardwareTree by FPGACoreVersion; the other getters reach the processor node
        /// through the base class instead.
        /// </summary>
        private IPlatformObject platform = null;
        /// <summary>
        /// Per-instance invoker that every explicit interface getter checks before reading a value.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SCALEXIOSoftware class.
        /// </summary>
        /// <param name="SCALEXIOPlatform">The owner SCALEXIO platform.</param>
        public SCALEXIOSoftware(IPlatformObject SCALEXIOPlatform)
            : base(SCALEXIOPlatform)
        {
            this.platform = SCALEXIOPlatform;
        }

        #endregion
 
        #region Cleanup - IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Defers entirely to the base cleanup; this class adds no cleanup steps of its own.
            base.Dispose(disposing);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the BIOS version.
        /// </summary>
        /// <value>A string containing the BIOS version.</value>
        public string BIOSVersion
        {
            get
            {
                // Checked before touching any hardware node, so an inaccessible object fails
                // without a lookup.
                this.ThrowIfNotAccessible();

                string version = string.Empty;

                // A null processor node is not an error here; the getter just returns the empty
                // default.
                IHardwareNode procNode = base.GetProcessorNode();
                if (procNode != null)
                {
                    // The property is looked up by its name string; if the node has no BIOSVersion
                    // property, the result stays empty.
                    IHardwareProperty prop = procNode.GetProperty("BIOSVersion");
                    if (prop != null)
                    {
                        // Value is cast with as, so a non-string value gives null rather than the
                        // empty default.
                        version = prop.Value as string;
                    }
                }

                return version;
            }
        }

        /// <summary>
        /// Gets the FPGA core version.
        /// </summary>
        /// <value> string containing the FPGA core version.</value>
        public string FPGACoreVersion
        {
            get
            {
                this.ThrowIfNotAccessible();

                string version = string.Empty;

                // Unlike the other versions, this one is looked up by hardware type in the
                // platform's tree rather than on the processor node.
                IEnumerable<IHardwareNode> nodes = (this.platform as IHardwareTree).FindNodes(new Predicate<IHardwareNode>(node => node.HardwareType == "SmartIOCNETLinkBoard"));
                // Count() walks the whole sequence, and First() then starts a fresh enumeration.
                // With two matching boards, only the first one yielded supplies the version; with
                // no match the empty string is returned.
                if ((nodes != null) && (nodes.Count() > 0))
                {
                    // A matching board without an FPGACoreVersion property also leaves the empty
                    // string.
                    IHardwareProperty prop = nodes.First().GetProperty("FPGACoreVersion");
                    if (prop != null)
                    {
                        version = prop.Value as string;
                    }
                }

                return version;
            }
        }
        /// <summary>
        /// Gets the FPGA version.
        /// </summary>
        /// <value> string containing the FPGA version.</value>
        public string FPGAVersion
        {
            get
            {
                this.ThrowIfNotAccessible();

                string version = string.Empty;

                // Same lookup as BIOSVersion, reading the FPGAVersion property of the processor
                // node.
                IHardwareNode procNode = base.GetProcessorNode();
                if (procNode != null)
                {
                    IHardwareProperty prop = procNode.GetProperty("FPGAVersion");
                    if (prop != null)
                    {
                        version = prop.Value as string;
                    }
                }

                return version;
            }
        }
        /// <summary>
        /// Gets the firmware version.
        /// </summary>
        /// <value> string containing the firmware version.</value>
        public string FirmwareVersion
        {
            get
            {
                this.ThrowIfNotAccessible();

                string version = string.Empty;

                // Reads the processor node's FirmwareVersion property; a missing node or property
                // yields an empty string.
                IHardwareNode procNode = base.GetProcessorNode();
                if (procNode != null)
                {
                    IHardwareProperty prop = procNode.GetProperty("FirmwareVersion");
                    if (prop != null)
                    {
                        version = prop.Value as string;
                    }
                }

                return version;
            }
        }
        /// <summary>
        /// Gets the last FPGA update.
        /// </summary>
        /// <value> string containing the last FPGA update.</value>
        public string LastFPGAUpdate
        {
            get
            {
                this.ThrowIfNotAccessible();

                // The value is returned as the string the property holds; nothing here parses or
                // formats it as a date.
                string version = string.Empty;

                IHardwareNode procNode = base.GetProcessorNode();
                if (procNode != null)
                {
                    IHardwareProperty prop = procNode.GetProperty("LastFPGAUpdate");
                    if (prop != null)
                    {
                        version = prop.Value as string;
                    }
                }

                return version;
            }
        }
        /// <summary>
        /// Gets the last firmware update.
        /// </summary>
        /// <value> string containing the last firmware update.</value>
        public string LastFirmwareUpdate
        {
            get
            {
                this.ThrowIfNotAccessible();

                string version = string.Empty;

                // Same lookup as LastFPGAUpdate, for the LastFirmwareUpdate property.
                IHardwareNode procNode = base.GetProcessorNode();
                if (procNode != null)
                {
                    IHardwareProperty prop = procNode.GetProperty("LastFirmwareUpdate");
                    if (prop != null)
                    {
                        version = prop.Value as string;
                    }
                }
                return version;
            }
        }
        #endregion
        
        #region IPmSCALEXIO implementation

        string IPmSCALEXIOSoftwareInformation.FirmwareVersion
        {
            get
            {
                // On a hand-off the lambda calls this same interface getter again, so the
                // InvokeRequired test is repeated wherever Call executes it. The public
                // FirmwareVersion getter is called only from the else branch.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).FirmwareVersion);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    // The using block disposes the flag right after FirmwareVersion returns or
                    // throws, so the flag covers just this one read.
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.FirmwareVersion;
                    }
                }
            }
        }

        string IPmSCALEXIOSoftwareInformation.LastFirmwareUpdate
        {
            get
            {
                // Same dispatch as the FirmwareVersion interface getter, for the last firmware
                // update.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).LastFirmwareUpdate);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.LastFirmwareUpdate;
                    }
                }
            }
        }

        string IPmSCALEXIOSoftwareInformation.FPGAVersion
        {
            get
            {
                // Same dispatch, ending in the processor node's FPGAVersion property.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).FPGAVersion);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.FPGAVersion;
                    }
                }
            }
        }

        string IPmSCALEXIOSoftwareInformation.LastFPGAUpdate
        {
            get
            {
                // Same dispatch, ending in the processor node's LastFPGAUpdate property.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).LastFPGAUpdate);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.LastFPGAUpdate;
                    }
                }
            }
        }

        string IPmSCALEXIOSoftwareInformation.FPGACoreVersion
        {
            get
            {
                // Same dispatch, but the else branch ends in a hardware-tree search rather than a
                // processor-node read.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).FPGACoreVersion);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.FPGACoreVersion;
                    }
                }
            }
        }

        string IPmSCALEXIOSoftwareInformation.BIOSVersion
        {
            get
            {
                // Same dispatch, ending in the processor node's BIOSVersion property.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOSoftwareInformation)this).BIOSVersion);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.BIOSVersion;
                    }
                }
            }
        }

        #endregion
    }
}
