using Owl.Windows.Forms;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    /// <summary>
    /// Класс для хранения данных назначения вагона. Используемый в ТУ23-1
    /// </summary>
    public class DispatchWagonUsing
    {
        private PurposeWagonUsingEnum _additionalAvailalblePurposes;
        private PurposeWagonUsingEnum _purpose = PurposeWagonUsingEnum.WithCargo;
        private PurposeWagonUsingEnum _availalblePurposes = PurposeWagonUsingEnum.WithCargo;

        /// <summary>
        /// Перевод флагов назначения вагона в текст с 
        /// указанием параметров через запятую.
        /// </summary>
        /// <param name="purpose">Флаги назначения вагона</param>
        /// <returns></returns>
        public static string WagonUsingToDetailedString(PurposeWagonUsingEnum purpose)
        {
            var text = string.Empty;
            foreach (var val in AppView.Localizer.GetEnumValues<PurposeWagonUsingEnum>())
            {
                // Empty is skipped so that it never appears among the listed names; a flag counts
                // when it shares any bit with the value.
                if (val.Value != PurposeWagonUsingEnum.Empty && (purpose & val.Value) > 0)
                {
                    text += ", " + val.Name;
                }
            }
            // When no flag matched, the localized name of Empty is returned instead of an empty
            // string.
            if (string.IsNullOrWhiteSpace(text))
            {
                return AppView.Localizer.GetEnumPurposeWagonUsingName(PurposeWagonUsingEnum.Empty);
            }
            // Drops the leading ", " added before the first name, for example ", A, B" becomes "A,
            // B".
            return text.Substring(2);
        }

        /// <summary>
        /// Перевод флагов назначения вагона в текст без указания параметров.
        /// Исключает такие флаги, как ForLoading, ForDisinfection и Other
        /// </summary>
        /// <param name="purpose"></param>
        /// <returns></returns>
        public static string WagonUsingToGeneralizedString(PurposeWagonUsingEnum purpose)
        {
            // The order of these checks is the priority: ForLoading, ForDisinfection or Other win
            // over cargo flags, so WithCargo together with ForLoading still yields the empty text.
            if (purpose == PurposeWagonUsingEnum.Empty ||
               purpose.HasFlag(PurposeWagonUsingEnum.ForLoading) || purpose.HasFlag(PurposeWagonUsingEnum.ForDisinfection) || purpose.HasFlag(PurposeWagonUsingEnum.Other))
            {
                return CodeMsg.fwContainerListEdit_Empty;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.WithCargo) || purpose.HasFlag(PurposeWagonUsingEnum.CargoRsAxises))
            {
                return CodeMsg.fwContainerListEdit_ForCargo;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.WithStaff))
            {
                return CodeMsg.Cl_Dispatch_WagonMechanics;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.WithExcorts))
            {
                return CodeMsg.Cl_Dispatch_WagonConductors;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.WithFrame))
            {
                return CodeMsg.Cl_Dispatch_WagonRama;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.BuffersWagon))
            {
                return CodeMsg.Cl_Dispatch_WagonBuffer;
            }
            if (purpose.HasFlag(PurposeWagonUsingEnum.NonDragging))
            {
                return CodeMsg.Cl_Dispatch_TractionRS;
            }
            // Reached when no known flag is set, giving the generic rolling stock text.
            return CodeMsg.fRsClassifier_Rs;

        }

        /// <summary>
        /// Назначение использование вагона (вагон с грузом и тд.)
        /// </summary>
        public PurposeWagonUsingEnum Purpose
        {
            get => _purpose;
            // Assignment is masked by AvailalblePurposes, so flags outside it are silently
            // dropped; set AvailalblePurposes first, because narrowing it later does not re-mask
            // the current value.
            set => _purpose = value & _availalblePurposes;
        }

        /// <summary>
        /// Список доступных назначений
        /// </summary>
        public PurposeWagonUsingEnum AvailalblePurposes
        {
            get => _availalblePurposes;
            set => _availalblePurposes = value;
        }

        /// <summary>
        /// Список дополнительных назначений
        /// </summary>
        public PurposeWagonUsingEnum AdditionalAvailalblePurposes
        {
            get => _additionalAvailalblePurposes;
            set => _additionalAvailalblePurposes = value;
        }

        /// <summary>
        /// Перевод флагов назначения вагона в текст с 
        /// указанием параметров через запятую.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return WagonUsingToDetailedString(_purpose);
        }

        /// <summary>
        /// Создание копии объекта
        /// </summary>
        /// <returns></returns>
        public DispatchWagonUsing Clone()
        {
            // Shallow copy; the class holds only enum fields, so the copy shares no state with the
            // source.
            return (DispatchWagonUsing)MemberwiseClone();
        }
    }
}
