/*
 * A small bindable pair of a display name and an on/off flag. Each setter raises a change
 * notification under the property's name. Unlike the channel view models, it has no index or
 * color.
 */
namespace HTControlEditor.ViewModels
{
    public class BasicBoolViewModel : HTControl.Controls.ViewModels.Common.ViewModelBase
    {
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        private bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }
    }
}
