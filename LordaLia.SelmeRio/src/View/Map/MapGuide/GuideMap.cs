/*
 * Manages the map guide's layer and object choices in two stages. Checkboxes change only the
 * staged SelectedTmp marks. ApplySelectedItems copies those marks into Selected and into the map
 * layers' VisibleAllowed flags, and CancelSelectedItems copies Selected back. GuideMap holds
 * simple layers, where many may be on at once, and complex layers, where LayerItems keeps at most
 * one staged on by reacting to item change events. Init must run first: it loads stored choices
 * and templates from a ViewConfigurator and builds the lists, and UnloadLayers saves the applied
 * choices and flushes the configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using LordaLia.SelmeRio.Model.Map;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// Wraps a BindingList of layer views. In single-select mode it tracks the one checked item and
    /// unchecks the previous one when another becomes staged on.
    /// </summary>
    public class LayerItems
    {
	    private readonly BindingList<LayerItemView> _layerItemViews;
	    private readonly bool _multiSelectEnabled;
	    /// <summary>
	    /// Only read when multi-select is off; it is set by AddRange or by the ListChanged handler.
	    /// </summary>
	    private LayerItemView _checkedItem;

	    private LayerItems()
	    {
		    _layerItemViews = new BindingList<LayerItemView>();
	    }

	    public LayerItems(bool multiSelectEnabled) : this()
	    {
		    _multiSelectEnabled = multiSelectEnabled;
	    }

	    public int Count
	    {
		    get { return _layerItemViews.Count; }
	    }

	    /// <summary>
	    /// A foreach over a LayerItems works through this public GetEnumerator by pattern, even
	    /// though the class declares no enumerable interface.
	    /// </summary>
	    public IEnumerator<LayerItemView> GetEnumerator()
	    {
		    return _layerItemViews.GetEnumerator();
	    }

	    public BindingList<LayerItemView> LayerItemViews
	    {
		    get { return _layerItemViews; }
	    }

	    public int IndexOf(LayerItemView item)
	    {
		    return _layerItemViews.IndexOf(item);
	    }

	    public LayerItemView CheckedItem
	    {
		    // Multi-select lists report no checked item, even if AddRange stored one.
		    get { return _multiSelectEnabled ? null : _checkedItem; }
	    }

	    public void AddRange(List<LayerItemView> items, bool initCheckedItem)
	    {
		    // Clear detaches the handler first, so re-attaching it at the end leaves exactly one
		    // subscription however often AddRange runs.
		    Clear();

		    if (items != null)
		    {
			    foreach (var item in items)
			    {
				    _layerItemViews.Add(item);
			    }

			    if (initCheckedItem)
			    {
				    // The starting checked item is the first one whose applied Selected is true;
				    // later items with Selected true are not unchecked here.
				    _checkedItem = _layerItemViews.FirstOrDefault(p => p.Selected);
			    }
		    }

		    // The handler is attached after the adds, so the additions themselves never reach it.
		    _layerItemViews.ListChanged += innerList_ListChanged;
	    }

	    public void Clear()
	    {
		    // Detached first so that clearing runs without the handler; only AddRange turns it
		    // back on.
		    _layerItemViews.ListChanged -= innerList_ListChanged;
		    
            foreach (var item in _layerItemViews)
		    {
			    // Each layer's object list is emptied too, not only the layer list.
			    item.ObjItems.Clear();
		    }
		    _layerItemViews.Clear();
		    _checkedItem = null;
	    }

        /// <summary>
        /// BindingList raises ItemChanged when an item's PropertyChanged fires, and LayerItemView
        /// raises that only when SelectedTmp actually changes.
        /// </summary>
        private void innerList_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (_multiSelectEnabled || e.ListChangedType != ListChangedType.ItemChanged)
            {
                return;
            }

	        if (_layerItemViews[e.OldIndex].SelectedTmp)
	        {
		        if (_checkedItem != null)
		        {
			        // Unchecking the old item re-enters this handler for that item, which takes
			        // the else branch and sets _checkedItem to null. The assignment below then
			        // overwrites that null, so this order must stay. Example: A is checked and B
			        // is checked next, so A is set false, the nested event nulls the field, and
			        // then _checkedItem becomes B.
			        _checkedItem.SelectedTmp = false;
		        }

		        _checkedItem = _layerItemViews[e.OldIndex];
	        }
	        else
	        {
		        // Any item turning off clears the checked item.
		        _checkedItem = null;
	        }
        }
    }

    /// <summary>
    /// One layer row. Selected is the applied state, SelectedTmp is the staged checkbox value, and
    /// Filter narrows its object list.
    /// </summary>
    public class LayerItemView : INotifyPropertyChanged, IDgvSelectedTmp
	{
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private LayerItemView()
	    {
	    }

	    /// <summary>
	    /// Both marks start equal, so nothing is pending right after construction.
	    /// </summary>
	    public LayerItemView(MapLayer source, ObjItems childItems, bool selected, string text, Image icon, GridLayoutFormatter formatter)
	    {
		    Source = source;
		    ObjItems = childItems;
		    Selected = selected ;
		    _selectedTmp = selected;
		    Text = text;
		    LayerIcon = icon;
		    ObjectGridFormatter = formatter;

		    // Views without a source layer do not become the parent of their objects.
		    if (source != null)
		    {
			    foreach (var objItem in ObjItems.ObjItemViews)
			    {
				    objItem.ParentLayerItemView = this;
			    }
		    }

		    // Set last because the Filter setter uses ObjItems, which must already be assigned.
		    Filter = new StringFilter();
        }

	    public MapLayer Source { get; }
	    public bool Selected { get; set; }
	    private bool _selectedTmp;
	    public string Text { get; }
	    public Image LayerIcon { get; }
	    public GridLayoutFormatter ObjectGridFormatter { get; }
	    private StringFilter _filter;

	    public StringFilter Filter
	    {
		    get { return _filter; }
		    // Swapping filters moves the subscription, so only the current filter's changes
		    // refresh the object list; null removes filtering.
		    set
		    {
			    if (_filter != null)
			    {
				    _filter.FilterChanged -= _filter_FilterChanged;
			    }

			    _filter = value;

			    if (_filter != null)
			    {
				    // The object list keeps the filter's Filterring method as its predicate and
				    // re-evaluates it on each FilterRefresh.
				    ObjItems.ObjItemViews.Filter = _filter.Filterring;

				    ObjItems.ObjItemViews.FilterRefresh();
				    _filter.FilterChanged += _filter_FilterChanged;
			    }
			    else
			    {
				    ObjItems.ObjItemViews.Filter = null;
				    ObjItems.ObjItemViews.FilterRefresh();
			    }
		    }
	    }

	    private void _filter_FilterChanged(object sender, EventArgs e)
	    {
		    ObjItems.ObjItemViews.FilterRefresh();
	    }

	    public ObjItems ObjItems { get; }

	    public bool IsVirtual()
	    {
		    return Source == null;
	    }

	    public bool SelectedTmp
        {
            get { return _selectedTmp; }
            set
            {
                // Raising only on a real change avoids extra ItemChanged events in LayerItems.
                if (value == _selectedTmp) return;
                _selectedTmp = value;

                OnPropertyChanged("SelectedTmp");
            }
        }
    }

    class GuideMap
    {
#region preoperties

	    private readonly string _viewConfigName = "GuideMapView";
	    private readonly string _templateConfigName = "GuideMapTemplate";

		/// <summary>
		/// Simple layers allow many to be on at once; complex layers below allow only one.
		/// </summary>
		private readonly LayerItems _simpleLayers = new LayerItems(true);
	    /// <summary>
	    /// Built in Init from the simple layers. Its Filter also decides which simple objects
	    /// ApplySelectedItems turns on.
	    /// </summary>
	    public LayerItemView AllSimpleObjs
	    {
		    get { return _allSimpleObjs; }
	    }

	    public LayerItems SimpleLayers
	    {
		    get { return _simpleLayers; }
	    }

	    private readonly LayerItems _complexLayers = new LayerItems(false);
	    public LayerItems ComplexLayers
	    {
		    get { return _complexLayers; }
	    }

	    /// <summary>
	    /// Both configuration sections below are stored in this one file, under the path taken from
	    /// the application configuration.
	    /// </summary>
	    private readonly ViewConfigurator _vCnf = new ViewConfigurator(App.AppCnf.ViewConfiguratorPath, "UserMapGuide.dat");
	    private LayerItemView _allSimpleObjs;
	    private List<MapGuideTemplate> _templates;
	    public List<MapGuideTemplate> Templates
	    {
		    get { return _templates; }
	    }

	    private GuideMapSelectedItemsConfig _gmvCnf;
	    private GuideMapTemplateItemsConfig _gmtCnf;
#endregion
	    public void Init(MapLayers layers)
        {
            // A null layer set leaves any earlier lists and templates untouched.
            if (layers == null) return;
            // The selected-items section is fetched or created only once and then reused on later
            // Init calls.
            if (_gmvCnf == null)
            {
	            _gmvCnf = (GuideMapSelectedItemsConfig) _vCnf.GetConfigurator(_viewConfigName);
	            if (_gmvCnf == null)
	            {
		            _gmvCnf = new GuideMapSelectedItemsConfig(_viewConfigName);
		            _vCnf.AddConfigurator(_gmvCnf);
	            }
            }

            _simpleLayers.Clear();
            // Simple layers get no initial checked item. Complex layers do, taken from the first
            // one restored as Selected.
            _simpleLayers.AddRange(GuideLayerGenerator.GetLayerItemViews(layers, MapLayer.MapGuideGroupEnum.Simple, _gmvCnf.RestoreSimple()), false);
            _allSimpleObjs = GuideLayerGenerator.CreateAllSimpleObjsItemView(_simpleLayers);
            
            _complexLayers.Clear();
            _complexLayers.AddRange(GuideLayerGenerator.GetLayerItemViews(layers, MapLayer.MapGuideGroupEnum.Complex, _gmvCnf.RestoreComplex()), true);

            _gmtCnf = (GuideMapTemplateItemsConfig)_vCnf.GetConfigurator(_templateConfigName);
            if (_gmtCnf == null)
            {
	            _gmtCnf = new GuideMapTemplateItemsConfig(_templateConfigName);
	            _vCnf.AddConfigurator(_gmtCnf);
            }
            _templates = _gmtCnf.Restore();
            // A missing stored section yields an empty list, so the template methods can add to
            // it.
            if(_templates == null) _templates = new List<MapGuideTemplate>();

            // Pushes the restored staged marks to the map right away.
            ApplySelectedItems();
        }

        public void UnloadLayers()
        {
            // Init never ran or had no layers, so there is nothing to save.
            if (_gmvCnf == null) return; 
            
            //--> 保存選取圖層
            SaveSelectedLayers();
            
            //--> 清除圖層
            _simpleLayers.Clear();
            // Clearing must follow the save, because SaveSelectedLayers reads these lists.
            _complexLayers.Clear();

            //--> 刷新組態
            _vCnf.Flush();
        }

	    /// <summary>
	    /// New templates start empty and are persisted at once; this needs Init to have run.
	    /// </summary>
	    public MapGuideTemplate TemplateCreate(string name)
	    {
		    MapGuideTemplate t = new MapGuideTemplate(new List<SelectedMapGuideLayerItems>(), new List<SelectedMapGuideLayerItems>(), name);
            _templates.Add(t);
            _gmtCnf.Save(_templates);
		    return t;
	    }

        /// <summary>
        /// Only staged marks change here; nothing becomes visible until ApplySelectedItems runs. A
        /// layer listed in the template is staged as it was saved (a simple layer is listed only
        /// when on), and one not listed is staged off with all its objects. OriginalList is used
        /// so objects hidden by a filter are set too.
        /// </summary>
        public void TemplateApply(MapGuideTemplate template)
        {
            if (template == null) return;

            foreach (var lv in _complexLayers.LayerItemViews)
            {
                // Complex layer views are read through Source with no null check, unlike the
                // simple-layer search below.
                var la = template.ComplexTemplateItems.FirstOrDefault(x => x.Id == lv.Source.LayerId);
                if (la != null)
                {
                    lv.SelectedTmp = la.Selected;
                    // A null object list restores only the layer mark and leaves its objects as
                    // they are.
                    if (la.SelectedObjItems == null) continue;
                    if (la.SelectedObjItems.Count == 0)
                    {
                        //--> 全選
                        foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                        {
                            objItem.SelectedTmp = true;
                        }
                    }
                    else
                    {
                        foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                        {
                            // Example: with stored ids 3 and 7, object 3 goes on and object 5 goes
                            // off.
                            objItem.SelectedTmp = la.SelectedObjItems.Any(x => x.Id == objItem.Source.Id);
                        }
                    }
                    continue;
                }

                lv.SelectedTmp = false;
                foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                {
                    objItem.SelectedTmp = false;
                }
            }

            foreach (var lv in _simpleLayers.LayerItemViews)
            {
                // A simple view without a Source never matches, so it is staged off below.
                var la = template.SimpleTemplateItems.FirstOrDefault(x => lv.Source != null && x.Id == lv.Source.LayerId);
                if (la != null)
                {
                    // Being listed alone means on; the stored Selected value is not read for
                    // simple layers.
                    lv.SelectedTmp = true;
                    if (la.SelectedObjItems == null) continue;
                    if (la.SelectedObjItems.Count == 0)
                    {
                        //--> 全選
                        foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                        {
                            objItem.SelectedTmp = true;
                        }
                    }
                    else
                    {
                        foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                        {
                            objItem.SelectedTmp = la.SelectedObjItems.Any(x => x.Id == objItem.Source.Id);
                        }
                    }
                    continue;
                }

                lv.SelectedTmp = false;
                foreach (var objItem in lv.ObjItems.ObjItemViews.OriginalList)
                {
                    objItem.SelectedTmp = false;
                }
            }
        }

	    /// <summary>
	    /// Overwrites the template with the current staged state and persists every template in the
	    /// list.
	    /// </summary>
	    public void TemplateSave(MapGuideTemplate template)
	    {
		    if (template == null) return;
		    
            template.ComplexTemplateItems.Clear();
            foreach (var l in _complexLayers.LayerItemViews)
            {
                // Layers with no selected objects are left out. Applying the template later
                // therefore stages them off, even if the layer itself was staged on.
                if (l.ObjItems.SelectedItemsCount <= 0) continue;

                SelectedMapGuideLayerItems sl = new SelectedMapGuideLayerItems(l.Source.LayerId, l.SelectedTmp)
                {
                    SelectedObjItems = new List<SelectedMapGuideObjItems>(l.ObjItems.SelectedItemsCount)
                };
	            // When every object is selected, the list stays empty, which TemplateApply reads
	            // as all. For example, 4 of 4 selected gives an empty list, while 2 of 4 gives
	            // those two ids.
	            if (l.ObjItems.SelectedItemsCount != l.ObjItems.ObjItemViews.OriginalList.Count)
	            {
		            foreach (var o in l.ObjItems.ObjItemViews.OriginalList.Where(p => p.SelectedTmp))
		            {
			            SelectedMapGuideObjItems so = new SelectedMapGuideObjItems(o.Source.Id);
			            sl.SelectedObjItems.Add(so);
		            }
	            }

                template.ComplexTemplateItems.Add(sl);
            }

            template.SimpleTemplateItems.Clear();
            foreach (var l in _simpleLayers.LayerItemViews)
            {
                // Only staged-on simple layers are recorded, which matches TemplateApply treating
                // every listed simple layer as on.
                if (!l.SelectedTmp) continue;
                if (l.ObjItems.SelectedItemsCount <= 0) continue;
                SelectedMapGuideLayerItems sl = new SelectedMapGuideLayerItems(l.Source.LayerId, l.SelectedTmp)
                {
                    SelectedObjItems = new List<SelectedMapGuideObjItems>(l.ObjItems.SelectedItemsCount)
                };
                if (l.ObjItems.SelectedItemsCount != l.ObjItems.ObjItemViews.OriginalList.Count)
                {
                    foreach (var o in l.ObjItems.ObjItemViews.OriginalList.Where(p => p.SelectedTmp))
                    {
                        SelectedMapGuideObjItems so = new SelectedMapGuideObjItems(o.Source.Id);
                        sl.SelectedObjItems.Add(so);
                    }
                }

                template.SimpleTemplateItems.Add(sl);
            }
		    _gmtCnf.Save(_templates);
	    }

	    /// <summary>
	    /// Applying an emptied template later stages every layer and object off.
	    /// </summary>
	    public void TemplateClear(MapGuideTemplate template)
	    {
            if (template == null) return;

            template.ComplexTemplateItems.Clear();
            template.SimpleTemplateItems.Clear();
            _gmtCnf.Save(_templates);
        }

        /// <summary>
        /// Remove ignores a template that is not in the list, but the list is still saved.
        /// </summary>
        public void TemplateDelete(MapGuideTemplate template)
        {
            _templates.Remove(template);
            _gmtCnf.Save(_templates);
        }

        /// <summary>
        /// Needs Init first, because _allSimpleObjs and each layer's Source are read without null
        /// checks.
        /// </summary>
        public void ApplySelectedItems()
        {
            foreach (var layerItemView in _complexLayers.LayerItemViews)
            {
                layerItemView.Selected = layerItemView.SelectedTmp;
                layerItemView.Source.VisibleAllowed = layerItemView.Selected;

                foreach (var objItemView in layerItemView.ObjItems.ObjItemViews.OriginalList)
                {
                    objItemView.Selected = objItemView.SelectedTmp;
                    // A complex object's visibility is set on its source's parent map layer, not
                    // on the source itself.
                    objItemView.Source.ParentLayer.VisibleAllowed = objItemView.Selected;
                }
            }

            foreach (var layerItemView in _simpleLayers.LayerItemViews)
            {
                layerItemView.Selected = layerItemView.SelectedTmp;
                layerItemView.Source.VisibleAllowed = layerItemView.Selected;

                foreach (var objItemView in layerItemView.ObjItems.ObjItemViews.OriginalList)
                {
                    // An object rejected by the all-objects filter ends up not Selected even if it
                    // is staged on. A later CancelSelectedItems then copies that false back into
                    // its staged mark.
                    objItemView.Selected = _allSimpleObjs.Filter.Filterring(objItemView) && objItemView.SelectedTmp;
                    // Example: the layer is on and the object passes the filter and is staged on,
                    // so it is visible. Turning the layer off hides all of its objects.
                    objItemView.Source.VisibleAllowed = layerItemView.Selected && objItemView.Selected;
                }
            }
        }

        /// <summary>
        /// Discards staged changes by copying the applied marks back. For complex layers this also
        /// drives the checked-item tracking in LayerItems.
        /// </summary>
        public void CancelSelectedItems()
        {
            foreach (var layerItemView in _complexLayers.LayerItemViews)
            {
                layerItemView.SelectedTmp = layerItemView.Selected;
                foreach (var objItemView in layerItemView.ObjItems.ObjItemViews.OriginalList)
                {
                    objItemView.SelectedTmp = objItemView.Selected;
                }
            }

            foreach (var layerItemView in _simpleLayers.LayerItemViews)
            {
                layerItemView.SelectedTmp = layerItemView.Selected;

                // Objects of a simple layer that is not applied keep whatever staged marks they
                // have.
                if (!layerItemView.Selected)
                {
                    continue;
                }

                foreach (var objItemView in layerItemView.ObjItems.ObjItemViews.OriginalList)
                {
                    objItemView.SelectedTmp = objItemView.Selected;
                }
            }
        }

        /// <summary>
        /// Clears only the highlight flags on simple-layer objects and leaves selection untouched.
        /// </summary>
        public void HighlightClearOnly()
        {
            foreach (var lView in _simpleLayers)
            {
                foreach (var objItemView in lView.ObjItems.ObjItemViews.OriginalList.Where(p=>p.Highlight))
                {
                    objItemView.Highlight = false;
                }
            }
        }

        /// <summary>
        /// Records the applied layer marks and their object ids for UnloadLayers to persist.
        /// </summary>
        private void SaveSelectedLayers()
        {
            List<SelectedMapGuideLayerItems> ugCmpCnfs = new List<SelectedMapGuideLayerItems>(_complexLayers.Count);

            foreach (var layerView in _complexLayers.LayerItemViews)
            {
                SelectedMapGuideLayerItems ugCnf = new SelectedMapGuideLayerItems(layerView.Source.LayerId, layerView.Selected);
                // Unlike TemplateSave, every layer is stored. A layer with no selected objects
                // gets no object list, and a fully selected one gets an empty list.
                if (layerView.ObjItems.SelectedItemsCount > 0)
                {
                    ugCnf.SelectedObjItems = new List<SelectedMapGuideObjItems>(layerView.ObjItems.SelectedItemsCount);
                    if (layerView.ObjItems.SelectedItemsCount != layerView.ObjItems.ObjItemViews.OriginalList.Count)
                    {
                        // Object ids come from the staged marks, while the layer mark above comes
                        // from the applied Selected.
                        foreach (var itemView in layerView.ObjItems.ObjItemViews.OriginalList.Where(p=>p.SelectedTmp))
                        {
                            SelectedMapGuideObjItems itemNode = new SelectedMapGuideObjItems(itemView.Source.Id);
                            ugCnf.SelectedObjItems.Add(itemNode);
                        }
                    }
                }
                ugCmpCnfs.Add(ugCnf);
            }

            List<SelectedMapGuideLayerItems> ugSimCnfs = new List<SelectedMapGuideLayerItems>();
            foreach (var layerView in _simpleLayers.LayerItemViews)
            {
                SelectedMapGuideLayerItems ugCnf = new SelectedMapGuideLayerItems(layerView.Source.LayerId, layerView.Selected);
                if (layerView.ObjItems.SelectedItemsCount > 0)
                {
                    ugCnf.SelectedObjItems = new List<SelectedMapGuideObjItems>(layerView.ObjItems.SelectedItemsCount);
                    if (layerView.ObjItems.SelectedItemsCount != layerView.ObjItems.ObjItemViews.OriginalList.Count)
                    {
                        foreach (var itemView in layerView.ObjItems.ObjItemViews.OriginalList.Where(p=>p.SelectedTmp))
                        {
                            SelectedMapGuideObjItems itemNode = new SelectedMapGuideObjItems(itemView.Source.Id);
                            ugCnf.SelectedObjItems.Add(itemNode);
                        }
                    }
                }
                ugSimCnfs.Add(ugCnf);
            }

            _gmvCnf.Save(ugCmpCnfs, ugSimCnfs);
        }
    }
}
