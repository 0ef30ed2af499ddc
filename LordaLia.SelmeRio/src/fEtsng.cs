/*
 * Shows a modal picker in which a railway cargo code is chosen from one of two classifiers, ETSNG
 * or GNG, each shown in its own grid that is fed by a SortableBindingList through a BindingSource.
 * fEtsng_Load reads the caller's settings from Tag and passes them to ClassifierShow, which loads
 * both lists, finds the Cargo's current codes and clicks the toolbar button that raises the wanted
 * grid. Typing in txtSearch re-runs each list's Filter lambda, which reads the shared fields
 * _currentFilteringText, _filteringStartsWith and ConformityList. Translation mode fills the other
 * classifier's ConformityList with the entries that match the current selection, then switches to
 * that grid. btnOk writes the choice into the Cargo and may close the form or open translation for
 * the code still missing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Owl.Windows.Forms;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.OwlWindowsForms;
using LordaLia.SelmeRio.Properties;
using LordaLia.SelmeRio.Services;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    public partial class fEtsng : fModalFormBase
    {
        /// <summary>
        /// Static, so the loaded lists are shared by every instance of the form. Both caches hold
        /// the lists as App.DsApp returns them, before this form's _etsngFilter or _gngFilter is
        /// applied.
        /// </summary>
        private static List<EtsngElement> _casheEtsngElements = null;//Отфильтрованные (пассивные) элементы классификатора ЕТС
        private static List<GngElement> _casheGngElements = null;//Отфильтрованные (пассивные) элементы классификатора ГНГ

        #region Fields

        /// <summary>
        /// Loaded in fEtsng_Load and used by LoadEtsngClassifier to find the combo entry that
        /// matches the admin of the loaded list.
        /// </summary>
        private List<RwAdmin> _etsngAdmins;//Список администраций груза (для комбо)
        private Classifier<EtsngElement> _etsngClassifier;//Структура-классификатор для ЕТСНГ
        private Classifier<GngElement> _gngClassifier;//Структура-классификатор для ГНГ

        /// <summary>
        /// Upper-cased by FilterRefresh before the list filters read it, so a search is compared in
        /// upper case.
        /// </summary>
        private string _currentFilteringText = string.Empty;//Строка с текущим условием фитльтрации указанного классификатора
        private bool _detailVisible = true;//Отобразить/не отобразить нижнюю строку классификатора с полным наименованием
        private Cargo _cargo;//Объект груза в вагоне для которого выбирается код ЕТСНГ
        /// <summary>
        /// Set only by DisplayClassifier; it decides which grid, BindingSource and classifier the
        /// search, keyboard and OK handlers work on.
        /// </summary>
        private bool _etsngIsActual;
        private readonly string _loadCapacityAbb = CodeMsg.Common_LoadCapacityAbb;//Аббревиатура для максимально допустимой загрузки

        /// <summary>
        /// True when the search text starts with a digit. The filters then match the start of
        /// TransformedName instead of any position.
        /// </summary>
        private bool _filteringStartsWith = false;

        /// <summary>
        /// Optional predicates on the numeric code, passed in through Tag. When set,
        /// GetEtsngElements and GetGngElements return only the codes they accept.
        /// </summary>
        private Predicate<int> _etsngFilter;
        private Predicate<int> _gngFilter;

        /// <summary>
        /// Full panel heights, recorded in the constructor so the panels can be restored after they
        /// are shrunk.
        /// </summary>
        private readonly int _pnlTopHeight;
        private readonly int _pnlDownHeight;

        /// <summary>
        /// Set in ClassifierShow when the Cargo came in with one of its two codes at zero;
        /// IsExpressExitNeeded reads it.
        /// </summary>
        private bool _expressExit;
        #endregion

        #region Singles

        public fEtsng()
        {
            InitializeComponent();

            // Заполнение списков классификаторов
            dgvEtsng.AutoGenerateColumns = false;
            // Selected rows keep the normal text colour and use only the theme's menu highlight as
            // background.
            dgvEtsng.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            dgvEtsng.DefaultCellStyle.SelectionForeColor = dgvEtsng.DefaultCellStyle.ForeColor;

            dgvGng.AutoGenerateColumns = false;
            dgvGng.DefaultCellStyle.SelectionBackColor = AppView.ViewRenderer.ColorTable.MenuItemSelected;
            dgvGng.DefaultCellStyle.SelectionForeColor = dgvGng.DefaultCellStyle.ForeColor;
            // The GNG code column copies the background of the ETSNG code column, which the
            // designer sets.
            dgvGng.Columns[0].DefaultCellStyle.BackColor = dgvEtsng.Columns[0].DefaultCellStyle.BackColor;

            // Draws each combo item from the two property paths, the country flag and the short
            // name, using the given widths and the app's colour table.
            new DropDownItemFormatter<RwAdmin>(this.cmbRwAdmin.ControlBase, 
               new string[] {nameof(RwAdmin.Country) + ".CountryFlag", nameof(DataModel.RwAdmin.NameShort)},
               new[] { 2, 23})
            { IsGradient = true }
                .SetColorTable(AppView.ViewRenderer.ColorTable);

            // Only committed selections reload the list, so positions set from code through
            // rwAdminBindingSource do not trigger a reload.
            this.cmbRwAdmin.ControlBase.SelectionChangeCommitted += ControlBase_SelectionChangeCommitted;

            // Заполнение полей структур классификатора 
            _etsngClassifier.ConformityList = new List<EtsngElement>();
            // txtDetail is bound to this Binding or the GNG one when DisplayClassifier runs.
            // DataSourceUpdateMode.Never keeps the read-only box from writing back to the element.
            _etsngClassifier.ClassifierBinding = new Binding("Text", this.etsngElementBindingSource, "Name", true, DataSourceUpdateMode.Never);


            //Перед скрытием для корректного перерасчета необходимо сохранить высоту
            _pnlDownHeight = pnlDown.Height;
            // Both heights must be read before DetailVisible = false shrinks pnlDown, or the later
            // restore would use the collapsed height.
            _pnlTopHeight = pnlTop.Height;
            this.DetailVisible = false;
        }
        #endregion

        #region EventHandlers

        /// <summary>
        /// Reloads the ETSNG list for the admin picked in the combo, then selects the same ETSNG
        /// code in the new list if it is present.
        /// </summary>
        private void ControlBase_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The current element is taken before the reload because ReloadList replaces the
            // list's objects.
            var admin = (RwAdmin)cmbRwAdmin.ControlBase.SelectedItem;
            var currentEtsng = (EtsngElement)etsngElementBindingSource.Current;

            // Nothing happens when the picked admin is the one whose list is already loaded,
            // judged by the admin of the first loaded element.
            if (admin == null || (_etsngClassifier.ClassifierList.OriginalList.Count > 0 &&
                admin.RwAdminId == _etsngClassifier.ClassifierList.OriginalList[0].EtsngRwAdmin.RwAdminId))
                return;

            LoadEtsngClassifier(GetEtsngElements(admin));

            if (!string.IsNullOrEmpty(_currentFilteringText))
                FilterRefresh();

            if (currentEtsng != null)
            {
                // The match is made by code, because the old element object does not exist in the
                // new list.
                int code = currentEtsng.ETSNG;
                currentEtsng = _etsngClassifier.ClassifierList.OriginalList.FirstOrDefault(p => p.ETSNG == code);
                if (currentEtsng != null)
                {
                    var pos = etsngElementBindingSource.IndexOf(currentEtsng);
                    if (pos > -1)
                        etsngElementBindingSource.Position = pos;
                }
            }
        }

        /// <summary>
        /// Tag must hold either a one-item array [bool showEtsng] or a five-item array [bool
        /// showEtsng, Cargo, string searchText, Predicate&lt;int&gt; etsngFilter,
        /// Predicate&lt;int&gt; gngFilter]. Any other shape closes the form at once.
        /// </summary>
        private void fEtsng_Load(object sender, EventArgs e)
        {
            _etsngAdmins = App.DsApp.GetEtsngRwAdmins();
            this.rwAdminBindingSource.DataSource = _etsngAdmins;
            // The combo is bound here, not in the designer, where its DataSource is null, so it
            // only gets items once the admins are loaded.
            this.cmbRwAdmin.DataSource = this.rwAdminBindingSource;

            var settings = this.Tag as object[];

            if (settings != null && settings.Length == 1 && settings[0] is bool)
            {
                var etsngShow = (bool)settings[0];
                ClassifierShow(etsngShow, null);
            }
            else if (settings != null && settings.Length == 5 && settings[0] is bool)
            {
                var etsngShow = (bool)settings[0];
                // The filters are stored before ClassifierShow because GetEtsngElements and
                // GetGngElements read them while building the lists.
                _etsngFilter = settings[3] as Predicate<int>;
                _gngFilter = settings[4] as Predicate<int>;
                ClassifierShow(etsngShow, settings[1] as Cargo);
                var text = settings[2] as string;
                if (!string.IsNullOrWhiteSpace(text))
                {
                    // Setting Text raises txtSearch_TextChanged, which applies this text as the
                    // starting filter.
                    this.txtSearch.Text = text;
                }
            }
            else
            {
                Close();
                return;
            }
        }

        private void fEtsng_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// With KeyPreview on, the form sees each key first. A letter or digit typed while another
        /// control has focus is moved into the search box, and SendKeys repeats the key there.
        /// </summary>
        private void fEtsng_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!this.txtSearch.Focused && Char.IsLetterOrDigit(e.KeyChar))
            {
                e.Handled = true;
                txtSearch.Focus();
                SendKeys.Send(e.KeyChar.ToString());
            }
        }

        /// <summary>
        /// Both classifier buttons share this handler. Only the button that became checked acts, so
        /// unchecking the other one does nothing.
        /// </summary>
        private void OnSetActualClassifier(object sender, EventArgs e)
        {
            var btn = (ToolStripButton)sender;
            if (!btn.Checked)
                return;

            DisplayClassifier(btn == this.tbtnEtsng);
            FilterRefresh();
        }

        /// <summary>
        /// Neither classifier button has CheckOnClick, so their Checked state is set only here and
        /// in the translation code, which keeps exactly one of them checked after each click.
        /// </summary>
        private void tbtnEtsngGng_Click(object sender, EventArgs e)
        {
            var btnChanged = (ToolStripButton)sender;

            if (tbtnTranslation.Checked)
            {
                // Clicking the button that is already checked while in translation mode also
                // clears the search text.
                if (btnChanged.Checked)
                    txtSearch.Text = string.Empty;
                _currentFilteringText = txtSearch.Text;
                // Unchecking translation runs tbtnTranslation_CheckedChanged before the lines
                // below change which button is checked.
                tbtnTranslation.Checked = false;
            }
            else if (!btnChanged.Checked && _filteringStartsWith)
            {
                // A digit-led search is a code prefix, so it is cleared when the user switches to
                // the other classifier.
                txtSearch.Text = string.Empty;
            }

            btnChanged.Checked = true;

            if (btnChanged == tbtnEtsng)
                tbtnGng.Checked = false;
            else
                tbtnEtsng.Checked = false;
        }

        /// <summary>
        /// Checking translation collapses pnlTop to the toolbar height. It fills the other
        /// classifier's ConformityList from the current selection, tints that grid Lavender and
        /// switches to it. Unchecking restores pnlTop, clears the ConformityList of the classifier
        /// now shown, whitens it and re-filters it in place.
        /// </summary>
        private void tbtnTranslation_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlTop.Height = tbtnTranslation.Checked ? this.tlbMain.Height : _pnlTopHeight;

            object current = null;

            if (_etsngIsActual)
            {
                if (tbtnTranslation.Checked)
                {
                    current = etsngElementBindingSource.Current;

                    if (current == null)
                        _gngClassifier.ConformityList.Clear();
                    else
                        _gngClassifier.ConformityList.AddRange(App.DsApp.GetGnvByEtsng(((EtsngElement)current).ETSNG));

                    dgvGng.RowsDefaultCellStyle.BackColor = System.Drawing.Color.Lavender;
                    dgvGng.BackgroundColor = System.Drawing.Color.Lavender;
                    tbtnGng.Checked = true;
                    tbtnEtsng.Checked = false;

                    // Puts the first matching entry in the translated list at the top of the
                    // selection.
                    if (gngElementBindingSource.Position > 0)
                        gngElementBindingSource.Position = 0;
                }
                else
                {
                    // Определение фонового цвета
                    dgvEtsng.RowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
                    dgvEtsng.BackgroundColor = System.Drawing.Color.White;

                    current = etsngElementBindingSource.Current;
                    // Clearing ConformityList makes the filter fall back to text matching on the
                    // refresh below.
                    _etsngClassifier.ConformityList.Clear();
                    DisplayClassifier(true);

                    FilterRefresh();

                    if (current != null)
                        etsngElementBindingSource.Position = etsngElementBindingSource.IndexOf( current);
                }
            }
            else
            {
                if (tbtnTranslation.Checked)
                {
                    current = gngElementBindingSource.Current;

                    if (current == null)
                        _etsngClassifier.ConformityList.Clear();
                    else
                    {
                        // GetEtsngCodeByGng returns only codes, so they are matched against the
                        // elements of the loaded ETSNG list. For example, codes [111, 222] keep
                        // only the entries with those ETSNG values for the current admin.
                        List<int> codes = App.DsApp.GetEtsngCodeByGng(((GngElement)current).GNG);
                        _etsngClassifier.ConformityList.AddRange(_etsngClassifier.ClassifierList.OriginalList.
                            Where(p => codes.Exists(q => q == p.ETSNG)));
                    }

                    dgvEtsng.RowsDefaultCellStyle.BackColor = System.Drawing.Color.Lavender;
                    dgvEtsng.BackgroundColor = System.Drawing.Color.Lavender;
                    tbtnEtsng.Checked = true;
                    tbtnGng.Checked = false;

                    if (etsngElementBindingSource.Position > 0)
                        etsngElementBindingSource.Position = 0;
                }
                else
                {
                    dgvGng.RowsDefaultCellStyle.BackColor = System.Drawing.Color.White;
                    dgvGng.BackgroundColor = System.Drawing.Color.White;

                    current = gngElementBindingSource.Current;
                    _gngClassifier.ConformityList.Clear();
                    DisplayClassifier(false);

                    FilterRefresh();

                    if (current != null)
                        gngElementBindingSource.Position = gngElementBindingSource.IndexOf(current);
                }
            }
        }

        /// <summary>
        /// The early return skips a refresh when the text equals the stored filter, such as when
        /// code sets both to the same value.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            if (_currentFilteringText == txtSearch.Text)
                return;

            _currentFilteringText = txtSearch.Text;

            // Example: "01" gives true, so the filter matches names that start with "01"; "coal"
            // gives false, so the filter matches "COAL" anywhere in the name.
            _filteringStartsWith = !string.IsNullOrEmpty(_currentFilteringText) &&  char.IsDigit(_currentFilteringText[0]);
            FilterRefresh();
        }

        /// <summary>
        /// Enter acts like OK. Up and Down move focus to the visible grid and send the arrow key
        /// again so that its selection moves one row.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                btnOk.PerformClick();
            }
            else if (e.KeyCode == Keys.Down)
            {
                e.SuppressKeyPress = true;
                if (_etsngIsActual)
                    dgvEtsng.Focus();
                else
                    dgvGng.Focus();

                SendKeys.Send("{DOWN}");
            }
            else if (e.KeyCode == Keys.Up)
            {
                e.SuppressKeyPress = true;
                if (_etsngIsActual)
                    dgvEtsng.Focus();
                else
                    dgvGng.Focus();

                SendKeys.Send("{UP}");
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            txtSearch.Text = string.Empty;
            txtSearch.Focus();
        }

        /// <summary>
        /// Column 1 is the WeightMin column. It holds a boxed float, and a value of 0 is shown as
        /// the load-capacity abbreviation instead of the number.
        /// </summary>
        private void dgvEtsng_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value != null && e.ColumnIndex == 1 && (float) e.Value == 0)
                e.Value = _loadCapacityAbb;
        }

        private void dgvEtsng_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
	        // After a header click on column 0 or 3 the list re-sorts. The item that was current
	        // before sorting, as kept by the list, is selected again.
	        if (e.ColumnIndex == 0 || e.ColumnIndex == 3)
	        {
		        etsngElementBindingSource.Position =
			        etsngElementBindingSource.IndexOf(_etsngClassifier.ClassifierList.BeforeSortingCurrentItem);
	        }
        }

        private void dgvEtsng_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnOk.PerformClick();
        }

        private void dgvEtsng_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                btnOk.PerformClick();
            }
        }

        private void dgvGng_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            btnOk.PerformClick();
        }

        private void dgvGng_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
	        // Same as for the ETSNG grid, for the GNG code column 0 and name column 2.
	        if (e.ColumnIndex == 0 || e.ColumnIndex == 2)
	        {
		        gngElementBindingSource.Position =
			        gngElementBindingSource.IndexOf(_gngClassifier.ClassifierList.BeforeSortingCurrentItem);
	        }
        }

        private void dgvGng_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                btnOk.PerformClick();
            }
        }

        private void btnDetail_Click(object sender, EventArgs e)
        {
            this.DetailVisible = !_detailVisible;
        }

        /// <summary>
        /// Without a Cargo the button is hidden and nothing is written. After a code is set, the
        /// form closes only when IsExpressExitNeeded allows it. If the other code is still zero,
        /// translation is opened so it can be picked; otherwise the form stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (this._cargo == null)
                return;

            if (this._etsngIsActual && this.etsngElementBindingSource.Current != null)
            {
                // SetEtsng updates the Cargo, and the code checks below read its EtsngCode and
                // GngCode after the call.
                this._cargo.SetEtsng((EtsngElement)this.etsngElementBindingSource.Current);

                if (IsExpressExitNeeded())
                {
                    Close();
                    return;
                }

	            if (!tbtnTranslation.Checked && _cargo.GngCode == 0)
	            {
		            tbtnTranslation.Checked = true;
		            return;
	            }
            }
            else if (!this._etsngIsActual && this.gngElementBindingSource.Current != null)
            {
                this._cargo.SetGng((GngElement)this.gngElementBindingSource.Current);

                if (IsExpressExitNeeded())
                {
                    Close();
                    return;
                }

                if (!tbtnTranslation.Checked && _cargo.EtsngCode == 0)
                {
                    tbtnTranslation.Checked = true;
                    return;
                }
            }
            else
            {
                MessageBox.Show(this, CodeMsg.fEtsng_EmptySeleted, CodeMsg.Common_Attention,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds the GNG list on the first call, chooses the ETSNG admin and loads its list. It
        /// then finds the Cargo's current elements and may open translation for a code that is
        /// still missing, before the overload below selects elements and raises the requested grid.
        /// </summary>
        private void ClassifierShow(bool etsngShow, Cargo cargo)
        {
            if (_gngClassifier.ClassifierList == null)
            {
                // The GNG ConformityList is created here, before the Filter lambda that reads it
                // can run.
                _gngClassifier.ConformityList = new List<GngElement>();
                // ReSharper disable once PossibleNullReferenceException
                _gngClassifier.ClassifierList = new SortableBindingList<GngElement>(
                    GetGngElements(),
                    ListSortDirection.Ascending) {Filter = p =>
                    {
                        // если список соответствия заполнен
                        if (_gngClassifier.ConformityList.Count > 0)
                            return _gngClassifier.ConformityList.Exists(q => q.GNG == p.GNG);
                            
                        // Items are kept when the upper-cased search text matches their
                        // TransformedName. An empty search text matches every name with either
                        // test.
                        return _filteringStartsWith ? p.TransformedName.StartsWith(_currentFilteringText) : p.TransformedName.Contains(_currentFilteringText);                     
                    }, TargetBindingSource = this.gngElementBindingSource};

                _gngClassifier.ClassifierBinding = new Binding("Text", this.gngElementBindingSource, "Name", true, DataSourceUpdateMode.Never);
                this.gngElementBindingSource.DataSource = this._gngClassifier.ClassifierList;
            }

            _cargo = cargo;
            // Without a Cargo there is nothing to write the choice into, so OK is hidden.
            btnOk.Visible = _cargo != null;


            var dm = App.DsApp;
            
            // The Cargo's own admin is used only when the Cargo has data. It falls back to
            // DefEtsngRwAdmin when that admin is not found or has no ETSNG directory.
            var admin = _cargo == null || _cargo.IsEmpty()
                ? dm.DefEtsngRwAdmin
                : dm.RwAdmins
                    .FirstOrDefault(p => p.RwAdminId == _cargo.EtsngRwAdminId);

            if (admin == null || !admin.IsDirectoryEtsng)
                admin = dm.DefEtsngRwAdmin;


            // загружаем базовый список из кэша
            this.LoadEtsngClassifier(GetEtsngElements(admin));

            EtsngElement elEtsng = null;
            GngElement elGng = null;

            if (_cargo != null)
            {
                // True when one of the two codes was missing at open; once both are set, OK closes
                // the form at once.
                this._expressExit = _cargo.EtsngCode == 0 || _cargo.GngCode == 0;

                if (_cargo.EtsngCode != 0)
                {
                    var etsngId = _cargo.EtsngId ;
                    if (etsngId > 0)
                    {
                        // The element is looked up by Id first, and by ETSNG code only when the Id
                        // is not positive or not in the loaded list.
                        elEtsng = _etsngClassifier.ClassifierList.OriginalList.
                            FirstOrDefault(p => p.Id == etsngId);
                    }

                    if (elEtsng == null)
                    {
                        var etsngCode = _cargo.EtsngCode;
                        elEtsng = _etsngClassifier.ClassifierList.OriginalList.
                            FirstOrDefault(p => p.ETSNG == etsngCode);
                    }
                }

                if (_cargo.GngCode != 0)
                    elGng = App.DsApp.GetGnv(_cargo.GngCode);

                // Translation is opened only for the missing side: ETSNG found without GNG
                // translates from ETSNG, and GNG found without ETSNG translates from GNG. When
                // both or neither are found, no translation starts.
                if (elEtsng != null)
                {
                    if (elGng == null)
                    {
                        etsngElementBindingSource.Position = etsngElementBindingSource.IndexOf(elEtsng);
                        this.tbtnEtsng.Checked = true;
                        this.tbtnTranslation.Checked = true;
                    }
                }
                else if (elGng != null)
                {
                    gngElementBindingSource.Position = gngElementBindingSource.IndexOf(elGng);
                    this.tbtnGng.Checked = true;
                    this.tbtnTranslation.Checked = true;
                }
            }

            ClassifierShow(etsngShow, elEtsng, elGng);
        }

        private void ClassifierShow(bool etsngShow, EtsngElement elEtsng, GngElement elGng)
        {
            if (elEtsng != null)
            {
                etsngElementBindingSource.Position = etsngElementBindingSource.IndexOf(elEtsng);
            }

            if (elGng != null)
            {
                gngElementBindingSource.Position = gngElementBindingSource.IndexOf(elGng);
            }

            if (etsngShow)
            {
                // PerformClick runs tbtnEtsngGng_Click, which sets the checked buttons and,
                // through OnSetActualClassifier, shows and re-filters the chosen grid.
                tbtnEtsng.PerformClick();
            }
            else
            {
                tbtnGng.PerformClick();
            }
        }

        /// <summary>
        /// The first call creates the sortable list with its filter and binds it. Later calls swap
        /// the items with ReloadList, so the Filter lambda and BindingSource binding stay in place.
        /// </summary>
        private void LoadEtsngClassifier(List<EtsngElement> lstElements)
        {
            if (_etsngClassifier.ClassifierList == null)
            {
                // ReSharper disable once PossibleNullReferenceException
                _etsngClassifier.ClassifierList = new SortableBindingList<EtsngElement>(
                    lstElements,
                    ListSortDirection.Ascending)
                {
                    Filter = p =>
                    {
                        // если список соответствия заполнен
                        if (_etsngClassifier.ConformityList.Count > 0)
                            return _etsngClassifier.ConformityList.Exists(q => q.ETSNG == p.ETSNG);

                        return _filteringStartsWith ? p.TransformedName.StartsWith(_currentFilteringText) : p.TransformedName.Contains(_currentFilteringText);

                    },
                    TargetBindingSource = this.etsngElementBindingSource
                };

                etsngElementBindingSource.DataSource = this._etsngClassifier.ClassifierList;
            }
            else
            {
                _etsngClassifier.ClassifierList.ReloadList(lstElements);
            }

            if (_etsngClassifier.ClassifierList.OriginalList.Count > 0)
            {
                var rwAdmin = _etsngClassifier.ClassifierList.OriginalList[0].EtsngRwAdmin;
                // Keeps the combo in step with the admin of the loaded elements, judged by the
                // first element.
                rwAdminBindingSource.Position = rwAdminBindingSource.IndexOf(_etsngAdmins.FirstOrDefault(p => p.RwAdminId == rwAdmin.RwAdminId));
            }
        }

        private List<EtsngElement> GetEtsngElements(RwAdmin rwAdmin)
        {
            List<EtsngElement> result;

            // The cache holds one admin's list. It is reloaded when it is null, empty or owned by
            // a different admin, so an empty result is fetched again on every call.
            if (_casheEtsngElements == null || _casheEtsngElements.Count == 0 ||
                _casheEtsngElements[0].EtsngRwAdmin.RwAdminId != rwAdmin.RwAdminId)
            {
                result = App.DsApp.GetEtsngList(rwAdmin);
                _casheEtsngElements = result;
            }
            else
            {
                result = _casheEtsngElements;
            }

            // The filtered copy is a new list; the cache keeps the unfiltered one.
            return _etsngFilter == null ? result : result.Where(p => _etsngFilter(p.ETSNG)).ToList();
        }

        private List<GngElement> GetGngElements()
        {
            if (_casheGngElements == null)
            {
                // Built once per process, sorted by GNG code; the admin choice does not affect it.
                _casheGngElements = 
                    App.DsApp.GNGs.Values
                        .OrderBy(p => p.GNG)
                        .ToList();
            }

            return _gngFilter == null ? _casheGngElements : _casheGngElements.Where(p => _gngFilter(p.GNG)).ToList();
        }

        private void DisplayClassifier(bool etsngActual)
        {
            _etsngIsActual = etsngActual;

            // The admin combo applies only to ETSNG, so it is disabled while GNG is shown.
            cmbRwAdmin.Enabled = etsngActual;

            if (_etsngIsActual)
            {
                dgvEtsng.BringToFront();
                // The old binding is removed first, because txtDetail can hold only one binding
                // for its Text property.
                txtDetail.DataBindings.Clear();
                txtDetail.DataBindings.Add(this._etsngClassifier.ClassifierBinding);
            }
            else
            {
                dgvGng.BringToFront();
                txtDetail.DataBindings.Clear();
                txtDetail.DataBindings.Add(this._gngClassifier.ClassifierBinding);
            }
        }

        /// <summary>
        /// Re-applies the list filter of the visible classifier and reselects the item that was
        /// current before, when it is still present.
        /// </summary>
        private void FilterRefresh()
        {
            if (!string.IsNullOrEmpty(this._currentFilteringText))
            {
                _currentFilteringText = this._currentFilteringText.ToUpperInvariant();
            }

            if (this._etsngIsActual)
            {
                var current = etsngElementBindingSource.Current;
                this._etsngClassifier.ClassifierList.FilterRefresh();

                if (current != null)
                    etsngElementBindingSource.Position = etsngElementBindingSource.IndexOf(current);
            }
            else
            {
                var current = gngElementBindingSource.Current;
                this._gngClassifier.ClassifierList.FilterRefresh();

                if (current != null)
                    gngElementBindingSource.Position = gngElementBindingSource.IndexOf(current);
            }
        }

        private bool DetailVisible
        {
            get { return _detailVisible; }
            set
            {
                _detailVisible = value;
                if (_detailVisible)
                {
                    pnlDown.Height = _pnlDownHeight;
                    btnDetail.Image = Resources.Up;
                }
                else
                {
                    // Collapsing cuts the panel off at the top of txtDetail, which hides the
                    // full-name box below that line.
                    pnlDown.Height = txtDetail.Top;
                    btnDetail.Image = Resources.Down;
                }
            }
        }

        /// <summary>
        /// True only when the form opened with a code missing and both codes are now set.
        /// </summary>
        private bool IsExpressExitNeeded()
        {
            return _expressExit && _cargo.EtsngCode != 0 && _cargo.GngCode != 0;
        }
        #endregion

        /// <summary>
        /// A struct held in fields, so writes such as _etsngClassifier.ConformityList = ... change
        /// the field in place. A copy held in a local variable would not change the form's state.
        /// </summary>
        private struct Classifier<T>
        {
            public SortableBindingList<T> ClassifierList;
            public List<T> ConformityList; // лист соответствующих элементов
            public Binding ClassifierBinding;
        }
    }
}
