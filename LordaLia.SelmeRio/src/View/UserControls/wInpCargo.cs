using System;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a dispatch's cargo: the cargo shown, which of its attributes can be set, and which
    /// ETSNG and GNG codes the dispatch allows. The ETSNG code typed is looked up in the default
    /// ETSNG directory and set on the cargo, with its first GNG code, when the dispatch allows it.
    /// </summary>
    public class wInpCargo : UserControl
    {
        [Flags]
        public enum CargoAttributesVisibleEnum
        {
            None = 0,
            Perishable = 1,
            Oversize = 2
        }

        private readonly TextBox _txtEtsng = new TextBox { Width = 80 };
        private readonly Label _lblName = new Label { AutoSize = true, Margin = new Padding(6, 6, 3, 0) };
        private Cargo _currentCargo;

        public wInpCargo()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = CodeMsg.Common_ETSNG, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_txtEtsng);
            var btnEtsng = new Button { Text = "...", Width = 30 };
            var btnDanger = new Button { Text = CodeMsg.Cl_Consignment_CargoDangerous, AutoSize = true };
            panel.Controls.Add(btnEtsng);
            panel.Controls.Add(_lblName);
            panel.Controls.Add(btnDanger);
            Controls.Add(panel);
            Height = 32;
            _txtEtsng.Validated += (s, e) => SetEtsng();
            // The classifiers set what is chosen on the cargo themselves.
            btnEtsng.Click += (s, e) => ClassifierShow(new fEtsng { Tag = new object[] { true, _currentCargo, string.Empty, EtsngFilter, GngFilter } });
            btnDanger.Click += (s, e) => ClassifierShow(new fDangerClassifier { Tag = new object[] { _currentCargo } });
        }

        private void ClassifierShow(Form frm)
        {
            if (_currentCargo == null) return;
            using (frm) frm.ShowDialog(FindForm());
            CurrentCargo = _currentCargo;
        }

        public Cargo CurrentCargo
        {
            get { return _currentCargo; }
            set
            {
                _currentCargo = value;
                _txtEtsng.Text = value == null || value.EtsngCode == 0 ? string.Empty : value.EtsngCode.ToString("D6");
                _lblName.Text = value?.EtsngName ?? string.Empty;
            }
        }

        public CargoAttributesVisibleEnum AttributesVisible { get; private set; }

        public Predicate<int> EtsngFilter { get; private set; }

        public Predicate<int> GngFilter { get; private set; }

        public void SetVisible(CargoAttributesVisibleEnum visible)
        {
            AttributesVisible = visible;
        }

        public void SetFilterCargo(Predicate<int> etsngFilter, Predicate<int> gngFilter)
        {
            EtsngFilter = etsngFilter;
            GngFilter = gngFilter;
        }

        private void SetEtsng()
        {
            if (_currentCargo == null) return;
            int.TryParse(_txtEtsng.Text.Trim(), out var code);
            // Leaving the box unchanged keeps what was chosen for the cargo (GNG, danger).
            if (code == _currentCargo.EtsngCode) return;
            var etsng = code > 0 && (EtsngFilter == null || EtsngFilter(code)) ? App.DsApp.GetEtsng(0, code) : null;
            _currentCargo.SetEtsng(etsng);
            // The GNG code follows the ETSNG code: the first one the directory gives for it.
            var gng = etsng == null ? null : App.DsApp.GetGnvByEtsngFirstOnly(etsng.ETSNG);
            if (gng != null) _currentCargo.SetGng(gng);
            CurrentCargo = _currentCargo;
        }
    }
}
