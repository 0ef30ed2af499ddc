using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает список поддерживаемых типов документов
	/// </summary>
	[DataContract, Flags]
	public enum AllowedDocumentTypes : int
	{
		/// <summary>
		/// These are flag values in powers of two, so they can be combined. For example,
		/// Consignment | Gu45 = 5, and None = 0 means no types are allowed.
		/// </summary>
		[EnumMember]
		None = 0,
		[EnumMember]
		Consignment = 1,
		[EnumMember]
		Fdu92 = 2,
		[EnumMember]
		Gu45 = 4,
		[EnumMember]
		Gu46 = 8,
		[EnumMember]
		InformServices = 16,
	}

	
	/// <summary>
	/// Описывает список кодов ошибок, возвращаемых сервером тикетов
	/// </summary>
	public enum TicketErrorCodeList : int
	{
		/// <summary>
		/// Codes start at 100. Each value is an error number returned by the service, so existing
		/// numbers must not change.
		/// </summary>
		OtherError = 100,
		NotFoundTicket = 101,
		WrongTicketSignature = 102,
		TwoClientsNotAllowed = 103,
		TicketTermExpired = 104,
		CompanyCodeNotAllowed = 105,
        TicketServiceInspector = 106,
	}
	
	/// <summary>
	/// Описывает сервис тикетов
	/// </summary>
	[ServiceContract(SessionMode = SessionMode.Allowed)]
	public interface ITicketServer
	{
		/// <summary>
		/// Отправка запроса на получение тикета сервера
		/// </summary>
		/// <param name="data">Тикет-запрос клиента</param>
		/// <returns>Тикет-ответ сервера</returns>
		[OperationContract]
		TicketResponse GetTicket(TicketRequest data);
		
        /// <summary>
        /// Отправка запроса на получение тикета сервера второго типа
        /// </summary>
        [OperationContract]
        TicketResponseV2 GetTicketV2(TicketRequest data, string productKey);

        /// <summary>
        /// Отправка запроса на получение тикета сервера третьего типа
        /// </summary>
        [OperationContract]
        TicketResponseV3 GetTicketV3(TicketRequest data, string productKey);

		/// <summary>
		/// Can be used to test that the service is reachable without requesting a ticket.
		/// </summary>
		[OperationContract]
		string CheckConnection(string msg);
	}
}
