using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms.MultiColumnTreeExt
{
    /// <summary>
    /// Tooltip that keeps a title per control beside its text and shows both on demand at a point of
    /// the control. AnimationSpeed 0 turns animation and fading off; ShowShadow is kept as set, the
    /// plain tooltip window draws no shadow of its own.
    /// </summary>
    public class ToolTip : System.Windows.Forms.ToolTip
    {
        private readonly Dictionary<Control, string> _titles = new Dictionary<Control, string>();
        private int _animationSpeed = 1;

        public bool ShowShadow { get; set; } = true;

        public int AnimationSpeed
        {
            get => _animationSpeed;
            set
            {
                _animationSpeed = value;
                UseAnimation = value > 0;
                UseFading = value > 0;
            }
        }

        public void SetToolTipTitle(Control control, string title)
        {
            _titles[control] = title;
        }

        public string GetToolTipTitle(Control control)
        {
            return _titles.TryGetValue(control, out var title) ? title : null;
        }

        /// <summary>
        /// Shows the control's text under its title, the location being relative to the control, for
        /// AutoPopDelay milliseconds.
        /// </summary>
        public void show(Control control, Point location)
        {
            ToolTipTitle = GetToolTipTitle(control) ?? string.Empty;
            Show(GetToolTip(control), control, location, AutoPopDelay);
        }
    }
}
