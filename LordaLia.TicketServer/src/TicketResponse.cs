using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает ответ на запрос на тикет сервера
	/// </summary>
	[Serializable, DataContract]
	public class TicketResponse
	{
		/// <summary>
		/// Exactly one of Id and Message is expected to be set: Id on success, Message when the
		/// request was refused.
		/// </summary>
		[DataMember]
		public string Id { get; set; }				// Id отправленного тикета = null, если Message не null

		[DataMember]
		public DateTime? StartTime { get; set; }	// Дата/время начала времени действия лицензии приложения
		
		[DataMember]
		public DateTime? EndTime { get; set; }		// Дата/время конца времени действия лицензии приложения
		
		[DataMember]
		public string Message { get; set; }			// Сообщение, если Id = null

		[DataMember]
		public byte[] Data { get; set; }			// Тикет приложения, подписанный сервером
		
		[DataMember]
		public AllowedDocumentTypes AllowedDocumentTypes { get; set; }
		
		[DataMember]
		public List<string> AllowedDocumentTypesList { get; set; } 
		
		/// <summary>
		/// Writes the object through XmlSerializer, not the DataContract serializer. Only public
		/// read/write properties are written.
		/// </summary>
		public static byte[] XmlSerialize(TicketResponse ticket)
		{			
			byte[] buffer;
			using(MemoryStream ms = new MemoryStream())
			{
				XmlSerializer serialezer = new XmlSerializer(typeof(TicketResponse));
				serialezer.Serialize(ms, ticket);
				// The bytes are read before the using block disposes the stream.
				buffer = ms.GetBuffer();
			}
			return buffer;
		}

		/// <summary>
		/// Pairs with XmlSerialize. A malformed or foreign payload makes Deserialize throw
		/// InvalidOperationException.
		/// </summary>
		public static TicketResponse XmlDeserialize(byte[] data)
		{
			TicketResponse ticket;
			using(MemoryStream ms = new MemoryStream(data))
			{
				XmlSerializer serialezer = new XmlSerializer(typeof(TicketResponse));
				ticket = (TicketResponse)serialezer.Deserialize(ms);
			}
			return ticket;
		}
	}
}
