/*
 * Six sealed assembly-level attributes, each holding one string that its constructor stores and a
 * read-only property returns unchanged. Each parameterless constructor chains to the string
 * constructor with String.Empty. AppInfo reads these attributes through
 * Attribute.GetCustomAttribute and returns an empty string when the assembly lacks one, so its
 * callers can't tell an absent attribute from an empty one. AttributeUsage limits each attribute
 * to assemblies, and AllowMultiple keeps its default of false, so an assembly carries at most one
 * of each.
 */
using System;

///=========================
///===  класс AssemblyCompanyEmail - Атрибут сборки. Email компаниии.
///=========================
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyCompanyEmail : System.Attribute
{
    /// <summary>
    /// Set only in the constructor; the getter returns it as given, including null.
    /// </summary>
    private string _companyEmail;

    /// <summary>
    /// Email компании-разработчика самодельной платы и/или ПО.
    /// </summary>
    /// <param name="email"></param>
    public AssemblyCompanyEmail(string email)
    {
        this._companyEmail = email;
    }

    /// <summary>
    /// Chaining means [assembly: AssemblyCompanyEmail] with no argument yields an empty string
    /// rather than null.
    /// </summary>
    public AssemblyCompanyEmail() : this(String.Empty)
    {
    }

    public string CompanyEmail
    {
        get { return _companyEmail; }
    }
}

///=========================
///===  класс AssemblyCompanyUri - Атрибут сборки. Uri (сайт) компаниии.
///=========================
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyCompanyUri : System.Attribute
{
    private string _companyUri;

    /// <summary>
    /// WEB-линк (URL) компании-разработчика.
    /// </summary>
    /// <param name="link"></param>
    public AssemblyCompanyUri(string link)
    {
        this._companyUri = link;
    }

    public AssemblyCompanyUri() : this(String.Empty)
    {
    }

    public string CompanyUri
    {
        get { return _companyUri; }
    }
}

/// <summary>
/// AppInfo.CompanyMapVersionsUri reads this attribute; like the others, it holds one string given
/// at construction and exposes it read-only.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyCompanyMapVersionsUri : System.Attribute
{
    private string _mapVersionsUri;

    /// <summary>
    /// WEB-линк (URL) на версии карт.
    /// </summary>
    /// <param name="link"></param>
    public AssemblyCompanyMapVersionsUri(string link)
    {
        _mapVersionsUri = link;
    }

    public AssemblyCompanyMapVersionsUri() : this(String.Empty)
    {
    }

    public string CompanyMapVersionsUri
    {
        get { return _mapVersionsUri; }
    }
}

///=========================
///===  класс AssemblyVersionAppData - Атрибут сборки. Версия сборки приложения.
///=========================
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyVersionAppData : System.Attribute
{
    private string _versionAppData;

    /// <summary>
    /// The string is stored as is, with no parsing; AppInfo.VersionAppData returns it, and
    /// AppInfo.ToString shows it verbatim after "ad - ".
    /// </summary>
    public AssemblyVersionAppData(string version)
    {
        this._versionAppData = version;
    }

    public AssemblyVersionAppData() : this(String.Empty)
    {
    }

    public string VersionAppData
    {
        get { return _versionAppData; }
    }
}

///=========================
///===  класс AssemblyVersionUserData - Атрибут сборки. Версия пользовательского ПО.
///=========================
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyVersionUserData : System.Attribute
{
    private string _versionUserData;

    /// <summary>
    /// AppInfo.ToString shows this value after "ud - ".
    /// </summary>
    public AssemblyVersionUserData(string version)
    {
        this._versionUserData = version;
    }

    public AssemblyVersionUserData() : this(String.Empty)
    {
    }

    public string VersionUserData
    {
        get { return _versionUserData; }
    }
}

///=========================
///===  класс AssemblyVersionMObjData - Атрибут сборки. Версия встроенного (Mini PC) ПО.
///=========================
[AttributeUsage(AttributeTargets.Assembly, Inherited = false), System.Runtime.InteropServices.ComVisible(true)]
public sealed class AssemblyVersionMObjData : System.Attribute
{
    private string _versionMObjData;

    /// <summary>
    /// AppInfo.ToString shows this value after "md - ".
    /// </summary>
    public AssemblyVersionMObjData(string version)
    {
        this._versionMObjData = version;
    }

    public AssemblyVersionMObjData() : this(String.Empty)
    {
    }

    public string VersionMObjData
    {
        get { return _versionMObjData; }
    }
}
