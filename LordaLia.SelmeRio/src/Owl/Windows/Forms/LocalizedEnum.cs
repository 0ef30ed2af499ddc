/*
 * Pairs each enum value with a display name read from the resources of the enum's own assembly.
 * Those resources are located once per enum type and reused. GetValues lists every value in
 * Enum.GetValues order, and each name falls back to the member name, so the list is complete even
 * with no resources at all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Resources;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// An enum value with its display name, read from the enum assembly's Properties.Resources
    /// under the key "EnumType_[Suffix_]Member". A key that is not found shows the member name.
    /// </summary>
    public class LocalizedEnum<T> where T : struct, IComparable, IFormattable, IConvertible
    {
        /// <summary>
        /// Static fields of a generic class exist once per T, so each enum type keeps its own
        /// search result. _resMan stays null when the search found nothing.
        /// </summary>
        private static ResourceManager _resMan;
        private static bool _resManSearched;

        private LocalizedEnum(T value, string name)
        {
            Value = value;
            Name = name;
        }

        public T Value { get; }

        public string Name { get; }

        public override string ToString() => Name;

        public static ReadOnlyCollection<LocalizedEnum<T>> GetValues(string suffix = null)
        {
            return new ReadOnlyCollection<LocalizedEnum<T>>(Enum.GetValues(typeof(T)).Cast<T>().Select(p => GetValue(p, suffix)).ToList());
        }

        public static LocalizedEnum<T> GetValue(T value, string suffix = null)
        {
            var member = value.ToString();
            // For an enum Shape, member Circle and suffix Short, the key is Shape_Short_Circle;
            // without a suffix it is Shape_Circle.
            var key = typeof(T).Name + "_" + (string.IsNullOrEmpty(suffix) ? string.Empty : suffix + "_") + member;
            string name = null;
            try
            {
                // A missing key returns null and a missing resource set throws; both cases end
                // with the member name as the display name.
                name = GetResourceManager()?.GetString(key, CultureInfo.CurrentUICulture);
            }
            catch (MissingManifestResourceException)
            {
            }
            return new LocalizedEnum<T>(value, string.IsNullOrEmpty(name) ? member : name);
        }

        private static ResourceManager GetResourceManager()
        {
            if (!_resManSearched)
            {
                _resManSearched = true;
                var asm = typeof(T).Assembly;
                const string ext = ".resources";
                var resName = asm.GetManifestResourceNames().FirstOrDefault(p => p.EndsWith(".Properties.Resources" + ext));
                if (resName != null)
                {
                    // ResourceManager expects the base name without the .resources ending, so for
                    // example A.Properties.Resources.resources becomes A.Properties.Resources.
                    _resMan = new ResourceManager(resName.Substring(0, resName.Length - ext.Length), asm);
                }
            }
            return _resMan;
        }
    }
}
