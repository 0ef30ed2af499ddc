/*
 * Sets up a train-formation dispatch built on DispatchTrainFormLoad in which a locomotive is the
 * moving unit. The constructor adjusts the inherited defaults: cargo weight is not needed, and
 * Dragging is the default purpose. FilterRollingStock replaces the base test, so only locomotive
 * box types allowed for this dispatch pass. The ETSNG and GNG filters are fixed predicates, and
 * the same instances are handed out on every call.
 */
using System;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Отправка маршрутного локомотива своим ходом
    /// </summary>
    internal class DispatchTrainFormLoc : DispatchTrainFormLoad
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchTrainFormLoc() : this(null, null)
        {
        }

        /// <summary>
        /// Accepts ETSNG codes 422000 to 422019 and 422030 to 422999; upper bounds are exclusive,
        /// so 422020 to 422029 are rejected, for example 422025 returns false.
        /// </summary>
        private readonly Predicate<int> _filterEtsngCargo = code =>
                                                            (422000 <= code && code < 422020)
                                                            || (422030 <= code && code < 423000);

        /// <summary>
        /// GNG codes accepted are 86000000 to 86029999 and 99300000 to 99309999.
        /// </summary>
        private readonly Predicate<int> _filterGngCargo = code =>
                                                          (86000000 <= code && code < 86030000)
                                                          || (99300000 <= code && code < 99310000);

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        private DispatchTrainFormLoc(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            GroupId = 3;
            OrderId = 14;
            CargoWeightNeeded = false;
            WagonUsingEnabled = true;
            UItypeSupported = 0;

            // The default purpose set below, Dragging, is among these available purposes.
            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.Dragging
                                            | PurposeWagonUsingEnum.ForDisinfection
                                            | PurposeWagonUsingEnum.ForRepaire
                                            | PurposeWagonUsingEnum.ForRepairePlan
                                            | PurposeWagonUsingEnum.ForScrapMetal;
            WagonUsing.Purpose = PurposeWagonUsingEnum.Dragging;
            RsIdDefault = 431;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_LocomotiveTransportation; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_TrainFormation + " " + CodeMsg.Cl_Dispatch_LocomotiveTransportation; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.TrainFormLoc; }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        /// <summary>
        /// The base filter is not called. A type passes only if its AllowedDispatch includes this
        /// dispatch's id and it has a non-zero BoxType that contains the Locomotive flag.
        /// </summary>
        public override bool FilterRollingStock(RollingStockType rsType)
        {
            return rsType.AllowedDispatch.HasFlag(DispatchTypeId)
                   && rsType.BoxType != 0
                   && rsType.BoxType.HasFlag(BoxTypeEnum.Locomotive);
        }

        /// <summary>
        /// Both getters return the predicate stored on this instance, not a new one per call.
        /// </summary>
        public override Predicate<int> GetFilterEtsngCargo()
        {
            return _filterEtsngCargo;
        }

        public override Predicate<int> GetFilterGngCargo()
        {
            return _filterGngCargo;
        }
    }
}
