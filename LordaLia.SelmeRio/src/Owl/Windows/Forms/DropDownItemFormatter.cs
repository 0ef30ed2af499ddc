/*
 * Owner-draws a WinForms ComboBox. The constructor takes over DrawMode and the box's events, and
 * from then on MeasureItem gives every item one stored size. DrawItem paints a background chosen
 * by edit/list and selected state, then the content. Items are drawn either by ToString at one
 * offset or by reading property paths of T through TypeDescriptor, each path at its own offset.
 * Colors become cached brushes and a pen as soon as they are set; Dispose releases them and also
 * runs when the box is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    /// <summary>
    /// T only serves to resolve the property paths given to the property-path constructor; items in
    /// the box are not checked against it.
    /// </summary>
    internal class DropDownItemFormatter<T> : IDisposable where T : class
    {
        private readonly ComboBox  _box;
        private          int       _itemHeight;
        private          int       _controlWidth;
        private readonly Font      _controlFont;
        private readonly Color     _backColor;
        /// <summary>
        /// -1 selects property-path mode, where the offsets live in _seqProp; any other value is
        /// the single x offset for ToString drawing, as DrawOffset and OnDrawItem read it.
        /// </summary>
        private          int       _drawOffset = -1;
        private          Color     _foreColor;
        private          string    _nullObjectString;
        private          bool      _isGradient;
        private          Color     _editBackColor;
        private          Color     _editForeColor;
        private          Color     _editSelectedGradientBegin;
        private          Color     _editSelectedGradientEnd;
        private          Color     _listSelectedGradientBegin;
        private          Color     _listSelectedGradientEnd;
        private          Color     _listSelectedGradientBorder;
        /// <summary>
        /// Holds one chain per displayed column, built by the property-path constructor; it stays
        /// null with the single-offset constructor.
        /// </summary>
        private readonly PropSequence[]  _seqProp;
        private          Brush           _brushForeColor;
        private          Brush           _brushEditBackColor;
        private          Brush           _brushEditForeColor;
        private          Brush           _brushEditBackground;
        private          Brush           _brushListBackground;
        private          Pen             _penListSelectedGradientBorder;
        private DropDownItemFormatter()
        { }
        /// <summary>
        /// Snapshots size, font and colors from the box and creates every brush before any handler
        /// is attached. _itemHeight must be set before the gradient setters run, because their
        /// brushes span a 1 by _itemHeight rectangle.
        /// </summary>
        private DropDownItemFormatter(ComboBox box)
        {
            _box                           = box;
            _controlWidth                  = _box.DropDownWidth;
            _itemHeight                    = _box.ItemHeight;
            _controlFont                   = _box.Font;
            _backColor                     = _box.BackColor;
            _foreColor                     = _box.ForeColor;
            _brushForeColor                = new SolidBrush(_foreColor);
            _nullObjectString              = "Null";
            _isGradient                    = false;
            _editBackColor                 = _backColor;
            _editForeColor                 = _foreColor;
            // The Begin field is written directly, and the End setter then builds the brush from
            // both fields; the Begin property would instead rebuild it first with the End field
            // still at its default.
            _editSelectedGradientBegin     = _backColor;
            EditSelectedGradientEnd        = _backColor;
            _listSelectedGradientBegin     = _backColor;
            ListSelectedGradientEnd        = _backColor;
            EditBackColor                  = _editBackColor;
            EditForeColor                  = _editForeColor;
            ListSelectedGradientBorder     = _backColor;
            FormatBoolean                  = new Tuple<string, string>(Boolean.TrueString, Boolean.FalseString);
            // OwnerDrawVariable makes the box raise MeasureItem for each item, and OnMeasureItem
            // answers with the stored height and width.
            _box.DrawMode                  = DrawMode.OwnerDrawVariable;
            _box.FontChanged              += OnFontChanged;
            _box.ForeColorChanged         += OnForeColorChanged;
            _box.MeasureItem              += OnMeasureItem;
            _box.DrawItem                 += OnDrawItem;
            _box.Resize                   += OnResize;
            _box.Disposed                 += box_Disposed;
            // Only a box that starts as DropDown gets the click/close toggling, and it is shown as
            // DropDownList while closed; a DropDownList or Simple box keeps its style and never
            // reaches those handlers.
            if (_box.DropDownStyle == ComboBoxStyle.DropDown) {
                _box.MouseClick += _box_MouseClick;
                _box.DropDownClosed += _box_DropDownClosed;
                _box.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }
        /// <summary>
        /// Each name is a dot-separated path: the first segment is looked up on T, later ones on
        /// the previous property's type. Example: nameProp {"Name", "Owner.Title"} with drawOffset
        /// {4, 120} builds two chains, the second being Owner (offset 120) linked to Title. Only
        /// the head node stores the offset.
        /// </summary>
        public DropDownItemFormatter(ComboBox box, string[] nameProp, int[] drawOffset) : this(box)
        {
            // Mismatched lengths and an empty column list are rejected, so in this mode _seqProp
            // has at least one entry.
            if (nameProp.Length != drawOffset.Length || drawOffset.Length == 0) {
                throw new ArgumentOutOfRangeException("Parameters", "Array length is wrong.");
            }
            _seqProp        = new PropSequence[nameProp.Length];
            var properties  = TypeDescriptor.GetProperties(typeof(T));
            for (int i = 0; i < nameProp.Length; i++) {
                var split = nameProp[i].Split('.');
                _seqProp[i] = new PropSequence { DrawOffset = drawOffset[i], PropertyMain = properties[split[0]] };
                if (split.Length <= 1)
                    continue;
                var next = _seqProp[i];
                for (int j = 1; j < split.Length; j++) {
                    var type = next.PropertyMain.PropertyType;
                    next.PropertyNext = new PropSequence { PropertyMain = TypeDescriptor.GetProperties(type)[split[j]] };
                    next              = next.PropertyNext;
                }
            }
        }
        /// <summary>
        /// Draws each item with ToString at drawOffset pixels from the row's left edge; selecting
        /// index 0 when items already exist gives the edit portion something to show.
        /// </summary>
        public DropDownItemFormatter(ComboBox box, int drawOffset) : this(box)
        {
            _drawOffset = drawOffset;
            if(box.Items.Count > 0)
                box.SelectedIndex = 0;
        }
        /// <summary>
        /// Each resource is set to null after disposal, so a second call, such as an explicit call
        /// followed by box_Disposed, does nothing more.
        /// </summary>
        public void Dispose()
        {
            if (_brushForeColor != null) {
                _brushForeColor.Dispose();
                _brushForeColor = null;
            }
            if (_brushEditBackColor != null) {
                _brushEditBackColor.Dispose();
                _brushEditBackColor = null;
            }
            if (_brushEditForeColor != null) {
                _brushEditForeColor.Dispose();
                _brushEditForeColor = null;
            }
            if (_brushEditBackground != null) {
                _brushEditBackground.Dispose();
                _brushEditBackground = null;
            }
            if (_brushListBackground != null) {
                _brushListBackground.Dispose();
                _brushListBackground = null;
            }
            if (_penListSelectedGradientBorder != null) {
                _penListSelectedGradientBorder.Dispose();
                _penListSelectedGradientBorder = null;
            }
        }
        private void box_Disposed(object sender, EventArgs e)
        {
            Dispose();
        }
        private void OnForeColorChanged(object sender, EventArgs e)
        {
            _foreColor = _box.ForeColor;
            // Rebuilds the ForeColor brush so list rows follow the box's current ForeColor.
            _brushForeColor?.Dispose();
            _brushForeColor = new SolidBrush(_foreColor);
        }
        private void OnFontChanged(object sender, EventArgs e)
        {
            _foreColor = _box.ForeColor;
        }
        /// <summary>
        /// Returns a new array each time: one offset per column in property mode, copied from the
        /// chain heads, otherwise a one-element array. The setter ignores an array whose length
        /// differs from the column count, and in single mode reads only value[0].
        /// </summary>
        public int[] DrawOffset
        {
            get {
                if(_drawOffset == -1) {
                    var value = new int[_seqProp.Length];
                    for (int i = 0; i < _seqProp.Length; i++)
                        value[i] = _seqProp[i].DrawOffset;
                    return value;
                }
                return new [] { _drawOffset };
            }
            set {
                if(_drawOffset == -1) {
                    if (_seqProp.Length == value.Length) {
                        for (int i = 0; i < _seqProp.Length; i++)
                            _seqProp[i].DrawOffset = value[i];
                    }
                } else _drawOffset = value[0];
            }
        }
        public string NullObjectString
        {
            get { return _nullObjectString; }
            set { _nullObjectString = value; }
        }
        public bool IsGradient
        {
            get { return _isGradient; }
            set { _isGradient = value; }
        }
        public Color EditBackColor
        {
            get { return _editBackColor; }
            // Each color setter swaps in a newly created brush or pen and disposes the old one, so
            // OnDrawItem only reuses GDI objects and never creates them.
            set {
                _editBackColor = value;
                _brushEditBackColor?.Dispose();
                _brushEditBackColor = new SolidBrush(_editBackColor);
            }
        }
        public Color EditForeColor
        {
            get { return _editForeColor; }
            set {
                _editForeColor = value;
                _brushEditForeColor?.Dispose();
                _brushEditForeColor = new SolidBrush(_editForeColor);
            }
        }
        public Color EditSelectedGradientBegin
        {
            get { return _editSelectedGradientBegin; }
            // Setting Begin re-runs the End setter with the current end color, so the gradient
            // brush is rebuilt with the new start.
            set {
                _editSelectedGradientBegin = value;
                EditSelectedGradientEnd    = _editSelectedGradientEnd;
            }
        }
        public Color EditSelectedGradientEnd
        {
            get { return _editSelectedGradientEnd; }
            set {
                _editSelectedGradientEnd = value;
                _brushEditBackground?.Dispose();
                // Builds a vertical gradient (90 degrees) over a 1-pixel-wide, _itemHeight-tall
                // rectangle; because the brush tiles, every row of that height gets the same
                // top-to-bottom fade. The height is the one current when this setter last ran.
                _brushEditBackground     = new LinearGradientBrush(new Rectangle(0, 0, 1, _itemHeight), _editSelectedGradientBegin, _editSelectedGradientEnd, 90.0f);
            }
        }
        public Color ListSelectedGradientBegin
        {
            get { return _listSelectedGradientBegin; }
            set {
                _listSelectedGradientBegin = value;
                ListSelectedGradientEnd    = _listSelectedGradientEnd;
            }
        }
        public Color ListSelectedGradientEnd
        {
            get { return _listSelectedGradientEnd; }
            set {
                _listSelectedGradientEnd = value;
                _brushListBackground?.Dispose();
                _brushListBackground     = new LinearGradientBrush(new Rectangle(0, 0, 1, _itemHeight), _listSelectedGradientBegin, _listSelectedGradientEnd, 90.0f);
            }
        }
        public Color ListSelectedGradientBorder
        {
            get { return _listSelectedGradientBorder; }
            set {
                _listSelectedGradientBorder = value;
                _penListSelectedGradientBorder?.Dispose();
                _penListSelectedGradientBorder = new Pen(_listSelectedGradientBorder);
            }
        }
        /// <summary>
        /// Holds the texts drawn for true and false values of bool properties; the default is
        /// Boolean.TrueString and Boolean.FalseString.
        /// </summary>
        public Tuple<string, string> FormatBoolean { get; set; }
        /// <summary>
        /// Maps a renderer color table onto the formatter. With CustomProfessionalColors the edit
        /// part becomes flat Cornsilk, the selected list row fades from White to NavajoWhite, and
        /// its outline is Gold. IsGradient is left unchanged, so the gradient brushes only take
        /// effect once it is set.
        /// </summary>
        public void SetColorTable(ProfessionalColorTable colorTable)
        {
            EditBackColor                  = colorTable.MenuItemSelected;
            EditSelectedGradientBegin      = colorTable.MenuItemSelected;
            EditSelectedGradientEnd        = colorTable.MenuItemSelected;
            ListSelectedGradientBegin      = colorTable.MenuItemSelectedGradientBegin;
            ListSelectedGradientEnd        = colorTable.MenuItemSelectedGradientEnd;
            ListSelectedGradientBorder     = colorTable.MenuItemBorder;
        }
        /// <summary>
        /// Paints the background first, then the content, then the selection outline, and each step
        /// picks its case from the ComboBoxEdit and Selected bits of e.State.
        /// </summary>
        protected virtual void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            if (_isGradient) {
                // With IsGradient the selected edit portion gets the edit gradient and the
                // unselected one gets EditBackColor; a selected list row gets the list gradient
                // inset 2 pixels on each side, and other rows the default background.
                if ((e.State & DrawItemState.ComboBoxEdit) == DrawItemState.ComboBoxEdit) {
                    // если состояние ComboBoxEdit
                    // и не выделено = поле со значением, обычный background
                    if ((e.State & (DrawItemState.Selected)) == DrawItemState.Selected) {
                        e.Graphics.FillRectangle(_brushEditBackground, e.Bounds);
                    } else {
                        e.Graphics.FillRectangle(_brushEditBackColor,  e.Bounds);
                    }
                } else {
                    // если состояние не ComboBoxEdit
                    // и выделено = лист, gradient background
                    if ((e.State & (DrawItemState.Selected)) == DrawItemState.Selected) {
                        e.Graphics.FillRectangle(_brushListBackground, new Rectangle(e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height));
                    } else {
                        e.DrawBackground();
                    }
                }
            } else {
                // Masking with both bits and comparing to ComboBoxEdit means edit portion and not
                // selected. Example: State = ComboBoxEdit | Selected | Focus masks to ComboBoxEdit
                // | Selected, so the default highlight background is drawn instead.
                if ((e.State & (DrawItemState.ComboBoxEdit | DrawItemState.Selected)) == DrawItemState.ComboBoxEdit) {                
                    e.Graphics.FillRectangle(_brushEditBackColor, e.Bounds);
                } else {
                    e.DrawBackground();
                }
            }
            
            if (_drawOffset == -1) {
                // отрисовка с учетом свойств
                if (e.Index > -1) {
                    var item = _box.Items[e.Index];
                    if (item != null) {
                        for (int p = 0; p < _seqProp.Length ; p++) {
                            object  propObj;
                            var     prop    = _seqProp[p];
                            int     offset  = prop.DrawOffset;
                            
                            propObj = item;
                            // Walks the chain from the item, replacing propObj with each
                            // intermediate value; the last node's descriptor then reads the value
                            // that is displayed.
                            while(prop.PropertyNext != null) {
                                propObj = prop.PropertyMain.GetValue(propObj);
                                if(propObj == null)
                                    break;
                                prop = prop.PropertyNext;
                            }
                            propObj = prop.PropertyMain.GetValue(propObj);
                            if (propObj != null) {
                                // The branch follows the declared property type, not the runtime
                                // type: a property declared as Image that holds a Bitmap takes the
                                // Image branch, and one declared as object is drawn as text.
                                // Images sit at x = offset itself, not e.Bounds.X + offset, one
                                // pixel above the row top.
                                var type = prop.PropertyMain.PropertyType;
                                if (type == typeof(Bitmap)) {
                                    e.Graphics.DrawImageUnscaled((Bitmap)  propObj, offset, e.Bounds.Y - 1);
                                } else if (type == typeof(Icon)) {
                                    e.Graphics.DrawIconUnstretched((Icon)  propObj, new Rectangle(offset, e.Bounds.Y - 1, e.Bounds.Width - offset, e.Bounds.Height));
                                } else if(type == typeof(Image)) {
                                    e.Graphics.DrawImageUnscaled((Image)   propObj, offset, e.Bounds.Y - 1);
                                } else if(type == typeof(Boolean)) {
                                    // Booleans are drawn with the edit foreground brush whatever
                                    // the row state.
                                    e.Graphics.DrawString(((Boolean)       propObj) ? FormatBoolean.Item1 : FormatBoolean.Item2, _controlFont, _brushEditForeColor, e.Bounds.X + offset, e.Bounds.Y);
                                } else {
                                    // Text in the unselected edit portion uses EditForeColor; list
                                    // rows and the selected edit portion use the box's ForeColor.
                                    if((e.State & (DrawItemState.ComboBoxEdit | DrawItemState.Selected)) == DrawItemState.ComboBoxEdit)
                                        e.Graphics.DrawString(propObj == null ? _nullObjectString : propObj.ToString(), _controlFont, _brushEditForeColor, e.Bounds.X + offset, e.Bounds.Y);
                                    else
                                        e.Graphics.DrawString(propObj == null ? _nullObjectString : propObj.ToString(), _controlFont, _brushForeColor,     e.Bounds.X + offset, e.Bounds.Y);
                                }
                            }
                        }
                    }
                }
            } else {
                // отрисовка по свойству ToString()
                if (e.Index > -1) {
                    if ((e.State & (DrawItemState.ComboBoxEdit | DrawItemState.Selected)) == DrawItemState.ComboBoxEdit) {
                        e.Graphics.DrawString(_box.Items[e.Index].ToString(), _controlFont, _brushEditForeColor, e.Bounds.X + _drawOffset, e.Bounds.Y);
                    } else {
                        e.Graphics.DrawString(_box.Items[e.Index].ToString(), _controlFont, _brushForeColor, e.Bounds.X + _drawOffset, e.Bounds.Y);
                    }
                }
            }

            // Outlines only a selected list row, never the edit portion; the rectangle is inset 2
            // pixels on each side and is one pixel shorter because DrawRectangle includes its
            // bottom edge.
            if((e.State & (DrawItemState.ComboBoxEdit | DrawItemState.Selected)) == DrawItemState.Selected)
                e.Graphics.DrawRectangle(_penListSelectedGradientBorder, e.Bounds.Left + 2, e.Bounds.Top, e.Bounds.Width - 4, e.Bounds.Height - 1);
       }
        /// <summary>
        /// Every item gets the same size: the height and width captured at construction or at the
        /// last resize.
        /// </summary>
        protected virtual void OnMeasureItem(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = _itemHeight;
            e.ItemWidth = _controlWidth;
        }
        /// <summary>
        /// Re-reads DropDownWidth and ItemHeight and repaints; the gradient brushes keep the height
        /// they were built with until a gradient color is set again.
        /// </summary>
        protected virtual void OnResize(object sender, EventArgs e)
        {
            _controlWidth = _box.DropDownWidth;
            _itemHeight   = _box.ItemHeight;
            _box.Invalidate();
        }
        /// <summary>
        /// Ends the temporary DropDown state set by _box_MouseClick. The selected item is
        /// remembered, the box goes back to DropDownList, and the item is selected again; with no
        /// selected item it falls back to index 0, or to -1 when the list is empty.
        /// </summary>
        private void _box_DropDownClosed(object sender, EventArgs e)
        {
            if (_box.DropDownStyle == ComboBoxStyle.DropDownList)
                return;
            var temp           = _box.SelectedItem;
            _box.SelectedItem  = temp;
            _box.DropDownStyle = ComboBoxStyle.DropDownList;
            if (temp != null) {
                _box.SelectedItem = temp;
            } else if (_box.Items.Count > 0) {
                _box.SelectedIndex = 0;
            } else {
                _box.SelectedIndex = -1;
            }
        }
        /// <summary>
        /// Opens the list of a converted box. A closed DropDownList box with items is switched to
        /// DropDown, given back its index (0 when nothing was selected) and dropped down; empty
        /// boxes and boxes already in DropDown style are left alone.
        /// </summary>
        private void _box_MouseClick(object sender, MouseEventArgs e)
        {
            if (_box.DropDownStyle != ComboBoxStyle.DropDownList) return;
            if (_box.Items.Count == 0) return;
            var temp           = (_box.SelectedIndex == -1) ? 0 : _box.SelectedIndex;
            _box.DroppedDown   = false;
            _box.DropDownStyle = ComboBoxStyle.DropDown;
            _box.SelectedIndex = temp;
            _box.DroppedDown   = true;
        }
        /// <summary>
        /// One node of a property path: PropertyMain is read from the object produced by the
        /// previous node, PropertyNext continues the path, and DrawOffset is used only on the head
        /// node.
        /// </summary>
        private class PropSequence
        {
            public PropertyDescriptor  PropertyMain { get; set; }
            public PropSequence        PropertyNext { get; set; }
            public int                 DrawOffset   { get; set; }
        }
    }
}
