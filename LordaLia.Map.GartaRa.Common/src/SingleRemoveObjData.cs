/*
 * Names an object to remove by its id, paired with a style.
 */
namespace LordaLia.Map.GartaRa.Common
{
    public class SingleRemoveObjData
    {
        public SingleRemoveObjData(string objId, StyleData styleData)
        {
            ObjId = objId;
            StyleData = styleData;
        }

        public string ObjId { get; }
        public StyleData StyleData { get; }
    }
}
