using System;
using System.Windows.Forms;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.RS;

namespace LordaLia.SelmeRio.View.UserControls
{
    /// <summary>
    /// Input of a dispatch's cargo: the cargo shown, which of its attributes can be set, and which
    /// ETSNG and GNG codes the dispatch allows.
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

        public Cargo CurrentCargo { get; set; }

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
    }
}
