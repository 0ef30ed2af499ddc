using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> Layer of the logistic map (table MapLayer of MObj.db3) with its objects and child layers. </summary>
  public class MapLayer
  {
    /// <summary> Group of the layer in the map guide. </summary>
    public enum MapGuideGroupEnum
    {
      Unknown,
      Simple,
      Complex,
    }

    public MapLayer(MapObjectOwnerEnum owner, string layerId)
    {
      Owner = owner;
      LayerId = layerId;
    }

    public string LayerId { get; }

    public MapObjectOwnerEnum Owner { get; }

    /// <summary> Name the code and the licence know the layer by. </summary>
    public string InnerName { get; set; } = string.Empty;

    public string ParentLayerId { get; set; } = string.Empty;

    public string Text { get; set; } = string.Empty;

    /// <summary> Zooms the layer is shown at: X from, Y to. </summary>
    public Point Zooming { get; set; }

    public bool Selectable { get; set; }

    public Image Image { get; set; }

    public int MenuGroup { get; set; }

    public MapGuideGroupEnum GuideGroup { get; set; }

    public List<MapObject> MapObjects { get; } = new List<MapObject>();

    /// <summary> Properties of the templates of the layer's objects (and of its child layers). </summary>
    public List<MapObjectProperty> UsedObjProperties { get; set; } = new List<MapObjectProperty>();

    public MapLayer ParentLayer { get; set; }

    public List<MapLayer> ChildLayers { get; } = new List<MapLayer>();

    /// <summary> The layer is shown on the map. </summary>
    public bool Visible { get; set; }

    /// <summary> The user allows the layer to be shown. </summary>
    public bool VisibleAllowed { get; set; }

    /// <summary> The top layer this layer belongs to (itself for a top layer). </summary>
    public MapLayer GetRootLayer()
    {
      var layer = this;
      while (layer.ParentLayer != null)
        layer = layer.ParentLayer;
      return layer;
    }

    public override string ToString()
    {
      return Text;
    }
  }
}
