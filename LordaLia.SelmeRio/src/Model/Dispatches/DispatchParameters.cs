/*
 * Holds the user-selectable settings of a dispatch (speed, routing, return mode, rolling-stock
 * filter and several flags) and raises PropertyChanged when one of them actually changes. It
 * converts to and from DispatchParametersLight, the serialized form. GetLightObject pairs each
 * enum's localized name with its integer value. The restoring constructor reads the integers back,
 * replaces undefined ones with a fallback and adds a warning to RestoreManager.RestoreLog for each
 * replacement.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;

using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.DataModel;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.Dispatches
{
    public class DispatchParameters : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Setters call this only when the new value differs, so assigning the current value raises
        /// no event.
        /// </summary>
        private void OnNotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        #region #---Свойства---#

        /// <summary>
        /// These initializers are the defaults for instances built with the parameterless
        /// constructor.
        /// </summary>
        private DispatchSpeedEnum _speed = DispatchSpeedEnum.Freight;
        public DispatchSpeedEnum Speed
        {
            get { return _speed; }
            set
            {
                if (_speed != value)
                {
                    _speed = value;
                    OnNotifyPropertyChanged("Speed");
                }
            }
        }

        private bool _isConsignorsRoute;
        public bool IsConsignorsRoute
        {
            get { return _isConsignorsRoute; }
            set
            {
                if (_isConsignorsRoute != value)
                {
                    _isConsignorsRoute = value;
                    OnNotifyPropertyChanged("IsConsignorsRoute");
                }
            }
        }

        private bool _isAfterDeconcentration;
        public bool IsAfterDeconcentration
        {
            get { return _isAfterDeconcentration; }
            set
            {
                if (_isAfterDeconcentration != value)
                {
                    _isAfterDeconcentration = value;
                    OnNotifyPropertyChanged("IsAfterDeconcentration");
                }
            }
        }

        private bool _isGroupedDispatch;
        public bool IsGroupedDispatch
        {
            get { return _isGroupedDispatch; }
            set
            {
                if (_isGroupedDispatch != value)
                {
                    _isGroupedDispatch = value;
                    OnNotifyPropertyChanged("IsGroupedDispatch");
                }
            }
        }

        private DispatchComeBackEnum _isComeback = DispatchComeBackEnum.None;
        public DispatchComeBackEnum IsComeback
        {
            get { return _isComeback; }
            set
            {
                if (_isComeback != value)
                {
                    _isComeback = value;
                    OnNotifyPropertyChanged("IsComeback");
                }
            }
        }

        private bool _isContSetWagon;
        public bool IsContSetWagon
        {
            get { return _isContSetWagon; }
            set
            {
                if (_isContSetWagon != value)
                {
                    _isContSetWagon = value;
                    OnNotifyPropertyChanged("IsContSetWagon");
                }
            }
        }


        private BoxTypeEnum _rsTypeFiltered = BoxTypeEnum.Wagon;
        public BoxTypeEnum RsTypeFiltered
        {
            get { return _rsTypeFiltered; }
            set
            {
                if (_rsTypeFiltered != value)
                {
                    _rsTypeFiltered = value;
                    OnNotifyPropertyChanged("RsTypeFiltered");
                }
            }
        }
        #endregion #---Свойства---#


        public DispatchParameters()
        {
        }

        /// <summary>
        /// Only the Value half of each saved pair is validated and used; the Key, the name stored
        /// at save time, appears only in warning text. root becomes the warning's source path, and
        /// the boolean flags are copied without checks.
        /// </summary>
        public DispatchParameters(DispatchParametersLight light, String root)
        {
            // Enum.IsDefined rejects any integer that is not a declared member. Such a speed falls
            // back to Freight, and the warning shows the saved name followed by the not-exist
            // message, with the localized Freight name as the correction.
            if (Enum.IsDefined(typeof (DispatchSpeedEnum), light.Speed.Value))
            {
                _speed = (DispatchSpeedEnum) light.Speed.Value;
            }
            else
            {
                _speed = DispatchSpeedEnum.Freight;
                var err = new RestoreLogElement
                {
                    State = ErrorStateEnum.Warning,
                    SourcePath = root,
                    PropertyName = CodeMsg.Common_Speed,
                    ErrName = light.Speed.Key + " - " + CodeMsg.Cl_Restore_NotExist,
                    CorrectionName = CodeMsg.Cl_Restore_Replacement + " - " +
                                     AppView.Localizer.GetEnumDispatchSpeedName(_speed)
                };
                RestoreManager.RestoreLog.Add(err);
            }

            _isConsignorsRoute = light.IsConsignorsRoute;
            _isAfterDeconcentration = light.IsAfterDeconcentration;
            _isGroupedDispatch = light.IsGroupedDispatch;

            // The same rule applies to the return setting: an unknown value becomes None and is
            // logged.
            if (Enum.IsDefined(typeof (DispatchComeBackEnum), light.IsComeback.Value))
            {
                _isComeback = (DispatchComeBackEnum) light.IsComeback.Value;
            }
            else
            {
                _isComeback = DispatchComeBackEnum.None;
                var err = new RestoreLogElement
                {
                    State = ErrorStateEnum.Warning,
                    SourcePath = root,
                    PropertyName = CodeMsg.Common_Return,
                    ErrName = light.IsComeback.Key + " - " + CodeMsg.Cl_Restore_NotExist,
                    CorrectionName = CodeMsg.Cl_Restore_Replacement + " - " +
                                     AppView.Localizer.GetEnumDispatchComeBackName(_isComeback)
                };
                RestoreManager.RestoreLog.Add(err);
            }
            _isContSetWagon = light.IsContSetWagon;


            // A value that is not exactly one declared member, such as a bitwise combination of
            // members, also fails IsDefined. In that case the fallback is Universal rather than
            // the Wagon default used by the parameterless constructor.
            if (Enum.IsDefined(typeof(BoxTypeEnum), light.RsTypeFiltered.Value))
            {
                _rsTypeFiltered = (BoxTypeEnum)light.RsTypeFiltered.Value;
            }
            else
            {
                _rsTypeFiltered = BoxTypeEnum.Universal;
                var err = new RestoreLogElement
                {
                    State = ErrorStateEnum.Warning,
                    SourcePath = root,
                    PropertyName = CodeMsg.Common_Return,
                    ErrName = light.RsTypeFiltered.Key + " - " + CodeMsg.Cl_Restore_NotExist,
                    CorrectionName = CodeMsg.Cl_Restore_Replacement + " - " +
                                     AppView.Localizer.GetEnumBoxName(_rsTypeFiltered)
                };
                RestoreManager.RestoreLog.Add(err);
            }
        }

        /// <summary>
        /// MemberwiseClone copies every field, including the backing delegate of PropertyChanged,
        /// so handlers subscribed to the original also receive change notifications from the copy.
        /// </summary>
        public DispatchParameters Clone()
        {
            DispatchParameters answer = (DispatchParameters) MemberwiseClone();
            return answer;
        }

        /// <summary>
        /// Names are localized with the language current at save time. The restoring constructor
        /// uses them only in warnings, so restoring does not depend on the language.
        /// </summary>
        public DispatchParametersLight GetLightObject()
        {
            string s1 = AppView.Localizer.GetEnumDispatchSpeedName(_speed);
            return new DispatchParametersLight
            {
                Speed = new KeyValuePair<string, int>(s1, (int) _speed),
                IsConsignorsRoute = _isConsignorsRoute,
                IsAfterDeconcentration = _isAfterDeconcentration,
                IsGroupedDispatch = _isGroupedDispatch,
                IsComeback = new KeyValuePair<string, int>(AppView.Localizer.GetEnumDispatchComeBackName(_isComeback),
                    (int) _isComeback),
                IsContSetWagon = _isContSetWagon,

                RsTypeFiltered = new KeyValuePair<string, int>(AppView.Localizer.GetEnumBoxName(_rsTypeFiltered),
                    (int)_rsTypeFiltered),
            };
        }
    }
}
