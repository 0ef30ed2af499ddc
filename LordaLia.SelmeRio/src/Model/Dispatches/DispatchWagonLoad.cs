/*
 * Defines the wagon-load kind of dispatch. Its constructor switches features of the base Dispatch
 * on or off and sets defaults. Its overrides restrict rolling stock to wagon types, reset the
 * consignment to a single wagon, keep cargo identical across regular wagons and pick a category
 * number. Several methods work on Parent, the owning consignment, and check it for null first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    class DispatchWagonLoad : Dispatch
    {
         /// <summary>
        /// Конструктор для конкретного использования - ТАРИФ
       /// </summary>
        public DispatchWagonLoad() : this(null, null)
        {   
        }

        public DispatchWagonLoad(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            // GetType returns the runtime type, so a subclass gets its own class name as the key.
            _dispatchKey = GetType().Name;
            GroupId = 1;
            OrderId = 1;

            ConsignorsRouteEnabled = true;
            // ГМГ->МИ
            AfterDeconcentrationEnabled = true;
            GroupedDispatchEnabled = true;
            ComebackEnabled = true;
            WagonsSupplyEnabled = true;
            ContSetWagonEnabled = false;
            EscortEnabled = true;
            WagonEquipmentEnabled = true;

            CargoInputEnabled = true;
            CargoWeightNeeded = true;
            CargoAlwaysSame = true;
            BoxAlwaysIdetical = true;
            WagonUsingEnabled = false;
            WagonCargoVisible = false;
            WagonSubstitutionEnabled = true;

            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.Purpose = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.WithExcorts;

            RsIdDefault = 10;
            ContIdDefault = 0;
            
            // These run after the base constructor and overwrite whatever Parameters held, so a
            // wagon-load dispatch starts with return set to All and the Wagon filter.
            Parameters.IsComeback = DispatchComeBackEnum.All;
            Parameters.RsTypeFiltered = BoxTypeEnum.Wagon;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_DispWagon; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_DispBase; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.WagonLoad; }
        }

        private readonly string _dispatchKey;
        public override string DispatchKey
        {
            get
            {
                return _dispatchKey;
            }
        }

        public override DispatchBaseTypeEnum DispatchBaseType
        {
            get { return DispatchBaseTypeEnum.Wagonload; }
        }

        #region #---Методы---#

        /// <summary>
        /// Both the base filter and the Wagon flag in the type's BoxType must hold; a type whose
        /// flags include Wagon together with others also passes.
        /// </summary>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            return (base.FilterRollingStock(rsType)) &&
                   ((rsType.BoxType).HasFlag(BoxTypeEnum.Wagon));
        }

        /// <summary>
        /// Returns the consignment to one wagon with the default locomotive and no substitution,
        /// escorts or equipment load. If that wagon carried containers, the first cargo of the
        /// first container becomes its only cargo, weighted to the wagon's real freight capacity.
        /// The wagon type is then the default chosen for that cargo.
        /// </summary>
        public override void ResetWagons()
        {
            if (Parent == null || Parent.Wagons == null)
                return;

            Parent.Locomotive.DeclaredType = DispatchLocomotiveEnum.Default;
            Parent.Wagons.Count = 1;
            Wagon wagon = Parent.Wagons.Items[0];
            wagon.IsSubstitution = false;
            wagon.EscortCount = 0;
            wagon.WagonEquipment.Weight = 0;
            wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);

            if (wagon.Containers.Count > 0)
            {
                if (wagon.Cargoes.Count != 0)
                    wagon.Cargoes.Count = 0;
                wagon.Cargoes.Add(new Cargo(wagon.Containers.Items[0].Cargoes.Items[0]));
                wagon.Containers.Count = 0;
                wagon.Cargoes.SetTotalWeight(wagon.RealFreightCapacity);
            }
            else
            {
                wagon.Cargoes.Count = 1;
            }
            wagon.RsType = GetDefaultForCargo(wagon.Cargoes.Items[0]).Item1;
            wagon.PurposeWagonUsing = WagonUsing.Purpose;
            if (!CargoWeightNeeded)
                wagon.Cargoes.Items[0].RealWeight = 0;
        }
        

        /// <summary>
        /// While this flag is set, nested calls return at once, so the cargo changes made below are
        /// not propagated a second time.
        /// </summary>
        private bool _reCall;
        public override void CargosRealWeightCorrected(Cargo source)
        {
            if (_reCall || Parent == null || source == null || source.IsEmpty())
                return;


            _reCall = true;
            // Additional wagons are excluded from both the zeroing and the copying; the lazy query
            // is re-evaluated by each loop.
            var wg = Parent.Wagons.Items.Where(p => p.WagonAdditional == false);

            if (!CargoWeightNeeded)
            {
                foreach (var wagon in wg)
                    wagon.Cargoes.SetTotalWeight(0);
            }

            // Copying happens only when the corrected cargo is the first cargo of the first
            // regular wagon. That wagon is trimmed to this one cargo, and every other wagon gets a
            // copy that keeps its own earlier non-zero weight. For example, if wagon 2 held 60
            // before, it receives the copied cargo with a real weight of 60.
            if (CargoAlwaysSame)
            {
                var wSource = wg.First(p => true);
                var cSource = wSource.Cargoes.Items[0];
                if (cSource.Equals(source))
                {
                    foreach (var wagon in wg)
                    {
                        var cargoes = wagon.Cargoes;
                        if (wagon.Equals(wSource))
                            cargoes.Count = 1;
                        else
                        {
                            var weight = cargoes.Count > 0 ? cargoes.Items[0].RealWeight : 0;
                            cargoes.Count = 0;
                            cargoes.Add(new Cargo(cSource));
                            if (weight != 0)
                                cargoes.Items[0].RealWeight = (float) weight;
                        }
                    }
                }
            }
            _reCall = false;
        }

        /// <summary>
        /// Consignor routing gives 3 whatever the wagon count. Otherwise the result is 6 for
        /// several wagons and 2 for one, or 0 without a parent.
        /// </summary>
        public override  int GetDispatchCategory()
        {
            if (Parameters.IsConsignorsRoute)
                return 3;
            if (Parent != null)
                return ( Parent.Wagons.Items.Count > 1 ) ? 6 : 2;
            return 0;
        }

        /// <summary>
        /// All given wagons form one group, and the inner list is the caller's list itself, not a
        /// copy.
        /// </summary>
        public override List<List<Wagon>> GetWagonsSet(List<Wagon> wagons)
        {
            return new List<List<Wagon>>(1) {wagons };
        }

        public override string GetDispatchInfo()
        {
            var speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            var routedC = (Parameters.IsConsignorsRoute) ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            var info = $"{CodeMsg.Common_Speed} - {speed}, {CodeMsg.Cl_Dispatch_Routing} - {routedC}";

            return info;
        }
        #endregion #---Методы---#
    }
}
