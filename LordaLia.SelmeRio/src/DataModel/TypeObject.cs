namespace LordaLia.SelmeRio.DataModel
{
    /// <summary>
    /// Kind of object a user note belongs to (column ObjectTypeId of table ObjectNoteUser).
    /// </summary>
    public enum TypeObject
    {
        Station,
        MapObject,
    }
}
