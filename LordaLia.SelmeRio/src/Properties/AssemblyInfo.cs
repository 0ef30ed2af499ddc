using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("SelmeRio")]
[assembly: AssemblyDescription("Railway tariff calculation")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("LordaLia")]
[assembly: AssemblyProduct("SelmeRio")]
[assembly: AssemblyCopyright("Copyright © LordaLia")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: NeutralResourcesLanguage("en-US")]
[assembly: InternalsVisibleTo("SelmeRio.Tests")]

// Read by AppInfo. The data versions are checked (major.minor) against DataVersion in s_DataProperty of each file.
[assembly: AssemblyCompanyEmail("info@vendor.example")]
[assembly: AssemblyCompanyUri("https://vendor.example")]
[assembly: AssemblyCompanyMapVersionsUri("https://vendor.example/maps")]
[assembly: AssemblyVersionAppData("1.0")]
[assembly: AssemblyVersionUserData("1.1")]
[assembly: AssemblyVersionMObjData("1.0")]
