using System.Drawing;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> Where a map object stands: relative to another object or at a position. </summary>
  public class MapObjectLink
  {
    public MapObjectLink(MapObjectLinkTypeEnum linkType, string relativeObjectKey, PointF position)
    {
      LinkType = linkType;
      RelativeObjectKey = relativeObjectKey;
      Position = position;
    }

    public MapObjectLinkTypeEnum LinkType { get; }

    public string RelativeObjectKey { get; }

    public PointF Position { get; }
  }
}
