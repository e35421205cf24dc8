using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>
    /// This class represents the message to be displayed before reloading the application.
    /// </summary>
    public class QuestReload : BaseMessage
    {
        /// <summary>
        /// Ctor with mandatory parameters
        /// </summary>
        /// <param name="applicationname">The name of the application which should be reloaded</param>
        /// <param name="state">The current state of the application</param>
        /// <param name="platformname">The name of the platform instance of the application</param>
        public QuestReload(string applicationname, string state, string platformname)
            : base(Severity.Question)
        {
            base.ModuleName = "SCALEXIOPlatform";
            base.MainModuleNumber = 6;
            base.SubModuleNumber = 1821;
            base.MessageCode = 12;
            base.DialogFormat = DialogFormat.TwoButtonYesNoWarning;
            base.AddParameter(applicationname);
            base.AddParameter(state);
            base.AddParameter(platformname);
        }
    }
}
