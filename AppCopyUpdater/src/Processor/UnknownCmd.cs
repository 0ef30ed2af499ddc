/*
 * Stands in for a command name that matched no command class. It reports IsValid as false and
 * LastError as "Unknown". Its Execute does nothing, so CmdProcessor counts it as run without
 * error.
 */
using System;
using System.Collections.Generic;

namespace AppCopyUpdater.Processor
{
  internal class UnknownCmd : ICommand
  {
    private readonly string _name;
    private readonly string _cmdLine;
    private readonly bool _isValid;
    private readonly string _lastError = "Unknown";
    private readonly List<Tuple<string, string>> _settings = new List<Tuple<string, string>>();

    protected UnknownCmd ()
    {
    }

    public UnknownCmd (string cmdLine, List<Tuple<string, string>> settings)
    {
      _name = "Unknown";
      _cmdLine = cmdLine;
      _settings = settings;

    }

    /// <summary>
    /// From GetCommand, name is the blank input or the uppercased unmatched name.
    /// </summary>
    public UnknownCmd (string name, string cmdLine, List<Tuple<string, string>> settings) : this (cmdLine, settings)
    {
      _name = name;
    }

    public string Name => _name;

    public string CmdLine => _cmdLine;

    public bool IsValid => _isValid;

    public List<Tuple<string, string>> Settings => _settings;

    public string LastError => _lastError;

    public void Execute (UpdateStartupInfo upsInfo)
    {
    }
  }
}
