using System.Windows.Forms;
using LordaLia.SelmeRio.Model;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a consignment's cargo weight.
    /// </summary>
    public class wInpCargoWeight : UserControl
    {
        public Consignment Consignment { get; private set; }

        public void SetConsignment(Consignment cons)
        {
            Consignment = cons;
        }
    }
}
