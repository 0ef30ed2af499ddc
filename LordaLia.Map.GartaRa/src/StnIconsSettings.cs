/*
 * Stores an image and a draw offset per integer key; Add with an existing key replaces the entry,
 * and GetSettings yields the pairs lazily in dictionary order.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.Map.GartaRa
{
    internal class StnIconsSettings
    {
        private readonly Dictionary<int, System.Tuple<Image, Point>> _dict = new Dictionary<int, System.Tuple<Image, Point>>(40);
        private readonly Bitmap _defaultImg = new Bitmap(1, 1);

        public void Add(Point offset, Image img, int key)
        {
            _dict[key] = new System.Tuple<Image, Point>(img, offset);
        }

        public IEnumerable<KeyValuePair<int, System.Tuple<Image, Point>>> GetSettings()
        {
            foreach (var value in _dict)
                yield return value;
        }

    }
}
