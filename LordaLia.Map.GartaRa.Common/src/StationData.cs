namespace LordaLia.Map.GartaRa.Common
{
    /// <summary>
    /// Данные для станций
    /// </summary>
    public class StationData
    {
        /// <summary>
        /// Both values are stored as given; null is not rejected.
        /// </summary>
        public StationData(string stationESR, string toolTip)
        {
            StationESR = stationESR;
            ToolTip = toolTip;
        }

        /// <summary>
        /// Private parameterless constructor leaves both properties null; it is unreachable from
        /// outside the class.
        /// </summary>
        private StationData() { }

        /// <summary>
        /// Код ЕСР Станции
        /// </summary>
        public string StationESR { get; }
        /// <summary>
        /// Подсказка к данным
        /// </summary>
        public string ToolTip { get; }
    }
}
