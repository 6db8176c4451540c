/*
 * Exposes sixteen boolean flags both as one array and as sixteen separately bindable properties,
 * PWM0 to PWM15, each reading and writing its own slot of that array. Writing through a PWM
 * property raises a change notification for that property alone. Writing through the array raises
 * none, so code that fills the array directly must call NotifyChanged for each property name whose
 * bindings should refresh.
 */
using HTControl.Controls.ViewModels.Common;
using HTControlEditor;

namespace HTControlEditor
{
    public class InterpolationViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared backing store for every PWM property; slot n is read and written by PWMn.
        /// </summary>
        private bool[] _sequence;

        public InterpolationViewModel()
        {
            // All sixteen flags start false.
            _sequence = new bool[16];
        }

        /// <summary>
        /// Returns the array itself, not a copy, so element writes through it change what the PWM
        /// properties return.
        /// </summary>
        public bool[] Sequence
        {
            get
            {
                return _sequence;
            }
            set
            {
                // Raises no notification, and the replacement must hold at least sixteen entries
                // or the PWM accessors for the missing slots throw.
                _sequence = value;
            }
        }

        /// <summary>
        /// Each of the sixteen properties follows this pattern with its own slot; the notification
        /// name must match the property name exactly for bindings to update.
        /// </summary>
        public bool PWM0
        {
            get
            {
                return _sequence[0];
            }
            set
            {
                _sequence[0] = value;
                this.OnPropertyChanged("PWM0");
            }
        }

        public bool PWM1
        {
            get
            {
                return _sequence[1];
            }
            set
            {
                _sequence[1] = value;
                this.OnPropertyChanged("PWM1");
            }
        }

        public bool PWM2
        {
            get
            {
                return _sequence[2];
            }
            set
            {
                _sequence[2] = value;
                this.OnPropertyChanged("PWM2");
            }
        }

        public bool PWM3
        {
            get
            {
                return _sequence[3];
            }
            set
            {
                _sequence[3] = value;
                this.OnPropertyChanged("PWM3");
            }
        }

        public bool PWM4
        {
            get
            {
                return _sequence[4];
            }
            set
            {
                _sequence[4] = value;
                this.OnPropertyChanged("PWM4");
            }
        }

        public bool PWM5
        {
            get
            {
                return _sequence[5];
            }
            set
            {
                _sequence[5] = value;
                this.OnPropertyChanged("PWM5");
            }
        }

        public bool PWM6
        {
            get
            {
                return _sequence[6];
            }
            set
            {
                _sequence[6] = value;
                this.OnPropertyChanged("PWM6");
            }
        }

        public bool PWM7
        {
            get
            {
                return _sequence[7];
            }
            set
            {
                _sequence[7] = value;
                this.OnPropertyChanged("PWM7");
            }
        }

        public bool PWM8
        {
            get
            {
                return _sequence[8];
            }
            set
            {
                _sequence[8] = value;
                this.OnPropertyChanged("PWM8");
            }
        }

        public bool PWM9
        {
            get
            {
                return _sequence[9];
            }
            set
            {
                _sequence[9] = value;
                this.OnPropertyChanged("PWM9");
            }
        }

        public bool PWM10
        {
            get
            {
                return _sequence[10];
            }
            set
            {
                _sequence[10] = value;
                this.OnPropertyChanged("PWM10");
            }
        }

        public bool PWM11
        {
            get
            {
                return _sequence[11];
            }
            set
            {
                _sequence[11] = value;
                this.OnPropertyChanged("PWM11");
            }
        }

        public bool PWM12
        {
            get
            {
                return _sequence[12];
            }
            set
            {
                _sequence[12] = value;
                this.OnPropertyChanged("PWM12");
            }
        }

        public bool PWM13
        {
            get
            {
                return _sequence[13];
            }
            set
            {
                _sequence[13] = value;
                this.OnPropertyChanged("PWM13");
            }
        }

        public bool PWM14
        {
            get
            {
                return _sequence[14];
            }
            set
            {
                _sequence[14] = value;
                this.OnPropertyChanged("PWM14");
            }
        }

        /// <summary>
        /// Highest slot, which sets the array's minimum length at sixteen.
        /// </summary>
        public bool PWM15
        {
            get
            {
                return _sequence[15];
            }
            set
            {
                _sequence[15] = value;
                this.OnPropertyChanged("PWM15");
            }
        }

        /// <summary>
        /// Lets outside code raise the protected notification, for example passing "PWM3" after
        /// setting Sequence[3] directly.
        /// </summary>
        public void NotifyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
