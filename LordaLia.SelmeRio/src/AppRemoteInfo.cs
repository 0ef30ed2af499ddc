/*
 * Polls the update manager for tariff module version information and keeps the result in one
 * shared TariffModuleInfo object. The one-shot timer first fires 6 s after construction, marks a
 * refresh as running and requests the info. The result handler copies the version data on success,
 * sets the error type and raises TariffInfoUpdated. The handler also re-arms the timer for 6 hours
 * after success or 60 s after an error. The next poll is scheduled only from that handler.
 */
using System;
using LordaLia.Update.Client;
using System.Threading;

namespace LordaLia.SelmeRio
{
    class AppRemoteInfo
    {
        readonly Timer _timer;
        private TariffModuleInfo _tariffModuleInfo =new TariffModuleInfo();
        /// <summary>
        /// Retry delay after a failed request, in milliseconds (60 s).
        /// </summary>
        readonly int _onErrorInterval = 60000;
        /// <summary>
        /// Delay until the next refresh after a successful request, in milliseconds (6 × 3600 ×
        /// 1000 = 6 hours).
        /// </summary>
        readonly int _onOkInterval = 21600000;
        readonly LordaLia.SelmeRio.Update.UpdateManager _updateManager;
        public event EventHandler<TariffModuleInfo> TariffInfoUpdated;
        private void OnTariffInfoUpdated()
        {
            if (TariffInfoUpdated != null)
            {
                // The sender is null, and the argument is the same shared instance every time, so
                // subscribers see its later changes.
                TariffInfoUpdated(null, _tariffModuleInfo);
            }
        }
        public AppRemoteInfo(LordaLia.SelmeRio.Update.UpdateManager updateManager)
        {
            _updateManager = updateManager;
            _updateManager.TariffModuleInfoReceived += UpdateManager_TariffModuleInfoReceived;
            // Due time of 6000 ms with a period of -1 makes the timer fire once; Change in the
            // result handler sets each later delay.
            _timer = new Timer(OnTimerTick, null, (int)TimeSpan.FromSeconds(6).TotalMilliseconds, -1);
        }

        public TariffModuleInfo TariffModuleInfo
        {
            get => _tariffModuleInfo;
            private set => _tariffModuleInfo = value;
        }

        private void UpdateManager_TariffModuleInfoReceived(object sender, TariffModuleInfoResult e)
        {
            // On failure the version fields keep whatever the last successful response stored.
            if (e.Error == UpdateReceivingResultEnum.Ok)
            {
                _tariffModuleInfo.Version = e.Version;
                _tariffModuleInfo.VersionCreationDate = e.VersionCreationDate;      
                _tariffModuleInfo.VersionDescription = e.VersionDescription;
                _tariffModuleInfo.InfoReceivedOnce = true;
                // Cleared only on success, so after an error the flag stays true until a later
                // request succeeds.
                _tariffModuleInfo.ReUpdatingInfoNow = false;
                _timer.Change(_onOkInterval, -1);
            }
            else
            {
                _timer.Change(_onErrorInterval, -1);
            }
            // Set in both branches, so subscribers can tell a stale version from a fresh one.
            _tariffModuleInfo.ErrorType = ConvertErrorType(e.Error);
            OnTariffInfoUpdated();

        }
        private TariffModuleInfoError ConvertErrorType(UpdateReceivingResultEnum error)
        {
            if(error== UpdateReceivingResultEnum.Ok)            
                return TariffModuleInfoError.Ok;            

            // Communication failures and an unavailable service are grouped as CommunicationError;
            // any other non-Ok value maps to Error.
            if (error == UpdateReceivingResultEnum.ErrorCommunication || error == UpdateReceivingResultEnum.ServiceUnavailable)
                return TariffModuleInfoError.CommunicationError;

             return TariffModuleInfoError.Error;

        }

        void OnTimerTick(object state)
        {
            // The flag is raised before the request starts, so a handler that runs during the
            // request sees a refresh in progress.
            _tariffModuleInfo.ReUpdatingInfoNow = true;
            _updateManager.GetTariffModuleInfoAsync("TariffVersionLoad");
        }
    }
    class TariffModuleInfo : EventArgs
    {
        public string VersionDescription { get; set; } = string.Empty;
        public DateTime VersionCreationDate { get; set; }
        public bool InfoReceivedOnce { get; set; }
        public bool ReUpdatingInfoNow { get; set; }
        public TariffModuleInfoError ErrorType { get; set; }
        public Version Version { get; set; } = new Version();
    }


    internal enum TariffModuleInfoError
    { 
        Ok = 0,
        CommunicationError = 1,
        Error = 2
    }


}
