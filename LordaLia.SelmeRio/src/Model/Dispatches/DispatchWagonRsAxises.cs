/*
 * Configures the RsAxises dispatch on top of DispatchWagonLoad. The constructor enables consignor
 * routes, grouping, escorts and a wagon-usage choice defaulting to ForRepairePlan, and disables
 * comeback, supply and cargo weight. Its rolling stock filter also admits locomotive types. Cargo
 * codes are limited to fixed ETSNG and GNG ranges, while the rolling stock filter per cargo
 * accepts every type. ResetWagons rebuilds a single container-free wagon with one code-less cargo,
 * without calling the base reset. The category is always LocomotiveAxises, and all wagons form one
 * group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    internal class DispatchWagonRsAxises : DispatchWagonLoad
    {
        private readonly string _dispatchKey;

        public DispatchWagonRsAxises()
            : this(null, null)
        {
        }

        public DispatchWagonRsAxises(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            OrderId = 6;
            ConsignorsRouteEnabled = true;
            AfterDeconcentrationEnabled = false;
            GroupedDispatchEnabled = true;
            ComebackEnabled = false;
            WagonsSupplyEnabled = false;
            EscortEnabled = true;
            CargoInputEnabled = true;
            CargoWeightNeeded = false;
            WagonUsingEnabled = true;
            WagonCargoVisible = false;
            WagonSubstitutionEnabled = false;

            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.ForDisinfection
                                            | PurposeWagonUsingEnum.ForRepaire
                                            | PurposeWagonUsingEnum.ForRepairePlan
                                            | PurposeWagonUsingEnum.ForScrapMetal
                                            | PurposeWagonUsingEnum.NewWagon
                                            | PurposeWagonUsingEnum.CargoRsAxises
                                            | PurposeWagonUsingEnum.Other;

            WagonUsing.Purpose = PurposeWagonUsingEnum.ForRepairePlan;
            // WithExcorts is the only extra purpose offered alongside the main one.
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.WithExcorts;
            RsIdDefault = 10;
            Parameters.IsComeback = DispatchComeBackEnum.None; 
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_RsAxles; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_LocomotiveAxles; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.WagonRsAxises; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// The OR means this widens the base filter: a locomotive type passes even when the base
        /// filter rejects it.
        /// </summary>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            return base.FilterRollingStock(rsType)
                   || rsType.BoxType.HasFlag(BoxTypeEnum.Locomotive);
        }

        /// <summary>
        /// The cargo argument is ignored, so every cargo gets the same accept-all predicate.
        /// </summary>
        public override Predicate<RollingStockType> GetFilterRsForCargo(Cargo cargo)
        {
            return _filterRsForCargo;
        }

        public override Predicate<int> GetFilterEtsngCargo()
        {
            return _filterEtsngCargo;
        }

        public override Predicate<int> GetFilterGngCargo()
        {
            return _filterGngCargo;
        }

        /// <summary>
        /// Performs the whole reset itself without calling the base version. It leaves one wagon,
        /// removes its containers, keeps exactly one cargo with its code cleared, and sets the
        /// wagon type to the first type whose id equals RsIdDefault.
        /// </summary>
        public override void ResetWagons()
        {
            var consignment = Parent;
            if (consignment != null && consignment.Wagons != null)
            {
                consignment.Locomotive.DeclaredType = DispatchLocomotiveEnum.Default;
                consignment.Wagons.Count = 1;

                var wagon = consignment.Wagons.Items[0];
                wagon.IsSubstitution = false;

                wagon.EscortCount = 0;
                wagon.WagonEquipment.Weight = 0;
                wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);

                if (wagon.Containers.Count > 0)
                {
                    wagon.Containers.Count = 0;
                }
                // After this line the wagon holds exactly one cargo, which the next line stores
                // with no ETSNG code.
                wagon.Cargoes.Count = 1;
                wagon.Cargoes.Items[0].SetEtsng(null);

                wagon.RsType = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);
                if (!WagonEquipmentEnabled)
                {
                    wagon.WagonEquipment.Weight = 0;
                    wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);
                }
                wagon.PurposeWagonUsing = WagonUsing.Purpose;
            }
        }

        public override int GetDispatchCategory()
        {
            return (int)DispathCategoryContractsEnum.LocomotiveAxises;
        }

        /// <summary>
        /// Accepts a half-open range of ETSNG codes. For example, 421000 and 423999 pass, while
        /// 424000 fails.
        /// </summary>
        private readonly Predicate<int> _filterEtsngCargo =
            code => (421000 <= code && code < 424000);

        /// <summary>
        /// Accepts two half-open GNG ranges, since &amp;&amp; binds tighter than ||. For example,
        /// 86069999 and 99250000 pass, while 86070000 fails.
        /// </summary>
        private readonly Predicate<int> _filterGngCargo =
            code => (86000000 <= code && code < 86070000
                     || 99200000 <= code && code < 99300000);

        /// <summary>
        /// Accepts every rolling stock type.
        /// </summary>
        private readonly Predicate<RollingStockType> _filterRsForCargo =
            rs => true;

        /// <summary>
        /// Returns every wagon in a single group.
        /// </summary>
        public override List<List<Wagon>> GetWagonsSet(List<Wagon> wagons)
        {
            return new List<List<Wagon>>(1) { wagons };
        }
    }
}
