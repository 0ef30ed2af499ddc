using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.DataModel;

namespace LordaLia.SelmeRio.Model.RS
{
    /// <summary>
    /// The containers on a wagon. New containers get the type, ownership and tax owner set by
    /// SetDefault, and no cargo.
    /// </summary>
    public class Containers : RsItems<Container>
    {
        private RollingStockType _defRsType;
        private OwnershipTypeEnum _defOwnership;
        private int _defRegRwAdminId;

        /// <summary> Raised with the container as sender when one of its properties changes. </summary>
        public event PropertyChangedEventHandler ContainerPropertyChanged
        {
            add { ItemPropertyChanged += value; }
            remove { ItemPropertyChanged -= value; }
        }

        /// <summary> Raised with the cargo as sender when a cargo of a container changes. </summary>
        public event PropertyChangedEventHandler CargoPropertyChanged;

        public void SetDefault(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            _defRsType = rsType;
            _defOwnership = ownership;
            _defRegRwAdminId = regRwAdminId;
        }

        internal void SetDefault(Containers from)
        {
            SetDefault(from._defRsType, from._defOwnership, from._defRegRwAdminId);
        }

        public float GetCargoTotalWeight() => Items.Sum(p => p.Cargoes.GetTotalWeight());

        public float GetTareTotalWeight() => Items.Sum(p => p.TareWeight);

        public void SetAllRsTypeAs(RollingStockType rsType)
        {
            Items.ForEach(p => p.RsType = rsType);
        }

        protected override Container CreateItem()
        {
            return _defRsType == null ? null : new Container(_defRsType, _defOwnership, _defRegRwAdminId);
        }

        protected override void Attach(Container item)
        {
            base.Attach(item);
            item.CargoPropertyChanged += Item_CargoPropertyChanged;
        }

        protected override void Detach(Container item)
        {
            base.Detach(item);
            item.CargoPropertyChanged -= Item_CargoPropertyChanged;
        }

        private void Item_CargoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CargoPropertyChanged?.Invoke(sender, e);
        }
    }
}
