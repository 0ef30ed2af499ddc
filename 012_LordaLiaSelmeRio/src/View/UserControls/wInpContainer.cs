using System.Windows.Forms;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a dispatch's container.
    /// </summary>
    public class wInpContainer : UserControl
    {
        public Dispatch Dispatch { get; private set; }

        public Container CurrentContainer { get; private set; }

        public void SetContainer(Dispatch dispatch, Container container)
        {
            Dispatch = dispatch;
            CurrentContainer = container;
        }

        /// <summary>Shows the container types again after the cargo changed what the dispatch allows.</summary>
        public void RefreshRsFilter()
        {
            Refresh();
        }
    }
}
