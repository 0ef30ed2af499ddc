using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LordaLia.SelmeRio.ExternalApps
{
    /// <summary>
    /// An outside program this one can start and stop. Refresh reads whether its file is there and
    /// which of its processes runs: the one started here (RunningId) when it still runs, else any.
    /// </summary>
    abstract class ExternalAppInfo
    {
        protected string _appFileName = string.Empty;
        protected string _appPath = string.Empty;

        public abstract string AppKey { get; }

        public abstract string AppName { get; }

        public string AppFileName => _appFileName;

        public string AppPath => _appPath;

        public int RunningId { get; set; }

        public bool Installed { get; private set; }

        public Process AppProcess { get; private set; }

        public bool Running => AppProcess != null;

        public void Refresh()
        {
            Installed = !string.IsNullOrWhiteSpace(_appFileName) && File.Exists(Path.Combine(_appPath ?? string.Empty, _appFileName));
            AppProcess = null;
            if (string.IsNullOrWhiteSpace(_appFileName)) return;

            var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(_appFileName));
            AppProcess = processes.FirstOrDefault(p => p.Id == RunningId) ?? processes.FirstOrDefault();
        }
    }
}
