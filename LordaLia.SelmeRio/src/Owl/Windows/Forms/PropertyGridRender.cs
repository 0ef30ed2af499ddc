/*
 * Extends PropertyGrid so that its help panel and grid lines follow the current ToolStrip
 * renderer, and so that the whole selected object can be shown as read-only in a chosen text
 * color. The constructor reaches the private help panel and grid view through reflection.
 * OnHandleCreated wires color, renderer and resize events to Redraw, and OnHandleDestroyed removes
 * them. ReadOnly and selection changes attach a ReadOnlyAttribute to the selected object and
 * refresh the grid, with a flag that stops re-entry. SetReadOnlyColor writes the color into the
 * grid view's non-public GrayTextColor property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection;
#pragma warning disable 67

namespace Owl.Windows.Forms
{
    [Docking(DockingBehavior.Ask), System.ComponentModel.Description("PropertyGrid with Renderer"),
     System.ComponentModel.ToolboxItem(true)]
    public class PropertyGridRender : PropertyGrid
    {
        private readonly object _gridView;
        private bool _readOnly;
        private bool _refreshing;
        private readonly Control m_snap;
        private ToolStripRenderer _render;
        private Color _readOnlyColor = Color.FromArgb(1, 0, 0);

        /// <summary>
        /// Constructor
        /// </summary>
        public PropertyGridRender()
        {
            base.ToolStripRenderer = new ToolStripProfessionalRenderer();
            // The help panel and the grid view are private fields of PropertyGrid: doccomment and
            // gridView in .NET, help_panel and property_grid_view in Mono. SetReadOnlyColor
            // tolerates a null grid view while the help panel code does not.
            m_snap = (GetBaseField("doccomment") ?? GetBaseField("help_panel")) as Control;
            _gridView = (GetBaseField("gridView") ?? GetBaseField("property_grid_view")) as Control;
        }

        /// <summary>
        /// Returns null when PropertyGrid has no such instance field, so the constructor can fall
        /// through with ?? to the alternative field name.
        /// </summary>
        private object GetBaseField(string name) =>
            typeof(PropertyGrid).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            SystemColorsChanged += OnRedrawNeeded;
            // This is a static event, so the handler keeps this control reachable until it is
            // detached when the handle is destroyed.
            ToolStripManager.RendererChanged += OnRedrawNeeded;
            m_snap.Resize += OnRedrawNeeded;
            // Runs after base.OnHandleCreated so the child controls exist before colors and the
            // reflected property are applied.
            Redraw();
            SetReadOnlyColor();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            SystemColorsChanged -= OnRedrawNeeded;
            ToolStripManager.RendererChanged -= OnRedrawNeeded;
            m_snap.Resize -= OnRedrawNeeded;
            base.OnHandleDestroyed(e);
        }

        private void OnRedrawNeeded(object sender, EventArgs e) => Redraw();

        protected override void OnSelectedObjectsChanged(EventArgs e)
        {
            // Attaches the attribute before the base call raises SelectedObjectsChanged, so
            // handlers already see the read-only state.
            SetObjectAsReadOnly();
            base.OnSelectedObjectsChanged(e);
        }

        [System.ComponentModel.Category("Appearance"), Browsable(true), System.ComponentModel.Description("Get or set the HelpBackgroundImage")]
        public Image HelpBackgroundImage
        {
            set
            {
                // Comparing references skips the Invalidate when the same image is assigned again,
                // which Redraw does in System mode on every event.
                if (m_snap.BackgroundImage == value) { return; }
                m_snap.BackgroundImage = value;
                Invalidate();
            }
            get => m_snap.BackgroundImage;
        }

        /// <summary>
        /// Hides the base property; null means following ToolStripManager.Renderer, which Redraw
        /// copies into the base property.
        /// </summary>
        public ToolStripRenderer ToolStripRenderer
        {
            set
            {
                _render = value;
                // Before the handle exists the value is only stored, and OnHandleCreated applies
                // it later.
                if (IsHandleCreated) { Redraw(); }
            }
            get => _render;
        }

        [System.ComponentModel.Category("Appearance"), Browsable(true), System.ComponentModel.Description("Get or set ReadOnly for all Properties")]
        public bool ReadOnly
        {
            set
            {
                _readOnly = value;
                SetObjectAsReadOnly();
            }
            get => _readOnly;
        }

        [System.ComponentModel.Category("Appearance"), Browsable(true), System.ComponentModel.Description("Get or set Color for ReadOnly Properties")]
        public Color ReadOnlyColor
        {
            get => _readOnlyColor;
            set
            {
                // Skips the reflection write and the full Refresh when the color does not change.
                if (_readOnlyColor == value) { return; }
                _readOnlyColor = value;
                SetReadOnlyColor();
            }
        }

        private void Redraw()
        {
            base.ToolStripRenderer = _render ?? ToolStripManager.Renderer;
            // In System render mode the gradient is dropped, and the help panel goes back to its
            // default back color with no image.
            if (ToolStripManager.RenderMode == ToolStripManagerRenderMode.System)
            {
                LineColor = SystemColors.InactiveBorder;
                HelpBackColor = Color.Empty;
                HelpBackgroundImage = null;
                return;
            }
            // The explicit renderer wins only if it is professional. For example, a custom
            // non-professional _render with a professional global renderer still takes the global
            // color table.
            var professionalRenderer = _render as ToolStripProfessionalRenderer ?? ToolStripManager.Renderer as ToolStripProfessionalRenderer;
            if (professionalRenderer != null)
            {
                var c1 = professionalRenderer.ColorTable.ToolStripGradientBegin;
                var c2 = professionalRenderer.ColorTable.ToolStripGradientEnd;
                Bitmap bm = null;
                // A zero width or height would make the Bitmap constructor throw, so bm stays null
                // and the help image is cleared, for example while the panel is collapsed.
                if (m_snap.Width > 0 && m_snap.Height > 0)
                {
                    // The bitmap matches the panel's current size, which is why the panel's Resize
                    // event triggers Redraw.
                    bm = new Bitmap(m_snap.Width, m_snap.Height);
                    using (var g = Graphics.FromImage(bm))
                    {
                        using (var b = new LinearGradientBrush(m_snap.ClientRectangle, c1, c2, LinearGradientMode.Vertical))
                        {
                            g.FillRectangle(b, m_snap.ClientRectangle);
                        }
                    }
                }
                LineColor = professionalRenderer.ColorTable.ToolStripGradientMiddle;
                HelpBackColor = c1;
                HelpBackgroundImage = bm;
            }
        }

        private void SetObjectAsReadOnly()
        {
            if (SelectedObject == null) { return; }
            // Runs on every change, so setting false also attaches a new attribute over an earlier
            // read-only one for this instance.
            TypeDescriptor.AddAttributes(SelectedObject, new ReadOnlyAttribute(_readOnly));
            // Mono's Refresh sets the selected objects again, which comes back here.
            if (_refreshing) { return; }
            _refreshing = true;
            try { Refresh(); }
            finally { _refreshing = false; }
        }

        private void SetReadOnlyColor()
        {
            // A null grid view means neither field name was found, so no color can be set.
            if (_gridView == null) { return; }
            var pi = _gridView.GetType().GetProperty(@"GrayTextColor", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
            // If the grid view has no writable GrayTextColor, the color is kept in the field and
            // the grid is not refreshed.
            if (pi != null && pi.CanWrite)
            {
                pi.SetValue(_gridView, _readOnlyColor, null);
                Refresh();
            }
        }
    }
}
