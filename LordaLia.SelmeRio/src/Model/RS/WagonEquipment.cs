/*
 * Holds the weight of the equipment on a wagon together with its oversize data. It raises
 * PropertyChanged for weight edits and re-raises any change inside Oversize under the name
 * Oversize.
 */
using System.ComponentModel;

namespace LordaLia.SelmeRio.Model.RS
{
    public class WagonEquipment : INotifyPropertyChanged
    {
        private float _weight = 0;
        private readonly Oversize _oversize;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnNotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        public WagonEquipment()
        {
            // The Oversize object starts at all zeros and is readonly, so this one subscription
            // forwards its changes for the whole life of the equipment.
            _oversize = new Oversize(0, 0, 0, 0);
            _oversize.PropertyChanged += Oversize_PropertyChanged;
        }

        public float Weight
        {
            get { return _weight; }
            set
            {
                // Negative values are silently dropped. For example, setting -5 while the weight
                // is 3 keeps 3 and raises no event.
                if (_weight != value && value >= 0)
                {
                    _weight = value;
                    OnNotifyPropertyChanged(nameof(Weight));
                }
            }
        }

        /// <summary>
        /// Что-то на вагоне габаритно или не вписывается в погрузочный габарит
        /// </summary>
        public bool IsOversized
        {
            // No event is raised under this name; listeners see its changes only through the
            // Oversize notification.
            get { return _oversize.IsOversized; }
        }

        public Oversize Oversize
        {
            get { return _oversize; }
        }

        private void Oversize_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnNotifyPropertyChanged(nameof(Oversize));
        }
    }
}
