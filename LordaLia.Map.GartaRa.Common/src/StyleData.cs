using System.Drawing;
using System.Linq;

namespace LordaLia.Map.GartaRa.Common
{
    /// <summary>
    /// Стиль объекта на карте
    /// </summary>
    public class StyleData
    {
        /// <summary>
        /// Selects which fields Equals and GetHashCode compare; fixed at construction.
        /// </summary>
        private readonly bool _isSimpleStyle;

        private StyleData() { }

        /// <summary>
        /// Простой стиль
        /// </summary>
        /// <param name="selectable">признак кликабельности объекта</param>
        /// <param name="image">изображение объекта</param>
        /// <param name="font">шрифт</param>
        /// <param name="foreColor">цвет шрифта</param>
        /// <param name="backColor">не используется в стиле</param>
        /// <param name="allowGrouping">разрешить группировку объектов</param>
        public StyleData(bool selectable, Image image, Font font, Color foreColor, Color backColor, Point offset, bool allowGrouping)
        {
            // The complex constructor chains here and then resets this flag to false.
            _isSimpleStyle = true;
            Selectable = selectable;
            Image = image;
            Font = font;
            ForeColor = foreColor;
            BackColor = backColor;
            Offset = offset;
            AllowGrouping = allowGrouping;
        }

        /// <summary>
        /// Сложный стиль
        /// </summary>
        /// <param name="selectable">признак кликабельности объекта</param>
        /// <param name="font">шрифт</param>
        /// <param name="foreColor">цвет шрифта</param>
        /// <param name="pen">Тип примитива</param>
        /// <param name="widthRange">массив толщин линий для разного масштаба</param>
        /// <param name="zoomRange">массив масштабов для показа линий</param>
        public StyleData(bool selectable, Font font, Color foreColor, Point offset, Pen pen, float[] widthRange, float[] zoomRange, float[] compoundArray)
            : this(selectable, null, font, foreColor, Color.Blue, offset, false)
        {
            // Runs after the simple constructor, so Image stays null, BackColor is Blue and
            // AllowGrouping is false.
            _isSimpleStyle = false;
            Pen = pen;
            WidthRange = widthRange;
            ZoomRange = zoomRange;
            CompoundArray = compoundArray;
        }

        public bool IsSimpleStyle => _isSimpleStyle;
        /// <summary>
        /// Свойство кликабельности объекта
        /// </summary>
        public bool Selectable { get; }
        /// <summary>
        /// Изображение объекта
        /// </summary>
        public Image Image { get; }
        /// <summary>
        /// Шрифт
        /// </summary>
        public Font Font { get; }
        /// <summary>
        /// Цвет текста
        /// </summary>
        public Color ForeColor { get; }
        /// <summary>
        /// Цвет фона текста
        /// </summary>
        public Color BackColor { get; }
        /// <summary>
        /// Расположение картинки относительно точки позиции объекта
        /// </summary>
        public Point Offset { get; }
        /// <summary>
        /// Разрешить группировку объектов
        /// </summary>
        public bool AllowGrouping { get; }
        /// <summary>
        /// Отрисовщик линии
        /// </summary>
        public Pen Pen { get; }
        /// <summary>
        /// Диапазон толщины линии
        /// </summary>
        public float[] WidthRange { get; }
        /// <summary>
        /// Диапазон масштабов в котром доступна линия
        /// </summary>
        public float[] ZoomRange { get; }
        /// <summary>
        /// Selectable, Font, ForeColor, the pen's colour, width and dash style, the contents of the
        /// width and zoom ranges and this array's reference hash distinguish complex styles; two
        /// compound arrays with equal contents but different instances compare unequal.
        /// </summary>
        public float[] CompoundArray { get; }
        /// <summary>
        /// Перегрузка сравнения стилей
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A null or foreign type yields false before any field is read.
            if (!(obj is StyleData objStyle))
            {
                return false;
            }

            if (ReferenceEquals(this, objStyle))
            {
                return true;
            }

            // The flag of this instance alone chooses the branch, so comparing a simple style with
            // a complex one can differ depending on which side calls Equals.
            if (_isSimpleStyle)
            {
                // Image and Font are compared by hash code, so equality follows whatever hashing
                // those objects use.
                if (Selectable != objStyle.Selectable || Image?.GetHashCode() != objStyle.Image?.GetHashCode() || Font?.GetHashCode() != objStyle.Font?.GetHashCode() ||
                    ForeColor != objStyle.ForeColor || BackColor != objStyle.BackColor || Offset != objStyle.Offset || AllowGrouping != objStyle.AllowGrouping)
                {
                    return false;
                }
            }
            else
            {
                // The pen and the ranges are compared by value, as a style rebuilt for removal
                // holds new instances of them; Font is compared by hash code.
                if (Selectable != objStyle.Selectable || CompoundArray?.GetHashCode() != objStyle.CompoundArray?.GetHashCode() ||
                    Pen?.Color != objStyle.Pen?.Color || Pen?.Width != objStyle.Pen?.Width || Pen?.DashStyle != objStyle.Pen?.DashStyle ||
                    !SameRange(WidthRange, objStyle.WidthRange) || !SameRange(ZoomRange, objStyle.ZoomRange) ||
                    Font?.GetHashCode() != objStyle.Font?.GetHashCode() || ForeColor != objStyle.ForeColor)
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Кеширование стилей на карте
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The hash joins the same fields Equals compares, keeping equal styles in the same
            // bucket when used as cache keys.
            if(_isSimpleStyle)
                return ($"{Selectable}*{Image?.GetHashCode()}*{Font?.GetHashCode()}*{ForeColor.GetHashCode()}*" +
                       $"{BackColor.GetHashCode()}*{Offset.X}*{Offset.Y}*{AllowGrouping}").GetHashCode();
            // Uses Selectable, the compound array reference, the pen's values, Font and ForeColor,
            // mirroring the complex branch of Equals.
            return ($"{Selectable}*{CompoundArray?.GetHashCode()}*{Pen?.Color.ToArgb()}*{Pen?.Width}*{Pen?.DashStyle}*" +
                    $"{Font?.GetHashCode()}*{ForeColor.GetHashCode()}").GetHashCode();
        }

        private static bool SameRange(float[] a, float[] b) => a == b || (a != null && b != null && a.SequenceEqual(b));
    }
}
