/*
 * Holds one wagon of a consignment on top of BoxBase: the substitution flag, the escort count, the
 * purpose of use, the axis count, equipment and containers. It can be built from a rolling stock
 * type, as a deep copy of another wagon, or from a saved WagonLight, and GetLightObject turns it
 * back into one. Every constructor ends with Subscribe, which forwards equipment changes as a
 * WagonEquipment property change and container cargo changes to OnCargoPropertyChanged.
 */
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.RS
{
    /// <summary>
    /// A wagon of a consignment with its cargoes or containers, escorts and equipment.
    /// </summary>
    public class Wagon : BoxBase
    {
        private bool _isSubstitution;
        private int _escortCount;
        private PurposeWagonUsingEnum _purposeWagonUsing = PurposeWagonUsingEnum.WithCargo;

        /// <summary>
        /// Only subscribes; the fields keep their initial values, so the purpose stays WithCargo
        /// and the counts stay 0.
        /// </summary>
        private Wagon()
        {
            Subscribe();
        }

        public Wagon(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId, bool wagonAdditional)
            : base(rsType, ownership, regRwAdminId)
        {
            WagonAdditional = wagonAdditional;
            // A wagon without a rolling stock type gets 0 axes, otherwise the type's minimum.
            Axis = rsType?.AxisMin ?? 0;
            Subscribe();
        }

        public Wagon(Wagon from)
            : base(from)
        {
            _isSubstitution = from._isSubstitution;
            _escortCount = from._escortCount;
            _purposeWagonUsing = from._purposeWagonUsing;
            WagonAdditional = from.WagonAdditional;
            Axis = from.Axis;
            // Equipment values are copied into this wagon's own WagonEquipment, and each container
            // is rebuilt with new Container, so the copy shares no equipment or container object
            // with the source.
            WagonEquipment.Weight = from.WagonEquipment.Weight;
            var o = from.WagonEquipment.Oversize;
            WagonEquipment.Oversize.SetOversized(o.Bottom, o.Side, o.Top, o.Extra);
            // The containers' default is taken from the source list before the source's containers
            // are copied one by one.
            Containers.SetDefault(from.Containers);
            from.Containers.Items.ForEach(p => Containers.Add(new Container(p)));
            Subscribe();
        }

        public Wagon(WagonLight light, string root)
            : base(light, root)
        {
            // Any non-zero substitution code counts as a substitution; the code itself is not
            // kept, and GetLightObject derives it again from the rolling stock type.
            _isSubstitution = light.Substitution.Value != 0;
            _escortCount = light.EscortCount;
            _purposeWagonUsing = (PurposeWagonUsingEnum)light.PurposeWagonUsing.Value;
            WagonAdditional = light.WagonAdditional;
            Axis = light.Axis;
            WagonEquipment.Weight = light.EquipmentWeight;
            var o = light.EquipOversize;
            // A light object without oversize data leaves the equipment oversize as it was
            // created.
            if (o != null)
                WagonEquipment.Oversize.SetOversized(o.Bottom, o.Side, o.Top, o.Extra);
            light.Containers?.ForEach(p => Containers.Add(new Container(p, root)));
            // The first restored container supplies the default type, ownership and administration
            // id; with no containers, no default is set here.
            if (Containers.Count > 0)
                Containers.SetDefault(Containers.Items[0].RsType, Containers.Items[0].Ownership, Containers.Items[0].RegRwAdminId);
            Subscribe();
        }

        /// <summary>
        /// Called last in each constructor, so values set while building raise no forwarded
        /// notification.
        /// </summary>
        private void Subscribe()
        {
            // The handler is a lambda and cannot be unsubscribed; any equipment change is reported
            // under the WagonEquipment name.
            WagonEquipment.PropertyChanged += (s, e) => OnNotifyPropertyChanged(nameof(WagonEquipment));
            Containers.CargoPropertyChanged += OnCargoPropertyChanged;
        }

        #region Properties
        /// <summary> A wagon added to the dispatch besides the wagons with the cargo. </summary>
        public bool WagonAdditional { get; }

        public int Axis { get; set; }

        public Containers Containers { get; } = new Containers();

        public WagonEquipment WagonEquipment { get; } = new WagonEquipment();

        /// <summary> The wagon is given instead of the one requested. </summary>
        public bool IsSubstitution
        {
            get { return _isSubstitution; }
            set
            {
                if (_isSubstitution == value) return;
                _isSubstitution = value;
                OnNotifyPropertyChanged(nameof(IsSubstitution));
            }
        }

        public int EscortCount
        {
            get { return _escortCount; }
            set
            {
                // Negative counts are ignored without notice, just like an unchanged count.
                if (_escortCount == value || value < 0) return;
                _escortCount = value;
                OnNotifyPropertyChanged(nameof(EscortCount));
            }
        }

        public PurposeWagonUsingEnum PurposeWagonUsing
        {
            get { return _purposeWagonUsing; }
            set
            {
                if (_purposeWagonUsing == value) return;
                _purposeWagonUsing = value;
                OnNotifyPropertyChanged(nameof(PurposeWagonUsing));
            }
        }
        #endregion

        #region Methods
        /// <summary> A wagon that is not used for cargo may go without cargo weight. </summary>
        public bool IsCorrectZeroCargoWeight()
        {
            // True for an additional wagon, or when the purpose flags lack WithCargo, whatever
            // other flags they hold.
            return WagonAdditional || !_purposeWagonUsing.HasFlag(PurposeWagonUsingEnum.WithCargo);
        }

        /// <summary>
        /// The escort count joins the hash only when the reasons ask for it; for example, a base
        /// hash of 7 and 2 escorts give 7 * 31 + 2 = 219.
        /// </summary>
        public override int GetCompaireHash(WagonsSetReasonEnum reasons)
        {
            var hash = base.GetCompaireHash(reasons);
            if (reasons.HasFlag(WagonsSetReasonEnum.WagonExcortDiff))
                hash = hash * 31 + _escortCount;
            return hash;
        }

        public WagonLight GetLightObject()
        {
            // Substitution holds the localized name and number of the type's Replaces value; for a
            // wagon that is not a substitution, or has no type, it holds the name of None with 0.
            var light = new WagonLight
            {
                Axis = Axis,
                EscortCount = _escortCount,
                Substitution = new KeyValuePair<string, int>(
                    AppView.Localizer.GetEnumRsReplaceName(_isSubstitution ? RsType?.Replaces ?? RsReplacesEnum.None : RsReplacesEnum.None),
                    _isSubstitution ? (int)(RsType?.Replaces ?? RsReplacesEnum.None) : 0),
                EquipmentWeight = WagonEquipment.Weight,
                EquipOversize = WagonEquipment.Oversize.GetLightObject(),
                PurposeWagonUsing = new KeyValuePair<string, int>(AppView.Localizer.GetEnumPurposeWagonUsingName(_purposeWagonUsing), (int)_purposeWagonUsing),
                WagonAdditional = WagonAdditional,
                Containers = Containers.Items.Select(p => p.GetLightObject()).ToList()
            };
            // The base part of the light object is filled after the wagon's own fields.
            SetBoxBaseLight(light);
            return light;
        }
        #endregion
    }
}
