using System.Drawing;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a consignment's wagon.
    /// </summary>
    public class wInpWagon : UserControl
    {
        public Point DetailEditLocation { get; set; }

        public bool TareWeightVisibe { get; set; }

        public Consignment Consignment { get; private set; }

        public Wagon Wagon { get; private set; }

        public void SetCosignment(Consignment cons, Wagon wagon)
        {
            Consignment = cons;
            Wagon = wagon;
        }
    }
}
