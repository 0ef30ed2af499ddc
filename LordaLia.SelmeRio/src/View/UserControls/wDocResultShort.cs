/*
 * Shows a calculation's short result: a bold total line, a distance line and a read-only grid with
 * one row per country giving its distance and tariff. ShowResult rebuilds all of it from a
 * ResultShortViewElement on every call. The total and the country rows share one cost formatter.
 */
using System.Linq;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// The short result of a calculation: the total, the distance and each country's part.
    /// </summary>
    public class wDocResultShort : UserControl
    {
        private readonly Label _lblTotal = new Label { Dock = DockStyle.Top, Height = 24, Font = new System.Drawing.Font(DefaultFont, System.Drawing.FontStyle.Bold) };
        private readonly Label _lblDistance = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly DataGridView _dgv = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public wDocResultShort()
        {
            _dgv.Columns.Add("Country", ControlMsg.wDocResultShort_CountryTotal);
            _dgv.Columns.Add("Distance", ControlMsg.wDocResultShort_TotalDistance);
            _dgv.Columns.Add("Tariff", ControlMsg.wDocResultShort_Total);
            Controls.Add(_dgv);
            Controls.Add(_lblDistance);
            // Added last so that, docked at the top, the bold total sits above the distance line,
            // and the grid fills the rest.
            Controls.Add(_lblTotal);
        }

        internal void ShowResult(ResultShortViewElement result)
        {
            // The grid is cleared before the null check, so a null result leaves an empty grid and
            // two empty labels.
            _dgv.Rows.Clear();
            if (result == null)
            {
                _lblTotal.Text = _lblDistance.Text = string.Empty;
                return;
            }
            _lblTotal.Text = $"{ControlMsg.wDocResultShort_Total}: {CostText(result.SummarizedTariff)}";
            _lblDistance.Text = $"{ControlMsg.wDocResultShort_TotalDistance}: {result.RouteLength}";
            // Only children that are CountryResultShortViewElement become rows; other kinds of
            // child are skipped.
            foreach (var country in result.Childs.OfType<CountryResultShortViewElement>())
                _dgv.Rows.Add(country.CountryName, country.RouteLength, CostText(country.Tariff));
        }

        /// <summary>
        /// A null cost shows the "undefined" text. Otherwise the amount gets two decimals plus the
        /// currency's Latin abbreviation, blank if the currency is not found. In an English
        /// culture, 1234.5 shows as "1,234.50 " followed by that abbreviation.
        /// </summary>
        private static string CostText(Model.Serialization.CostValue cost) =>
            cost == null ? ControlMsg.wDocResultShort_Undefined : $"{cost.Cost:N2} {App.DsApp.GetCurrency(cost.CurrencyId)?.AbbreviationLat}";
    }
}
