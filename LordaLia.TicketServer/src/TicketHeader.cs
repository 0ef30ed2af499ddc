using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает заголовок тикета приложения
	/// </summary>
	[DataContract]
	public class TicketHeader
	{
		[DataMember]
		public string Id { get; set; }				// Id тикета сервера
		
		[DataMember]
		public string ProductKey { get; set; }
		
		/// <summary>
		/// This is not a DataMember. It travels only through the private StartTimeX, so renaming
		/// that property breaks the wire format.
		/// </summary>
		public DateTime StartTime { get; set; }		// Дата/время начала времени действия лицензии приложения
		
		public DateTime EndTime { get; set; }		// Дата/время конца времени действия лицензии приложения
		
		[DataMember]
		public string CASubject { get; set; }	// Права сервера
		
		[DataMember]
		public string CUSubject { get; set; }	// Права клиента
		
		[DataMember]
		public string ClientId { get; set; }
		
		// Строковые представления дат для того, чтобы обеспечить корректную сериализацию		
		[DataMember]
		private string StartTimeX {
			// Sent as UTC text in the "u" format, which keeps the contract free of time zone
			// offsets.
			get { return StartTime.ToUniversalTime().ToString("u"); }
			// On the receiving side this yields local time; text that does not parse throws
			// FormatException during deserialization.
			set { StartTime = DateTime.Parse(value); }
		}
		
		[DataMember]
		private string EndTimeX {
			get { return EndTime.ToUniversalTime().ToString("u"); }
			set { EndTime = DateTime.Parse(value); }
		}

		/// <summary>
		/// Null strings print as empty, so this is safe to call on a partly filled header.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Ticket: id={0}, ProductKey={1}, CA='{2}', CU='{3}', StartTime='{4}', EndTime={5}",
			                     Id ?? string.Empty, ProductKey ?? string.Empty, 
			                     CASubject ?? string.Empty, CUSubject ?? string.Empty, 
			                     StartTime.ToString("dd.MM.yyyy HH:mm:ss"),
			                     EndTime.ToString("dd.MM.yyyy HH:mm:ss"));
		}
	}
	
}
