/*
 * Rewrites the display text of consignment data into the culture given at construction while
 * keeping every numeric code. Coded fields are key-value pairs whose Value is the code and whose
 * Key is the shown name. The private helpers replace the Key with the enum's localized name or a
 * name looked up in App.DsApp, and mostly keep the old text when a lookup returns null. The three
 * document entry points compare a stored culture name with this culture first, skip work already
 * done, then stamp the new name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Dispatches;
using LordaLia.SelmeRio.Services;

namespace LordaLia.SelmeRio.View
{
    class ViewLocalizer
    {
        System.Globalization.CultureInfo ci;

        public ViewLocalizer(System.Globalization.CultureInfo currentUICulture)
        {
            this.ci = currentUICulture;
        }

        public System.Collections.ObjectModel.ReadOnlyCollection<Owl.Windows.Forms.LocalizedEnum<TEnum>> GetEnumValues<TEnum>() where TEnum : struct, IComparable, IFormattable, IConvertible
        {
            return Owl.Windows.Forms.LocalizedEnum<TEnum>.GetValues();
        }

        /// <summary>
        /// Passes the suffix through to LocalizedEnum; the short-name getters below use the suffix
        /// "ShortName" the same way.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Owl.Windows.Forms.LocalizedEnum<TEnum>> GetEnumValues<TEnum>(string suffix) where TEnum : struct, IComparable, IFormattable, IConvertible
        {
            return Owl.Windows.Forms.LocalizedEnum<TEnum>.GetValues(suffix);
        }


        public string GetEnumFormationPlanShortName(FormationPlanEnum plan)
        {
            return Owl.Windows.Forms.LocalizedEnum<FormationPlanEnum>.GetValue(plan, "ShortName").Name;
        }

        public string GetEnumFormationPlanName(FormationPlanEnum plan)
        {
            return Owl.Windows.Forms.LocalizedEnum<FormationPlanEnum>.GetValue(plan).Name;
        }

        public string GetEnumPostsTypeName(PostsTypeEnum post)
        {
            return Owl.Windows.Forms.LocalizedEnum<PostsTypeEnum>.GetValue(post).Name;
        }

        public string GetEnumTransportationKindName(TransportationKindEnum kind)
        {
            return Owl.Windows.Forms.LocalizedEnum<TransportationKindEnum>.GetValue(kind).Name;
        }

        public string GetEnumRouteDirectionName(RouteDirectionEnum direction)
        {
            return Owl.Windows.Forms.LocalizedEnum<RouteDirectionEnum>.GetValue(direction).Name;
        }

        public string GetEnumReasonCalculationName(ReasonCalculationEnum reason)
        {
            return Owl.Windows.Forms.LocalizedEnum<ReasonCalculationEnum>.GetValue(reason).Name;
        }

        public string GetEnumBoxName(BoxTypeEnum box)
        {
            return Owl.Windows.Forms.LocalizedEnum<BoxTypeEnum>.GetValue(box).Name;
        }

        public string GetEnumBoxShortName(BoxTypeEnum box)
        {
            return Owl.Windows.Forms.LocalizedEnum<BoxTypeEnum>.GetValue(box, "ShortName").Name;
        }

        public string GetEnumPurposeWagonUsingName(PurposeWagonUsingEnum purpose)
        {
            return Owl.Windows.Forms.LocalizedEnum<PurposeWagonUsingEnum>.GetValue(purpose).Name;
        }

        public string GetEnumOwnershipTypeName(OwnershipTypeEnum ownership)
        {
            return Owl.Windows.Forms.LocalizedEnum<OwnershipTypeEnum>.GetValue(ownership).Name;
        }

        public string GetEnumRsReplaceName(RsReplacesEnum replace)
        {
            return Owl.Windows.Forms.LocalizedEnum<RsReplacesEnum>.GetValue(replace).Name;
        }

        public string GetEnumDispatchComeBackName(DispatchComeBackEnum comeBack)
        {
            return Owl.Windows.Forms.LocalizedEnum<DispatchComeBackEnum>.GetValue(comeBack).Name;
        }

        public string GetEnumDispatchSpeedName(DispatchSpeedEnum speed)
        {
            return Owl.Windows.Forms.LocalizedEnum<DispatchSpeedEnum>.GetValue(speed).Name;
        }

        public string GetEnumDispatchLocomotiveName(DispatchLocomotiveEnum locomotive)
        {
            return Owl.Windows.Forms.LocalizedEnum<DispatchLocomotiveEnum>.GetValue(locomotive).Name;
        }

        public string GetEnumCargoClassName(CargoClassEnum cargo)
        {
            return Owl.Windows.Forms.LocalizedEnum<CargoClassEnum>.GetValue(cargo).Name;
        }

        public string GetEnumResultCalculationName(ResultCalculationEnum result)
        {
            return Owl.Windows.Forms.LocalizedEnum<ResultCalculationEnum>.GetValue(result).Name;
        }

        /// <summary>
        /// Built once from this culture's short date pattern with a four-digit year cut to two:
        /// "dd.MM.yyyy" becomes "dd.MM.yy", and a pattern without "yyyy" is used unchanged. The
        /// cache does not go stale because ci is only set in the constructor.
        /// </summary>
        public string ShortDateYYFormat
        {
            get
            {
                if (_shortDateYYFormat == null)
                {
                    _shortDateYYFormat = ci.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy");
                }
                return _shortDateYYFormat;
            }
        }
        private string _shortDateYYFormat;

        /// <summary>
        /// The same short-year date, then two spaces and the long time pattern; for example
        /// "dd.MM.yy  HH:mm:ss" when the culture's patterns are "dd.MM.yyyy" and "HH:mm:ss".
        /// </summary>
        public string ShortDateYYTimeFormat
        {
            get
            {
                if (_shortDateYYTimeFormat == null)
                {
                    _shortDateYYTimeFormat = ci.DateTimeFormat.ShortDatePattern.Replace("yyyy", "yy") + "  " + ci.DateTimeFormat.LongTimePattern;
                }
                return _shortDateYYTimeFormat;
            }
        }
        private string _shortDateYYTimeFormat;


        /// <summary>
        /// Преобразование открытого клиентом локального документа в корректируемый клиентом документ.
        /// </summary>
        public ConsLight GetLocalConsignment(ConsLight cons)
        {
            // Null yields null. All edits are made on the clone, and a clone already in this
            // culture is returned without further changes.
            if (cons == null)
            {
                return null;
            }
            ConsLight tCons = cons.Clone();
            if (ci.Name == tCons.CultureName)
            {
                return tCons;
            }
            // The id is set on the clone from the original, and the culture name is stamped so a
            // repeated call on the result returns at the check above.
            tCons.ConsId = cons.ConsId;
            tCons.CultureName = ci.Name;

            LocalRouteHeaderCons(tCons.RouteHeader);
            LocalDispatch(tCons.Dispatch);

            // Every wagon in every set and each of its containers gets localized rolling-stock
            // fields; wagons also get their use and substitution names from the enums.
            foreach (var wagonSet in tCons.WagonsSet)
            {
                foreach (WagonLight wagon in wagonSet)
                {
                    wagon.PurposeWagonUsing = new KeyValuePair<string, int>(GetEnumPurposeWagonUsingName((PurposeWagonUsingEnum)wagon.PurposeWagonUsing.Value), wagon.PurposeWagonUsing.Value);
                    wagon.Substitution = new KeyValuePair<string, int>(GetEnumRsReplaceName((RsReplacesEnum)wagon.Substitution.Value), wagon.Substitution.Value);
                    RsLocalization(wagon);
                    foreach (var container in wagon.Containers)
                    {
                        RsLocalization(container);
                    }
                }
            }

            tCons.Locomotive.DeclaredType = new KeyValuePair<string, int>(GetEnumDispatchLocomotiveName((DispatchLocomotiveEnum)tCons.Locomotive.DeclaredType.Value), tCons.Locomotive.DeclaredType.Value);

            // For the special-rate parties, a code of 0 is shown as the not-set text; a non-zero
            // code keeps whatever name it carried.
            ConsSpecialRateLight specRate = tCons.SpecialRate;
            if (specRate.Forwarder.Value == 0)
            {
                specRate.Forwarder = new KeyValuePair<string, int>(CodeMsg.Common_NotSet, specRate.Forwarder.Value);
            }
            if (specRate.Recipient.Value == 0)
            {
                specRate.Recipient = new KeyValuePair<string, int>(CodeMsg.Common_NotSet, specRate.Recipient.Value);
            }
            if (specRate.Sender.Value == 0)
            {
                specRate.Sender = new KeyValuePair<string, int>(CodeMsg.Common_NotSet, specRate.Sender.Value);
            }

            return tCons;
        }

        /// <summary>
        /// Formation type comes from the enum, the four stations and the via stations go through
        /// LocalStationExt, and each country keeps its old name when the lookup returns null.
        /// </summary>
        private void LocalRouteHeaderCons(RouteHeaderConsLight hd)
        {
            hd.TypeFormation = new KeyValuePair<string, int>(GetEnumFormationPlanName((FormationPlanEnum)hd.TypeFormation.Value), hd.TypeFormation.Value);
            LocalStationExt(hd.StationFrom);
            LocalStationExt(hd.StationTo);
            LocalStationExt(hd.StationFromWagonsSupply);
            LocalStationExt(hd.StationToBack);

            string temp = App.DsApp.GetNameShortCountry(hd.CountrySource.Value);
            if (temp != null)
            {
                hd.CountrySource = new KeyValuePair<string, int>(temp, hd.CountrySource.Value);
            }
            temp = App.DsApp.GetNameShortCountry(hd.CountryTarget.Value);
            if (temp != null)
            {
                hd.CountryTarget = new KeyValuePair<string, int>(temp, hd.CountryTarget.Value);
            }

            hd.ViaStations.ForEach(LocalStationExt);
        }

        private void LocalStationExt(StationExtLight stn)
        {
            // Null or empty stations are left as they are, so unused station slots in the header
            // pass through.
            if (stn == null || stn.IsEmpty())
            {
                return;
            }

            // Unlike the other two fields, the country name takes the lookup result with no
            // fallback to the stored text.
            stn.CountryNameShort = App.DsApp.GetNameShortCountry(stn.CountryId);
            stn.RwAdminNameShort = App.DsApp.GetRwAdmin(stn.RwAdminId)?.NameShort ?? stn.RwAdminNameShort;
            stn.Name = App.DsApp.GetStation(stn.Id)?.Name ?? stn.Name;
        }

        private void LocalDispatch(DispatchLight dispatch)
        {
            // The dispatch is matched by key among the available dispatches; when none matches,
            // nothing is changed, including the come-back and speed names.
            Dispatch disp = DispatchViewGroup.AvailableDispatches.FirstOrDefault(p => p.DispatchKey == dispatch.DispatchKey);
            if (disp == null)
            {
                return;
            }

            dispatch.Name = disp.Name;
            DispatchParametersLight parameters = dispatch.DispatchParameters;
            parameters.IsComeback = new KeyValuePair<string, int>(GetEnumDispatchComeBackName((DispatchComeBackEnum)parameters.IsComeback.Value), parameters.IsComeback.Value);
            parameters.Speed = new KeyValuePair<string, int>(GetEnumDispatchSpeedName((DispatchSpeedEnum)parameters.Speed.Value), parameters.Speed.Value);
        }

        /// <summary>
        /// Shared by wagons and containers. It sets the ownership name from the enum, shows owner
        /// code 0 as not-set, and renames the registration railway administration, the
        /// rolling-stock type and each non-empty cargo.
        /// </summary>
        private void RsLocalization(BoxBaseLight box)
        {
            box.Ownership = new KeyValuePair<string, int>(GetEnumOwnershipTypeName((OwnershipTypeEnum)box.Ownership.Value), box.Ownership.Value);
            if (box.Owner.Value == 0)
            {
                box.Owner = new KeyValuePair<string, int>(CodeMsg.Common_NotSet, box.Owner.Value);
            }

            RwAdmin rwAdmin = App.DsApp.GetRwAdmin(box.RegRwAdmin.Value);
            if (rwAdmin != null)
            {
                // When the administration is found, both parts of the pair are replaced, with the
                // code taken from the found record.
                box.RegRwAdmin = new KeyValuePair<string, int>(rwAdmin.NameShort, rwAdmin.RwAdminId);
            }

            RsTypeLight tRs = box.RsType;
            // The type name is looked up by rolling-stock id in the loaded list and stays
            // unchanged when there is no match.
            tRs.Name = App.DsApp.RollingStockTypes.FirstOrDefault(p => p.RollingStockId == tRs.RollingStockId)?.Name ?? tRs.Name;

            // Empty cargo rows are skipped; for the rest, the ETSNG and GNG names and the ETSNG
            // administration name each keep the stored value when the lookup fails.
            foreach (var cargo in box.Cargoes.Where(p => !p.IsEmpty()))
            {
                cargo.EtsngName = App.DsApp.GetEtsng(cargo.EtsngId, cargo.EtsngCode)?.Name ?? cargo.EtsngName;
                cargo.GngName = App.DsApp.GetGnv(cargo.GngCode)?.Name ?? cargo.GngName;
                RwAdmin r = App.DsApp.GetRwAdmin(cargo.EtsngRwAdmin.Value);
                if (r != null)
                {
                    cargo.EtsngRwAdmin = new KeyValuePair<string, int>(r.NameShort, cargo.EtsngRwAdmin.Value);
                }
            }
        }

        /// <summary>
        /// Works in place on the given result, unlike GetLocalConsignment, which edits a clone; a
        /// result already in this culture is left untouched.
        /// </summary>
        public void LocalConsCalcResult(ConsCalcResult calcResult)
        {
            if (calcResult.CultureName == ci.Name)
            {
                return;
            }

            calcResult.CultureName = ci.Name;
            LocalRouteHeaderCons(calcResult.Route.Header);
            foreach (CountryResult crtemp in calcResult.CountryResults)
            {
                // Each unit then takes its parent's country name, so a unit shows the same country
                // text as its parent.
                crtemp.CountryName = App.DsApp.GetNameShortCountry(crtemp.CountryId);
                foreach(CountryUnit ctemp in crtemp.CountryUnits)
                {
                    ctemp.CountryName = crtemp.CountryName;
                }
            }
        }

        /// <summary>
        /// Works in place on a document title. Station, country, dispatch and cargo names keep
        /// their stored text when no match is found, while the formation plan name is always
        /// rewritten from the enum.
        /// </summary>
        public void LocalConsTitles(ConsTitleElement title)
        {
            string cIName = ci.Name;
            if (title.CultureInfoName == cIName)
            {
                return;
            }
            title.CultureInfoName = cIName;

            AppDService svc = App.DsApp;

            title.StnFromName = svc.GetStation(title.StnFromCode)?.Name ?? title.StnFromName;
            title.StnToName = svc.GetStation(title.StnToCode)?.Name ?? title.StnToName;
            title.CountrySourceName = svc.GetNameShortCountry(title.CountrySourceCode) ?? title.CountrySourceName;
            title.CountryTargetName = svc.GetNameShortCountry(title.CountryTargetCode) ?? title.CountryTargetName;

            title.FormationPlanName = GetEnumFormationPlanName((FormationPlanEnum)title.FormationPlan);
            title.DispatchName = DispatchViewGroup.AvailableDispatches.FirstOrDefault(p => p.DispatchKey == title.DispatchKey)?.Name ?? title.DispatchName;
            // The ETSNG lookup here passes 0 as the first argument with only the code, whereas
            // cargo rows pass their own id.
            title.EtsngName = svc.GetEtsng(0, title.EtsngCode)?.Name ?? title.EtsngName;
            title.GngName = svc.GetGnv(title.GngCode)?.Name ?? title.GngName;
        }
    }
}
