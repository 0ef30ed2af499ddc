/*
 * Holds the common state of a wagon or container: rolling stock type, ownership, registering and
 * owning ids, capacity, tare, number, length and a cargo collection. Every constructor chains to
 * the parameterless one, which forwards cargo changes through CargoPropertyChanged. Restoring from
 * a light object looks the type up again in the reference data and logs a missing one.
 * SetBoxBaseLight writes the state back, pairing each id with a name looked up at save time.
 * GetCompaireHash lets boxes that are alike in the chosen respects be grouped together.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.RS
{
    /// <summary>
    /// What a wagon and a container share: the rolling stock type, ownership, tax owner and the
    /// cargoes in it.
    /// </summary>
    public abstract class BoxBase : INotifyPropertyChanged
    {
        private RollingStockType _rsType;
        private OwnershipTypeEnum _ownership;
        private float _realFreightCapacity;
        private float _tareWeight;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> Raised with the cargo as sender when one of the box's cargoes changes. </summary>
        public event PropertyChangedEventHandler CargoPropertyChanged;

        protected void OnNotifyPropertyChanged(string info)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        protected void OnCargoPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CargoPropertyChanged?.Invoke(sender, e);
        }

        protected BoxBase()
        {
            // Without this subscription, changes to the box's cargoes would not reach listeners of
            // CargoPropertyChanged.
            Cargoes.CargoPropertyChanged += OnCargoPropertyChanged;
        }

        protected BoxBase(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
            : this()
        {
            // This goes through the property so that capacity, tare, length and number take the
            // type's values. Ownership is then set on the field, so no Ownership notification is
            // raised.
            RsType = rsType;
            _ownership = ownership;
            RegRwAdminId = regRwAdminId;
        }

        protected BoxBase(BoxBase from)
            : this()
        {
            // Fields are copied directly so that the source's edited capacity, tare, length and
            // number are kept and are not reset to the type's values.
            _rsType = from._rsType;
            _ownership = from._ownership;
            _realFreightCapacity = from._realFreightCapacity;
            _tareWeight = from._tareWeight;
            RegRwAdminId = from.RegRwAdminId;
            OwnerId = from.OwnerId;
            Number = from.Number;
            Length = from.Length;
            // A new Cargo is built from each source cargo and added to this box's own collection.
            from.Cargoes.Items.ForEach(p => Cargoes.Add(new Cargo(p)));
        }

        /// <summary>
        /// A saved rolling stock type the reference data no longer has is logged under root and
        /// left unset.
        /// </summary>
        protected BoxBase(BoxBaseLight light, string root)
            : this()
        {
            if (light.RsType != null)
            {
                // The type is resolved by its id from the reference data; the saved name is used
                // only in the log message.
                _rsType = App.DsApp.GetRsType(light.RsType.RollingStockId);
                if (_rsType == null)
                {
                    RestoreManager.RestoreLog.Add(new RestoreLogElement
                    {
                        State = ErrorStateEnum.Warning,
                        SourcePath = root,
                        PropertyName = CodeMsg.Common_RS,
                        ErrName = light.RsType.Name + " - " + CodeMsg.Cl_Restore_NotExist,
                        CorrectionName = string.Empty
                    });
                }
            }
            // Only the numeric parts of the saved pairs are used. Their names are rebuilt when the
            // box is saved.
            _ownership = (OwnershipTypeEnum)light.Ownership.Value;
            RegRwAdminId = light.RegRwAdmin.Value;
            OwnerId = light.Owner.Value;
            // These are set on the fields after the type lookup, so the saved values, including
            // user edits, win over the type's defaults.
            _realFreightCapacity = light.RealFreightCapacity;
            _tareWeight = light.TareWeight;
            Number = light.Number ?? string.Empty;
            Length = light.Length;
            // A null cargo list restores an empty box.
            light.Cargoes?.ForEach(p => Cargoes.Add(new Cargo(p)));
        }

        #region Properties
        /// <summary>
        /// A new type also resets the real freight capacity, tare weight, length and number to the
        /// type's own.
        /// </summary>
        public RollingStockType RsType
        {
            get { return _rsType; }
            set
            {
                // The comparison is by reference. Assigning the same type object again keeps any
                // edited capacity, tare, length and number.
                if (_rsType == value) return;
                _rsType = value;
                // A null type zeroes capacity, tare and length and clears the number. Only RsType
                // is notified; RealFreightCapacity and TareWeight change without events of their
                // own.
                _realFreightCapacity = value?.FreightCapacity ?? 0;
                _tareWeight = value?.Weight ?? 0;
                Length = value?.Length ?? 0;
                Number = value?.WagonNumber ?? string.Empty;
                OnNotifyPropertyChanged(nameof(RsType));
            }
        }

        /// <summary>
        /// This is empty when no type is set.
        /// </summary>
        public string Name => _rsType?.Name ?? string.Empty;

        public OwnershipTypeEnum Ownership
        {
            get { return _ownership; }
            set
            {
                if (_ownership == value) return;
                _ownership = value;
                OnNotifyPropertyChanged(nameof(Ownership));
            }
        }

        /// <summary> Administration the box is registered with (tax owner). </summary>
        public int RegRwAdminId { get; set; }

        public int OwnerId { get; set; }

        public Cargoes Cargoes { get; } = new Cargoes();

        /// <summary> Load capacity (t) </summary>
        public float RealFreightCapacity
        {
            get { return _realFreightCapacity; }
            set
            {
                if (_realFreightCapacity == value) return;
                _realFreightCapacity = value;
                OnNotifyPropertyChanged(nameof(RealFreightCapacity));
            }
        }

        /// <summary> Tare weight (t) </summary>
        public float TareWeight
        {
            get { return _tareWeight; }
            set
            {
                if (_tareWeight == value) return;
                _tareWeight = value;
                OnNotifyPropertyChanged(nameof(TareWeight));
            }
        }

        public string Number { get; set; } = string.Empty;

        public int Length { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// A hash of what the reasons compare: type, ownership, cargo weight and cargo codes; boxes
        /// alike in those give the same hash.
        /// </summary>
        public virtual int GetCompaireHash(WagonsSetReasonEnum reasons)
        {
            // Each selected part is folded in as hash*31 + part. For example, with only a type
            // reason and type id 5, the hash is 17*31+5 = 532; a null type counts as 0.
            int hash = 17;
            // The wagon and container reasons are treated alike, and either one adds the type id.
            if ((reasons & (WagonsSetReasonEnum.WagonTypeDiff | WagonsSetReasonEnum.ContainerTypeDiff)) != 0)
                hash = hash * 31 + (_rsType?.RollingStockId ?? 0);
            if ((reasons & (WagonsSetReasonEnum.WagonBelongingDiff | WagonsSetReasonEnum.ContainerBelongingDiff)) != 0)
                hash = hash * 31 + (int)_ownership;
            if (reasons.HasFlag(WagonsSetReasonEnum.CargoRealWeightDiff))
                hash = hash * 31 + Cargoes.GetTotalWeight().GetHashCode();
            if (reasons.HasFlag(WagonsSetReasonEnum.CargoTypeDiff))
                Cargoes.Items.ForEach(p => hash = (hash * 31 + p.EtsngCode) * 31 + p.GngCode);
            return hash;
        }

        protected void SetBoxBaseLight(BoxBaseLight light)
        {
            // IsUserModified is true when the capacity differs from the type's own, for example 68
            // set on a type rated at 69.
            light.RsType = _rsType == null ? null : new RsTypeLight
            {
                RollingStockId = _rsType.RollingStockId,
                Name = _rsType.Name,
                FreightCapacity = _rsType.FreightCapacity,
                AxisMin = _rsType.AxisMin,
                IsUserModified = _realFreightCapacity != _rsType.FreightCapacity
            };
            // Each id is saved together with a display name looked up now. An owner that is not
            // found is saved with an empty name.
            light.RegRwAdmin = new KeyValuePair<string, int>(App.DsApp.GetRwAdminAbb(RegRwAdminId), RegRwAdminId);
            light.Ownership = new KeyValuePair<string, int>(AppView.Localizer.GetEnumOwnershipTypeName(_ownership), (int)_ownership);
            light.Owner = new KeyValuePair<string, int>(App.DsApp.GetOwner(OwnerId)?.Name ?? string.Empty, OwnerId);
            light.Cargoes = Cargoes.Items.Select(p => p.GetLightObject()).ToList();
            light.RealFreightCapacity = _realFreightCapacity;
            light.TareWeight = _tareWeight;
            light.Number = Number;
            light.Length = Length;
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion
    }
}
