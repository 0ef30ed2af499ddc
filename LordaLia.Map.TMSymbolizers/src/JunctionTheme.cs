using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.Map.GartaRa.Common;

namespace LordaLia.Map.TMSymbolizers
{
    /// <summary>
    /// Maps an integer junction attribute to a style. With AttributeIsMask set and a non-None
    /// junction type, the attribute packs 2-bit fields and only the field for that type is looked
    /// up.
    /// </summary>
    public class JunctionTheme : SharpMap.Rendering.Thematics.ITheme, ICloneable
    {
        private readonly SharpMap.Styles.IStyle _default;
        private Dictionary<int, SharpMap.Styles.IStyle> _styleMap;
        private string _attributeName;
        private bool _attributeIsMask;
        private JunctionEnum _currentJunctionType = JunctionEnum.None;


        /// <summary>
        /// If automatically subtracted value from attribute contains boolean mask
        /// </summary>
        public bool AttributeIsMask
        {
            get { return _attributeIsMask; }
            set { _attributeIsMask = value; }
        }

        /// <summary>
        /// Get or sets the attribute name to theme on
        /// </summary>
        public string AttributeName
        {
            get { return _attributeName; }
            set { _attributeName = value; }
        }

        /// <summary>
        /// If AttributeIsMask is true, specifies what attribute to return
        /// </summary>
        public JunctionEnum CurrentJunctionType
        {
            get { return _currentJunctionType; }
            set { _currentJunctionType = value; }
        }

        /// <summary>
        /// Constructs a instance of a JunctionTheme
        /// </summary>
        /// <param name="attributeName">The attribute name to theme on</param>
        /// <param name="styleMap">a map of attribute values to styles</param>
        /// <param name="defaultStyle">the default style to use when no attribute can be returned</param>
        /// <param name="attributeIsMask">whether the attribute holds bit fields per junction type</param>
        public JunctionTheme(string attributeName, Dictionary<int, SharpMap.Styles.IStyle> styleMap, SharpMap.Styles.IStyle defaultStyle, bool attributeIsMask)
        {
            _attributeName = attributeName;
            // The dictionary is copied so later changes to the caller's map do not affect this
            // theme, but the style objects themselves are shared.
            _styleMap = new Dictionary<int, SharpMap.Styles.IStyle>(styleMap.Count);
            foreach (var pair in styleMap)
            {
                // Copy styles (not too deep copy)
                var attributeValue = pair.Key;
                _styleMap.Add(attributeValue, pair.Value);
            }
            _attributeIsMask = attributeIsMask;
            _default = defaultStyle;
        }

        public void SetStyleMap(Dictionary<int, SharpMap.Styles.IStyle> styleMap)
        {
            var newMap = new Dictionary<int, SharpMap.Styles.IStyle>(styleMap.Count);
            foreach (var pair in styleMap)
            {
                // Copy styles (not too deep copy)
                var attributeValue = pair.Key;
                newMap.Add(attributeValue, pair.Value);
            }
            // A new dictionary is built and then swapped in as a whole, so GetStyle never sees a
            // half-filled map.
            _styleMap = newMap;
        }

        /// <summary>
        /// Gets the style based on a feature attribute
        /// </summary>
        public SharpMap.Styles.IStyle GetStyle(SharpMap.Data.FeatureDataRow attribute)
        {
            // "Clone" style map
            var curMap = _styleMap;
            // A missing attribute name or a DBNull value falls back to the default style.
            if (string.IsNullOrWhiteSpace(_attributeName) || attribute.IsNull(_attributeName)) return _default;

            // Get attribute and convert to str
            var attributeString = attribute[_attributeName].ToString();
            // Throws if the attribute text is not an integer, so non-numeric columns cannot be
            // themed.
            var attribute_value = int.Parse(attributeString);
            if (_attributeIsMask && _currentJunctionType != JunctionEnum.None)
            {
                var shiftCount = GetBitShiftCountByJunctionType(_currentJunctionType);
                // Takes the two bits at the type's offset. Example: value 0x35 (0b110101) with
                // ByType (shift 2) gives 0b01 = 1.
                attribute_value = (attribute_value >> shiftCount) & 0b11;
            }
            // Keys that are not in the map, including mask fields with no style, get the default
            // style.
            if (curMap.TryGetValue(attribute_value, out SharpMap.Styles.IStyle value))
                return value;
            return _default;
        }

        /// <summary>
        /// Clones the theme
        /// </summary>
        public object Clone()
        {
            SharpMap.Styles.IStyle clonedDefault;
            if (_default is ICloneable cloneableDefault)
                clonedDefault = (SharpMap.Styles.IStyle)cloneableDefault.Clone();
            else // No other choice, just copy reference
                clonedDefault = _default;

            var clonedDictionary = new Dictionary<int, SharpMap.Styles.IStyle>(_styleMap.Count);
            foreach (var pair in _styleMap)
            {
                var attribute_val = pair.Key;
                var styles = pair.Value;
                clonedDictionary.Add(attribute_val, styles is ICloneable cloneable ? (SharpMap.Styles.IStyle)cloneable.Clone() : styles);
            }
            return new JunctionTheme(_attributeName, clonedDictionary, clonedDefault, _attributeIsMask) { _currentJunctionType = _currentJunctionType };
        }

        /// <summary>
        /// Field offsets are 2, 4 and 6; any other type, None included, throws.
        /// </summary>
        private int GetBitShiftCountByJunctionType(JunctionEnum type)
        {
            if (type == JunctionEnum.ByType) return 2;
            if (type == JunctionEnum.ByTraction) return 4;
            if (type == JunctionEnum.ByWidth) return 6;
            throw new ArgumentOutOfRangeException($"Junction theme cant operate with type {(int)type}");
        }
    }
}
