/*
 * Starts and stops external helper programs described by ExternalAppInfo objects. It remembers,
 * per app key, the id of the process it launched. GetInfo builds the descriptor for a known key
 * and copies in any recorded id. RunApp launches the app under a non-blocking lock, and EndApp
 * forgets the id and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Owl.OwlHelpers;

namespace LordaLia.SelmeRio.ExternalApps
{
    static class ExternalAppsManager
    {
        /// <summary>
        /// Maps an app key to the process id recorded by RunInner. GetInfo reads it back so that a
        /// fresh descriptor knows which process this class started, and EndApp removes the entry.
        /// </summary>
        public static Dictionary<string, int> _runningApps = new Dictionary<string, int>();
        public static event EventHandler TaskBegin; // task - запуск какого-либо процесса
        public static event EventHandler TaskEnd;

        private static void OnTaskBegin()
        {
            TaskBegin?.Invoke(null, EventArgs.Empty);
        }

        private static void OnTaskEnd(bool result)
        {
            TaskEnd?.Invoke(null, new TaskEndEventArg(result));
        }

        private static int _locked;

        /// <summary>
        /// Only the key "TariffProvider" yields a descriptor; any other key, and an empty or
        /// whitespace key, return null.
        /// </summary>
        public static ExternalAppInfo GetInfo(string appKey)
        {
            ExternalAppInfo result = null;
            if (!string.IsNullOrWhiteSpace(appKey))
            {
                if (appKey == "TariffProvider")
                    result = new TariffProviderInfo();
            }

            if (result != null)
            {
                int runningId;
                if (_runningApps.TryGetValue(result.AppKey, out runningId))
                {
                    result.RunningId = runningId;
                }
            }

            return result;
        }

        public static bool RunApp(ExternalAppInfo appInfo, ProcessWindowStyle wStyle, string args = "")
        {
            bool result = false;

            // Exchange sets the flag and returns its old value, so only a caller that saw 0 runs
            // the launch. A call that arrives while another launch is in progress returns false at
            // once without waiting, and the finally block releases the flag even if RunInner
            // throws.
            if ((Interlocked.Exchange(ref _locked, 1) == 0))
            {
                try
                {
                    result = RunInner(appInfo, args, wStyle);
                }
                finally
                {
                    Interlocked.Exchange(ref _locked, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// The recorded id is dropped even when nothing is running. The window is closed only if
        /// inAnyCase is set or the descriptor's process is the one this class started.
        /// </summary>
        public static void EndApp(ExternalAppInfo appInfo, bool inAnyCase = false)
        {
            if (appInfo.RunningId != 0)
            {
                _runningApps.Remove(appInfo.AppKey);
            }

            if (!appInfo.Running)
                return;

            // Closing application window
            if (inAnyCase || (appInfo.RunningId == appInfo.AppProcess.Id))
            {
                appInfo.AppProcess.CloseMainWindow();
                appInfo.AppProcess.Close();
                if (appInfo.RunningId != 0)
                {
                    appInfo.RunningId = 0;
                }
            }
        }

        private static bool RunInner(ExternalAppInfo appInfo, string arg, ProcessWindowStyle wStyle)
        {
            if (!appInfo.Installed)
                return false;

            var result = false;

            // A non-empty argument forces a new launch even when the app already runs. With no
            // argument, a running app is reused and counts as success.
            if (!appInfo.Running || !string.IsNullOrWhiteSpace(arg))
            {
                // try to start if stopped
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(appInfo.AppPath, appInfo.AppFileName), arg)
                {
                    ErrorDialog = true,
                    WindowStyle = wStyle,
                };
                try
                {
                    Process tmp = Process.Start(startInfo);
                    // The id is recorded only if the new process reports that it is responding;
                    // otherwise result stays false even though the process was started.
                    if (tmp.Responding)
                    {
                        appInfo.RunningId = tmp.Id;
                        _runningApps[appInfo.AppKey] = appInfo.RunningId;
                        result = true;
                    }
                }
                catch
                {
                    // use result = false
                }
            }
            else
            {
                result = true;
            }

            // For a hidden or minimized launch, the current application's process is passed to
            // ShowMainWindow. Otherwise, after a success, the descriptor is refreshed and the
            // external app's window is shown if a process is found.
            if ((wStyle == ProcessWindowStyle.Hidden) || (wStyle == ProcessWindowStyle.Minimized))
            {
                ProcessUtils.ShowMainWindow(System.Diagnostics.Process.GetCurrentProcess());
            }
            else
            {
                if (result)
                {
                    appInfo.Refresh();
                    var proc = appInfo.AppProcess;
                    if (proc != null)
                        ProcessUtils.ShowMainWindow(proc);
                }
            }

            return result;
        }
    }
}
