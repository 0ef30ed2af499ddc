/*
 * Builds a table row for one country's part of a calculation result, either from a single country
 * unit or from a whole country result whose units become child rows. The tariff, tariff rate,
 * extra charge and guard charge are kept in an original currency and shown through the base
 * class's view-currency conversion. The country-result constructor converts each child into the
 * parent tariff's currency before adding the children's charges into its own. A change of view
 * currency is passed down to the children.
 */
using System.Linq;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// Удобная структура для просмотра результата в таблице
    /// </summary>
    internal class CountryResultShortViewElement : ResultShortViewElementBase
    {
        /// <summary>
        /// Backing values in the original currency. The properties below return them through
        /// GetViewValue, and the private setters let the country-result constructor swap in
        /// converted copies for a child.
        /// </summary>
        CostValue _tariffRate = new CostValue();
        CostValue _guardCharge = new CostValue();
        CostValue _extraCharge = new CostValue();

        public int CountryId { get; }
        public string HeaderDoc { get; } = string.Empty;
        public string HeaderText { get; } = string.Empty;
        public string CountryName { get; } = string.Empty;
        public float VatPercentage { get; } = float.NaN;
        public PostsTypeEnum PostsType { get; } = PostsTypeEnum.PostInternal;
        public TransportationKindEnum TransportationKind { get; } = TransportationKindEnum.Normal;
        public CostValue TariffRate
        {
            get
            {
                return GetViewValue(_tariffRate);
            }
            private set
            {
                _tariffRate = value;
            }
        }
        public CostValue ExtraCharge
        {
            get
            {
                return GetViewValue(_extraCharge);
            }
            private set
            {
                _extraCharge = value;
            }
        }
        public CostValue GuardCharge
        {
            get
            {
                return GetViewValue(_guardCharge);
            }
            private set
            {
                _guardCharge = value;
            }
        }

        /// <summary>
        /// Sets the view currency on this row and then on each child, so parent and child rows
        /// switch together. The base Tariff setter also calls this override.
        /// </summary>
        public override void SetCurrencyIdView(int currencyIdView, decimal crossRateView)
        {
            base.SetCurrencyIdView(currencyIdView, crossRateView);
            foreach (var item in Childs)
            {
                item.SetCurrencyIdView(currencyIdView, crossRateView);
            }
        }

        /// <summary>
        /// Констктр
        /// </summary>
        /// <param name="unit"></param>
        public CountryResultShortViewElement(CountryUnit unit, ICostConverter converter) : base()
        {
            CountryId = unit.CountryId;
            CountryName = unit.CountryName;
            HeaderDoc = AppView.Localizer.GetEnumReasonCalculationName(unit.ReasonCalculation) + " :\t" + GetSegmentInterval(unit);
            ReasonCalculation = unit.ReasonCalculation;
            this.TravelTime = unit.TravelTime;
            this.RouteLength = unit.RouteLength;
            this.PostsType = unit.PostsType;
            this.TransportationKind = unit.TransportationKind;
            this.VatPercentage = unit.VatPercentage;
            // Tariff is set before the loop because its setter makes the view currency equal to
            // the original one. TariffRate and ExtraCharge then return their backing objects, and
            // Sum receives those rather than converted copies.
            Tariff = unit.Tariff;
            foreach (var i in unit.Childs)
            {
                // Tariff results other than TariffUnitResult feed the tariff rate, and coefficient
                // units feed the extra charge with their original value. The guard charge is left
                // as constructed.
                if (i is TariffResult t && !(i is TariffUnitResult))
                {
                    converter.Sum(TariffRate, t.Tariff);
                }
                else if (i is CoeffUnit cu)
                {
                    converter.Sum(ExtraCharge, cu.OriginalValue);
                }
            }
        }

        public CountryResultShortViewElement(CountryResult source, ICostConverter converter) : base()
        {
            CountryId = source.CountryId;
            CountryName = source.CountryName;
            HeaderDoc = source.CountryName;
            ReasonCalculation = 0;
            this.TravelTime = source.GetTravelTime();
            this.RouteLength = source.GetRouteLength();
            this.PostsType = PostsTypeEnum.Auto;
            this.TransportationKind = TransportationKindEnum.Auto;
            this.VatPercentage = float.NaN;
            source.CountryUnits.ForEach(p =>
            {
                // Reason flags start at 0 and are combined by bitwise OR, so the row carries every
                // unit's reasons.
                ReasonCalculation |= p.ReasonCalculation;
            });
            int currencyId = source.Tariff.CurrencyId;
            foreach (CountryUnit unit in source.CountryUnits)
            {
                CountryResultShortViewElement child = new CountryResultShortViewElement(unit, converter);
                // A child priced in another currency has its tariff and all three charges
                // converted into the country result's tariff currency, so the sums below work in
                // one currency.
                if (currencyId != child.CurrencyIdOrig)
                {
                    child.Tariff = converter.ConvertTo(child.Tariff, currencyId);
                    child.TariffRate = converter.ConvertTo(child.TariffRate, currencyId);
                    child.ExtraCharge = converter.ConvertTo(child.ExtraCharge, currencyId);
                    child.GuardCharge = converter.ConvertTo(child.GuardCharge, currencyId);
                }
                Childs.Add(child);
                ReasonCalculation |= unit.ReasonCalculation;
                // Takes the first unit VAT percentage that is not NaN; later units do not
                // overwrite it.
                if (float.IsNaN(VatPercentage))
                { VatPercentage = unit.VatPercentage; }
                if (unit.NormDoc == NormDocEnum.BASE_NOT_FOUND)
                {
                    HeaderText = CodeMsg.Cl_Common_NoInformation;
                }

                // Tariff is still unset here, so this row's original currency id is 0 and the
                // getters return the backing sums themselves.
                converter.Sum(TariffRate, child.TariffRate);
                converter.Sum(ExtraCharge, child.ExtraCharge);
                converter.Sum(GuardCharge, child.GuardCharge);
            }
            // Assigning the tariff last fixes this row's original currency. Through the override,
            // it also resets every child's view to that currency with rate 1.
            Tariff = source.Tariff;
        }

        private string GetSegmentInterval(CountryUnit cu)
        {
            // Station ids are zero-padded to six digits, e.g. 1234 becomes 001234. When no station
            // is found under that code, the padded code itself is shown.
            string sfrom = cu.StationFromId.ToString("D6");
            string sto = cu.StationToId.ToString("D6");

            sfrom = App.DsApp.GetStation(sfrom)?.Name ?? sfrom;
            sto = App.DsApp.GetStation(sto)?.Name ?? sto;

            return $"{sfrom} - {sto}, {cu.RouteLength} {CodeMsg.Common_Km}";
        }
    }
}
