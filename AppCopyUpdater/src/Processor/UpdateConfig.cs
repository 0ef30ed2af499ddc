using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace AppCopyUpdater.Processor
{
  /// <summary>
  /// The command lists of an update, read from an XML file beside this updater:
  /// &lt;UpdateConfig ToFirstError="true"&gt;&lt;BeforeExe&gt;&lt;Cmd Name="AppFileDeleteCmd" CmdLine="old.txt" /&gt;&lt;/BeforeExe&gt;
  /// &lt;AfterExe&gt;&lt;Cmd Name="RunExecutableCmd" CmdLine="Tool.exe" WaitTime="30000" /&gt;&lt;/AfterExe&gt;&lt;ErrorExe /&gt;&lt;/UpdateConfig&gt;
  /// Every attribute of a Cmd other than Name and CmdLine is a setting. A missing file means no
  /// commands; a file that cannot be read sets State to false.
  /// </summary>
  internal class UpdateConfig
  {
    private readonly bool _state;
    private readonly string _lastError;
    private readonly bool _toFirstError;
    private readonly List<ICommand> _beforeExe = new List<ICommand> ();
    private readonly List<ICommand> _afterExe = new List<ICommand> ();
    private readonly List<ICommand> _errorExe = new List<ICommand> ();

    public UpdateConfig (string configName)
    {
      try
      {
        // A rooted name is taken as is; a bare name is looked for beside this updater.
        var path = Path.Combine (Path.GetDirectoryName (Assembly.GetExecutingAssembly ().Location), configName);
        if (File.Exists (path))
        {
          var xeRoot = XDocument.Load (path).Root;
          _toFirstError = (bool?)xeRoot.Attribute ("ToFirstError") ?? false;
          ReadCommands (xeRoot.Element ("BeforeExe"), _beforeExe);
          ReadCommands (xeRoot.Element ("AfterExe"), _afterExe);
          ReadCommands (xeRoot.Element ("ErrorExe"), _errorExe);
        }
        _state = true;
      }
      catch (Exception ex)
      {
        _lastError = Program.Localizer.GetMsg ("SettingsErr") + " " + configName + " - " + ex.Message;
      }
    }

    public bool State => _state;

    public string LastError => _lastError;

    public bool ToFirstError => _toFirstError;

    public List<ICommand> BeforeExe => _beforeExe;

    public List<ICommand> AfterExe => _afterExe;

    public List<ICommand> ErrorExe => _errorExe;

    private static void ReadCommands (XElement xeList, List<ICommand> cmds)
    {
      if (xeList == null)
      {
        return;
      }

      foreach (var xeCmd in xeList.Elements ("Cmd"))
      {
        var settings = xeCmd.Attributes ()
          .Where (p => p.Name.LocalName != "Name" && p.Name.LocalName != "CmdLine")
          .Select (p => Tuple.Create (p.Name.LocalName, p.Value)).ToList ();
        cmds.Add (CmdProcessor.GetCommand ((string)xeCmd.Attribute ("Name"), (string)xeCmd.Attribute ("CmdLine"), settings));
      }
    }
  }
}
