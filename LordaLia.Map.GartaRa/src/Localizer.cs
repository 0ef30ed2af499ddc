/*
 * Supplies translated UI strings for a small fixed set of keys in Ukrainian, English and Russian
 * from a static table. GetLocalizer picks a table by the first two letters of a culture name and
 * falls back to English when no language matches. It wraps the chosen dictionary in a Localizer
 * instance. Each string property looks up its own name as the key and returns Unknown when the key
 * is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LordaLia.Map.GartaRa
{
    internal class Localizer
    {
        #region Static Block

        /// <summary>
        /// Entry keys must match the property names below exactly, because lookup uses nameof; a
        /// key added here without a property is never read.
        /// </summary>
        static List<(string lang, Dictionary<string, string> values)> _values = new List<(string lang, Dictionary<string, string> values)>()
        {
            //укр (локаль)
            ("uk", new Dictionary<string, string>()
            {
                {"Gp_TotalObjects"     , "Усього об'єктів" },
                {"COM_RouteStart"      , "Початок маршруту" },
                {"COM_RouteVia"        , "Станція, через яку проходить маршрут" },
                {"COM_RouteEnd"        , "Кінець маршруту" },
                {"COM_BorderStn"       , "Погранперехід" },
            }),

            //англ
            ("en", new Dictionary<string, string>()
            {
                {"Gp_TotalObjects"     , "Total objects" },
                {"COM_RouteStart"      , "Start of the route" },
                {"COM_RouteVia"        , "Station through which the route passes" },
                {"COM_RouteEnd"        , "End of the route" },
                {"COM_BorderStn"       , "Border crossing" },
            }),

            //рус (локаль)
            ("ru", new Dictionary<string, string>()
            {
                {"Gp_TotalObjects"     , "Всего объектов" },
                {"COM_RouteStart"      , "Начало маршрута" },
                {"COM_RouteVia"        , "Станция, через которую проходит маршрут" },
                {"COM_RouteEnd"        , "Конец маршрута" },
                {"COM_BorderStn"       , "Погранпереход" },
            }),
        };

        internal static Localizer GetLocalizer(string cultureName)
        {
            // Null or one-character names return null rather than the English fallback, so callers
            // must handle a null result.
            if (cultureName is null || cultureName.Length < 2) return null;

            // Only the language part is compared, case-sensitively: uk-UA selects uk, while EN-US
            // yields EN, finds nothing and falls back to English.
            var lang = cultureName.Substring(0, 2);

            // FirstOrDefault on this tuple list returns a tuple of two nulls when nothing matches,
            // which is what the check below detects.
            var (culture, values) = _values.FirstOrDefault(p => p.lang == lang);
            if(culture == default && values == default) // значения по умолчанию
            {
                (culture, values) = _values.FirstOrDefault(p => p.lang == "en");
            }

            // The instance holds a reference to the shared static dictionary, not a copy of it.
            return new Localizer(culture, values);
        }

        #endregion

        /// <summary>
        /// Returned by every property whose key is missing from the chosen dictionary.
        /// </summary>
        readonly String _defValue = "Unknown";

        readonly string _cultureName;
        readonly Dictionary<string, string> _localDic;

        /// <summary>
        /// Только для наследования
        /// </summary>
        protected Localizer() { }

        /// <summary>
        /// Вспомогательный конструктор.
        /// Инициация простых полей.
        /// </summary>
        /// <param name="cultureName"></param>
        /// <param name="LocalDic"></param>
        protected Localizer(string cultureName, Dictionary<string, string> LocalDic)
        {
            _cultureName = cultureName;
            _localDic = LocalDic;
        }

        public string CultureName
        {
            get { return _cultureName; }
        }

        /// <summary>
        /// Всего объектов (групповая операция)
        /// </summary>
        public string Gp_TotalObjects => GetValue(nameof(Gp_TotalObjects));

        public string COM_RouteStart => GetValue(nameof(COM_RouteStart));
        public string COM_RouteVia => GetValue(nameof(COM_RouteVia));
        public string COM_RouteEnd => GetValue(nameof(COM_RouteEnd));
        public string COM_BorderStn => GetValue(nameof(COM_BorderStn));

        private string GetValue(string propName)
        {
            // A missing key is not an error; for example, a new property with no table entry
            // yields Unknown in every language.
            if (!_localDic.TryGetValue(propName, out var value))
                return _defValue;
            return value; 
        }
    }
}
