using System;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// Text filter of the map-guide rows: a row passes when its search text contains the filter
    /// text (case-insensitive). The text takes effect at once; ApplyChanges keeps it, CancelChanges
    /// goes back to the last kept text.
    /// </summary>
    public class StringFilter
    {
        protected bool _eventsEnabled = true;
        private string _text = string.Empty;
        private string _appliedText = string.Empty;

        public event EventHandler FilterChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text == value) return;
                _text = value;
                OnFilterChanged();
            }
        }

        public virtual bool Filterring(ObjItemView obj)
        {
            return _text.Length == 0 || obj.SearchText.Contains(_text.ToUpper());
        }

        public virtual void ApplyChanges()
        {
            _appliedText = _text;
        }

        /// <summary> Returns true when something was rolled back. </summary>
        public virtual bool CancelChanges()
        {
            if (_text == _appliedText) return false;
            Text = _appliedText;
            return true;
        }

        /// <summary> Predicate that lets every row pass. </summary>
        protected static bool FilterEmpty(ObjItemView obj)
        {
            return true;
        }

        protected void OnFilterChanged()
        {
            if (!_eventsEnabled) return;
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> While off, changes raise no FilterChanged; turning it on raises one. </summary>
        protected virtual void SetEventsEnabled(bool value)
        {
            _eventsEnabled = value;
            if (value) OnFilterChanged();
        }
    }
}
