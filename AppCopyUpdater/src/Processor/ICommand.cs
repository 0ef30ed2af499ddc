using System;
using System.Collections.Generic;

namespace AppCopyUpdater.Processor
{
  /// <summary>
  /// A command of the update config. Each implementation is built by CmdProcessor.GetCommand from
  /// its class name with the arguments (cmdLine, settings).
  /// </summary>
  internal interface ICommand
  {
    string Name { get; }

    string CmdLine { get; }

    bool IsValid { get; }

    List<Tuple<string, string>> Settings { get; }

    string LastError { get; }

    void Execute (UpdateStartupInfo upsInfo);
  }
}
