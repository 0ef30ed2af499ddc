/*
 * Defines the train-formation dispatch for loaded wagons by overriding the settings and behaviour
 * of the wagon-load dispatch. The constructor switches off return trips, wagon supply and
 * substitution, and offers escorts and non-dragging as extra wagon purposes. ResetWagons reduces
 * the consignment to one wagon with no containers and one cargo without a cargo code. The category
 * is fixed, all wagons form one set, and the info text is built from speed, routing and the
 * consignment's locomotive.
 */
using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Train formation with loaded wagons; the locomotive is set to a railway locomotive and there
    /// is no return trip.
    /// </summary>
    internal class DispatchTrainFormLoad : DispatchWagonLoad
    {
        private readonly string _dispatchKey;

        public DispatchTrainFormLoad()
            : this(null, null)
        {
        }

        protected DispatchTrainFormLoad(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            // The key comes from the runtime type name, so a subclass gets its own key without
            // overriding it.
            _dispatchKey = GetType().Name;
            GroupId = 3;
            OrderId = 11;
            AfterDeconcentrationEnabled = false;
            ComebackEnabled = false;
            WagonsSupplyEnabled = false;
            BoxAlwaysIdetical = false;
            WagonSubstitutionEnabled = false;
            UItypeSupported = 0;
            // The two flags are combined with a bitwise OR, so both extra purposes are offered at
            // the same time.
            WagonUsing.AdditionalAvailalblePurposes = PurposeWagonUsingEnum.WithExcorts | PurposeWagonUsingEnum.NonDragging;
            // The base constructor has already run, so this replaces any return setting it made.
            Parameters.IsComeback = DispatchComeBackEnum.None;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_LocomotiveLoadedWagons; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_TrainFormation + " " + CodeMsg.Cl_Dispatch_LocomotiveLoadedWagons; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.TrainFormLoad; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// Same as the own-axles reset, except that the locomotive type is a railway locomotive.
        /// </summary>
        public override void ResetWagons()
        {
            var consignment = Parent;
            // Without a consignment or a wagon list, the reset returns early and changes nothing.
            if (consignment == null || consignment.Wagons == null)
            {
                return;
            }

            consignment.Locomotive.DeclaredType = DispatchLocomotiveEnum.RwLocomotive;
            // Reading item 0 on the next lines relies on this count setter leaving one wagon in
            // the list.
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
            // The wagon keeps a single cargo slot, and its cargo code is then cleared.
            wagon.Cargoes.Count = 1;
            wagon.Cargoes.Items[0].SetEtsng(null);

            // Null if no type has the default id.
            wagon.RsType = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == RsIdDefault);
            if (!WagonEquipmentEnabled)
            {
                wagon.WagonEquipment.Weight = 0;
                wagon.WagonEquipment.Oversize.SetOversized(0, 0, 0, 0);
            }

            wagon.PurposeWagonUsing = WagonUsing.Purpose;
        }

        public override int GetDispatchCategory()
        {
            // The category is the same whatever the parameters or wagons are.
            return (int)DispathCategoryContractsEnum.LocomotiveLoaded;
        }

        public override List<List<Wagon>> GetWagonsSet(List<Wagon> wagons)
        {
            // The list passed in becomes the only set; it is not copied.
            return new List<List<Wagon>>(1) { wagons };
        }

        public override string GetDispatchInfo()
        {
            var speed = AppView.Localizer.GetEnumDispatchSpeedName(Parameters.Speed);
            var routing = Parameters.IsConsignorsRoute ? CodeMsg.Common_Yes : CodeMsg.Common_No;
            // Without a consignment the locomotive part is empty, so the text ends with a
            // separator.
            var locomotive = Parent == null ? string.Empty : Parent.Locomotive.ToString();
            return CodeMsg.Common_Speed + " - " + speed + ", " +
                   CodeMsg.Cl_Dispatch_Routing + " - " + routing + ", " +
                   locomotive;
        }
    }
}
