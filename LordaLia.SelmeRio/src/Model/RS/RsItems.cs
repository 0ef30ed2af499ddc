using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LordaLia.SelmeRio.Model.RS
{
    /// <summary>
    /// A list of wagons, containers or cargoes whose size can be set: a larger Count adds new
    /// items, a smaller one drops items from the end. Changes of the items are passed on.
    /// </summary>
    public abstract class RsItems<T> where T : class, INotifyPropertyChanged
    {
        public event EventHandler CountChanged;

        /// <summary> Raised with the item as sender when a property of an item changes. </summary>
        protected event PropertyChangedEventHandler ItemPropertyChanged;

        public List<T> Items { get; } = new List<T>();

        public int Count
        {
            get { return Items.Count; }
            set
            {
                if (value < 0 || value == Items.Count)
                    return;
                while (Items.Count > value)
                {
                    Detach(Items[Items.Count - 1]);
                    Items.RemoveAt(Items.Count - 1);
                }
                while (Items.Count < value)
                {
                    var item = CreateItem();
                    if (item == null)
                        break;
                    Attach(item);
                    Items.Add(item);
                }
                CountChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Add(T item)
        {
            Attach(item);
            Items.Add(item);
            CountChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> A new item for a larger Count, or null when none can be made. </summary>
        protected abstract T CreateItem();

        protected virtual void Attach(T item)
        {
            item.PropertyChanged += Item_PropertyChanged;
        }

        protected virtual void Detach(T item)
        {
            item.PropertyChanged -= Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
        }
    }

    /// <summary> Cargoes of a wagon or container; new ones are empty. </summary>
    public class Cargoes : RsItems<Cargo>
    {
        /// <summary> Raised with the cargo as sender when one of its properties changes. </summary>
        public event PropertyChangedEventHandler CargoPropertyChanged
        {
            add { ItemPropertyChanged += value; }
            remove { ItemPropertyChanged -= value; }
        }

        public float GetTotalWeight() => Items.Sum(p => p.RealWeight);

        /// <summary> Shares the weight out evenly over the cargoes. </summary>
        public void SetTotalWeight(float weight)
        {
            if (Items.Count == 0)
                return;
            var part = weight / Items.Count;
            Items.ForEach(p => p.RealWeight = part);
        }

        protected override Cargo CreateItem() => new Cargo();
    }
}
