using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    /// <summary>
    /// A map-guide layer as saved in the view configuration: whether it is on and which of its
    /// objects are chosen (null: none, empty: all).
    /// </summary>
    [DataContract]
    public class SelectedMapGuideLayerItems
    {
        public SelectedMapGuideLayerItems(string id, bool selected)
        {
            Id = id;
            Selected = selected;
        }

        [DataMember]
        public string Id { get; private set; }

        [DataMember]
        public bool Selected { get; private set; }

        [DataMember]
        public List<SelectedMapGuideObjItems> SelectedObjItems { get; set; }
    }

    /// <summary>
    /// A chosen map object of a saved map-guide layer.
    /// </summary>
    [DataContract]
    public class SelectedMapGuideObjItems
    {
        public SelectedMapGuideObjItems(long id)
        {
            Id = id;
        }

        [DataMember]
        public long Id { get; private set; }
    }
}
