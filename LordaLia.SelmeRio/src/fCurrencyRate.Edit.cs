/*
 * Adds record commands to the rate grid's context menu and runs each through the same path.
 * RecordInput shows CurrencyRateRecordForm, which writes into the CurrencyRate only on a valid OK;
 * the view model then adds, updates or deletes the rate and RefreshRate reloads the list. Edit and
 * delete are offered only when the current rate's Source is User, and the methods check that
 * again. The nested form loads the rate into its controls, validates them in Save and copies them
 * back all at once.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The user's own rates: add, edit and delete records (CurrencyRateViewModel); rates of the
    /// other sources are read-only. The record window is built in code.
    /// </summary>
    public partial class fCurrencyRate
    {
        private ToolStripMenuItem mnAddRecord;
        private ToolStripMenuItem mnEditRecord;
        private ToolStripMenuItem mnDeleteRecord;

        /// <summary>
        /// Each call appends a separator and three items and hooks the handlers again, so it
        /// belongs in the form's set-up once. The three fields stay null until it runs.
        /// </summary>
        private void InitRecordMenu()
        {
            mnAddRecord = new ToolStripMenuItem(CodeMsg.fCurrencyRate_AddRecord, null, (s, e) => RecordAdd());
            mnEditRecord = new ToolStripMenuItem(CodeMsg.fCurrencyRate_EditRecord, null, (s, e) => RecordEdit());
            mnDeleteRecord = new ToolStripMenuItem(CodeMsg.fCurrencyRate_DeleteRecord, null, (s, e) => RecordDelete());
            cmnuMain.Items.AddRange(new ToolStripItem[] { new ToolStripSeparator(), mnAddRecord, mnEditRecord, mnDeleteRecord });
            // Enabled states are worked out on each opening, as the current row may have changed
            // since the last one.
            cmnuMain.Opening += (s, e) =>
            {
                var userRate = CurrentCurrencyRate != null && CurrentCurrencyRate.Source == CurrencyRateSourceEnum.User;
                mnEditRecord.Enabled = userRate;
                mnDeleteRecord.Enabled = userRate;
                mnShowDoc.Enabled = !string.IsNullOrEmpty(CurrentCurrencyRate?.Url);
            };
            // The menu opens over an empty list too, so the first record can be added; a right
            // click makes the row under the pointer current (Mono raises no
            // RowContextMenuStripNeeded for a bound grid).
            dgvRate.ContextMenuStrip = cmnuMain;
            dgvRate.CellMouseDown += (s, e) =>
            {
                // Row index -1 is the header row; only a right click on a data row moves the
                // binding position, so the menu then acts on that row.
                if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
                    currencyRateBindingSource.Position = e.RowIndex;
            };
        }

        private void RecordAdd()
        {
            // A new record starts as today's user rate, from the currency selected in the currency
            // list to _defCurrency, at 1 to 1. CurrencyFrom is null when the current item is not a
            // Currency, and the form then insists on a choice.
            var rate = new CurrencyRate
            {
                Date = DateTime.Today,
                Source = CurrencyRateSourceEnum.User,
                CurrencyFrom = currencyBindingSource.Current as Currency,
                CurrencyTo = _defCurrency,
                ValueFrom = 1,
                ValueTo = 1
            };
            // A cancelled dialog adds nothing, and the view model is not called.
            if (!RecordInput(rate, CodeMsg.fCurrencyRate_AddRecord)) return;
            try
            {
                _vmCRate.CurrencyRateAdd(rate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, CodeMsg.fCurrencyRate_AddErr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // After a failed add the list is not refreshed; after a success it is.
                return;
            }
            RefreshRate();
        }

        private void RecordEdit()
        {
            var rate = CurrentCurrencyRate;
            // The source check repeats the menu's rule, so the method does nothing for other
            // sources whoever calls it.
            if (rate == null || rate.Source != CurrencyRateSourceEnum.User) return;
            // The form writes into the current rate itself, so the object already holds the new
            // values when CurrencyRateUpdate runs.
            if (!RecordInput(rate, CodeMsg.fCurrencyRate_EditRecord)) return;
            try
            {
                _vmCRate.CurrencyRateUpdate(rate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, CodeMsg.fCurrencyRate_SaveErr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // RefreshRate runs whether the update succeeded or not, unlike in RecordAdd.
            RefreshRate();
        }

        private void RecordDelete()
        {
            var rate = CurrentCurrencyRate;
            if (rate == null || rate.Source != CurrencyRateSourceEnum.User) return;
            // Any answer but Yes leaves the rate in place.
            if (MessageBox.Show(this, CodeMsg.fCurrencyRate_DeleteRecord + "?", CodeMsg.Common_Attention, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            try
            {
                _vmCRate.CurrencyRateDelete(rate);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, CodeMsg.fCurrencyRate_DeleteErr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            RefreshRate();
        }

        /// <summary>
        /// Lets the user fill the record; OK writes the values into rate only when both values are
        /// positive numbers and both currencies are chosen.
        /// </summary>
        private bool RecordInput(CurrencyRate rate, string caption)
        {
            // The date caption is the grid's date column header. The currency and country lists
            // are copied to arrays from the work binding sources, and the form is disposed on
            // leaving the using block.
            using (var frm = new CurrencyRateRecordForm(rate, caption, dateDataGridViewTextBoxColumn.HeaderText,
                       currencyBindingSourceWork.List.Cast<Currency>().ToArray(), countryBindingSourceWork.List.Cast<Country>().ToArray()))
            {
                return frm.ShowDialog(this) == DialogResult.OK;
            }
        }

        internal class CurrencyRateRecordForm : fModalFormBase
        {
            private readonly DateTimePicker dtpDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120 };
            internal readonly TextBox txtValueFrom = new TextBox { Width = 80 };
            internal readonly TextBox txtValueTo = new TextBox { Width = 80 };
            private readonly ComboBox cmbFrom = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160, DisplayMember = nameof(Currency.Name) };
            private readonly ComboBox cmbTo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160, DisplayMember = nameof(Currency.Name) };
            private readonly ComboBox cmbCountry = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160, DisplayMember = nameof(Country.NameShort) };
            private readonly TextBox txtUrl = new TextBox { Width = 250 };
            private readonly CurrencyRate _rate;

            public CurrencyRateRecordForm(CurrencyRate rate, string caption, string dateCaption, Currency[] currencies, Country[] countries)
            {
                _rate = rate;
                Text = caption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = false;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;

                cmbFrom.Items.AddRange(currencies);
                cmbTo.Items.AddRange(currencies);
                cmbCountry.Items.AddRange(countries);
                // DateTimePicker throws when Value is below MinDate, so a date too early for it,
                // such as an unset one, is shown as today.
                dtpDate.Value = rate.Date < dtpDate.MinDate ? DateTime.Today : rate.Date;
                // Values are written in the current culture, the same one Save parses with. In a
                // culture with a decimal comma, 1.5 shows as 1,5 and reads back unchanged.
                txtValueFrom.Text = rate.ValueFrom.ToString(CultureInfo.CurrentCulture);
                txtValueTo.Text = rate.ValueTo.ToString(CultureInfo.CurrentCulture);
                // Currencies are matched by CurrencyId, not by object. With no match the box stays
                // empty, and Save rejects the record until one is chosen.
                cmbFrom.SelectedItem = currencies.FirstOrDefault(p => p.CurrencyId == rate.CurrencyFrom?.CurrencyId);
                cmbTo.SelectedItem = currencies.FirstOrDefault(p => p.CurrencyId == rate.CurrencyTo?.CurrencyId);
                // Entry 0 is "any country" (no CountryId).
                cmbCountry.SelectedItem = countries.FirstOrDefault(p => rate.Country != null && p.CountryId == rate.Country.CountryId) ?? countries.FirstOrDefault();
                txtUrl.Text = rate.Url;

                // With two columns the table fills row by row, so each Row call puts its label in
                // the first column and its control in the second. The empty labels place each
                // value under its currency.
                var tbl = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(6) };
                void Row(string text, Control control)
                {
                    tbl.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
                    tbl.Controls.Add(control);
                }
                Row(dateCaption, dtpDate);
                Row(CodeMsg.Common_Currency, cmbFrom);
                Row(string.Empty, txtValueFrom);
                Row(CodeMsg.Common_Currency, cmbTo);
                Row(string.Empty, txtValueTo);
                Row(CodeMsg.Common_Country, cmbCountry);
                Row(CodeMsg.fCurrencyRate_Url, txtUrl);
                var btnOk = new Button { Text = CodeMsg.Common_Ok };
                var btnCancel = new Button { Text = CodeMsg.Common_Cancel, DialogResult = DialogResult.Cancel };
                // OK has no DialogResult of its own. Save sets OK only after its checks pass,
                // which closes the modal form, so bad input keeps it open.
                btnOk.Click += (s, e) => Save();
                Row(string.Empty, new FlowLayoutPanel { AutoSize = true, Controls = { btnOk, btnCancel } });
                Controls.Add(tbl);
                AcceptButton = btnOk;
                CancelButton = btnCancel;
            }

            internal void Save()
            {
                // Both values must parse with NumberStyles.Number in the current culture and be
                // above zero, and two different currencies must be chosen. A value of 0, a value
                // of -2, an empty text or the same currency on both sides all bring up the
                // warning.
                if (!decimal.TryParse(txtValueFrom.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var valueFrom) || valueFrom <= 0
                    || !decimal.TryParse(txtValueTo.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out var valueTo) || valueTo <= 0
                    || !(cmbFrom.SelectedItem is Currency from) || !(cmbTo.SelectedItem is Currency to) || from == to)
                {
                    MessageBox.Show(this, View.UserControls.ControlMsg.Common_InputError, CodeMsg.fCurrencyRate_SaveErr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Nothing is written until every check has passed, so a rejected entry leaves the
                // rate as it was. The time part of the date is dropped.
                _rate.Date = dtpDate.Value.Date;
                _rate.ValueFrom = valueFrom;
                _rate.ValueTo = valueTo;
                _rate.CurrencyFrom = from;
                _rate.CurrencyTo = to;
                var country = cmbCountry.SelectedItem as Country;
                // CountryId 0 is the any-country entry and is stored as no country.
                _rate.Country = country == null || country.CountryId == 0 ? null : country;
                // A blank address is stored as an empty string.
                _rate.Url = txtUrl.Text.Trim();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
