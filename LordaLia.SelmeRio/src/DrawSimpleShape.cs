/*
 * Draws a straight line of a fixed color and width on a WinForms control by hooking its Paint
 * event, and can keep either end pinned to chosen client edges when the control resizes. The
 * constructor records each end's distance from its anchored edges using the control's client size
 * at that moment. The Resize handler turns those distances back into coordinates and invalidates
 * the control, so the Paint handler redraws with the moved points. Dispose releases the pen and
 * unhooks both handlers if the control is still alive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public class DrawSimpleShape : IDisposable
{
    private readonly Pen _pen;
    private readonly Control _ctrl;
    /// <summary>
    /// Current line ends in client coordinates; the Resize handler moves them and every Paint reads
    /// them.
    /// </summary>
    private Point _p1, _p2;
    private readonly AnchorStyles _anchor1, _anchor2;
    /// <summary>
    /// Distances of each end from its anchored edges, captured once at construction and never
    /// updated, so each resize is measured against the original layout rather than the previous
    /// size.
    /// </summary>
    private AnchorDistance _dist1, _dist2;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="DrawSimpleShape"/> class.
    /// </summary>
    /// <param name="ctrl">Control to attach painting</param>
    /// <param name="clr">Line color</param>
    /// <param name="width">Width of line color</param>
    /// <param name="p1">Start point of line to seting at first, according to control coordinate</param>
    /// <param name="p2">End point of line to seting at first, according to control coordinate</param>
    /// <param name="anchor1">Anchor of start point after resizing control; default is AnchorStyles.None</param>
    /// <param name="anchor2">Anchor of end point after resizing control; default is AnchorStyles.None</param>
    public DrawSimpleShape(Control ctrl, Color clr, float width, Point p1, Point p2,
        AnchorStyles anchor1 = AnchorStyles.None, AnchorStyles anchor2 = AnchorStyles.None)
    {
        // HasFlag with a combined value is true only when both flags are set, so a single side
        // passes but Left|Right or Top|Bottom is rejected, since one coordinate can't keep two
        // distances.
        if (anchor1.HasFlag(AnchorStyles.Left | AnchorStyles.Right))
            throw new ArgumentException("Invalid anchor1, Right and Left can't commbined");

        if (anchor1.HasFlag(AnchorStyles.Top | AnchorStyles.Bottom))
            throw new ArgumentException("Invalid anchor1, Top and Bottom can't commbined");

        if (anchor2.HasFlag(AnchorStyles.Left | AnchorStyles.Right))
            throw new ArgumentException("Invalid anchor2, Right and Left can't commbined");

        if (anchor2.HasFlag(AnchorStyles.Top | AnchorStyles.Bottom))
            throw new ArgumentException("Invalid anchor2, Top and Bottom can't commbined");

        if (width <= 0)
            throw new ArgumentOutOfRangeException("width", "Width is zero");

        if (clr == Color.Empty)
            throw new ArgumentNullException("clr", "Color is empty");

        _pen = new Pen(clr, width);
        _ctrl = ctrl ?? throw new ArgumentNullException("ctrl", "Control is null");
        _anchor1 = anchor1;
        _anchor2 = anchor2;
        _p1 = p1;
        _p2 = p2;

        // Painting is always hooked; resizing is hooked only when at least one end is anchored, so
        // an unanchored line keeps its original coordinates.
        _ctrl.Paint += _ctrl_Paint;

        if (anchor1 != AnchorStyles.None || anchor2 != AnchorStyles.None)
        {
            // Distances are measured against the current ClientSize, so the control should already
            // have its layout size when the constructor runs.
            _dist1 = CalcAnchorDistance(anchor1, _p1);
            _dist2 = CalcAnchorDistance(anchor2, _p2);
            _ctrl.Resize += _ctrl_Resize;
        }
    }

    public void Dispose()
    {
        this.Dispose(/*disposing: */true);
    }

    private void _ctrl_Resize(object sender, EventArgs e)
    {
        if (!(sender is Control ctrl))
        {
            return;
        }

        // Right is checked before Left and Top before Bottom, though the constructor forbids both
        // together; an axis with neither flag keeps its coordinate. Example: client width 200 and
        // p1.X 150 anchored Right stores a distance of 50; after widening to 300, p1.X becomes
        // 250.
        if (_anchor1.HasFlag(AnchorStyles.Right))
            _p1.X = ctrl.ClientSize.Width - _dist1.Right;
        else if (_anchor1.HasFlag(AnchorStyles.Left))
            _p1.X = _dist1.Left;

        // Bottom example: height 100 and Y 80 store a distance of 20; growing the height to 150
        // moves Y to 130.
        if (_anchor1.HasFlag(AnchorStyles.Top))
            _p1.Y = _dist1.Top;
        else if (_anchor1.HasFlag(AnchorStyles.Bottom))
            _p1.Y = ctrl.ClientSize.Height - _dist1.Bottom;

        if (_anchor2.HasFlag(AnchorStyles.Right))
            _p2.X = ctrl.ClientSize.Width - _dist2.Right;
        else if (_anchor2.HasFlag(AnchorStyles.Left))
            _p2.X = _dist2.Left;

        if (_anchor2.HasFlag(AnchorStyles.Top))
            _p2.Y = _dist2.Top;
        else if (_anchor2.HasFlag(AnchorStyles.Bottom))
            _p2.Y = ctrl.ClientSize.Height - _dist2.Bottom;

        // Invalidate only queues a repaint; the Paint handler then draws with the moved points.
        this.RefreshLine();
    }

    private void _ctrl_Paint(object sender, PaintEventArgs e)
    {
        e.Graphics.DrawLine(_pen, _p1, _p2);
    }

    /// <summary>
    /// Only the fields for set flags are filled and the rest stay zero; the Resize handler consults
    /// the same flags, so the zero fields are never read.
    /// </summary>
    private AnchorDistance CalcAnchorDistance(AnchorStyles anchor, Point p)
    {
        var dist = default(AnchorDistance);

        if (anchor.HasFlag(AnchorStyles.Bottom))
            dist.Bottom = _ctrl.ClientSize.Height - p.Y;

        if (anchor.HasFlag(AnchorStyles.Left))
            dist.Left = p.X;

        if (anchor.HasFlag(AnchorStyles.Right))
            dist.Right = _ctrl.ClientSize.Width - p.X;

        if (anchor.HasFlag(AnchorStyles.Top))
            dist.Top = p.Y;

        return dist;
    }

    private void RefreshLine()
    {
        _ctrl.Invalidate();
    }

    /// <summary>
    /// The _disposed guard makes repeated calls release the pen once. Handlers are removed only
    /// while the control is alive; removing a Resize handler that was never added leaves the event
    /// unchanged.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing && !_disposed)
        {
            _pen.Dispose();

            if (!_ctrl.IsDisposed)
            {
                _ctrl.Resize -= _ctrl_Resize;
                _ctrl.Paint -= _ctrl_Paint;
            }

            _disposed = true;
        }
    }

    /// <summary>
    /// Offsets in pixels: Left and Top are the point's own X and Y, Right and Bottom are measured
    /// back from the client width and height.
    /// </summary>
    private struct AnchorDistance
    {
        public int Left;
        public int Right;
        public int Top;
        public int Bottom;
    }
}
