namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// A grid row with a staged check mark (applied later to Selected).
    /// </summary>
    public interface IDgvSelectedTmp
    {
        bool SelectedTmp { get; set; }
    }
}
