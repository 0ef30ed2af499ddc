/*
 * Configures the empty-wagon dispatch on top of DispatchWagonLoad. It disables comeback, wagon
 * supply and cargo weight, shows the wagon cargo, and lets the user pick the wagon usage from six
 * purposes, defaulting to ForLoading. The cargo weight is reported as zero and cannot be edited.
 * ResetWagons runs the base reset and then clears the oversize of the first wagon's first cargo.
 */
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    internal class DispatchWagonEmpty : DispatchWagonLoad
    {
        private readonly string _dispatchKey;

        public DispatchWagonEmpty()
            : this(null, null)
        {
        }

        /// <summary>
        /// Private, so instances are made only through the parameterless constructor.
        /// </summary>
        private DispatchWagonEmpty(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            OrderId = 2;
            ComebackEnabled = false;
            WagonsSupplyEnabled = false;
            CargoWeightNeeded = false;
            WagonCargoVisible = true;
            WagonUsingEnabled = true;
            WagonSubstitutionEnabled = false;

            // The purposes are flag values OR-ed into one set of allowed choices.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.ForLoading
                                            | PurposeWagonUsingEnum.ForDisinfection
                                            | PurposeWagonUsingEnum.ForRepaire
                                            | PurposeWagonUsingEnum.ForRepairePlan
                                            | PurposeWagonUsingEnum.ForScrapMetal
                                            | PurposeWagonUsingEnum.NewWagon;

            WagonUsing.Purpose = PurposeWagonUsingEnum.ForLoading;
            // Overrides whatever comeback setting the base constructors left, in line with the
            // disabled comeback.
            Parameters.IsComeback = DispatchComeBackEnum.None;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_WagonEmpty; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_WagonsAny; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.WagonEmpty; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        public override bool CargoWeightEnabled()
        {
            return false;
        }

        public override double GetCargoTotalWeight()
        {
            return 0;
        }

        public override void ResetWagons()
        {
            // The oversize clearing below happens after the base reset has finished.
            base.ResetWagons();
            var consignment = Parent;
            if (consignment != null && consignment.Wagons != null)
            {
                // Only the first wagon's first wagon-level cargo is examined. An empty cargo, or
                // one that is not oversized, is left unchanged.
                var wagon = consignment.Wagons.Items[0];
                if (wagon.Cargoes.Count > 0)
                {
                    var cargo = wagon.Cargoes.Items[0];
                    if (cargo != null && !cargo.IsEmpty() && cargo.Oversize.IsOversized)
                    {
                        cargo.Oversize.SetOversized(0, 0, 0, 0);
                    }
                }
            }
        }
    }
}
