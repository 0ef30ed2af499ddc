/*
 * Wraps a map object as a grid row. The constructor turns up to five column values into strings
 * and stores the search text. SelectedTmp and Highlight raise PropertyChanged only when their
 * value actually changes, while Selected is a plain property that raises no notification.
 */
using System;
using System.ComponentModel;
using LordaLia.SelmeRio.Model.Map;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// A map object as a row of the map guide: its search text and up to five display columns.
    /// </summary>
    public class ObjItemView : INotifyPropertyChanged
    {
        private bool _selectedTmp;
        private bool _highlight;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObjItemView(string searchText, MapObject source, params object[] columns)
        {
            // A null search text becomes empty, so the filter never meets null.
            SearchText = searchText ?? string.Empty;
            Source = source;
            C1 = Column(columns, 0);
            C2 = Column(columns, 1);
            C3 = Column(columns, 2);
            C4 = Column(columns, 3);
            C5 = Column(columns, 4);
        }

        /// <summary> Upper-cased text the string filter searches in. </summary>
        public string SearchText { get; }

        public MapObject Source { get; }

        public LayerItemView ParentLayerItemView { get; set; }

        public string C1 { get; }
        public string C2 { get; }
        public string C3 { get; }
        public string C4 { get; }
        public string C5 { get; }

        /// <summary> Applied check mark. </summary>
        public bool Selected { get; set; }

        /// <summary> Staged check mark. </summary>
        public bool SelectedTmp
        {
            get { return _selectedTmp; }
            set
            {
                // ObjItems adds or subtracts one for each SelectedTmp notification, so setting the
                // same value again must not raise a second event.
                if (value == _selectedTmp) return;
                _selectedTmp = value;
                OnPropertyChanged(nameof(SelectedTmp));
            }
        }

        public bool Highlight
        {
            get { return _highlight; }
            set
            {
                if (value == _highlight) return;
                _highlight = value;
                OnPropertyChanged(nameof(Highlight));
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        private static string Column(object[] columns, int index)
        {
            // Missing entries give empty strings. For example, two columns leave C3 to C5 empty, a
            // null array leaves all five empty, and values past the fifth are ignored.
            return columns != null && index < columns.Length ? Convert.ToString(columns[index]) : string.Empty;
        }
    }
}
