/*
 * A WinForms Panel that paints its client area with a two-color linear gradient instead of a plain
 * BackColor fill. The begin color, end color and angle live in three fields. Every property setter
 * and SetBackgroundGradient invalidate the panel, and OnPaintBackground reads the fields on each
 * repaint to build a new brush.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

//
// Класс PanelGradientBase - Базовый класс для раскрашивания цветного фона.
//

namespace LordaLia.SelmeRio {
internal class PanelGradientBase : System.Windows.Forms.Panel
{
    #region Constructor

    private Color _backgroundGradientBegin = Color.Gainsboro;
    private Color _backgroundGradientEnd = Color.White;
    private float _backgroundGradienAngle = 30;

    /// <summary>
    /// Конствуктор текущего класса
    /// </summary>
    public PanelGradientBase()
    {
        InitializeComponent();

        // ResizeRedraw repaints the whole panel on every resize. The gradient is laid out over the
        // full client rectangle, so repainting only the newly exposed area would leave the old
        // gradient in the part already painted.
        this.SetStyle(ControlStyles.ResizeRedraw, true);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Задает начальный цвет градиентной фоновой раскраски клиентской области панели.
    /// </summary>
    [Browsable(true)]
    [Category("Appearance")]
    [Description("BackgroundGradientBegin Color")]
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

    /// <summary>
    /// Задает конечный цвет градиентной фоновой раскраски клиентской области панели.
    /// </summary>
    [Category("Appearance")]
    [Browsable(true)]
    [Description("BackgroundGradientEnd Color")]
    public Color BackgroundGradientEnd
    {
        get { return this._backgroundGradientEnd; }
        set { this._backgroundGradientEnd = value; this.Invalidate(); }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [Description("BackgroundGradient Angle")]
    public float ColorAngle
    {
        get { return this._backgroundGradienAngle; }
        set { this._backgroundGradienAngle = value; this.Invalidate(); }
    }

    #endregion

    /// <summary>
    /// Sets all three values with a single Invalidate call, rather than one call per property
    /// setter.
    /// </summary>
    public void SetBackgroundGradient(System.Drawing.Color beginColor,
                                      System.Drawing.Color endColor, float angle)
    {
        this._backgroundGradientBegin = beginColor;
        this._backgroundGradientEnd = endColor;
        this._backgroundGradienAngle = angle;

        this.Invalidate();
    }

    #region Методы

    private void InitializeComponent()
    {
        this.Size = new System.Drawing.Size(100, 50);
        this.Name = "PanelmGradientBase";
        this.Text = "Panel1";
    }

    /// <summary>
    /// Does not call the base method, so BackColor is never painted. The brush spans
    /// ClientRectangle at _backgroundGradienAngle degrees, measured clockwise from the x axis, and
    /// is disposed when the using block ends.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        Graphics graph = pevent.Graphics;
        Rectangle rect = this.ClientRectangle;

        Brush bkBrush;
        using (LinearGradientBrush linGrBrush = new LinearGradientBrush
               (rect, this._backgroundGradientBegin,
                      this._backgroundGradientEnd,
                      this._backgroundGradienAngle))
        {                 
            bkBrush = linGrBrush;

            graph.FillRectangle(bkBrush, rect);
        }
    }

    #endregion
}
}
