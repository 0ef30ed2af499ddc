/*
 * Wraps a StationExtLight so that the map view never holds a null station: both constructors and
 * the Stn setter substitute a new empty instance for null.
 */
using LordaLia.SelmeRio.Model;
using LordaLia.SelmeRio.Model.Serialization;

namespace LordaLia.SelmeRio.View.Map
{
    internal class MapStation
    {
        #region Private Fields
        /// <summary>
        /// 은닉 구현
        /// </summary>
        private StationExtLight _stn;
        #endregion

        #region Public
        
        public MapStation()
        {
            _stn = new StationExtLight();
        }

        public MapStation(StationExtLight station)
        {
            _stn = station ?? new StationExtLight();
        }
        
        //--------------------------------------------------
        public StationExtLight Stn
        {
            get { return _stn; }
            // A value whose Id equals the current station's Id is ignored and the existing
            // instance is kept; only a different Id replaces it.
            set
            {
                //NULL 지정불가
                if(value == null)
                {
                    _stn =new StationExtLight();
                    return;
                }

                //동일 스테이션이면 교체하지 않는다
                if (_stn == null || _stn.Id != value.Id )
                {
                    _stn = value;
                }
            }
        }
        #endregion



        
    }
}
