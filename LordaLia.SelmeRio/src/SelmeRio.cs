/*
 * Starts the desktop application as a single instance per user and drives its whole life cycle.
 * Main first looks for another running process with the same executable name owned by the same
 * user; if it finds one, it forwards the command-line arguments to it and quits. Otherwise
 * MainImpl sets up WinForms, parses the arguments through StartupArgs, checks the installation,
 * and may offer and install a saved update. RunApp then shows a splash on its own thread and runs
 * the main form on this one. When the main form's loop ends, MainImpl may install a pending
 * update, releases the message box hook and the log, and restarts if asked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using Owl.Windows.Forms;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Threading;
using System.Text.RegularExpressions;
using System.Security.Principal;

namespace LordaLia.SelmeRio
{
    static class Program
    {
        /// <summary>
        /// Read after the update dialog closes. It starts as No, so the update is installed only if
        /// something sets it to OK while that dialog runs.
        /// </summary>
        internal static DialogResult ExternalDialogResult = DialogResult.No;

        [STAThread]
        static void Main(string[] args)
        {
            Thread.CurrentThread.Name = "SelmeRioUIThread";

            // Any failure while listing processes or reading their owners is swallowed, and
            // startup goes on as if no other instance were running.
            try
            {
                var curUserName = WindowsIdentity.GetCurrent().Name;
                var procCurName = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
                var procCurId = Process.GetCurrentProcess().Id;

                foreach (var p in Process.GetProcessesByName(procCurName))
                {
                    // Skips this process and any process whose start environment already holds the
                    // Exit variable that MainImpl sets just before it ends.
                    if (p.Id != procCurId && !p.StartInfo.EnvironmentVariables.ContainsKey("Exit"))
                    {
                        var pi = Owl.OwlHelpers.ProcessUtils.GetProcessOwnerDomainAndUserNames(p.Id);

                        if (curUserName == pi.Item2 || curUserName == pi.Item1 + "\\" + pi.Item2)
                        {
                            var endArgs = string.Empty;

                            // Each argument is followed by '*'. For example, -f and C:\a.rwc
                            // become "-f*C:\a.rwc*", and no arguments send an empty string.
                            foreach (var arg in args)
                                endArgs += arg + "*";

                            Owl.OwlHelpers.ProcessUtils.SendText(p, endArgs);

                            // Only the first matching instance gets the arguments; this process
                            // then ends without loading any UI.
                            return;
                        }
                    }
                }
            }
            catch { }

            // Restarting here returns before MainImpl, so no UI is loaded in a process that is
            // about to be replaced.
            if (AppConfigurator.RestartNeeded)
            {
                Application.Restart();
                return;
            }

            MainImpl(args);  /* Для того, чтобы к моменту загрузки сборки SelmeRio тут ничего не было*/
        }

        /// <summary>
        /// NoInlining keeps MainImpl a separate method, so the types it uses are resolved only when
        /// it is first compiled, after the instance and restart checks in Main.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void MainImpl(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Under Mono every WindowsFormsSynchronizationContext posts through one control, made
            // on the thread that first needs one: make it here before the splash thread does, so
            // that awaits and posts come back to this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());

            // If the application core fails to start, the process exits before any form or message
            // box hook exists.
            if (!App.StartApp())
            {
                Application.Exit();
                return;
            }

            MessageBoxManager.CultureName = App.AppCnf.CurrentUICulture.Name;
            // Registered once here and released by Unregister near the end of MainImpl, which
            // every path out of the try block reaches.
            MessageBoxManager.Register();

            try
            {
                if (App.StartupArgs.SetArgs(args))
                {
                    // FirstOrDefault on this struct list yields default(StartupArg) when the
                    // switch is absent. Its IsNotEmpty is false, so test mode stays off.
                    if (App.StartupArgs.Args.FirstOrDefault(p => p.ParamName == "TARIFFTEST").IsNotEmpty)
                        App.AppCnf.TestModeEnabled = true;

                    // If this check fails, the run-installer error is shown and the app is not
                    // run.
                    if (LordaLia.SelmeRio.Common.Helper.AppInstallVerifier.Verify(LordaLia.SelmeRio.Common.Helper.AppInstallVerifier.MapBackgroundImageEnum.AnyImage, out _))
                    {
                        // The update offer appears only when both settings allow it and a saved
                        // update exists. Every other branch goes straight to RunApp.
                        if (App.AppCnf.UpdateNotifyAfterAppStart && App.AppCnf.UpdateAppAllowed)
                        {
                            var info = App.MngSrv.AppUpdater.FindSavedAllowableUpdate();

                            if (info != null)
                            {
                                // Cleared so that RunApp, seeing null, starts a new splash thread
                                // after the update dialog.
                                App.SplashCloseAction = null;

                                Application.Run(new fAppUpdate(info)
                                {
                                    TopMost = true
                                });

                                if (ExternalDialogResult == DialogResult.OK)
                                {
                                    var r = App.MngSrv.AppUpdater.InstallUpdate(info, out var msg);

                                    // The app still runs if the install failed, or if a Copy or
                                    // AdminCopy install has no StartupFile. After a successful
                                    // install that has a startup file, or uses another
                                    // installation type, MainImpl falls through to shutdown
                                    // without running the main form.
                                    if (!r || ((info.InstallationType == LordaLia.Update.Client.InstallationType.Copy || info.InstallationType == LordaLia.Update.Client.InstallationType.AdminCopy) && string.IsNullOrWhiteSpace(info.StartupFile)))
                                    {
                                        ShowMessageAfterUpdate(info, r, msg);

                                        RunApp();
                                    }
                                }
                                else
                                    RunApp();
                            }
                            else
                                RunApp();
                        }
                        else
                            RunApp();
                    }
                    else
                    {
                        App.SplashCloseAction = null;

                        MessageBox.Show(LordaLia.SelmeRio.View.CodeMsg.Cl_Program_RunInstaller, LordaLia.SelmeRio.View.CodeMsg.Cl_Program_InstallErr,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    App.SplashCloseAction = null;

                    // SetArgs rejected some argument, so the usage text is shown and the app does
                    // not start.
                    MessageBox.Show(App.StartupArgs.GetHelp(), LordaLia.SelmeRio.View.CodeMsg.Cl_Program_StartupErr,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception exc)
            {
                App.SplashCloseAction = null;

                // Any exception from startup or from the main form's loop lands here, and the
                // shutdown steps below still run.
                MessageBox.Show(exc.Message + "\nStack\n" + exc.StackTrace, LordaLia.SelmeRio.View.CodeMsg.Common_ErrorFatal,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Checked after the main form's loop has ended. The same rule as above (failure, or
            // Copy/AdminCopy without StartupFile) decides whether to report and request a restart.
            if (LordaLia.SelmeRio.View.ExitManager.UpdateNeeded)
            {
                var info = App.MngSrv.AppUpdater.FindSavedAllowableUpdate();

                if (info != null)
                {
                    var r = App.MngSrv.AppUpdater.InstallUpdate(info, out var msg);

                    if (!r || ((info.InstallationType == LordaLia.Update.Client.InstallationType.Copy || info.InstallationType == LordaLia.Update.Client.InstallationType.AdminCopy) && string.IsNullOrWhiteSpace(info.StartupFile)))
                    {
                        ShowMessageAfterUpdate(info, r, msg);

                        LordaLia.SelmeRio.View.ExitManager.RestartNeeded = true;
                    }
                }
            }

            MessageBoxManager.Unregister();

            // The end entry is written before the log is disposed; the log is not used after this.
            App.LogSave(AppLoggingEnum.ApplicationInfo, "Application", "End");
            ((IDisposable)App.Log).Dispose();

            // Sets the Exit variable that the instance search in Main looks for on other
            // processes.
            Environment.SetEnvironmentVariable("Exit", "True", EnvironmentVariableTarget.Process);

            if (LordaLia.SelmeRio.View.ExitManager.RestartNeeded)
                Application.Restart();
        }

        /// <summary>
        /// Shows a splash if none is active, then creates and runs the main form on the calling
        /// thread.
        /// </summary>
        static void RunApp()
        {
            if (App.SplashCloseAction == null)
            {
                Form frm = null;

                // The splash gets its own thread and message loop while the main form is built on
                // this thread. That thread's cultures are set from the app settings explicitly.
                Task.Factory.StartNew(() =>
                {
                    Thread.CurrentThread.CurrentUICulture = App.AppCnf.CurrentUICulture;
                    Thread.CurrentThread.CurrentCulture = App.AppCnf.CurrentUICulture;

                    var s = new fAppSplash();

                    // Published before the splash runs, so the rest of startup can close it
                    // through App.SplashCloseAction.
                    App.SplashCloseAction = s.SplashClose;

                    frm = s;

                    Application.Run(frm);
                });

                // Polls every 50 ms until the splash thread has assigned frm and the form is
                // created and visible, so the main form is built only once the splash is on
                // screen.
                while (frm == null || !frm.Created || !frm.Visible)
                {
                    Thread.Sleep(50);
                }
            }

            App.MngSrv.AppUpdater.ClearUpdateStorage();

            var f = new fMain();

            // Captured on this thread after fMain exists, so App code can post work back to the UI
            // thread.
            App.SynchUIContext = SynchronizationContext.Current;

            App.StartAppContinue();

            // The main loop is skipped only when an exit is already under way and the form is
            // already disposed.
            if (!LordaLia.SelmeRio.View.ExitManager.ExitInProcess() || !f.IsDisposed)
                Application.Run(f);
        }

        /// <summary>
        /// On failure, shows the version and the updater's message. On success, only a Copy install
        /// without StartupFile gets an information box, so a successful AdminCopy shows nothing.
        /// </summary>
        static void ShowMessageAfterUpdate(LordaLia.Update.Client.AppUpdateInfo info, bool result, string message)
        {
            if (!result)
            {
                MessageBox.Show(string.Format(LordaLia.SelmeRio.View.CodeMsg.Cl_Program_UpdateErr, info.AppVersion.ToString()) + "\r\n********************************" + "\r\n" + message,
                    LordaLia.SelmeRio.View.CodeMsg.Cl_Program_UpdateProcess, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return;
            }

            if (info.InstallationType == LordaLia.Update.Client.InstallationType.Copy && string.IsNullOrWhiteSpace(info.StartupFile))
            {
                MessageBox.Show(string.Format(LordaLia.SelmeRio.View.CodeMsg.Cl_Program_UpdateInstalled, info.AppVersion.ToString()),
                    LordaLia.SelmeRio.View.CodeMsg.Cl_Program_UpdateProcess, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>
    /// Holds the parsed command-line switches; the list is replaced only when a whole argument set
    /// parses.
    /// </summary>
    internal class StartupArgs
    {
        List<StartupArg> _args = new List<StartupArg>();

        public List<StartupArg> Args => _args;

        /// <summary>
        /// Returns true for null or empty input and leaves the list empty. Accepted are -f/-F
        /// followed by a path with extension exactly .rwc or .rwd (case-sensitive), plus /DEVTEST,
        /// /TARIFFTEST and /UPDATEREQUEST in any case. For example, {"/tarifftest", "-F",
        /// "C:\d\x.rwd"} gives TARIFFTEST and F entries.
        /// </summary>
        public bool SetArgs(string[] args)
        {
            // Cleared first, so after a failed parse Args is empty rather than holding an earlier
            // set.
            _args.Clear();

            int len = args == null ? 0 : args.Length;

            if (len == 0) return true;

            var tArg = new List<StartupArg>();

            bool result = true;

            try
            {
                for (int i = 0; i < len; i++)
                {
                    // Any argument that starts with -f or -F, such as -file, is taken as the file
                    // switch, and its value is the next argument.
                    if (Regex.IsMatch(args[i], "^-(f|F)"))
                    {
                        // If the switch is the last argument, args[i] is out of range; the
                        // exception is caught below and the parse fails.
                        i++;

                        if (Path.GetFileName(args[i]).IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
                            result = false;
                        else if (Path.GetFullPath(args[i]).IndexOfAny(Path.GetInvalidPathChars()) != -1)
                            result = false;
                        else
                        {
                            var fileExtn = Path.GetExtension(args[i]);

                            if (fileExtn != ".rwc" && fileExtn != ".rwd")
                                result = false;
                            else
                                tArg.Add(new StartupArg("F", args[i]));
                        }
                    }
                    else if (args[i].ToUpper() == "/DEVTEST")
                        tArg.Add(new StartupArg("DEVTEST", true));
                    else if (args[i].ToUpper() == "/TARIFFTEST")
                        tArg.Add(new StartupArg("TARIFFTEST", true));
                    else if (args[i].ToUpper() == "/UPDATEREQUEST")
                        tArg.Add(new StartupArg("UPDATEREQUEST", true));
                    else
                        result = false;

                    // The first bad argument stops parsing; later arguments are not examined.
                    if (!result) break;
                }
            }
            catch
            {
                result = false;
            }

            // Swapped in only when every argument parsed, so a partial list never becomes visible.
            if (result) _args = tArg;

            return result;
        }

        /// <summary>
        /// Upper-cases the name to match the stored keys; a null or blank name becomes empty and
        /// matches nothing. With no match, the result is default(StartupArg), whose fields are null
        /// and whose IsNotEmpty is false.
        /// </summary>
        public StartupArg Find(string paramName)
        {
            string pr = string.IsNullOrWhiteSpace(paramName) ? string.Empty : paramName.ToUpper();

            return _args.FirstOrDefault(p => p.ParamName == pr);
        }

        public bool IsExist(string paramName)
        {
            string pr = string.IsNullOrWhiteSpace(paramName) ? string.Empty : paramName.ToUpper();

            // Also requires IsNotEmpty, so only entries built by the constructor count.
            return _args.Any(p => p.ParamName == pr && p.IsNotEmpty);
        }

        public string GetHelp()
        {
            return "\r\nProgram startup parameters\r\n" +
                   "\t[[(-f|-F file)]]" + "\twhere\r\n" +
                   "file" + "\t-\t" + "full path to the file of saved conditions or calculation results" + "\r\n";
        }
    }

    /// <summary>
    /// Every constructed value has IsNotEmpty true, which tells a real entry apart from the default
    /// returned when a lookup finds nothing.
    /// </summary>
    internal readonly struct StartupArg
    {
        public readonly string ParamName;
        public readonly object ParamValue;
        public readonly bool IsNotEmpty;

        public StartupArg(string paramName, object paramValue)
        {
            ParamName = paramName;
            ParamValue = paramValue;
            IsNotEmpty = true;
        }
    }
}
