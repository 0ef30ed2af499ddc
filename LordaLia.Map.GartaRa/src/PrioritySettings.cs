/*
 * Immutable pairing of a draw priority with a static key string, both fixed at construction.
 */
namespace LordaLia.Map.GartaRa
{
    internal class PrioritySettings
    {
        public PrioritySettings(int prior, string staticKey)
        {
            DrawPriority = prior;
            StaticKey = staticKey;
        }
        public int DrawPriority { get; }
        public string StaticKey { get; }
    }
}
