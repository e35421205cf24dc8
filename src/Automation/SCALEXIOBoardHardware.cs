namespace torneTec.PlatformManagement.Platforms.Automation
{
  using System;
  using System.Runtime.InteropServices;

  using torneTec.Common.Automation;
  using torneTec.InterfaceDefinitions.PlatformManagement;
  using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
  using torneTec.PlatformManagement.Automation;
  
  /// <summary>
  /// Class to get information of the board hardware properties.
  /// </summary>
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [ComVisible(true)]
  [ComDefaultInterface(typeof(IPmSCALEXIOHardwareInformation))]
  public sealed class SCALEXIOBoardHardware : BaseAutomation, IPmSCALEXIOHardwareInformation
  {
    #region MemberData

    // For STA handling
    private STAInvoker m_STAInvoker = new STAInvoker();

    #endregion MemberData

    #region Constructors, destructor
    /// <summary>
    /// Initializes a new instance of the <see cref="SCALEXIOBoardHardware"/> class.
    /// </summary>
    /// <param name="SCALEXIOPlatform">The SCALEXIO platform.</param>
    public SCALEXIOBoardHardware(IPlatformObject SCALEXIOPlatform)
      : base(SCALEXIOPlatform)
    {
    }
    #endregion Constructors, destructor
    #region Properties

    /// <summary>
    /// Gets the type of the CPU.
    /// </summary>
    /// <value>
    /// The type of the CPU.
    /// </value>
    public string CPU
    {
      get
      {
        base.ThrowIfNotAccessible();
        string ret = string.Empty;

        IHardwareNode prHardwareNode = base.GetProcessorNode();
        if (prHardwareNode != null)
        {
          IHardwareProperty property = prHardwareNode.GetProperty("ProcessorType");
          if (property != null)
          {
            ret = property.Value as string;
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Gets the size of the flash drive.
    /// </summary>
    /// <value>
    /// The size of the flash drive.
    /// </value>
    public int FlashDriveSize
    {
      get
      {
        base.ThrowIfNotAccessible();
        int ret = 0;
        
        IHardwareNode prHardwareNode = base.GetProcessorNode();
        if (prHardwareNode != null)
        {
          IHardwareProperty property = prHardwareNode.GetProperty("FlashDriveSize");
          if (property != null)
          {
            ret = Convert.ToInt32(property.Value);
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Gets the frequency.
    /// </summary>
    /// <value>
    /// The frequency.
    /// </value>
    public double Frequency
    {
      get
      {
        base.ThrowIfNotAccessible();
        double ret = 0;
        
        IHardwareNode prHardwareNode = base.GetProcessorNode();
        if (prHardwareNode != null)
        {
          IHardwareProperty property = prHardwareNode.GetProperty("ProcessorFrequency");
          if (property != null)
          {
            ret = Convert.ToDouble(property.Value);
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Gets the product version.
    /// </summary>
    /// <value>
    /// The product version.
    /// </value>
    public string ProductVersion
    {
      get
      {
        base.ThrowIfNotAccessible();
        string ret = string.Empty;

        IHardwareNode prHardwareNode = base.GetProcessorNode();
        if (prHardwareNode != null)
        {
          IHardwareProperty property = prHardwareNode.GetProperty("MainboardVersion");
          if (property != null)
          {
            ret = property.Value as string;
          }
        }
        return ret;
      }
    }

    /// <summary>
    /// Gets the size of the RAM.
    /// </summary>
    /// <value>
    /// The size of the RAM.
    /// </value>
    public int RAMSize
    {
      get
      {
        base.ThrowIfNotAccessible();
        int ret = 0;

        IHardwareNode prHardwareNode = base.GetProcessorNode();
        if (prHardwareNode != null)
        {
          IHardwareProperty property = prHardwareNode.GetProperty("GlobalRAMSize");
          if (property != null)
          {
            ret = Convert.ToInt32(property.Value);
          }
        }
        return ret;
      }
    }
    #endregion Properties

    #region Methods

    
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // No extra cleanup needed, but this is needed for being compatible to BaseAutomation
      base.Dispose(disposing);
    }

    #region Explicit interface implementations

    #region IPmSCALEXIOHardwareInformation Members

    string IPmSCALEXIOHardwareInformation.ProductVersion
    {
      get
      {
        STAInvoker.STACallWrapper<string> call;
        if (m_STAInvoker.InvokeRequired)
        {
          call = delegate { return ((torneTec.PlatformManagement.Automation.IPmSCALEXIOHardwareInformation)this).ProductVersion; };
          return m_STAInvoker.Call(call);
        }

        using (new AutomationFlag(true))
        {
          return this.ProductVersion;
        }
      }
    }

    double IPmSCALEXIOHardwareInformation.Frequency
    {
      get
      {
        STAInvoker.STACallWrapper<double> call;
        if (m_STAInvoker.InvokeRequired)
        {
          call = delegate { return ((torneTec.PlatformManagement.Automation.IPmSCALEXIOHardwareInformation)this).Frequency; };
          return m_STAInvoker.Call(call);
        }

        using (new AutomationFlag(true))
        {
          return this.Frequency;
        }
      }
    }

    string IPmSCALEXIOHardwareInformation.CPU
    {
      get
      {
        STAInvoker.STACallWrapper<string> call;
        if (m_STAInvoker.InvokeRequired)
        {
          call = delegate { return ((torneTec.PlatformManagement.Automation.IPmSCALEXIOHardwareInformation)this).CPU; };
          return m_STAInvoker.Call(call);
        }

        using (new AutomationFlag(true))
        {
          return this.CPU;
        }
      }
    }

    int IPmSCALEXIOHardwareInformation.RAMSize
    {
      get
      {
        STAInvoker.STACallWrapper<int> call;
        if (m_STAInvoker.InvokeRequired)
        {
          call = delegate { return ((torneTec.PlatformManagement.Automation.IPmSCALEXIOHardwareInformation)this).RAMSize; };
          return m_STAInvoker.Call(call);
        }

        using (new AutomationFlag(true))
        {
          return this.RAMSize;
        }
      }
    }

    int IPmSCALEXIOHardwareInformation.FlashDriveSize
    {
      get
      {
        STAInvoker.STACallWrapper<int> call;
        if (m_STAInvoker.InvokeRequired)
        {
          call = delegate { return ((torneTec.PlatformManagement.Automation.IPmSCALEXIOHardwareInformation)this).FlashDriveSize; };
          return m_STAInvoker.Call(call);
        }

        using (new AutomationFlag(true))
        {
          return this.FlashDriveSize;
        }
      }
    }
    #endregion IPmSCALEXIOHardwareInformation Members
    #endregion Explicit interface implementations
    #endregion Methods
  }
}
