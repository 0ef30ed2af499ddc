namespace LordaLia.Map.GartaRa
{
    /// <summary>
    /// What the control has loaded and parsed so far; Reset clears it all before a new load.
    /// </summary>
    internal class SharpControlState
    {
        public bool CoreLoaded { get; set; }
        public bool LodLoaded { get; set; }
        public bool StartUpLoaded { get; set; }
        public bool StationIndexParserd { get; set; }
        public bool GroupSettingsParsed { get; set; }
        public bool HighlightSettingsParsed { get; set; }
        public bool ConfigParsed { get; set; }

        public void Reset()
        {
            CoreLoaded = false;
            LodLoaded = false;
            StartUpLoaded = false;
            StationIndexParserd = false;
            GroupSettingsParsed = false;
            HighlightSettingsParsed = false;
            ConfigParsed = false;
        }
    }
}
