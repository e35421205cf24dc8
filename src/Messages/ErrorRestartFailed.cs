using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>
    /// This class represents the message to be displayed in case that the restart failed.
    /// </summary>
    public class ErrorRestartFailed : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="platformName">The name of the platform instance of the application</param>
        public ErrorRestartFailed(string platformName)
            : base(Severity.Error)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 6;
            base.DialogFormat = DialogFormat.OneButtonError;
            base.AddParameter(platformName);
        }
    }
}
