/*
 * Models a dispatch of one wagon carrying large containers. The constructor sets the shared
 * Dispatch flags and defaults, and the class supplies container-aware versions of the filtering,
 * weighing, category and wagon-building hooks. GetDispatchWagon and ResetWagons both shape wagons
 * so that the cargo lives in the first container. The weight and category methods read only the
 * first wagon's containers. CargosRealWeightCorrected copies the first container's cargo into the
 * other containers of the first wagon, and a flag guards it against re-entry. GetWagonsSet keeps
 * all wagons in one group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    internal class DispatchContainerLargeLoad : Dispatch
    {
        /// <summary>
        /// True only while CargosRealWeightCorrected is rewriting cargoes. Any nested call made
        /// while it is set returns without changing anything.
        /// </summary>
        private bool _reCall;
        private readonly string _dispatchKey;

        public DispatchContainerLargeLoad()
            : this(null, null)
        {
        }

        public DispatchContainerLargeLoad(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            GroupId = 2;
            OrderId = 3;
            ConsignorsRouteEnabled = true;
            AfterDeconcentrationEnabled = false;
            GroupedDispatchEnabled = true;
            ComebackEnabled = true;
            WagonsSupplyEnabled = true;
            ContSetWagonEnabled = true;
            EscortEnabled = false;
            WagonEquipmentEnabled = false;
            CargoInputEnabled = true;
            CargoAlwaysSame = true;
            CargoWeightNeeded = true;
            BoxAlwaysIdetical = true;
            WagonCargoVisible = false;
            WagonUsingEnabled = false;
            WagonSubstitutionEnabled = false;
            // Wagon usage is fixed to carrying containers, with Empty as the only additional
            // purpose.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.WithContainers;
            WagonUsing.Purpose = PurposeWagonUsingEnum.WithContainers;
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.Empty;
            RsIdDefault = 20;
            ContIdDefault = 700;
            // Comeback starts enabled for all wagons. Subclasses that disable comeback overwrite
            // this after the constructor body runs.
            Parameters.IsComeback = DispatchComeBackEnum.All;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_ContLarge; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_ContLargeOnly; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.ContainerLargeLoad; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        public override DispatchBaseTypeEnum DispatchBaseType
        {
            get { return DispatchBaseTypeEnum.Containerload; }
        }

        /// <summary>
        /// A consignor route takes priority. Otherwise the category comes from the first wagon's
        /// containers: more than one container gives ContainerGroupe, and a single container gives
        /// ContainerEmpty when its cargo weight totals zero, else ContainerFull. For example, two
        /// empty containers still give ContainerGroupe. With no parent, no wagons or no containers,
        /// the result stays None.
        /// </summary>
        public override int GetDispatchCategory()
        {
            var dispathCategory = DispathCategoryContractsEnum.None;
            if (Parameters.IsConsignorsRoute)
            {
                dispathCategory = DispathCategoryContractsEnum.ContainerRoute;
            }
            else
            {
                if (Parent != null)
                {
                    // Only the first wagon is inspected, so containers on later wagons never
                    // affect the category.
                    var wagons = Parent.Wagons.Items;
                    if (wagons.Count > 0 && wagons[0].Containers.Count > 0)
                    {
                        dispathCategory = wagons[0].Containers.Count > 1
                            ? DispathCategoryContractsEnum.ContainerGroupe
                            : (wagons[0].Containers.Items[0].Cargoes.GetTotalWeight() == 0
                                ? DispathCategoryContractsEnum.ContainerEmpty
                                : DispathCategoryContractsEnum.ContainerFull);
                    }
                }
            }
            return (int)dispathCategory;
        }

        /// <summary>
        /// Builds a comma-separated summary of speed, routing, kit per wagon and container train.
        /// The container train name is found by matching the consignment's special-rate sender code
        /// against the classifier's sender list. If there is no parent or no match, it stays at the
        /// NotSet text.
        /// </summary>
        public override string GetDispatchInfo()
        {
            var speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            var routing = Parameters.IsConsignorsRoute ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            var contTrain = CodeMsg.Common_NotSet;
            if (Parent != null)
            {
                var contTrainSender = Parent.SpecialRate.Sender;
                var contSender = App.DsApp.CoeffClassifier.GetContTrains(CoeffSourceEnum.Sender)
                    .FirstOrDefault(p => p.Code == contTrainSender);
                if (contSender != null)
                {
                    contTrain = contSender.Name;
                }
            }
            var kitPerWagon = Parameters.IsContSetWagon ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            return CodeMsg.Common_Speed + " - " + speed + ", " +
                   CodeMsg.Cl_Dispatch_Routing + " - " + routing + ", " +
                   CodeMsg.Cl_Dispatch_KitPerWagon + " " + kitPerWagon + ", " +
                   CodeMsg.Cl_Dispatch_ContTrain + " - " + contTrain;
        }

        public override FormationPlanEnum GetDispatchFormationPlan()
        {
            return FormationPlanEnum.LargeContainer;
        }

        /// <summary>
        /// A type must pass the base filter and also carry the Wagon flag, so this narrows the base
        /// result and never widens it.
        /// </summary>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            return base.FilterRollingStock(rsType)
                   && rsType.BoxType.HasFlag(BoxTypeEnum.Wagon);
        }

        /// <summary>
        /// A container type must pass the base container filter and also have the ContainerLarge
        /// flag.
        /// </summary>
        public override bool FilterContainer(RollingStockType rsType)
        {
            return base.FilterContainer(rsType)
                   && rsType.BoxType.HasFlag(BoxTypeEnum.ContainerLarge);
        }

        /// <summary>
        /// Returns 0 when there is no parent, no wagon, or the first wagon has no containers.
        /// Otherwise it sums cargo weight over the first wagon's containers only.
        /// </summary>
        public override double GetCargoTotalWeight()
        {
            return (Parent == null || Parent.Wagons.Items.Count == 0 || Parent.Wagons.Items[0].Containers.Count == 0)
                       ? 0
                       : Parent.Wagons.Items[0].Containers.GetCargoTotalWeight();
        }

        /// <summary>
        /// Uses the same guard and first-wagon rule as GetCargoTotalWeight, but sums tare weight.
        /// </summary>
        public override double GetTareTotalWeight()
        {
            return (Parent == null || Parent.Wagons.Items.Count == 0 || Parent.Wagons.Items[0].Containers.Count == 0)
                       ? 0
                       : Parent.Wagons.Items[0].Containers.GetTareTotalWeight();
        }

        /// <summary>
        /// Runs only for a non-empty source and outside a nested call. If cargo weight is not
        /// needed, it zeroes cargo weight in every container of each non-additional wagon. If cargo
        /// is always the same and the source is the first cargo of the first container, it trims
        /// that container to one cargo. Each later container then gets a copy of that cargo,
        /// keeping its old first cargo's RealWeight when that was non-zero. For example, a
        /// container whose old cargo weighed 18 gets the copy with weight 18.
        /// </summary>
        public override void CargosRealWeightCorrected(Cargo source)
        {
            var consignment = Parent;
            if (!_reCall && consignment != null && source != null && !source.IsEmpty())
            {
                _reCall = true;

                if (!CargoWeightNeeded)
                {
                    var wagons = consignment.Wagons.Items.Where(p => p.WagonAdditional == false);

                    foreach (var wagon in wagons)
                    {
                        wagon.Containers.Items.ForEach(q => { q.Cargoes.SetTotalWeight(0); });
                    }
                }

                if (CargoAlwaysSame)
                {
                    // Only the first wagon's containers are synchronised. Later wagons keep their
                    // own cargoes.
                    var wagon = consignment.Wagons.Items[0];
                    if (wagon.Containers.Count > 0 && wagon.Containers.Items[0].Cargoes.Count > 0)
                    {
                        var container = wagon.Containers.Items[0].Cargoes.Items[0];
                        if (container.Equals(source))
                        {
                            for (int i = 0; i < wagon.Containers.Items.Count; i++)
                            {
                                var cargoes = wagon.Containers.Items[i].Cargoes;
                                if (i == 0)
                                {
                                    cargoes.Count = 1;
                                }
                                else
                                {
                                    // The old weight is read before the count is cleared, because
                                    // clearing removes the cargo it comes from.
                                    var netWeight = cargoes.Count > 0 ? cargoes.Items[0].RealWeight : 0;
                                    cargoes.Count = 0;
                                    cargoes.Add(new Cargo(container));
                                    if (netWeight != 0)
                                    {
                                        cargoes.Items[0].RealWeight = (float)netWeight;
                                    }
                                }
                            }
                        }
                    }
                }

                // Clearing the flag lets the next top-level correction run.
                _reCall = false;
            }
        }

        /// <summary>
        /// Builds the base wagon and takes the first rolling stock type that passes FilterContainer
        /// as the container type. It then prepares and adds one container whose first cargo is a
        /// new empty Cargo.
        /// </summary>
        public override Wagon GetDispatchWagon(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            Wagon result = base.GetDispatchWagon(rsType, ownership, regRwAdminId);
            var rollingStockType = App.DsApp.RollingStockTypes
                .FirstOrDefault(p => FilterContainer(p));
            Containers containers = result.Containers;
            containers.SetDefault(rollingStockType, ownership, regRwAdminId);
            containers.Add(new Container(rollingStockType, ownership, regRwAdminId));
            containers.Items[0].Cargoes.Add(new Cargo());
            return result;
        }

        /// <summary>
        /// Builds the base wagon for the cargo and uses the second item of the cargo's default pair
        /// as the container type. It puts a copy of the cargo in the first container. The copy's
        /// RealWeight is set to that container's RealFreightCapacity.
        /// </summary>
        public override Wagon GetDispatchWagon(Cargo cargo, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            var wagon = base.GetDispatchWagon(cargo, ownership, regRwAdminId);
            var rollingStockType = GetDefaultForCargo(cargo).Item2;
            Containers containers = wagon.Containers;
            containers.SetDefault(rollingStockType, ownership, regRwAdminId);
            containers.Add(new Container(rollingStockType, ownership, regRwAdminId));
            containers.Items[0].Cargoes.Add(new Cargo(cargo));
            containers.Items[0].Cargoes.Items[0].RealWeight = containers.Items[0].RealFreightCapacity;
            return wagon;
        }

        /// <summary>
        /// Cuts the consignment to one wagon with the default locomotive type. It clears
        /// substitution, escorts and wagon equipment, then makes sure the wagon's cargo sits in a
        /// single container of default type. The wagon type is taken from the first item of the
        /// cargo's default pair.
        /// </summary>
        public override void ResetWagons()
        {
            var consignment = Parent;
            if (consignment != null && consignment.Wagons != null)
            {
                consignment.Locomotive.DeclaredType = DispatchLocomotiveEnum.Default;
                consignment.Wagons.Count = 1;

                foreach (var wagon in consignment.Wagons.Items)
                {
                    wagon.IsSubstitution = false;

                    wagon.EscortCount = 0;
                    wagon.WagonEquipment.Weight = 0;
                    wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);

                    Tuple<RollingStockType, RollingStockType> defItem;
                    // A wagon without containers has its first wagon-level cargo copied and
                    // cleaned of precooling, oversize and, when weight is not needed, net weight.
                    // The wagon-level cargoes are then removed so the copy can move into a new
                    // container.
                    if (wagon.Containers.Count == 0)
                    {
                        var cargo = new Cargo();
                        if (wagon.Cargoes.Count > 0)
                        {
                            cargo = new Cargo(wagon.Cargoes.Items[0]);
                            if (cargo != null && !cargo.IsEmpty())
                            {
                                if (cargo.CargoPreсooling)
                                {
                                    cargo.CargoPreсooling = false;
                                }
                                if (cargo.Oversize.IsOversized)
                                {
                                    cargo.Oversize.SetOversized(0, 0, 0, 0);
                                }
                                if (CargoWeightNeeded == false)
                                {
                                    cargo.RealWeight = 0; // обнулить nettoWeight
                                }
                            }

                            wagon.Cargoes.Count = 0;
                        }

                        // The default pair is chosen from the cleaned cargo. Item1 becomes the
                        // wagon type and Item2 the container type.
                        defItem = GetDefaultForCargo(cargo);
                        wagon.Containers.SetDefault(defItem.Item2, wagon.Ownership, wagon.RegRwAdminId);
                        wagon.Containers.Count = 1;
                        // When weight is needed, a non-empty cargo takes the container's freight
                        // capacity as its weight.
                        if (cargo != null && !cargo.IsEmpty() && CargoWeightNeeded)
                        {
                            // учесть контейнер в массе груза
                            cargo.RealWeight = wagon.Containers.Items[0].RealFreightCapacity;
                        }

                        wagon.Containers.Items[0].Cargoes.Add(cargo);
                    }
                    else
                    {
                        // A wagon that already has containers keeps its first cargo in place and
                        // cleans it the same way as a moved cargo.
                        Cargo cargo = wagon.Containers.Items[0].Cargoes.Items[0];
                        if (cargo != null && !cargo.IsEmpty())
                        {
                            if (cargo.CargoPreсooling)
                            {
                                cargo.CargoPreсooling = false;
                            }
                            if (cargo.Oversize.IsOversized)
                            {
                                cargo.Oversize.SetOversized(0, 0, 0, 0);
                            }
                            if (CargoWeightNeeded == false)
                            {
                                cargo.RealWeight = 0; // обнулить nettoWeight
                            }
                        }

                        // The cleared stored cargo is also used to choose default types.
                        defItem = GetDefaultForCargo(cargo);
                        // Extra containers are dropped and the remaining one is retyped to the
                        // default container type for its cargo.
                        wagon.Containers.Count = 1;
                        wagon.Containers.Items[0].RsType = defItem.Item2;
                    }

                    wagon.RsType = defItem.Item1;
                    wagon.PurposeWagonUsing = WagonUsing.Purpose;
                }
            }
        }

        /// <summary>
        /// Returns every wagon in a single group.
        /// </summary>
        public override List<List<Wagon>> GetWagonsSet(List<Wagon> wagons)
        {
            return new List<List<Wagon>>(1) { wagons };
        }
    }
}
