// Stand-in for a DockPanelSuite theme (no theme package is served): the plainest pane strips, captions and
// windows, drawn with system colours; written against DockPanelSuite's public ThemeBase, not a published theme.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    public class PlainTheme : ThemeBase
    {
        public PlainTheme()
        {
            Skin = new DockPanelSkin();
            ColorPalette = new DockPanelColorPalette(new PlainPalette());
            ImageService = new PlainImages();
            PaintingService = new PlainPainting();
            var f = new PlainFactories();
            Extender.DockPaneFactory = f;
            Extender.FloatWindowFactory = f;
            Extender.DockWindowFactory = f;
            Extender.DockPaneCaptionFactory = f;
            Extender.DockPaneStripFactory = f;
            Extender.AutoHideStripFactory = f;
            Extender.AutoHideWindowFactory = f;
            Extender.DockIndicatorFactory = f;
            Extender.DockOutlineFactory = f;
            Extender.DockPaneSplitterControlFactory = f;
            Extender.WindowSplitterControlFactory = f;
            Extender.PaneIndicatorFactory = f;
            Extender.PanelIndicatorFactory = f;
        }
    }

    internal class PlainPalette : IPaletteFactory
    {
        /// <summary>
        /// Sets only the tool-window border and separator colours, and the palette's other entries
        /// stay as DockPanelColorPalette leaves them, whereas DockPanelSuite's published themes
        /// fill in their colours.
        /// </summary>
        public void Initialize(DockPanelColorPalette palette)
        {
            palette.ToolWindowBorder = SystemColors.ControlDark;
            palette.ToolWindowSeparator = SystemColors.ControlDark;
        }
    }

    internal class PlainPainting : IPaintingService
    {
        /// <summary>
        /// Each call makes a new pen or brush, and CleanUp frees nothing, unlike DockPanelSuite's
        /// PaintingService, which keeps one per colour and disposes of them in CleanUp.
        /// </summary>
        public Pen GetPen(Color color, int thickness) => new Pen(color, thickness);
        public SolidBrush GetBrush(Color color) => new SolidBrush(color);
        public void CleanUp() { }
    }

    internal class PlainFactories :
        DockPanelExtender.IDockPaneFactory, DockPanelExtender.IFloatWindowFactory, DockPanelExtender.IDockWindowFactory,
        DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IAutoHideStripFactory,
        DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IDockOutlineFactory,
        DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory,
        DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
    {
        public DockPane CreateDockPane(IDockContent content, DockState visibleState, bool show) => new PlainPane(content, visibleState, show);
        public DockPane CreateDockPane(IDockContent content, FloatWindow floatWindow, bool show) => new PlainPane(content, floatWindow, show);
        public DockPane CreateDockPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show) => new PlainPane(content, previousPane, alignment, proportion, show);
        public DockPane CreateDockPane(IDockContent content, Rectangle floatWindowBounds, bool show) => new PlainPane(content, floatWindowBounds, show);
        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane) => new PlainFloatWindow(dockPanel, pane);
        public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) => new PlainFloatWindow(dockPanel, pane, bounds);
        public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState)
        {
            // Mono's child windows are not cut to a region, so the panel would cover the MDI client and its
            // documents: there the documents are docked as windows in the panel instead.
            if (Type.GetType("Mono.Runtime") != null && dockPanel.DocumentStyle == DocumentStyle.DockingMdi)
                dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            return new PlainDockWindow(dockPanel, dockState);
        }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new PlainCaption(pane);
        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new PlainStrip(pane);
        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new PlainAutoHideStrip(panel);
        public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new DockPanel.AutoHideWindowControl(panel);
        public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) => new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
        public DockOutlineBase CreateDockOutline() => new PlainOutline();
        public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);
        public SplitterBase CreateSplitterControl(ISplitterHost host) => new SplitterBase();
        public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new PlainPaneIndicator();
        public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new PlainPanelIndicator(style);
    }

    internal class PlainPane : DockPane
    {
        public PlainPane(IDockContent content, DockState visibleState, bool show) : base(content, visibleState, show) { }
        public PlainPane(IDockContent content, FloatWindow floatWindow, bool show) : base(content, floatWindow, show) { }
        public PlainPane(IDockContent content, DockPane previousPane, DockAlignment alignment, double proportion, bool show) : base(content, previousPane, alignment, proportion, show) { }
        public PlainPane(IDockContent content, Rectangle floatWindowBounds, bool show) : base(content, floatWindowBounds, show) { }
    }

    internal class PlainFloatWindow : FloatWindow
    {
        public PlainFloatWindow(DockPanel dockPanel, DockPane pane) : base(dockPanel, pane) { }
        public PlainFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) : base(dockPanel, pane, bounds) { }
    }

    internal class PlainDockWindow : DockWindow
    {
        public PlainDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState) { }
    }

    /// <summary>Caption of a tool-window pane: its text on a plain bar.</summary>
    internal class PlainCaption : DockPaneCaptionBase
    {
        public PlainCaption(DockPane pane) : base(pane) { }

        protected override int MeasureHeight() => Font.Height + 6;

        /// <summary>
        /// Draws only the bar and its text, with no close, auto-hide or options buttons, which
        /// DockPanelSuite's captions carry.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.FillRectangle(DockPane.IsActivated ? SystemBrushes.ActiveCaption : SystemBrushes.InactiveCaption, ClientRectangle);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, new Rectangle(4, 0, Width - 8, Height),
                DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        protected override void OnRefreshChanges() => Invalidate();
    }

    /// <summary>Tab strip of a pane: one plain box per content, the active one raised.</summary>
    internal class PlainStrip : DockPaneStripBase
    {
        public PlainStrip(DockPane pane) : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override int MeasureHeight() => Font.Height + 8;

        // Called when a content becomes the pane's active one (shown, or activated by code or its tab). Mono gives the
        // panel no focus hook: its focus tracking, resumed, takes that content as the active document.
        protected override void EnsureTabVisible(IDockContent content)
        {
            if (DockPane.DockState == DockState.Document && DockPane.DockPanel.ActiveDocument != content)
            {
                DockPane.DockPanel.SuspendLayout(true);
                DockPane.DockPanel.ResumeLayout(true, true);
            }
        }

        /// <summary>
        /// Lays out tabs left to right from x = 2, each as wide as its text plus 16, with a 1-pixel
        /// gap, whatever the strip's width is, so tabs past its right edge cannot be seen, whereas
        /// DockPanelSuite's strips offer an overflow list. For example, text 60 wide gives a tab
        /// width of 76, which puts the next tab at 79.
        /// </summary>
        private void LayoutTabs()
        {
            int x = 2;
            for (int i = 0; i < Tabs.Count; i++)
            {
                var tab = Tabs[i];
                int w = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 16;
                tab.Rectangle = new Rectangle(x, 2, w, Height - 2);
                x += w + 1;
            }
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            LayoutTabs();
            return tab.Rectangle ?? Rectangle.Empty;
        }

        protected override int HitTest(Point point)
        {
            LayoutTabs();
            for (int i = 0; i < Tabs.Count; i++)
                if (Tabs[i].Rectangle.HasValue && Tabs[i].Rectangle.Value.Contains(point)) return i;
            return -1;
        }

        public override GraphicsPath GetOutline(int index)
        {
            LayoutTabs();
            var path = new GraphicsPath();
            var rc = RectangleToScreen(Tabs[index].Rectangle ?? Rectangle.Empty);
            path.AddRectangle(Rectangle.Union(DockPane.RectangleToScreen(DockPane.DisplayingRectangle), rc));
            return path;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int index = HitTest(e.Location);
            if (e.Button == MouseButtons.Left && index >= 0)
                Tabs[index].Content.DockHandler.Activate();
        }

        /// <summary>
        /// No close buttons or icons are drawn on the tabs, unlike DockPanelSuite's strips.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            LayoutTabs();
            e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, Height - 1, Width, Height - 1);
            for (int i = 0; i < Tabs.Count; i++)
            {
                var tab = Tabs[i];
                var rc = tab.Rectangle ?? Rectangle.Empty;
                bool active = tab.Content == DockPane.ActiveContent;
                e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, rc);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rc.X, rc.Y, rc.Width - 1, rc.Height - 1);
                TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, rc, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }

        protected override void OnRefreshChanges() => Invalidate();
    }

    /// <summary>
    /// Strip of auto-hidden contents: none is shown. The strip control spans the whole panel, and Mono's child
    /// windows are not cut to a region, so it is kept at zero size not to cover the docked windows.
    /// </summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        public PlainAutoHideStrip(DockPanel panel) : base(panel) { }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            => base.SetBoundsCore(x, y, 0, 0, specified);

        protected override int MeasureHeight() => Font.Height + 6;

        protected override Rectangle GetTabBounds(Tab tab) => Rectangle.Empty;

        protected override IDockContent HitTest(Point point) => null;
    }

    /// <summary>Drag outline: none is drawn.</summary>
    internal class PlainOutline : DockOutlineBase
    {
        protected override void OnShow() { }
        protected override void OnClose() { }
    }

    /// <summary>Docking target at one edge of the panel: a small box that answers its own edge.</summary>
    internal class PlainPanelIndicator : PictureBox, DockPanel.IPanelIndicator
    {
        private readonly DockStyle _style;

        public PlainPanelIndicator(DockStyle style)
        {
            _style = style;
            Size = new Size(24, 24);
            BackColor = SystemColors.Highlight;
        }

        /// <summary>
        /// Status is kept here and in PlainPaneIndicator but never changes the box's look, unlike
        /// DockPanelSuite's indicators, which switch to a highlighted image for it.
        /// </summary>
        public DockStyle Status { get; set; }

        public DockStyle HitTest(Point pt) => Visible && ClientRectangle.Contains(PointToClient(pt)) ? _style : DockStyle.None;
    }

    /// <summary>Docking target over a pane: a box whose middle docks as a tab and whose sides dock beside.</summary>
    internal class PlainPaneIndicator : PictureBox, DockPanel.IPaneIndicator
    {
        public PlainPaneIndicator()
        {
            Size = new Size(72, 72);
            BackColor = SystemColors.Highlight;
        }

        public DockStyle Status { get; set; }

        /// <summary>
        /// Where DockPanelSuite tests a diamond of five hotspots, this cuts the box into thirds of
        /// Width, testing columns first. At Width 72 a third is 24, so an x under 24 gives Left and
        /// an x of 48 or more gives Right, corners included, and only the middle column is split by
        /// y into Top, Fill and Bottom.
        /// </summary>
        public DockStyle HitTest(Point pt)
        {
            if (!Visible) return DockStyle.None;
            var p = PointToClient(pt);
            if (!ClientRectangle.Contains(p)) return DockStyle.None;
            int third = Width / 3;
            if (p.X < third) return DockStyle.Left;
            if (p.X >= 2 * third) return DockStyle.Right;
            if (p.Y < third) return DockStyle.Top;
            if (p.Y >= 2 * third) return DockStyle.Bottom;
            return DockStyle.Fill;
        }

        /// <summary>
        /// The whole square is the indicator's shape, whereas DockPanelSuite's pane indicator gives
        /// a diamond.
        /// </summary>
        public GraphicsPath DisplayingGraphicsPath
        {
            get
            {
                var path = new GraphicsPath();
                path.AddRectangle(ClientRectangle);
                return path;
            }
        }
    }

    /// <summary>Blank images for the buttons and docking indicators.</summary>
    internal class PlainImages : IImageService
    {
        /// <summary>
        /// One shared blank bitmap answers every image property, so no button or indicator shows a
        /// picture, unlike a published theme.
        /// </summary>
        private static readonly Bitmap _blank = new Bitmap(16, 16);
        public Bitmap Dockindicator_PaneDiamond => _blank;
        public Bitmap Dockindicator_PaneDiamond_Fill => _blank;
        public Bitmap Dockindicator_PaneDiamond_Hotspot => _blank;
        public Bitmap DockIndicator_PaneDiamond_HotspotIndex => _blank;
        public Image DockIndicator_PanelBottom => _blank;
        public Image DockIndicator_PanelFill => _blank;
        public Image DockIndicator_PanelLeft => _blank;
        public Image DockIndicator_PanelRight => _blank;
        public Image DockIndicator_PanelTop => _blank;
        public Bitmap DockPane_Close => _blank;
        public Bitmap DockPane_List => _blank;
        public Bitmap DockPane_Dock => _blank;
        public Bitmap DockPaneActive_AutoHide => _blank;
        public Bitmap DockPane_Option => _blank;
        public Bitmap DockPane_OptionOverflow => _blank;
        public Bitmap DockPaneActive_Close => _blank;
        public Bitmap DockPaneActive_Dock => _blank;
        public Bitmap DockPaneActive_Option => _blank;
        public Bitmap DockPaneHover_Close => _blank;
        public Bitmap DockPaneHover_List => _blank;
        public Bitmap DockPaneHover_Dock => _blank;
        public Bitmap DockPaneActiveHover_AutoHide => _blank;
        public Bitmap DockPaneHover_Option => _blank;
        public Bitmap DockPaneHover_OptionOverflow => _blank;
        public Bitmap DockPanePress_Close => _blank;
        public Bitmap DockPanePress_List => _blank;
        public Bitmap DockPanePress_Dock => _blank;
        public Bitmap DockPanePress_AutoHide => _blank;
        public Bitmap DockPanePress_Option => _blank;
        public Bitmap DockPanePress_OptionOverflow => _blank;
        public Bitmap DockPaneActiveHover_Close => _blank;
        public Bitmap DockPaneActiveHover_Dock => _blank;
        public Bitmap DockPaneActiveHover_Option => _blank;
        public Image TabActive_Close => _blank;
        public Image TabInactive_Close => _blank;
        public Image TabLostFocus_Close => _blank;
        public Image TabHoverActive_Close => _blank;
        public Image TabHoverInactive_Close => _blank;
        public Image TabHoverLostFocus_Close => _blank;
        public Image TabPressActive_Close => _blank;
        public Image TabPressInactive_Close => _blank;
        public Image TabPressLostFocus_Close => _blank;
    }
}
