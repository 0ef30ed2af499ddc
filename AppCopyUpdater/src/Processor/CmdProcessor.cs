/*
 * Runs the command lists of an update. The constructor loads UpdateConfig and takes the
 * UpdateStartupInfo; State is false if either one reports an error. BeforeExecute, AfterExecute
 * and ErrorExecute each clear LastError and run one list from the config through ExecuteImpl,
 * which hands the same startup info to every command. GetCommand builds command objects by name
 * through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace AppCopyUpdater.Processor
{
  internal class CmdProcessor
  {
    private readonly bool _state = true;

    /// <summary>
    /// Filled on the first GetCommand call with every concrete ICommand class in this assembly,
    /// then reused by all later calls.
    /// </summary>
    private static List<Type> _availableICommandTypes;
    private string _lastError;
    private readonly UpdateConfig _cnfUpdate;
    private readonly UpdateStartupInfo _upsInfo;
    private ICommand _lastExecutedCommand;

    protected CmdProcessor ()
    {
    }

    public CmdProcessor (string configName, UpdateStartupInfo upsInfo) : this ()
    {
      _cnfUpdate = new UpdateConfig (configName);
      _upsInfo = upsInfo;

      _state = _cnfUpdate.State && !upsInfo.IsError;

      if (!_state)
      {
        // Both messages are appended to whatever is already there; starting from null this just
        // gives their concatenation.
        _lastError += _cnfUpdate.LastError + upsInfo.LastError;
      }
    }

    public bool State => _state;

    public string LastError => _lastError;

    public UpdateConfig CnfUpdate => _cnfUpdate;

    public ICommand LastExecutedCommand => _lastExecutedCommand;

    public static ICommand GetCommand (string name, string cmdLine, List<Tuple<string, string>> settings)
    {
      if (string.IsNullOrWhiteSpace(name))
      {
        return new UnknownCmd (name, cmdLine, settings);
      }

      if (_availableICommandTypes == null)
      {
        _availableICommandTypes = Assembly.GetExecutingAssembly ().GetTypes ().Where (
              t => t.IsClass &&
              !t.IsAbstract &&
              typeof (ICommand).IsAssignableFrom (t)).ToList ();
      }

      // Matching ignores case: "appdirdeletecmd" becomes "APPDIRDELETECMD" and finds the
      // AppDirDeleteCmd class. A name with no match is passed on, uppercased, to UnknownCmd.
      name = name.ToUpperInvariant();
      var icmd = _availableICommandTypes.FirstOrDefault (p => p.Name.ToUpperInvariant() == name);
      if (icmd == null)
      {
        return new UnknownCmd (name, cmdLine, settings);
      }

      // The found type needs a public constructor that takes the command line and the settings
      // list; otherwise CreateInstance throws.
      return (ICommand)Activator.CreateInstance (icmd, new object[] { cmdLine, settings });
    }

    public bool BeforeExecute ()
    {
      if (!_state)
      {
        return false;
      }
      _lastError = null;

      return ExecuteImpl (_cnfUpdate.BeforeExe);
    }

    public bool AfterExecute ()
    {
      if (!_state)
      {
        return false;
      }
      _lastError = null;

      return ExecuteImpl (_cnfUpdate.AfterExe);
    }

    public bool ErrorExecute ()
    {
      if (!_state)
      {
        return false;
      }
      _lastError = null;

      return ExecuteImpl (_cnfUpdate.ErrorExe);
    }

    protected bool ExecuteImpl (List<ICommand> cmds)
    {
      var state = true;

      foreach (var cmd in cmds)
      {
        // This is set before the command runs, so after a stop it names the command that failed.
        _lastExecutedCommand = cmd;

        try
        {
          cmd.Execute (_upsInfo);
        }
        catch (Exception ex)
        {
          state = false;
          // Failures are appended without any separator, one "Name\t- message" entry each.
          _lastError += (cmd.Name ?? "Unknown") + "\t- " + ex.Message;

          // With ToFirstError the remaining commands are skipped. Otherwise every command runs,
          // and the result is still false.
          if (_cnfUpdate.ToFirstError)
          {
            break;
          }
        }
      }

      return state;
    }
  }
}
