using System.Drawing;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary>
  /// What map objects and their templates share (table MapObject of MObj.db3).
  /// </summary>
  public abstract class MapObjectTypeBase
  {
    public long Id { get; set; }

    public MapObjectOwnerEnum Owner { get; set; }

    /// <summary> Kind of object: 2 is a path line. </summary>
    public int ObjectKind { get; set; }

    /// <summary> Key of the template (TemplateId). </summary>
    public string TemplateGuid { get; set; } = string.Empty;

    /// <summary> Values the object leaves empty are taken from its template. </summary>
    public bool UseTemplateValues { get; set; }

    public MapObjectLink MapLink { get; set; } = new MapObjectLink(MapObjectLinkTypeEnum.Relative, string.Empty, PointF.Empty);

    public virtual string LayerId { get; set; } = string.Empty;

    public virtual Icon MapIcon { get; set; }

    public virtual string MapText { get; set; } = string.Empty;

    public virtual string Text { get; set; } = string.Empty;

    public virtual string ToolTip { get; set; } = string.Empty;

    public virtual Color ForeColor { get; set; } = Color.Empty;

    public virtual Color BackColor { get; set; } = Color.Empty;

    /// <summary> Offset of the marker text. </summary>
    public Point Offset { get; set; }

    public bool Hidden { get; set; }

    /// <summary> Type of the content attached to the object; empty when it has none. </summary>
    public string ContentType { get; set; } = string.Empty;

    public MapLayer ParentLayer { get; set; }

    /// <summary> The object itself when it has content of its own, else null. </summary>
    public virtual MapObjectTypeBase GetMapObjectWithContent()
    {
      return string.IsNullOrEmpty(ContentType) ? null : this;
    }

    public override string ToString()
    {
      return Text;
    }
  }
}
