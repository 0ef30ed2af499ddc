/*
 * Defines typed properties for map objects: a registry of upper-cased type names creates the
 * matching subclass, and each subclass sets its value type and default in its constructor and
 * turns strings into values through TryConvertToValue. Identity is the pair of inner name and
 * value type, which both Equals and the cached hash code use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LordaLia.SelmeRio.Model.Map
{
  public abstract class MapObjectProperty : IEquatable<MapObjectProperty>
  {
    /// <summary>
    /// Maps an upper-cased type name to the subclass that GetMapObjectProperty creates; lookups
    /// upper-case their input, so names match regardless of case.
    /// </summary>
    private static readonly Dictionary<string, Type> _allowedTypes;
    private static readonly char[] _delimeters;
    private string _innerName;
    protected Type _valueType;
    protected object _defaultValue;
    private int _hashCodeValue;

    static MapObjectProperty()
    {
      _allowedTypes = new Dictionary<string, Type>();
      // '*' separates the items of a SHORTARRAY value, e.g. "a*b**c" yields the three items a, b
      // and c.
      _delimeters = new[] { '*' };
      _allowedTypes.Add("STRING", typeof(MapObjectPropertyString));
      _allowedTypes.Add("INT", typeof(MapObjectPropertyInt));
      _allowedTypes.Add("SHORTARRAY", typeof(MapObjectPropertyShortArray));
    }

    /// <summary> Delimeters for parsing values by their string presentation.</summary>
    public static char[] Delimeters { get { return _delimeters; } }

    public static bool IsAllowedType(string typeName)
    {
      return !string.IsNullOrWhiteSpace(typeName) && _allowedTypes.Keys.Contains(typeName.ToUpper());
    }

    public static MapObjectProperty GetMapObjectProperty(string typeName)
    {
      if (string.IsNullOrWhiteSpace(typeName))
        return null;
      Type valueType;
      // "int" and "Int" both resolve to MapObjectPropertyInt; a blank or unregistered name returns
      // null.
      if (_allowedTypes.TryGetValue(typeName.ToUpper(), out valueType))
        return (MapObjectProperty)Activator.CreateInstance(valueType);

      return null;
    }


    public abstract bool TryConvertToValue(string value, out object result);

    public System.Type ValueType { get { return _valueType; } }

    public long Id { get; set; }

    /// <summary> Текст, выводимый на экран </summary>
    public string Text { get; set; } = "???";

    public string InnerName
    {
      get { return _innerName; }
      set
      {
        // The name can be set only once and later assignments are ignored, so the hash computed
        // below stays fixed. The hash uses _valueType, which subclass constructors set first.
        if (_innerName != null)
          return;

        _innerName = value;
        _hashCodeValue = _innerName.GetHashCode() ^ _valueType.GetHashCode();
      }
    }

    public string Format { get; set; }

    public int Len { get; set; }

    public int DisplayOrder { get; set; }

    /// <summary> Видимость свойства на карте </summary>
    public bool Visible { get; set; } = true;

    public object DefaultValue
    { get { return _defaultValue; } }

    public void SetDefaultValue(string value)
    {
      object obj;
      // If conversion fails, the previous default stays in place; of the subclasses here, only the
      // Int one can fail.
      if (TryConvertToValue(value, out obj))
        _defaultValue = obj;
    }

    #region IEquatable<MapObjectProperty> Members

    public bool Equals(MapObjectProperty other)
    {
      return _valueType.Equals(other.ValueType) && _innerName == other.InnerName;
    }
    #endregion

    #region Overrides - GetHashCode

    public override int GetHashCode()
    {
      return _hashCodeValue;
    }
    #endregion
  }

  #region implementarion

  public class MapObjectPropertyString : MapObjectProperty
  {
    public MapObjectPropertyString()
    {
      _valueType = typeof(string);
      _defaultValue = string.Empty;
    }

    public override bool TryConvertToValue(string value, out object result)
    {
      // Conversion never fails; null becomes an empty string.
      result = value ?? string.Empty;
      return true;
    }
  }

  public class MapObjectPropertyInt : MapObjectProperty
  {
    public MapObjectPropertyInt()
    {
      _valueType = typeof(Int32);
      _defaultValue = 0;
    }

    public override bool TryConvertToValue(string value, out object result)
    {
      // On a parse failure the result is 0 and false is returned.
      result = 0;
      int val;
      bool isConverted = Int32.TryParse(value, out val);
      if (isConverted)
      {
        result = val;
      }
      return isConverted;
    }
  }

  public class MapObjectPropertyShortArray : MapObjectProperty
  {
    public MapObjectPropertyShortArray()
    {
      _valueType = typeof(ArrayList);
      _defaultValue = new ArrayList();
    }

    public override bool TryConvertToValue(string value, out object result)
    {
      // Blank input gives an empty list; empty items between adjacent delimiters are dropped.
      if (!string.IsNullOrWhiteSpace(value))
        result = new ArrayList(value.Split(Delimeters, StringSplitOptions.RemoveEmptyEntries));
      else
        result = new ArrayList();

      return true;
    }
  }
  #endregion
}
