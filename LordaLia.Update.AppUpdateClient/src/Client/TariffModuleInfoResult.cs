/*
 * Holds the outcome of one tariff module version request in an EventArgs-derived object: a
 * UserData string, an Error code with its message, and the version's number, description and
 * creation date. The constructor sets every value, and none of them can be changed afterwards.
 */
using System;

namespace LordaLia.Update.Client
{
    /// <summary>
    /// Result of a tariff module version request; the creation date is local time.
    /// </summary>
    public class TariffModuleInfoResult : EventArgs
    {
        public TariffModuleInfoResult(string userData, UpdateReceivingResultEnum error, string errorMessage,
            string versionDescription, Version version, DateTime versionCreationDate)
        {
            UserData = userData;
            Error = error;
            ErrorMessage = errorMessage;
            VersionDescription = versionDescription;
            Version = version;
            VersionCreationDate = versionCreationDate;
        }

        public string UserData { get; }
        public UpdateReceivingResultEnum Error { get; }
        public string ErrorMessage { get; }
        public string VersionDescription { get; }
        public Version Version { get; }
        public DateTime VersionCreationDate { get; }
    }
}
