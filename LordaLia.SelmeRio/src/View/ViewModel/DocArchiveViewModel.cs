using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using LordaLia.SelmeRio.Data.DataRepository;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.Services;

namespace LordaLia.SelmeRio.View.ViewModel
{
    /// <summary>
    /// View-model of the user's saved consignment templates and calculation documents over
    /// DocArchiveRepository: the template list is kept in the user file as it changes.
    /// </summary>
    internal sealed class DocArchiveViewModel
    {
        private readonly DocArchiveRepository _repo;
        private ModuleArchive _module;

        public DocArchiveViewModel(DocArchiveRepository repo, AppDService dsApp, AppConfigurator cnf, Action<AppLoggingEnum, string, string> logSave)
        {
            _repo = repo;
        }

        /// <summary>Saved consignment templates; adding or removing one saves or deletes it in the user file.</summary>
        public ObservableCollection<ConsTitleElement> ConsTemplates { get; private set; } = new ObservableCollection<ConsTitleElement>();

        public void Init(ModuleArchive module)
        {
            _module = module;
            ConsTemplates.CollectionChanged -= ConsTemplates_CollectionChanged;
            ConsTemplates = new ObservableCollection<ConsTitleElement>(_repo.UserConsTemplatesGet());
            ConsTemplates.CollectionChanged += ConsTemplates_CollectionChanged;
            DocArchivesRefresh();
        }

        /// <summary>The archive: each consignment with the calculations made for it, newest first.</summary>
        public ObservableCollection<DocArchiveTitleElement> DocArchives { get; } = new ObservableCollection<DocArchiveTitleElement>();

        /// <summary>Reads the archive again from the user file.</summary>
        public void DocArchivesRefresh()
        {
            DocArchives.Clear();
            foreach (var item in _repo.GetUserDocArchive()) DocArchives.Add(item);
        }

        public DocArchiveTitleElement DocArchiveImport() => AppViewManager.DocArchiveTitleImport();

        public void DocArchiveExport(DocArchiveTitleElement item) => AppViewManager.DocArhiveTitleExport(item);

        /// <summary>
        /// Keeps an archive entry in the user file (only with the Archive module's licence). For a
        /// consignment already in the archive (same IdCons) its calculations not yet kept join that
        /// entry; with none new it is refused.
        /// </summary>
        public bool TryDocArchiveAdd(DocArchiveTitleElement item)
        {
            if (item == null || _module == null || !_module.Licensed) return false;
            var entry = DocArchives.FirstOrDefault(p => p.IdCons == item.IdCons);
            bool added;
            if (entry == null)
                added = _repo.UserDocArchiveAdd(item);
            else
            {
                var newDocs = item.Docs.Where(p => !entry.Docs.Any(d => d == p)).ToList();
                added = newDocs.Count > 0 && _repo.UserDocCalcTitleAdd(newDocs);
            }
            if (added) DocArchivesRefresh();
            return added;
        }

        public void DocArchiveDelete(DocArchiveTitleElement item)
        {
            _repo.UserDocArchiveDelete(item);
            DocArchives.Remove(item);
        }

        /// <summary>Deletes one calculation of an archive entry.</summary>
        public void DocCalcDelete(DocCalcTitleElement item) => _repo.UserDocCalcTitleDelete(item);

        public bool TryDocArchiveReplaceName(DocArchiveTitleElement item) => _repo.UserDocArchiveReplaceName(item);

        private void ConsTemplates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null && (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace))
            {
                foreach (ConsTitleElement item in e.OldItems) _repo.UserConsTemplatesDelete(item);
            }
            if (e.NewItems != null && (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace))
            {
                foreach (ConsTitleElement item in e.NewItems) _repo.UserConsTemplatesAdd(item);
            }
        }

        public ConsTitleElement ConsTemplateImport() => AppViewManager.ImportConsTemplate();

        public void ConsTemplateExport(ConsTitleElement item) => AppViewManager.ExportConsTemplate(item);

        public bool TryConsTemplateAdd(ConsTitleElement item) => AppViewManager.TryConsTemplateAdd(item);

        public bool TryConsTemplateReplaceName(ConsTitleElement item) => _repo.UserConsTemplatesReplaceName(item);

        /// <summary>
        /// Saves the documents not yet in the archive (Id 0); without the Archive module's licence
        /// nothing is kept.
        /// </summary>
        public bool DocCalcsNewOnlyAdd(List<DocCalcTitleElement> docs)
        {
            var newDocs = docs?.Where(p => p.Id == 0).ToList();
            if (newDocs == null || newDocs.Count == 0 || _module == null || !_module.Licensed) return false;
            var added = _repo.UserDocCalcTitleAdd(newDocs);
            if (added) DocArchivesRefresh();
            return added;
        }
    }
}
