using System.ComponentModel;

namespace HTControl.Controls.ViewModels.Common
{
    /// <summary>
    /// Base of every view model: raises PropertyChanged for the name that a setter passes.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
