using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.Model.RS
{
    /// <summary>
    /// The wagons of a consignment. New wagons are copies of the last one.
    /// </summary>
    public class Wagons : RsItems<Wagon>, IVerify
    {
        public Wagons()
        {
        }

        public Wagons(Wagons from)
        {
            from.Items.ForEach(p => Add(new Wagon(p)));
        }

        public Wagons(List<WagonLight> wagons, string root)
        {
            wagons.ForEach(p => Add(new Wagon(p, root)));
        }

        /// <summary> Raised with the wagon as sender when one of its properties changes. </summary>
        public event PropertyChangedEventHandler WagonPropertyChannged
        {
            add { ItemPropertyChanged += value; }
            remove { ItemPropertyChanged -= value; }
        }

        /// <summary> Raised with the cargo as sender when a cargo of a wagon or of its containers changes. </summary>
        public event PropertyChangedEventHandler CargoPropertyChannged;

        public void SetAllRsTypeAs(RollingStockType rsType)
        {
            Items.ForEach(p => p.RsType = rsType);
        }

        /// <summary> The wagons in the sets the dispatch groups them into. </summary>
        public List<List<WagonLight>> GetLightObject(Dispatch dispatch)
        {
            return dispatch.GetWagonsSet(Items).Select(p => p.Select(q => q.GetLightObject()).ToList()).ToList();
        }

        protected override Wagon CreateItem()
        {
            return Items.Count == 0 ? null : new Wagon(Items[Items.Count - 1]);
        }

        protected override void Attach(Wagon item)
        {
            base.Attach(item);
            item.CargoPropertyChanged += Item_CargoPropertyChanged;
        }

        protected override void Detach(Wagon item)
        {
            base.Detach(item);
            item.CargoPropertyChanged -= Item_CargoPropertyChanged;
        }

        private void Item_CargoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CargoPropertyChannged?.Invoke(sender, e);
        }

        #region IVerify Members
        public event ValidateMessageEventHandler ValidatedMessage;

        public int FirstCriticalMessageId => 1;

        public bool Validated { get; private set; }

        /// <summary>
        /// 1: there is no wagon; 2: a wagon has no rolling stock type; 3: a container has none.
        /// </summary>
        public bool Validate()
        {
            ValidatedMessage?.Invoke(this, nameof(Wagons), 0, ErrorStateEnum.Empty);
            bool res = true;
            if (Items.Count == 0)
            {
                res = false;
                ValidatedMessage?.Invoke(this, nameof(Wagons), 1, ErrorStateEnum.Critical);
            }
            var wagon = Items.FirstOrDefault(p => p.RsType == null);
            if (wagon != null)
            {
                res = false;
                ValidatedMessage?.Invoke(wagon, nameof(Wagons), 2, ErrorStateEnum.Critical);
            }
            var container = Items.SelectMany(p => p.Containers.Items).FirstOrDefault(p => p.RsType == null);
            if (container != null)
            {
                res = false;
                ValidatedMessage?.Invoke(container, nameof(Wagons), 3, ErrorStateEnum.Critical);
            }
            Validated = res;
            return res;
        }
        #endregion
    }
}
