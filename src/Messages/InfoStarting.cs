using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    ///<summary>
    /// This class represents the message to be displayed in case that the start is in progress.</summary>
    public class InfoStarting : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="applicationName">The name of the application which should be started</param>
        /// <param name="platformName">The name of the platform instance of the application</param>
        public InfoStarting(string applicationName, string platformName)
            : base(Severity.Info)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 9;
            base.DialogFormat = DialogFormat.OneButtonOk;
            base.AddParameter(applicationName);
            base.AddParameter(platformName);
        }
    }
}
