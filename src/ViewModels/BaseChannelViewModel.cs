/*
 * Holds the state shared by every channel view model: index, names, enabled flag, maximum value,
 * tolerance and preferred color. Each setter raises a property change under the property's name,
 * so bound views refresh. The constructor stores the index and derives the starting color from it.
 * A command lets the user replace that color through a Windows Forms color dialog.
 */
using System.Windows.Media;
using HTControl.Controls.ViewModels.Common;
using System.Windows.Input;

namespace HTControlEditor.ViewModels
{
    public abstract class BaseChannelViewModel : ViewModelBase
    {
        protected BaseChannelViewModel(int index)
        {
            _index = index;
            // The color is derived only once, here. For example, index 3 gives Blue.
            _preferredColor = Common.Util.ColorByDefault(index);
        }

        protected Color _preferredColor;
        public Color PreferredColor
        {
            get { return _preferredColor; }
            set
            {
                _preferredColor = value;
                OnPropertyChanged("PreferredColor");
            }
        }

        protected string _viewDisplayName;
        public string ViewDisplayName
        {
            get { return _viewDisplayName; }
            set
            {
                _viewDisplayName = value;
                OnPropertyChanged("ViewDisplayName");
            }
        }

        protected bool _isEnabled;
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        protected float _maxValue;
        public float MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        protected float _tolerance;
        public float Tolerance
        {
            get { return _tolerance; }
            set
            {
                _tolerance = value;
                OnPropertyChanged("Tolerance");
            }
        }

        protected int _index;
        public int Index
        {
            get { return _index;  }
            // Changing Index later does not recompute PreferredColor, so the color stays the one
            // derived from the constructor's index.
            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        protected string _displayName;
        public string DisplayName
        {
            get { return _displayName;  }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        #region Commands

        /// <summary>
        /// The parameter is ignored. If the dialog is cancelled, PreferredColor keeps its current
        /// value.
        /// </summary>
        protected void OpenColorDialog(object param)
        {
            var dialog = new System.Windows.Forms.ColorDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The dialog returns a System.Drawing.Color, which is a different type from the
                // WPF Color. Each channel, alpha included, is therefore copied across one by one.
                var newColor = new Color();
                newColor.A = dialog.Color.A;
                newColor.B = dialog.Color.B;
                newColor.G = dialog.Color.G;
                newColor.R = dialog.Color.R;

                this.PreferredColor = newColor;
            }
        }

        /// <summary>
        /// Each read of this property creates a new RelayCommand that wraps OpenColorDialog.
        /// </summary>
        public ICommand OpenColorDialogCommand { get { return new RelayCommand(OpenColorDialog); } }

        #endregion
    }
}
