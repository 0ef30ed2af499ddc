/*
 * Keeps grouping thresholds for one object type in three parallel lists: zoom, grouping value and
 * image. Add fills all three together, so index i in each list describes the same entry. The first
 * non-null image added becomes the default image.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.Map.GartaRa.Common
{
    /// <summary>
    /// Настройки группировки одного типа объектов
    /// Эти объекты не группируются
    /// </summary>
    public class GroupingSettingsData
    {
        private Image _defaultImg;
        private readonly GroupingTypeEnum _type;
        private readonly List<double> _zoom = new List<double>();
        private readonly List<int> _groupingValue = new List<int>();
        private readonly List<Image> _groupingImage = new List<Image>();

        public GroupingSettingsData(GroupingTypeEnum type)
        {
            _type = type;
        }

        public List<double> Zoom => _zoom;
        public List<int> GroupingValue => _groupingValue;
        public List<Image> GroupingImage => _groupingImage;
        public Image DefaultImage => _defaultImg;
        public GroupingTypeEnum Type => _type;

        /// <summary>
        /// Call this after all Add calls. If every image added was null, the default is still null
        /// and the slots stay null.
        /// </summary>
        public void SetImageToDefaultIfNull()
        {
            for (int i = 0; i < _groupingImage.Count; i++)
            {
                if(_groupingImage[i] == null)
                  _groupingImage[i] = _defaultImg;
            }
        }

        /// <summary>
        /// Appends to all three lists at once, so they stay the same length. For example, Add(2.0,
        /// 5, null) followed by Add(4.0, 10, img) makes img the default, and slot 0 stays null
        /// until SetImageToDefaultIfNull runs.
        /// </summary>
        public void Add(double zoom, int groupValue, Image img)
        {
            _zoom.Add(zoom);
            _groupingValue.Add(groupValue);
            _groupingImage.Add(img);
            if (_defaultImg == null && img != null)
                _defaultImg = img;
        }
    }
}
