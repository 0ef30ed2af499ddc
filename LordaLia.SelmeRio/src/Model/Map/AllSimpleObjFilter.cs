/*
 * Filters map object items by three checks in turn: whether the item's layer is checked, the
 * inherited string test, and a set of property-value conditions. The user's pending edits live in
 * the property values and in each layer's SelectedTmp flag. ApplyChanges saves a snapshot of the
 * property values, and CancelChanges puts the values and layer flags back to the saved state.
 * Refresh turns the non-default values into the property predicate, so it must run after the
 * values change before filtering reflects them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.View.Map.MapGuide;


namespace LordaLia.SelmeRio.Model.Map
{
    public class AllSimpleObjFilter : StringFilter
    {
        private readonly LayerItems _simpleLayers;
        /// <summary>
        /// Last applied snapshot; index-aligned with _propsValues, which CancelChanges relies on.
        /// </summary>
        private List<MapObjectPropertyValue> _innerPropsValues;
        /// <summary>
        /// Values being edited, one per property, in the constructor's property order.
        /// </summary>
        private readonly List<MapObjectPropertyValue> _propsValues;

        /// <summary>
        /// Uppercased clones of the non-default values, rebuilt by Refresh.
        /// </summary>
        private List<MapObjectPropertyValue> _activePropsValues;
        private Predicate<ObjItemView> _filterProps;

        public event EventHandler PropsValuesChanged;
        private void OnPropsValuesChanged()
        {
            // Suppressed while CancelChanges resets values so listeners get one notification at
            // the end.
            if (_eventsEnabled == false) return;
            PropsValuesChanged?.Invoke(this, EventArgs.Empty);
            OnFilterChanged();
        }

        
        public event EventHandler CheckedLayersListChanged;
        private void OnCheckedLayersListChanged()
        {
            if (_eventsEnabled == false) return;
            CheckedLayersListChanged?.Invoke(this, EventArgs.Empty);
            OnFilterChanged();
        }



        private AllSimpleObjFilter() { }

        public AllSimpleObjFilter(LayerItems simpleLayers, List<MapObjectProperty> properties)
        {
            _simpleLayers = simpleLayers;

            // Two separate lists are built so editing one leaves the snapshot intact.
            _innerPropsValues = properties.Select(p => new MapObjectPropertyValue(p)).ToList();
            _propsValues = properties.Select(p => new MapObjectPropertyValue(p)).ToList();

            _simpleLayers.LayerItemViews.ListChanged += LayerItemViews_ListChanged;

            _activePropsValues = new List<MapObjectPropertyValue>();
            _filterProps = FilterEmpty;
        }


        private void LayerItemViews_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only item edits, such as toggling a layer, count; adding or removing layers raises
            // nothing.
            if (e.ListChangedType == ListChangedType.ItemChanged) OnCheckedLayersListChanged();
        }

        public LayerItems SimpleLayers => _simpleLayers;

        public List<MapObjectPropertyValue> PropsValues => _propsValues;

        /// <summary>
        /// Short-circuits, so an item on an unchecked layer is rejected before the string and
        /// property tests run.
        /// </summary>
        public override bool Filterring(ObjItemView obj) => obj.ParentLayerItemView.SelectedTmp &&
                                                         base.Filterring(obj) &&
                                                         _filterProps(obj);

        public bool FilterPropsIsEmpty() => _activePropsValues.Count == 0;

        public override void ApplyChanges()
        {
            base.ApplyChanges();
            // Clones, so later edits to _propsValues do not alter the snapshot.
            _innerPropsValues = _propsValues.Select(p => p.Clone()).ToList();
        }

        public override bool CancelChanges()
        {
            // With events off, each reset value or layer raises nothing; a single Refresh and
            // OnFilterChanged follow if anything changed.
            _eventsEnabled = false;
            bool res = base.CancelChanges();
            foreach (LayerItemView layer in _simpleLayers.LayerItemViews)
            {
                if (layer.Selected != layer.SelectedTmp)
                {
                    res = true;
                    layer.SelectedTmp = layer.Selected;
                }
            }

            for (int i = 0; i < _propsValues.Count; i++)
            {
                if (_propsValues[i].GetValue() != _innerPropsValues[i].GetValue())
                {
                    res = true;
                    _propsValues[i].SetValue(_innerPropsValues[i].GetValue());
                }
            }

            _eventsEnabled = true;
            if (res)
            {
                Refresh();
                OnFilterChanged();
            }
            return res;
        }

        public void PropsValuesRefresh()
        {
            Refresh();
            OnPropsValuesChanged();
        }

        private void Refresh()
        {
            // For example, if only a name value is set to "abc", the list holds one clone whose
            // value is "ABC".
            _activePropsValues = _propsValues
                .Where(p => (bool)(p.GetValue() != p.Property.DefaultValue))
                .Select(q =>
                        {
                            var q1 = q.Clone();
                            if (q1.GetValue() is string str) q1.SetValue(str.ToUpper());
                            return q1;
                        })
                .ToList();

            // With no conditions, the predicate becomes FilterEmpty.
            if (_activePropsValues.Count == 0) _filterProps = FilterEmpty;
            else _filterProps = obj =>
            {
                MapObjectPropertyValue buf;
                foreach (MapObjectPropertyValue filterValue in _activePropsValues)
                {
                    // A property the object lacks is skipped, so it never rejects the object.
                    if ((buf = obj.Source.PropertyValues.FirstOrDefault(p => filterValue.Property.Equals(p.Property))) != null)
                    {
                        if (filterValue.GetValue() is string filterStr)
                        {
                            // Case-insensitive substring match: filter "AB" accepts value "xaby"
                            // because "XABY" contains "AB".
                            if (((string)buf.GetValue()).ToUpper().Contains(filterStr) == false) return false;
                        }
                        else if (filterValue.GetValue() != buf.GetValue()) return false;
                    }
                }
                return true;
            };
        }

        protected override void SetEventsEnabled(bool value)
        {
            // The predicate is rebuilt before the base class switches events, so any notification
            // sees current conditions.
            Refresh();
            base.SetEventsEnabled(value);
        }
    }
}
