/*
 * Serializable route segment: its first and last stations, real and tariff lengths, and two
 * text/id pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace LordaLia.SelmeRio.Model.Serialization
{
    [DataContract]
    public class RouteSegmentLight 
    {
        [DataMember]
        public StationExtLight FirstStation { get; set; }

        [DataMember]
        public StationExtLight LastStation { get; set; }

        [DataMember]
        public Int32 RealLength { get; set; }

        [DataMember]
        public Int32 TariffLength { get; set; }

        //Вид пути
        [DataMember]
        public KeyValuePair<string, int> PostsType { get; set; }

        //Тип сообщения
        [DataMember]
        public KeyValuePair<string, int> TransportationKind { get; set; }

        /// <summary>
        /// Requires FirstStation to be set. Example: short name "ab" and admin id 7 give "[ab,
        /// 07]".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}, {1:D2}]", this.FirstStation.RwAdminNameShort, this.FirstStation.RwAdminId);
        }
    }
}
