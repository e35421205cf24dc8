using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Automation
{
    /// <summary>
    /// Automation interface of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOPlatform
    {
        IPmSCALEXIOPlatformConnectionSettings ConnectionSettings { get; }
        IPmSCALEXIOIdentificationInformation Identification { get; }
        IPmSCALEXIOSoftwareInformation Software { get; }
        IPmSCALEXIOHardwareInformation BoardHardware { get; }
        IPmSCALEXIOGeneralSettings GeneralSettings { get; }
        IPmSCALEXIOAssignment Assignment { get; }
        IPmPlatforms Platforms { get; }
        IPmControllableRealTimeApplication RealTimeApplication { get; }
        string Name { get; }
        string DisplayName { get; }
        string UniqueName { get; }
        bool IsAssignable { get; }
        ConnectionState ConnectionState { get; }
        Capabilities Capabilities { get; }
        PlatformType Type { get; }
        PlatformCalibrationState CalibrationState { get; }
        PlatformProposedCalibrationState ProposedCalibrationState { get; }
        IPmIOPlatforms IOPlatforms { get; }
        MeasurementState MeasurementState { get; }
        object VariableDescriptions { get; }
        object ActiveVariableDescription { get; }
        bool CanStartOnlineCalibration();
        bool CanStopOnlineCalibration();
        void StartOnlineCalibration();
        void StopOnlineCalibration();
        bool CanStartMeasurement();
        bool CanStopMeasurement();
        void StartMeasurement();
        void StopMeasurement();
        void LoadRealtimeApplication(string ApplicationFullPath);
        void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior);
        void Connect();
        void Disconnect();
    }

    /// <summary>
    /// Automation interface of the connection settings of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOPlatformConnectionSettings
    {
        string AliasName { get; }
        string BoardName { get; }
        string IPAddress { get; }
        int Identifier { get; }
    }

    /// <summary>
    /// Automation interface of the software of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOSoftwareInformation
    {
        string BIOSVersion { get; }
        string FirmwareVersion { get; }
        string FPGAVersion { get; }
        string FPGACoreVersion { get; }
        string LastFirmwareUpdate { get; }
        string LastFPGAUpdate { get; }
    }

    /// <summary>
    /// Automation interface of the identification of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOIdentificationInformation
    {
        string BoardName { get; }
        string BoardType { get; }
        string IPAddress { get; }
        int Identifier { get; }
        string MACAddress { get; }
    }

    /// <summary>
    /// Automation interface of the board hardware of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOHardwareInformation
    {
        string CPU { get; }
        double Frequency { get; }
        int RAMSize { get; }
        int FlashDriveSize { get; }
        string ProductVersion { get; }
    }

    /// <summary>
    /// Automation interface of the register info of a SCALEXIO platform.
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIORegisterInfo
    {
        string BoardName { get; set; }
        string AliasName { get; set; }
        string MACAddress { get; set; }
        string NetClient { get; set; }
        PlatformType Type { get; }
    }

    /// <summary>
    /// Automation interface of the general settings of a SCALEXIO platform (not supported).
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOGeneralSettings
    {
    }

    /// <summary>
    /// Automation interface of the assignment of a SCALEXIO platform (not supported).
    /// </summary>
    [ComVisible(true)]
    public interface IPmSCALEXIOAssignment
    {
    }
}
