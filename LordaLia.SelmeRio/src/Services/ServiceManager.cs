/*
 * Ties together the ticket server client, the application updater and the calculation service,
 * which the constructor creates from the configuration. Start applies the license once. The
 * license sends application and machine details to the ticket client and starts ticket retrieval.
 * Ticket responses then set module licensing on the UI synchronization context. StartCheckUpdate
 * schedules delayed update and rate-file checks, and TariffClientFactory creates tariff service
 * clients that carry the ticket behavior.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.TariffProviderTaskProxy;
using LordaLia.TicketServer;
using LordaLia.TicketServer.MapClient;

// ReSharper disable PossibleQualificationAmbiguity

namespace LordaLia.SelmeRio.Services
{
    class ServiceManager
    {
        readonly AppConfigurator _cnf;
        readonly Action<AppLoggingEnum, string, string> _logSave;
        bool _isStarted;

        readonly TicketServerMapClient _ticketClient;
        readonly LordaLia.SelmeRio.Update.UpdateManager _appUpdater;

        readonly CalcDService _srvCalc;

        public ServiceManager(AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
        {
            _cnf = cnf;
            _logSave = logSave;

            // Adds to the process-wide callback on each construction; it accepts a server
            // certificate only when there are no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, error) => error == SslPolicyErrors.None;
            _ticketClient = new TicketServerMapClient(SupportedTicketTypeEnum.TicketDataV3, _cnf.TicketServerUri, _cnf.TicketServerUseDefaultWebProxy);
            _ticketClient.TicketServerResponsed += TicketClient_TicketServerResponsed;

            _appUpdater = new LordaLia.SelmeRio.Update.UpdateManager(cnf.RootAppUpdateFolder, cnf.RootFilesUpdateFolder, _logSave);

            _srvCalc = new CalcDService(cnf, _logSave);
        }

        public Update.UpdateManager AppUpdater => _appUpdater;

        public CalcDService SrvCalc => _srvCalc;

        public int AsyncOperationCount => _srvCalc.AsyncOperationCount;

        /// <summary>
        /// Starts the service once and applies the license
        /// </summary>
        public void Start(AppLicense license)
        {
            // Only the first call applies the license; later changes go through SetLicense.
            if (_isStarted) //already started
                return;
            _isStarted = true;

            SetLicense(license);
        }

        /// <summary>
        /// Stop service
        /// </summary>
        public void Exit()
        {
            // Disposes the ticket client, then stops the updater and the calculation service.
            _isStarted = false;

            _ticketClient?.Dispose();
            this._appUpdater.Exit();
            this._srvCalc.Exit();
        }


        /// <summary>
        /// Проверка и установка уровня лицензии для приложения
        /// </summary>
        public void SetLicense(AppLicense license)
        {
            // App info is passed whenever a license is given. Ticket retrieval and the update
            // client id wait until Start has set _isStarted, which is why Start sets the flag
            // before calling this.
            SetTicketClientAppInfo(license);
            if (_isStarted && license != null)
            {
                _ticketClient.StartGetTickets(true);
                _appUpdater.UpdateClientId = license.Subject;
            }
        }


        public void StartCheckUpdate(CancellationToken token, TaskScheduler synchTaskShedule)
        {
            // Nothing is scheduled unless the Update module is licensed.
            if (!App.MngModules.IsLicensed(ModulesTypeEnum.Update)) return;
            using (token.Register(token.ThrowIfCancellationRequested))
            {
                token.ThrowIfCancellationRequested();

                if (_cnf.UpdateAutoCheck && _cnf.UpdateAppAllowed) // updateApp
                {
                    // The offset is in seconds; the delay runs with Thread.Sleep inside the
                    // started task.
                    int timeOffset = _cnf.UpdateAutoCheckOffset;
                    var infoOnly = !_cnf.UpdateAutoDownload;

                    Action doTask = () =>
                    {
                        if (timeOffset > 0) Thread.Sleep(1000 * timeOffset);
                        token.ThrowIfCancellationRequested();
                        // A run is skipped if an application update is already executing.
                        if (!_appUpdater.IsUpdateExecuting())
                            _appUpdater.GetUpdateAsync(infoOnly, "Schedule");
                    };

                    Task.Factory.StartNew(doTask);
                }

                if (_cnf.UpdateRatesAutoCheck) // updateRates
                {
                    // Rate files wait twice the offset. For example, an offset of 30 checks the
                    // application after 30 s and rate files after 60 s.
                    int timeOffset = 2 * _cnf.UpdateAutoCheckOffset;
                    var infoOnly = !_cnf.UpdateRatesAutoDownload;

                    token.ThrowIfCancellationRequested();
                    // The delay runs on the default scheduler, and the file check continues on
                    // synchTaskShedule.
                    Task.Factory.StartNew(() =>
                    {
                        if (timeOffset > 0)
                            Thread.Sleep(1000 * timeOffset);
                        token.ThrowIfCancellationRequested();
                    }).ContinueWith(result1 =>
                        {
                            if (!_appUpdater.IsFilesExecuting())
                                _appUpdater.GetFileGroupAsync(infoOnly, "Schedule");
                        }
                        , synchTaskShedule
                    );
                }
            }
        }

        /// <summary>
        /// An empty URI uses the client's parameterless constructor. Otherwise an HTTPS address
        /// gets transport security and any other scheme gets none. All timeouts are ten minutes and
        /// messages are capped at 1,000,000 bytes.
        /// </summary>
        public TariffProviderClient TariffClientFactory(string tariffProviderUri)
        {
            TariffProviderClient client;
            if (string.IsNullOrWhiteSpace(tariffProviderUri))
                client = new TariffProviderClient();
            else
            {
                var privoderEndpoint = new EndpointAddress(tariffProviderUri);
                var binding = new WSHttpBinding(privoderEndpoint.Uri.Scheme == Uri.UriSchemeHttps ? SecurityMode.Transport : SecurityMode.None) // plain http: a loopback stand-in
                {
                    CloseTimeout = TimeSpan.FromMinutes(10),
                    OpenTimeout = TimeSpan.FromMinutes(10),
                    ReceiveTimeout = TimeSpan.FromMinutes(10),
                    SendTimeout = TimeSpan.FromMinutes(10),
                    TransactionFlow = false,
                    HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
                    MaxBufferPoolSize = 1000000,
                    MaxReceivedMessageSize = 1000000,
                    MessageEncoding = WSMessageEncoding.Text,
                    TextEncoding = Encoding.UTF8,
                    Security =
                    {
                        Transport = {ClientCredentialType = HttpClientCredentialType.None},
                        Message = {ClientCredentialType = MessageCredentialType.None},
                    }
                };
                client = new TariffProviderClient(binding, privoderEndpoint);
                var clientCredentials = client.Endpoint.Behaviors.Find<ClientCredentials>();
                // Server certificates are checked against the local machine store without
                // revocation lookup.
                clientCredentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;
                clientCredentials.ServiceCertificate.Authentication.TrustedStoreLocation = StoreLocation.LocalMachine;
            }
            // Adds the ticket handler, built from the ticket client's TicketDataBehavior, only if
            // the endpoint does not have one yet.
            if (client.Endpoint != null && client.Endpoint.Behaviors.Find<ClientTicketHandlerEndpointBehavior>() == null)
            {
                client.Endpoint.Behaviors.Add(new ClientTicketHandlerEndpointBehavior(_ticketClient.TicketDataBehavior));
            }
            return client;
        }
        /// <summary>
        /// Sends the MD5 of the hardware id as hex without dashes, plus a marker when running in a
        /// terminal session. Terminal licenses identify by Certificate, and computer licenses by
        /// Subject. Other license types send nothing.
        /// </summary>
        void SetTicketClientAppInfo(AppLicense license)
        {
            if (_ticketClient == null || license == null) return;

            var machineHw = App.UserHardwareId;
            var machineHwMd5 = string.Empty;
            using (var md5 = MD5.Create())
            {
                machineHwMd5 = BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes(machineHw))).Replace("-", "");
            }
            var terminalServerSession = SystemInformation.TerminalServerSession ? "TerminalServerSession !!!" : string.Empty;

            var appInfo = App.AppInfo;
            if (license.LicenseType == (byte)LicenseTypeEnum.Terminal)
                _ticketClient.SetAppInfo(license.Certificate, appInfo.ProductName, appInfo.ProductPackageVersion.ToString(), appInfo.ProductKey, machineHwMd5, terminalServerSession);

            else if (license.LicenseType == (byte)LicenseTypeEnum.Computer)
                _ticketClient.SetAppInfo(license.Subject, appInfo.ProductName, appInfo.ProductPackageVersion.ToString(), appInfo.ProductKey, machineHwMd5, terminalServerSession);
        }

        /// <summary>
        /// On failure, the messages of the whole inner-exception chain are logged as critical, each
        /// ending in CRLF. On success, the server's modules are mapped to TModule and applied
        /// synchronously through the UI context.
        /// </summary>
        void TicketClient_TicketServerResponsed(TicketServerMapClient client, RTicket response)
        {
            void UIExequte(Object data)
            {
                App.MngModules.SetModulesLicense(data as List<TModule>);
            }

            if (response == null)
                return;

            if (!response.IsOK)
            {
                var errMsg = "TicketClient \tError: ";

                for (var e = response.Error; e != null; e = e.InnerException) errMsg += e.Message + "\r\n";

                App.Log.Save((uint)AppLoggingEnum.ApplicationCritical, errMsg);

                // A refusal by the server (OfflineWork) sends a null module list to the UI, other
                // errors are only logged and the modules are kept.
                if (response.State == ProgramStateEnum.OfflineWork)
                    App.SynchUIContext.Send(UIExequte, null);
                return;
            }

            // Each module key and its parameters become one TModule passed to SetModulesLicense.
            var modules = response.Modules.Select(p => new TModule(p.ModuleKey, p.ModuleParams)).ToList();
            App.SynchUIContext.Send(UIExequte, modules);
        }

    }
}
