/*
 * Holds one map object made of several segments: an id, a style, a label position, a caption, and
 * a list of point lists where each inner list is one segment.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LordaLia.Map.GartaRa.Common
{
    public class ComplexObjData
    {
        public ComplexObjData(string objId, StyleData styleData, PointF labelCoord, string caption, List<List<PointF>> semgent)
        {
            ObjId = objId;
            StyleData = styleData;
            // The list passed in is stored as is, so later changes to it by the caller show up in
            // Segments.
            Segments = semgent;
            LabelCoord = labelCoord;
            Caption = caption;
        }

        private ComplexObjData() { }

        public string ObjId { get; }
        public StyleData StyleData { get; }
        public PointF LabelCoord { get; }
        public string Caption { get; }
        public List<List<PointF>> Segments { get; }
    }
}
