using System.Collections.Generic;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> Template of map objects: their common values and properties. </summary>
  public class MapObjectTemplate : MapObjectTypeBase
  {
    public MapObjectTemplate(MapObjectOwnerEnum owner, string templateId)
    {
      Owner = owner;
      TemplateGuid = templateId;
    }

    public List<MapObjectProperty> Properties { get; } = new List<MapObjectProperty>();
  }
}
