/*
 * Sets up a dispatch kind in which containers ride on wagons. The constructor sets the feature
 * flags and defaults that the base Dispatch reads. The overrides then derive the category, the
 * info text and the weights, and rebuild the consignment's wagons. Almost every calculation treats
 * the first wagon's containers as representative: category, cargo weight and tare weight all come
 * from Parent.Wagons.Items[0]. The two GetDispatchWagon overloads build a fresh wagon with a
 * container and a cargo. ResetWagons coerces an existing consignment to one wagon with one
 * container. CargosRealWeightCorrected copies the first container's cargo into the other
 * containers, and a flag blocks it from running again while it is active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;
using LordaLia.SelmeRio.Model.Dispatches;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Отправка стандартных контейнеров в полувагонах Rbrs и Smps 
    /// </summary>
    internal class DispatchContainerMiddleLoad : Dispatch
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchContainerMiddleLoad() : this(null, null)
        {
        }

        /// <summary>
        /// DispatchContainerLoad
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        public DispatchContainerMiddleLoad(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            // GetType() returns the runtime type, so an instance of a derived class, such as
            // DispatchContainerMiddleEmpty, stores its own class name here rather than this
            // class's name.
            _dispatchKey = GetType().Name;

            GroupId = 2;
            // Derived constructors run after this body, so DispatchContainerMiddleEmpty replaces
            // this 7 with 8 and also switches off comeback and wagon supply.
            OrderId = 7;

            ConsignorsRouteEnabled = true;
            AfterDeconcentrationEnabled = false;
            GroupedDispatchEnabled = true;

            ComebackEnabled = true;
            WagonsSupplyEnabled = true;

            ContSetWagonEnabled = true;

            EscortEnabled = false;
            WagonEquipmentEnabled = false;

            CargoInputEnabled = true;
            // When true, CargosRealWeightCorrected makes every container on the first wagon carry
            // a copy of the first container's first cargo.
            CargoAlwaysSame = true;
            // When true, CargosRealWeightCorrected keeps cargo weights, and ResetWagons fills a
            // rebuilt cargo's weight from the container's real freight capacity; when false, both
            // set the weights to zero instead.
            CargoWeightNeeded = true;
            BoxAlwaysIdetical = true;
            WagonCargoVisible = false;

            WagonUsingEnabled = false;
            WagonSubstitutionEnabled = false;

            // ResetWagons copies WagonUsing.Purpose onto every wagon it resets, so WithContainers
            // becomes each wagon's purpose after a reset.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.WithContainers;
            WagonUsing.Purpose = PurposeWagonUsingEnum.WithContainers;
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.Empty;

            RsIdDefault = 20;
            ContIdDefault = 790;

            // DispatchContainerMiddleEmpty sets this back to None after this constructor returns.
            Parameters.IsComeback = DispatchComeBackEnum.All;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_ContMedium; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_ContMediumOnly; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.ContainerMiddleLoad; }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get
            {
                return _dispatchKey;
            }
        }

        /// <summary> Dispatch Base Type
        /// Bulk    not containers
        /// Load    not loc net
        /// Special with containers
        /// Containerload with containers NON-STANDART TYPE  стандарт по Parent.Wagons.Items[0].Containers[0]
        /// </summary>
        public override DispatchBaseTypeEnum DispatchBaseType
        {
            get { return DispatchBaseTypeEnum.Containerload; }
        }

        /// <summary>
        /// Возвращает идентификатор категории отправки (ConsignmentDispatch.dispatchCategory)
        /// </summary>
        /// <returns>int</returns>
        public override int GetDispatchCategory()
        {
            // The consignors' route check comes first, so it decides the category even when Parent
            // is null.
            if (Parameters.IsConsignorsRoute)
            {
                return (int) DispathCategoryContractsEnum.ContainerRoute;
            }
            if (Parent == null)
            {
                return (int) DispathCategoryContractsEnum.NonStandart;
            }
            var consignment = Parent;
            // Wagons is dereferenced without a null check, so a non-null Parent must have a wagon
            // collection.
            List <Wagon> items = consignment.Wagons.Items;
            var dispathCategory = DispathCategoryContractsEnum.None;
            // With no wagons, or no containers on the first wagon, the category stays None.
            if (items.Count > 0 && items[0].Containers.Count > 0)
            {
                // Two or more containers on the first wagon give ContainerGroupe whatever they
                // weigh; the containers on later wagons are never examined.
                if (items[0].Containers.Count > 1)
                {
                    dispathCategory = DispathCategoryContractsEnum.ContainerGroupe;
                }
                else
                {
                    // A single container is classed by its cargo weight: a total of 20 gives
                    // MiddleContainerLoad, and a total of exactly 0.0 gives MiddleContainerEmpty.
                    dispathCategory = (items[0].Containers.Items[0].Cargoes.GetTotalWeight() != 0.0
                        ? DispathCategoryContractsEnum.MiddleContainerLoad
                        : DispathCategoryContractsEnum.MiddleContainerEmpty);
                }
            }
            return (int) dispathCategory;
        }

        /// <summary>
        /// Получить информацию об отправке
        /// </summary>
        public override string GetDispatchInfo()
        {
            string speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            string isConsignorsRoute = Parameters.IsConsignorsRoute ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            string strAll = CodeMsg.Common_NotSet;
            // The container train name is looked up by matching Parent.SpecialRate.Sender against
            // the codes in the sender list; with no parent or no match, the text stays
            // Common_NotSet.
            if (Parent != null)
            {
                int contTrainId = Parent.SpecialRate.Sender;
                ICoeffElement sender = App.DsApp.CoeffClassifier.GetContTrains(CoeffSourceEnum.Sender).FirstOrDefault(p => p.Code == contTrainId);
                if (sender != null)
                {
                    strAll = sender.Name;
                }
            }
            string isContSetWagon = Parameters.IsContSetWagon ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            // Produces "Speed - x, Routing - y, KitPerWagon z, ContTrain - w" from the localized
            // labels; the kit-per-wagon part has no dash separator.
            return CodeMsg.Common_Speed + " - "
                + speed + ", "
                + CodeMsg.Cl_Dispatch_Routing + " - "
                + isConsignorsRoute + ", "
                + CodeMsg.Cl_Dispatch_KitPerWagon + " "
                + isContSetWagon + ", "
                + CodeMsg.Cl_Dispatch_ContTrain + " - "
                + strAll;
        }

        /// <summary>
        /// Плановая выкладка формирования:
        ///   GeneralCargo - Сборный груз
        ///   GeneralBulk - Сборный насыпной груз
        ///   MiddleContainer - Перевозка контейнеров в ПВ
        ///   MiddleCargo - Перевозка грузов в ПВ
        /// </summary>
        public override FormationPlanEnum GetDispatchFormationPlan()
        {
            return FormationPlanEnum.MiddleContainer;
        }

        /// <summary>
        /// Вернуть false, если необходимо отфильтровать данный ПС для данного типа отправки
        /// </summary>
        /// <param name="rsType">RollingStockType</param>
        /// <returns>bool</returns>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            // Both conditions must hold: the base filter must accept the type and its BoxType must
            // contain the Wagon flag.
            return base.FilterRollingStock(rsType)
                && rsType.BoxType.HasFlag(BoxTypeEnum.Wagon);
        }

        /// <summary>
        /// Вернуть false, если необходимо отфильтровать данный тип контейнера для данного типа отправки
        /// </summary>
        /// <param name="rsType">RollingStockType</param>
        /// <returns>bool</returns>
        public override bool FilterContainer(RollingStockType rsType)
        {
            // A container type is kept only if the base filter accepts it and its BoxType contains
            // the ContainerMiddle flag; GetDispatchWagon picks its container type with this
            // filter.
            return base.FilterContainer(rsType)
                && rsType.BoxType.HasFlag(BoxTypeEnum.ContainerMiddle);
        }

        /// <summary>
        /// Общий вес груза отправки
        /// </summary>
        public override double GetCargoTotalWeight()
        {
            // Returns 0 with no parent, no wagons, or no containers on the first wagon; otherwise
            // it sums the first wagon's containers only, so later wagons add nothing.
            return Parent == null || Parent.Wagons.Items.Count == 0 || Parent.Wagons.Items[0].Containers.Count == 0
                ? 0
                : Parent.Wagons.Items[0].Containers.GetCargoTotalWeight();
        }

        /// <summary>
        /// Общая тара отправки
        /// </summary>
        public override double GetTareTotalWeight()
        {
            return Parent == null || Parent.Wagons.Items.Count == 0 || Parent.Wagons.Items[0].Containers.Count == 0
                ? 0
                : Parent.Wagons.Items[0].Containers.GetTareTotalWeight();
        }

        /// <summary>
        /// Set while CargosRealWeightCorrected runs, so any call that reaches the method again
        /// during that time returns at once instead of rewriting the same cargoes.
        /// </summary>
        private bool _reCall;
        /// <summary>
        /// Аккуратно проставить всем Cargoes Wagons.Containers[].RealWeight = source.RealWeight
        /// </summary>
        /// <param name="source">Cargo</param>
        public override void CargosRealWeightCorrected(Cargo source)
        {
            var consignment = Parent;
            // Returns without changes when there is no parent, when no source is given, or when
            // the source cargo is empty.
            if (_reCall || consignment == null || source == null || source.IsEmpty())
                return;
            _reCall = true;

            // With cargo weight not needed, every container cargo on the non-additional wagons is
            // zeroed; wagons flagged WagonAdditional keep their weights.
            if (!CargoWeightNeeded)
            {
                foreach (var wagon in consignment.Wagons.Items.Where(p => !p.WagonAdditional))
                {
                    wagon.Containers.Items.ForEach(q => q.Cargoes.SetTotalWeight(0));
                }
            }

            if (CargoAlwaysSame)
            {
                // Items[0] is read without a count check, so at least one wagon must exist by this
                // point.
                var wagon0 = consignment.Wagons.Items[0];
                if (wagon0.Containers.Count > 0 && wagon0.Containers.Items[0].Cargoes.Count > 0)
                {
                    var cargo0 = wagon0.Containers.Items[0].Cargoes.Items[0];
                    // Propagation happens only when the changed cargo is the first container's
                    // first cargo; a change made in any other container does not trigger copying.
                    if (cargo0.Equals(source))
                    {
                        // The first container is trimmed to exactly one cargo. Each later
                        // container's cargoes are replaced by one copy of cargo0, which keeps that
                        // container's previous first-cargo weight if it was non-zero. For example,
                        // a container that held 18 gets a copy weighing 18, while one that held 0
                        // or nothing keeps the copy's own weight.
                        for (var i = 0; i < wagon0.Containers.Items.Count; i++)
                        {
                            var cargoes = wagon0.Containers.Items[i].Cargoes;
                            if (i == 0)
                            {
                                cargoes.Count = 1;
                            }
                            else
                            {
                                var weight = cargoes.Count > 0 ? cargoes.Items[0].RealWeight : 0;
                                cargoes.Count = 0;
                                cargoes.Add(new Cargo(cargo0));
                                if (weight != 0)
                                    cargoes.Items[0].RealWeight = weight;
                            }
                        }
                    } 
                }
            }

            // Cleared only at the end of a normal pass; every early return above comes before the
            // flag is set.
            _reCall = false;
        }

        /// <summary>
        /// Получить новый вагон для отправки
        /// </summary>
        /// <param name="rsType"></param>
        /// <param name="ownership"></param>
        /// <param name="regRwAdminId"></param>
        public override Wagon GetDispatchWagon(RollingStockType rsType, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            // The container type is the first rolling stock type that FilterContainer accepts; it
            // is null if none qualifies.
            var wagon = base.GetDispatchWagon(rsType, ownership, regRwAdminId);

            var containerType = App.DsApp.RollingStockTypes
                .FirstOrDefault(p => FilterContainer(p));

            var containers = wagon.Containers;
            containers.SetDefault(containerType, ownership, regRwAdminId);
            containers.Add(new Container(containerType, ownership, regRwAdminId));
            // The first container gets a blank Cargo, so later code that reads
            // Containers.Items[0].Cargoes.Items[0] finds an item.
            containers.Items[0].Cargoes.Add(new Cargo());

            return wagon;
        }

        /// <summary>
        /// Получить новый вагон для отправки
        /// </summary>
        /// <param name="cargo">Cargo</param>
        /// <param name="ownership"></param>
        /// <param name="regRwAdminId"></param>
        public override Wagon GetDispatchWagon(Cargo cargo, OwnershipTypeEnum ownership, int regRwAdminId)
        {
            var wagon = base.GetDispatchWagon(cargo, ownership, regRwAdminId);

            // Item2 of GetDefaultForCargo is used as the container type; ResetWagons takes Item1
            // of the same result as the wagon type.
            var containerType = GetDefaultForCargo(cargo).Item2;

            var containers = wagon.Containers;
            containers.SetDefault(containerType, ownership, regRwAdminId);
            containers.Add(new Container(containerType, ownership, regRwAdminId));
            containers.Items[0].Cargoes.Add(new Cargo(cargo));
            // The capacity is written to the copy added on the line above, not to the caller's
            // cargo.
            containers.Items[0].Cargoes.Items[0].RealWeight = containers.Items[0].RealFreightCapacity;

            return wagon;
        }

        /// <summary>
        /// Сбросить характеристики грузов
        /// </summary>
        public override void ResetWagons()
        {
            // Without a parent or a wagon collection, nothing is reset, not even the locomotive
            // type.
            var consignment = Parent;
            if (consignment?.Wagons == null)
                return;
            {
                // Locamotive
                consignment.Locomotive.DeclaredType = DispatchLocomotiveEnum.Default;

                // Wagon
                consignment.Wagons.Count = 1;
                // Wagons.Count was just set to 1, so this loop resets the one remaining wagon.
                foreach (var wagon in consignment.Wagons.Items)
                {
                    wagon.IsSubstitution = false;
                    wagon.EscortCount = 0;
                    wagon.WagonEquipment.Weight = 0;
                    wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);

                    var containerTypes = new Tuple<RollingStockType, RollingStockType>(null, null);

                    // A wagon without containers has its loose cargo turned into container cargo.
                    // The first wagon-level cargo is copied with its bulk, perishable, precooling
                    // and oversize marks cleared. The wagon-level cargoes are removed, a default
                    // container for that cargo is set up, and the copy is placed in it.
                    if (wagon.Containers.Count == 0)
                    {
                        var cargo = new Cargo();
                        if (wagon.Cargoes.Count > 0)
                        {
                            cargo = new Cargo(wagon.Cargoes.Items[0]);
                            // After new Cargo, the null test here is always true; only the IsEmpty
                            // check decides whether the flags are cleared.
                            if (cargo != null && !cargo.IsEmpty())
                            {
                                if (cargo.CargoBulk)
                                {
                                    cargo.CargoBulk = false;
                                }
                                if (cargo.CargoPerishable)
                                {
                                    cargo.CargoPerishable = false;
                                }
                                if (cargo.CargoPreсooling)
                                {
                                    cargo.CargoPreсooling = false;
                                }
                                if (cargo.Oversize.IsOversized)
                                {
                                    cargo.Oversize.SetOversized(0, 0, 0, 0);
                                }
                                if (!CargoWeightNeeded)
                                {
                                    cargo.RealWeight = 0;
                                }
                            }
                            wagon.Cargoes.Count = 0;
                        }

                        // Even an empty cargo is passed in, so the default wagon and container
                        // types are still chosen when no cargo existed.
                        containerTypes = GetDefaultForCargo(cargo);

                        wagon.Containers.SetDefault(containerTypes.Item2, wagon.Ownership, wagon.RegRwAdminId);
                        wagon.Containers.Count = 1;

                        // The weight is taken from the new container's real freight capacity only
                        // for a non-empty cargo and only when weight is needed; otherwise the zero
                        // or copied weight stays.
                        if (cargo != null && !cargo.IsEmpty() && CargoWeightNeeded)
                        {
                            cargo.RealWeight = wagon.Containers.Items[0].RealFreightCapacity;
                        }
                        wagon.Containers.Items[0].Cargoes.Add(cargo);
                    }
                    else
                    {
                        // Flags are cleared on the stored cargo, which also serves to choose the
                        // default wagon and container types.
                        var cargo = wagon.Containers.Items[0].Cargoes.Items[0];
                        // This branch reads Cargoes.Items[0] directly, so an existing first
                        // container must already hold a cargo.
                        if (cargo != null && !cargo.IsEmpty())
                        {
                            if (cargo.CargoBulk)
                            {
                                cargo.CargoBulk = false;
                            }
                            if (cargo.CargoPerishable)
                            {
                                cargo.CargoPerishable = false;
                            }
                            if (cargo.CargoPreсooling)
                            {
                                cargo.CargoPreсooling = false;
                            }
                            if (cargo.Oversize.IsOversized)
                            {
                                cargo.Oversize.SetOversized(0, 0, 0, 0);
                            }
                            if (!CargoWeightNeeded)
                            {
                                cargo.RealWeight = 0;
                            }
                        }

                        containerTypes = GetDefaultForCargo(cargo);
                        // Extra containers are dropped and the remaining one is given the default
                        // container type for its cargo; its cargo list is left as it is.
                        wagon.Containers.Count = 1;
                        wagon.Containers.Items[0].RsType = containerTypes.Item2;
                    }

                    // The wagon type is replaced by the default paired with the cargo in both
                    // branches.
                    wagon.RsType = containerTypes.Item1;
                    wagon.PurposeWagonUsing = WagonUsing.Purpose;
                }
            }
        }

        /// <summary>
        /// Получить список множеств вагонов печати
        /// </summary>
        /// <param name="wagons">весь список вагонов составности</param>
        /// <returns>одно множество со всеми вагонами</returns>
        public override List<List <Wagon>> GetWagonsSet(List<Wagon> wagons)
        {
            // The returned single set is the caller's own list, not a copy, so changes to either
            // are seen through the other.
            return new List<List<Wagon>> {wagons};
        }
    }
}
