namespace LordaLia.SelmeRio.View.Map
{
    /// <summary>
    /// Shows or hides the map objects of the loaded layers.
    /// </summary>
    internal interface ILayersVisibleCntrl
    {
        bool Visible { get; set; }

        void Show();

        void Hide();
    }
}
