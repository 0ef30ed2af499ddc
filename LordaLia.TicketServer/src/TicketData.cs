/*
 * Represents a signed ticket as a Content/Signature pair. Static helpers turn a TicketData, or its
 * nested TicketContent, into XML bytes and back through XmlSerializer. Start and end times are
 * excluded from the XML and travel instead as the string properties StartTimeX and EndTimeX. The
 * content also carries the ticket id, subject strings, client, product and host keys, and allowed
 * company codes, with modules and services held as plain strings.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает ответ на запрос на тикет сервера
	/// </summary>
	[Serializable]	
	public class TicketData
	{
		[Serializable]
		public class TicketContent
		{
			/// <summary>
			/// A new XmlSerializer is built on every call; the bytes are taken from the memory
			/// stream's buffer before the stream is disposed.
			/// </summary>
			public static byte[] XmlSerialize(TicketContent ticket)
			{			
				byte[] buffer;
				using(MemoryStream ms = new MemoryStream())
				{
					XmlSerializer serialezer = new XmlSerializer(typeof(TicketContent));
					serialezer.Serialize(ms, ticket);
					buffer = ms.GetBuffer();
				}
				return buffer;
			}

			/// <summary>
			/// Reverses XmlSerialize; bytes that do not hold a TicketContent document make
			/// Deserialize throw InvalidOperationException.
			/// </summary>
			public static TicketContent XmlDeserialize(byte[] data)
			{
				TicketContent ticket;
				using(MemoryStream ms = new MemoryStream(data))
				{
					XmlSerializer serialezer = new XmlSerializer(typeof(TicketContent));
					ticket = (TicketContent)serialezer.Deserialize(ms);
				}
				return ticket;
			}
			
			/// <summary>
			/// Id ткекта сервера
			/// </summary>
			public string Id { get; set; }
			
			/// <summary>
			/// Дата/время начала времени действия лицензии приложения
			/// </summary>
			[XmlIgnore]	 // задаем эти атрибуты, т.к. DateTime сериализуется некорректно
			public DateTime StartTime { get; set; }		
			
			/// <summary>
			/// Дата/время конца времени действия лицензии приложения
			/// </summary>
			[XmlIgnore]
			public DateTime EndTime { get; set; }		
			
			// Строковые представления дат для того, чтобы обеспечить корректную сериализацию		
			[XmlElement]
			public string StartTimeX {
				// Converts to UTC and formats with "u" (yyyy-MM-dd HH:mm:ssZ), so the text does
				// not depend on the machine's zone; on read, DateTime.Parse sees the trailing Z
				// and returns local time.
				get { return StartTime.ToUniversalTime().ToString("u"); }
				set { StartTime = DateTime.Parse(value); }
			}
			
			[XmlElement]
			public string EndTimeX {
				get { return EndTime.ToUniversalTime().ToString("u"); }
				set { EndTime = DateTime.Parse(value); }
			}
			
			[XmlElement]
			public string CASubject { get; set; } // Права сервера
			
			[XmlElement]
			public string CUSubject { get; set; } // Права клиентского юзера
			
			[XmlElement]
			public string ClientId { get; set; }
			
			[XmlElement]
			public string[] AllowedCompanyCodes { get; set; }
			
			[XmlElement]
			public string ProductKey { get; set; }

			[XmlElement]
			public string UserHostKey { get; set; }

			[XmlElement]
			public string Modules { get; set; }

			[XmlElement]
			public string Services { get; set; }

			public override string ToString()
			{
				StringBuilder builder = new StringBuilder();
				// Company codes are joined with a trailing space each, so codes A and B give "A B
				// "; a null array gives an empty string. The times are printed as stored, with no
				// UTC conversion.
				if (AllowedCompanyCodes != null)
					foreach (string code in AllowedCompanyCodes)
						builder.Append(code).Append(" ");
				return string.Format("Ticket: id={0}, CA='{1}', Companies='{2}', StartTime='{3}', EndTime={4}",
				                     Id, CASubject, builder.ToString(),
				                     StartTime.ToString("dd.MM.yyyy HH:mm:ss"),
				                     EndTime.ToString("dd.MM.yyyy HH:mm:ss"));
			}
		}
		
		/// <summary>
		/// Same steps as TicketContent.XmlSerialize, for the whole ticket: Content is written as a
		/// nested element and the Signature bytes as base64 text.
		/// </summary>
		public static byte[] XmlSerialize(TicketData ticket)
		{			
			byte[] buffer;
			using(MemoryStream ms = new MemoryStream())
			{
				XmlSerializer serialezer = new XmlSerializer(typeof(TicketData));
				serialezer.Serialize(ms, ticket);
				buffer = ms.GetBuffer();
			}
			return buffer;
		}

		public static TicketData XmlDeserialize(byte[] data)
		{
			TicketData ticket;
			using(MemoryStream ms = new MemoryStream(data))
			{
				XmlSerializer serialezer = new XmlSerializer(typeof(TicketData));
				ticket = (TicketData)serialezer.Deserialize(ms);
			}
			return ticket;
		}
		
		/// <summary>
		/// Содержимое тикета
		/// </summary>
		public TicketContent Content { get; set; }
		
		/// <summary>
		/// Контрольная сумма содержимого тикета
		/// </summary>
		public byte[] Signature { get; set; }
	}
}
