/*
 * Translates consignment, route and calculation-result data between the application's light
 * serialization models (AppSr, AppModel) and the tariff provider's contract types (TariffPr), in
 * both directions. The ConvertTo methods walk a ConsLight or route tree from the top down and hand
 * each sub-object to its own small helper, with enums mapped by integer value. The ConvertFrom
 * methods rebuild light objects for the application. They enrich ids with names from App.DsApp and
 * with localized enum labels from AppView.Localizer, usually as KeyValuePair pairs of label and
 * numeric id. Calculation logs form a tree whose nodes are routed, by runtime type, through a
 * static read-only table of converters. The class keeps no mutable state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AppModel = LordaLia.SelmeRio.Model;
using AppSr = LordaLia.SelmeRio.Model.Serialization;
using TariffPr = LordaLia.Tariff.TariffProviderContracts;


namespace LordaLia.SelmeRio.Common.Helper
{
  static class TypesConverter
  {
    /// <summary>
    /// These are plain integer casts from stored ids to tariff enums with no range check, so an id
    /// that names no member still yields an enum holding that number.
    /// </summary>
    static TariffPr.FormationPlanEnum FormationPlanConvert(int plan) => (TariffPr.FormationPlanEnum)plan;
    static TariffPr.TransportationKindEnum TransportationKindConvert(int vid) => (TariffPr.TransportationKindEnum)vid;
    static TariffPr.PostsTypeEnum PostsTypeConvert(int kind) => (TariffPr.PostsTypeEnum)kind;
    /// <summary>
    /// The purpose-of-use id passes through unchanged because the tariff contract keeps this field
    /// as an int.
    /// </summary>
    static int PurposeWagonUsingConvert(int purpose) => purpose;
    static TariffPr.RsReplacesEnum RsReplacesConvert(int purpose) => (TariffPr.RsReplacesEnum)purpose;
    static TariffPr.OwnershipTypeEnum OwnershipTypeConvert(int purpose) => (TariffPr.OwnershipTypeEnum)purpose;
    /// <summary>
    /// Only value 4 is mapped by hand, to Via_lines; every other id is cast as is. So 4 gives
    /// Via_lines and 1 gives the member whose value is 1. ConvertFromTariffDispatch applies the
    /// inverse, so 4 round-trips.
    /// </summary>
    static TariffPr.DispatchTypeEnum DispatchTypeConvert(int baseType)
      => baseType == 4 ? TariffPr.DispatchTypeEnum.Via_lines : (TariffPr.DispatchTypeEnum)baseType;
    static TariffPr.DispatchComeBackEnum DispatchComeBackConvert(int comeBack) => (TariffPr.DispatchComeBackEnum)comeBack;
    /// <summary>
    /// This uses the same pattern as the dispatch type: 4 becomes Standard and any other id is
    /// cast. ConvertFromTariffDispatchParameters turns Standard back into 4.
    /// </summary>
    static TariffPr.DispatchSpeedEnum DispatchSpeedConvert(int speed)
      => speed == 4 ? TariffPr.DispatchSpeedEnum.Standard : (TariffPr.DispatchSpeedEnum)speed;
    static TariffPr.DispatchLocomotiveEnum DispatchLocomotiveConvert(int locomotive) => (TariffPr.DispatchLocomotiveEnum)locomotive;

    /// <summary>
    /// The model consignment is first flattened to its light form, so both overloads share one
    /// conversion path.
    /// </summary>
    internal static TariffPr.Consignment ConvertToTariffConsignment(AppModel.Consignment consingment)
      => ConvertToTariffConsignment(consingment.GetLightObject());

    /// <summary>
    /// Scalar fields are copied and each sub-object goes through its own helper. None of
    /// CargoEstimation, Dispatch, Locomotive, RouteHeader, SpecialRate or CoeffCons is
    /// null-checked, so all must be present on the input.
    /// </summary>
    public static TariffPr.Consignment ConvertToTariffConsignment(AppSr.ConsLight cons)
    {
      TariffPr.Consignment res = new TariffPr.Consignment {
        ConsId = cons.ConsId,
        DateCreated = cons.DateCreated,
        CargoEstimation = ConvertToTariffCargoEstimation(cons.CargoEstimation),
        Dispatch = ConvertToTariffDispatch(cons.Dispatch),
        Locomotive = ConvertToTariffLocomotive(cons.Locomotive),
        ModelDate = cons.ModelDate,
        RouteHeader = ConvertToTariffRouteHeader(cons.RouteHeader),
        SpecialRate = ConvertToTariffSpecialRate(cons.SpecialRate),
        CoeffCons = ConvertToTariffCoeffCons(cons.CoeffCons)
      };
      // WagonsSet is a list of wagon groups. Each inner list becomes one tariff list in the same
      // position, so group boundaries and order survive the conversion.
      cons.WagonsSet.ForEach(p => res.WagonsSet.Add(ConvertToTariffWagons(p)));
      return res;
    }

    /// <summary>
    /// The result is pre-sized to the source count, and its order matches the input order.
    /// </summary>
    private static List<TariffPr.Wagon> ConvertToTariffWagons(List<AppSr.WagonLight> wagons)
    {
      List<TariffPr.Wagon> res = new List<TariffPr.Wagon>(wagons.Count);
      wagons.ForEach(p => res.Add(ConvertToTariffWagon(p)));
      return res;
    }

    private static TariffPr.Wagon ConvertToTariffWagon(AppSr.WagonLight wagon)
    {
      // Missing oversize blocks are replaced by a fresh OversizeLight. The tariff wagon therefore
      // always gets non-null Oversize objects, holding the light type's default values when
      // nothing was set.
      AppSr.OversizeLight wOver = wagon.EquipOversize ?? new AppSr.OversizeLight();
      AppSr.OversizeLight weOver = wagon.WagonOversize ?? new AppSr.OversizeLight();

      // PurposeWagonUsing and Substitution are read with .Value. A wagon with either of them unset
      // throws InvalidOperationException here.
      TariffPr.Wagon res = new TariffPr.Wagon {
        Axis = wagon.Axis,
        Containers = ConvertToTariffContainers(wagon.Containers),
        EquipmentWeight = wagon.EquipmentWeight,
        EscortCount = wagon.EscortCount,
        EquipOversize = new TariffPr.Oversize {
          Bottom = wOver.Bottom,
          Side = wOver.Side,
          Top = wOver.Top,
          Extra = wOver.Extra
        },
        WagonOversize = new TariffPr.Oversize {
          Bottom = weOver.Bottom,
          Side = weOver.Side,
          Top = weOver.Top,
          Extra = weOver.Extra
        },
        PurposeWagonUsing = PurposeWagonUsingConvert(wagon.PurposeWagonUsing.Value),
        RealFreightCapacity = wagon.RealFreightCapacity,
        Substitution = RsReplacesConvert(wagon.Substitution.Value),
        WagonAdditional = wagon.WagonAdditional
      };

      // The fields wagons share with containers (cargoes, owner, rolling-stock type, weights) come
      // from the same helper, because both types derive from BoxBase.
      FillTariffBoxBase(res, wagon);

      return res;
    }

    private static List<TariffPr.Container> ConvertToTariffContainers(List<AppSr.ContainerLight> containers)
    {
      List<TariffPr.Container> res = new List<TariffPr.Container>(containers.Count);
      containers.ForEach(p => res.Add(ConvertToTariffContainer(p)));
      return res;
    }

    /// <summary>
    /// A container has no fields of its own in this mapping; everything is filled from the box
    /// base.
    /// </summary>
    private static TariffPr.Container ConvertToTariffContainer(AppSr.ContainerLight container)
    {
      TariffPr.Container res = new TariffPr.Container();

      FillTariffBoxBase(res, container);

      return res;
    }

    /// <summary>
    /// Owner, Ownership and RegRwAdmin are nullable on the light side and are read with .Value, so
    /// each must be set. RsType must also be non-null, and only its RollingStockId is carried over.
    /// </summary>
    private static void FillTariffBoxBase(TariffPr.BoxBase boxBase, AppSr.BoxBaseLight boxBaseLight)
    {
      boxBase.Cargoes = ConvertToTariffCargoes(boxBaseLight.Cargoes);
      boxBase.Length = boxBaseLight.Length;
      boxBase.Number = boxBaseLight.Number;
      boxBase.Owner = boxBaseLight.Owner.Value;
      boxBase.Ownership = OwnershipTypeConvert(boxBaseLight.Ownership.Value);
      boxBase.RealFreightCapacity = boxBaseLight.RealFreightCapacity;
      boxBase.RegRwAdmin = boxBaseLight.RegRwAdmin.Value;
      boxBase.RsType = new TariffPr.RsType { RollingStockId = boxBaseLight.RsType.RollingStockId };
      boxBase.TareWeight = boxBaseLight.TareWeight;
    }

    private static List<TariffPr.Cargo> ConvertToTariffCargoes(List<AppSr.CargoLight> cargoes)
    {
      List<TariffPr.Cargo> res = new List<TariffPr.Cargo>(cargoes.Count);
      cargoes.ForEach(p => res.Add(ConvertToTariffCargo(p)));
      return res;
    }

    /// <summary>
    /// A null entry in the cargo list stays null in the output rather than being dropped, so cargo
    /// positions stay aligned with the source list.
    /// </summary>
    private static TariffPr.Cargo ConvertToTariffCargo(AppSr.CargoLight cargo)
    {
      if (cargo == null)
        return null;

      // An absent cargo oversize is replaced by a default OversizeLight, as is done for wagons, so
      // the tariff cargo always has an Oversize object.
      AppSr.OversizeLight over = cargo.Oversize ?? new AppSr.OversizeLight();

      return new TariffPr.Cargo {
        CargoBulk = cargo.CargoBulk,
        CargoPerishable = cargo.CargoPerishable,
        CargoPreсooling = cargo.CargoPrecooling,
        DangerClass = cargo.DangerClass,
        DangerSubClass = cargo.DangerSubClass,
        DangerUnCode = cargo.DangerUnCode,
        EtsngCode = cargo.EtsngCode,
        EtsngRwAdmin = cargo.EtsngRwAdmin,
        Ett = cargo.Ett,
        GngCode = cargo.GngCode,
        Oversize = new TariffPr.Oversize {
          Bottom = over.Bottom,
          Side = over.Side,
          Top = over.Top,
          Extra = over.Extra
        },
        RealWeight = cargo.RealWeight,
        TariffClass = cargo.TariffClass,
        IsUsersTariffClass = cargo.IsUsersTariffClass,
        WeightMin = cargo.WeightMin,
        IsUsersWeightMin = cargo.IsUsersWeightMin
      };
    }

    /// <summary>
    /// The header is always converted. The comments, custom-route flag and the three legs are
    /// copied only when IsCalculated holds; otherwise they keep whatever the tariff RouteCons
    /// starts with.
    /// </summary>
    public static TariffPr.RouteCons ConvertToTariffRouteCons(AppSr.RouteConsLight route)
    {
      TariffPr.RouteCons res = new TariffPr.RouteCons(ConvertToTariffRouteHeader(route.Header));
      if (route.IsCalculated())
      {
        res.Comments = route.Comments;
        res.IsCustomRoute = route.IsCustomRoute;
        res.RouteSupply = ConvertToTariffRoute(route.RouteSupply);
        res.RouteTo = ConvertToTariffRoute(route.RouteTo);
        res.RouteBack = ConvertToTariffRoute(route.RouteBack);
      }
      return res;
    }

    /// <summary>
    /// A null leg returns null, so an absent supply or return leg stays absent. Length, trace and
    /// segments are copied only for a calculated route.
    /// </summary>
    public static TariffPr.Route ConvertToTariffRoute(AppSr.RouteLight route)
    {
      if (route == null)
        return null;

      TariffPr.Route res = new TariffPr.Route(ConvertToTariffRouteHeader(route.Header));

      if (route.IsCalculated())
      {
        res.RouteLength = route.RouteLength;
        res.RouteTariffLength = route.RouteTariffLength;
        res.RouteTrace = ConvertToTariffRouteTrace(route.RouteTrace);
        res.RwAdminsSegments = ConvertToTariffRouteSegments(route.RwAdminsSegments);
      }
      return res;
    }

    /// <summary>
    /// This is the consignment-route header. It adds the wagon-supply origin and the return
    /// destination, both optional and kept null when absent. TypeFormation and both countries are
    /// read with .Value, so they must be set.
    /// </summary>
    public static TariffPr.RouteHeaderCons ConvertToTariffRouteHeader(AppSr.RouteHeaderConsLight header)
    {
      TariffPr.RouteHeaderCons res = new TariffPr.RouteHeaderCons
      {
        TypeFormation = FormationPlanConvert(header.TypeFormation.Value),
        CountrySource = new TariffPr.Country { Code = header.CountrySource.Value },
        CountryTarget = new TariffPr.Country { Code = header.CountryTarget.Value },
        StationFrom = ConvertToTariffStation(header.StationFrom),
        StationTo = ConvertToTariffStation(header.StationTo),
        StationFromWagonsSupply = header.StationFromWagonsSupply == null ? null : ConvertToTariffStation(header.StationFromWagonsSupply),
        StationToBack = header.StationToBack == null ? null : ConvertToTariffStation(header.StationToBack)
      };
      // ViaStations may be null. In that case no via stations are added and the result keeps its
      // initial collection.
      header.ViaStations?.ForEach(p => res.ViaStations.Add(ConvertToTariffStation(p)));
      return res;
    }

    /// <summary>
    /// This does the same mapping without the two optional stations. Overload resolution picks it
    /// when the argument's declared type is RouteHeaderLight, as in ConvertToTariffRoute.
    /// </summary>
    public static TariffPr.RouteHeader ConvertToTariffRouteHeader(AppSr.RouteHeaderLight header)
    {
      TariffPr.RouteHeader res = new TariffPr.RouteHeader
      {
        TypeFormation = FormationPlanConvert(header.TypeFormation.Value),
        CountrySource = new TariffPr.Country { Code = header.CountrySource.Value },
        CountryTarget = new TariffPr.Country { Code = header.CountryTarget.Value },
        StationFrom = ConvertToTariffStation(header.StationFrom),
        StationTo = ConvertToTariffStation(header.StationTo)
      };
      header.ViaStations?.ForEach(p => res.ViaStations.Add(ConvertToTariffStation(p)));
      return res;
    }

    /// <summary>
    /// The output keeps the source order of the per-railway-administration segments.
    /// </summary>
    private static List<TariffPr.RouteSegment> ConvertToTariffRouteSegments(List<AppSr.RouteSegmentLight> segments)
    {
      List<TariffPr.RouteSegment> res = new List<TariffPr.RouteSegment>(segments.Count);
      segments.ForEach(p => res.Add(ConvertToTariffRouteSegment(p)));
      return res;
    }

    /// <summary>
    /// PostsType and TransportationKind are nullable on the light side and read with .Value, so
    /// every segment must have both set.
    /// </summary>
    private static TariffPr.RouteSegment ConvertToTariffRouteSegment(AppSr.RouteSegmentLight seg) => new TariffPr.RouteSegment {
      FirstStation = ConvertToTariffStation(seg.FirstStation),
      LastStation = ConvertToTariffStation(seg.LastStation),
      RealLength = seg.RealLength,
      TariffLength = seg.TariffLength,
      PostsType = PostsTypeConvert(seg.PostsType.Value),
      TransportationKind = TransportationKindConvert(seg.TransportationKind.Value)
    };

    /// <summary>
    /// Each trace point keeps its distance and gets a converted station, and order is preserved.
    /// </summary>
    private static List<TariffPr.RouteTrace> ConvertToTariffRouteTrace(List<AppSr.RouteTraceLight> trace)
    {
      List<TariffPr.RouteTrace> res = new List<TariffPr.RouteTrace>(trace.Count);
      trace.ForEach(p => res.Add(new TariffPr.RouteTrace
      {
        Distance = p.Distance,
        Station = ConvertToTariffStation(p.Station)
      }));
      return res;
    }

    /// <summary>
    /// Station ids stored as strings are parsed to int, and int.Parse throws FormatException on
    /// non-numeric text. Leading zeros are lost, so "004512" becomes 4512; the reverse direction
    /// pads it back with the "D6" format.
    /// </summary>
    private static TariffPr.Station ConvertToTariffStation(AppSr.StationLight station)
      => new TariffPr.Station(int.Parse(station.Id), station.RwAdminId);

    /// <summary>
    /// The base type goes through the mapping that turns 4 into Via_lines. The category is copied
    /// as is.
    /// </summary>
    private static TariffPr.Dispatch ConvertToTariffDispatch(AppSr.DispatchLight dispatch) => new TariffPr.Dispatch {
      DispatchBaseType = DispatchTypeConvert(dispatch.DispatchBaseType),
      DispatchCategory = dispatch.DispatchCategory,
      DispatchParameters = ConvertToTariffDispatchParameters(dispatch.DispatchParameters)
    };

    /// <summary>
    /// IsComeback and Speed are read with .Value. Speed uses the mapping that turns 4 into
    /// Standard.
    /// </summary>
    private static TariffPr.DispatchParameters ConvertToTariffDispatchParameters(AppSr.DispatchParametersLight parameters)
      => new TariffPr.DispatchParameters {
        IsAfterDeconcentration = parameters.IsAfterDeconcentration,
        IsComeback = DispatchComeBackConvert(parameters.IsComeback.Value),
        IsConsignorsRoute = parameters.IsConsignorsRoute,
        IsContSetWagon = parameters.IsContSetWagon,
        Speed = DispatchSpeedConvert(parameters.Speed.Value)
      };

    /// <summary>
    /// Forwarder, Recipient and Sender are nullable and read with .Value, so all three must be set.
    /// The two user-entered values are copied unchanged.
    /// </summary>
    private static TariffPr.ConsSpecialRate ConvertToTariffSpecialRate(AppSr.ConsSpecialRateLight rate)
      => new TariffPr.ConsSpecialRate {
        Forwarder = rate.Forwarder.Value,
        Recipient = rate.Recipient.Value,
        Sender = rate.Sender.Value,
        UserRatePaymentUseWagon = rate.UserRatePaymentUseWagon,
        UserCoeffEmptyWagonMileage = rate.UserCoeffEmptyWagonMileage
      };

    /// <summary>
    /// CurrencyId must be set, since it is read with .Value.
    /// </summary>
    private static TariffPr.ConsCargoEstimation ConvertToTariffCargoEstimation(AppSr.ConsCargoEstimationLight estimation)
      => new TariffPr.ConsCargoEstimation { CurrencyId = estimation.CurrencyId.Value, Value = estimation.Value };

    private static TariffPr.ConsLocomotive ConvertToTariffLocomotive(AppSr.ConsLocomotiveLight locomotive)
      => new TariffPr.ConsLocomotive { DeclaredType = DispatchLocomotiveConvert(locomotive.DeclaredType.Value) };

    /// <summary>
    /// A default coefficient set is sent as an empty array. Otherwise each code's Value is cast to
    /// uint in list order; codes 3 and 7 become {3, 7}.
    /// </summary>
    private static uint[] ConvertToTariffCoeffCons(AppSr.ConsCoeffLight coeff)
      => coeff.IsByDefault ? new uint[0] : coeff.Codes.Select(p => (uint)p.Value).ToArray();

    /// <summary>
    /// These result-side conversions cast through int, so they rely on the tariff enums and the
    /// application enums sharing numeric values.
    /// </summary>
    private static AppSr.ReasonCalculationEnum ReasonCalculationConvert(TariffPr.ReasonCalculationEnum reason) => (AppSr.ReasonCalculationEnum)(int)reason;
    private static AppSr.FormViewEnum FormViewConvert(TariffPr.FormViewEnum view) => (AppSr.FormViewEnum)(int)view;
    private static AppModel.FormationPlanEnum FormationPlanConvert(TariffPr.FormationPlanEnum plan) => (AppModel.FormationPlanEnum)(int)plan;
    private static AppModel.TransportationKindEnum TranspotationKindConvert(TariffPr.TransportationKindEnum vid) => (AppModel.TransportationKindEnum)(int)vid;
    private static AppModel.PostsTypeEnum PostsTypeConvert(TariffPr.PostsTypeEnum kind) => (AppModel.PostsTypeEnum)(int)kind;
    /// <summary>
    /// The range-checked converters return a fallback member (BASE_NOT_FOUND, NONE, None or
    /// Unknown) when the int is not a defined member. An unexpected code from the provider
    /// therefore never becomes an out-of-range enum.
    /// </summary>
    private static AppSr.NormDocEnum NormDocConvert(int normDoc) => Enum.IsDefined(typeof(AppSr.NormDocEnum), normDoc) ? (AppSr.NormDocEnum)normDoc : AppSr.NormDocEnum.BASE_NOT_FOUND;
    private static AppSr.MeasureUnitEnum MeasureUnitConverter(int unit) => Enum.IsDefined(typeof(AppSr.MeasureUnitEnum), unit) ? (AppSr.MeasureUnitEnum)unit : AppSr.MeasureUnitEnum.NONE;
    private static AppSr.SpecialRateEnum SpecialRateConverter(int rate) => Enum.IsDefined(typeof(AppSr.SpecialRateEnum), rate) ? (AppSr.SpecialRateEnum)rate : AppSr.SpecialRateEnum.None;
    private static AppSr.CoeffTypeEnum CoeffTypeConverter(int coeffType) => Enum.IsDefined(typeof(AppSr.CoeffTypeEnum), coeffType) ? (AppSr.CoeffTypeEnum)coeffType : AppSr.CoeffTypeEnum.None;
    private static AppSr.MathOperationEnum MathOperationConverter(int mathOper) => Enum.IsDefined(typeof(AppSr.MathOperationEnum), mathOper) ? (AppSr.MathOperationEnum)mathOper : AppSr.MathOperationEnum.None;
    private static AppSr.NotificationCategoryEnum NotificationCategoryConverter(int category) => Enum.IsDefined(typeof(AppSr.NotificationCategoryEnum), category) ? (AppSr.NotificationCategoryEnum)category : AppSr.NotificationCategoryEnum.Unknown;

    /// <summary>
    /// A null result maps to null.
    /// </summary>
    public static AppSr.ConsCalcResult ConvertFromTariffConsCalcResult(TariffPr.ConsCalcResult result)
    {
      if (result == null)
        return null;

      AppSr.ConsCalcResult calcResult;

      // A successful result copies the full payload. The top-level Tariff is given country id 0
      // because it is not tied to a single country, while nested costs get their own country's id.
      if (result.IsResaltOk)
      {
        // DateCreated is stamped with the local current time at conversion rather than taken from
        // the result.
        calcResult = new AppSr.ConsCalcResult {
          IsResultOk = result.IsResaltOk,
          CalculationOnDate = result.CalculationOnDate,
          DateCreated = DateTime.Now,
          SourceConsId = result.SourceConsId,
          CultureName = result.CultureName,
          CargoWeight = result.CargoWeight,
          CountryResults = ConvertFromTariffCountriesResult(result.CountryResults),
          GroupCount = result.GroupCount,
          ReasonCalculation = ReasonCalculationConvert(result.ReasonCalculation),
          Route = ConvertFromTariffRoute(result.CalculationOnDate, result.Route),
          Tariff = ConvertFromTariffCostValue(result.Tariff, 0),
          TravelTime = result.TravelTime,
          TravelTimeBack = result.TravelTimeBack,
        };
      }
      else
      {
        // A failed result keeps only the ok flag, the calculation date, the creation time and the
        // source consignment id.
        calcResult = new AppSr.ConsCalcResult {
          IsResultOk = result.IsResaltOk,
          CalculationOnDate = result.CalculationOnDate,
          DateCreated = DateTime.Now,
          SourceConsId = result.SourceConsId
        };
      }

      // Notifications are appended for both successful and failed results, so a failed calculation
      // still carries its messages.
      ConvertFromTariffCalcNotifications(calcResult, result.CalcNotifications);

      return calcResult;

    }

    /// <summary>
    /// This does nothing for a null or empty list. Otherwise each item is appended in order, and a
    /// category code outside the enum falls back to Unknown.
    /// </summary>
    static void ConvertFromTariffCalcNotifications(AppSr.ConsCalcResult calcResult, List<TariffPr.NotificationItem> items)
    {
      if (calcResult == null || items == null || items.Count == 0)
        return;

      items.ForEach(p => calcResult.CalcNotification.Notifications.Add(new AppSr.NotificationItem {
        Category = NotificationCategoryConverter(p.Category),
        MessageCode = p.MessageCode,
        MessageText = p.MessageText,
        Description = p.Description,
        Justification = p.Justification
      }));
    }

    /// <summary>
    /// Country results keep the order the provider returned them in.
    /// </summary>
    private static List<AppSr.CountryResult> ConvertFromTariffCountriesResult(List<TariffPr.CountryResult> countries)
    {
      List<AppSr.CountryResult> res = new List<AppSr.CountryResult>(countries.Count);
      countries.ForEach(p => res.Add(ConvertFromTariffCountryResult(p)));
      return res;
    }

    /// <summary>
    /// The name comes from the local country directory when that lookup returns a value. The
    /// provider's own name is used only when the lookup gives null, and the tariff cost is tagged
    /// with this country's id.
    /// </summary>
    private static AppSr.CountryResult ConvertFromTariffCountryResult(TariffPr.CountryResult countryResult)
      => new AppSr.CountryResult {
        CountryId = countryResult.CountryId,
        CountryName = App.DsApp.GetNameShortCountry(countryResult.CountryId) ?? countryResult.CountryName,
        Tariff = ConvertFromTariffCostValue(countryResult.Tariff, countryResult.CountryId),
        CountryUnits = ConvertFromTariffCountryUnits(countryResult.CountryUnits)
      };

    private static List<AppSr.CountryUnit> ConvertFromTariffCountryUnits(List<TariffPr.CountryUnit> results)
    {
      List<AppSr.CountryUnit> res = new List<AppSr.CountryUnit>(results.Count);
      results.ForEach(p => res.Add(ConvertFromTariffCountryUnit(p)));
      return res;
    }

    /// <summary>
    /// The unit's own fields are copied first, then the common log fields. After that the nested
    /// log tree is attached beneath this unit, and every node in it uses this unit's CountryId for
    /// its cost values.
    /// </summary>
    private static AppSr.CountryUnit ConvertFromTariffCountryUnit(TariffPr.CountryUnit result)
    {
      AppSr.CountryUnit res = new AppSr.CountryUnit {
        CountryId = result.CountryId,
      };
      res.CountryName = App.DsApp.GetNameShortCountry(result.CountryId) ?? result.CountryName;
      res.GroupIndex = result.GroupIndex;
      res.ReasonCalculation = ReasonCalculationConvert(result.ReasonCalculation);
      res.PostsType = PostsTypeConvert(result.PostsType);
      res.TransportationKind = TranspotationKindConvert(result.TransportationKind);
      res.NormDoc = NormDocConvert(result.NormDoc);
      res.StationFromId = result.StationFromId;
      res.StationToId = result.StationToId;
      res.RouteLength = result.RouteLength;
      res.Tariff = ConvertFromTariffCostValue(result.Tariff, result.CountryId);
      res.TravelTime = result.TravelTime;
      res.VatPercentage = result.VatPercentage;

      FillLogUnitResult(res, result);

      ConvertFromTariffCountryUnitLog(res, result.CountryId, result.Childs);

      return res;
    }

    /// <summary>
    /// The recursion is depth-first: each child is converted, its own subtree is built, and then it
    /// is added to the parent. The tree shape and sibling order therefore match the source. Childs
    /// must be non-null at every level, because foreach over null throws NullReferenceException.
    /// </summary>
    private static void ConvertFromTariffCountryUnitLog(AppSr.LogUnitResult parent, int costCountryId,
      List<TariffPr.LogUnitResult> logUnitCalc)
    {
      foreach (TariffPr.LogUnitResult logUnit in logUnitCalc)
      {
        AppSr.LogUnitResult lur = ConvertFromTariffLogUnitResult(logUnit, costCountryId);

        ConvertFromTariffCountryUnitLog(lur, costCountryId, logUnit.Childs);

        parent.Childs.Add(lur);
      }
    }

    /// <summary>
    /// Keys are exact runtime types. A subclass not listed here does not match its base entry and
    /// falls through to GetUnknownCalcLog. The base LogUnitResult type itself maps to a plain copy
    /// of the common fields.
    /// </summary>
    static readonly Dictionary<Type, Func<TariffPr.LogUnitResult, int, AppSr.LogUnitResult>>
      logUnitResultDic = new Dictionary<Type, Func<TariffPr.LogUnitResult, int, AppSr.LogUnitResult>> {
        { typeof(TariffPr.TariffResult), ConvertFromTariffResult },
        { typeof(TariffPr.TariffUnitBasic), ConvertFromTariffUnitBasic },
        { typeof(TariffPr.TariffUnitResult), ConvertFromTariffUnitResult },
        { typeof(TariffPr.CoeffUnit), ConvertFromTariffCoeffUnit },
        { typeof(TariffPr.CoeffValueUnit), ConvertFromTariffCoeffValueUnit },
        { typeof(TariffPr.LogUnitResult), ConvertFromTariffUnknownLog }
      };

    private static AppSr.LogUnitResult ConvertFromTariffLogUnitResult(TariffPr.LogUnitResult logUnit, int costCountryId)
    {
      AppSr.LogUnitResult res = null;
      // A CoeffUnit node, for example, finds ConvertFromTariffCoeffUnit. A node whose runtime type
      // is absent gets a placeholder whose comment names that type, and the caller still attaches
      // its children.
      if (logUnitResultDic.TryGetValue(logUnit.GetType(), out Func<TariffPr.LogUnitResult, int, AppSr.LogUnitResult> metod))
        res = metod.Invoke(logUnit, costCountryId);
      else
        res = GetUnknownCalcLog(logUnit);
      return res;
    }

    /// <summary>
    /// The as-cast relies on the dispatch table passing only TariffResult instances here; any other
    /// type would leave tariffResult null.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffResult(TariffPr.LogUnitResult logUnit, int costCountryId)
    {
      TariffPr.TariffResult tariffResult = logUnit as TariffPr.TariffResult;
      AppSr.TariffResult res = new AppSr.TariffResult
      {
        Measure = ConvertFromTariffMeasure(tariffResult.Measure),
        Tariff = ConvertFromTariffCostValue(tariffResult.Tariff, costCountryId),
        TariffUnit = ConvertFromTariffCostValue(tariffResult.TariffUnit, costCountryId)
      };

      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// A basic tariff unit carries a formula, name, measure and base value, with no CostValue
    /// fields to tag.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffUnitBasic(TariffPr.LogUnitResult logUnit, int costCountryId = 0)
    {
      TariffPr.TariffUnitBasic unitBasic = logUnit as TariffPr.TariffUnitBasic;
      AppSr.TariffUnitBasic res = new AppSr.TariffUnitBasic
      {
        Formula = unitBasic.Formula,
        Measure = ConvertFromTariffMeasure(unitBasic.Measure),
        Name = unitBasic.Name,
        TariffBasic = unitBasic.TariffBasic,
      };

      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// The normative-document and special-rate codes use the range-checked converters, so unknown
    /// codes become BASE_NOT_FOUND and None. All cost fields are tagged with the owning country.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffUnitResult(TariffPr.LogUnitResult logUnit, int costCountryId)
    {
      TariffPr.TariffUnitResult tariffUnitResult = logUnit as TariffPr.TariffUnitResult;
      AppSr.TariffUnitResult res = new AppSr.TariffUnitResult
      {
        Base4Calculate = NormDocConvert(tariffUnitResult.Base4Calculate),
        BasicTariff = tariffUnitResult.BasicTariff,
        Schema = tariffUnitResult.Schema,
        SchemaName = tariffUnitResult.SchemaName,
        SpecialRate = SpecialRateConverter(tariffUnitResult.SpecialRate),
        SubSchema = tariffUnitResult.SubSchema,
        Measure = ConvertFromTariffMeasure(tariffUnitResult.Measure),
        Tariff = ConvertFromTariffCostValue(tariffUnitResult.Tariff, costCountryId),
        TariffUnit = ConvertFromTariffCostValue(tariffUnitResult.TariffUnit, costCountryId),
        WagonCargoWeight = tariffUnitResult.WagonCargoWeight,
        WagonCount = tariffUnitResult.WagonCount,
        ContainerCount = tariffUnitResult.ContainerCount,
        WagonGroupID = tariffUnitResult.WagonGroupID,
        WagonWeightCalc = tariffUnitResult.WagonWeightCalc
      };

      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// All four cost values carry the country id. FillCoeffBase then sets the shared coefficient
    /// fields, including CodeTariff from the same source.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffCoeffUnit(TariffPr.LogUnitResult logUnit, int costCountryId)
    {
      TariffPr.CoeffUnit coeffUnit = logUnit as TariffPr.CoeffUnit;
      AppSr.CoeffUnit res = new AppSr.CoeffUnit
      {
        CodeTariff = coeffUnit.CodeTariff,

        OriginalValue = ConvertFromTariffCostValue(coeffUnit.OriginalValue, costCountryId),

        OriginalValueUnit = ConvertFromTariffCostValue(coeffUnit.OriginalValueUnit, costCountryId),

        Value = ConvertFromTariffCostValue(coeffUnit.Value, costCountryId),

        ValueUnit = ConvertFromTariffCostValue(coeffUnit.ValueUnit, costCountryId)
      };

      FillCoeffBase(res, coeffUnit);
      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// A value coefficient carries plain numbers (the coefficient and the sums before and after)
    /// rather than CostValue objects.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffCoeffValueUnit(TariffPr.LogUnitResult logUnit, int costCountryId = 0)
    {
      TariffPr.CoeffValueUnit coeffValueUnit = logUnit as TariffPr.CoeffValueUnit;
      AppSr.CoeffValueUnit res = new AppSr.CoeffValueUnit
      {
        CodeTariff = coeffValueUnit.CodeTariff,
        CoeffValue = coeffValueUnit.CoeffValue,
        Round = coeffValueUnit.Round,
        SumAfter = coeffValueUnit.SumAfter,
        SumBefore = coeffValueUnit.SumBefore,
      };

      FillCoeffBase(res, coeffValueUnit);
      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// This handles nodes of exactly the base type: only the comment, document link and form view
    /// are copied.
    /// </summary>
    private static AppSr.LogUnitResult ConvertFromTariffUnknownLog(TariffPr.LogUnitResult logUnit, int costCountryId = 0)
    {
      AppSr.LogUnitResult res = new AppSr.LogUnitResult();

      FillLogUnitResult(res, logUnit);

      return res;
    }

    /// <summary>
    /// Item1 and Item2 are each converted, with an undefined code becoming NONE, and the Item3 text
    /// passes through unchanged.
    /// </summary>
    private static Tuple<AppSr.MeasureUnitEnum, AppSr.MeasureUnitEnum, string> ConvertFromTariffMeasure(Tuple<int, int, string> measure)
    {
      AppSr.MeasureUnitEnum gui = MeasureUnitConverter(measure.Item1);
      AppSr.MeasureUnitEnum pay = MeasureUnitConverter(measure.Item2);
      return new Tuple<AppSr.MeasureUnitEnum, AppSr.MeasureUnitEnum, string>(gui, pay, measure.Item3);
    }

    /// <summary>
    /// An empty cost yields a default CostValue with no country. A non-empty one is rebuilt with
    /// the country id added to its currency, rounding, cost and VAT values.
    /// </summary>
    private static AppSr.CostValue ConvertFromTariffCostValue(TariffPr.CostValue cost, int costCountryId)
    {
      if (!cost.IsEmpty())
        return new AppSr.CostValue(cost.CurrencyId, costCountryId, cost.Round, cost.Cost, cost.Vat, cost.CostVat);
      else
        return new AppSr.CostValue();
    }

    /// <summary>
    /// Every log-unit converter calls this to copy the three fields that all log units share.
    /// </summary>
    private static void FillLogUnitResult(AppSr.LogUnitResult unitResult, TariffPr.LogUnitResult logUnit)
    {
      unitResult.Comment = logUnit.Comment;
      unitResult.DocumentLink = logUnit.DocumentLink;
      unitResult.FormView = FormViewConvert(logUnit.FormView);
    }

    /// <summary>
    /// Unknown coefficient type or math-operation codes fall back to None, and the measure uses the
    /// same fallback to NONE.
    /// </summary>
    private static void FillCoeffBase(AppSr.CoeffBase coeff, TariffPr.CoeffBase log)
    {
      coeff.CodeTariff = log.CodeTariff;
      coeff.CoeffType = CoeffTypeConverter(log.CoeffType);
      coeff.CurrencyRate = log.CurrencyRate;
      coeff.ExclusiveTariffCode = log.ExclusiveTariffCode;
      coeff.Formula = log.Formula;
      coeff.MathOperation = MathOperationConverter(log.MathOperation);
      coeff.Measure = ConvertFromTariffMeasure(log.Measure);
      coeff.Name = log.Name;
    }

    /// <summary>
    /// The placeholder keeps the document link and records the unexpected runtime type name in
    /// Comment, while FormView stays at its default.
    /// </summary>
    private static AppSr.LogUnitResult GetUnknownCalcLog(TariffPr.LogUnitResult logUnit)
      => new AppSr.LogUnitResult
      {
        Comment = "Unknown LogUnitResult:<" + logUnit.GetType().Name + ">",
        DocumentLink = logUnit.DocumentLink
      };

    /// <summary>
    /// A null route maps to null. Each of the three legs goes through the single-route overload,
    /// which also maps a null leg to null.
    /// </summary>
    public static AppSr.RouteConsLight ConvertFromTariffRoute(DateTime onDate, TariffPr.RouteCons route)
    {
      if (route == null)
        return null;
      
      return new AppSr.RouteConsLight(ConvertFromTariffRouteHeader(onDate, route.Header))
      {
        IsCustomRoute = route.IsCustomRoute,
        Comments = route.Comments,
        RouteSupply = ConvertFromTariffRoute(onDate, route.RouteSupply),
        RouteTo = ConvertFromTariffRoute(onDate, route.RouteTo),
        RouteBack = ConvertFromTariffRoute(onDate, route.RouteBack)
      };
    }

    /// <summary>
    /// Trace points and segments are copied only for a calculated route. In that case the source
    /// RouteTrace and RwAdminsSegments must be non-null.
    /// </summary>
    public static AppSr.RouteLight ConvertFromTariffRoute(DateTime onDate, TariffPr.Route route)
    {
      if (route == null)
        return null;

      AppSr.RouteLight res = new AppSr.RouteLight(ConvertFromTariffRouteHeader(onDate, route.Header));

      if (route.IsCalculated())
      {
        res.RouteLength = route.RouteLength;
        res.RouteTariffLength = route.RouteTariffLength;
        route.RouteTrace.ForEach(p => res.RouteTrace.Add(new AppSr.RouteTraceLight
        {
          Station = ConvertFromTariffStation(onDate, p.Station),
          Distance = p.Distance
        }));
        route.RwAdminsSegments.ForEach(p => res.RwAdminsSegments.Add(ConvertFromTariffRouteSegments(onDate, p)));
      }
      return res;
    }

    private static AppSr.RouteHeaderConsLight ConvertFromTariffRouteHeader(DateTime onDate, TariffPr.RouteHeaderCons header)
    {
      // Casting to RouteHeader selects the base overload to build the shared fields. Its result is
      // then wrapped in a consignment header together with the two optional stations.
      return new AppSr.RouteHeaderConsLight(ConvertFromTariffRouteHeader(onDate, (TariffPr.RouteHeader)header))
      {
        StationFromWagonsSupply = header.StationFromWagonsSupply == null ? null : ConvertFromTariffStation(onDate, header.StationFromWagonsSupply),
        StationToBack = header.StationToBack == null ? null : ConvertFromTariffStation(onDate, header.StationToBack)
      };
    }

    private static AppSr.RouteHeaderLight ConvertFromTariffRouteHeader(DateTime onDate, TariffPr.RouteHeader header)
    {
      // This creates a RouteHeaderConsLight but returns it as the base type. Countries become
      // pairs of short name and code; the name is null when the directory lookup finds nothing.
      // TypeFormation is converted to the application enum and then split into a localized label
      // and its numeric value.
      AppSr.RouteHeaderConsLight res = new AppSr.RouteHeaderConsLight
      {
        CountrySource = new KeyValuePair<string, int>(App.DsApp.GetNameShortCountry(header.CountrySource.Code), header.CountrySource.Code),
        CountryTarget = new KeyValuePair<string, int>(App.DsApp.GetNameShortCountry(header.CountryTarget.Code), header.CountryTarget.Code),
        StationFrom = ConvertFromTariffStation(onDate, header.StationFrom),
        StationTo = ConvertFromTariffStation(onDate, header.StationTo),
        TypeFormation = new KeyValuePair<string, int>(AppView.Localizer.GetEnumFormationPlanName(FormationPlanConvert(header.TypeFormation)), (int)FormationPlanConvert(header.TypeFormation))
      };
      // A null via-station list leaves the result's own list untouched.
      header.ViaStations?.ForEach(p => res.ViaStations.Add(ConvertFromTariffStation(onDate, p)));
      return res;
    }

    private static AppSr.StationExtLight ConvertFromTariffStation(DateTime onDate, TariffPr.Station station)
    {
      // The numeric id is zero-padded to six digits for the directory lookup, so 4512 becomes
      // "004512". This reverses the int.Parse done when converting to the tariff form.
      string id = station.Id.ToString("D6");
      LordaLia.SelmeRio.DataModel.Station dmStation = App.DsApp.GetStation(id);
      AppSr.StationExtLight res;
      if (dmStation != null)
      {
        res = new AppSr.StationExtLight(station.RwAdminId, dmStation.Road.RoadId, id, dmStation.Name)
        {
          CountryId = dmStation.Country.CountryId,
          CountryNameShort = dmStation.Country.Name,
          IsTaMember = dmStation.Country.IsTaMember,
          RwAdminNameShort = dmStation.Road.RwAdmin.NameShort,
          IsPort = dmStation.IsPort,
          IsStnExp = dmStation.IsExport
        };
      }
      else
      {
        // A station missing from the directory still yields an object, with zero road and admin
        // ids and "???" for the names and the country name, so the route can still be shown.
        res = new AppSr.StationExtLight(0, 0, id, "???")
        {
          CountryId = 0,
          CountryNameShort = "???",
          IsTaMember = false,
          RwAdminNameShort = "???",
          IsPort = false,
          IsStnExp = false
        };
      }
      return res;
    }

    /// <summary>
    /// Both enums are converted to the application type once and then used for both the localized
    /// label and the numeric value of each pair.
    /// </summary>
    private static AppSr.RouteSegmentLight ConvertFromTariffRouteSegments(DateTime onDate, TariffPr.RouteSegment segment)
    {
      AppModel.PostsTypeEnum postType = PostsTypeConvert(segment.PostsType);
      AppModel.TransportationKindEnum kind = TranspotationKindConvert(segment.TransportationKind);
      return new AppSr.RouteSegmentLight
      {
        FirstStation = ConvertFromTariffStation(onDate, segment.FirstStation),
        LastStation = ConvertFromTariffStation(onDate, segment.LastStation),
        TariffLength = segment.TariffLength,
        RealLength = segment.RealLength,
        PostsType = new KeyValuePair<string, int>(AppView.Localizer.GetEnumPostsTypeName(postType), (int)postType),
        TransportationKind = new KeyValuePair<string, int>(AppView.Localizer.GetEnumTransportationKindName(kind), (int)kind)
      };
    }

    /// <summary>
    /// A null consignment maps to null. Name and Description start empty, and CoeffCons is set from
    /// the classifier's default coefficient rather than from the provider's data.
    /// </summary>
    public static AppSr.ConsLight ConvertFromTariffConsignment(DateTime onDate, TariffPr.Consignment cons)
    {
      AppSr.ConsLight res = null;

      if (cons != null)
      {
        res = new AppSr.ConsLight {
          ConsId = cons.ConsId,
          DateCreated = cons.DateCreated,
          ModelDate = cons.ModelDate,
          Name = "",
          Description = "",
          CargoEstimation = ConvertFromTariffCargoEstimation(cons.CargoEstimation),
          Locomotive = ConvertFromTariffLocomotive(cons.Locomotive),
          SpecialRate = ConvertFromTariffSpecialRate(cons.SpecialRate),
          CoeffCons = App.DsApp.CoeffClassifier.GetDefaultCoeff().GetLightObject(),
          Dispatch = ConvertFromTariffDispatch(cons.Dispatch),
          RouteHeader = ConvertFromTariffRouteHeader(onDate, cons.RouteHeader),
          WagonsSet = new List<List<AppSr.WagonLight>>()
        };
        // The group structure is kept: each tariff wagon list becomes one inner list. A null inner
        // list throws ArgumentNullException in ConvertFromTariffWagons.
        cons.WagonsSet.ForEach(p => res.WagonsSet.Add(ConvertFromTariffWagons(p)));
      }
      return res;
    }

    /// <summary>
    /// A missing dispatch or missing parameters raises ArgumentNullException instead of producing a
    /// partial object.
    /// </summary>
    private static AppSr.DispatchLight ConvertFromTariffDispatch(TariffPr.Dispatch dispatch)
    {
      if (dispatch == null || dispatch.DispatchParameters == null)
        throw new ArgumentNullException("Dispatch", "Dispatch or DispatchParameters is null");

      return new AppSr.DispatchLight {
        DispatchBaseType = dispatch.DispatchBaseType == TariffPr.DispatchTypeEnum.Via_lines ? 4 : (int)dispatch.DispatchBaseType,
        DispatchCategory = dispatch.DispatchCategory,
        DispatchParameters = ConvertFromTariffDispatchParameters(dispatch.DispatchParameters)
      };
    }

    private static AppSr.DispatchParametersLight ConvertFromTariffDispatchParameters(TariffPr.DispatchParameters parameters)
    {
      // Standard is turned back into id 4, and that same id is used both for the localized label
      // lookup and as the pair's value.
      int speedId = parameters.Speed == TariffPr.DispatchSpeedEnum.Standard ? 4 : (int)parameters.Speed;
      return new AppSr.DispatchParametersLight {
        IsAfterDeconcentration = parameters.IsAfterDeconcentration,
        IsComeback = new KeyValuePair<string, int>(AppView.Localizer.GetEnumDispatchComeBackName((AppModel.DispatchComeBackEnum)parameters.IsComeback), (int)parameters.IsComeback),
        IsConsignorsRoute = parameters.IsConsignorsRoute,
        IsContSetWagon = parameters.IsContSetWagon,
        Speed = new KeyValuePair<string, int>(AppView.Localizer.GetEnumDispatchSpeedName((AppModel.DispatchSpeedEnum)speedId), speedId)
      };
    }

    /// <summary>
    /// A null rate yields an empty default object. Otherwise the three party ids are stored with
    /// empty labels.
    /// </summary>
    private static AppSr.ConsSpecialRateLight ConvertFromTariffSpecialRate(TariffPr.ConsSpecialRate rate)
    {
      AppSr.ConsSpecialRateLight res = new AppSr.ConsSpecialRateLight();
      if (rate != null)
      {
        res.Forwarder = new KeyValuePair<string, int>(string.Empty, rate.Forwarder);
        res.Recipient = new KeyValuePair<string, int>(string.Empty, rate.Recipient);
        res.Sender = new KeyValuePair<string, int>(string.Empty, rate.Sender);
      }
      return res;
    }

    /// <summary>
    /// A null locomotive leaves DeclaredType at its default. Otherwise it becomes a localized label
    /// paired with its numeric value.
    /// </summary>
    private static AppSr.ConsLocomotiveLight ConvertFromTariffLocomotive(TariffPr.ConsLocomotive consLocomotive)
    {
      AppSr.ConsLocomotiveLight res = new AppSr.ConsLocomotiveLight();
      if (consLocomotive != null)
        res.DeclaredType = new KeyValuePair<string, int>(AppView.Localizer.GetEnumDispatchLocomotiveName((AppModel.DispatchLocomotiveEnum)consLocomotive.DeclaredType), (int)consLocomotive.DeclaredType);
      return res;
    }

    /// <summary>
    /// The currency is stored with an empty label and the value is copied; a null estimation leaves
    /// both at their defaults.
    /// </summary>
    private static AppSr.ConsCargoEstimationLight ConvertFromTariffCargoEstimation(TariffPr.ConsCargoEstimation estimation)
    {
      AppSr.ConsCargoEstimationLight res = new AppSr.ConsCargoEstimationLight();
      if (estimation != null)
      {
        res.CurrencyId = new KeyValuePair<string, int>(string.Empty, estimation.CurrencyId);
        res.Value = estimation.Value;
      }
      return res;
    }

    /// <summary>
    /// A null list throws; an empty list yields an empty list.
    /// </summary>
    private static List<AppSr.WagonLight> ConvertFromTariffWagons(List<TariffPr.Wagon> wagons)
    {
      if (wagons == null)
        throw new ArgumentNullException("Wagons", "Wagons is null or 0");

      List<AppSr.WagonLight> res = new List<AppSr.WagonLight>(wagons.Count);
      wagons.ForEach(p => res.Add(ConvertFromTariffWagon(p)));

      return res;
    }

    private static AppSr.WagonLight ConvertFromTariffWagon(TariffPr.Wagon wagon)
    {
      // A null or empty container list becomes a new empty list. Unlike the forward direction,
      // EquipOversize and WagonOversize must both be non-null here because they are read directly.
      AppSr.WagonLight res = new AppSr.WagonLight
      {
        Axis = wagon.Axis,
        Containers = wagon.Containers == null || wagon.Containers.Count == 0 ? new List<AppSr.ContainerLight>() : ConvertFromTariffContainers(wagon.Containers),
        EquipmentWeight = wagon.EquipmentWeight,
        EscortCount = wagon.EscortCount,
        EquipOversize = new AppSr.OversizeLight {
          Bottom = wagon.EquipOversize.Bottom,
          Side = wagon.EquipOversize.Side,
          Top = wagon.EquipOversize.Top,
          Extra = wagon.EquipOversize.Extra
        },
        WagonOversize = new AppSr.OversizeLight {
          Bottom = wagon.WagonOversize.Bottom,
          Side = wagon.WagonOversize.Side,
          Top = wagon.WagonOversize.Top,
          Extra = wagon.WagonOversize.Extra
        },
        PurposeWagonUsing = new KeyValuePair<string, int>(AppView.Localizer.GetEnumPurposeWagonUsingName((AppModel.PurposeWagonUsingEnum)wagon.PurposeWagonUsing), wagon.PurposeWagonUsing),
        RealFreightCapacity = wagon.RealFreightCapacity,
        Substitution = new KeyValuePair<string, int>(AppView.Localizer.GetEnumRsReplaceName((AppModel.RsReplacesEnum)wagon.Substitution), (int)wagon.Substitution)
      };

      // The box-base fields are filled after the wagon's own fields. For a wagon, this step also
      // guarantees at least one cargo entry.
      FillBoxBase(res, wagon);

      return res;
    }

    private static List<AppSr.ContainerLight> ConvertFromTariffContainers(List<TariffPr.Container> containers)
    {
      List<AppSr.ContainerLight> res = new List<AppSr.ContainerLight>(containers.Count);
      containers.ForEach(p => res.Add(ConvertFromTariffContainer(p)));
      return res;
    }

    /// <summary>
    /// A container is built purely from its box-base fields.
    /// </summary>
    private static AppSr.ContainerLight ConvertFromTariffContainer(TariffPr.Container container)
    {
      AppSr.ContainerLight res = new AppSr.ContainerLight();
      FillBoxBase(res, container);
      return res;
    }

    /// <summary>
    /// RsType is checked first, so a missing rolling-stock type throws before any field is set.
    /// </summary>
    private static void FillBoxBase(AppSr.BoxBaseLight boxLight, TariffPr.BoxBase box)
    {
      if (box.RsType == null)
        throw new ArgumentNullException("RsType", "RsType is null");

      boxLight.Cargoes = box.Cargoes == null ? new List<AppSr.CargoLight>() : ConvertFromTariffCargoes(box.Cargoes);
      // A wagon always ends up with at least one cargo, getting one blank CargoLight when none
      // came back, while a container may stay empty. So a wagon with null Cargoes gets one blank
      // cargo, and a container with null Cargoes gets an empty list.
      if (box is TariffPr.Wagon && boxLight.Cargoes.Count == 0)
        boxLight.Cargoes.Add(new AppSr.CargoLight());
 
      boxLight.Length = box.Length;
      boxLight.Number = box.Number;
      // Owner and RegRwAdmin get empty labels; only Ownership receives a localized name.
      boxLight.Owner = new KeyValuePair<string, int>(string.Empty, box.Owner);
      boxLight.Ownership = new KeyValuePair<string, int>(AppView.Localizer.GetEnumOwnershipTypeName((AppModel.OwnershipTypeEnum)box.Ownership), (int)box.Ownership);
      boxLight.RegRwAdmin = new KeyValuePair<string, int>(string.Empty, box.RegRwAdmin);
      // IsUserModified is set to false because the rolling-stock type here comes from the provider
      // rather than from user input.
      boxLight.RsType = new AppSr.RsTypeLight() { IsUserModified = false, RollingStockId = box.RsType.RollingStockId };
      boxLight.TareWeight = box.TareWeight;
    }

    private static List<AppSr.CargoLight> ConvertFromTariffCargoes(List<TariffPr.Cargo> cargoes)
    {
      List<AppSr.CargoLight> res = new List<AppSr.CargoLight>(cargoes.Count);
      cargoes.ForEach(p => res.Add(ConvertFromTariffCargo(p)));
      return res;
    }

    /// <summary>
    /// Nullable flags become false when absent. Oversize must be non-null, since its fields are
    /// read directly.
    /// </summary>
    private static AppSr.CargoLight ConvertFromTariffCargo(TariffPr.Cargo cargo) => new AppSr.CargoLight
    {
      CargoBulk = cargo.CargoBulk.GetValueOrDefault(),
      CargoPerishable = cargo.CargoPerishable.GetValueOrDefault(),
      CargoPrecooling = cargo.CargoPreсooling.GetValueOrDefault(),
      DangerClass = cargo.DangerClass,
      DangerSubClass = cargo.DangerSubClass,
      DangerUnCode = cargo.DangerUnCode,
      EtsngCode = cargo.EtsngCode,
      EtsngRwAdmin = cargo.EtsngRwAdmin,
      Ett = cargo.Ett,
      GngCode = cargo.GngCode,
      Oversize = new AppSr.OversizeLight {
        Bottom = cargo.Oversize.Bottom,
        Side = cargo.Oversize.Side,
        Top = cargo.Oversize.Top,
        Extra = cargo.Oversize.Extra
      },
      RealWeight = cargo.RealWeight,
      TariffClass = cargo.TariffClass,
      WeightMin = cargo.WeightMin
    };
  }
}
