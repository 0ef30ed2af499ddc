/*
 * Sets up a train-formation dispatch built on DispatchTrainFormLoad in which rolling stock is
 * moved on its own axles. The rolling stock filter widens the base test so that locomotive types
 * are admitted too. The ETSNG and GNG predicates accept broader code ranges than
 * DispatchTrainFormLoc's. Cargo weight is switched off: it is not needed, it cannot be edited, and
 * the total is reported as zero.
 */
using System;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Отправка маршрутных локомотивных поездов с подвижным составом на его осях (вагоны и локомотивы)
    /// </summary>
    internal class DispatchTrainFormRsAxises : DispatchTrainFormLoad
    {
        /// <summary>
        /// _dispatchKey
        /// </summary>
        private readonly string _dispatchKey;

        /// <summary>
        /// Constructor for loader
        /// </summary>
        public DispatchTrainFormRsAxises() : this(null, null)
        {
        }

        /// <summary>
        /// Accepts ETSNG codes 421000 to 423999, which contains both ranges accepted by
        /// DispatchTrainFormLoc.
        /// </summary>
        private readonly Predicate<int> _filterEtsngCargo = code =>
                                                            421000 <= code && code < 424000;

        /// <summary>
        /// Accepts GNG codes 86000000 to 86069999 and 99200000 to 99299999. The second range ends
        /// just where DispatchTrainFormLoc's 99300000 range begins, so those two sets do not
        /// overlap.
        /// </summary>
        private readonly Predicate<int> _filterGngCargo = code =>
                                                          (86000000 <= code && code < 86070000)
                                                          || (99200000 <= code && code < 99300000);

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="parameters"></param>
        private DispatchTrainFormRsAxises(Consignment parent, DispatchParameters parameters) : base(parent, parameters)
        {
            _dispatchKey = GetType().Name;
            GroupId = 3;
            OrderId = 13;
            CargoWeightNeeded = false;
            BoxAlwaysIdetical = false;
            WagonUsingEnabled = true;
            UItypeSupported = 0;

            WagonUsing.AvailalblePurposes = PurposeWagonUsingEnum.CargoRsAxises
                                            | PurposeWagonUsingEnum.ForDisinfection
                                            | PurposeWagonUsingEnum.ForRepaire
                                            | PurposeWagonUsingEnum.ForRepairePlan
                                            | PurposeWagonUsingEnum.ForScrapMetal
                                            | PurposeWagonUsingEnum.NewWagon
                                            | PurposeWagonUsingEnum.Dragging;
            // The default purpose is ForRepairePlan, although Dragging and CargoRsAxises are also
            // offered among the available purposes.
            WagonUsing.Purpose = PurposeWagonUsingEnum.ForRepairePlan;
        }

        /// <summary>
        /// Dispatch name overload
        /// </summary>
        public override string Name
        {
            get { return CodeMsg.Cl_Dispatch_LocomotiveWithRS; }
        }

        /// <summary>
        /// Описание формирования поезда
        /// </summary>
        public override string Description
        {
            get { return CodeMsg.Cl_Dispatch_TrainFormation + " " + CodeMsg.Cl_Dispatch_LocomotiveWithRS; }
        }

        /// <summary>
        /// Идентификатор. Тип отправки.
        /// </summary>
        public override DispatchTypeIdEnum DispatchTypeId
        {
            get { return DispatchTypeIdEnum.TrainFormRsAxises; }
        }

        /// <summary>
        /// Ключ для сериализации
        /// </summary>
        public override string DispatchKey
        {
            get { return _dispatchKey; }
        }

        public override bool FilterRollingStock(RollingStockType rsType)
        {
            // The test is an OR: a type with the Locomotive flag passes even when the base filter
            // rejects it, and anything the base accepts passes regardless of flags.
            return base.FilterRollingStock(rsType) || rsType.BoxType.HasFlag(BoxTypeEnum.Locomotive);
        }

        public override Predicate<int> GetFilterEtsngCargo()
        {
            return _filterEtsngCargo;
        }

        public override Predicate<int> GetFilterGngCargo()
        {
            return _filterGngCargo;
        }

        /// <summary>
        /// Доступен для редактирования вес груза
        /// </summary>
        /// <returns>bool</returns>
        public override bool CargoWeightEnabled()
        {
            // Editing is switched off, and the total below is fixed at 0 whatever cargo the
            // consignment holds.
            return false;
        }

        /// <summary>
        /// Общий вес груза отправки
        /// </summary>
        public override double GetCargoTotalWeight()
        {
            return 0;
        }
    }
}
