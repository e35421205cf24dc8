using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>
    /// This class represents the message to be displayed in case that the stop failed.
    /// </summary>
    public class ErrorStopFailed : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="applicationName">The name of the application which should be stopped</param>
        /// <param name="platformName">The name of the platform instance of the application</param>
        public ErrorStopFailed(string applicationName, string platformName)
            : base(Severity.Error)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 5;
            base.DialogFormat = DialogFormat.OneButtonError;
            base.AddParameter(applicationName);
            base.AddParameter(platformName);
        }
    }
}
