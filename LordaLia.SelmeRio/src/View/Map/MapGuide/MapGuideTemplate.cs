/*
 * Holds a named pair of layer item lists, simple and complex, exactly as the caller passes them
 * in.
 */
using System.Collections.Generic;
using LordaLia.TicketServer;

namespace LordaLia.SelmeRio.View.Map.MapGuide
{
    public class MapGuideTemplate
    {
        public MapGuideTemplate(List<SelectedMapGuideLayerItems> complexTemplateItems, List<SelectedMapGuideLayerItems> simpleTemplateItems, string name)
        {
            SimpleTemplateItems = simpleTemplateItems;
            ComplexTemplateItems = complexTemplateItems;
            // Name is upper-cased with the invariant culture, so "Roads" becomes "ROADS", while
            // DisplayName keeps the given spelling; a null name throws NullReferenceException.
            Name = name.ToUpperInvariant();
            DisplayName = name;
        }

        public List<SelectedMapGuideLayerItems> SimpleTemplateItems { get; }
        public List<SelectedMapGuideLayerItems> ComplexTemplateItems { get; }
        public string Name { get; }
        public string DisplayName { get; }

    }
}
