namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary> Value of one property of a map object; starts at the property's default. </summary>
  public class MapObjectPropertyValue
  {
    private object _value;

    public MapObjectPropertyValue(MapObjectProperty property)
    {
      Property = property;
      _value = property.DefaultValue;
    }

    public MapObjectProperty Property { get; }

    public object GetValue()
    {
      return _value;
    }

    /// <summary>
    /// Text is converted by the property's type and left unchanged when it does not convert; a
    /// value of another kind is taken as it is.
    /// </summary>
    public void SetValue(object value)
    {
      if (value is string text)
      {
        if (Property.TryConvertToValue(text, out object converted))
          _value = converted;
        return;
      }
      _value = value;
    }

    public MapObjectPropertyValue Clone()
    {
      return new MapObjectPropertyValue(Property) { _value = _value };
    }

    public override string ToString()
    {
      return _value?.ToString() ?? string.Empty;
    }
  }
}
