using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using AppCopyUpdater.Processor;

namespace AppCopyUpdater
{
    /// <summary>
    /// Installs the update on a background worker when shown and closes itself afterwards; Program
    /// then removes the staging folder and restarts the application.
    /// </summary>
    internal partial class fMain : Form
    {
        public const string ConfigName = "UpdateConfig.xml";

        private readonly UpdateStartupInfo _upsInfo;

        public fMain(UpdateStartupInfo upsInfo)
        {
            InitializeComponent();
            _upsInfo = upsInfo;
        }

        /// <summary>
        /// Runs the before-commands, copies the source folder, then runs the after-commands. If any
        /// of these fails the error-commands run. Returns null on success, otherwise the error.
        /// </summary>
        public static string InstallUpdate(UpdateStartupInfo upsInfo, CmdProcessor processor, Action<int, string> progress)
        {
            if (!processor.State)
                return processor.LastError;

            string error = null;
            try
            {
                if (!processor.BeforeExecute())
                    error = processor.LastError;
                else
                {
                    CopyUpdate(upsInfo, progress);
                    if (!processor.AfterExecute())
                        error = processor.LastError;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }

            if (error != null && !processor.ErrorExecute())
                error += "\n\r" + processor.LastError;
            return error;
        }

        /// <summary>
        /// Same layout as the client's own copy install: a top-level Data folder and the info file go
        /// to the data folder, everything else to the program folder.
        /// </summary>
        private static void CopyUpdate(UpdateStartupInfo upsInfo, Action<int, string> progress)
        {
            var source = new DirectoryInfo(upsInfo.SourcePath);
            var directories = source.GetDirectories();
            var files = source.GetFiles();
            int count = directories.Length + files.Length, done = 0;

            foreach (var directory in directories)
            {
                if (directory.Name.ToUpperInvariant() == "DATA")
                    directory.CopyToFolder(new DirectoryInfo(upsInfo.TargetDataPath), true);
                else
                    directory.CopyToFolder(new DirectoryInfo(Path.Combine(upsInfo.TargetAppPath, directory.Name)), true);
                progress(++done * 100 / count, directory.Name);
            }
            foreach (var file in files)
            {
                if (file.Name.ToUpperInvariant() == upsInfo.AppUpdateInfoFileName.ToUpperInvariant())
                    file.CopyTo(Path.Combine(upsInfo.TargetDataPath, file.Name), true);
                else
                    file.CopyTo(Path.Combine(upsInfo.TargetAppPath, file.Name), true);
                progress(++done * 100 / count, file.Name);
            }
        }

        private void fMain_Shown(object sender, EventArgs e)
        {
            bwUpdate.RunWorkerAsync();
        }

        private void bwUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = InstallUpdate(_upsInfo, new CmdProcessor(ConfigName, _upsInfo), (p, s) => bwUpdate.ReportProgress(p, s));
        }

        private void bwUpdate_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbCopy.Value = e.ProgressPercentage;
            lblFile.Text = (string)e.UserState;
        }

        private void bwUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var error = e.Error != null ? e.Error.Message : (string)e.Result;
            if (error != null)
                MessageBox.Show(Program.Localizer.GetMsg("UpdateNotInstalled") + "\n\r*****************************\n\r" + error, Program.Localizer.GetMsg("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            Close();
        }
    }
}
