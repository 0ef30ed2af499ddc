/*
 * Hosts a NumericUpDown on tool strips, context menus and status strips, and exposes its
 * properties with a Num prefix that forwards straight to the inner control. The constructor leaves
 * sizing to NumSize, makes the text box read-only, and sends focus to the owning strip. NumValue
 * and SetValueUpDown replace an out-of-range value with the minimum instead of passing it to the
 * control. SetValueUpDown widens the range while it sets the value and then applies the new
 * bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Owl.Windows.Forms
{
    [System.Windows.Forms.Design.ToolStripItemDesignerAvailability(System.Windows.Forms.Design.ToolStripItemDesignerAvailability.ToolStrip | System.Windows.Forms.Design.ToolStripItemDesignerAvailability.ContextMenuStrip | System.Windows.Forms.Design.ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripNumericUpDown : ToolStripControlHost
    {
        private readonly NumericUpDown _num;

        /// <summary>
        /// Create new instance.
        /// </summary>
        public ToolStripNumericUpDown()
            : base(new NumericUpDown())
        {
            _num = (NumericUpDown)Control;
            Dock = DockStyle.None;
            AutoSize = false;
            // When the hosted control gets focus, focus passes to the owning ToolStrip. Before the
            // item is placed on a strip, Owner is null and nothing happens.
            GotFocus += ToolStripNumericUpDown_GotFocus;
            _num.ReadOnly = true;
        }

        /// <summary>
        /// The DefaultValue attributes only tell the designer which values to leave out of
        /// generated code.
        /// </summary>
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.Browsable(true), System.ComponentModel.DefaultValue(typeof(Size), @"60; 21")]
        public Size NumSize { set => _num.Size = value; get => _num.Size; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(0)]
        public int NumDecimalPlaces { set => _num.DecimalPlaces = value; get => _num.DecimalPlaces; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(true)]
        public bool NumEnabled { set => _num.Enabled = value; get => _num.Enabled; }
        [System.ComponentModel.Category("NumericUpDown")]
        public Font NumFont { set => _num.Font = value; get => _num.Font; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(typeof(Point), @"0; 0")]
        public Point NumLocation { set => _num.Location = value; get => _num.Location; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(100)]
        public decimal NumMaximum { set => _num.Maximum = value; get => _num.Maximum; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(0)]
        public decimal NumMinimum { set => _num.Minimum = value; get => _num.Minimum; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(false)]
        public bool NumReadOnly { set => _num.ReadOnly = value; get => _num.ReadOnly; }
        [System.ComponentModel.Category("NumericUpDown")]
        public HorizontalAlignment NumTextAlign { set => _num.TextAlign = value; get => _num.TextAlign; }
        [System.ComponentModel.Category("NumericUpDown"), System.ComponentModel.DefaultValue(0)]
        public decimal NumValue
        {
            set
            {
                if (_num.Value == value) { return; }
                // NumericUpDown throws for a Value outside its range, so the minimum is used
                // instead. With a range of 0 to 100, setting 150 gives 0.
                if (value < _num.Minimum || _num.Maximum < value) { value = _num.Minimum; }
                _num.Value = value;
            }
            get => _num.Value;
        }

        private void ToolStripNumericUpDown_GotFocus(object sender, EventArgs e) =>
            Owner?.Focus();

        /// <summary>
        /// Set value with range
        /// </summary>
        public void SetValueUpDown(decimal minValue, decimal maxValue, decimal value)
        {
            // Out-of-range input falls back to the new minimum. With minValue 10, maxValue 20 and
            // value 5, the value becomes 10.
            if (value < minValue || maxValue < value) { value = minValue; }
            // The range is widened first so the Value assignment cannot fall outside the old
            // bounds. With an old range of 0 to 5 and a new value of 15, assigning 15 directly
            // would throw.
            _num.Minimum = decimal.MinValue;
            _num.Maximum = decimal.MaxValue;
            _num.Value = value;
            // Minimum is set before Maximum while Maximum is still decimal.MaxValue, so the two
            // bounds do not conflict during the update.
            _num.Minimum = minValue;
            _num.Maximum = maxValue;
        }
    }
}
