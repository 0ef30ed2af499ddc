/*
 * Defines the empty large-container dispatch by reusing the loaded large-container dispatch. It
 * switches off comeback, wagon supply and cargo weight input, and it shows the wagon cargo. The
 * cargo weight is always reported as zero and cannot be edited. ResetWagons first runs the base
 * reset, which leaves a single wagon whose first container holds the cargo. It then clears that
 * cargo's code, drops any extra cargoes in the container and sets the container ownership.
 */
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    internal class DispatchContainerLargeEmpty : DispatchContainerLargeLoad
    {
        private readonly string _dispatchKey;

        /// <summary>
        /// The parameterless form passes a null parent and null parameters down the whole
        /// constructor chain.
        /// </summary>
        public DispatchContainerLargeEmpty()
            : this(null, null)
        {
        }

        protected DispatchContainerLargeEmpty(Consignment parent, DispatchParameters parameters)
            : base(parent, parameters)
        {
            // The key comes from the runtime type name, so this subclass gets its own key and does
            // not inherit the loaded dispatch's key.
            _dispatchKey = GetType().Name;
            OrderId = 4;
            ComebackEnabled = false;
            WagonsSupplyEnabled = false;
            WagonCargoVisible = true;
            CargoWeightNeeded = false;
            // The base constructor runs first and sets IsComeback to All. This line overrides it
            // to None to match the disabled comeback.
            Parameters.IsComeback = DispatchComeBackEnum.None;
        }

        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_ContLargeEmpty; }
        }

        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_ContLargeEmptyTransportation; }
        }

        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.ContainerLargeEmpty; }
        }

        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        public override double GetCargoTotalWeight()
        {
            return 0;
        }

        public override bool CargoWeightEnabled()
        {
            return false;
        }

        public override void ResetWagons()
        {
            // The base reset must run first, because it cuts the consignment to one wagon and
            // makes sure container index 0 exists before these lines index into it.
            base.ResetWagons();
            var consignment = Parent;
            if (consignment != null && consignment.Wagons != null)
            {
                consignment.Wagons.Items[0].Containers.Items[0].Cargoes.Items[0].SetEtsng(null);
                // Setting the count to 1 discards every cargo after the first, so an empty
                // container carries exactly one code-less cargo.
                consignment.Wagons.Items[0].Containers.Items[0].Cargoes.Count = 1;
                consignment.Wagons.Items[0].Containers.Items[0].Ownership = OwnershipTypeEnum.Owner;  // чтобы не выводили вес контейнера
            }
        }
    }
}
