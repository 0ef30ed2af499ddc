using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Отправка порожних контейнеров в вагонах Rbrs и Smps 
    /// </summary>
    internal class DispatchContainerMiddleEmpty : DispatchContainerMiddleLoad
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchContainerMiddleEmpty() : this(null, null)
        {
        }

        /// <summary>
        /// DispatchContainerMiddleEmpty
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        protected DispatchContainerMiddleEmpty(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            // The key is the runtime type name, so this type serializes apart from its load base
            // class.
            _dispatchKey = GetType().Name;
            // Ordered right after the loaded medium-container type (7) within the inherited group.
            OrderId = 8;
            // No return trip and no wagon supply for empty containers. The comeback parameter is
            // reset to None to match, overriding the base default of All.
            ComebackEnabled = false;
            WagonsSupplyEnabled = false;
            WagonCargoVisible = true;
            CargoWeightNeeded = false;
            Parameters.IsComeback = DispatchComeBackEnum.None;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_ContMediumEmpty; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_ContMediumEmptyTransportation; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.ContainerMiddleEmpty; }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// Общий вес груза отправки
        /// </summary>
        public override double GetCargoTotalWeight()
        {
            return 0;
        }

        /// <summary>
        /// Доступен для редактирования вес груза
        /// </summary>
        /// <returns>bool</returns>
        public override bool CargoWeightEnabled()
        {
            return false;
        }

        /// <summary>
        /// Сбросить характеристики грузов
        /// </summary>
        public override void ResetWagons()
        {
            // The base reset runs first and rebuilds the wagon and container. Only then is the
            // cargo cleared.
            base.ResetWagons();
            var consignment = Parent;
            if (consignment?.Wagons == null)
            return;
            {
                // The cargo code is cleared and the list trimmed to one row. The container
                // ownership is forced to Owner.
                consignment.Wagons.Items[0].Containers.Items[0].Cargoes.Items[0].SetEtsng(null);
                consignment.Wagons.Items[0].Containers.Items[0].Cargoes.Count = 1;
                consignment.Wagons.Items[0].Containers.Items[0].Ownership = OwnershipTypeEnum.Owner;
            }
        }
    }
}
