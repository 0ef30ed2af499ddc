/*
 * Fills two one-line labels from a consignment: the route as departure and destination station
 * names, and the corrected dispatch name. SetConsignment overwrites both on every call.
 */
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// The general data of a calculated consignment: its route and its dispatch.
    /// </summary>
    public class wDocResultGeneral : UserControl
    {
        private readonly Label _lblRoute = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label _lblTransportation = new Label { Dock = DockStyle.Top, Height = 20 };

        public wDocResultGeneral()
        {
            Controls.Add(_lblTransportation);
            // Top-docked controls stack in reverse order of adding, so the route label, added
            // last, sits above the dispatch label.
            Controls.Add(_lblRoute);
            Height = 44;
        }

        public void SetConsignment(Consignment cons)
        {
            // A missing station leaves its side blank, e.g. "…: Alpha - " when there is no
            // destination.
            _lblRoute.Text = $"{ControlMsg.wDocResultGeneral_RouteTransportation}: {cons.RouteHeader.StationFrom?.Name} - {cons.RouteHeader.StationTo?.Name}";
            _lblTransportation.Text = $"{ControlMsg.wDocResultGeneral_Transportation}: {cons.GetDispatchNameCorrected()}";
        }
    }
}
