/*
 * Wraps one channel's percentage value so that each change raises a PercentValue notification for
 * bound views.
 */
using HTControl.Controls.ViewModels.Common;

namespace HTControlEditor
{
    public class PWMSetting : ViewModelBase
    {
        private float _percentValue;

        public float PercentValue
        {
            get
            {
                return _percentValue;
            }
            set
            {
                _percentValue = value;
                OnPropertyChanged("PercentValue");
            }
        }
    }
}
