/*
 * Configures the multi-cargo wagon dispatch on top of DispatchWagonLoad. It turns off consignor
 * routes, grouping, same-cargo copying and substitution, requires route calculation for
 * validation, and limits rolling stock to the one default id. ResetWagons runs the base reset and
 * then clears the bulk, perishable, precooling and oversize settings on each non-empty cargo held
 * in any wagon's containers. CheckRoute accepts the route only when every segment of each present
 * leg starts and ends at administration id 22.
 */
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    internal class DispatchWagonCargoSet : DispatchWagonLoad
    {
        private readonly string _dispatchKey;

        public DispatchWagonCargoSet()
            : this(null, null)
        {
        }

        /// <summary>
        /// Private, so instances are made only through the parameterless constructor, which passes
        /// a null parent and null parameters.
        /// </summary>
        private DispatchWagonCargoSet(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            OrderId = 9;
            ConsignorsRouteEnabled = false;
            GroupedDispatchEnabled = false;
            CargoAlwaysSame = false;
            WagonSubstitutionEnabled = false;
            RouteCalculationRequiredForValidation = true;
            
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.Purpose = PurposeWagonUsingEnum.WithCargo;
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.Empty;
            RsIdDefault = 10;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_AppView_Multicargo; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_WagonMultiCargo; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.WagonCargoSet; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        public override string GetDispatchInfo()
        {
            var speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            return CodeMsg.Common_Speed + " - " + speed;
        }

        /// <summary>
        /// Ignores the base filter entirely: a type passes only when its id equals RsIdDefault,
        /// here 10.
        /// </summary>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            return rsType.RollingStockId == RsIdDefault;
        }

        public override void ResetWagons()
        {
            // The base reset runs first, so the clearing below applies to the wagons and
            // containers it leaves behind.
            base.ResetWagons();
            var consignment = Parent;
            if (consignment != null && consignment.Wagons != null)
            {
                // Only cargoes inside containers are visited. Cargoes held directly on a wagon are
                // not touched here.
                consignment.Wagons.Items.ForEach(w =>
                {
                    w.Containers.Items.ForEach(cn =>
                    {
                        cn.Cargoes.Items.ForEach(cg =>
                        {
                            if (cg != null && !cg.IsEmpty())
                            {
                                if (cg.CargoBulk)
                                {
                                    cg.CargoBulk = false;
                                }
                                if (cg.CargoPerishable)
                                {
                                    cg.CargoPerishable = false;
                                }
                                if (cg.CargoPreсooling)
                                {
                                    cg.CargoPreсooling = false;
                                }
                                if (cg.Oversize.IsOversized)
                                {
                                    cg.Oversize.SetOversized(0, 0, 0, 0);
                                }
                            }
                        });
                    });
                });
            }
        }

        /// <summary>
        /// Checks the outbound, return and supply legs. A missing leg counts as valid, and a leg
        /// with no segments passes because All is true on an empty sequence. For example, an
        /// outbound leg whose second segment ends at a station with another administration id makes
        /// the whole route invalid.
        /// </summary>
        public override bool CheckRoute(out string errMsg)
        {
            var isValid = (Parent.CustomRoute.RouteTo == null ||
                           Parent.CustomRoute.RouteTo.RwAdminsSegments.All(x => x.FirstStation.RwAdminId == 22 && x.LastStation.RwAdminId == 22)) &&
                          (Parent.CustomRoute.RouteBack == null ||
                           Parent.CustomRoute.RouteBack.RwAdminsSegments.All(x => x.FirstStation.RwAdminId == 22 && x.LastStation.RwAdminId == 22)) &&
                          (Parent.CustomRoute.RouteSupply == null ||
                           Parent.CustomRoute.RouteSupply.RwAdminsSegments.All(x => x.FirstStation.RwAdminId == 22 && x.LastStation.RwAdminId == 22));
            // On success the message is null. Otherwise it carries the route error text.
            errMsg = isValid ? null : CodeMsg.Cl_Dispatch_RouteUkraineOnly;
            return isValid;
        }
    }
}
