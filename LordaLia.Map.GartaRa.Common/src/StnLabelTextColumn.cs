/*
 * Column-name strings for station label text, held as compile-time constants.
 */
namespace LordaLia.Map.GartaRa.Common
{
    public static class StnLabelTextColumn
    {
        public const string None = "";
        public const string Name = "name_ru";
        public const string ESR = "esr";
    }
}
