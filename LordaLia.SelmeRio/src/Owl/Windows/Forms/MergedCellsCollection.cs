using System.Collections.ObjectModel;
using System.Drawing;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// Each Point holds a range: X is the first column and Y is the last.
    /// </summary>
    public class MergedCellsCollection : ObservableCollection<Point>
    {
        /// <summary>
        /// Hides the base Add, so calls through a base-typed reference skip this check.
        /// </summary>
        public new void Add(Point item)
        {
            // Check and refuse to add invalid Points
            if (item.X > -1 && item.Y > item.X) base.Add(item);
        }
    }
}
