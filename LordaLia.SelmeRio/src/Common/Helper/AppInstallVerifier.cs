using System.IO;

namespace LordaLia.SelmeRio.Common.Helper
{
    /// <summary>
    /// Checks at start that the installation holds the map data the program needs.
    /// </summary>
    internal static class AppInstallVerifier
    {
        public enum MapBackgroundImageEnum
        {
            /// <summary>Any installed map will do.</summary>
            AnyImage
        }

        /// <summary>
        /// True when the map data folder (Data\GartaRaData beside the program) is there; otherwise
        /// missingPath names what is missing.
        /// </summary>
        public static bool Verify(MapBackgroundImageEnum image, out string missingPath)
        {
            missingPath = Path.Combine(App.AppCnf.PathDbFiles, "GartaRaData");
            if (!Directory.Exists(missingPath)) return false;
            missingPath = string.Empty;
            return true;
        }
    }
}
