/*
 * Persists a list of map guide templates as tuples holding a display name and two
 * DataContractSerializer byte arrays, one for the complex item list and one for the simple list.
 * Save rebuilds the tuple list from scratch on each call. Restore turns each tuple back into a
 * template, substituting empty lists for missing or unreadable bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.View.Map.MapGuide;

namespace LordaLia.SelmeRio.View
{
    [DataContract]
    internal class GuideMapTemplateItemsConfig : ViewConfigBase
    {
        /// <summary>
        /// Item1 is the display name, Item2 the serialized complex items and Item3 the serialized
        /// simple items; a null byte array means that list was null when saved.
        /// </summary>
        [DataMember]
        private List< Tuple< string, byte[], byte[] > > _templates;
        public GuideMapTemplateItemsConfig( string cfgName )
        {
            Name = cfgName;
        }

        public bool Save( List< MapGuideTemplate > tempalates )
        {
            try
            {
                DataContractSerializer serializer = new DataContractSerializer( typeof( List< SelectedMapGuideLayerItems > ) );
                // The old list is dropped before the loop. On an exception, including a null
                // argument, the field keeps only the templates processed before the failure and
                // the method returns false.
                _templates = new List< Tuple< string, byte[], byte[] > >();
                foreach ( MapGuideTemplate t in tempalates )
                {
                    byte[] complex, simple;

                    if ( t.ComplexTemplateItems == null )
                    {
                        complex = null;
                    }
                    else
                    {
                        using ( MemoryStream ms = new MemoryStream() )
                        {
                            serializer.WriteObject( ms, t.ComplexTemplateItems );
                            ms.Position = 0;
                            complex = ms.ToArray();
                        }
                    }

                    if ( t.SimpleTemplateItems == null )
                    {
                        simple = null;
                    }
                    else
                    {
                        using ( MemoryStream ms = new MemoryStream() )
                        {
                            serializer.WriteObject( ms, t.SimpleTemplateItems );
                            ms.Position = 0;
                            simple = ms.ToArray();
                        }
                    }
                    _templates.Add( new Tuple< string, byte[], byte[] >( t.DisplayName, complex, simple ) );
                }
            }
            catch ( Exception )
            {
                return false;
            }
            return true;
        }

        public List< MapGuideTemplate > Restore()
        {
            List< MapGuideTemplate > templates = new List< MapGuideTemplate >();
            // With nothing saved, the result is an empty list rather than null.
            if ( _templates == null )
            {
                return templates;
            }
            foreach ( Tuple< string, byte[], byte[] > item in _templates )
            {
                var serializer = new DataContractSerializer( typeof( List< SelectedMapGuideLayerItems > ) );
                //装配
                List< SelectedMapGuideLayerItems > complexTemplateItems = new List< SelectedMapGuideLayerItems >();
                List< SelectedMapGuideLayerItems > simpleTemplateItems = new List< SelectedMapGuideLayerItems >();
                // One try covers both arrays of a template. If the complex bytes read but the
                // simple bytes throw, the template keeps its complex items with an empty simple
                // list, and a failing template is still added rather than skipped.
                try
                {
                    if ( item.Item2 != null )
                    {
                        using ( MemoryStream ms = new MemoryStream( item.Item2, true ) )
                        {
                            complexTemplateItems = (List< SelectedMapGuideLayerItems >)serializer.ReadObject( ms );
                        }
                    }
                    if ( item.Item3 != null )
                    {
                        using ( MemoryStream ms = new MemoryStream( item.Item3, true ) )
                        {
                            simpleTemplateItems = (List< SelectedMapGuideLayerItems >)serializer.ReadObject( ms );
                        }
                    }
                }
                catch ( Exception )
                {
                }
                // The display name goes last in the constructor, whereas it comes first in the
                // tuple.
                MapGuideTemplate t = new MapGuideTemplate( complexTemplateItems, simpleTemplateItems, item.Item1 );
                templates.Add( t );
            }
            return templates;
        }

    }
}
