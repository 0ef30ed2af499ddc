using System.Runtime.Serialization;

namespace LordaLia.Tariff.TariffProviderContracts
{
	/// <summary>
	/// Класс RouteCons содержит информацию по консолидированному маршруту перевозки
	/// </summary>
	[DataContract]
	public class RouteCons
	{
		/// <summary>
		/// Пустой конструктор
		/// </summary>
		public RouteCons() { }

        /// <summary>
        /// Конструктор создания через Header
        /// </summary>
        /// <param name="header"></param>
        public RouteCons(RouteHeaderCons header)
        {
            // The header is stored by reference, so later changes to the passed object show up
            // here. RouteSupply, RouteTo and RouteBack stay null until set.
            this.Header = header;
        }

        /// <summary>
        /// Шапка маршрута перевозки
        /// </summary>
        [DataMember]
		public RouteHeaderCons Header { get; set; }

		/// <summary>
		/// Идентификатор того, что поезд был создан пользователем
		/// </summary>
		[DataMember]
		public bool IsCustomRoute { get; set; }

        /// <summary>
        /// Текст комментария оператора из АСОУ
        /// </summary>
        /// <remarks>
        /// Используется в гараже ЕЦП.
        /// </remarks>
        [DataMember]
        public string Comments { get; set; }
        
        /// <summary>
        /// Описывает составляемый поезд
        /// </summary>
        [DataMember]
        public Route RouteSupply { get; set; }
        
        /// <summary>
        /// Описывает составляемый поезд
        /// </summary>
        [DataMember]
        public Route RouteTo { get; set; }

        /// <summary>
        /// Описывает составляемый поезд
        /// </summary>
        [DataMember]
        public Route RouteBack { get; set; }
    }
}
