using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает запрос на получение тикета сервера из тикета/ключа клиента
	/// </summary>
	[DataContract]
	public class TicketRequest
	{
		[DataMember]
		public string ClientName { get; set; }		// определяет имя клиента в сетевом окружении
		
		[DataMember]
		public string ClientId { get; set; }		// определяет уникальный идентификатор клиента
		
		[DataMember]
		public string Message { get; set; }		// сообщение
		
		[DataMember]
		public string UserHostKey { get; set; }		// уникалный ключ пользователя
		
		/// <summary>
		/// Sent to the server as is; it also appears as CUSubject in the signed ticket headers and
		/// content.
		/// </summary>
		[DataMember]
		public string CUSubject { get; set; } // Права клиентского юзера
		
		[DataMember]
		public string ClientVersion { get; set; }	// версия клиентского приложения
	}
}
