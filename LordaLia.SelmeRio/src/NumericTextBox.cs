/*
 * Restricts a WinForms TextBox to decimal digits by filtering key presses, pastes and the
 * resulting text, and reports rejected input and the end of an edit through events. OnKeyDown lets
 * only digits, editing shortcuts and navigation keys through; WndProc checks clipboard text before
 * a paste reaches the base control; OnTextChanged replaces text that is empty or holds a non-digit
 * with DefaultText. The _manualInput flag, set by keyboard activity in ProcessCmdKey, decides
 * whether reaching MaxLength or validation raises EndEdit, and it is cleared whenever EndEdit
 * fires.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

[Description("A TextBox that only allows digits to be entered.")]
public class NumericTextBox : TextBox
{
    public const int WM_PASTE = 0x0302;

    private string _defaultText = string.Empty;

    /// <summary>
    /// Set by any key passing through ProcessCmdKey and cleared when EndEdit fires or validation
    /// ends; EndEdit from MaxLength or validation is raised only while it is set.
    /// </summary>
    private bool _manualInput = false;

    [Category("Behavior")]
    [Description("Occurs whenever a KeyDown event is suppressed.")]
    public event EventHandler<KeyRejectedEventArgs> KeyRejected;

    [Category("Behavior")]
    [Description("Occurs whenever a paste attempt is suppressed.")]
    public event EventHandler<PasteEventArgs> PasteRejected;

    [Category("Behavior")]
    [Description("Occurs whenever a Text.Lengnh = MaxLengnth or Enter or Backspace.")]
    public event EventHandler<EndEditReasonArgs> EndEdit;

    public NumericTextBox()
    {
        TextAlign = HorizontalAlignment.Right;
        Text = _defaultText;
    }


    [DefaultValue("")]
    [Category("Appearance")]
    [Browsable(true)]
    public string DefaultText
    {
        get
        {
            return _defaultText;
        }
        set
        {
            // The old default is kept so Text is replaced only when it still shows that default,
            // leaving other text alone. Every character must pass char.IsDigit, which also accepts
            // non-ASCII decimal digits; an empty value passes.
            var old = _defaultText;

            foreach (var ch in value)
            {
                if (!char.IsDigit(ch))
                {
                    throw new ArgumentOutOfRangeException("value", "The Value is wrong.");
                }
            }

            _defaultText = value;

            if (Text == old)
            {
                Text = _defaultText;
            }
        }
    }

    [DefaultValue("")]
    [Category("Appearance")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public override string Text
    {
        get
        {
            return base.Text;
        }
        set
        {
            base.Text = value;
        }
    }

    [DefaultValue(typeof(HorizontalAlignment), "Right")]
    [Category("Appearance")]
    public new HorizontalAlignment TextAlign
    {
        get
        {
            return base.TextAlign;
        }
        set
        {
            base.TextAlign = value;
        }
    }

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        if (m.Msg == WM_PASTE)
        {
            var args = CheckPasteValid();

            // A rejected paste is consumed before the base control sees it, so the text never
            // changes; an accepted paste falls through to base.WndProc and then reaches
            // OnTextChanged.
            if (args.RejectReason != PasteRejectReasonsEnum.Accepted)
            {
                m.Result = IntPtr.Zero;
                OnPasteRejected(args);
                return;
            }
        }

        base.WndProc(ref m);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Return and Space end the edit and are consumed here, so neither reaches the text; every
        // other key marks the edit as manual.
        if (keyData == Keys.Return || keyData == Keys.Space)
        {
            _manualInput = false;
            OnEndEdit(new EndEditReasonArgs(EndEditReasonEnum.BreakUsers));

            return true;
        }

        _manualInput = true;
        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        bool valid = true;
        // Shift is excluded so Shift with a top-row digit key is rejected; NumPad digits count
        // too. Delete and Backspace are accepted with any modifiers, the letter shortcuts only
        // with Control alone.
        bool digits = (((e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)) && (e.Modifiers != Keys.Shift));
        bool ctrlaKeys = (e.KeyCode == Keys.A && e.Modifiers == Keys.Control);
        bool ctrlZXCVKeys = (e.KeyCode == Keys.Z && e.Modifiers == Keys.Control)
                        || (e.KeyCode == Keys.X && e.Modifiers == Keys.Control)
                        || (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
                        || (e.KeyCode == Keys.V && e.Modifiers == Keys.Control)
                        || (e.KeyCode == Keys.Delete)
                        || (e.KeyCode == Keys.Back);
        bool arrowsHomeEndKeys = (e.KeyCode == Keys.Up)
                        || (e.KeyCode == Keys.Right)
                        || (e.KeyCode == Keys.Down)
                        || (e.KeyCode == Keys.Left)
                        || (e.KeyCode == Keys.Home)
                        || (e.KeyCode == Keys.End);

        // Ctrl+A lands in the rejected branch so its keystroke is suppressed, but it selects all
        // and raises no KeyRejected.
        if (!(digits || ctrlZXCVKeys || arrowsHomeEndKeys))
        {
            if (ctrlaKeys)
            {
                this.SelectAll();
            }

            valid = false;
        }

        if (!valid)
        {
            e.SuppressKeyPress = true;
            e.Handled = true;

            if (!ctrlaKeys)
            {
                OnKeyRejected(new KeyRejectedEventArgs(e.KeyCode));
            }
        }
        else
        {
            base.OnKeyDown(e);
        }
    }

    protected override void OnTextChanged(EventArgs e)
    {
        // Despite its name the flag means the text must be reset: it starts true for empty text
        // and turns true at the first non-digit. Assigning DefaultText can raise TextChanged again
        // and re-enter this method with digit-only text.
        bool valid = string.IsNullOrEmpty(Text);

        foreach (char c in Text)
        {
            if (!char.IsDigit(c))
            {
                valid = true;
                break;
            }
        }

        if (valid)
        {
            Text = _defaultText;
            this.SelectAll();
        }

        base.OnTextChanged(e);

        // Example: with MaxLength 4 and typed keys, the fourth digit makes Length 4 and raises
        // AllDigitsInputed once, since the flag is cleared first.
        if (_manualInput && Text != null && Text.Length == MaxLength)
        {
            _manualInput = false;
            OnEndEdit(new EndEditReasonArgs(EndEditReasonEnum.AllDigitsInputed));
        }
    }

    protected override void OnValidated(EventArgs e)
    {
        base.OnValidated(e);

        // Only non-empty text shorter than MaxLength raises Validated, because full-length manual
        // text already reported AllDigitsInputed; the flag is cleared in every case.
        if (_manualInput && Text != null && Text.Length > 0 && Text.Length < MaxLength)
        {
            _manualInput = false;
            OnEndEdit(new EndEditReasonArgs(EndEditReasonEnum.Validated));
        }

        _manualInput = false;
    }

    /// <summary>
    /// Builds the would-be text by replacing the selection with the clipboard text, but the verdict
    /// rests on the clipboard characters alone: an empty clipboard gives NoData, a non-digit gives
    /// InvalidCharacter and any exception gives Unknown.
    /// </summary>
    private PasteEventArgs CheckPasteValid()
    {
        var reason = PasteRejectReasonsEnum.Accepted;
        string orgText = Text;
        string clipboardText = string.Empty;
        string result = string.Empty;

        try
        {
            clipboardText = Clipboard.GetText(TextDataFormat.Text);
            if (clipboardText.Length > 0)
            {
                result = Text.Remove(SelectionStart, SelectionLength).Insert(SelectionStart, clipboardText);
                foreach (var c in clipboardText)
                {
                    if (!char.IsDigit(c))
                    {
                        reason = PasteRejectReasonsEnum.InvalidCharacter;
                        break;
                    }
                }
            }
            else
            {
                reason = PasteRejectReasonsEnum.NoData;
            }
        }
        catch
        {
            reason = PasteRejectReasonsEnum.Unknown;
        }

        return new PasteEventArgs(orgText, clipboardText, result, reason);
    }

    protected virtual void OnKeyRejected(KeyRejectedEventArgs e)
    {
        KeyRejected?.Invoke(this, e);
    }

    protected virtual void OnPasteRejected(PasteEventArgs e)
    {
        PasteRejected?.Invoke(this, e);
    }

    protected virtual void OnEndEdit(EndEditReasonArgs arg)
    {
        EndEdit?.Invoke(this, arg);
    }

    /// <summary>
    /// Carries the key code of a key suppressed in OnKeyDown.
    /// </summary>
    public class KeyRejectedEventArgs : EventArgs
    {
        private Keys vkey;

        public KeyRejectedEventArgs(Keys key)
        {
            vkey = key;
        }

        [ReadOnly(true)]
        public Keys Key { get => vkey; }

        public override string ToString() => $"Rejected Key: {Key}";
    }

    public class PasteEventArgs : EventArgs
    {
        private string voriginalText;
        private string vclipboardText;
        private string vtextResult;
        private PasteRejectReasonsEnum vrejectReason;

        public PasteEventArgs(string originalText, string clipboardText, string textResult, PasteRejectReasonsEnum rejectReason)
        {
            voriginalText = originalText;
            vclipboardText = clipboardText;
            vtextResult = textResult;
            vrejectReason = rejectReason;
        }

        [ReadOnly(true)]
        public string OriginalText { get => voriginalText; }

        [ReadOnly(true)]
        public string ClipboardText { get => vclipboardText; }

        [ReadOnly(true)]
        public string TextResult { get => vtextResult; }

        [ReadOnly(true)]
        public PasteRejectReasonsEnum RejectReason { get => vrejectReason; }

        public override string ToString() => $"Rejected reason: {RejectReason}";
    }

    /// <summary>
    /// Accepted is the only value WndProc lets through to the base control.
    /// </summary>
    public enum PasteRejectReasonsEnum
    {
        Unknown,
        NoData,
        InvalidCharacter,
        Accepted
    }

    public class EndEditReasonArgs : EventArgs
    {
        private EndEditReasonArgs() { }

        public EndEditReasonArgs(EndEditReasonEnum reason)
        {
            Reason = reason;
        }

        public EndEditReasonEnum Reason { get; }
    }

    /// <summary>
    /// BreakUsers comes from Return or Space, AllDigitsInputed from reaching MaxLength, Validated
    /// from validation with a partial manual entry.
    /// </summary>
    public enum EndEditReasonEnum
    {
        BreakUsers,
        AllDigitsInputed,
        Validated
    }
}
