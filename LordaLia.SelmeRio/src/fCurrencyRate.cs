/*
 * Shows the exchange-rate history of one currency in a grid and lets the user narrow it by an
 * optional date range and a "last" flag. The currency chosen in either combo box moves the shared
 * currencyBindingSource, whose CurrentChanged calls RefreshRate; RefreshRate asks the view model
 * for the rates, keeps the user's sort and rebinds the grid. The two date pickers cap each other
 * so From never passes To. Rates are also reloaded when the updater reports a newer file saved for
 * this product, and rows that carry a URL can open their document.
 */
#region usings
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.View.ViewModel;
using Owl.Windows.Forms;
using LordaLia.Update.Client;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.Modules;
#endregion
namespace LordaLia.SelmeRio
{
    public partial class fCurrencyRate : fModalFormBase
    {
        #region fields
        /// <summary>
        /// View model that supplies currencies, rates and the last update date; taken from App once
        /// in the constructor.
        /// </summary>
        private readonly CurrencyRateViewModel _vmCRate;

        /// <summary>
        /// Inner pickers of the two toolbar date hosts; their Checked state decides whether each
        /// bound is sent to the filter.
        /// </summary>
        private readonly DateTimePickerText datePickerFrom;       
        private readonly DateTimePickerText datePickerTo;

        /// <summary>
        /// Sort carried across reloads: Date descending at first, then whatever sort the previous
        /// list had.
        /// </summary>
        private ListSortDescriptionCollection _sortDescriptions;
        /// <summary>
        /// List currently bound to the grid; replaced by a new instance on every reload.
        /// </summary>
        private BindingAdvancedList<CurrencyRate> _bindingList;

        /// <summary>
        /// Localized names for the source enum, used to render the Source column text.
        /// </summary>
        private readonly ReadOnlyCollection<LocalizedEnum<CurrencyRateSourceEnum>> _sourceEnum= AppView.Localizer.GetEnumValues<CurrencyRateSourceEnum>();

        /// <summary>
        /// Currency selected on load, looked up by code 840; may be null if the view model has no
        /// such currency.
        /// </summary>
        private readonly Currency _defCurrency;
        #endregion

        #region public functions

        public fCurrencyRate()
        {
            InitializeComponent();

            _vmCRate = App.VmCurrencyRate;

            dgvRate.AutoGenerateColumns = false;
            dgvRate.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            dgvRate.DefaultCellStyle.SelectionForeColor = dgvRate.DefaultCellStyle.ForeColor;

            var dfCurrency = new DropDownItemFormatter<Currency>(cmbCurrency, new[] { "Country.CountryFlag", "Name" }, new[] { 2, 25 })
            {
                IsGradient = true
            };
            dfCurrency.SetColorTable(AppView.ViewRenderer.ColorTable);

            var dfCountry = new DropDownItemFormatter<Currency>(cmbCountry, new[] { "Country.CountryFlag", "Country.NameShort" }, new[] { 2, 25 })
            {
                IsGradient = true
            };
            dfCountry.SetColorTable(AppView.ViewRenderer.ColorTable);

            // задаем сортировку, чтобы при обновлдении курсов последние оставались наверху
            var propDate = TypeDescriptor.GetProperties(typeof(CurrencyRate))["Date"];
            _sortDescriptions = new ListSortDescriptionCollection(new[] 
                {
                    new  ListSortDescription(propDate, ListSortDirection.Descending),
                }
            );

            datePickerFrom = tlbDateFrom.DateTimePickerBase;
            DateTimePickerSetting(datePickerFrom);
            datePickerFrom.DropDown += datePickerFrom_DropDown;
            datePickerFrom.CloseUp += datePickerFrom_CloseUp;            
            datePickerFrom.ValueChanged += datePickerFrom_ValueChanged;

            datePickerTo = tlbDateTo.DateTimePickerBase;
            DateTimePickerSetting(datePickerTo);
            datePickerTo.DropDown += datePickerTo_DropDown;
            datePickerTo.CloseUp += datePickerTo_CloseUp;
            datePickerTo.ValueChanged += datePickerTo_ValueChanged;

            const Int32 usdCode = 840;
            _defCurrency = _vmCRate.GetCurrency(usdCode);

            App.MngSrv.AppUpdater.FileInfoReceived += UpdateManager_FileInfoReceived;
            // The FileInfoReceived handler added above is removed in OnFormClosed, so the updater
            // does not call into a closed form.
            InitRecordMenu();
        }



        #endregion

        #region private functions

        #region datePicker
        private void datePickerTo_CloseUp(Object sender, EventArgs e)
        {
            // Changing MaxDate can touch the From picker's Value, so its Checked state is saved
            // and restored to keep the From bound on or off as the user left it.
            Boolean chk = datePickerFrom.Checked;
            datePickerFrom.MaxDate = datePickerTo.Value;
            datePickerFrom.Checked = chk;
        }

        private void datePickerTo_DropDown(Object sender, EventArgs e)
        {
            // Opening the calendar turns this bound on, so picking a date always takes part in the
            // filter.
            datePickerTo.Checked = true;
        }

        private void datePickerTo_ValueChanged(Object sender, EventArgs e)
        {
            // When To is off, From's cap goes back to To's own MaxDate, the configured upper
            // limit, so an unused To no longer restricts From.
            if (!datePickerTo.Checked)
            {
                datePickerFrom.MaxDate = datePickerTo.MaxDate;
            }
        }

        private void datePickerFrom_CloseUp(Object sender, EventArgs e)
        {
            // Mirror of datePickerTo_CloseUp: raises To's lower limit to From's value while
            // keeping To's on/off state.
            Boolean chk = datePickerTo.Checked;
            datePickerTo.MinDate = datePickerFrom.Value;
            datePickerTo.Checked = chk;
        }

        private void datePickerFrom_DropDown(Object sender, EventArgs e)
        {
            datePickerFrom.Checked = true;
        }

        private void datePickerFrom_ValueChanged(Object sender, EventArgs e)
        {
            if (!datePickerFrom.Checked)
            {
                // An unchecked From releases To back to the configured lower limit.
                datePickerTo.MinDate = datePickerFrom.MinDate;
            }
        }
        #endregion datePicker

        private void tlbFilter_CheckedChanged(Object sender, EventArgs e)
        {
            Boolean enb = tlbFilter.Checked;
            tlbDateFrom.Enabled = enb;
            tlbDateTo.Enabled = enb;
            tlbLast.Enabled = enb;
            tlbExecute.Enabled = enb;

            // Turning the filter on only enables its controls and waits for Execute; turning it
            // off reloads the full, unfiltered history at once.
            if (!enb)
            {
                RefreshRate();
            }
        }

        private void OnFilterExecute(Object sender, EventArgs e)
        {
            RefreshRate();
        }

        #region updateMenu
        public void SetViewRatesUpdateSaved(FileUpdateInfo info)
        {          
            // Tag holds the menu caption captured in OnFormLoad, so the text reads as that caption
            // followed by the short date of the last rate update; called before OnFormLoad, the
            // prefix would be the designer's empty Tag.
            mnRateCurrentDate.Text = String.Format("{0} {1}", mnRateCurrentDate.Tag, _vmCRate.GetDateLastUpdateRates().ToShortDateString());          
        }

        private void UpdateManager_FileInfoReceived(object sender, FileResult e)
        {
            // Updater events can arrive off the UI thread; the handler re-invokes itself on the
            // form's thread before touching controls.
            if (InvokeRequired)
            {
                Invoke(new EventHandler<FileResult>(UpdateManager_FileInfoReceived), sender, e);
                return;
            }

            // Reload only for a file of this product that arrived without error, is newer and was
            // saved.
            if ((e.Info != null) && (e.Info.AppId == App.AppInfo.ProductKey) && e.Error == UpdateReceivingResultEnum.Ok && e.NewerVersion && e.Saved)
            {
                RefreshRate();
            }
        }

        private void mnUpdate_Click(Object sender, EventArgs e)
        {
            // Shared by the toolbar button and its menu item; the sender tells which was clicked.
            // The button only opens its own drop-down.
            if (tlbUpdate.Equals(sender))
            {
                tlbUpdate.ShowDropDown();
            }
            else if(mnRatesUpdateInstall.Equals(sender))
            {
                AppView.RatesGetNewUpdate("View", false);
            }
        }
        #endregion updateMenu

        private CurrencyRate CurrentCurrencyRate { get; set; }

        private void DateTimePickerSetting(DateTimePickerText datePicker)
        {
            datePicker.Format = DateTimePickerFormat.Custom;
            datePicker.CustomFormat = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;
            datePicker.ShowCheckBox = true;
            datePicker.MaxDate = App.AppCnf.MaxAllowableDate;
            datePicker.MinDate = App.AppCnf.MinAllowableDate;
            // Both pickers start unchecked, so an untouched range sends null bounds to the filter.
            datePicker.Checked = false;
        }
        
        private void RefreshRate()
        {
            Currency currency = currencyBindingSource.Current as Currency;
            
            // With no currency selected, binding to the type leaves the grid empty but keeps its
            // columns.
            if (currency == null)
            {
                //пустая выборка
                currencyRateBindingSource.DataSource = typeof(CurrencyRate);
                return;
            }

            if (_bindingList != null)
            {
                // The old list's sort descriptions, possibly changed by clicking the Date header,
                // are copied before the list is replaced.
                _sortDescriptions = _bindingList.SortDescriptions;
            }

            if (!tlbFilter.Checked)
            {
                _bindingList = new BindingAdvancedList<CurrencyRate>();

                foreach (CurrencyRate rate in _vmCRate.GetCurrencyRate(currency))
                {
                    _bindingList.Add(rate);
                }
            }
            else
            {
                DateTime? df = null;
                DateTime? dt = null;
                Boolean last = tlbLast.Checked;
                    
                // An unchecked picker leaves its bound null, giving an open end; time of day is
                // dropped so the bound covers whole days.
                if (datePickerFrom.Checked)
                {
                    df = datePickerFrom.Value.Date;
                }
                if (datePickerTo.Checked)
                {
                    dt = datePickerTo.Value.Date;
                }
                _bindingList = new BindingAdvancedList<CurrencyRate>();

                foreach (CurrencyRate rate in _vmCRate.GetCurrencyRate(currency, df, dt, last))
                {
                    _bindingList.Add(rate);
                }
            }

            // Sort is applied before binding so the grid first appears already ordered.
            _bindingList.ApplySort(_sortDescriptions);

            currencyRateBindingSource.DataSource = _bindingList;
        }
          
        private void ShowDocument(CurrencyRate currencyRate)
        {
            // Rows without a URL have no document, so nothing is opened.
            if (currencyRate == null || String.IsNullOrEmpty(currencyRate.Url))
            {
                return;
            }

            try
            {                
                AppView.ShowDocument(GetType(), currencyRate.Url);
            }
            catch (Exception ex)
            {
                // A failure to open the document is reported in a warning box instead of escaping
                // the event handler.
                MessageBox.Show(this, ex.Message,  CodeMsg.fCurrencyRate_ServerErr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        #region dataGrid
        private void dgvRate_CellFormatting(Object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Index 6 is the Source column in the grid's column order; RowIndex -1 is the header
            // row. The stored enum value is swapped for its localized name.
            if (e.ColumnIndex == 6 && e.RowIndex > -1) //"sourceDataGridViewTextBoxColumn"
            {
                var src = (CurrencyRateSourceEnum)e.Value;
                e.Value = _sourceEnum.FirstOrDefault(p => p.Value == src).Name;
            }
        }

        private void dgvRate_RowPostPaint(Object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridViewRow row =  dgvRate.Rows[e.RowIndex];                             
            // Marks rows that have a document by tinting the Source cell, matching the rows where
            // double-click and Show Document do something.
            if (!String.IsNullOrEmpty(((CurrencyRate)row.DataBoundItem)?.Url))
            {
                row.Cells[6].Style.BackColor = Color.Aqua;
            }
        }

        private void dgvRate_MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            // MultiSelect is off and selection is by full row, so at most one row is selected and
            // SelectedRows[0] is that row.
            if (dgvRate.SelectedRows.Count == 0)
            {
                return;
            }

            DataGridViewRow row = dgvRate.SelectedRows[0];
            ShowDocument((CurrencyRate)row.DataBoundItem);            
        }        

        private void dgvRate_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Suppressing Enter keeps the grid from moving the selection to the next row.
                e.SuppressKeyPress = true;
            }
        }

        private void OnRowContextMenuStripNeeded(Object sender, DataGridViewRowContextMenuStripNeededEventArgs e)
        {
            CurrencyRate currencyRate = ((DataGridView)sender).Rows[e.RowIndex].DataBoundItem as CurrencyRate;
            if (currencyRate != null)
            {
                // Right-clicking moves the binding position to the clicked row, so
                // CurrentCurrencyRate, updated by CurrentChanged, is that row when the menu item
                // runs.
                if (!ReferenceEquals(currencyRateBindingSource.Current, currencyRate))
                {
                    currencyRateBindingSource.Position = currencyRateBindingSource.IndexOf(currencyRate);
                }
                mnShowDoc.Enabled = !string.IsNullOrEmpty(currencyRate.Url);
            }

            // The menu is assigned even for a row with no bound rate; its item keeps its previous
            // enabled state then.
            e.ContextMenuStrip = cmnuMain;
        }
        #endregion


        #region events
        private void OnFormLoad(Object sender, EventArgs e)
        {
            currencyBindingSource.DataSource = _vmCRate.Currencies;      
            // Both combos share one binding source, so choosing in either moves the other and the
            // abbreviation label bound to it.
            cmbCurrency.DataSource = currencyBindingSource;
            cmbCountry.DataSource = currencyBindingSource;                 
            //
            currencyBindingSourceWork.DataSource = _vmCRate.Currencies;
            var countries = App.DsApp.GetCountriesOnly().ToList();
            // An extra first entry with only the localized "any" short name stands for no country.
            countries.Insert(0, new Country { NameShort = CodeMsg.fCurrencyRate_Any });
            countryBindingSourceWork.DataSource = countries;

            // The designer caption is kept in Tag before SetViewRatesUpdateSaved appends a date to
            // the text.
            mnRateCurrentDate.Tag = mnRateCurrentDate.Text;

            datePickerFrom.Value = datePickerFrom.MinDate.Date;
            datePickerFrom.Checked = false;

            // Position is set before CurrentChanged is hooked, so selecting the default currency
            // does not trigger a reload; the single explicit RefreshRate below loads it.
            currencyBindingSource.Position = currencyBindingSource.IndexOf(_defCurrency);
            currencyBindingSource.CurrentChanged += currencyBindingSource_CurrentChanged;
            currencyRateBindingSource.CurrentChanged += currencyRateBindingSource_CurrentChanged;

            RefreshRate();

            SetViewRatesUpdateSaved(App.MngSrv.AppUpdater.GetSavedFileInfo());
            // The update button works only when the update module is licensed.
            tlbUpdate.Enabled = App.MngModules.IsLicensed(ModulesTypeEnum.Update);
        }

        private void OnFormClosed(Object sender, FormClosedEventArgs e)
        {            
            App.MngSrv.AppUpdater.FileInfoReceived -= UpdateManager_FileInfoReceived;
        }

        private void OnExit(Object sender, EventArgs e)
        {
            Close();
        }       
       

        private void currencyBindingSource_CurrentChanged(Object sender, EventArgs e)
        {
            RefreshRate();
        }

        private void currencyRateBindingSource_CurrentChanged(Object sender, EventArgs e)
        {
            // Set on every position change of the rate list, including the one forced by a
            // right-click, and null when the list is empty.
            CurrentCurrencyRate = currencyRateBindingSource.Current as CurrencyRate;
        }

       
        private void OnRowContextMenuClick(Object sender, EventArgs e)
        {
            // Uses the row chosen by the right-click, because OnRowContextMenuStripNeeded moved
            // the binding position to it.
            if (sender == mnShowDoc && CurrentCurrencyRate != null)
            {
                ShowDocument(CurrentCurrencyRate);
            }
        }
        #endregion

        #endregion

    }
}
