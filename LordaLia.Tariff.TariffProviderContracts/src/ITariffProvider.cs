using System.Collections.Generic;
using System.ServiceModel;

namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Every operation declares ArgumentException and NotImplementedException faults; clients
    /// should expect either for any call.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface ITariffProvider
    {
        /// <summary>
        /// Рассчитать маршрут
        /// </summary>
        /// <param name="onDate">Дата на которую расчитывается доставка груза</param>
        /// <param name="routeHeader">Параметры отправки для расчёта</param>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns>Рассчитанный маршрут</returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        RouteCalcResult CalculateRoute(System.DateTime onDate, RouteHeader routeHeader, string cultureName = "");

        /// <summary>
        /// Рассчитать маршрут
        /// </summary>
        /// <param name="onDate">Дата на которую расчитывается доставка груза</param>
        /// <param name="routeHeader">Параметры отправки для расчёта</param>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns>Рассчитанный маршрут</returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        RouteConsCalcResult CalculateRouteCons(System.DateTime onDate, RouteHeaderCons routeHeader, string cultureName = "");

        /// <summary>
        ///  Рассчитать маршрут
        /// </summary>
        /// <param name="onDate">Дата на которую расчитывается доставка груза</param>
        /// <param name="routeHeaders">Параметры отправки для расчёта</param>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns>Рассчитанный маршрут</returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        RouteConsListCalcResult CalculateRouteConsList(System.DateTime onDate, List<RouteHeaderCons> routeHeaders, string cultureName = "");

        /// <summary>
        /// Рассчитать отправку
        /// </summary>
        /// <param name="onDate">Дата на которую расчитывается доставка груза</param>
        /// <param name="cons">Данные для расчета</param>
        /// <param name="userRates">Кросс-курс валюты</param>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        ConsCalcResult CalculateCons(System.DateTime onDate, Consignment cons, CurrencyRate[] userRates, string cultureName = "");

        /// <summary>
        /// Рассчитать отправку
        /// </summary>
        /// <param name="onDate">Дата на которую расчитывается доставка груза</param>
        /// <param name="cons">Данные для расчета</param>
        /// <param name="route">Данные о маршруте</param>
        /// <param name="userRates">Кросс-курс валюты</param>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        ConsCalcResult CalculateConsWithRoute(System.DateTime onDate, Consignment cons, RouteCons route, CurrencyRate[] userRates, string cultureName = "");

        /// <summary>
        /// Получение кодов тарифа
        /// </summary>
        /// <param name="cultureName">Код региональных параметров</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        List<CodeTariff> GetCodeTariff(string cultureName = "");

        /// <summary>
        /// Получение количество расчетов
        /// </summary>
        /// <param name="clientID">Идентификатор КЗ</param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(System.ArgumentException))]
        [FaultContract(typeof(System.NotImplementedException))]
        int GetClientCalculationCount(string clientID);
    }
}
