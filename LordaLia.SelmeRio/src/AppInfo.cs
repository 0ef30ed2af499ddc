using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

using LordaLia.Update.Client;

/// <summary>
/// =============== (ver 2.1.0.4) ================
/// AppInfo - применяется для получения информации о текущем приложении
/// билиотека информации об используемом приложении (ПО)
/// 
/// Использование - AppInfo appInfo = new AppInfo(filename); Console.WriteLine(appInfo.ToString());
/// 
/// ==========================================
/// </summary>
internal class AppInfo
{
    /// <summary>
    /// Fixed contacts address returned by CompanyWebContacts; it is not read from assembly metadata
    /// like the other links.
    /// </summary>
    private const string _WebContactsUri = @"https://vendor.example/contacts";
    
    private readonly string _pathDbFiles;
    private readonly string _updateInfoFileName;

    private readonly Assembly _curAssembly;
    private readonly String _location;

    private Attribute _attr;

    private readonly Version _productPackageVersion;
    private bool _versionDateAvailable;
    private bool _versionAvailabilityChecked;
    private DateTime _versionDate;
    private String _updDescription = String.Empty;

    /// <summary>
    /// Конструктор пустой информации о приложении.
    /// </summary>
    public AppInfo(string updateInfoFileName)
    {
        // Attributes and version are read from the assembly holding this class, which need not be
        // the entry assembly of the process.
        _curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        _location = _curAssembly.Location;
        // Update package folder sits beside the assembly file, e.g. C:\App\SelmeRio.exe gives
        // C:\App\Data.
        _pathDbFiles = Path.Combine(Path.GetDirectoryName(_location), @"Data");
        _updateInfoFileName = updateInfoFileName;
    }

    /// <summary>
    /// Наименование компании-разработчика.
    /// </summary>
    public string CompanyName
    {
        get
        {
            // Each getter overwrites the shared _attr field and uses it only within that call. A
            // missing attribute yields an empty string, never null.
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyCompanyAttribute), true);
            if (_attr != null) return ((AssemblyCompanyAttribute)_attr).Company;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Описание продукта (приложения, платы, модуля, и т.п.).
    /// </summary>
    public string Comments
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyDescriptionAttribute), true);
            if (_attr != null) return ((AssemblyDescriptionAttribute)_attr).Description;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Назначение продукта (приложения, платы, модуля, и т.п.).
    /// </summary>
    public string Description
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyTitleAttribute), true);

            if (_attr != null)
            {
                return ((AssemblyTitleAttribute)_attr).Title;
            }
            else return string.Empty;
        }
    }

    /// <summary>
    /// Авторские права в отношении продукта (приложения, платы, модуля) и его исходного кода.
    /// </summary>
    public string LegalCopyright
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyCopyrightAttribute), true);
            if (_attr != null) return ((AssemblyCopyrightAttribute)_attr).Copyright;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Торговая марка компании-разработчика.
    /// </summary>
    public string LegalTrademarks
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyTrademarkAttribute), true);
            if (_attr != null) return ((AssemblyTrademarkAttribute)_attr).Trademark;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Наименование продукта (приложения, платы, модуля, и т.п.).
    /// </summary>
    public string ProductName
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyProductAttribute), true);
            if (_attr != null) return ((AssemblyProductAttribute)_attr).Product;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Версия текущей платы (модуля, подмодуля).
    /// </summary>
    public string ProductVersion
    {
        get
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }

    /// <summary>
    /// Ключ - наименование продукта (приложения, платы, модуля, подмодуля, и т.п.).
    /// </summary>
    public string ProductKey
    {
        get
        {
            return "SELMERIO";
        }
    }

    /// <summary>
    /// Последняя доступная версия пакета представляет кортеж Версия приложения и время создания пакета.
    /// Если дата создания, занесенная в пакет больше даты создания, занесенной в приложение, то дата создания должна быть обновлена.
    /// </summary>
    public Version ProductPackageVersion
    {
        get
        {
            if (_productPackageVersion != null)
            {
                return _productPackageVersion;
            }

            // The package file is read again on every call; nothing here stores the result between
            // calls.
            var updateInfo = AppUpdateInfo.GetUpdateInfo(Path.Combine(_pathDbFiles, _updateInfoFileName));
            var curVersion = new Version(ProductVersion);
            var newVersion = curVersion;
            if (updateInfo != null)
            {
                if (updateInfo.AppVersion != null && curVersion <= updateInfo.AppVersion)
                {
                    newVersion = updateInfo.AppVersion;
                }

                // Date and description are taken from any package found, even one whose version is
                // older than the assembly.
                _versionDate = updateInfo.DateCreated;
                _updDescription = updateInfo.Description;
                _versionDateAvailable = true;
            }
            // Set whether or not a package was found, so VersionInfoAvailable does not read the
            // file again after a null result.
            _versionAvailabilityChecked = true;
            return newVersion;
        }
    }

    public Boolean VersionInfoAvailable
    {
        get
        {
            // VersionDate and VersionDescription are filled only as a side effect of
            // ProductPackageVersion; read this property or that one before them.
            if (!_versionAvailabilityChecked)
                _ = ProductPackageVersion;
            return _versionDateAvailable;
        }
    }

    /// <summary>
    /// default(DateTime) until ProductPackageVersion has run and found a package.
    /// </summary>
    public DateTime VersionDate
    {
        get { return _versionDate; }
    }

    public String VersionDescription
    {
        // Empty string until a package has been read.
        get { return _updDescription; }
    }

    /// <summary>
    /// Имя файла приложения
    /// </summary>
    public string FileName
    {
        // Version resource is re-read from the file on disk on each access.
        get { return FileVersionInfo.GetVersionInfo(_location).FileName; }
    }

    /// <summary>
    /// Путь к данному файлу
    /// </summary>
    public string PathName
    {
        get { return Path.GetDirectoryName(_location); }
    }

    /// <summary>
    /// Внутреннее имя данного приложения (файла)
    /// </summary>
    public string InternalName
    {
        get { return FileVersionInfo.GetVersionInfo(_location).InternalName; }
    }

    /// <summary>
    /// Настоящее имя данного приложения (файла)
    /// </summary>
    public string OriginalFilename
    {
        get { return FileVersionInfo.GetVersionInfo(_location).OriginalFilename; }
    }

    /// <summary>
    /// Внутренний код культуры - по умолчанию используется en-US.
    /// </summary>
    public string InternalCulture
    {
        get { return "en-US"; }
    }

    /// <summary>
    /// Email компании-разработчика самодельной платы и/или ПО.
    /// </summary>
    public string CompanyEmail
    {
        get
        {
            // Custom assembly attributes; empty string when the assembly does not carry them.
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyCompanyEmail), true);
            if (_attr != null) return ((AssemblyCompanyEmail)_attr).CompanyEmail;
            else return string.Empty;
        }
    }

    /// <summary>
    /// WEB-линк (URL) компании-разработчика самодельной платы и/или ПО.
    /// </summary>
    public string CompanyUri
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyCompanyUri), true);
            if (_attr != null) return ((AssemblyCompanyUri)_attr).CompanyUri;
            else return string.Empty;
        }
    }

    /// <summary>
    /// WEB-линк (URL) на версии карт.
    /// </summary>
    public string CompanyMapVersionsUri
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyCompanyMapVersionsUri), true);
            if (_attr != null) return ((AssemblyCompanyMapVersionsUri)_attr).CompanyMapVersionsUri;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Информация об год-месяц создания версии Приложения.
    /// </summary>
    public string VersionAppData
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyVersionAppData), true);
            if (_attr != null) return ((AssemblyVersionAppData)_attr).VersionAppData;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Информация об год-месяц создания версии встроенного микроконтроллера.
    /// </summary>
    public string VersionMObjData
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyVersionMObjData), true);
            if (_attr != null) return ((AssemblyVersionMObjData)_attr).VersionMObjData;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Информация об год-месяц создания версии ПО пользователя.
    /// </summary>
    public string VersionUserData
    {
        get
        {
            _attr = Attribute.GetCustomAttribute(_curAssembly, typeof(AssemblyVersionUserData), true);
            if (_attr != null) return ((AssemblyVersionUserData)_attr).VersionUserData;
            else return string.Empty;
        }
    }

    /// <summary>
    /// Получение ссылки-линка на веб-ресурс компании Контакты.
    /// </summary>
    public string CompanyWebContacts
    {
        get
        {
            return _WebContactsUri;
        }
    }

    /// <summary>
    /// Returns the raw package data and leaves the cached version date and description unchanged.
    /// </summary>
    public AppUpdateInfo GetCurrentVersionInfo()
    {
        return AppUpdateInfo.GetUpdateInfo(Path.Combine(_pathDbFiles, _updateInfoFileName));
    }

    /// <summary>
    /// Получение информации о текущем (встроенном/внешнем) ПО (приложении).
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Reading ProductPackageVersion here also fills VersionDate and VersionDescription.
        return $"{ProductName} vers (ppv - {ProductPackageVersion}, ex - {ProductVersion}, " +
               "ad - " + VersionAppData + ", md - " + VersionMObjData + ", ud - " + VersionUserData + ")";
    }
}
