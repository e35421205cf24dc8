using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>
    /// This class represents the message to be displayed in case that the unload is in progress.
    /// </summary>
    public class InfoUnloading : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="applicationName">The name of the application which should be unloaded</param>
        /// <param name="platformName">The name of the platform instance of the application</param>
        public InfoUnloading(string applicationName, string platformName)
            : base(Severity.Info)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 8;
            base.DialogFormat = DialogFormat.OneButtonOk;
            base.AddParameter(applicationName);
            base.AddParameter(platformName);
        }
    }
}
