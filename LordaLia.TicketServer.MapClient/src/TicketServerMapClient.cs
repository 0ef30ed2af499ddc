using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace LordaLia.TicketServer.MapClient
{
	/// <summary>
	/// Состояния программы работы с ключем опроса.
	/// </summary>
	public enum ProgramStateEnum
	{
		/// <summary>
		/// Начальное состояние.
		/// </summary>
		Initial = 0,

		/// <summary>
		/// Штатная работа.
		/// </summary>
		NormalWork = 1,

		/// <summary>
		/// Работа только в локальной сети.
		/// </summary>
		OfflineWork = 2,

		/// <summary>
		/// Временно, локальная работа.
		/// </summary>
		TempOfflineWork = 3,
	}

	/// <summary>
	/// Поддерживаемые типы билетов.
	/// </summary>
	public enum SupportedTicketTypeEnum
	{
		TicketDataV2,
		TicketDataV3,
	}

	/// <summary>
	/// Класс клиента для получения Ticket с сервера.
	/// </summary>
	public class TicketServerMapClient: IDisposable
	{
		#region Обязательные для реализации поля
		// Guid клиента.
		private readonly Guid _guid;

        // Ключ пользователя.
        private string _userHostKey;

		// Поведение для дальнейшего использования вызывающей стороной.
		private readonly BehaviorData _ticketDataBehavior;

        // Функция получения лицензии с сервера.
        private readonly Func<RTicket> _funcGetTicket;
		#endregion
		
		#region Событие связи с сервером.
		/// <summary>
		/// Событие ответа сервера.
		/// </summary>
		public event Action<TicketServerMapClient, RTicket> TicketServerResponsed;

		/// <summary>
		/// Событие, перед началом запроса.
		/// </summary>
		public event EventHandler BeforeRequest;

		/// <summary>
		/// Запускается при получении ответа сервера.
		/// </summary>
		/// <param name="response">Ответный пакет сервера.</param>
		protected void OnTicketServerResponsed(RTicket response)
		{
			var handler = TicketServerResponsed;
			if (handler != null)
				handler(this, response);
		}

		/// <summary>
		/// Запускается перед запросом билетов с сервера.
		/// </summary>
		protected void OnBeforeRequest()
		{
			var handler = BeforeRequest;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
		#endregion

		#region Настройки поведения (константы)
		// Адрес сервиса на сервере.
		private readonly string _ticketServerUri = string.Empty;

		// Использование системного прокси-сервиса.
		private readonly bool _useDefaultWebProxy = true;

		// Интервал опроса сервера (опрашиваем только при фоновом режиме).
		private readonly TimeSpan _resyncInterval = TimeSpan.FromMinutes(1);

		// Минимальное время жизни для запрашиваемого билета (не использовать, если мало осталось).
		private readonly int _minLifetime = 1;

		// Тэг подписавшего сертификат (рекомендуется задавать).
		private readonly string _signerCertThumbprint = null;
		#endregion

		#region Рабочие поля
		// Сертификат клиента.
		private X509Certificate2 _cUCertificate = null;

		// Субъект клиента сертификата.
		private string _subject = null;

		// Ключ продукта.
		private string _productKey = null;

		// Имя продукта.
		private string _productName = null;

		// Версия продукта.
		private string _productVersion = null;

		// Сообщение.
		private string _message = null;

		// Данные последнего ответа сервера.
		private LastResponse _lastResponse = null;

		// Таймер опроса сервера (интервал).
		private Timer _timer = null;

		// Выполняется опрос сервера.
		private bool _gettingTicket = false;

		// Флаг запуска.
		private bool _started = false;

		// При уничтожении класса.
		private bool _disposed = false;

		// Объект синхронизации таймера.
		private readonly Object _lockTimerObj = new Object();

		// Объект синхронизации ожидания билета.
		private readonly Object _lockTicketObj = new Object();
		#endregion

		// Отключение конструктора по умолчанию.
		protected TicketServerMapClient()
		{
			_guid = Guid.NewGuid();
		}

		public TicketServerMapClient(SupportedTicketTypeEnum ticketType, string ticketServerUri, bool useDefaultWebProxy)
			: this()
		{
			// Задаем тип используемого билета.
			if(ticketType == SupportedTicketTypeEnum.TicketDataV2)
			{
				_ticketDataBehavior = new BehaviorData("TicketDataV2");
				_funcGetTicket = GetTicketV2Imp;
			}
			else
			{
				_ticketDataBehavior = new BehaviorData("TicketDataV3");
				_funcGetTicket = GetTicketV3Imp;
			}

			// Уникальные параметры.
			_ticketServerUri = ticketServerUri;
			_useDefaultWebProxy = useDefaultWebProxy;
		}

		/// <summary>
		/// Поведение для дальнейшего использования вызывающей стороной.
		/// </summary>
		public BehaviorData TicketDataBehavior { get { return _ticketDataBehavior; } }

        /// <summary>
        /// Установка информации о приложении.
        /// </summary>
        /// <param name="sertificate">Сертификат.</param>
        /// <param name="productName">Название продукта.</param>
        /// <param name="productVersion">Версия продукта.</param>
        /// <param name="productKey">Ключ продукта.</param>
        /// <param name="userHostKey">Ключ пользователя. Если пустая строка, то вычисляется.</param>
        /// <param name="message">Сообщение.</param>
        public void SetAppInfo(X509Certificate2 sertificate, string productName, string productVersion, string productKey, 
			string userHostKey = "", string message = "")
		{
			_cUCertificate = sertificate;
			_subject = _cUCertificate.SubjectName.Format(false);
			_productKey = productKey;
			_productName = productName;
			_productVersion = productVersion;
			_message = message;
            _userHostKey = userHostKey;
        }

        /// <summary>
        /// Установка информации о приложении.
        /// </summary>
        /// <param name="subject">Имя субъекта.</param>
        /// <param name="productName">Название продукта.</param>
        /// <param name="productVersion">Версия продукта.</param>
        /// <param name="productKey">Ключ продукта.</param>
        /// <param name="userHostKey">Ключ пользователя. Если пустая строка, то вычисляется.</param>
        /// <param name="message">Сообщение.</param>
        public void SetAppInfo(string subject, string productName, string productVersion, string productKey, 
			string userHostKey="", string message = "")
		{
			_cUCertificate = null;
			_subject = subject;
			_productKey = productKey;
			_productName = productName;
			_productVersion = productVersion;
			_message = message;
            _userHostKey = userHostKey;
        }

        /// <summary>
        /// Получение лицензии с сервера.
        /// </summary>
        /// <returns>Лицензия.</returns>
        public RTicket GetTicket()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			return _funcGetTicket();
		}

        /// <summary>
        /// Запуск опроса сервера. Опрос автоматический, по таймеру.
        /// </summary>
        /// <param name="immediatly">Запросить немедленно.</param>
        public void StartGetTickets(bool immediatly)
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			_started = true;
			SetNextStartTime(immediatly);
		}

        /// <summary>
        /// Остановка опроса сервера.
        /// </summary>
        public void StopGetTickets()
		{
			if (_disposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			lock(_lockTimerObj)
			{
				StopGetTicketsImpl();
			}
		}

		#region Implementation
		#region IDisposable Members
		/// <summary>
		/// Уничтожение таймера для опроса сервера
		/// </summary>
		public void Dispose()
		{
			lock(_lockTimerObj)
			{
				_started = false;
				_disposed = true;
				if (_timer != null)
				{
					_timer.Dispose();
				}
			}
		}
		#endregion // IDisposable Members

        /// <summary>
        /// Получение лицензии V2 с сервера.
        /// </summary>
        /// <returns>Лицензия.</returns>
        private RTicket GetTicketV2Imp()
        {
            RTicket res;

            TicketResponseV2 response = null;

			lock (_lockTicketObj)
			{
				_gettingTicket = true;
				Exception error = null;
				TicketContentV2 tContent = null;

				// 1.Получаем ответный пакет с сервера.
				try
				{
					var ep = new EndpointAddress(_ticketServerUri);
					using (ChannelFactory<ITicketServer> chanFactory = CreateChannel())
					{
						ITicketServer client = chanFactory.CreateChannel(ep);

						var request = new TicketRequest()
						{
                            ClientId = _guid.ToString(),
							CUSubject = _subject,
							ClientName = _productName,
							ClientVersion = _productVersion,
							Message = _message,
							UserHostKey = _userHostKey
						};

						OnBeforeRequest();

						response = client.GetTicketV2(request, _productKey);

						var now = DateTime.Now;
						if (!response.IsOk())
						{
							error = new CommunicationException(response.Message);
						}
                        else if(response.AppData == null)
                        {
                            error = new ArgumentNullException("Not valid TicketV2.");
                        }
                        else if(!TryGetTicketContentV2(response.AppData, false, out tContent))
                        {
                            error = new CryptographicException("Not valid TicketV2 signature.");
                        }
                        else if(tContent.Header.ProductKey != _productKey ||
                            tContent.Header.UserHostKey != request.UserHostKey)
                        {
                            error = new ArgumentException("This is someone else's TicketV2.");
                        }
                        else if(now.AddMinutes(_minLifetime) > tContent.Header.EndTime)
                        {
                            error =
                                new ArgumentException(
                                    "Received TicketV2 is expired.");
                        }

						chanFactory.Close();
					}
				}
				catch (Exception e)
				{
					error = e;
				}

				if (error == null)
				{
					// Все нормально, сервер отрабатывает.
					_lastResponse = new LastResponse
					{
						IsOk = true,
                        StartTime = tContent.Header.StartTime,
                        EndTime = tContent.Header.EndTime
					};

					_ticketDataBehavior.TicketData = response.ServiceData;
					res = new RTicket(true, (TicketAppModuleContentV2)tContent) {State = ProgramStateEnum.NormalWork};
				}
				else
				{

					if (response != null)
					{
						// Ошибка на сервере.
						_lastResponse = new LastResponse
						{
							IsOk = false,
						};

						_ticketDataBehavior.TicketData = null;
					}
					else
					{
						// Нет связи c сервером.
						_lastResponse = null;
						response = new TicketResponseV2 { Message = error.Message };
					}

					res = new RTicket(false, (TicketAppModuleContentV2)null)
					{
						Error = error,
						State = _lastResponse == null ? ProgramStateEnum.TempOfflineWork : ProgramStateEnum.OfflineWork
					};
				}
				_gettingTicket = false;
			}

			if (_started)
			{
				OnTicketServerResponsed(res);
			}

            return res;
        }

        /// <summary>
        /// Получение лицензии V3 с сервера.
        /// </summary>
        /// <returns>Лицензия.</returns>
        private RTicket GetTicketV3Imp()
        {
            RTicket res;

            TicketResponseV3 response = null;

            lock (_lockTicketObj)
            {
                _gettingTicket = true;
                Exception error = null;
                TicketContentV3 tContent = null;

                // 1.Получаем ответный пакет с сервера.
                try
                {
                    var ep = new EndpointAddress(_ticketServerUri);
                    using (ChannelFactory<ITicketServer> chanFactory = CreateChannel())
                    {
                        ITicketServer client = chanFactory.CreateChannel(ep);

                        var request = new TicketRequest()
                        {
                            ClientId = _guid.ToString(),
                            CUSubject = _subject,
                            ClientName = _productName,
                            ClientVersion = _productVersion,
                            Message = _message,
                            UserHostKey = _userHostKey
                        };

						OnBeforeRequest();

						response = client.GetTicketV3(request, _productKey);

						var now = DateTime.Now;
						if (!response.IsOk())
						{
							error = new CommunicationException(response.Message);
						}
                        else if(response.AppData == null)
                        {
                            error = new ArgumentNullException("Not valid TicketV3.");
                        }
                        else if(!TryGetTicketContentV3(response.AppData, false,
                            out tContent))
                        {
                            error = new CryptographicException("Not valid TicketV3 signature.");
                        }
                        else if(tContent.Header.ProductKey !=
                            _productKey || tContent.Header.UserHostKey
                            != request.UserHostKey)
                        {
                            error =
                                new ArgumentException("This is someone else's TicketV3.");
                        }
                        else if(now.AddMinutes(_minLifetime) >
                            tContent.Header.EndTime)
                        {
                            error =
                                new ArgumentException(
                                    "Received TicketV3 is expired.");
                        }

						chanFactory.Close();
					}
				}
				catch (Exception e)
				{
					error = e;
				}

				if (error == null)
				{
					// Все нормально, сервер отрабатывает.
					_lastResponse = new LastResponse
					{
						IsOk = true,
						StartTime = tContent.Header.StartTime,
						EndTime = tContent.Header.EndTime
					};

					_ticketDataBehavior.TicketData = response.ServiceData;
					res = new RTicket(true, tContent) { State = ProgramStateEnum.NormalWork };
				}
				else
				{

					if (response != null)
					{
						// Ошибка на сервере.
						_lastResponse = new LastResponse
						{
							IsOk = false,
						};

						_ticketDataBehavior.TicketData = null;
					}
					else
					{
						// Нет связи c сервером.
						_lastResponse = null;
						response = new TicketResponseV3 { Message = error.Message };
					}

					res = new RTicket(false, (TicketContentV3)null)
					{
						Error = error,
						State = _lastResponse == null ? ProgramStateEnum.TempOfflineWork : ProgramStateEnum.OfflineWork
					};
				}
				_gettingTicket = false;
			}

			if (_started)
			{
				OnTicketServerResponsed(res);
			}

			return res;
        }

        /// <summary>
        /// Пытается получить содержимое билета V2.
        /// </summary>
        /// <param name="tData">Письмо с сервера.</param>
        /// <param name="isCertValidate">Выполнять проверку (Trust + Revoke).</param>
        /// <param name="content">Содержимое билета или null.</param>
        /// <returns>True - допустимое письмо с содержимым.</returns>
        private bool TryGetTicketContentV2(TicketDataV2 tData, bool isCertValidate, out TicketContentV2 content)
        {
            content = null;
            try
            {
                // Неподдерживаемая опция данных.
                if (tData.Options[0] != 2)
                {
                    return false;
                }

                // Формирование пакета подписи.
                var package = new SignedCms();
                package.Decode(tData.Data);

                // Проверка цифровой подписи.
                package.CheckSignature(!isCertValidate);

                if (!string.IsNullOrEmpty(_signerCertThumbprint) &&
                   package.Certificates.Find(X509FindType.FindByThumbprint, _signerCertThumbprint, false).Count == 0)
                {
                    // Не найден сертификат.
                    return false;
                }

                using (var stream = new MemoryStream(package.ContentInfo.Content))
                {
                    var serializer = new DataContractSerializer(typeof(TicketContentV2));

                    content = (TicketContentV2)serializer.ReadObject(stream);
                }
                return true;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Пытается получить содержимое билета V3.
        /// </summary>
        /// <param name="tData">Письмо с сервера.</param>
        /// <param name="isCertValidate">Выполнять проверку (Trust + Revoke).</param>
        /// <param name="content">Содержимое билета или null.</param>
        /// <returns>True - допустимое письмо с содержимым.</returns>
        private bool TryGetTicketContentV3(TicketDataV3 tData, bool isCertValidate, out TicketContentV3 content)
        {
            content = null;

            try
            {
                // Формирование пакета подписи.
                var package = new SignedCms();
                package.Decode(tData.Data);

                // Проверка цифровой подписи.
                package.CheckSignature(!isCertValidate);

                if (string.IsNullOrEmpty(_signerCertThumbprint) ||
                    package.Certificates.Find(X509FindType.FindByThumbprint, _signerCertThumbprint, false).Count != 0)
                {
                    if (tData.DataType == "D")
                    {
                        using (var stream = new MemoryStream(package.ContentInfo.Content))
                        {
                            var serializer = new DataContractSerializer(typeof(TicketContentV3));

                            content = (TicketContentV3)serializer.ReadObject(stream);
                        }
                        return true;
                    }
                    else if (tData.DataType == "J")
                    {
                        using (var stream = new MemoryStream(package.ContentInfo.Content))
                        {
                            var serializer = new DataContractJsonSerializer(typeof(TicketContentV3));

                            content = (TicketContentV3)serializer.ReadObject(stream);
                        }
                        return true;
                    }
                }
            }
            catch
            {
            }

            // Не найден сертификат или неизвестный тип данных.
            return false;
        }
        
        /// <summary>
		/// Остановка опроса сервера. Без синхронизации.
		/// </summary>
		private void StopGetTicketsImpl()
		{
			_started = false;
			if (_timer != null)
			{
				_timer.Change(Timeout.Infinite, Timeout.Infinite);
			}
		}
        #endregion // Implementation

        #region Implementation private members

        /// <summary>
        /// Устанавливает время следующего опроса службы.
        /// </summary>
        /// <param name="immediatly">Выполнить опрос немедленно</param>
        private void SetNextStartTime(bool immediatly)
		{
			lock (_lockTimerObj)
			{
				if (_disposed)
				{
					return;
				}
				// Создание таймера по требованию (при запуске).
				if (_timer == null)
				{
					_timer = new Timer(
						OnTimerTick,
						null,
						Timeout.Infinite,
						Timeout.Infinite
						);
				}
				// Таймер отключен.
				if (!_started)
				{
					_timer.Change(Timeout.Infinite, Timeout.Infinite);
					return;
				}
				// Немедленно.
				if (immediatly)
				{
					_timer.Change(0, Timeout.Infinite);
					return;
				}
				// Первый старт.
				if (_lastResponse == null)
				{
					_timer.Change(_resyncInterval, _resyncInterval);
					return;
				}
				if (_lastResponse.IsOk)
				{
					// Жизнь билета в минутах.
					var ticketLifetime = _lastResponse.EndTime - _lastResponse.StartTime;
					// Опрос сервера за 25% да 10 минут до конца жизни билета.
					var minutesBefore = ticketLifetime.TotalMinutes * 0.25;
					// Максимум, за 10 мнут.
					if (minutesBefore > 10)
					{
						minutesBefore = 10;
					}
					// Минимум, за время опроса.
					if (minutesBefore < _resyncInterval.Minutes)
					{
						minutesBefore = _resyncInterval.Minutes;
					}

					var start = TimeSpan.FromMinutes(ticketLifetime.TotalMinutes - minutesBefore);

					_timer.Change(start, start);
				}
				else
				{
					// Лицензию больше получить невозможно, считаем, что все, что не ОК не имеет смысла нести на сервер.
					StopGetTicketsImpl();
					return;
				}
			}
		}

		/// <summary>
		/// Таймер опроса сервера.
		/// </summary>
		/// <param name="state">Состояние.</param>
		private void OnTimerTick(object state)
		{
			if (_gettingTicket)
			{
				return;
			}
			_funcGetTicket();
			SetNextStartTime(false);
		}

		/// <summary>
		/// Создание канала взаимодействия с сервером.
		/// </summary>
		/// <returns>Канал взаимодействия с сервером.</returns>
		private ChannelFactory<ITicketServer> CreateChannel()
		{
			var binding = new WSHttpBinding(new Uri(_ticketServerUri).Scheme == Uri.UriSchemeHttps ? SecurityMode.Transport : SecurityMode.None) // plain http: a loopback stand-in
			{
				CloseTimeout = TimeSpan.FromMinutes(10),
				OpenTimeout = TimeSpan.FromMinutes(10),
				ReceiveTimeout = TimeSpan.FromMinutes(10),
				SendTimeout = TimeSpan.FromMinutes(10),
				TransactionFlow = false,
				HostNameComparisonMode = HostNameComparisonMode.StrongWildcard,
				MaxBufferPoolSize = 524288,
				MaxReceivedMessageSize = 524288,
				MessageEncoding = WSMessageEncoding.Text,
				TextEncoding = Encoding.UTF8,
				UseDefaultWebProxy = _useDefaultWebProxy,
				ReaderQuotas = new XmlDictionaryReaderQuotas
				{
					MaxDepth = 64,
					MaxStringContentLength = 1024 * 1024 - 1,
					MaxArrayLength = 1024 * 512,
					MaxBytesPerRead = 4096,
					MaxNameTableCharCount = 16384
				}
			};

			ChannelFactory<ITicketServer> chanFactory;
			if (_cUCertificate == null)
			{
				binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
				chanFactory = new ChannelFactory<ITicketServer>(binding);
			}
			else
			{
				binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Certificate;
				chanFactory = new ChannelFactory<ITicketServer>(binding);

				// Проверка сертификата сервера по цепочке доверия, без проверки отзыва.
				ClientCredentials clientCredentials = chanFactory.Endpoint.Behaviors.Find<ClientCredentials>();
				clientCredentials.ServiceCertificate.Authentication.CertificateValidationMode = X509CertificateValidationMode.ChainTrust;
				clientCredentials.ServiceCertificate.Authentication.RevocationMode = X509RevocationMode.NoCheck;

				// Задание сертификата клиента для межсерверного подтверждения.
				clientCredentials.ClientCertificate.Certificate = _cUCertificate;
			}
			return chanFactory;
		}
		#endregion // Implementation private members

		#region Последний полученный билет.
		private class LastResponse
		{
			/// <summary>
			/// Начало работы билета.
			/// </summary>
			public DateTime StartTime;

			/// <summary>
			/// Окончание работы билета.
			/// </summary>
			public DateTime EndTime;

			/// <summary>
			/// Положительный ответ сервера.
			/// </summary>
			public bool IsOk = false;
		}
		#endregion
	}
}
