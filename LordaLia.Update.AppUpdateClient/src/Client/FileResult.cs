/*
 * Reports the outcome of a file group request: whether the file was saved, its date and
 * identifier, the error kind and message, and whether a newer version exists. It is the result
 * type of GetFileGroup and the argument of the GetFileGroupComplete event. All values are set once
 * in the constructor.
 */
using System;
using LordaLia.Update.AppUpdateProviderContracts;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// Result of a file group request (e.g. "CurrencyRate").
    /// </summary>
    public class FileResult : EventArgs
    {
        /// <summary>
        /// The parameters follow the order of the properties below, so callers pass values
        /// positionally in that order.
        /// </summary>
        public FileResult(bool saved, DateTime fileDate, string userData, UpdateReceivingResultEnum error, string errorMessage,
            bool newerVersion, string fileId, ClientUpdateInfo info)
        {
            Saved = saved;
            FileDate = fileDate;
            UserData = userData;
            Error = error;
            ErrorMessage = errorMessage;
            NewerVersion = newerVersion;
            FileId = fileId;
            Info = info;
        }

        public bool Saved { get; }
        public DateTime FileDate { get; }
        public string UserData { get; }
        public UpdateReceivingResultEnum Error { get; }
        public string ErrorMessage { get; }
        public bool NewerVersion { get; }
        public string FileId { get; }
        public ClientUpdateInfo Info { get; }
    }
}
