/*
 * Installs a downloaded application version from the folder Downloads\<AppId>\Ver_<AppVersion>
 * under the update root. It copies that folder to a random temp folder, expands any zip archives
 * there, can check the Authenticode signatures of the executables, and then branches on the
 * installation type. Full and Patch start an installer process and return as soon as it starts.
 * Copy and AdminCopy either start a startup file or copy the files straight into the install and
 * data folders. Failures come back as false with the text in ErrorMessage, and all user-facing
 * text is looked up through MsgLocalizer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Security;
using LordaLia.Update.Client;

namespace LordaLia.Update.AppUpdateClient
{
  public class Installer : IInstaller
  {
    private readonly MsgLocalizer _localizer;
    private string _error = string.Empty;
    private readonly bool _verifyExecutableSign;

    /// <summary>
    /// Leaves _localizer null and both root folders as empty strings, for subclasses that set up
    /// their own state.
    /// </summary>
    protected Installer()
    { }

    public Installer(string updateRootFolder, MsgLocalizer localizer) : this(updateRootFolder, true, localizer)
    {}

    public Installer(string updateRootFolder, bool verifyExecutableSign, MsgLocalizer localizer) : this(updateRootFolder, updateRootFolder, verifyExecutableSign, localizer)
    { }

    /// <summary>
    /// A Downloads subfolder is appended to both roots. The shorter overloads use the update root
    /// for files as well and turn signature checking on.
    /// </summary>
    public Installer(string updateRootFolder, string filesRootFolder, bool verifyExecutableSign, MsgLocalizer localizer)
    {
      _verifyExecutableSign = verifyExecutableSign;
      RootDownloadUpdateFolder = Path.Combine(updateRootFolder, "Downloads");
      RootDownloadFilesFolder = Path.Combine(filesRootFolder, "Downloads");
      _localizer = localizer;
    }

    public string RootDownloadUpdateFolder { get; } = string.Empty;

    public string RootDownloadFilesFolder { get; } = string.Empty;


    public string ErrorMessage => _error;

    /// <summary>
    /// Resets ErrorMessage on each call. It requires the version folder and its AppUpdateInfo.dat
    /// to exist before anything is copied. For example, AppId "Viewer" with version 2.1 resolves to
    /// &lt;root&gt;\Downloads\Viewer\Ver_2.1.
    /// </summary>
    public virtual bool InstallUpdate(AppUpdateInfo appInfo, string appInstallFolder, string appDataFolder)
    {
      _error = string.Empty;
      if (appInfo == null)
      {
        _error = "AppUpdateInfo.dat = null";
        return false;
      }
      string srcFolder = Path.Combine(RootDownloadUpdateFolder, appInfo.AppId, string.Format("Ver_{0}", appInfo.AppVersion));
      if (string.IsNullOrWhiteSpace(srcFolder) || !Directory.Exists(srcFolder))
      {
        _error = _localizer.GetMsg("NotExistDir") + " - " + srcFolder;
        return false;
      }
      if (!File.Exists(Path.Combine(srcFolder, "AppUpdateInfo.dat")))
      {
        _error = _localizer.GetMsg("NotExistFile") + " - " + Path.Combine(srcFolder, "AppUpdateInfo.dat");
        return false;
      }
      // Declared outside the try block so the catch block can still remove the temp copy.
      DirectoryInfo tempFolder = null;
      try
      {
        var source = new DirectoryInfo(srcFolder);
        var targetApp = new DirectoryInfo(appInstallFolder);

        tempFolder = new DirectoryInfo(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        source.CopyToFolder(tempFolder, true);
        // The file list is taken before extraction, so zips that come out of another zip are not
        // expanded. Each archive is deleted after extraction and never reaches the install step.
        foreach (var dataFile in tempFolder.GetFiles())
        {
          if (dataFile.Extension.ToUpperInvariant() == ".zip".ToUpperInvariant())
          {
            UnZipFile(dataFile.FullName, tempFolder.FullName);
            dataFile.Delete();
          }
        }
        // Runs after extraction, so executables that were inside archives are checked as well.
        if (_verifyExecutableSign && !AuthenticodeHelper.VerifyVersionExecutableFilesSign(tempFolder.FullName))
        {
          tempFolder.Delete(true);
          throw new VerificationException(_localizer.GetMsg("FileVerifyingErr"));
        }

        var isInstalled = false;
        if (appInfo.InstallationType == InstallationType.Full)
        {
          isInstalled = InstallUpdateFull(tempFolder, targetApp, appInfo, appDataFolder);
        }
        else if (appInfo.InstallationType == InstallationType.Patch)
        {
          // Patch writes its own message into _error through the out parameter and reports failure
          // without throwing.
          isInstalled = InstallUpdatePatch(tempFolder, appInfo, out _error);
        }
        else if (appInfo.InstallationType == InstallationType.Copy || appInfo.InstallationType == InstallationType.AdminCopy)
        {
          isInstalled = InstallUpdateCopy(tempFolder, targetApp, appInfo, appDataFolder);
        }
        else
        {
          _error = "Unknown";
          tempFolder.Delete(true);
        }
        // After a Full install, or a Copy install that starts a launcher, the temp folder stays in
        // place because the started process is given its path.
        return isInstalled;
      }
      catch (Exception ex)
      {
        // Turns every exception into false plus a message, including the verification and
        // admin-rights exceptions thrown along the way. Errors while deleting the temp folder are
        // ignored.
        _error = ex.Message;
        try
        {
          tempFolder.Delete(true);
        }catch
        {
        }
        return false;
      }
    }

    /// <summary>
    /// This class supports only whole-application updates; per-file updates always throw unless a
    /// subclass overrides this.
    /// </summary>
    public virtual bool InstallFile(FileUpdateInfo info)
    {
      throw new InvalidOperationException("File update not supported");
    }


    /// <summary>
    /// Extracts the archive's top-level items into targetFolder through the Windows Shell COM
    /// object, using late-bound dynamic calls. It therefore needs Windows with Shell.Application
    /// registered, and it creates the target folder first.
    /// </summary>
    public void UnZipFile(string zipFile, string targetFolder)
    {
      if (!Directory.Exists(targetFolder))
      {
        Directory.CreateDirectory(targetFolder);
      }
      dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("Shell.Application"));
      dynamic of = shell.NameSpace(zipFile).Items();
      dynamic into = shell.NameSpace(targetFolder);
      into.CopyHere(of, 20);
    }

    /// <summary>
    /// Checks whether the Windows identity of the current process is in the given built-in role.
    /// </summary>
    private static bool HaveAppRole(WindowsBuiltInRole role)
    {
      var winIdentity = WindowsIdentity.GetCurrent();
      var winPrincipal = new WindowsPrincipal(winIdentity);
      return winPrincipal.IsInRole(role);
    }


    /// <summary>
    /// With no StartupFileParams, the launcher gets six arguments: the quoted temp folder,
    /// AppUpdateInfo.dat, the quoted install folder, the quoted data folder, the quoted path of the
    /// entry assembly, and the culture name. An example is "C:\Tmp\x" AppUpdateInfo.dat "C:\App"
    /// "C:\Data" "C:\App\app.exe" en-US.
    /// </summary>
    protected virtual bool InstallUpdateFull(DirectoryInfo source, DirectoryInfo targetAppFolder, AppUpdateInfo info, string appDataFolder)
    {
      string startParams;
      if (info.StartupFileParams == null || info.StartupFileParams.Length == 0)
      {
        startParams = string.Join(" ", $"\"{source.FullName}\"", "AppUpdateInfo.dat", $"\"{targetAppFolder.FullName}\"", $"\"{appDataFolder}\"", $"\"{Assembly.GetEntryAssembly().Location}\"", $"{_localizer.CultureName}");
      }
      else
      {
        startParams = string.Join(" ", info.StartupFileParams);
      }

      // A named startup file is started without checking that it exists, so a missing file
      // surfaces as an exception from Start.
      if (!string.IsNullOrWhiteSpace(info.StartupFile))
      {
        string filePath = Path.Combine(source.FullName, info.StartupFile);
        var process = new Process
        {
          StartInfo =
          {
            FileName = filePath,
            Arguments = startParams,
            UseShellExecute = false
          }
        };
        process.Start();
        return true;
      }
      FileInfo[] files;
      // If no startup file is named, the first file type found exactly once is used, checked in
      // this order: .bat, then .exe, then .msi. Two .bat files therefore fall through to the .exe
      // check. The .msi is started without arguments.
      if ((files = source.GetFiles("*.bat")).Length == 1)
      {
        Process.Start(files[0].FullName, startParams);
      }
      else if ((files = source.GetFiles("*.exe")).Length == 1)
      {
        Process.Start(files[0].FullName, startParams);
      }
      else if ((files = source.GetFiles("*.msi")).Length == 1)
      {
        Process.Start(files[0].FullName);
      }
      else
      {
        throw new ArgumentException(_localizer.GetMsg("NotExistStartupfile"));
      }
      return true;
    }

    /// <summary>
    /// Unlike a Full install, a named startup file here is used only if it exists; otherwise the
    /// fallback search runs.
    /// </summary>
    protected virtual bool InstallUpdatePatch(DirectoryInfo source, AppUpdateInfo info, out string error)
    {
      error = string.Empty;
      string patchParams = info.StartupFileParams == null ? string.Empty : string.Join(" ", info.StartupFileParams);
      if (!string.IsNullOrWhiteSpace(info.StartupFile) && File.Exists(Path.Combine(source.FullName, info.StartupFile)))
      {
        // Missing StartupFileParams yield an empty argument string here, with no generated
        // defaults as in the full install.
        Process.Start(Path.Combine(source.FullName, info.StartupFile), patchParams);
      }
      else
      {
        FileInfo[] files;
        if ((files = source.GetFiles("*.bat")).Length == 1)
        {
          Process.Start(files[0].FullName, patchParams);
        }
        else if ((files = source.GetFiles("*.exe")).Length == 1)
        {
          Process.Start(files[0].FullName, patchParams);
        }
        else if ((files = source.GetFiles("*.msp")).Length == 1)
        {
          // A single .msp patch is applied through msiexec with /p and the quoted patch path.
          Process.Start("msiexec.exe", $"/p \"{files[0].FullName}\"");
        }
        else
        {
          // When nothing can be started, the temp folder is removed here and the caller gets false
          // instead of an exception.
          error = _localizer.GetMsg("NotExistStartupfile");
          source.Delete(true);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// With a startup file named, it is started with the same six generated arguments as a Full
    /// install, and nothing is copied here.
    /// </summary>
    protected virtual bool InstallUpdateCopy(DirectoryInfo source, DirectoryInfo targetAppFolder, AppUpdateInfo info, string appDataFolder)
    {
      if (!string.IsNullOrWhiteSpace(info.StartupFile))
      {
        var launcher = Path.Combine(source.FullName, info.StartupFile);
        var startParams = string.Join(" ", $"\"{source.FullName}\"", "AppUpdateInfo.dat", $"\"{targetAppFolder.FullName}\"", $"\"{appDataFolder}\"", $"\"{Assembly.GetEntryAssembly().Location}\"", $"{_localizer.CultureName}");
        var process = new Process
        {
          StartInfo =
          {
            FileName = launcher,
            Arguments = startParams,
            UseShellExecute = false
          }
        };
        process.Start();
        return true;
      }
      // The administrator check applies only to the direct copy path, not to the launcher path
      // above.
      if (info.AdminRequired && !HaveAppRole(WindowsBuiltInRole.Administrator))
      {
        source.Delete(true);
        throw new SecurityException(_localizer.GetMsg("AdminRightsRequired"));
      }
      foreach (var directory in source.GetDirectories())
      {
        // A top-level folder named Data, in any letter case, has its contents merged into
        // appDataFolder. Every other folder is copied under the install folder with its own name,
        // overwriting existing files.
        if (directory.Name.ToUpperInvariant() == "DATA")
        {
          directory.CopyToFolder(new DirectoryInfo(appDataFolder), true);
        }
        else
        {
          directory.CopyToFolder(new DirectoryInfo(Path.Combine(targetAppFolder.ToString(), directory.Name)), true);
        }
      }
      foreach (var file in source.GetFiles())
      {
        // The update metadata file goes to the data folder, and all other top-level files go to
        // the install folder, overwriting existing ones.
        if (file.Name.ToUpperInvariant() == "AppUpdateInfo.dat".ToUpperInvariant())
        {
          file.CopyTo(Path.Combine(appDataFolder, file.Name), true);
        }
        else
        {
          file.CopyTo(Path.Combine(targetAppFolder.ToString(), file.Name), true);
        }
      }
      source.Delete(true);
      return true;
    }
  }
}
