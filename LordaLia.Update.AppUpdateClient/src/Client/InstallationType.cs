namespace LordaLia.Update.Client
{
    /// <summary>
    /// Values of AppUpdateInfo.InstallationType, an int as on the wire (AppUpdate.InstallationType),
    /// under the names the installer uses for AppUpdateInfo.InstallationTypeEnum's values.
    /// </summary>
    public static class InstallationType
    {
        public const int Full = (int)AppUpdateInfo.InstallationTypeEnum.Full;
        public const int Patch = (int)AppUpdateInfo.InstallationTypeEnum.Patch;
        public const int Copy = (int)AppUpdateInfo.InstallationTypeEnum.Copy;
        public const int AdminCopy = (int)AppUpdateInfo.InstallationTypeEnum.FullCopy;
    }
}
