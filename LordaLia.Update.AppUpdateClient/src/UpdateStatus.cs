using LordaLia.Update.AppUpdateProviderContracts;

namespace LordaLia.Update.AppUpdateClient
{
    /// <summary>
    /// AppUpdatePackageV2.UpdateStatus as the client reads it: the server's UpdateState values.
    /// </summary>
    internal static class AppUpdateStatus
    {
        /// <summary>No newer version than the client's (or its downloaded one); LatestVersion describes the newest.</summary>
        public const int UpToDate = (int)UpdateState.NoNewUpdates;
        /// <summary>A newer version exists; AvailableVersion carries its description only.</summary>
        public const int NewVersion = (int)UpdateState.InfoOnlyUpdate;
        /// <summary>AvailableVersion carries the newer version with its files.</summary>
        public const int AppVersionIsEqual = (int)UpdateState.FullUpdate;
        /// <summary>The client's version is too old for any update on the server (the value UpdateState leaves out).</summary>
        public const int AppVersionIsLow = 3;
    }

    /// <summary>
    /// FileUpdatePackageV2.UpdateStatus as the client reads it: the server's UpdateState values.
    /// </summary>
    internal static class FilesUpdateStatus
    {
        /// <summary>No file newer than the client's date.</summary>
        public const int UpToDate = (int)UpdateState.NoNewUpdates;
        /// <summary>A newer file exists; FileData describes it without its data.</summary>
        public const int NewData = (int)UpdateState.InfoOnlyUpdate;
        /// <summary>FileData carries the newer file with its data.</summary>
        public const int NewVersion = (int)UpdateState.FullUpdate;
    }
}
