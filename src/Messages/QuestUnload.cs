using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>
    /// This class represents the message to be displayed before unloading the application.
    /// </summary>
    public class QuestUnload : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="applicationName">The name of the application which should be unloaded</param>
        /// <param name="applicationStatus">The current status of the application</param>
        public QuestUnload(string applicationName, string applicationStatus)
            : base(Severity.Question)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 11;
            base.DialogFormat = DialogFormat.TwoButtonYesNoWarning;
            base.AddParameter(applicationName);
            base.AddParameter(applicationStatus);
        }
    }
}
