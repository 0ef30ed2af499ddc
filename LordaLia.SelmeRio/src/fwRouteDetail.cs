/*
 * Shows one consignment route as a small window: a label with the route's length and tariff length
 * above a read-only grid of its stations. A caller calls SetRoute after construction. SetRoute
 * picks the part of the route for the chosen direction, sets the window title and the label, and
 * binds the grid to one view element per trace point.
 */
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// The detail of a consignment's route in one direction: its stations with their
    /// administration and distance, and the route's length.
    /// </summary>
    public class fwRouteDetail : Form
    {
        /// <summary>
        /// The label sits above the grid and shows the length summary, or the no-route text when
        /// there is nothing to show.
        /// </summary>
        private readonly Label _lblRoute = new Label { Dock = DockStyle.Top, Height = 22 };
        /// <summary>
        /// AutoGenerateColumns is off, so only the four columns declared in the constructor appear,
        /// whatever properties RouteTraceViewElement has.
        /// </summary>
        private readonly DataGridView _dgv = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AutoGenerateColumns = false
        };

        public fwRouteDetail()
        {
            Name = nameof(fwRouteDetail);
            Width = 520;
            Height = 420;
            ShowInTaskbar = false;
            _dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RouteTraceViewElement.StnId), HeaderText = CodeMsg.Common_ESR });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RouteTraceViewElement.StnName), HeaderText = CodeMsg.Common_Route });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RouteTraceViewElement.RoadAdminShort), HeaderText = "" });
            _dgv.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(RouteTraceViewElement.Distance), HeaderText = CodeMsg.Common_Km });
            // WinForms docks the last-added control first, so the label added after the grid takes
            // the top edge and the grid fills the rest.
            Controls.Add(_dgv);
            Controls.Add(_lblRoute);
        }

        public RouteConsLight Route { get; private set; }

        public RouteDirectionEnum Direction { get; private set; }

        /// <summary>Shows the route's part for the direction (the whole route for Full).</summary>
        public void SetRoute(RouteConsLight route, RouteDirectionEnum direction)
        {
            Route = route;
            Direction = direction;
            // A null route leaves part null in every branch, so the label shows the no-route text
            // and the grid's DataSource is set to null, which empties it.
            RouteLight part = null;
            switch (direction)
            {
                case RouteDirectionEnum.Supply: part = route?.RouteSupply; break;
                case RouteDirectionEnum.To: part = route?.RouteTo; break;
                case RouteDirectionEnum.Back: part = route?.RouteBack; break;
                // Full and any direction without its own case fall here and show the whole route.
                default: part = route?.GetEntireRoute(); break;
            }
            Text = $"{CodeMsg.Common_Route}: {route}";
            // With RouteLength 120 and RouteTariffLength 118 the label reads "120 km (118 km)",
            // using CodeMsg's kilometre text.
            _lblRoute.Text = part == null ? CodeMsg.fwDocCalc_NoRoute : $"{part.RouteLength} {CodeMsg.Common_Km} ({part.RouteTariffLength} {CodeMsg.Common_Km})";
            _dgv.DataSource = part?.RouteTrace.Select(p => new RouteTraceViewElement(p.Station, p.Distance)).ToList();
        }
    }
}
