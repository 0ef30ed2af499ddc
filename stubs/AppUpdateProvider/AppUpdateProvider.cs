// Stand-in for the application update server (its code is not in the repo): answers LordaLia.Update.AppUpdateProviderContracts'
// IAppUpdateProvider_V2 from what it finds in a folder:
//   Apps\<AppId>\<any name>\   one application version: AppUpdateInfo.dat and the update's files
//   Files\<group>\             a file group (e.g. CurrencyRate): its newest file, dated by its write time
//   TariffModuleInfo.xml       <TariffModuleInfo Version="..." Created="yyyy-MM-ddTHH:mm:ssZ">description</TariffModuleInfo>
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using LordaLia.Update.AppUpdateProviderContracts;
using LordaLia.Update.Client;

namespace AppUpdateProviderHost
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class AppUpdateProvider : IAppUpdateProvider_V2
    {
        /// <summary>
        /// The status the client reads as "its version is too old for any update here"; UpdateState has no name for it.
        /// </summary>
        private const int AppVersionIsLow = 3;

        private readonly string _folder;

        public AppUpdateProvider(string folder)
        {
            _folder = folder;
        }

        public AppUpdate GetVersionUpdate(ClientUpdateInfo client, bool infoOnly, Version downloadedVersion = null, string cultureName = null)
        {
            var package = GetVersionUpdateV2(client, infoOnly, downloadedVersion, cultureName);
            return package.AvailableVersion ?? package.LatestVersion;
        }

        public FileData GetFileGroupUpdate(ClientUpdateInfo client, bool infoOnly, DateTime onDate, string filesKey)
        {
            return GetFileGroupUpdateV2(client, infoOnly, onDate, filesKey).FileData;
        }

        /// <summary>
        /// The newest version the client may install (a full install, or the same major.minor as the
        /// client's) is offered, unless the client has it already or has downloaded it.
        /// </summary>
        public AppUpdatePackageV2 GetVersionUpdateV2(ClientUpdateInfo client, bool infoOnly, Version downloadedVersion = null, string cultureName = null)
        {
            var appDir = Path.Combine(_folder, "Apps", client.AppId ?? string.Empty);
            var versions = Directory.Exists(appDir) ? new DirectoryInfo(appDir).GetDirectories()
                .Select(p => Tuple.Create(p, AppUpdateInfo.GetUpdateInfo(Path.Combine(p.FullName, "AppUpdateInfo.dat"))))
                .Where(p => p.Item2 != null).OrderByDescending(p => p.Item2.AppVersion).ToList() : null;
            if (versions == null || versions.Count == 0)
                return new AppUpdatePackageV2 { UpdateStatus = (int)UpdateState.UnknowId };

            var clientVersion = client.AppVersion ?? new Version();
            var available = versions.FirstOrDefault(p => p.Item2.AppVersion > clientVersion &&
                (p.Item2.InstallationType == (int)AppUpdateInfo.InstallationTypeEnum.Full || p.Item2.InstallationType == (int)AppUpdateInfo.InstallationTypeEnum.FullCopy ||
                 (p.Item2.AppVersion.Major == clientVersion.Major && p.Item2.AppVersion.Minor == clientVersion.Minor)));

            var package = new AppUpdatePackageV2 { LatestVersion = ToAppUpdate(versions[0].Item1, versions[0].Item2, false) };
            if (available == null)
                package.UpdateStatus = versions[0].Item2.AppVersion > clientVersion ? AppVersionIsLow : (int)UpdateState.NoNewUpdates;
            else if (downloadedVersion != null && downloadedVersion >= available.Item2.AppVersion)
                package.UpdateStatus = (int)UpdateState.NoNewUpdates;
            else
            {
                package.AvailableVersion = ToAppUpdate(available.Item1, available.Item2, !infoOnly);
                package.UpdateStatus = (int)(infoOnly ? UpdateState.InfoOnlyUpdate : UpdateState.FullUpdate);
            }
            Console.WriteLine("{0:T} GetVersionUpdateV2 {1} {2} downloaded={3} infoOnly={4}: {5}", DateTime.Now, client.AppId, clientVersion, downloadedVersion, infoOnly, package.UpdateStatus);
            return package;
        }

        /// <summary>
        /// The group's newest file is sent when it is newer than the client's date (whole seconds).
        /// </summary>
        public FileUpdatePackageV2 GetFileGroupUpdateV2(ClientUpdateInfo client, bool infoOnly, DateTime onDate, string filesKey)
        {
            var dir = Path.Combine(_folder, "Files", filesKey ?? string.Empty);
            var file = Directory.Exists(dir) ? new DirectoryInfo(dir).GetFiles().OrderByDescending(p => p.LastWriteTimeUtc).FirstOrDefault() : null;
            var package = new FileUpdatePackageV2();
            if (file == null)
                package.UpdateStatus = (int)UpdateState.UnknowId;
            else
            {
                var modified = file.LastWriteTimeUtc.AddTicks(-(file.LastWriteTimeUtc.Ticks % TimeSpan.TicksPerSecond));
                if (modified <= onDate.ToUniversalTime())
                    package.UpdateStatus = (int)UpdateState.NoNewUpdates;
                else
                {
                    package.FileData = new FileData { AppId = client.AppId, FileId = filesKey, Name = file.Name, Modified = modified, Length = file.Length };
                    if (!infoOnly)
                        package.FileData.Data = File.ReadAllBytes(file.FullName);
                    package.UpdateStatus = (int)(infoOnly ? UpdateState.InfoOnlyUpdate : UpdateState.FullUpdate);
                }
            }
            Console.WriteLine("{0:T} GetFileGroupUpdateV2 {1} {2} since {3:u}: {4}", DateTime.Now, client.AppId, filesKey, onDate, package.UpdateStatus);
            return package;
        }

        public TariffModuleInfo GetTariffModuleVersionInfo(string cultureName = null)
        {
            var path = Path.Combine(_folder, "TariffModuleInfo.xml");
            if (!File.Exists(path))
                return null;
            var xe = XDocument.Load(path).Root;
            return new TariffModuleInfo
            {
                Version = new Version((string)xe.Attribute("Version")),
                VersionCreationDateUTC = DateTime.Parse((string)xe.Attribute("Created"), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal),
                VersionDescription = xe.Value
            };
        }

        /// <summary>
        /// The version's files are the folder's top-level files except its AppUpdateInfo.dat.
        /// </summary>
        private static AppUpdate ToAppUpdate(DirectoryInfo dir, AppUpdateInfo info, bool withFiles)
        {
            var files = dir.GetFiles().Where(p => !string.Equals(p.Name, "AppUpdateInfo.dat", StringComparison.OrdinalIgnoreCase)).ToList();
            return new AppUpdate
            {
                AppId = info.AppId,
                AppVersion = info.AppVersion,
                InstallationType = info.InstallationType,
                StartupFile = info.StartupFile,
                StartupFileParams = info.StartupFileParams,
                AdminRequired = info.AdminRequired,
                DateCreated = info.DateCreated,
                Description = info.Description,
                Tag = info.Tag,
                Size = files.Sum(p => p.Length),
                Files = withFiles ? files.Select(p => new FileData
                {
                    AppId = info.AppId,
                    Name = p.Name,
                    Version = info.AppVersion,
                    Modified = p.LastWriteTimeUtc,
                    Data = File.ReadAllBytes(p.FullName),
                    Length = p.Length
                }).ToArray() : new FileData[0]
            };
        }
    }
}
