using LordaLia.SelmeRio.Common;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// One input error InputErrorManager holds: who reported it, its state, and its text prefixed
    /// with the input section it belongs to.
    /// </summary>
    internal class ErrorInfo
    {
        public ErrorInfo(object source, ErrorStateEnum state, string componentName, string moduleName, int messageId)
        {
            Source = source;
            State = state;
            ComponentName = componentName;
            ModuleName = moduleName;
            MessageId = messageId;
            Description = componentName + ": " + InputErrorManager.GetErrorText(moduleName, messageId);
        }

        public object Source { get; }

        public ErrorStateEnum State { get; }

        public string ComponentName { get; }

        public string ModuleName { get; }

        public int MessageId { get; }

        public string Description { get; }
    }
}
