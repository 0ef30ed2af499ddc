using System;
using System.Collections.Generic;
using System.Drawing;
using LordaLia.Map.GartaRa.Common;
using SharpMap.Rendering.Thematics;
using SharpMap.Styles;

namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// Builds the theme that places each station caption by the station's labelPosit value: the label
    /// style of the template, aligned to the named side of the station and moved a few pixels off it.
    /// Template (0) and values outside the enum keep the template style.
    /// </summary>
    internal class StationLabelThemeFactory
    {
        private const int _labelGap = 4;

        public UniqueValuesTheme<int> CreateTheme(LabelStyle templateStyle)
        {
            var styles = new Dictionary<int, IStyle>();
            foreach (StnLabelPositionEnum position in Enum.GetValues(typeof(StnLabelPositionEnum)))
            {
                if (position == StnLabelPositionEnum.Template)
                    continue;

                // TopLeft..BottomRight run row by row: column 0 left, 1 centre, 2 right; row 0 above,
                // 1 level with the station, 2 below
                var column = ((int)position - 1) % 3;
                var row = ((int)position - 1) / 3;
                var style = templateStyle.Clone();
                style.HorizontalAlignment = column == 0 ? LabelStyle.HorizontalAlignmentEnum.Right
                    : column == 1 ? LabelStyle.HorizontalAlignmentEnum.Center : LabelStyle.HorizontalAlignmentEnum.Left;
                style.VerticalAlignment = row == 0 ? LabelStyle.VerticalAlignmentEnum.Bottom
                    : row == 1 ? LabelStyle.VerticalAlignmentEnum.Middle : LabelStyle.VerticalAlignmentEnum.Top;
                style.Offset = new PointF((column - 1) * _labelGap, (row - 1) * _labelGap);
                styles[(int)position] = style;
            }

            return new UniqueValuesTheme<int>(TmLayers._StationLabelPositionColumn, styles, templateStyle);
        }
    }
}
