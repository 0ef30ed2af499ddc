/*
 * Represents one row in a tree of routes: a root row for a consignment route and child rows for
 * its legs, each optionally tied to a MapRoute. Setting Color or Visible on a row forwards the
 * change to its MapRoute. Visible also cascades to the child rows, and both raise PropertyChanged
 * for bound views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View.Map
{
    internal class MapRouteListViewItem : INotifyPropertyChanged
    {
        private static int lastId;
        
        private MapRouteListViewItem _parent;
        private readonly bool _groupHeader;
        private Color _color;

        private string _name = string.Empty;
        private readonly string _nameOrig = string.Empty;
        private bool _visible;
        /// <summary>
        /// Ids come from a static counter shared by all rows, starting at 0 and increasing by one
        /// for each constructed row.
        /// </summary>
        private static int GetNewId() { return lastId++; }

        // Подписка на событие
        public event PropertyChangedEventHandler PropertyChanged;
        // Уведомление об изменении свойства
        protected void OnPropertyChanged(PropertyChangedEventArgs e) { PropertyChanged?.Invoke(this, e); }


        public List<MapRouteListViewItem> Childs {
            get;
        } = new List<MapRouteListViewItem>();
        public string PfName {
            get;
        } = string.Empty;

        protected MapRouteListViewItem() { }

        public MapRouteListViewItem(bool groupHeader, RouteConsLight route, RouteDirectionEnum direction, MapRoute mapRoute, MapRouteListViewItem parent)
		{
            Id = GetNewId();
            _groupHeader = groupHeader;
			SourceRoute = route;
			SourceMapRoute = mapRoute;
			Direction = direction;
            _parent = parent;
            PfName = AppView.Localizer.GetEnumFormationPlanShortName((FormationPlanEnum)route.Header.TypeFormation.Value);
            _nameOrig = route.Header.ToString();
            // Without a map route the row uses the whole route's name and lengths and a fixed
            // white color.
            if (mapRoute == null)
            {
                _name = _nameOrig;
                LengthReal = route.GetLength();
                LengthTariff = route.GetTariffLength();
                _color = Color.White;
            }
            else
            {
                if(IsRootItem())
                {
                    _name = _nameOrig;
                    LengthReal = route.GetLength();
                    LengthTariff = route.GetTariffLength();
                    // Reading FrontColor here makes the MapRoute take its pool color if it has
                    // none yet.
                    _color = mapRoute.FrontColor;
                }
                else
                {
                    // A Full leg gets no image.
                    if(direction == RouteDirectionEnum.Supply)
                    {
                        RouteImage = Properties.Resources.WagonsSupply;
                    }
                    else if(direction == RouteDirectionEnum.To)
                    {
                        RouteImage = Properties.Resources.ArrowRightStart;
                    }
                    else if(direction == RouteDirectionEnum.Back)
                    {
                        RouteImage = Properties.Resources.ArrowLeftEnd;
                    }
                    // The leg's header name is used only when the route has a wagon supply or back
                    // station; otherwise the name stays empty.
                    if(route.Header.StationFromWagonsSupply != null || route.Header.StationToBack != null)
                    {
                        _name = mapRoute.Route.Header.Name;
                    }

                    LengthReal = mapRoute.Route.RouteLength;
                    LengthTariff = mapRoute.Route.RouteTariffLength;
                    _color = mapRoute.FrontColor;
                }
            }
		}

		public Int32 Id { get; }
        public MapRouteListViewItem Parent
        {
            get { return _parent; }
            set
            {
                // Detaching the row restores the original route name; attaching it to a parent
                // leaves the current name unchanged.
                if(value == null)
                {
                    _name = _nameOrig;
                }
                _parent = value;
            }
        }

        public Int32 AllChildsCount { get; private set; }

        public RouteConsLight SourceRoute { get; }
		public MapRoute SourceMapRoute { get; }
		public RouteDirectionEnum Direction { get; }
		public Image RouteImage { get; set; }
		public Boolean Collapsed { get; set; }
		public String Name { get { return _name; } }
		public String NameOrig { get { return _nameOrig; } }
		public Int32 LengthReal { get; }
		public Int32 LengthTariff { get; }
		public Color Color {
			get { return _color; }
			set {
				// Rows without a map route keep their color; otherwise the new color replaces the
				// route's pool color and the route redraws it once it has a map key.
				if( SourceMapRoute == null || _color == value )
					return;
				_color = value;
				SourceMapRoute.FrontColor = value;
                OnPropertyChanged( new PropertyChangedEventArgs("Color") );
			}
		}
		public Boolean Visible {
			get { return _visible; }
			set {
				if( _visible == value )
					return;
				_visible = value;
				// Group header children are skipped; each other child runs this same setter, so
				// the change spreads down through every level below it.
				Childs.ForEach( p => { if(!p.IsGroupHeader()) p.Visible = _visible; } );
				if( SourceMapRoute != null )
					SourceMapRoute.Visible = _visible;
                OnPropertyChanged( new PropertyChangedEventArgs("Visible") );
			}
		}
		public String ToolTip { get; set; }
		public Boolean IsRootItem() { return _parent == null; }
		public Boolean IsGroupHeader() { return _groupHeader; }
        public void AllChildsCountRefresh()
        {
            // Counts two levels only, children plus grandchildren; e.g. two children that have 3
            // and 1 children give 6.
            AllChildsCount = Childs.Count;
            Childs.ForEach(p => { AllChildsCount += p.Childs.Count; });
        }
    }
}
