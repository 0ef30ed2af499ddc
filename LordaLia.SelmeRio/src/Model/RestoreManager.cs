using System.Collections.Generic;
using LordaLia.SelmeRio.Common;

namespace LordaLia.SelmeRio.Model
{
    /// <summary>
    /// Collects what went wrong while saved objects were restored into the model.
    /// </summary>
    public static class RestoreManager
    {
        public static List<RestoreLogElement> RestoreLog { get; } = new List<RestoreLogElement>();
    }

    /// <summary>
    /// One restore problem: where it was (SourcePath, PropertyName), what was wrong (ErrName) and
    /// what was put in its place (CorrectionName).
    /// </summary>
    public class RestoreLogElement
    {
        /// <summary>
        /// Separates the parts of SourcePath
        /// </summary>
        public const string PathDelimiter = " / ";

        public ErrorStateEnum State { get; set; }
        public string SourcePath { get; set; } = string.Empty;
        public string PropertyName { get; set; } = string.Empty;
        public string ErrName { get; set; } = string.Empty;
        public string CorrectionName { get; set; } = string.Empty;

        public override string ToString()
        {
            return $"{SourcePath}{PathDelimiter}{PropertyName}: {ErrName}. {CorrectionName}";
        }
    }
}
