namespace LordaLia.Update.Client
{
    /// <summary>
    /// Values of AppUpdateInfo.InstallationType, an int as on the wire (AppUpdate.InstallationType);
    /// same values as AppUpdateInfo.InstallationTypeEnum.
    /// </summary>
    public static class InstallationType
    {
        public const int Full = 0;
        public const int Patch = 1;
        public const int Copy = 2;
        public const int AdminCopy = 3;
    }
}
