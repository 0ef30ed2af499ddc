/*
 * Runs a program located under the running assembly's folder and checks how it ends. The
 * constructor validates the command line, builds the full program path, and reads optional
 * settings for wait time, expected exit code and file deletion. Execute starts the process and
 * waits for it. On a bad exit code, a time-out or an exception, DestroyFile may kill the process
 * and delete the program file before the error is thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace AppCopyUpdater.Processor
{
  internal class RunExecutableCmd : ICommand
  {
    private readonly string _name = "RunExecutableCmd";

    private readonly string _cmdLine;
    private readonly bool _isValid;
    private readonly List<Tuple<string, string>> _settings = new List<Tuple<string, string>>();
    private string _lastError;
    private string _execPathFile;
    /// <summary>
    /// In milliseconds: 60000 waits one minute unless a WaitTime setting replaces it.
    /// </summary>
    private int _proccessExitWaitTime = 60000;
    /// <summary>
    /// Stays 0 unless ExpectedExitCode is set.
    /// </summary>
    private int _expectedExitCode;
    /// <summary>
    /// Stays true unless DeleteExecutableFile parses to false.
    /// </summary>
    private bool _deleteExecutableFile = true;
    private const string _procExtWaitTimeName = "WaitTime";
    private const string _expectedExitCodeName = "ExpectedExitCode";
    private const string _deleteExecutableFileName = "DeleteExecutableFile";

    protected RunExecutableCmd ()
    {
    }

    public RunExecutableCmd (string cmdLine, List<Tuple<string, string>> settings)
    {
      _cmdLine = cmdLine;
      _settings = settings;

      _isValid = CmdLineValidate ();
    }

    public string Name => _name;

    public string CmdLine => _cmdLine;

    public bool IsValid => _isValid;

    public List<Tuple<string, string>> Settings => _settings;

    public string LastError => _lastError;

    public void Execute (UpdateStartupInfo upsInfo)
    {
      if (!_isValid)
      {
        // This call is outside the try block, so LastError keeps the message set during
        // validation.
        DestroyFile(null, new ApplicationException("Command is not valid."));
        return;
      }

      try
      {
        _lastError = string.Empty;

        var proc = new Process ();
        proc.StartInfo.FileName = _execPathFile;
        proc.Start ();
        // Returns when the program exits or the wait time passes, whichever comes first; HasExited
        // below tells which.
        proc.WaitForExit (_proccessExitWaitTime);

        // When the exit code matches, nothing else happens, and the program file is left in place.
        if (proc.HasExited)
        {
          if (proc.ExitCode != _expectedExitCode)
          {
            // DestroyFile throws inside the try, so the catch below also runs. It records the
            // message, calls DestroyFile again without an exception, and rethrows.
            DestroyFile(proc, new ApplicationException("Unexpected exit code"));
          }
        }
        else
        {
          DestroyFile(proc, new ApplicationException("Programm exit wait time out"));
        }

      }
      catch (Exception e)
      {
        _lastError = e.Message;
        DestroyFile(null, null);
        throw;
      }
    }

    #region private
    private bool CmdLineValidate ()
    {
      // A backslash anywhere refuses the line, so only a bare file name, or one using forward
      // slashes, gets past this check.
      var result = !string.IsNullOrWhiteSpace (_cmdLine) && !_cmdLine.Contains ("\\");
      if (!result)
      {
        _lastError = "Input parameter is missing.";
        return false;
      }

      var baseDir = Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location);
      _execPathFile = Path.Combine ( baseDir, _cmdLine);
      // The full program path is already stored at this point, even when a later setting fails to
      // parse.
      if (!IsWithinBase (baseDir, _execPathFile))
      {
        _lastError = "Input parameter is wrong.";
        return false;
      }

      // Keys match without regard to case, and the first match wins. waitT is null when none
      // matches. A value such as "abc" keeps the default but marks the command invalid.
      var waitT = Settings.FirstOrDefault (x => string.Equals (x.Item1, _procExtWaitTimeName, StringComparison.OrdinalIgnoreCase));
      if (waitT?.Item1 != null)
      {
        if (int.TryParse (waitT.Item2, out var val))
        {
          _proccessExitWaitTime = val;
        }
        else
        {
          result = false;
        }
      }

      var expectedExitCode = Settings.FirstOrDefault (x => string.Equals (x.Item1, _expectedExitCodeName, StringComparison.OrdinalIgnoreCase));
      if (expectedExitCode?.Item1 != null)
      {
        if (int.TryParse (expectedExitCode.Item2, out var val))
        {
          _expectedExitCode = val;
        }
        else
        {
          result = false;
        }
      }

      var deleteExecutableFile = Settings.FirstOrDefault (x => string.Equals (x.Item1, _deleteExecutableFileName, StringComparison.OrdinalIgnoreCase));
      if (deleteExecutableFile?.Item1 != null)
      {
        if (bool.TryParse (deleteExecutableFile.Item2, out var val))
        {
          _deleteExecutableFile = val;
        }
        else
        {
          result = false;
        }
      }

      return result; 
    }

    /// <summary>
    /// GetFullPath folds ".." segments, and any exception it throws counts as lying outside the
    /// base.
    /// </summary>
    private static bool IsWithinBase (string basePath, string path)
    {
      try
      {
        var root = Path.GetFullPath (basePath).TrimEnd (Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        var fullPath = Path.GetFullPath (path);
        return fullPath.StartsWith (root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
      }
      catch
      {
        return false;
      }
    }

    private void DestroyFile(Process proc, Exception ex)
    {
      if (_deleteExecutableFile)
      {
        try
        {
          // Kill is called only for a process that is still running. Errors from kill or delete
          // are ignored, so the exception below is still thrown.
          if (proc != null && !proc.HasExited)
          {
            proc.Kill();
          }

          File.Delete(_execPathFile);
        }
        catch
        {}

      }

      if(ex != null)
      {
        throw ex;
      }
    }
    #endregion
  }
}
