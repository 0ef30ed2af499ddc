/*
 * Models a map polyline made of references to other map objects, together with its drawing style:
 * a line style, an optional compound array and a width that can change across zoom bands.
 * GetSequanceIds packs the style and the object Ids of each non-empty polyline into one string,
 * and SetFromSequanceIds reads it back, looking Ids up in a supplied list and collecting problems
 * as text messages. The parsers and the property setters share the same static checks, and a
 * setter keeps its old value when the input fails them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;

namespace LordaLia.SelmeRio.Model.Map
{
  /// <summary>
  /// Line on the map (polyline).
  /// </summary>
  public class MapPathline : MapObject
  {
    /// <summary>
    /// Each inner list is one polyline, an ordered run of map objects, written as its own '#'
    /// segment.
    /// </summary>
    private readonly List<List<MapObject>> _polylines = new List<List<MapObject>>();
    private float[] _compoundArray;
    /// <summary>
    /// Each tuple is a band (start width, start zoom, end width, end zoom); the bands are chained,
    /// the first starting at float.MinValue and the last ending at float.MaxValue.
    /// </summary>
    private Tuple<float, float, float, float>[] _widthZooms;

    private readonly int _widthDef = 1;

    public MapPathline(MapObjectTemplate template)
      : base(template)
    {
      ObjectKind = 2;
      Style = MapPathLineStyle.Solid;
      _widthZooms = new[] { new Tuple<float, float, float, float>(_widthDef, float.MinValue, _widthDef, float.MaxValue) };
    }

    #region temp realization

    /// <summary> Ключ в карте [временно ... до конца] (связь с сущностью карты) </summary>
    public string MapPathlineKey { get; set; }

    /// <summary> Временно. До полноценной реализации свойств pathline - цвет линии. </summary>
    public Color ForeColorRent { get; set; }

    /// <summary> Временно. До полноценной реализации свойств pathline - цвет линии тарифный. </summary>
    public string ColorRentKey { get; set; }

    #endregion temp realization

    /// <summary> Массив накопительной ширины. Используется только в стиле Dash и DashDot </summary>
    /// <remarks> Если null - то равномерное распределение штриха и пробела </remarks>
    public float[] CompoundArray
    {
      get { return _compoundArray; }
      set
      {
        // An invalid array is ignored; null or empty passes the check and clears the value.
        if (VerifyCompaundArray(value))
        {
          _compoundArray = value;
        }
      }
    }

    public List<List<MapObject>> Polylines { get { return _polylines; } }

    /// <summary> Стиль линии. По умолчанию Solid </summary>
    public MapPathLineStyle Style { get; set; }

    /// <summary> Накопительный массив ширины в зависимости от масштаба (от - до) </summary>
    public Tuple<float, float, float, float>[] WidthZooms
    {
      get { return _widthZooms; }
      set
      {
        // A rejected value leaves the previous bands in place.
        if (VerifyWidthZooms(value)) { _widthZooms = value; }
      }
    }

    public bool SetWidth(float width)
    {
      if (VerifyWidth(width))
      {
        _widthZooms = new[] { new Tuple<float, float, float, float>(width, float.MinValue, width, float.MaxValue) };
        return true;
      }
      // An out-of-range width does not keep the old bands: it resets them to the default width of
      // 1 and returns false.
      _widthZooms = new[] { new Tuple<float, float, float, float>(_widthDef, float.MinValue, _widthDef, float.MaxValue) };
      return false;
    }

    public static bool VerifyCompaundArray(string compoundCommand, out float[] cmpArray)
    {
      cmpArray = null;
      if (string.IsNullOrWhiteSpace(compoundCommand)) { return false; }
      // Values use invariant-culture decimals; an entry that does not parse stays 0 and is checked
      // like any other value.
      var cmpArrStr = compoundCommand.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      if (cmpArrStr == null || cmpArrStr.Count() <= 0) { return false; }
      cmpArray = new float[cmpArrStr.Count()];
      for (int i = 0; i < cmpArray.Count(); i++)
      {
        float result;
        if (float.TryParse(cmpArrStr[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result))
        {
          cmpArray[i] = result;
        }
      }
      return VerifyCompaundArray(cmpArray);
    }

    private static bool VerifyCompaundArray(float[] arr)
    {
      // Null or empty is accepted so the array can be cleared; otherwise the count must be even
      // and the values must lie in [0,1] and rise strictly, e.g. {0,0.4,0.6,1} passes but
      // {0,0.5,0.5,1} fails.
      if (arr == null || arr.Count() == 0) { return true; }

      bool result = arr.Count() % 2 == 0
        && Array.TrueForAll(arr, p => (0 <= p && p <= 1));

      if (result)
      {
        for (int i = 0; i < arr.Count() - 1; i++)
        {
          if (arr[i] >= arr[i + 1])
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    public static bool VerifyWidth(float width)
    { return (0 < width) && (width <= 100); }

    public static bool VerifyWidthZooms(string widthCommand, out Tuple<float, float, float, float>[] values)
    {
      values = null;
      if (string.IsNullOrWhiteSpace(widthCommand)) { return false; }

      // ',' and ';' are both separators, so the input is a flat list of width/zoom pairs, e.g.
      // "2,5;4,10".
      var wz2cmd = widthCommand.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
      var cntCmd = wz2cmd.Count();
      if (cntCmd <= 0 || (cntCmd % 2 != 0))
        return false;

      // Two extra slots at each end let the first width be padded down to float.MinValue and the
      // last one up to float.MaxValue.
      var pairArrey = new float[cntCmd + 4];

      for (int i = 0; i < cntCmd; i++)
      {
        float value;
        if (float.TryParse(wz2cmd[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) { pairArrey[i + 2] = value; }
        else
        {
          return false;
        }
      }
      pairArrey[0] = pairArrey[2];
      pairArrey[1] = float.MinValue;
      pairArrey[cntCmd + 2] = pairArrey[cntCmd];
      pairArrey[cntCmd + 3] = float.MaxValue;

      values = new Tuple<float, float, float, float>[cntCmd / 2 + 1];

      int j = 0;
      // For "2,5;4,10" the buffer is 2,Min,2,5,4,10,4,Max, which gives (2,Min,2,5), (2,5,4,10) and
      // (4,10,4,Max): cntCmd/2+1 bands, constant below zoom 5 and above zoom 10.
      for (int i = 0; i < cntCmd + 2; i += 2)
      {
        values[j] = new Tuple<float, float, float, float>(pairArrey[i], pairArrey[i + 1], pairArrey[i + 2], pairArrey[i + 3]);
        j++;
      }

      return VerifyWidthZooms(values);
    }

    private static bool VerifyWidthZooms(Tuple<float, float, float, float>[] values)
    {
      // Only the outer ends must be open to all zooms; the per-band check below rejects the first
      // bad band.
      if (values == null || values.Count() <= 0 || values[0].Item2 != float.MinValue || values[values.Count() - 1].Item4 != float.MaxValue)
      {
        return false;
      }
      Tuple<float, float, float, float> prew = null;
      for (int i = 0; i < values.Count(); i++)
      {
        var cur = values[i];
        // Both widths must be in (0,100], the width must not shrink, the start zoom must be below
        // the end zoom, and each band must start exactly where the previous one ends.
        if (!VerifyWidth(cur.Item1) || !VerifyWidth(cur.Item3) || cur.Item1 > cur.Item3 || cur.Item2 >= cur.Item4
          || (prew != null && (prew.Item3 != cur.Item1 || prew.Item4 != cur.Item2))) { return false; }
        prew = cur;
      }
      return true;
    }

    public bool Contain(MapObject obj)
    {
      return obj != null && _polylines.FirstOrDefault(p => p.FirstOrDefault(q => (q.Id == obj.Id)) != null) != null;
    }

    public override bool IsVisible()
    { return base.IsVisible() || !string.IsNullOrWhiteSpace(MapPathlineKey); }

    public string GetSequanceIds()
    {
      var ci = CultureInfo.InvariantCulture;
      var sb = new StringBuilder();

      // The style is written as its numeric enum value, which is read back only if
      // MapPathLineStyle defines it.
      sb.AppendFormat("/S{0}", (int)Style);

      if (_widthZooms == null || _widthZooms.Length == 0)
      {
        sb.AppendFormat(ci, "/W{0}", _widthDef);
      }
      else if (_widthZooms.Length == 1)
      {
        sb.AppendFormat(ci, "/W{0}", _widthZooms[0].Item1);
      }
      else
      {
        sb.Append("/W(");
        // Starting at the second band skips the padded float.MinValue start, so the pairs written
        // are the ones VerifyWidthZooms rebuilds, e.g. "/W(2,5;4,10)"; the last ';' then becomes
        // ')'.
        for (int i = 1; i < _widthZooms.Length; i++)
        {
          sb.AppendFormat(ci, "{0},{1};", _widthZooms[i].Item1, _widthZooms[i].Item2);
        }
        sb.Replace(';', ')', sb.Length - 1, 1);
      }

      if (_compoundArray != null && _compoundArray.Length != 0)
      {
        sb.Append("/C(");
        foreach (var item in _compoundArray)
        {
          sb.AppendFormat(ci, "{0},", item);
        }
        sb.Replace(',', ')', sb.Length - 1, 1);
      }

      _polylines.ForEach(p =>
      {
        // Empty polylines are skipped, so a round trip drops them.
        if (p.Count > 0)
        {
          sb.Append('#');
          p.ForEach(q =>
          {
            sb.AppendFormat(ci, "{0},", q.Id);
          });
          sb.Remove(sb.Length - 1, 1);
        }
      });

      return sb.ToString();
    }

    public void SetFromSequanceIds(string secIds, IList<MapObject> items, List<string> outErrMessages)
    {
      if (string.IsNullOrWhiteSpace(secIds)) { return; }

      var segs = secIds.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries);
      // At least one polyline segment must follow the style segment; otherwise an error is
      // reported and nothing changes.
      if (segs.Count() < 2)
      {
        if (outErrMessages != null) outErrMessages.Add(string.Format("SequenceIds for the MapObjectId={0} is wrong", Id));
        return;
      }
      SetStyleFromSequanceIds(segs[0], outErrMessages);
      Polylines.Clear();
      for (int i = 1; i < segs.Count(); i++)
      {
        SetSegsFromSequencesIds(segs[i], items, outErrMessages);
      }
    }

    private void SetStyleFromSequanceIds(string segStyle, List<string> outErrMessages)
    {
      if (string.IsNullOrWhiteSpace(segStyle)) { return; }

      string errFormat = string.Format("SequenceIds for the MapObjectId={0} is wrong.", Id);
      var strs = segStyle.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
      for (int i = 0; i < strs.Count(); i++)
      {
        // Each '/'-separated token is one command letter followed by its argument; a bad S value
        // or a malformed C or W bracket is skipped without a message, and only an unknown letter
        // is reported.
        var key = strs[i].Substring(0, 1);

        switch (key)
        {
          case "S":
            {
              int value;
              if (!int.TryParse(strs[i].Substring(1), out value)) { continue; }
              if (Enum.IsDefined(typeof(MapPathLineStyle), value))
              {
                Style = (MapPathLineStyle)value;
              }
              break;
            }
          case "C":
            {
              // The array is cleared first, so a malformed C token removes an earlier compound
              // array.
              CompoundArray = null;
              var arrStr = strs[i].Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
              if (arrStr.Count() != 2) { continue; }
              float[] arr;
              if (VerifyCompaundArray(arrStr[1], out arr))
              { CompoundArray = arr; }
              break;
            }
          case "W":
            {

              float width;
              // A plain number such as "W3" goes through SetWidth; anything else, including an
              // out-of-range number, is tried as a bracketed band list and is ignored if there is
              // none.
              if (strs[i].Substring(1, 1) != "(" && float.TryParse(strs[i].Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture, out width) && VerifyWidth(width))
              {
                SetWidth(width);
                break;
              }
              else
              {
                var arrStr = strs[i].Split(new[] { '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                Tuple<float, float, float, float>[] arr;
                if (arrStr.Count() != 2) { continue; }
                if (VerifyWidthZooms(arrStr[1], out arr))
                { WidthZooms = arr; }
                break;
              }
            }
          default:
            if (outErrMessages != null)
              outErrMessages.Add(errFormat + " Unknown command - " + key);
            break;
        }
      }
    }

    private void SetSegsFromSequencesIds(string sequenceIds, IList<MapObject> items, List<string> outErrMessages)
    {
      if (string.IsNullOrWhiteSpace(sequenceIds)) { return; }

      // Within one segment, '*' can separate further polylines, each a comma-separated list of
      // Ids.
      var polylinesIds = sequenceIds.Split(new[] { '*' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (var pl in polylinesIds)
      {
        var ids = pl.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        var lsMo = new List<MapObject>(ids.Count());
        foreach (var item in ids)
        {
          long lineId;
          if (!long.TryParse(item, out lineId))
          {
            if (outErrMessages != null) outErrMessages.Add("Format SequenceIds is wrong <" + sequenceIds + ">");
            continue;
          }
          // Unknown or unparsable Ids are reported and left out, and the polyline is added even if
          // none of its Ids were found.
          var mo = items.FirstOrDefault(p => p.Id == lineId);
          if (mo != null)
          {
            lsMo.Add(mo);
          }
          else if (outErrMessages != null)
          {
            outErrMessages.Add(string.Format("MapObjectId={0} is absent in sequence", lineId));
          }
        }
        Polylines.Add(lsMo);
      }
    }
  }
}
