using System;
using System.Linq;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a consignment's wagon count and its total cargo weight.
    /// </summary>
    public class wInpCargoWeight : UserControl
    {
        private readonly NumericUpDown _numWagons = new NumericUpDown { Minimum = 1, Maximum = 999, Width = 70 };
        private readonly NumericUpDown _numWeight = new NumericUpDown { Minimum = 0, Maximum = 100000, DecimalPlaces = 3, Width = 90 };

        public wInpCargoWeight()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = ControlMsg.wInpCargoWeight_WagonCount, AutoSize = true, Margin = new Padding(3, 6, 3, 0) });
            panel.Controls.Add(_numWagons);
            panel.Controls.Add(new Label { Text = ControlMsg.wInpCargoWeight_TotalWeight, AutoSize = true, Margin = new Padding(12, 6, 3, 0) });
            panel.Controls.Add(_numWeight);
            Controls.Add(panel);
            Height = 32;
            _numWagons.ValueChanged += (s, e) => { if (Consignment == null) return; Consignment.Wagons.Count = (int)_numWagons.Value; SetWeight(); };
            _numWeight.ValueChanged += (s, e) => SetWeight();
            // Mono's UpDownBase does not take a one-character edit typed after an earlier typed one, so the text is taken when the box is left.
            foreach (var num in new[] { _numWagons, _numWeight })
                num.Leave += (s, e) => { if (decimal.TryParse(num.Text, out var value)) num.Value = Math.Max(num.Minimum, Math.Min(num.Maximum, value)); };
        }

        public Consignment Consignment { get; private set; }

        public void SetConsignment(Consignment cons)
        {
            // The boxes take the consignment's values without writing them back to it.
            Consignment = null;
            _numWagons.Value = Math.Max(1, cons.Wagons.Count);
            _numWeight.Value = (decimal)cons.Wagons.Items.Sum(w => w.Cargoes.GetTotalWeight() + w.Containers.Items.Sum(c => c.Cargoes.GetTotalWeight()));
            Consignment = cons;
        }

        /// <summary>The total weight is shared out evenly over the wagons' cargo, or their containers' cargo.</summary>
        private void SetWeight()
        {
            if (Consignment == null) return;
            var perWagon = (float)_numWeight.Value / Consignment.Wagons.Count;
            foreach (var wagon in Consignment.Wagons.Items)
            {
                wagon.Cargoes.SetTotalWeight(perWagon);
                foreach (var cont in wagon.Containers.Items)
                    cont.Cargoes.SetTotalWeight(perWagon / wagon.Containers.Count);
            }
        }
    }
}
