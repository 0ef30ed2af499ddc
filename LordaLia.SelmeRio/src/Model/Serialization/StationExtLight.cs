/*
 * Serializable station identity and an extended form that adds administration and country details.
 * A station counts as empty when its Id is null, empty or whitespace.
 */
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class StationLight
    {
        public StationLight() 
        {
        }

        /// <summary>
        /// Sets the ids and name and clears both station flags.
        /// </summary>
        public StationLight(int rwAdminId, int roadId, 
                                string id, string name)
        {
            RwAdminId = rwAdminId;
            RoadId = roadId;
            Id = id;
            Name = name;
            IsStnExp = false;
            IsPort = false;
        }

        [DataMember]
        public int RwAdminId { get; set; }

        [DataMember]
        public int RoadId { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool IsStnExp { get; set; }

        [DataMember]
        public bool IsPort { get; set; }

        public bool IsEmpty()
        {
            return string.IsNullOrWhiteSpace(this.Id);
        }

        public override string ToString()
        {
            // Example: Id "12345" and Name "abc" give "12345 abc"; an empty station prints an
            // empty string.
            if (!IsEmpty())
                return this.Id + " " + this.Name;
            return string.Empty;
        }
    }

    /// <summary>
    /// Adds the administration short name, country data and membership flag used in route segments
    /// and traces.
    /// </summary>
    [DataContract]
    public class StationExtLight : StationLight
    {
        public StationExtLight() : base() 
        {
        }

        public StationExtLight(int rwAdminId, int roadId,
                                   string id, string name) : base(rwAdminId, roadId, id, name)
        {
        }

        [DataMember]
        public string RwAdminNameShort { get; set; }

        [DataMember]
        public int CountryId { get; set; }

        [DataMember]
        public string CountryNameShort { get; set; }

        [DataMember]
        public bool IsTaMember { get; set; }
    }
}
