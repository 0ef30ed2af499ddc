namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// An owner of rolling stock (table Owner of SelmeRio.db3).
    /// </summary>
    public class OwnerElement
    {
        public OwnerElement(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
