namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// What the map writes beside a station: its name or its ESR code.
    /// </summary>
    public enum CaptionStyleEnum
    {
        Name,
        ESR
    }
}
