/*
 * Declares the map surface the view drives. Its events report clicks, selection changes, property
 * requests, zoom and layout changes, route input state and moved objects. Its properties and
 * methods set display styles and the visible area, add, show, hide or recolour routes, show or
 * hide layered map objects, and highlight objects and stations.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LordaLia.Map.GartaRa.Common;
using LordaLia.SelmeRio.Model.Map;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// The map the view drives (SharpMapAdapter over the GartaRa control).
    /// </summary>
    internal interface ITMSoftMap
    {
        event MouseEventHandler MouseClick;
        event MapStationEventHandler ShowStationProperty;
        event MapObjectEventHandler ShowObjectProperty;
        event MapObjectsEventHandler ShowMapObjectList;
        event MapRouteEventHandler ShowRouteProperty;
        event EventHandler MapZoomChanged;
        event EventHandler MapCurrentLayoutChanged;
        event MapStationEventHandler SelectedStationChanged;
        event MapObjectEventHandler SelectedObjectChanged;
        event MapRouteEventHandler SelectedRouteChanged;
        event EventHandler RouteInputStateChanged;
        event EventHandler StateChanged;
        event MapObjectEventHandler ObjectLocationChanged;

        /// <summary>
        /// Error pairs a numeric code with a message text.
        /// </summary>
        MapControlStateEnum State { get; }
        (Int32 Code, String Message) Error { get; }
        /// <summary>
        /// This is the Windows Forms control that displays the map, for placing into the view's
        /// layout.
        /// </summary>
        Control InnerControl { get; }
        RectangleF MapSize { get; }
        RectangleF MapCurrentLayout { get; }
        Int32 MapZoom { get; set; }
        CaptionStyleEnum StationsCaptionStyle { get; set; }
        JunctionStyleEnum JunctionStyle { get; set; }
        Boolean CenterVisible { get; set; }
        Boolean NavigatorVisible { get; set; }
        InputRouteStateEnum RouteInputState { get; set; }
        Font FontDefObjectsText { get; set; }
        Boolean SizeChangedEventEnabled { get; set; }

        void ClearMap();
        void ClearMapRoutes();
        void ClearCreatingRoute();
        void ClearHighlights();
        Object GetSelectedObject();
        /// <summary>
        /// Fits the visible area to the given stations, while the overload below fits it to a map
        /// rectangle.
        /// </summary>
        void ShowLayout(StationExtLight[] station);
        void ShowLayout(RectangleF mapRectangle);
        RouteHeaderLight GetCreatingRoute();
        void AddRoute(MapRoute mapRoute);
        void ShowHideRoute(MapRoute mapRoute, Boolean showRoute);
        Boolean RefreshRouteColor(MapRoute mapRoute);
        void RemoveRoute(MapRoute mapRoute);
        void SetJunctionStyleColor(List<JunctionStyleColor> styleColors);
        /// <summary>
        /// Objects come grouped by their layer, and callers that omit zoomToObjs pass false.
        /// </summary>
        void ShowMapObjects(IEnumerable<KeyValuePair<MapLayer, IEnumerable<MapObject>>> objs, Boolean zoomToObjs = false);
        void HideMapObjects(IEnumerable<KeyValuePair<MapLayer, IEnumerable<MapObject>>> objs);
        void HighlightMapObjects(IEnumerable<MapObject> objs);
        /// <summary>
        /// mainStation is optional and is null when omitted.
        /// </summary>
        void HighlightStations(IEnumerable<StationExtLight> stations, StationExtLight mainStation = null);
    }
}
