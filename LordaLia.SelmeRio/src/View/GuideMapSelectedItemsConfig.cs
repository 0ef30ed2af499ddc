/*
 * Stores two lists of selected map guide layer items as DataContractSerializer byte arrays and
 * rebuilds them on request. Save serializes the complex list, then the simple one, and reports any
 * exception as false. RestoreComplex and RestoreSimple both go through one helper, which yields an
 * empty list when nothing was stored or the bytes cannot be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.View.Map.MapGuide;
using System.IO;
using System.Security.Cryptography;

namespace LordaLia.SelmeRio.View
{
    [DataContract]
   internal class GuideMapSelectedItemsConfig:ViewConfigBase
    {
        [DataMember]
       private byte[] _complexSelItems;
        [DataMember]
       private byte[] _simpleSelItems;
        public GuideMapSelectedItemsConfig( string cfgName )
        {
            Name = cfgName;
        }
       /// <summary>
       /// A null list stores null bytes rather than an empty array. If the simple list fails after
       /// the complex one succeeded, the complex bytes are already replaced while the simple bytes
       /// keep their previous value.
       /// </summary>
       public bool Save( List< SelectedMapGuideLayerItems > complex, List< SelectedMapGuideLayerItems > simple )
        {
            DataContractSerializer serializer = new DataContractSerializer( typeof( List< SelectedMapGuideLayerItems > ) );
            try
            {
                if ( complex == null )
                {
                    _complexSelItems = null;
                }
                else
                {
                    using ( MemoryStream ms = new MemoryStream() )
                    {
                        serializer.WriteObject( ms, complex );
                        ms.Position = 0;
                        _complexSelItems = ms.ToArray();
                    }
                }

                if ( simple == null )
                {
                    _simpleSelItems = null;
                }
                else
                {
                    using ( MemoryStream ms = new MemoryStream() )
                    {
                        serializer.WriteObject( ms, simple );
                        ms.Position = 0;
                        _simpleSelItems = ms.ToArray();
                    }
                }
            }
            catch ( Exception )
            {
                return false;
            }
            return true;
        }

       public List< SelectedMapGuideLayerItems > RestoreComplex()
       {
           return Restore( _complexSelItems );
       }
        public List< SelectedMapGuideLayerItems > RestoreSimple()
        {
            return Restore( _simpleSelItems );
        }
        /// <summary>
        /// Null input or a deserialization error both produce a new empty list, so a saved null
        /// list and a saved empty list restore alike.
        /// </summary>
        List< SelectedMapGuideLayerItems > Restore( byte[] items )
        {
            List< SelectedMapGuideLayerItems > restoreresult = new List< SelectedMapGuideLayerItems >();
            if ( items == null )
            {
                return  restoreresult;
            }
            try
            {
                using ( MemoryStream ms = new MemoryStream( items, true ) )
                {
                    var serializer = new DataContractSerializer( typeof( List< SelectedMapGuideLayerItems > ) );
                    restoreresult = (List< SelectedMapGuideLayerItems >)serializer.ReadObject( ms );
                }
            }
            catch ( Exception )
            {
            }
            return restoreresult;
        }
    }
}
