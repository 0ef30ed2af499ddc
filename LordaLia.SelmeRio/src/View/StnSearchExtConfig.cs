/*
 * Holds one station filter string for serialization. Save stores whatever is passed, including
 * null, and always reports success; Restore returns the stored value unchanged.
 */
using System.Runtime.Serialization;


namespace LordaLia.SelmeRio.View
{
    [DataContract]
    internal class StnSearchExtConfig : ViewConfigBase
    {
        [DataMember]
        private string _stnFilterString = string.Empty;
        public StnSearchExtConfig( string cfgName )
        {
            Name = cfgName;
        }

        public bool Save( string stnFilterString )
        {
            this._stnFilterString = stnFilterString;

            return true;
        }

        public string Restore()
        {

            return _stnFilterString;
        }
    }
}
