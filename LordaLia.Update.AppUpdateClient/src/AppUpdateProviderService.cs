/*
 * Requests application updates, file-group updates and tariff-module version info from a remote
 * WCF update service, either blocking or through asynchronous proxy calls, and turns each reply or
 * exception into an UpdateReceivingResultEnum carried in an event-args object. Each asynchronous
 * call gets its own proxy, which is registered in the shared _proxies map until its completion
 * handler removes it. That map is also what IsExecuting checks to reject a duplicate request and
 * what AsyncOperationCount counts. Replies that carry a new version or file are written under the
 * installer's download folders by SaveUpdate or SaveFile, which hold a process-wide write lock;
 * GetSavedFileInfo reads under the matching read lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using LordaLia.Update.AppUpdateClient.AppUpdateProviderProxy;
using LordaLia.Update.AppUpdateProviderContracts;
using LordaLia.Update.Client;

namespace LordaLia.Update.AppUpdateClient {
  /// <summary>
  /// Each instance keeps its own set of pending proxies and its own events, but all instances share
  /// one static lock for the download folders.
  /// </summary>
  internal class AppUpdateProviderService {
    #region UpdateProviderClientFactory
    /// <summary>
    /// Builds a fresh proxy for one request. A blank userUri means the proxy is configured from the
    /// application config file: by endpoint name if one is given, otherwise with the parameterless
    /// constructor. A non-blank userUri means the binding is built in code from the URI's scheme.
    /// </summary>
    public static AppUpdateProvider_V2Client UpdateProviderClientFactory(string userUri, string endPointName) {
      if (string.IsNullOrWhiteSpace(userUri)) {
        if (string.IsNullOrEmpty(endPointName)) {
          return new AppUpdateProvider_V2Client();
        }
        else {
          return new AppUpdateProvider_V2Client(endPointName);
        }
      }
      else {
        // An invalid or relative URI throws here; every caller wraps this factory in a try block
        // and reports the failure as a result code.
        Uri uri = new Uri(userUri);
        EndpointAddress endpointAddress;
        if (uri.Scheme == "https") {
          // Transport security over HTTPS with ten-minute timeouts, so that large update packages
          // are not cut off midway. Buffered messages are capped at int.MaxValue bytes.
          WSHttpBinding binding = new WSHttpBinding(SecurityMode.Transport);
          binding.CloseTimeout = TimeSpan.FromMinutes(10);
          binding.OpenTimeout = TimeSpan.FromMinutes(10);
          binding.ReceiveTimeout = TimeSpan.FromMinutes(10);
          binding.SendTimeout = TimeSpan.FromMinutes(10);
          binding.TransactionFlow = false;
          binding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
          binding.MaxBufferPoolSize = int.MaxValue;
          binding.MaxReceivedMessageSize = int.MaxValue;
          // Package file contents travel as byte arrays, and the default reader quota would reject
          // long ones; 2,000,000,000 raises that limit close to the int range.
          binding.ReaderQuotas = new XmlDictionaryReaderQuotas { //Need to accept long arrays
            MaxArrayLength = 2000000000
          };
          // MTOM sends the large binary file data as raw attachments instead of base64 text.
          binding.MessageEncoding = WSMessageEncoding.Mtom;
          endpointAddress = new EndpointAddress(userUri);
          return new AppUpdateProvider_V2Client(binding, endpointAddress);
        }
        else {
          // In the non-HTTPS branch the transfer mode is Streamed, so the 10,000,000,000-byte
          // (about 10 GB) limits apply to a stream instead of to one in-memory buffer.
          // TransportCredentialOnly sends client credentials without encrypting the message.
          BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly) {
            CloseTimeout = TimeSpan.FromMinutes(10),
            OpenTimeout = TimeSpan.FromMinutes(10),
            ReceiveTimeout = TimeSpan.FromMinutes(10),
            SendTimeout = TimeSpan.FromMinutes(10),
            TransferMode = TransferMode.Streamed,
            MaxBufferPoolSize = 10000000000L,
            MaxReceivedMessageSize = 10000000000L
          };
          // Same array-length quota as the HTTPS branch; the binding object has to receive its own
          // quota object.
          binding.ReaderQuotas = new XmlDictionaryReaderQuotas { //Need to accept long arrays
            MaxArrayLength = 2000000000
          };
          endpointAddress = new EndpointAddress(userUri);
          return new AppUpdateProvider_V2Client(binding, endpointAddress);
        }
      }
    }
    #endregion

    #region Events, const

    /// <summary>
    /// Maps each pending asynchronous proxy to the client info it was started for. The concurrency
    /// level is twice the processor count and the initial capacity is 4. Completion handlers can
    /// run on other threads, which is why a concurrent dictionary is used.
    /// </summary>
    private readonly ConcurrentDictionary<AppUpdateProvider_V2Client, ClientUpdateInfo> _proxies = new ConcurrentDictionary<AppUpdateProvider_V2Client, ClientUpdateInfo>(Environment.ProcessorCount * 2, 4);

    public event EventHandler<UpdateReceivingResultEventArgs> UpdateReceivingCompleted;
    public event EventHandler<FilesGroupReceivingResultEventArgs> FileGroupReceivingCompleted;
    public event EventHandler<GetTariffModuleVersionInfoResultEventArgs> GetTariffModuleVersionInfoReceivingCompleted;
    /// <summary>
    /// Raised with empty args each time a proxy is added, when CancelAsync marks proxies cancelled,
    /// and when a request that was not cancelled completes; subscribers read AsyncOperationCount to
    /// get the new value.
    /// </summary>
    public event EventHandler AsyncOperationCountChanged;

    private void OnUpdateReceivingCompleted(UpdateReceivingResultEventArgs arg) {
      UpdateReceivingCompleted?.Invoke(this, arg);
    }

    private void OnRatesReceivingCompleted(AppUpdateProviderService.FilesGroupReceivingResultEventArgs arg) {
      FileGroupReceivingCompleted?.Invoke(this, arg);
    }

    private void OnGetTariffModuleVersionInfoReceivingCompleted(GetTariffModuleVersionInfoResultEventArgs arg) {
      GetTariffModuleVersionInfoReceivingCompleted?.Invoke(this, arg);
    }

    private void OnAsyncOperationCountChanged() {
      AsyncOperationCountChanged?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    private readonly IInstaller _installer;
    private readonly MsgLocalizer _localizer;
    private readonly bool _verifyExecutableSign;

    /// <summary>
    /// Leaves every field unset; because it is private, outside code has to supply an installer and
    /// a localizer through the public constructor.
    /// </summary>
    private AppUpdateProviderService()
    {
    }

    /// <summary>
    /// serviceUri and endPointUri are stored as ServiceUri and EndpointName and passed to
    /// UpdateProviderClientFactory on every request. With both left empty, the proxy comes entirely
    /// from the configuration file.
    /// </summary>
    public AppUpdateProviderService(IInstaller installer, MsgLocalizer localizer, bool verifyExecutableSign, string serviceUri = "", string endPointUri = "")
    {
      _localizer = localizer;
      _verifyExecutableSign = verifyExecutableSign;
      EndpointName = endPointUri;
      ServiceUri = serviceUri;
      _installer = installer;
    }

    public string EndpointName { get; }
    public string ServiceUri { get; }
    /// <summary>
    /// Set by the request methods: cleared when a request starts, and given the localized
    /// "NowSearching" text or an exception message when the request cannot start.
    /// </summary>
    public string LastErrorMessage { get; private set; }

    /// <summary>
    /// Once Exit sets this flag, the completion handlers return at once and skip their cleanup and
    /// events.
    /// </summary>
    private bool _exit;

    /// <summary>
    /// True while an update request for appId has not completed and has not been cancelled. Tariff
    /// requests also register with an empty file id, so a pending tariff request for the same app
    /// counts here too.
    /// </summary>
    public bool IsUpdateExecuting(string appId) {
      return IsExecuting(appId);
    }

    public bool IsFileExecuting(string appId, string fileId) {
      return IsExecuting(appId, fileId);
    }

    /// <summary>
    /// Cancelled proxies stay in the map until their completion handler runs, but they are left out
    /// of this count.
    /// </summary>
    public int AsyncOperationCount => _proxies.Keys.Count(p => p.Canceled == false);

    /// <summary>
    /// Only sets the Canceled flag on each pending proxy. The calls keep running, and their
    /// completion handlers report Cancelled and skip a second count-changed event, because one is
    /// raised here.
    /// </summary>
    public void CancelAsync() {
      _proxies.Keys.ToList().ForEach(p => p.Canceled = true);
      OnAsyncOperationCountChanged();
    }

    /// <summary>
    /// Sets the flag first so that completions arriving during shutdown do nothing. Then it
    /// detaches two of the events and aborts every proxy whose channel is still open.
    /// </summary>
    public void Exit() {
      _exit = true;
      UpdateReceivingCompleted = null;
      AsyncOperationCountChanged = null;
      // ToList takes a snapshot of the keys, so completion handlers that remove entries at the
      // same time cannot disturb the loop.
      _proxies.Keys.ToList().ForEach(p => {
        if (p.State == CommunicationState.Opened) {
          p.Abort();
        }
      });
    }

    /// <summary>
    /// Starts an update request and returns at once. Ok here only means the call was started; the
    /// real outcome arrives later through UpdateReceivingCompleted. SameExecuting means a request
    /// for this app is already pending.
    /// </summary>
    public UpdateReceivingResultEnum GetUpdateAsync(ClientUpdateInfo cl, bool onlyInfo, Version lastDownloadedVersion = null, string cultureName = null, string sourceKey = "") {
      if (IsExecuting(cl.AppId)) {
        LastErrorMessage = _localizer.GetMsg("NowSearching");
        return UpdateReceivingResultEnum.SameExecuting;
      }
      LastErrorMessage = string.Empty;
      AppUpdateProvider_V2Client proxy = null;
      try {
        // Settings that the completion handler needs (client info, last saved version, info-only
        // flag) are stored on the proxy itself, because each request owns its proxy.
        proxy = UpdateProviderClientFactory(ServiceUri, EndpointName);
        proxy.GetVersionUpdateV2Completed += new EventHandler<GetVersionUpdateV2CompletedEventArgs>(this.proxy_GetAppUpdateCompleted);
        proxy.FileId = String.Empty;
        proxy.ClientInfo = cl;
        proxy.LastSavedUpdateVersion = lastDownloadedVersion;
        proxy.InfoOnly = onlyInfo;
        // The sourceKey argument goes out with the call; the completion handler reads e.UserState
        // as a string and treats it as the source key.
        proxy.GetVersionUpdateV2Async(cl, onlyInfo, lastDownloadedVersion, cultureName, sourceKey);

        // Registers the proxy only after the call has started, so a call that throws on start
        // never shows up as executing.
        _proxies[proxy] = cl;

        OnAsyncOperationCountChanged();
        return UpdateReceivingResultEnum.Ok;
      }
      catch (Exception ex) {
        LastErrorMessage = ex.Message;
        CloseCommunication(proxy);
        return UpdateReceivingResultEnum.ServiceUnavailable;
      }
    }

    /// <summary>
    /// Same flow as GetUpdateAsync, but keyed on appId plus fileGroupId, so different file groups
    /// of the same app can run side by side. The result arrives through
    /// FileGroupReceivingCompleted.
    /// </summary>
    public UpdateReceivingResultEnum GetFilesGroupAsync(ClientUpdateInfo cl, bool onlyInfo, DateTime utcLastUpdate, string fileGroupId, string sourceKey = "") {
      if (IsExecuting(cl.AppId, fileGroupId)) {
        LastErrorMessage = _localizer.GetMsg("NowSearching");
        return UpdateReceivingResultEnum.SameExecuting;
      }
      LastErrorMessage = string.Empty;
      AppUpdateProvider_V2Client proxy = null;
      try {
        proxy = UpdateProviderClientFactory(ServiceUri, EndpointName);
        proxy.GetFileGroupUpdateV2Completed += new EventHandler<GetFileGroupUpdateV2CompletedEventArgs>(this.proxy_GetFileGroupUpdateCompleted);
        // FileId is the second half of the key that IsExecuting compares; the completion handler
        // also uses it as the save folder and as the id in the result.
        proxy.FileId = fileGroupId;
        proxy.ClientInfo = cl;
        proxy.InfoOnly = onlyInfo;
        proxy.GetFileGroupUpdateV2Async(cl, onlyInfo, utcLastUpdate, fileGroupId, sourceKey);

        _proxies[proxy] = cl;

        OnAsyncOperationCountChanged();
        return UpdateReceivingResultEnum.Ok;
      }
      catch (Exception ex) {
        LastErrorMessage = ex.Message;
        CloseCommunication(proxy);
        return UpdateReceivingResultEnum.ServiceUnavailable;
      }
    }

    /// <summary>
    /// Has no duplicate check, so several tariff requests may run at once. The result arrives
    /// through GetTariffModuleVersionInfoReceivingCompleted.
    /// </summary>
    public UpdateReceivingResultEnum GetTariffModuleVersionInfoAsync(ClientUpdateInfo cl, string cultureName = null, string sourceKey = "") {
      LastErrorMessage = string.Empty;
      AppUpdateProvider_V2Client proxy = null;
      try {
        proxy = UpdateProviderClientFactory(ServiceUri, EndpointName);
        proxy.GetTariffModuleVersionInfoCompleted += new EventHandler<GetTariffModuleVersionInfoCompletedEventArgs>(this.proxy_GetTariffModuleVersionInfoCompleted);
        proxy.FileId = String.Empty;
        proxy.ClientInfo = cl;
        proxy.GetTariffModuleVersionInfoAsync(cultureName, sourceKey);

        _proxies[proxy] = cl;

        OnAsyncOperationCountChanged();
        return UpdateReceivingResultEnum.Ok;
      }
      catch (Exception ex) {
        LastErrorMessage = ex.Message;
        CloseCommunication(proxy);
        return UpdateReceivingResultEnum.ServiceUnavailable;
      }
    }

    /// <summary>
    /// Blocking version of GetUpdateAsync that returns the result object directly. It uses the same
    /// duplicate check, status mapping and exception mapping as the asynchronous path, with an
    /// empty source key.
    /// </summary>
    public UpdateReceivingResultEventArgs GetUpdate(ClientUpdateInfo cl, bool onlyInfo, Version lastDownloadedVersion = null, string cultureName = null) {
      if (IsExecuting(cl.AppId)) {
        LastErrorMessage = _localizer.GetMsg("NowSearching");
        return new UpdateReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.SameExecuting, null, cl, lastDownloadedVersion);
      }
      LastErrorMessage = string.Empty;
      try {
        // The proxy properties are set because GetUpdateReceivingResult reads the client info, the
        // last saved version and the info-only flag back from the proxy.
        AppUpdateProvider_V2Client proxy = UpdateProviderClientFactory(ServiceUri, EndpointName);
        proxy.FileId = String.Empty;
        proxy.ClientInfo = cl;
        proxy.LastSavedUpdateVersion = lastDownloadedVersion;
        proxy.InfoOnly = onlyInfo;
        AppUpdatePackageV2 upd = proxy.GetVersionUpdateV2(cl, onlyInfo, lastDownloadedVersion, cultureName);
        return GetUpdateReceivingResult(String.Empty, proxy, upd);
      }
      catch (Exception ex) {
        return GetUpdateException(ex, String.Empty, cl, lastDownloadedVersion);
      }
    }

    /// <summary>
    /// Blocking file-group request that returns the result object directly. Its status and
    /// exception mapping repeats the one in proxy_GetFileGroupUpdateCompleted, using the onlyInfo
    /// argument in place of proxy.InfoOnly.
    /// </summary>
    public FilesGroupReceivingResultEventArgs GetFilesGroup(ClientUpdateInfo cl,
                                                            bool onlyInfo,
                                                            DateTime utcLastUpdate,
                                                            string fileGroupId,
                                                            out DateTime filesDate) {
      filesDate = DateTime.MinValue;
      if (IsExecuting(cl.AppId, fileGroupId)) {
        return
          new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.SameExecuting, null, fileGroupId, cl) {
            ErrorMessage = _localizer.GetMsg("NowSearching")
          };
      }
      FilesGroupReceivingResultEventArgs arg;
      try {
        // The proxy is built and called inline, without a stored reference.
        FileUpdatePackageV2 upd = UpdateProviderClientFactory(ServiceUri, EndpointName)
          .GetFileGroupUpdateV2(cl,
                                onlyInfo,
                                utcLastUpdate,
                                fileGroupId);

        // A null package is treated as if the service were unavailable.
        if (upd == null) {
          arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ServiceUnavailable, null, fileGroupId, cl);
        }
        else {
          // UpToDate still returns the FileData that came with the reply, together with an Ok
          // result.
          if (upd.UpdateStatus == FilesUpdateStatus.UpToDate) {
            arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.Ok, upd.FileData, fileGroupId, cl);
          }
          else {
            // NewData is only acceptable for an info-only request. When file contents were
            // requested, this status yields the localized "GeneratingErr" message.
            if (upd.UpdateStatus == FilesUpdateStatus.NewData) {
              if (onlyInfo) {
                arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.Ok, upd.FileData, fileGroupId, cl);
              }
              else {
                arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, fileGroupId, cl) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
              }
            }
            else {
              // Only NewVersion writes anything to disk. A failed write becomes SavingError with
              // the exception text, and no file data is returned.
              if (upd.UpdateStatus == FilesUpdateStatus.NewVersion) {
                try {
                  SaveFile(cl.AppId, fileGroupId, upd.FileData);
                  arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.Ok, upd.FileData, fileGroupId, cl);
                }
                catch (Exception ex) {
                  arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.SavingError, null, fileGroupId, cl) {
                    ErrorMessage = ex.Message
                  };
                }

              }
              else {
                arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, fileGroupId, cl) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
              }
            }
          }
        }
      }
      catch (FaultException<string> fltEx) {
        // FaultException<string> derives from FaultException, which derives from
        // CommunicationException, so the catch clauses have to run from the most specific type
        // down; a typed string fault means the service rejected the parameters.
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInParameters, null, fileGroupId, cl) { ErrorMessage = fltEx.Message };
      }
      catch (FaultException fltEx) {
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, fileGroupId, cl) { ErrorMessage = fltEx.Message };
      }
      catch (TargetInvocationException tiEx) {
        // Reflection-based calls wrap the real error, so the inner message is reported when there
        // is one.
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, fileGroupId, cl) { ErrorMessage = (tiEx.InnerException != null) ? tiEx.InnerException.Message : tiEx.Message };
      }
      catch (CommunicationException comEx) {
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, fileGroupId, cl) { ErrorMessage = comEx.Message };
      }
      catch (TimeoutException tieEx) {
        // A timeout is reported as a communication error, the same as the two cases above.
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, fileGroupId, cl) { ErrorMessage = tieEx.Message };
      }
      catch (Exception ex) {
        // Anything not matched above, such as an error inside the status handling, becomes
        // ErrorInnerException.
        arg = new FilesGroupReceivingResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, fileGroupId, cl) { ErrorMessage = ex.Message };
      }
      return arg;
    }

    /// <summary>
    /// Blocking tariff-module query with the same exception mapping as GetFilesGroup. A null reply
    /// becomes ServiceUnavailable; anything else is returned with Ok.
    /// </summary>
    public GetTariffModuleVersionInfoResultEventArgs GetTariffModuleVersionInfo(ClientUpdateInfo cl, string cultureName = null) {
      GetTariffModuleVersionInfoResultEventArgs arg;
      try {
        TariffModuleInfo upd = UpdateProviderClientFactory(ServiceUri, EndpointName)
          .GetTariffModuleVersionInfo(cultureName);

        if (upd == null) {
          arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ServiceUnavailable, null, cl);
        }
        else {
          arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.Ok, upd, cl);
        }
      }
      catch (FaultException<string> fltEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInParameters, null, cl) { ErrorMessage = fltEx.Message };
      }
      catch (FaultException fltEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, cl) { ErrorMessage = fltEx.Message };
      }
      catch (TargetInvocationException tiEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, cl) { ErrorMessage = (tiEx.InnerException != null) ? tiEx.InnerException.Message : tiEx.Message };
      }
      catch (CommunicationException comEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, cl) { ErrorMessage = comEx.Message };
      }
      catch (TimeoutException tieEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorCommunication, null, cl) { ErrorMessage = tieEx.Message };
      }
      catch (Exception ex) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(String.Empty, UpdateReceivingResultEnum.ErrorInnerException, null, cl) { ErrorMessage = ex.Message };
      }
      return arg;
    }

    /// <summary>
    /// Completion handler for GetUpdateAsync. It works out a result, removes the proxy, raises the
    /// count event if needed, closes the channel and then raises UpdateReceivingCompleted. Because
    /// of that order, subscribers already see the request as finished and can start a new one for
    /// the same app.
    /// </summary>
    private void proxy_GetAppUpdateCompleted(object sender, GetVersionUpdateV2CompletedEventArgs e) {
      if (_exit) {
        return;
      }
      // sender is the proxy that raised the event, so the per-request state stored on it is
      // available here.
      string sourceKey = (string)e.UserState;
      AppUpdateProvider_V2Client proxy = sender as AppUpdateProvider_V2Client;
      UpdateReceivingResultEventArgs arg;
      try {
        // Throwing the asynchronous error sends it through the same catch mapping as a synchronous
        // failure.
        if (e.Error != null) {
          throw e.Error;
        }
        // Either a cancellation reported by the call or a Canceled flag set by CancelAsync
        // produces a Cancelled result, even when data came back.
        if (e.Cancelled || proxy.Canceled) {
          arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Cancelled, null, proxy.ClientInfo, proxy.LastSavedUpdateVersion);
        }
        else {
          // A channel that is no longer open is treated as ServiceUnavailable, without looking at
          // the reply.
          if (proxy.State != CommunicationState.Opened) {
            arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ServiceUnavailable, null, proxy.ClientInfo, proxy.LastSavedUpdateVersion);
          }
          else {
            arg = GetUpdateReceivingResult(sourceKey, proxy, e.Result);
          }
        }
      }
      catch (Exception ex) {
        // GetUpdateException prefers the inner exception's message for every exception type.
        arg = GetUpdateException(ex, sourceKey, proxy.ClientInfo, proxy.LastSavedUpdateVersion);
      }

      // Removed before the events are raised, so IsExecuting is already false inside the
      // subscribers.
      _proxies.TryRemove(proxy, out _);
      // Cancelled proxies were already counted down when CancelAsync raised this event.
      if (proxy.Canceled == false) {
        OnAsyncOperationCountChanged();
      }
      // Closes the channel without waiting, whatever the outcome.
      CloseCommunication(proxy);
      if (arg != null) {
        OnUpdateReceivingCompleted(arg);
      }
    }

    /// <summary>
    /// Completion handler for GetFilesGroupAsync. It applies the same status and exception mapping
    /// as GetFilesGroup, using the settings stored on the proxy, and then follows the same cleanup
    /// order as proxy_GetAppUpdateCompleted.
    /// </summary>
    private void proxy_GetFileGroupUpdateCompleted(object sender, GetFileGroupUpdateV2CompletedEventArgs e) {
      if (_exit) {
        return;
      }
      string sourceKey = (string)e.UserState;
      AppUpdateProvider_V2Client proxy = sender as AppUpdateProvider_V2Client;
      FilesGroupReceivingResultEventArgs arg;
      try {
        if (e.Error != null) {
          throw e.Error;
        }
        if (e.Cancelled || proxy.Canceled) {
          arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Cancelled, null, proxy.FileId, proxy.ClientInfo);
        }
        else {
          if (proxy.State != CommunicationState.Opened) {
            arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ServiceUnavailable, null, proxy.FileId, proxy.ClientInfo);
          }
          else {
            // A null reply is reported as ServiceUnavailable, the same as a closed channel.
            if (e.Result == null) {
              arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ServiceUnavailable, null, proxy.FileId, proxy.ClientInfo);
            }
            else {
              if (e.Result.UpdateStatus == FilesUpdateStatus.UpToDate) {
                arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, e.Result.FileData, proxy.FileId, proxy.ClientInfo);
              }
              else {
                // proxy.InfoOnly replaces the onlyInfo argument of the blocking version: NewData
                // is an error unless only info was requested.
                if (e.Result.UpdateStatus == FilesUpdateStatus.NewData) {
                  if (proxy.InfoOnly) {
                    arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, e.Result.FileData, proxy.FileId, proxy.ClientInfo);
                  }
                  else {
                    arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
                  }
                }
                else {
                  // The file is saved under the app and file id that were stored on the proxy; the
                  // write runs on the completion thread and holds the shared write lock.
                  if (e.Result.UpdateStatus == FilesUpdateStatus.NewVersion) {
                    try {
                      SaveFile(proxy.ClientInfo.AppId, proxy.FileId, e.Result.FileData);
                      arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, e.Result.FileData, proxy.FileId, proxy.ClientInfo);
                    }
                    catch (Exception ex) {
                      arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.SavingError, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = ex.Message };
                    }
                  }
                  else {
                    arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
                  }
                }
              }
            }
          }
        }
      }
      catch (FaultException<string> fltEx) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInParameters, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = fltEx.Message };
      }
      catch (FaultException fltEx) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = fltEx.Message };
      }
      catch (TargetInvocationException tiEx) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = (tiEx.InnerException != null) ? tiEx.InnerException.Message : tiEx.Message };
      }
      catch (CommunicationException comEx) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = comEx.Message };
      }
      catch (TimeoutException tieEx) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = tieEx.Message };
      }
      catch (Exception ex) {
        arg = new FilesGroupReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.FileId, proxy.ClientInfo) { ErrorMessage = ex.Message };
      }

      // Same ordering as the update handler: unregister, count event, close, then the result
      // event.
      _proxies.TryRemove(proxy, out _);
      if (proxy.Canceled == false) {
        OnAsyncOperationCountChanged();
      }
      CloseCommunication(proxy);
      if (arg != null) {
        OnRatesReceivingCompleted(arg);
      }
    }

    /// <summary>
    /// Completion handler for GetTariffModuleVersionInfoAsync. It uses the same cancel,
    /// closed-channel and exception mapping as the other handlers and raises
    /// GetTariffModuleVersionInfoReceivingCompleted last.
    /// </summary>
    private void proxy_GetTariffModuleVersionInfoCompleted(object sender, GetTariffModuleVersionInfoCompletedEventArgs e) {
      if (_exit) {
        return;
      }
      string sourceKey = (string)e.UserState;
      AppUpdateProvider_V2Client proxy = sender as AppUpdateProvider_V2Client;
      GetTariffModuleVersionInfoResultEventArgs arg;
      try {
        if (e.Error != null) {
          throw e.Error;
        }
        if (e.Cancelled || proxy.Canceled) {
          arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.Cancelled, null, proxy.ClientInfo);
        }
        else {
          if (proxy.State != CommunicationState.Opened) {
            arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ServiceUnavailable, null, proxy.ClientInfo);
          }
          else {
            // A null reply is reported as ServiceUnavailable; any other reply is passed on
            // unchanged with Ok.
            if (e.Result == null) {
              arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ServiceUnavailable, null, proxy.ClientInfo);
            }
            else {
              arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, e.Result, proxy.ClientInfo);
            }
          }
        }
      }
      catch (FaultException<string> fltEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInParameters, null, proxy.ClientInfo) { ErrorMessage = fltEx.Message };
      }
      catch (FaultException fltEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.ClientInfo) { ErrorMessage = fltEx.Message };
      }
      catch (TargetInvocationException tiEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.ClientInfo) { ErrorMessage = (tiEx.InnerException != null) ? tiEx.InnerException.Message : tiEx.Message };
      }
      catch (CommunicationException comEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.ClientInfo) { ErrorMessage = comEx.Message };
      }
      catch (TimeoutException tieEx) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorCommunication, null, proxy.ClientInfo) { ErrorMessage = tieEx.Message };
      }
      catch (Exception ex) {
        arg = new GetTariffModuleVersionInfoResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, proxy.ClientInfo) { ErrorMessage = ex.Message };
      }

      // Same ordering as the other two handlers: unregister, count event, close, then the result
      // event.
      _proxies.TryRemove(proxy, out _);
      if (proxy.Canceled == false) {
        OnAsyncOperationCountChanged();
      }
      CloseCommunication(proxy);
      if (arg != null) {
        OnGetTariffModuleVersionInfoReceivingCompleted(arg);
      }
    }

    /// <summary>
    /// Turns an update package into a result, for both the blocking and the asynchronous paths. The
    /// client info, the last saved version and the info-only flag are read from the proxy, which is
    /// why both callers set them before the call.
    /// </summary>
    private UpdateReceivingResultEventArgs GetUpdateReceivingResult(string sourceKey, AppUpdateProvider_V2Client proxy, AppUpdatePackageV2 upd) {
      UpdateReceivingResultEventArgs arg;
      Version lastDownloadedVersion = proxy.LastSavedUpdateVersion;
      ClientUpdateInfo cl = proxy.ClientInfo;
      // A missing package is ErrorRequiredDataNotFound here, whereas the file-group and tariff
      // paths report a null reply as ServiceUnavailable.
      if (upd == null) {
        return new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorRequiredDataNotFound, null, cl, lastDownloadedVersion);
      }
      // Up to date: the installed version's metadata is copied from LatestVersion with Files left
      // null, because nothing was downloaded.
      if (upd.UpdateStatus == AppUpdateStatus.UpToDate) {
        AppUpdateInfo info1 = new AppUpdateInfo {
          AppId = upd.LatestVersion.AppId,
          AppVersion = upd.LatestVersion.AppVersion,
          DateCreated = upd.LatestVersion.DateCreated,
          Description = upd.LatestVersion.Description,
          InstallationType = upd.LatestVersion.InstallationType,
          StartupFile = upd.LatestVersion.StartupFile,
          StartupFileParams = upd.LatestVersion.StartupFileParams,
          AdminRequired = upd.LatestVersion.AdminRequired,
          Tag = upd.LatestVersion.Tag,
          Size = upd.LatestVersion.Size,
          Files = null
        };
        arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, info1, cl, lastDownloadedVersion);
      }
      else {
        // NewVersion is only answered with metadata. Files is an empty list, and a full download
        // under this status counts as a server-side generation error.
        if (upd.UpdateStatus == AppUpdateStatus.NewVersion) {
          if (proxy.InfoOnly) {
            AppUpdateInfo app = new AppUpdateInfo {
              AppId = upd.AvailableVersion.AppId,
              AppVersion = upd.AvailableVersion.AppVersion,
              DateCreated = upd.AvailableVersion.DateCreated,
              Description = upd.AvailableVersion.Description,
              InstallationType = upd.AvailableVersion.InstallationType,
              StartupFile = upd.AvailableVersion.StartupFile,
              StartupFileParams = upd.AvailableVersion.StartupFileParams,
              AdminRequired = upd.AvailableVersion.AdminRequired,
              Tag = upd.AvailableVersion.Tag,
              Size = upd.AvailableVersion.Size,
              Files = new List<string>()
            };
            arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, app, cl, lastDownloadedVersion);
          }
          else {
            arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, cl, lastDownloadedVersion) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
          }
        }
        else {
          // AppVersionIsLow is passed on as CurrentCodeVersionIsLow, with its own localized
          // message.
          if (upd.UpdateStatus == AppUpdateStatus.AppVersionIsLow) {
            arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.CurrentCodeVersionIsLow, null, cl, lastDownloadedVersion) {
              ErrorMessage = _localizer.GetMsg("CurrentCodeVersionIsLow")
            };
          }
          else {
            // AppVersionIsEqual is the status that carries downloadable files: they are written to
            // disk and the returned info lists the saved paths.
            if (upd.UpdateStatus == AppUpdateStatus.AppVersionIsEqual) {
              try {
                AppUpdateInfo info;
                SaveUpdate(upd.AvailableVersion, out info);
                arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.Ok, info, cl, lastDownloadedVersion);
                return arg;
              }
              catch (Exception ex) {
                arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.SavingError, null, cl, lastDownloadedVersion) { ErrorMessage = ex.Message };
              }
            }
            else {
              arg = new UpdateReceivingResultEventArgs(sourceKey, UpdateReceivingResultEnum.ErrorInnerException, null, cl, lastDownloadedVersion) { ErrorMessage = _localizer.GetMsg("GeneratingErr") };
            }
          }
        }
      }
      return arg;
    }

    /// <summary>
    /// Maps an exception to a result code, using the same type order as the file-group catch
    /// blocks. ErrorInnerException is the fallback for types not listed.
    /// </summary>
    private UpdateReceivingResultEventArgs GetUpdateException(Exception ex, string sourceKey, ClientUpdateInfo cl, Version lastDownloadedVersion) {
      UpdateReceivingResultEnum res = UpdateReceivingResultEnum.ErrorInnerException;
      // Unlike the file-group paths, the inner message is used for any exception that has one, not
      // only for TargetInvocationException.
      string msg = (ex.InnerException != null) ? ex.InnerException.Message : ex.Message;
      // The generic fault is tested before its base FaultException; a plain FaultException keeps
      // ErrorInnerException.
      if (ex is FaultException<string>) {
        res = UpdateReceivingResultEnum.ErrorInParameters;
      }
      else {
        if (ex is FaultException) {
          res = UpdateReceivingResultEnum.ErrorInnerException;
        }
        else {
          // Every check on this line is an is-test, so subclasses match as well; this line is only
          // reached for types that are not FaultException.
          if (ex is TargetInvocationException || ex is CommunicationException || ex is TimeoutException) {
            res = UpdateReceivingResultEnum.ErrorCommunication;
          }
        }
      }
      return new UpdateReceivingResultEventArgs(sourceKey, res, null, cl, lastDownloadedVersion) { ErrorMessage = msg };
    }

    /// <summary>
    /// Writes every file of a package into
    /// &lt;RootDownloadUpdateFolder&gt;\&lt;AppId&gt;\Ver_&lt;AppVersion&gt; together with an info
    /// file, and returns through info the metadata with the saved paths. The whole save runs under
    /// the static write lock, so it cannot overlap another save or a GetSavedFileInfo read.
    /// </summary>
    private void SaveUpdate(AppUpdate update, out AppUpdateInfo info) {
      _rwLock.EnterWriteLock();
      // Starts empty so that the cleanup below can run even when the folder path was never
      // computed; Directory.Exists returns false for an empty string.
      string updVersionDir = String.Empty;
      try {
        info = new AppUpdateInfo {
          AppId = update.AppId,
          AppVersion = update.AppVersion,
          DateCreated = update.DateCreated,
          Description = update.Description,
          InstallationType = update.InstallationType,
          StartupFile = update.StartupFile,
          StartupFileParams = update.StartupFileParams,
          AdminRequired = update.AdminRequired,
          Size = update.Size,
          Tag = update.Tag,
          Files = new List<string>(update.Files.Length)
        };
        // For example, root C:\dl, AppId "App1" and version 1.2 give C:\dl\App1\Ver_1.2. An AppId
        // or version string that leads outside the root throws before anything is deleted.
        updVersionDir = EnsureInsideFolder(_installer.RootDownloadUpdateFolder, Path.Combine(_installer.RootDownloadUpdateFolder, update.AppId, "Ver_" + update.AppVersion));
        // Deleting an existing folder for the same version first means files from an earlier
        // download of that version cannot mix with the new ones.
        if (Directory.Exists(updVersionDir)) {
          Directory.Delete(updVersionDir, true);
        }
        Directory.CreateDirectory(updVersionDir);
        foreach (FileData fileData in update.Files) {
          // Each file name comes from the server, so it is checked as well; a name such as
          // "..\x.dll" makes the save throw.
          string newFile = EnsureInsideFolder(updVersionDir, Path.Combine(updVersionDir, fileData.Name));
          File.WriteAllBytes(newFile, fileData.Data);
          info.Files.Add(newFile);
        }
        // The metadata is written after all files, so an info file is only present when every file
        // was written.
        info.SaveXDocument(true, Path.Combine(updVersionDir, "AppUpdateInfo.dat"));
      }
      catch {
        // On any failure the partly written version folder is deleted, so no incomplete package is
        // left. Errors during that cleanup are ignored so they cannot hide the original one.
        try {
          if (Directory.Exists(updVersionDir)) {
            Directory.Delete(updVersionDir, true);
          }
        }
        catch {
          //ignore
        }
        // A bare throw rethrows the original exception with its stack, which callers turn into
        // SavingError.
        throw;
      }
      finally {
        _rwLock.ExitWriteLock();
      }
    }

    /// <summary>
    /// Closes a channel without blocking the caller. Only Opened or Opening channels are touched;
    /// Created, Faulted or Closed ones are left as they are.
    /// </summary>
    private void CloseCommunication(ICommunicationObject communication) {
      if (communication != null) {
        if (communication.State == CommunicationState.Opened || communication.State == CommunicationState.Opening) {
          try {
            // The channel is passed as the async state, so the callback can finish the close, or
            // abort when EndClose fails.
            communication.BeginClose(
              p => {
                try {
                  (p.AsyncState as ICommunicationObject).EndClose(p);
                } catch {
                  (p.AsyncState as ICommunicationObject).Abort();
                }
              },
              communication);
          } catch (Exception) {
            // If BeginClose itself throws, the channel is torn down with Abort instead.
            communication.Abort();
          }
        }
      }
    }

    /// <summary>
    /// Reports the first saved file of a file group under the read lock. It returns null when
    /// nothing is saved or when any error occurs. With infoOnly left true, only the timestamp is
    /// filled in and the path stays null.
    /// </summary>
    public FileUpdateInfo GetSavedFileInfo(string appId, string fileId, bool infoOnly = true) {
      FileUpdateInfo info = null;
      _rwLock.EnterReadLock();
      try {
        // The folder is looked up without upper-casing appId, so callers have to pass the id in
        // the same case as the saved folder.
        var fileInfo = GetFileLastSavedRates(appId, fileId);
        if (fileInfo != null) {
          LastErrorMessage = null;
          string msg = null;
          string filePath = null;
          // The full path is only given out when the caller asks for more than info.
          if (infoOnly == false) {
            filePath = fileInfo.FullName;
          }
          info = new FileUpdateInfo(fileInfo.LastWriteTime, true, fileId, filePath) { ErrorMessage = msg };
        }
      }
      catch {
        //nothing
      }
      finally {
        _rwLock.ExitReadLock();
      }
      return info;
    }

    /// <summary>
    /// A proxy counts as executing when it has not been cancelled and both the app id and the file
    /// id match. The default empty file id is the one update and tariff requests store, so those
    /// kinds of request share one key per app.
    /// </summary>
    private bool IsExecuting(string appId, string fileId = "") {
      return _proxies.Any(p => p.Key.Canceled == false && p.Value.AppId == appId && p.Key.FileId == fileId);
    }

    /// <summary>
    /// Looks in &lt;RootDownloadFilesFolder&gt;\&lt;appId&gt;\&lt;fileId&gt; and returns the first
    /// entry Directory.GetFiles gives back, or null when the folder is missing or empty.
    /// </summary>
    private FileInfo GetFileLastSavedRates(string appId, string fileId) {
      FileInfo fi = null;
      string filifdir = Path.Combine(_installer.RootDownloadFilesFolder, appId, fileId);
      if (Directory.Exists(filifdir)) {
        string[] filis = Directory.GetFiles(filifdir);
        if (filis.Length > 0) {
          fi = new FileInfo(filis[0]);
        }
      }
      return fi;
    }

    /// <summary>
    /// Writes one file of a group to
    /// &lt;RootDownloadFilesFolder&gt;\&lt;APPID&gt;\&lt;fileId&gt;\&lt;name&gt; under the static
    /// write lock and stamps it with the server's modification time.
    /// </summary>
    private void SaveFile(string appId, string fileId, FileData fileData) {
      _rwLock.EnterWriteLock();
      try {
        // appId is upper-cased, so "app1" and "APP1" share one folder. The resolved folder has to
        // stay inside the download root.
        string dir = EnsureInsideFolder(_installer.RootDownloadFilesFolder, Path.Combine(_installer.RootDownloadFilesFolder, appId.ToUpperInvariant(), fileId));
        if (Directory.Exists(dir) == false) {
          Directory.CreateDirectory(dir);
        }
        string filePath = EnsureInsideFolder(dir, Path.Combine(dir, fileData.Name));
        // An older file with the same name is removed first. Files with other names already in the
        // folder are kept.
        if (File.Exists(filePath)) {
          File.Delete(filePath);
        }
        File.WriteAllBytes(filePath, fileData.Data);
        // The modification time is treated as UTC; GetSavedFileInfo later reports it back through
        // FileInfo.LastWriteTime in local time.
        File.SetLastWriteTimeUtc(filePath, fileData.Modified);
      }
      finally {
        _rwLock.ExitWriteLock();
      }
    }

    /// <summary>
    /// Static, so every instance in the process shares this one lock. ReaderWriterLockSlim is
    /// non-recursive by default, and none of the locked methods here call one another.
    /// </summary>
    private static readonly ReaderWriterLockSlim _rwLock = new ReaderWriterLockSlim();

    /// <summary>
    /// Throws IOException unless path resolves to somewhere under baseFolder. It returns the
    /// original path unchanged, not the normalized one.
    /// </summary>
    private static string EnsureInsideFolder(string baseFolder, string path) {
      // An empty base folder means the current directory.
      string root = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
      // The trailing separator keeps a sibling such as C:\dl2 from passing as inside C:\dl. One
      // side effect is that the base folder itself, C:\dl, does not pass.
      if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)) {
        root += Path.DirectorySeparatorChar;
      }
      string full = Path.GetFullPath(path);
      // Both sides are full paths, so ".." segments have already been resolved. For example,
      // C:\dl\..\x becomes C:\x and is rejected. The comparison ignores case.
      if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase)) {
        throw new IOException("Path is outside of the download folder: " + path);
      }
      return path;
    }

    /// <summary>
    /// Result of an application update request. Everything except ErrorMessage is fixed at
    /// construction; ErrorMessage is set afterwards with an object initializer.
    /// </summary>
    public class UpdateReceivingResultEventArgs : EventArgs {

      public UpdateReceivingResultEventArgs(string sourceKey, UpdateReceivingResultEnum result, AppUpdateInfo appUpdateInfo, ClientUpdateInfo clientInfo, Version lastSavedUpdateVersion) {
        Result = result;
        SourceKey = sourceKey;
        AppUpdateInfo = appUpdateInfo;
        ClientInfo = clientInfo;
        LastSavedUpdateVersion = lastSavedUpdateVersion;
      }

      public UpdateReceivingResultEnum Result { get; }
      public string SourceKey { get; }
      public AppUpdateInfo AppUpdateInfo { get; }
      public ClientUpdateInfo ClientInfo { get; }
      public Version LastSavedUpdateVersion { get; }
      public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Result of a file-group request. File holds the received data only for Ok results and is null
    /// for every error result.
    /// </summary>
    public class FilesGroupReceivingResultEventArgs : EventArgs {
      private string _sourceKey;
      private UpdateReceivingResultEnum _result;
      private FileData _file;
      private string _fileId;
      private ClientUpdateInfo _clientInfo;

      public FilesGroupReceivingResultEventArgs(string sourceKey, UpdateReceivingResultEnum result, FileData file, string fileId, ClientUpdateInfo clientInfo) {
        _sourceKey = sourceKey;
        _result = result;
        _file = file;
        _fileId = fileId;
        _clientInfo = clientInfo;
      }

      public UpdateReceivingResultEnum Result { get { return _result; } }
      public string SourceKey { get { return _sourceKey; } }
      public ClientUpdateInfo ClientInfo { get { return _clientInfo; } }
      public string FileId { get { return _fileId; } }
      public FileData File { get { return _file; } }
      public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Result of a tariff-module query. TariffModuleInfo is null unless Result is Ok.
    /// </summary>
    public class GetTariffModuleVersionInfoResultEventArgs : EventArgs {

      public GetTariffModuleVersionInfoResultEventArgs(string sourceKey, UpdateReceivingResultEnum result, TariffModuleInfo moduleInfo, ClientUpdateInfo clientInfo) {
        Result = result;
        SourceKey = sourceKey;
        ClientInfo = clientInfo;
        TariffModuleInfo = moduleInfo;
      }

      public UpdateReceivingResultEnum Result { get; }
      public string SourceKey { get; }
      public ClientUpdateInfo ClientInfo { get; }
      public TariffModuleInfo TariffModuleInfo { get; }
      public string ErrorMessage { get; set; }
    }
  }

}
