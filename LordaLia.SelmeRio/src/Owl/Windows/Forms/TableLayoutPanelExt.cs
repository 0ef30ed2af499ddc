/*
 * Paints a table layout panel's background with a linear gradient instead of a flat fill. Three
 * fields hold the begin color, end color and angle, and the properties and SetBackgroundGradient
 * write them; each write calls Invalidate so the next paint uses the new values. OnPaintBackground
 * reads the fields, and uses the base painting when the client area is empty.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    public class TableLayoutPanelExt : TableLayoutPanel
    {
        private Color _backgroundGradientBegin = Color.Gainsboro;
        private Color _backgroundGradientEnd = Color.White;
        /// <summary>
        /// Angle in degrees passed to LinearGradientBrush, which sets the direction the blend runs
        /// from the begin color to the end color.
        /// </summary>
        private float _backgroundGradienAngle = 30;

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("BackgroundGradientBegin Color")]
        public Color BackgroundGradientBegin
        {
            get
            {
                return _backgroundGradientBegin;
            }
            set
            {
                _backgroundGradientBegin = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("BackgroundGradientEnd Color")]
        public Color BackgroundGradientEnd
        {
            get
            {
                return _backgroundGradientEnd;
            }
            set
            {
                _backgroundGradientEnd = value;
                this.Invalidate();
            }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Description("BackgroundGradient Angle")]
        public float ColorAngle
        {
            get
            {
                return _backgroundGradienAngle;
            }
            set
            {
                _backgroundGradienAngle = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Sets all three values with one Invalidate, instead of the three that setting each
        /// property would cause.
        /// </summary>
        public void SetBackgroundGradient(Color beginColor, Color endColor, float angle)
        {
            _backgroundGradientBegin = beginColor;
            _backgroundGradientEnd = endColor;
            _backgroundGradienAngle = angle;
            this.Invalidate();
        }

        public TableLayoutPanelExt()
        {
            InitializeComponent();
            // ResizeRedraw repaints the whole control on every resize, so the gradient is rebuilt
            // across the new size and not just drawn into newly exposed strips.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        private void InitializeComponent()
        {
            this.Size =  new System.Drawing.Size(100,50);
            this.Name = "TableLayoutPanelExt";
            this.Text = "Panel1";
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            Rectangle rect = ClientRectangle;
            // A zero width or height gives zero area, for example a 0 x 50 panel. The brush needs
            // a non-empty rectangle, so that case uses the base fill.
            int area = rect.Width * rect.Height;
            if (area > 0)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(rect, _backgroundGradientBegin, _backgroundGradientEnd, _backgroundGradienAngle))
                {
                    g.FillRectangle(brush, rect);
                }
            }
            else
            {
                base.OnPaintBackground(pevent);
            }
        }
    }
}
