/*
 * A map control contract covering its state, its zoom and visible rectangle, label settings,
 * highlighting, junction colouring and refresh, plus events for clicks, selection changes and zoom
 * changes. Zoom is read against MinZoom and MaxZoom and set through CurrentZoom. ZoomToStations
 * and ZoomToBox also move the view. The two delegates declared below give the handler shapes for
 * SelectedObjectChanged and ZoomChanged.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LordaLia.Map.GartaRa.Common;

public interface ITMSharpMapInner
{
    MapControlStateEnum State { get; }

    Font LabelFont { get; set; }

    RectangleF DefaultRectangle { get; }

    double MaxZoom { get; }

    double MinZoom { get; }

    double CurrentZoom { get; set; }

    RectangleF CurrentRectangle { get; }

    Cursor Cursor { get; set; }

    bool NavigatorVisible { get; set; }

    bool UseZoomCenter { get; set; }

    string GroupingIdSplitString { get; }

    JunctionEnum CurrentJunction { get; set; }

    bool ShowProgressUpdate { get; set; }

    bool AutoRefreshEnabled { get; set; }

    bool SetLabelColumnName(StaticTypeEnum stType, string textColumn);

    /// <summary>
    /// Writing public on an interface member is allowed in C# and changes nothing for implementers.
    /// </summary>
    public void ZoomToStations(List<string> esrStations);

    public void ZoomToBox(RectangleF rect);

    public void HighlightPosition(List<(PointF Centroid, string Caption)> points);

    public void HighlightStations(List<StationData> dataStations, bool zooming);

    public void HighlightClear();

    public void SetJunctionColors(List<JunctionColor> colors, bool redrawIfNeeded);

    public void RefreshMapImage();

    public event MouseEventHandler? MouseClick;

    public event MouseEventHandler? MouseDown;

    public event SelecteObjectEventHandler? SelectedObjectChanged;

    public event MapZoomHandler? ZoomChanged;
}

/// <summary>
/// The handler receives the newly selected object as its only argument.
/// </summary>
public delegate void SelecteObjectEventHandler(SelectedObject mapObject);

/// <summary>
/// The handler receives the zoom change as a single MapZoomArg.
/// </summary>
public delegate void MapZoomHandler(MapZoomArg e);
