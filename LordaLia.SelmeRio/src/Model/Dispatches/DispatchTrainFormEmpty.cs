using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.RS;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Отправка маршрутных локомотивных поездов из порожних вагонов
    /// </summary>
    internal class DispatchTrainFormEmpty : DispatchTrainFormLoad
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchTrainFormEmpty() : this(null, null)
        {
        }

        /// <summary>
        /// DispatchTrainFormEmpty
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        private DispatchTrainFormEmpty(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            // The key is the runtime type name, so a subclass serializes under its own name;
            // renaming the class changes the key written to saved data.
            _dispatchKey = GetType().Name;
            // GroupId 3 puts this type with the other train-formation dispatches; OrderId sets its
            // position inside that group.
            GroupId = 3;
            OrderId = 12;
            // Empty wagons carry no cargo weight. CargoWeightEnabled and GetCargoTotalWeight below
            // keep the same rule.
            CargoWeightNeeded = false;
            WagonUsingEnabled = true;
            WagonCargoVisible = true;
            WagonSubstitutionEnabled = false;
            UItypeSupported = 0;

            // These are the purposes offered for the wagons. The default set on the next line must
            // be one of these flags.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.ForLoading
                                            | PurposeWagonUsingEnum.ForDisinfection
                                            | PurposeWagonUsingEnum.ForRepaire
                                            | PurposeWagonUsingEnum.ForRepairePlan
                                            | PurposeWagonUsingEnum.ForScrapMetal
                                            | PurposeWagonUsingEnum.NewWagon;
            // New dispatches of this type start with ForLoading selected.
            WagonUsing.Purpose = PurposeWagonUsingEnum.ForLoading;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_LocomotiveEmptyWagons; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_TrainFormation + " " + CodeMsg.Cl_Dispatch_LocomotiveEmptyWagons; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.TrainFormEmpty; }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// Доступен для редактирования вес груза
        /// </summary>
        /// <returns>bool</returns>
        public override bool CargoWeightEnabled()
        {
            // The user is never allowed to edit the weight, whatever cargo rows exist.
            return false;
        }

        /// <summary>
        /// Общий вес груза отправки
        /// </summary>
        public override double GetCargoTotalWeight()
        {
            // Always zero, even if cargo rows carry a weight, because the wagons travel empty.
            return 0;
        }
    }
}
