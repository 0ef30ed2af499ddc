namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// How the map colours the railway lines: all in one colour, or by railway, line type,
    /// traction or gauge width.
    /// </summary>
    public enum JunctionStyleEnum
    {
        WholeNet,
        ByRoad,
        ByType,
        ByTraction,
        ByWidth
    }
}
