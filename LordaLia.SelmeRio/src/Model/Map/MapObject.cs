using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> Общий тип наземного объекта. </summary>
  public class MapObject : MapObjectTypeBase
  {
    /// <summary>
    /// Set only by the public constructor; stays null when built through the protected constructor,
    /// which is why GetMapObjectWithContent checks it for null.
    /// </summary>
    private readonly MapObjectTemplate _template;
    private readonly List<MapObjectPropertyValue> _values;

    /// <summary> Ключ для отображения на карте (связь с маркером карты)</summary>
    public string MapMarkKey { get; set; } = string.Empty;

    protected MapObject() { }

    /// <summary>
    /// Copies owner, kind, template id, fallback flag and map link from the template, and creates
    /// one property value per template property in template order. A null template throws here.
    /// </summary>
    public MapObject(MapObjectTemplate template)
    {
      _template = template;
      Owner = _template.Owner;
      ObjectKind = _template.ObjectKind;
      TemplateGuid = _template.TemplateGuid;
      UseTemplateValues = template.UseTemplateValues;
      // A new link is built from the template link's parts, so changing this object's MapLink does
      // not replace the template's link instance.
      MapLink = new MapObjectLink(template.MapLink.LinkType, template.MapLink.RelativeObjectKey, template.MapLink.Position);
      _values = new List<MapObjectPropertyValue>(_template.Properties.Count);
      foreach (var property in _template.Properties)
      {
        _values.Add(new MapObjectPropertyValue(property));
      }
      Note = null;
    }

    /// <summary> Список значений свойств. </summary>
    public List<MapObjectPropertyValue> PropertyValues
    { get { return _values; } }

    /// <summary> Разрешено использовать свойство Visible.</summary>
    public bool VisibleAllowed { get; set; }

    /// <summary> Поиск значения свойства по имени.</summary>
    /// <param name="innerName">Имя свойства.</param>
    /// <returns>Найденное значение свойства.</returns>
    public MapObjectPropertyValue FindPropertyValue(string innerName)
    {
      // Returns null when no property has that inner name; with duplicate names the first one in
      // template order wins.
      return _values.FirstOrDefault(p => p.Property.InnerName == innerName);
    }

    /// <summary> [Временно] находится ли объект на самом деле на карте. </summary>
    public virtual bool IsVisible()
    { return !string.IsNullOrEmpty(MapMarkKey); }

    /// <summary> Keys of the MapLayer where an objects can be located on. </summary>
    public override string LayerId
    {
      get
      {
        // Own layer wins when non-empty; otherwise falls back to the template only if
        // UseTemplateValues is set, else returns the own (empty or null) value.
        if (!string.IsNullOrEmpty(base.LayerId))
          return base.LayerId;

        if (UseTemplateValues)
          return _template.LayerId;

        return base.LayerId;
      }
      set
      {
        base.LayerId = value;
      }
    }

    /// <summary> Иконка объекта, используемая в процессе маршрутизации на маршруте</summary>
    public override Icon MapIcon
    {
      // The setter stores only the own value, so assigning null brings back the template fallback.
      get
      {
        var icon = base.MapIcon;
        if (icon == null)
        {
          if (!UseTemplateValues)
            return null;
          icon = _template.MapIcon;
        }
        return icon;
      }
      set
      {
        base.MapIcon = value;
      }
    }

    /// <summary> Текст, записываемый рядом с маркером на карте </summary>
    public override string MapText
    {
      get
      {
        // Whitespace-only own text counts as unset, so "  " yields the template text when
        // UseTemplateValues is set.
        if (!string.IsNullOrWhiteSpace(base.MapText))
          return base.MapText;

        if (UseTemplateValues)
          return _template.MapText;

        return base.MapText;
      }
      set
      {
        base.MapText = value;
      }
    }

    /// <summary> Общий (неиндивидуализируемый по свойствам) текст данного объекта. </summary>
    public override string Text
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(base.Text))
          return base.Text;

        if (UseTemplateValues)
          return _template.Text;

        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    /// <summary> Текст, выводимый при наведении курсора на маркер </summary>
    public override string ToolTip
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(base.ToolTip))
          return base.ToolTip;

        if (UseTemplateValues)
          return _template.ToolTip;

        return base.ToolTip;
      }
      set
      {
        base.ToolTip = value;
      }
    }

    /// <summary> Цвет маркера на карте (flag color).</summary>
    public override Color ForeColor
    {
      get
      {
        // Color.Empty marks an unset colour; an explicit colour such as transparent black is not
        // Empty and is kept.
        if (!base.ForeColor.IsEmpty)
          return base.ForeColor;

        if (UseTemplateValues)
          return _template.ForeColor;

        return base.ForeColor;
      }
      set
      {
        base.ForeColor = value;
      }
    }

    /// <summary> Цвет фона маркера на карте (flag Back color).</summary>
    public override Color BackColor
    {
      get
      {
        if (!base.BackColor.IsEmpty)
          return base.BackColor;

        if (UseTemplateValues)
          return _template.BackColor;

        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
      }
    }

    /// <summary> Связанная с объектом заметка. </summary>
    public string Note { get; set; }

    /// <summary> Позиция объекта </summary>
    public virtual PointF PositionLongLat { get; set; }

    /// <summary>
    /// Content comes from the object itself first, then from the template when allowed; returns
    /// null when neither has any.
    /// </summary>
    public override MapObjectTypeBase GetMapObjectWithContent()
    {
      var mo = base.GetMapObjectWithContent();
      if (mo == null)
      {
        if (!UseTemplateValues || _template == null) return null;
        mo = _template.GetMapObjectWithContent();
      }
      return mo;
    }

    public MapObjectTemplate GetTemplate()
    {
      return _template;
    }
  }
}
