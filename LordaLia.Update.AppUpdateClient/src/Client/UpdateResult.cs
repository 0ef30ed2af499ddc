/*
 * Holds the outcome of one application update request in an EventArgs-derived object: the
 * AppUpdateInfo, a UserData string, an Error code and its message, all set once by the
 * constructor.
 */
using System;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// Result of an application update request.
    /// </summary>
    public class UpdateResult : EventArgs
    {
        public UpdateResult(AppUpdateInfo updateInfo, string userData, UpdateReceivingResultEnum error, string errorMessage)
        {
            UpdateInfo = updateInfo;
            UserData = userData;
            Error = error;
            ErrorMessage = errorMessage;
        }

        public AppUpdateInfo UpdateInfo { get; }
        public string UserData { get; }
        public UpdateReceivingResultEnum Error { get; }
        public string ErrorMessage { get; }
    }
}
