namespace LordaLia.Tariff.TariffProviderContracts
{
    /// <summary>
    /// Вид перевозок
    /// </summary>
    public enum TransportationKindEnum
    {
        /// <summary>
        /// Любое
        /// </summary>
        Auto = 0x00,

        /// <summary>
        /// Обычные
        /// </summary>
        Normal = 0x80,

        /// <summary>
        /// Транзитные
        /// </summary>
        Transit = 0x40,

        /// <summary>
        /// Экспорт
        /// </summary>
        Exports = 0x20,

        /// <summary>
        /// Импорт
        /// </summary>
        Imports = 0x10,
    };
}
