/*
 * Exposes the owner platform's connection data (board name, IP address, a numeric identifier and
 * an alias that is always empty) to COM automation clients. Each public getter first calls
 * ThrowIfNotAccessible. It then checks whether the owner platform, viewed as IPlatformInformation,
 * has a given PlatformInformation entry, and reads the entry only if it does; otherwise it falls
 * back to an empty string or zero. COM callers reach the explicit interface getters, which either
 * pass the call to m_STAInvoker or run the matching public getter inside an AutomationFlag scope.
 */
using torneTec.PlatformManagement.Automation;
#region Using directives


using System;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.Automation;

#endregion

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// The IPmSCALEXIOPlatformConnectionSettings automation object represents the connection settings of a SCALEXIO
    /// platform.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmSCALEXIOPlatformConnectionSettings))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOPlatformConnectionSettings : BaseAutomation, IPmSCALEXIOPlatformConnectionSettings
    {
        /// <summary>
        /// Holds the platform given to the constructor, which is also passed to the base class; the
        /// getters below read through OwnerPlatform, not through this field.
        /// </summary>
        private IPlatformObject platform = null;
        /// <summary>
        /// One invoker per instance, consulted by every explicit interface getter to decide whether
        /// the read is handed to Call.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the SCALEXIOPlatformConnectionSettings class.
        /// </summary>
        /// <param name="SCALEXIOPlatform">The owner SCALEXIO platform.</param>
        public SCALEXIOPlatformConnectionSettings(IPlatformObject SCALEXIOPlatform)
            :base(SCALEXIOPlatform)
        {
            this.platform = SCALEXIOPlatform;
        }
		
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the Alias name of the SCALEXIO platform.
        /// </summary>
        /// <value>An empty string as SCALEXIO does not support an alias name.</value>
        public string AliasName
        {
            get
            {
                // Returns a constant with no accessibility check and no platform lookup, so this
                // getter never throws.
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the Board name of the SCALEXIO platform.
        /// </summary>
        /// <value>The Board name of the SCALEXIO platform.</value>
        public string BoardName
        {
            get
            {
                // Runs before any lookup, so an inaccessible object fails here without querying
                // the platform.
                this.ThrowIfNotAccessible();

                string boardName = string.Empty;

                // This local hides the platform field for the rest of the getter; the lookup goes
                // through the base class's OwnerPlatform.
                IPlatformInformation platform = this.OwnerPlatform as IPlatformInformation;
                // Without the entry the result stays empty. With it, the as-string cast yields
                // null, not empty, when the stored value is not a string.
                if (platform.HasPlatformInformation(PlatformInformation.BoardName))
                {
                    boardName = platform.GetPlatformInformation(PlatformInformation.BoardName) as string;
                }

                return boardName;
            }
        }

        /// <summary>
        /// Gets the IP address of the SCALEXIO platform.
        /// </summary>
        /// <value>The IP address of the SCALEXIO platform.</value>
        public string IPAddress
        {
            get
            {
                this.ThrowIfNotAccessible();

                string ip = string.Empty;

                IPlatformInformation platform = this.OwnerPlatform as IPlatformInformation;
                // Same pattern as BoardName: a missing IPAddress entry gives an empty string, and
                // a non-string entry gives null.
                if (platform.HasPlatformInformation(PlatformInformation.IPAddress))
                {
                    ip = platform.GetPlatformInformation(PlatformInformation.IPAddress) as string;
                }

                return ip;
            }
        }

        /// <summary>
        /// Gets the node identifier of the SCALEXIO platform
        /// </summary>
        /// <value>The identifier of the SCALEXIO platform.</value>
        public int Identifier
        {
            get
            {
                this.ThrowIfNotAccessible();

                int identifier = 0;

                IPlatformInformation platform = this.OwnerPlatform as IPlatformInformation;
                // A missing PlatformID entry leaves 0, which looks the same to callers as a stored
                // identifier of 0.
                if (platform.HasPlatformInformation(PlatformInformation.PlatformID))
                {
                    // The (int) unboxing needs a boxed int; any other stored type, even a long,
                    // throws InvalidCastException.
                    identifier = (int)platform.GetPlatformInformation(PlatformInformation.PlatformID);
                }

                return identifier;
            }
        }

        #endregion

        #region IPmSCALEXIOPlatformConnectionSettings Members

        string IPmSCALEXIOPlatformConnectionSettings.BoardName
        {
            get
            {
                // On a hand-off the lambda re-enters this same interface getter, so the
                // InvokeRequired test runs again wherever Call executes it. The public BoardName
                // getter is called only from the else branch.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOPlatformConnectionSettings)this).BoardName);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    // The using block disposes the flag right after BoardName returns or throws,
                    // so the flag covers just this one read.
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.BoardName;
                    }
                }
            }
        }

        string IPmSCALEXIOPlatformConnectionSettings.IPAddress
        {
            get
            {
                // Same dispatch as the BoardName interface getter, for the IP address.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOPlatformConnectionSettings)this).IPAddress);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.IPAddress;
                    }
                }
            }
        }

        string IPmSCALEXIOPlatformConnectionSettings.AliasName
        {
            get
            {
                // Same dispatch; the public AliasName it finally reaches always returns an empty
                // string.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> call = new STAInvoker.STACallWrapper<string>(() => ((IPmSCALEXIOPlatformConnectionSettings)this).AliasName);

                    return m_STAInvoker.Call<string>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.AliasName;
                    }
                }
            }
        }
        
        int IPmSCALEXIOPlatformConnectionSettings.Identifier
        {
            get
            {
                // Same dispatch, with the int result returned through Call<int> on a hand-off.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> call = new STAInvoker.STACallWrapper<int>(() => ((IPmSCALEXIOPlatformConnectionSettings)this).Identifier);

                    return m_STAInvoker.Call<int>(call);
                }
                else
                {
                    using (AutomationFlag flag = new AutomationFlag(true))
                    {
                        return this.Identifier;
                    }
                }
            }
        }


        #endregion
    }
}
