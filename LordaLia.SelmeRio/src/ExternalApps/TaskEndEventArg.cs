using System;

namespace LordaLia.SelmeRio.ExternalApps
{
    /// <summary>
    /// ExternalAppsManager.TaskEnd: whether the task that ended succeeded.
    /// </summary>
    class TaskEndEventArg : EventArgs
    {
        public TaskEndEventArg(bool result)
        {
            Result = result;
        }

        public bool Result { get; }
    }
}
