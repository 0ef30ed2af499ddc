using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Modules
{
    /// <summary>
    /// A program module: its licence (the ticket server's TModule), whether it is loaded, and the
    /// dock views it opened. A module without a licence runs in demo mode.
    /// </summary>
    internal abstract class ModuleBase
    {
        public event EventHandler LoadedChanged;
        public event EventHandler ModuleLicensedChanged;

        private bool _loaded;
        private TModule _tModule;
        private readonly List<string> _views = new List<string>();

        protected ModuleBase(ModulesTypeEnum moduleType, string moduleName, string displayName, string defViewName = "")
        {
            ModuleType = moduleType;
            ModuleName = moduleName;
            DisplayName = displayName;
            DefViewName = defViewName;
            InnerName = moduleType.ToString().ToUpperInvariant();
        }

        public ModulesTypeEnum ModuleType { get; }

        public string ModuleName { get; }

        public string DisplayName { get; }

        /// <summary>The key the ticket server gives this module's licence.</summary>
        public string InnerName { get; }

        /// <summary>The name of the module's main view, empty for a module without one.</summary>
        public string DefViewName { get; }

        public string CurViewName { get; set; } = string.Empty;

        /// <summary>Every module of this program is available, licensed or in demo mode.</summary>
        public virtual bool Enabled => true;

        public bool Licensed => _tModule != null;

        /// <summary>The licence last set, null when there is none.</summary>
        public TModule LastTModule => _tModule;

        public bool Loaded
        {
            get => _loaded;
            set
            {
                if (_loaded == value) return;
                _loaded = value;
                LoadedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsDemoMode() => Enabled && !Licensed;

        public void SetTModule(TModule tModule)
        {
            if (SameLicence(_tModule, tModule)) return;
            _tModule = tModule;
            ModuleLicensedChanged?.Invoke(this, EventArgs.Empty);
        }

        private static bool SameLicence(TModule a, TModule b)
        {
            if (a == null || b == null) return a == b;
            return a.ModuleKey == b.ModuleKey
                && (a.ModuleParams ?? new List<KeyValuePair<string, string>>()).SequenceEqual(b.ModuleParams ?? new List<KeyValuePair<string, string>>());
        }

        /// <summary>Remembers the current view so TryRestoreView can bring it back.</summary>
        public void SaveCurrentView()
        {
            if (!string.IsNullOrEmpty(CurViewName) && !_views.Contains(CurViewName))
            {
                _views.Add(CurViewName);
            }
        }

        /// <summary>
        /// Activates the module's open view of that name; false when there is none.
        /// </summary>
        public bool TryRestoreView(string viewName)
        {
            if (string.IsNullOrEmpty(viewName)) return false;

            var content = FormsViewManager.DockableFormFind(viewName);
            if (content == null || content.IsDisposed)
            {
                _views.Remove(viewName);
                return false;
            }

            if (!_views.Contains(viewName)) _views.Add(viewName);
            content.Activate();
            return true;
        }

        public void RemoveView(string viewName)
        {
            _views.Remove(viewName);
            if (CurViewName == viewName) CurViewName = string.Empty;
        }

        public void RemoveAllView()
        {
            _views.Clear();
            CurViewName = string.Empty;
        }

        public override string ToString() => DisplayName;
    }
}
