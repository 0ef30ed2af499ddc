/*
 * A named setting with key/value properties; ToString prints the name and then each pair on its
 * own line.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает ответ от сервера с компонентами трекита клиента
	/// </summary>
	[DataContract]
	public class UserSetting
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public KeyValuePair<string,string>[] Properties { get; set; }
		
		public override string ToString()
		{
			// Lines are key, tab, dash, value, CRLF; a null name, key or value prints as the word
			// null, and a null Properties array leaves only the name line.
			string s = string.Format("Name\t- {0}\r\n", Name ?? "null");
			
			if (Properties != null)
			{
				foreach (KeyValuePair<string,string> pair in Properties)
					s += string.Format("{0}\t- {1}\r\n", pair.Key ?? "null", pair.Value ?? "null");
			}
			
			return s;
		}

	}
}
