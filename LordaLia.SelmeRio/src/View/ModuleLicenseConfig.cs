/*
 * Keeps each module's last license record in a list and hands the matching records back to
 * modules, pairing them by module key against the module's inner name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using LordaLia.SelmeRio.Modules;

namespace LordaLia.SelmeRio.View
{
    using KeyValueItem = KeyValuePair< string, object >;

    [DataContract]
    internal class ModuleLicenseConfig : ViewConfigBase
    {
        /// <summary>
        /// 模块许可证
        /// </summary>
        [DataMember]
        private List< TModule > _licenedTModules = new List< TModule >( 10 );
        public ModuleLicenseConfig( string cfgName )
        {
            Name = cfgName;
        }
        /// <summary>
        /// The field can be null after deserialization, because DataContractSerializer does not run
        /// field initializers, so it is recreated here before the records are copied.
        /// </summary>
        public void Save( ReadOnlyCollection< ModuleBase > modules )
        {
            if ( _licenedTModules != null )
            {
                _licenedTModules.Clear();
            }
            else
            {
                _licenedTModules = new List< TModule >( 10 );
            }
            // Null records are kept in the list; Restore skips them.
            _licenedTModules.AddRange( modules.Select( p => p.LastTModule ) );
        }
        public void Restore( ReadOnlyCollection< ModuleBase > modules )
        {
            if ( this._licenedTModules == null )
            {
                return;
            }
            foreach ( var md in modules )
            {
                var pTModule = _licenedTModules.FirstOrDefault( p => ( p != null && p.ModuleKey == md.InnerName ) );
                if ( pTModule != null )
                {
                    md.SetTModule( pTModule );
                }
            }
        }
    }
}
