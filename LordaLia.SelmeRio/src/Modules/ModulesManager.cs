/*
 * Tracks the application's fixed set of modules, their license and load state, and which module's
 * view is selected. The constructor builds the module list, restores or registers the persisted
 * license configuration, and subscribes to each module's license and load events. LoadModules
 * decides which modules load. RefreshView then compares the loaded module types with the
 * previously visible set and runs the show or close action for each type in the action table that
 * changed. SetSelected moves the current view between modules, saving the outgoing view first, and
 * Exit unsubscribes from every module and unloads each loaded one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Modules
{
 internal class ModulesManager
 {
  public event EventHandler ModulesLicensedChanged;
  private readonly string _className = nameof(ModulesManager);

  private readonly Action<AppLoggingEnum, string, string> _logSave;
  private readonly ModuleNone _mNone = new ModuleNone();
  /// <summary>
  /// Only Map and Archive have show/close actions, so other module types change visibility without
  /// any form being opened or closed.
  /// </summary>
  private readonly Dictionary<ModulesTypeEnum, (Action Show, Action Close)> _dActions;
  private readonly ReadOnlyCollection<ModuleBase> _modules;
  private ModulesTypeEnum _selected;
  /// <summary>
  /// Bit set of the module types that were loaded at the last successful refresh; RefreshView diffs
  /// against it.
  /// </summary>
  private ModulesTypeEnum _visibleTypes;
  private readonly ModuleLicenseConfig _moduleLicenseConfig;
  private bool _refreshProgress;
  /// <summary>
  /// Re-entry guard: while a selection is in progress, a nested SetSelected call returns false at
  /// once.
  /// </summary>
  private bool _selectedProgress;

  // true, когда производятся изменнения списка загруженных модулей, чтобы не вызывать RefreshView за каждое изменение
  private bool lockLoadedChanged;

  public ModulesManager(ViewConfigurator viewCnf, Action<AppLoggingEnum, string, string> logSave)
  {
   _logSave = logSave;
   List<ModuleBase> moduleList = new List<ModuleBase>(10)
   {
    new ModuleMap(),
    new ModuleCons(),
    new ModuleUpdate(),
    new ModuleArchive(),
    new ModuleLogistic(),
    new ModuleAppCommon()
   };
   _modules = new ReadOnlyCollection<ModuleBase>(moduleList);

   // The configurator is looked up by class name. If none exists, a fresh one is registered;
   // otherwise its saved license state is restored into the modules.
   _moduleLicenseConfig = (ModuleLicenseConfig) viewCnf.GetConfigurator(_className);
   if (_moduleLicenseConfig == null)
   {
    _moduleLicenseConfig = new ModuleLicenseConfig(_className);
    viewCnf.AddConfigurator(_moduleLicenseConfig);
   }
   else
   {
    // Restore runs before the handlers below are attached, so any license changes it makes neither
    // re-save the configuration nor raise ModulesLicensedChanged.
    _moduleLicenseConfig.Restore(_modules);
   }

   foreach (var moduleBase in _modules)
   {
    moduleBase.ModuleLicensedChanged += OnModuleLicenseChanged;
    moduleBase.LoadedChanged += OnModuleLoadedChanged;
   }

   _dActions = new Dictionary<ModulesTypeEnum, (Action Show, Action Close)>
   {
    {ModulesTypeEnum.Map, (Show: ModuleMapShow, Close: ModuleMapClose)},
    {ModulesTypeEnum.Archive, (Show: ModuleArchiveShow, Close: ModuleArchiveClose)},
   };
  }

  private void OnModuleLicenseChanged(object sender, EventArgs arg)
  {
   // The license state of all modules is persisted before subscribers are notified.
   _moduleLicenseConfig.Save(_modules);
   ModulesLicensedChanged?.Invoke(sender, arg);
  }

  private void OnModuleLoadedChanged(object sender, EventArgs e)
  {
   RefreshView(false);
  }

  public ReadOnlyCollection<ModuleBase> Modules => _modules;

  public void LoadModules()
  {
   // Batches the three Loaded assignments so they trigger one refresh at the end instead of one
   // each.
   lockLoadedChanged = true;

   var moduleAppCommon = GetModule(ModulesTypeEnum.AppCommon);
   var moduleMap = GetModule(ModulesTypeEnum.Map);
   var moduleArchive = GetModule(ModulesTypeEnum.Archive);

   moduleMap.Loaded = moduleMap.Enabled;
   moduleArchive.Loaded = moduleArchive.Enabled;

   // AppCommon is the fallback: if Map is enabled, AppCommon stays unloaded; if neither Map nor
   // Archive is enabled, it loads.
   moduleAppCommon.Loaded = !moduleMap.Loaded && !moduleArchive.Loaded;

   lockLoadedChanged = false;

   RefreshView(false);
  }

  public void SetModulesLicense(List<TModule> modules)
  {
   if (modules == null)
   {
    foreach (var module in _modules)
    {
     module.SetTModule(null);
    }
   }
   else
   {
    foreach (var md in _modules)
    {
     // A module whose InnerName matches no ModuleKey receives null, the same as when the whole
     // list is null.
     md.SetTModule(modules.FirstOrDefault(p => p.ModuleKey == md.InnerName));
    }
   }
  }

  public ModuleBase GetModule(ModulesTypeEnum mdType)
  {
   // None maps to a placeholder, so the current module is non-null before anything has been
   // selected.
   if (mdType == ModulesTypeEnum.None) return _mNone;
   // Returns the first module, in list order, whose type bits are all contained in mdType, or null
   // if none match.
   return _modules.FirstOrDefault(p => mdType.HasFlag(p.ModuleType));
  }

  public bool SetSelected(ModulesTypeEnum moduleType, string viewName)
  {
   if (_selectedProgress) return false;
   _selectedProgress = true;

   var nextModule = GetModule(moduleType);

   var curModule = GetModule(_selected);

   // Same module and same view name means nothing to save or restore, and this counts as success.
   if (curModule.ModuleType == nextModule.ModuleType && curModule.CurViewName == viewName)
   {
    _selectedProgress = false;
    return true;
   }

   curModule.SaveCurrentView();
   // The view name and selection are updated even when the restore fails; only the return value
   // reports the failure.
   var result = nextModule.TryRestoreView(viewName);
   nextModule.CurViewName = viewName;
   _selected = nextModule.ModuleType;
   _selectedProgress = false;
   return result;
  }

  public void RemoveView(ModulesTypeEnum moduleType, string viewName)
  {
   GetModule(moduleType)?.RemoveView(viewName);
  }

  public bool IsVisible(ModulesTypeEnum module, bool showMessage = false)
  {
   var moduleBase = GetModule(module);
   bool result = moduleBase != null && moduleBase.Loaded;
   if (!result && showMessage)
   {
    AppView.ModuleNotInstalledShow(moduleBase);
   }
   return result;
  }

  public bool IsLicensed(ModulesTypeEnum module, bool showMessage = false)
  {
   var moduleBase = GetModule(module);
   bool result = moduleBase != null && moduleBase.Licensed;
   if (!result && showMessage)
   {
    AppView.ModuleNotLicensedShow(moduleBase);
   }
   return result;
  }

  public void Exit()
  {
   foreach (ModuleBase moduleBase in _modules)
   {
    moduleBase.LoadedChanged -= OnModuleLoadedChanged;
    moduleBase.ModuleLicensedChanged -= OnModuleLicenseChanged;
    if (moduleBase.Loaded)
    {
     moduleBase.Loaded = false;
     moduleBase.RemoveAllView();
     if (_dActions.TryGetValue(moduleBase.ModuleType, out var action))
     {
      action.Close?.Invoke();
     }
    }
   }

   // The reset makes a later refresh treat every loaded type as newly visible.
   _visibleTypes = ModulesTypeEnum.None;
   _selected = ModulesTypeEnum.None;
  }

  public void ModuleMapShow()
  {
   // If selection fails, either because the view was not restored or a selection was already
   // running, the dockable form is shown directly.
   if (!SetSelected(ModulesTypeEnum.Map, nameof(fMapExt)))
   {
    FormsViewManager.DockableFormShow(nameof(fMapExt), true, null);
   }
  }

  public void ModuleMapClose()
  {
   FormsViewManager.DockableFormClose(nameof(fMapExt));
  }

  public void ModuleArchiveShow()
  {
   if (!SetSelected(ModulesTypeEnum.Archive, nameof(fDocArchive)))
   {
    FormsViewManager.DockableFormShow(nameof(fDocArchive), true, null);
   }
  }

  public void ModuleArchiveClose()
  {
   FormsViewManager.DockableFormClose(nameof(fDocArchive));
  }

  private void RefreshView(bool unloadAllViews)
  {
   // Skipped while a refresh is already running or while LoadModules is batching load changes.
   if (_refreshProgress || lockLoadedChanged) return;
   _refreshProgress = true;

   ModulesTypeEnum visibleTypes = ModulesTypeEnum.None;

   // For example, with Map and AppCommon loaded, visibleTypes becomes Map|AppCommon.
   foreach (ModuleBase item in _modules.Where(p => p.Loaded))
   {
    visibleTypes |= item.ModuleType;
   }

   if (unloadAllViews)
   {
    foreach (var item in _modules)
    {
     item.RemoveAllView();
     _selected = ModulesTypeEnum.None;
    }
   }

   try
   {
    if (visibleTypes != _visibleTypes && _dActions != null)
    {
     foreach (var kpVal in _dActions)
     {
      // For example, going from Map|Archive to Map closes Archive and leaves Map untouched.
      if (_visibleTypes.HasFlag(kpVal.Key) != visibleTypes.HasFlag(kpVal.Key))
      {
       if (_visibleTypes.HasFlag(kpVal.Key))
       {
        kpVal.Value.Close?.Invoke();
       }
       else
       {
        kpVal.Value.Show?.Invoke();
       }
      }
     }

     // Stored only after every action succeeds, so an exception leaves the old set for the next
     // refresh to diff against.
     _visibleTypes = visibleTypes;
    }
   }
   catch (Exception ex)
   {
    Exception ex1 = ex;
    // Joins the messages of the exception chain, outermost first and one per line, logs them as
    // critical, then rethrows.
    var exs = string.Empty;
    while (ex1 != null)
    {
     exs += ex1.Message + "\r\n";
     ex1 = ex1.InnerException;
    }

    _logSave(AppLoggingEnum.ApplicationCritical, _className, exs);
    throw;
   }
   finally
   {
    // Released even on exception, so later refreshes are not blocked.
    _refreshProgress = false;
   }
  }
 }
}
