/*
 * Sets up a dispatch of wagons carrying cargo without containers, built on DispatchWagonLoad with
 * escort, wagon equipment and extra wagon purposes enabled. ResetWagons cuts the consignment down
 * to one wagon with one wagon-level cargo and no containers. It chooses that wagon's type by
 * RsIdDefault. CheckRoute accepts the default locomotive type outright. For any other type, every
 * segment of the forward, back and supply routes must begin and end at railway administration id
 * 22. The category is fixed, and the info text ends with the locomotive's own string form.
 */
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Перегон вагонов с грузом без контейнеров
    /// </summary>
    internal class DispatchWagonClutch : DispatchWagonLoad
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchWagonClutch() : this(null, null)
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        public DispatchWagonClutch(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            // GetType() yields the runtime type, so a derived instance serializes under its own
            // class name.
            _dispatchKey = GetType().Name;
            OrderId = 5;

            ConsignorsRouteEnabled = true;
            AfterDeconcentrationEnabled = false;
            GroupedDispatchEnabled = true;

            ComebackEnabled = false;
            WagonsSupplyEnabled = false;

            EscortEnabled = true;
            WagonEquipmentEnabled = true;

            CargoInputEnabled = true;
            CargoWeightNeeded = true;
            CargoAlwaysSame = true;
            BoxAlwaysIdetical = false;

            WagonUsingEnabled = true;
            WagonCargoVisible = false;
            WagonSubstitutionEnabled = false;

            RouteCalculationRequiredForValidation = true;

            // The wagon purpose is fixed to WithCargo; the additional purposes below are the extra
            // ones allowed for this dispatch.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.Purpose = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.WithFrame
                                                      | PurposeWagonUsingEnum.BuffersWagon
                                                      | PurposeWagonUsingEnum.WithExcorts
                                                      | PurposeWagonUsingEnum.NonDragging;

            // ResetWagons looks up the wagon type by this rolling stock id; if no type has it, the
            // wagon type becomes null.
            RsIdDefault = 440;

            Parameters.IsComeback = DispatchComeBackEnum.None;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_DispClutch; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_DispClutchDesc; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get
            {
                return DispatchTypeIdEnum.WagonClutch;
            }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// Вернуть false, если необходимо отфильтровать данный ПС для данного типа отправки
        /// </summary>
        /// <param name="rsType">RollingStockType</param>
        /// <returns>bool</returns>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            // This is a widening OR: locomotive types pass even when the base filter rejects them.
            return base.FilterRollingStock(rsType) || rsType.BoxType.HasFlag(BoxTypeEnum.Locomotive);
        }

        /// <summary>
        /// Сбросить характеристики грузов
        /// </summary>
        public override void ResetWagons()
        {
            // Without a parent or a wagon collection, nothing is reset, including the locomotive
            // type.
            var consignment = Parent;
            if (consignment?.Wagons == null)
                return;
            {
                // Locamotive
                consignment.Locomotive.DeclaredType = DispatchLocomotiveEnum.Default;

                // Wagon
                consignment.Wagons.Count = 1;
                var wagon = consignment.Wagons.Items[0];
                wagon.IsSubstitution = false;
                wagon.EscortCount = 0;
                wagon.WagonEquipment.Weight = 0;
                wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);

                // Any containers are removed, which is the reverse of the container dispatch's
                // reset, where cargo is moved into a container.
                if (wagon.Containers.Count > 0)
                    wagon.Containers.Count = 0;
                // The cargo list is sized to one before its first item is read, and that item's
                // ETSNG code is cleared; its other attributes are kept.
                wagon.Cargoes.Count = 1;
                wagon.Cargoes.Items[0].SetEtsng(null);
                // The default type is the first rolling stock type whose id equals RsIdDefault,
                // which is 440 unless a subclass changes it.
                wagon.RsType = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);
                if (!WagonEquipmentEnabled)
                {
                    wagon.WagonEquipment.Weight = 0;
                    wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);
                }
                wagon.PurposeWagonUsing = WagonUsing.Purpose;
            }
        }

        public override bool CheckRoute(out string errMsg)
        {
            errMsg = null;

            // Parent is read without a null check. With the default locomotive type, no route is
            // examined and the check passes.
            if (Parent.Locomotive.DeclaredType == DispatchLocomotiveEnum.Default)
            {
                return true;
            }

            // Each route passes if it is null or if all its segments start and end at
            // administration id 22; a route with no segments also passes, because All is true on
            // an empty list. For example, one segment going from 22 to 23 fails.
            if (Parent.CustomRoute.RouteTo == null || Parent.CustomRoute.RouteTo.RwAdminsSegments.All(
                  x => x.FirstStation.RwAdminId == 22 &&
                       x.LastStation.RwAdminId == 22))
            {
                if (Parent.CustomRoute.RouteBack == null || Parent.CustomRoute.RouteBack.RwAdminsSegments.All(
                      x => x.FirstStation.RwAdminId == 22 &&
                           x.LastStation.RwAdminId == 22))
                {
                    if (Parent.CustomRoute.RouteSupply == null || Parent.CustomRoute.RouteSupply.RwAdminsSegments.All(
                         x => x.FirstStation.RwAdminId == 22 &&
                              x.LastStation.RwAdminId == 22))
                    {
                        return true;
                    }
                }
            }

            // Reached if any of the three routes has a segment touching another administration;
            // the caller gets the message and false.
            errMsg = CodeMsg.Cl_Dispatch_RouteUkraineOnly;
            return false;
        }

        /// <summary>
        /// Возвращает идентификатор категории отправки (ConsignmentDispatch.dispatchCategory, RoutingCalculatedParameters.Category)
        /// </summary>
        /// <returns>int</returns>
        public override int GetDispatchCategory()
        {
            // The category is the same constant whatever the route, the wagons or the parameters.
            return (int) DispathCategoryContractsEnum.Adhesive;
        }

        /// <summary>
        /// Получить список множеств вагонов печати
        /// </summary>
        /// <param name="wagons">весь список вагонов составности</param>
        /// <returns>одно множество со всеми вагонами</returns>
        public override System.Collections.Generic.List<System.Collections.Generic.List<Wagon>> GetWagonsSet(System.Collections.Generic.List<Wagon> wagons)
        {
            // One set is returned, holding the caller's list itself rather than a copy.
            return new System.Collections.Generic.List<System.Collections.Generic.List<Wagon>> { wagons };
        }

        /// <summary>
        /// Получить информацию об отправке
        /// </summary>
        public override string GetDispatchInfo()
        {
            string speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            string isConsignorsRoute = Parameters.IsConsignorsRoute
                ? CodeMsg.Common_Yes
                : CodeMsg.Common_No;
            // With no parent, the locomotive part is an empty string, so the text ends in a
            // trailing ", ".
            string strAll = Parent == null
                ? string.Empty
                : Parent.Locomotive.ToString();
            return CodeMsg.Common_Speed + " - " + speed + ", "
                   + CodeMsg.Cl_Dispatch_Routing + " - " + isConsignorsRoute + ", "
                   + strAll;
        }
    }
}
