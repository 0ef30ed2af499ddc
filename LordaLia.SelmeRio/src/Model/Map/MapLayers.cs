using System.Collections.Generic;
using System.Linq;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> The top layers of the logistic map (each holds its child layers). </summary>
  public class MapLayers : List<MapLayer>
  {
    public IEnumerable<MapLayer> RootLayers => this;

    /// <summary> The object shown on the map under this key (its marker or its path line), in any layer. </summary>
    public MapObject FindMapObject(string mapObjectKey)
    {
      if (string.IsNullOrEmpty(mapObjectKey))
        return null;
      return AllLayers(this).SelectMany(p => p.MapObjects)
        .FirstOrDefault(p => p.MapMarkKey == mapObjectKey || (p is MapPathline pl && pl.MapPathlineKey == mapObjectKey));
    }

    public void UnloadLayers()
    {
      Clear();
    }

    private static IEnumerable<MapLayer> AllLayers(IEnumerable<MapLayer> layers)
    {
      foreach (var layer in layers)
      {
        yield return layer;
        foreach (var child in AllLayers(layer.ChildLayers))
          yield return child;
      }
    }
  }
}
