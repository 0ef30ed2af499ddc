/*
 * Holds the paths an update run works on and checks that they exist. The public constructor reads
 * five arguments in a fixed order, then ArgsVerify stores one localized message on the first
 * missing folder or file; IsError and LastError expose that result. HasPermissions asks the static
 * ACL helpers whether the current Windows user holds the needed rights on the source folder and on
 * both target folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

namespace AppCopyUpdater
{
  internal class UpdateStartupInfo
  {
    private string _lastError;
    private readonly string _appUpdateInfoFileName = "AppUpdateInfo.dat";
    private readonly string _sourcePath;
    private readonly string _targetAppPath;
    private readonly string _targetDataPath;
    private readonly string _restartAppPathFileName;

    private UpdateStartupInfo ()
    {
      // This default source folder, the running assembly's folder, stays in effect when too few
      // arguments arrive.
      _sourcePath = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
    }

    public UpdateStartupInfo (string[] args) : this ()
    {
      // The expected order is: source folder, update info file name, target program folder, target
      // data folder, restart program path. Arguments beyond five are ignored.
      if (args == null || args.Length < 5)
      {
        _lastError = Program.Localizer.GetMsg ("SettingsErr");
        return;
      }

      _sourcePath = args [0];
      _appUpdateInfoFileName = args [1];
      _targetAppPath = args [2];
      _targetDataPath = args [3];
      _restartAppPathFileName = args [4];

      ArgsVerify ();
    }

    #region public

    /// <summary>
    /// Any non-blank message counts as an error, so LastError is the only error state.
    /// </summary>
    public bool IsError => !string.IsNullOrWhiteSpace (_lastError);

    public string LastError
    {
      get => _lastError;
      private set => _lastError = value;
    }

    public string SourcePath => _sourcePath;

    public string AppUpdateInfoFileName => _appUpdateInfoFileName;

    public string TargetAppPath => _targetAppPath;

    public string TargetDataPath => _targetDataPath;

    public string RestartAppPathFileName => _restartAppPathFileName;

    public bool HasPermissions ()
    {
      bool isTruePermissions = false;

      try
      {
        // The source folder is tested against this combined set; HasAccessRight decides how a
        // partial match is judged.
        var rightsCopyAllFile = FileSystemRights.ReadData
                | FileSystemRights.WriteData
                | FileSystemRights.AppendData
                | FileSystemRights.ReadExtendedAttributes
                | FileSystemRights.WriteExtendedAttributes
                | FileSystemRights.ExecuteFile
                | FileSystemRights.DeleteSubdirectoriesAndFiles
                | FileSystemRights.ReadAttributes
                | FileSystemRights.WriteAttributes
                | FileSystemRights.Delete
                | FileSystemRights.ReadPermissions;

        // Modify is the right tested on both target folders.
        var rightsCopyUpsFile = FileSystemRights.Modify;

        isTruePermissions =
              HasDirectoryAccessRights (_sourcePath, WindowsIdentity.GetCurrent (), rightsCopyAllFile);

        if (isTruePermissions)
        {
          var dis = Directory.GetDirectories (_sourcePath);

          var dataDir = Path.Combine (_sourcePath, "Data").ToUpperInvariant ();

          // The program folder is checked only when the source has two or more subfolders, or
          // exactly one that is not "Data" (compared in upper case). With no subfolders, or only
          // Data, the result of the source check stands.
          if (dis.Length > 2 ||
              dis.Length == 2 ||
              dis.Length == 1 && (dis.FirstOrDefault (
                p => p.ToUpperInvariant () == dataDir) == null)
              )
          {
            isTruePermissions = HasDirectoryAccessRights (_targetAppPath, WindowsIdentity.GetCurrent (), rightsCopyUpsFile);
          }

          if (isTruePermissions)
          {
            isTruePermissions =
              HasDirectoryAccessRights (_targetDataPath, WindowsIdentity.GetCurrent (), rightsCopyUpsFile);
          }
        }
      }
      catch
      {
      }

      // An exception inside the try returns the value reached so far, for example true if
      // GetDirectories fails after the source check passed.
      return isTruePermissions;
    }
    #endregion

    #region private
    private void ArgsVerify ()
    {
      // Checks stop at the first failure, so LastError names a single path.
      if (string.IsNullOrWhiteSpace (_sourcePath) || !Directory.Exists (_sourcePath))
      {
        SetDirectoryNotFound (_sourcePath);
        return;
      }
      if (string.IsNullOrWhiteSpace (_targetAppPath) || !Directory.Exists (_targetAppPath))
      {
        SetDirectoryNotFound (_targetAppPath);
        return;
      }
      if (string.IsNullOrWhiteSpace (_targetDataPath) || !Directory.Exists (_targetDataPath))
      {
        SetDirectoryNotFound (_targetDataPath);
        return;
      }

      if (string.IsNullOrWhiteSpace (_appUpdateInfoFileName))
      {
        // With a blank name, the default file name is reported instead of the blank value.
        SetFileNotFound ("AppUpdateInfo.dat");
        return;
      }
      var filePath = Path.Combine (_sourcePath, _appUpdateInfoFileName);
      if (!File.Exists (filePath))
      {
        SetFileNotFound (filePath);
        return;
      }
      // This path is tested as given, not under the source folder; a relative path resolves
      // against the current directory.
      if (!File.Exists (_restartAppPathFileName))
      {
        SetFileNotFound (_restartAppPathFileName);
        return;
      }
    }

    private void SetDirectoryNotFound (string errorPath)
    {
      _lastError = Program.Localizer.GetMsg ("FolderErr") + " " + errorPath;
    }

    private void SetFileNotFound (string errorPathfile)
    {
      _lastError = Program.Localizer.GetMsg ("FileErr") + " " + errorPathfile;
    }
    #endregion

    #region static 
    public static bool HasDirectoryAccessRights (string path, WindowsIdentity user, FileSystemRights rights)
    {
      try
      {
        var access = Directory.GetAccessControl (path);

        return HasAccessRight (access, user, rights);
      }
      catch (PlatformNotSupportedException)
      {
        // Where the platform does not support ACLs, the check counts as passed.
        return true;
      }
      catch (UnauthorizedAccessException)
      {
        // Being refused access to the ACL, like any other failure, counts as lacking the rights.
        return false;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public static bool HasFileAccessRights (string path, WindowsIdentity user, FileSystemRights rights)
    {
      try
      {
        var access = File.GetAccessControl (path);

        return HasAccessRight (access, user, rights);
      }
      catch (PlatformNotSupportedException)
      {
        // The same outcomes as for folders: unsupported platform passes, and every other failure
        // gives false.
        return true;
      }
      catch (UnauthorizedAccessException)
      {
        return false;
      }
      catch (Exception)
      {
        return false;
      }
    }

    private static bool HasAccessRight (FileSystemSecurity acl, WindowsIdentity user, FileSystemRights rights)
    {
      var isAllowed = false;

      var denyRights = (FileSystemRights)0;

      if (acl != null)
      {
        var principal = new WindowsPrincipal (user);

        // Explicit and inherited rules are both read, with identities translated to account names.
        foreach (AuthorizationRule rule in acl.GetAccessRules (true, true, typeof (NTAccount)))
        {
          if (rule is FileSystemAccessRule fileSystemCurrentRule)
          {
            // Rules that share no bit with the requested rights are ignored.
            if ((fileSystemCurrentRule.FileSystemRights & rights) > 0)
            {
              // A rule counts only if IsInRole reports that the user belongs to its account.
              if (rule.IdentityReference is NTAccount IdentityAccount
                  && principal.IsInRole (IdentityAccount.Value))
              {
                if (fileSystemCurrentRule.AccessControlType == AccessControlType.Deny)
                {
                  // One matching Deny rule ends the check with false, whatever other rules allow.
                  return false;
                }

                denyRights |= fileSystemCurrentRule.FileSystemRights;
              }
            }
          }
        }

        // only allow stuff that was explictly allowed (i.e. not denied)
        isAllowed = ((int)denyRights & (int)rights) > 0;
      }

      // The result is true when the collected rights share at least one bit with the request. For
      // example, when asking for Modify, a single matching allow rule for ReadData alone gives
      // true. A null ACL gives false.
      return isAllowed;
    }
    #endregion
  }
}
