using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Owl.Windows.Forms {
    /// <summary>
    /// Hooks KeyPress, TextChanged and Validating of the given box; those handlers keep this object
    /// alive as long as the box.
    /// </summary>
    public class TextBoxIntFormatter {
        private readonly TextBox _box;
        private readonly int _min;
        private readonly int _max;

        /// <summary>
        /// Last text that passed the range check; TextChanged restores it after an invalid edit.
        /// </summary>
        private string _prev = string.Empty;

        private TextBoxIntFormatter()
        { }

        public TextBoxIntFormatter( TextBox control )
            : this( control, int.MinValue, int.MaxValue )
        { }

        /// <summary>
        /// Sets formatter
        /// </summary>
        /// <param name="control">TextBox to format</param>
        /// <param name="minValue">Allowed minimal integer</param>
        /// <param name="maxValue">Allowed maximum integer</param>
        public TextBoxIntFormatter( TextBox control, int minValue, int maxValue ) {
            _box = control;
            _min = minValue;
            _max = maxValue;
            // Blank text counts as 0, and unparsable or out-of-range text is replaced by the
            // minimum. For example, range 5..9 with blank text gives "5".
            try {
                var value = string.IsNullOrWhiteSpace( _box.Text ) ? 0 : int.Parse( _box.Text );
                if( value < _min || value > _max ) {
                    _box.Text = _min.ToString();
                }
            }
            catch {
                _box.Text = _min.ToString();
            }
            // Recorded before the handlers are attached, so the first edit already has a valid
            // fallback.
            _prev = _box.Text;
            _box.KeyPress += box_KeyPress;
            _box.TextChanged += box_TextChanged;
            _box.Validating += box_Validating;
        }

        /// <summary>
        /// Lets control chars and digits through; other keys are blocked
        /// only when the minimal value is negative and the key is not minus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void box_KeyPress( object sender, KeyPressEventArgs e ) {
            // allow control chars (Backspace, etc...)
            if( Char.IsControl( e.KeyChar ) ) return;
            // allow digits
            if( Char.IsDigit( e.KeyChar ) ) return;
            // block the key if minimal value is negative and it is not a minus sign
            if( _min < 0 & e.KeyChar != '-' ) e.Handled = true;
        }

        /// <summary>
        /// Check if entered value can be parsed into int and is within set boundaries.
        /// If it cannot be it reverts entered value to last valid one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void box_TextChanged( object sender, EventArgs e ) {
            // Restoring _prev fires this handler again, but _prev passed the check, so it stops
            // there. Non-digit keys that KeyPress lets through are reverted here.
            int value;
            if( string.IsNullOrWhiteSpace( _box.Text ) ) {
                value = 0;
                // Blank is kept only when 0 is in range; with range 1..9, clearing the box reverts
                // it.
                if( value >= _min && value <= _max ) _prev = _box.Text;
                else _box.Text = _prev;
            }
            else if( _min < 0 && _box.Text == "-" ) {
                // A lone minus is kept as the start of a negative number.
            }
            else if( int.TryParse( _box.Text, out value ) ) {
                if( value >= _min && value <= _max ) _prev = _box.Text;
                else _box.Text = _prev;
            }
            else _box.Text = _prev;
        }

        /// <summary>
        /// Refuses focus loss if entered value cannot be parsed into
        /// int or value is outside set boundaries.
        /// This protects empty strings as well
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void box_Validating( object sender, CancelEventArgs e ) {
            int value;
            if( string.IsNullOrWhiteSpace( _box.Text ) ) {
                value = 0;
                e.Cancel = value < _min || value > _max;
            }
            else if( int.TryParse( _box.Text, out value ) ) {
                e.Cancel = value < _min || value > _max;
            }
            else {
                e.Cancel = true;
            }
        }
    }
}
