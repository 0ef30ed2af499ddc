/*
 * Holds the declared dispatch locomotive type and raises PropertyChanged when it changes. It can
 * be copied, or rebuilt from a serialized light object whose stored number is checked against the
 * enum. It can also be exported back to a light object that pairs a localized name with that
 * number. A restored number that matches no enum member is logged as a warning and replaced by
 * Default.
 */
using System.ComponentModel;
using LordaLia.SelmeRio.Common;
using LordaLia.SelmeRio.Model.Serialization;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Model.RS
{
    public class Locomotive : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnNotifyPropertyChanged(string info)
        {
            // With no subscribers the null-conditional call does nothing, so setting the type
            // never needs a listener.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        private DispatchLocomotiveEnum _declaredType = DispatchLocomotiveEnum.Default;

        public Locomotive() { }
        public Locomotive(Locomotive locomotive)
        {
            // Writes the field directly, so copying raises no change event.
            _declaredType = locomotive.DeclaredType;
        }

        public Locomotive(ConsLocomotiveLight light, string root)
        {
            // The check uses only the stored integer. For example, a number that no
            // DispatchLocomotiveEnum member has goes to the else branch instead of becoming an
            // undefined enum value.
            if (System.Enum.IsDefined(typeof(DispatchLocomotiveEnum), light.DeclaredType.Value))
            {
                _declaredType = (DispatchLocomotiveEnum)(int)light.DeclaredType.Value;
            }
            else
            {
                // The warning records where the value came from and the stored key text, and notes
                // that Default was applied. It is added to the shared RestoreManager log rather
                // than thrown, so restoring continues.
                RestoreLogElement log = new RestoreLogElement
                {
                    State = ErrorStateEnum.Warning,
                    SourcePath = root,
                    PropertyName = CodeMsg.Cl_Locomotive_DeclaredType,
                    ErrName = light.DeclaredType.Key + " - " + CodeMsg.Cl_Restore_NotExist,
                    CorrectionName = CodeMsg.Cl_Restore_SetByDefault
                };
                RestoreManager.RestoreLog.Add(log);

                _declaredType = DispatchLocomotiveEnum.Default;
            }
        }

        public DispatchLocomotiveEnum DeclaredType
        {
            get { return _declaredType; }
            set
            {
                // Assigning the current value again is ignored, so listeners only hear real
                // changes.
                if (_declaredType != value)
                {
                    _declaredType = value;
                    OnNotifyPropertyChanged(nameof(DeclaredType));
                }
            }
        }

        public override string ToString()
        {
            // An enum value that no case handles returns this empty string.
            string str = string.Empty;
            switch (_declaredType)
            {
                case DispatchLocomotiveEnum.Default:
                    {
                        str = CodeMsg.Cl_Locomotive_Without;
                        break;
                    }
                case DispatchLocomotiveEnum.OwnDiesel:
                    {
                        str = CodeMsg.Cl_Locomotive_DiselOwn;
                        break;
                    }
                case DispatchLocomotiveEnum.OwnElectric:
                    {
                        str = CodeMsg.Cl_Locomotive_ElectricOwn;
                        break;
                    }
                case DispatchLocomotiveEnum.RwLocomotive:
                    {
                        str = CodeMsg.Cl_Locomotive_RW;
                        break;
                    }
                case DispatchLocomotiveEnum.RwDiesel:
                    {
                        str = CodeMsg.Cl_Locomotive_DiselRW;
                        break;
                    }
                case DispatchLocomotiveEnum.RwElectric:
                    {
                        str = CodeMsg.Cl_Locomotive_ElectricRw;
                        break;
                    }
            }

            return str;
        }

        public ConsLocomotiveLight GetLightObject()
        {
            // The localized name goes into Key and the number into Value. Restoring reads Value
            // and uses Key only in the warning text.
            string declaredTypeVal = AppView.Localizer.GetEnumDispatchLocomotiveName(_declaredType);
            ConsLocomotiveLight light = new ConsLocomotiveLight()
            {
                DeclaredType = new System.Collections.Generic.KeyValuePair<string, int>(declaredTypeVal, (int)_declaredType)
            };

            return light;
        }
    }
}
