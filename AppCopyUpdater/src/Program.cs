/*
 * Runs an updater as a Windows Forms process: it reads the startup arguments, optionally switches
 * culture from the sixth argument, and checks whether the current user may install the update. If
 * allowed, it shows the main form and then restarts the target application. Otherwise it
 * relaunches itself elevated through the "runas" verb, appending "RunAsAdmin" so that a second
 * refusal ends with an error instead of another relaunch. Every error path shows a localized
 * message and still restarts the application, and each restart first schedules removal of the
 * source folder through a delayed cmd.exe command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using LordaLia.Update.Client;

namespace AppCopyUpdater
{
    static class Program
    {
        /// <summary>
        /// Shared by all message lookups; Main sets its CultureName before any message is built, so
        /// errors appear in the requested language.
        /// </summary>
        public static MsgLocalizer Localizer = new MsgLocalizer();

        /// <summary>
        /// Starts as the thread culture and is replaced only when the sixth argument parses as a
        /// culture name.
        /// </summary>
        public static CultureInfo Culture = System.Threading.Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Kopieren eines Folders einschliesslich allen Unterfolders in einen anderen Folder
        /// </summary>
        public static void CopyToFolder(this DirectoryInfo source, DirectoryInfo target, bool recursive)
        {
            if (!source.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + source.FullName);

            if (!target.Exists)
                target.Create();

            // Copy Files from source folder
            foreach (FileInfo file in source.GetFiles())
            {
                // Overwrite is enabled, so files of the same name already in the target are
                // replaced.
                file.CopyTo(Path.Combine(target.FullName, file.Name), true);
            }

            // Go recursive in sub folders
            if (recursive)
            {
                foreach (DirectoryInfo subDir in source.GetDirectories())
                {
                    // CreateSubdirectory also succeeds when the folder already exists, so copying
                    // into an existing tree merges into it.
                    DirectoryInfo nextTargetSubDir = target.CreateSubdirectory(subDir.Name);
                    CopyToFolder(subDir, nextTargetSubDir, recursive);
                }
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            string msg = null;

            // An unknown culture name makes the CultureInfo constructor throw; the empty catch
            // keeps the current culture.
            if (args.Length >= 6)
            {
                try
                {
                    CultureInfo cultureInfo = new CultureInfo(args[5]);
                    Thread.CurrentThread.CurrentUICulture = cultureInfo;
                    Thread.CurrentThread.CurrentCulture = cultureInfo;
                    Culture = cultureInfo;
                    Localizer.CultureName = cultureInfo.Name;
                }
                catch
                {
                }

            }

            UpdateStartupInfo upStInfo = new UpdateStartupInfo(args);

            if (!upStInfo.IsError)
            {
                AppUpdateInfo appInfo = AppUpdateInfo.GetUpdateInfo(Path.Combine(upStInfo.SourcePath, upStInfo.AppUpdateInfoFileName));

                // Because && binds tighter than ||, the admin role alone is enough; without it,
                // the update info must load, must not require admin, and the startup info must
                // grant permissions.
                if (HaveAppAdminRole() || (( appInfo!= null )&& !appInfo.AdminRequired) && upStInfo.HasPermissions())
                {
                    // Run Form 
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new fMain(upStInfo));

                    TryAppRestart(upStInfo);
                }
                else if (args[args.Length - 1]!= "RunAsAdmin")
                {
                    // Run itself with admin rights
                    var exeName = Assembly.GetExecutingAssembly().Location;
                    // Each argument is wrapped in quotes so values containing spaces arrive as
                    // single arguments in the new process.
                    var args2 = string.Join(" ", args.Select(p => "\"" + p + "\"").ToArray());
                    // The marker lets the elevated instance recognise it was already relaunched
                    // and stop, instead of looping.
                    args2 += " RunAsAdmin";

                    var startInfo = new ProcessStartInfo(exeName, args2)
                    {
                        UseShellExecute = true,
                        Verb = "runas",
                    };
                    try
                    {
                        Process.Start(startInfo);
                    }
                    catch (Win32Exception)
                    {
                        msg = Program.Localizer.GetMsg("UpdateNotInstalled") + "\n\r*****************************\n\r" + Program.Localizer.GetMsg("AdminRightRequired");
                    }
                    catch (Exception ex)
                    {
                        msg = Program.Localizer.GetMsg("UpdateNotInstalled") + "\n\r*****************************\n\r" + ex.Message;
                    }
                }
                else
                {
                    // Reached only in the relaunched instance, which still lacked the required
                    // rights.
                    msg = Program.Localizer.GetMsg("UpdateNotInstalled") + "\n\r*****************************\n\r" + $"Failed to get Administrator rights";
                }

                // msg stays null after the form has run or the elevated copy has started; in the
                // second case the elevated copy handles the restart.
                if (msg == null)
                    Application.Exit();
                else
                {
                    MessageBox.Show(msg, Program.Localizer.GetMsg("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    TryAppRestart(upStInfo);
                }
            }
            else
            {
                msg = Program.Localizer.GetMsg("UpdateNotInstalled") + "\n\r*****************************\n\r" + upStInfo.LastError;
                MessageBox.Show(msg, Program.Localizer.GetMsg("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                TryAppRestart(upStInfo);
            }
        }


        private static void TryAppRestart(UpdateStartupInfo upsInfo)
        {
            // The finally block restarts the application even when scheduling the cleanup throws.
            try 
            {
                // Self cleanup with delay
                DeleteItself(upsInfo);
            } catch
            {
            }
            finally
            {
                // restart app anyway
                Process.Start(upsInfo.RestartAppPathFileName);
            }
        }

        private static void DeleteItself(UpdateStartupInfo upsInfo)
        {
            string sourcePath = Path.GetFullPath(upsInfo.SourcePath);
            // The path is placed inside a cmd command line, where a quote would end the quoted
            // argument and % would trigger variable expansion.
            if (sourcePath.IndexOfAny(new[] { '"', '%' }) >= 0)
                throw new ArgumentException("Source path contains characters not allowed in a command line: " + sourcePath);

            // Two pings to localhost give a delay of about a second, so this process can exit
            // before RD deletes the folder it runs from.
            string batchCommands = "/c ping localhost -n 2 -w 3000 > nul & RD /S /Q \"" + sourcePath + "\"";
            Process.Start(new ProcessStartInfo()
            {
                Arguments = batchCommands,
                WindowStyle = ProcessWindowStyle.Hidden,
                CreateNoWindow = true,
                FileName = "cmd.exe"
            });
        }

        private static bool HaveAppAdminRole()
        {
            return HaveAppRole(WindowsBuiltInRole.Administrator);
        }

        private static bool HaveAppRole(WindowsBuiltInRole role)
        {
            // Checks the token of the running process, so after a successful runas relaunch this
            // reports the Administrator role.
            var identity = WindowsIdentity.GetCurrent();
            var principal = new WindowsPrincipal(identity);
            return principal.IsInRole(role);
        }
    }
}
