/*
 * Deletes one folder, with all its contents, below the target data folder given by
 * UpdateStartupInfo. The constructor checks the command line once and stores it as a relative
 * path. Execute combines that path with TargetDataPath, resolves it to a full path, and deletes
 * the folder only when IsWithinBase accepts it. Errors go to LastError and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AppCopyUpdater.Processor
{
  internal class DataDirDeleteCmd : ICommand
  {
    private readonly string _name = "DataDirDeleteCmd";

    private readonly string _cmdLine;
    private readonly bool _isValid;
    private readonly List<Tuple<string, string>> _settings = new List<Tuple<string, string>>();
    private string _lastError;
    private string _dirPath;

    protected DataDirDeleteCmd ()
    {
    }

    public DataDirDeleteCmd (string cmdLine, List<Tuple<string, string>> settings)
    {
      _cmdLine = cmdLine;
      _settings = settings;

      // Computed once; a rejected command line leaves the stored path null and IsValid false.
      _isValid = CmdLineValidate ();
    }

    public string Name => _name;

    public string CmdLine => _cmdLine;

    public bool IsValid => _isValid;

    public List<Tuple<string, string>> Settings => _settings;

    public string LastError => _lastError;

    public void Execute (UpdateStartupInfo upsInfo)
    {
      if (_isValid)
      {
        try
        {
          _lastError = string.Empty;

          // An absolute command line replaces the base in Path.Combine, so only the check below
          // keeps the deletion inside TargetDataPath.
          var dirPath = Path.GetFullPath (Path.Combine(upsInfo.TargetDataPath, _dirPath));
          if (!IsWithinBase (upsInfo.TargetDataPath, dirPath))
          {
            throw new ApplicationException ("Command is not valid.");
          }
          // A folder that is already gone counts as success.
          if (Directory.Exists (dirPath))
          {
            Directory.Delete (dirPath, true);
          }
        }
        catch (Exception e)
        {
          // The caller gets the original exception; LastError keeps only its message.
          _lastError = e.Message;
          throw;
        }
      }
      else
      {
        throw new ApplicationException ("Command is not valid.");
      }
    }

        #region private
    private bool CmdLineValidate ()
    {
      // "..", empty text and whitespace are refused, so "old..files" is rejected too.
      var result = !string.IsNullOrWhiteSpace (_cmdLine) && !_cmdLine.Contains ("..");
      if (!result)
      {
        _lastError = "Input parameter is wrong.";
        return result;
      }

      _dirPath = _cmdLine;

      return result;
    }

    /// <summary>
    /// Compares case-insensitively. The trailing separator in the prefix stops "Data2" from
    /// matching "Data". An exact match with the base fails, so the base folder itself is never
    /// deleted.
    /// </summary>
    private static bool IsWithinBase (string basePath, string fullPath)
    {
      // For example, a base of "D:\Data\" becomes "D:\Data", and the target "D:\Data\Cache\"
      // becomes "D:\Data\Cache", which passes.
      var root = Path.GetFullPath (basePath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      var target = fullPath.TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      return target.StartsWith (root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
    }
    #endregion
  }
}
