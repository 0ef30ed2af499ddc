/*
 * Maps content alignments to the horizontal and vertical StringAlignment used for drawing, and
 * asks the desktop window manager for a form's frame on screen. The grid variants convert through
 * the plain ContentAlignment mapping, so both enums give the same result for the same position.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// Alignment conversions for drawing and the bounds of a form with its frame.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Horizontal part only: Center positions map to Center and Right positions to Far. Every
        /// Left position, and any value not listed, falls through to Near.
        /// </summary>
        public static StringAlignment GetAlignment(this ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    return StringAlignment.Center;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Near;
            }
        }

        /// <summary>
        /// Vertical part only: Middle positions give Center and Bottom positions give Far. Top
        /// positions and unlisted values give Near.
        /// </summary>
        public static StringAlignment GetLineAlignment(this ContentAlignment alignment)
        {
            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    return StringAlignment.Center;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Near;
            }
        }

        public static StringAlignment GetAlignment(this DataGridViewContentAlignment alignment)
        {
            // DataGridViewContentAlignment uses the same bit values as ContentAlignment, so the
            // cast keeps the position. For example, MiddleRight (64) becomes
            // ContentAlignment.MiddleRight and gives Far. NotSet (0) has no counterpart and is
            // treated as Near.
            return alignment == DataGridViewContentAlignment.NotSet ? StringAlignment.Near : ((ContentAlignment)(int)alignment).GetAlignment();
        }

        public static StringAlignment GetLineAlignment(this DataGridViewContentAlignment alignment)
        {
            // NotSet gives Center here, so an unset grid alignment is centred vertically.
            return alignment == DataGridViewContentAlignment.NotSet ? StringAlignment.Center : ((ContentAlignment)(int)alignment).GetLineAlignment();
        }

        /// <summary>
        /// The window's bounds as the desktop composition draws them, frame included; the form's
        /// own Bounds where that is not available.
        /// </summary>
        public static Rectangle GetBoundsIncludingAero(this Form form)
        {
            // Without a handle there is no window to ask, so the form's own Bounds are used.
            if (form.IsHandleCreated)
            {
                try
                {
                    // A return of 0 means success. Any other result, or a missing dwmapi library
                    // or entry point, falls back to Bounds.
                    if (DwmGetWindowAttribute(form.Handle, DWMWA_EXTENDED_FRAME_BOUNDS, out RECT rect, Marshal.SizeOf(typeof(RECT))) == 0)
                    {
                        return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
                    }
                }
                catch (DllNotFoundException)
                {
                }
                catch (EntryPointNotFoundException)
                {
                }
            }
            return form.Bounds;
        }

        private const int DWMWA_EXTENDED_FRAME_BOUNDS = 9;

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("dwmapi.dll")]
        private static extern int DwmGetWindowAttribute(IntPtr hwnd, int dwAttribute, out RECT pvAttribute, int cbAttribute);
    }
}
