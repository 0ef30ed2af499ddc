/*
 * Draws lines and multi-lines as polylines with its own copy of a pen. Each Render call first sets
 * the pen width from the supplied function, fed the stored width and zoom ranges. It then sends
 * each part to OnRenderInternal, which maps vertices to image coordinates and draws them.
 * Symbolize does nothing, and Clone builds a new symbolizer that shares the function and range
 * arrays.
 */
using GeoAPI.Geometries;
using SharpMap;
using SharpMap.Rendering.Symbolizer;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LordaLia.Map.TMSymbolizers
{
    public class TMCompaundLineSymbolizer : BaseSymbolizer, ILineSymbolizer
    {
        private readonly Pen _penLine;
        private readonly float[] _widthRange;
        private readonly float[] _zoomRange;
        private readonly Func<float[], float[], float> _getPenWidthFunc;


        public TMCompaundLineSymbolizer(Pen pen, Func<float[], float[], float> getPenWidthFunc, float[] widthRange, float[] zoomRange)
        {
            // The copy lets Render change the width without touching the caller's pen, and it is
            // the pen that ReleaseManagedResources disposes.
            _penLine = (Pen)pen.Clone();
            _getPenWidthFunc = getPenWidthFunc;
            _widthRange = widthRange;
            _zoomRange = zoomRange;
        }

        public void Render(MapViewport map, ILineal lineal, Graphics g)
        {
            if (IsDisposed)
                return;

            // Width is set once, before any part is drawn, so every part of a multi-line uses the
            // same width.
            _penLine.Width = _getPenWidthFunc(_widthRange, _zoomRange);

            if (lineal is IMultiLineString multiLines)
            {
                for (var i = 0; i < multiLines.NumGeometries; i++)
                {
                    var line = (ILineString)multiLines[i];
                    OnRenderInternal(map, line, g);
                }
                return;
            }
            OnRenderInternal(map, (ILineString)lineal, g);
        }

        protected override void ReleaseManagedResources()
        {
            if (!IsDisposed && _penLine != null)
                _penLine.Dispose();
            base.ReleaseManagedResources();
        }

        protected void OnRenderInternal(MapViewport map, ILineString lineObj, Graphics g)
        {
            PointF[] vertices = lineObj.TransformToImage(map);
            // A single image point forms no segment, so such lines are skipped.
            if (vertices.Length > 1)
                g.DrawLines(_penLine, vertices);
        }
        public override void Symbolize(Graphics g, MapViewport map)
        {}
        public override object Clone()
        {
            // A disposed symbolizer returns null rather than a copy.
            if (IsDisposed)
                return null;

            return new TMCompaundLineSymbolizer(
                (Pen)_penLine.Clone(),
                _getPenWidthFunc,
                _widthRange,
                _zoomRange);
        }
    }
}
