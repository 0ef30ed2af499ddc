/*
 * Data contracts for a ticket server's module tree. An AppModule holds a key, a list of service
 * names, nested sub-modules and a ModuleSetting. A ServiceModule pairs a key with a setting, and a
 * ModuleSetting is a list of string key/value pairs. The DataMember attributes sit on the private
 * fields, so the data contract serializer reads and writes the fields and ignores the properties.
 * That serializer does not run constructors, so the null-to-empty replacement done in the
 * constructors applies only to objects built in code.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace LordaLia.TicketServer
{
	/// <summary>
	/// Описывает принадлежность приложения к модулю (приложение управляющее) тикета сервера
	/// </summary>
    [DataContract]
	public class AppModule
	{
        [DataMember]
		private List<string> _availableService = null;
        [DataMember]
		private string _moduleKey = null;
        [DataMember]
		private List<AppModule> _subModules = null;
        [DataMember]
		private ModuleSetting _moduleSetting = null;

		/// <summary>
		/// Null arguments become an empty list, or a ModuleSetting built from null, which itself
		/// holds an empty parameter list; the key is stored as given, null included.
		/// </summary>
		public AppModule(string key, List<string> availableService, List<AppModule> subModules, ModuleSetting moduleSetting) 
		{
			_moduleKey = key;
			_availableService = availableService ?? new List<string>();
			_subModules = subModules ?? new List<AppModule>();
			_moduleSetting = moduleSetting ?? new ModuleSetting(null);
		}

		public List<string> AvailableService
		{
			get { return _availableService; }
            private set { _availableService = value; }
		}

		public List<AppModule> SubModules
		{
			get { return _subModules; }
            private set { _subModules = value; }
		}

		public string ModuleKey
		{
			get { return _moduleKey; }
            private set { _moduleKey = value; }
		}

		public ModuleSetting ModuleSetting
		{
			get { return _moduleSetting; }
            private set { _moduleSetting = value; }
		}
	}

	[DataContract]
	public class ServiceModule
	{
		[DataMember]
		private string _serviceKey;
		[DataMember]
		private ModuleSetting _serviceSetting;

		/// <summary>
		/// Unlike AppModule, nothing is defaulted here, so a null setting stays null.
		/// </summary>
		public ServiceModule(string key, ModuleSetting serviceSetting)
		{
			_serviceKey = key;
			_serviceSetting = serviceSetting;
		}

		public string ModuleKey
		{
			get { return _serviceKey; }
            private set { _serviceKey = value; }
		}

		public ModuleSetting ServiceSetting
		{
			get { return _serviceSetting; }
            private set { _serviceSetting = value; }
		}
	}
	
	[DataContract]
	public class ModuleSetting
	{
        [DataMember]
		private List<KeyValuePair<string, string>> _parameters = null;

		public ModuleSetting(List<KeyValuePair<string, string>> parameters)
		{
			// A non-null list is kept by reference, so later changes by the caller show up in
			// Parameters; null is replaced by an empty list.
			if (parameters != null)
				_parameters = parameters;
			else
				_parameters = new List<KeyValuePair<string, string>>();
		}

		public List<KeyValuePair<string, string>> Parameters
		{
			get { return _parameters; }
            private set { _parameters = value; }
		}		
	}
	
	[DataContract]
	public class Extension
	{
	}
}
