using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// One pool of 14 colours shared across the process. Busy marks a colour as handed out.
    /// </summary>
    static class MapColorManager
    {
        class ColorItem
        {
            public ColorItem(Boolean busy, Color color)
            {
                Busy = busy;
                Color = color;
            }
            public Boolean Busy { get; set; }
            public Color Color { get; }
        }
        private readonly static List<ColorItem> _colorTable = new List<ColorItem>(14)
        {
            new ColorItem(false, Color.Blue),
            new ColorItem(false, Color.SkyBlue),
            new ColorItem(false, Color.Brown),
            new ColorItem(false, Color.Peru),
            new ColorItem(false, Color.CadetBlue),
            new ColorItem(false, Color.Lime),
            new ColorItem(false, Color.Chocolate),
            new ColorItem(false, Color.Orange),
            new ColorItem(false, Color.Red),
            new ColorItem(false, Color.Tomato),
            new ColorItem(false, Color.DarkGoldenrod),
            new ColorItem(false, Color.Goldenrod),
            new ColorItem(false, Color.Black),
            new ColorItem(false, Color.DarkGray),
        };

        /// <summary>
        /// Отслеживает ключи и цвета арендованных маршрутов
        /// </summary>
        private readonly static Dictionary<string, Color> _rentedColors = new Dictionary<string, Color>(100);
        private readonly static Random _rnd = new Random();

        /// <summary>
        /// Получить доступный цвет для отрисовки маршрута судки
        /// </summary>
        /// <returns>Доступный цвет для отрисовки</returns>
        public static Color TakeFreeColor()
        {
            // Free colours are handed out in table order, so the first route gets blue.
            ColorItem cl = _colorTable.FirstOrDefault(p => !p.Busy);
            // Если нет свободного цвета — возьмём любой из цветовой таблицы
            if (cl == null)
            {
                // With all 14 busy, a random table colour is reused, so two routes can share a
                // colour.
                int r = _rnd.Next(_colorTable.Count);
                cl = _colorTable[r];
            }
            cl.Busy = true;
            return cl.Color;
        }

        /// <summary>
        /// Получить доступный цвет для отрисовки маршрута судки
        /// </summary>
        /// <returns>Доступный цвет для отрисовки</returns>
        public static Color TakeFreeColor(string key)
        {
            if(string.IsNullOrWhiteSpace(key))
            {
                return TakeFreeColor();
            }
            // The same key keeps getting the same colour until it is returned. A keyed colour is
            // also marked busy in the pool.
            if(!_rentedColors.TryGetValue(key, out Color color))
            {
                color = TakeFreeColor();
                _rentedColors.Add(key, color);
            }
            return color;
        }

        /// <summary>
        /// Вернуть цвет маршрута в системный занятый пул
        /// </summary>
        /// <param name="color">Цвет маршрута, использованного ранее</param>
        public static void ReturnColor(Color color)
        {
            // Colours not in the table, such as a user-chosen one, are ignored. Freeing a colour
            // shared by several routes frees it for all of them.
            ColorItem cl = _colorTable.FirstOrDefault(p => p.Color == color);
            if (cl != null)
                cl.Busy = false;
        }
        /// <summary>
        /// Вернуть цвет маршрута в системный занятый пул
        /// </summary>
        /// <param name="key">Уникальный ключ ранее арендованного цвета</param>
        /// <param name="color">Цвет маршрута, использованного ранее</param>
        public static void ReturnColor(string key, Color color)
        {
            // The colour is released even when the key was never rented.
            if(!string.IsNullOrWhiteSpace(key))
                _rentedColors.Remove(key);
            ReturnColor(color);
        }
    }
}
