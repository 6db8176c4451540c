/*
 * Holds the editable settings of one step for binding: duration, gear name, message, pass-through
 * and loop flags, per-channel PWM percentages, pressure highlight flags, interpolation flags and a
 * nested set of analog outputs. Clone produces a copy whose nested objects are new instances. The
 * analog outputs are edited in a modal window: the step passes a clone of its
 * AnalogOutputsViewModel to the window, and only an OK result replaces the stored one, so
 * cancelling leaves the step untouched. IsLoop and IsLoop2 exclude each other, and both feed
 * LoopColorCode.
 */
using HTControl.Controls.ViewModels.Common;
using HTControlEditor.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace HTControlEditor
{
    public class StepViewModel : ViewModelBase, ICloneable
    {
        #region Fields
        
        private InterpolationViewModel _interpolationSettings;
        /// <summary>
        /// Holds one entry per data channel, created in the constructor with one-based display
        /// names.
        /// </summary>
        private List<BasicBoolViewModel> _pressureHighlightSettings;
        /// <summary>
        /// Replaced as a whole after a confirmed analog output edit rather than updated in place,
        /// so bindings follow the AOViewModels notification.
        /// </summary>
        private AnalogOutputsViewModel _aoViewModels;
        private bool _passThrough;
        private bool _showMessage;
        private string _messageText;
        private ushort _index;
        private bool _isPlotted;
        private bool _isLoop;
        private bool _isLoop2;
        private string _gearName;
        private List<PWMSetting> _pwmSettings;
        private int _duration;

        #endregion

        #region Properties

        public InterpolationViewModel InterpolationSettings
        {
            get
            {
                return _interpolationSettings;
            }
            set
            {
                _interpolationSettings = value;
                this.OnPropertyChanged("InterpolationSettings");
            }
        }

        public List<BasicBoolViewModel> PressureHighlightSettings
        {
            get
            {
                return _pressureHighlightSettings;
            }
            set
            {
                _pressureHighlightSettings = value;
                OnPropertyChanged("PressureHighlightSettings");
            }
        }

        public AnalogOutputsViewModel AOViewModels
        {
            get
            {
                return _aoViewModels;
            }
            set
            {
                _aoViewModels = value;
                OnPropertyChanged("AOViewModels");
            }
        }

        public bool PassThrough
        {
            get
            {
                return _passThrough;
            }
            set
            {
                _passThrough = value;
                OnPropertyChanged("PassThrough");
            }
        }

        public bool ShowMessage
        {
            get
            {
                return _showMessage;
            }
            set
            {
                _showMessage = value;
                OnPropertyChanged("ShowMessage");
            }
        }

        public string MessageText
        {
            get
            {
                return _messageText;
            }
            set
            {
                _messageText = value;
                OnPropertyChanged("MessageText");
            }
        }

        public ushort Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
                this.OnPropertyChanged("Index");
            }
        }

        public bool IsPlotted
        {
            get
            {
                return _isPlotted;
            }
            set
            {
                _isPlotted = value;
                OnPropertyChanged("IsPlotted");
            }
        }

        public bool IsLoop
        {
            get
            {
                return _isLoop;
            }
            set
            {
                _isLoop = value;
                this.OnPropertyChanged("IsLoop");
                // Turning one loop flag on clears the other; turning it off leaves the other
                // alone, so the two setters never call each other in a cycle.
                if (_isLoop)
                {
                    IsLoop2 = false;
                }
                // LoopColorCode has no setter of its own, so each loop setter announces its
                // change.
                OnPropertyChanged("LoopColorCode");
            }
        }

        public bool IsLoop2
        {
            get
            {
                return _isLoop2;
            }
            set
            {
                _isLoop2 = value;
                this.OnPropertyChanged("IsLoop2");
                if (_isLoop2)
                {
                    IsLoop = false;
                }
                OnPropertyChanged("LoopColorCode");
            }
        }

        /// <summary>
        /// IsLoop takes priority and gives red, IsLoop2 alone gives yellow, and with neither set
        /// the result is null.
        /// </summary>
        public Brush LoopColorCode
        {
            get
            {
                if(IsLoop || IsLoop2)
                {
                    if(IsLoop)
                    {
                        return Brushes.Red;
                    }
                    else
                    {
                        return Brushes.Yellow;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public string GearName
        {
            get
            {
                return _gearName;
            }
            set
            {
                _gearName = value;
                this.OnPropertyChanged("GearName");
            }
        }

        public List<PWMSetting> PWMSettings
        {
            get
            {
                return _pwmSettings;
            }
            set
            {
                _pwmSettings = value;
                this.OnPropertyChanged("PWMSettings");
            }
        }

        public int Duration
        {
            get
            {
                return _duration;
            }
            set
            {
                _duration = value;
                this.OnPropertyChanged("Duration");
            }
        }

        #endregion

        #region Constructors

        public StepViewModel()
        {
            _duration = 0;
            _showMessage = false;
            _messageText = string.Empty;
            _isLoop = false;
            // New steps start with pass-through on and all other flags off.
            _passThrough = true;
            _pwmSettings = new List<PWMSetting>();
            // Channel counts come from ConstantDefinitions, so the lengths of these lists follow
            // those constants rather than the sixteen used by the interpolation flags.
            for(int i = 0; i < ConstantDefinitions.MaxPWMChannels; i++)
            {
                PWMSettings.Add(new PWMSetting() { PercentValue = 0.0f });
            }
            _pressureHighlightSettings = new List<BasicBoolViewModel>();
            for (int i = 0; i < ConstantDefinitions.MaxDataChannels; i ++)
            {
                _pressureHighlightSettings.Add(new BasicBoolViewModel() { DisplayName = string.Format("{0}", i + 1), IsEnabled = false });
            }
            _interpolationSettings = new InterpolationViewModel();
            _aoViewModels = new AnalogOutputsViewModel();
            // The new AnalogOutputsViewModel has no commands yet; these lines wire its buttons to
            // this step's edit window handlers.
            _aoViewModels.ButtonCommand = ShowAOEditWindowCommand;
            _aoViewModels.ButtonOkCommand = AOEditWindowButtonOkCommand;
        }

        #endregion

        #region Framework

        public object Clone()
        {
            // Starts from a fresh instance, so any member not assigned below keeps its constructor
            // default.
            StepViewModel result = new StepViewModel();
            result.Duration = this.Duration;
            result.GearName = this.GearName;
            result.Index = this.Index;
            result.IsLoop = this.IsLoop;
            result.IsPlotted = this.IsPlotted;
            result.MessageText = this.MessageText;
            result.PassThrough = this.PassThrough;
            result.PWMSettings = new List<PWMSetting>();
            foreach(PWMSetting pwm in this.PWMSettings)
            {
                result.PWMSettings.Add(new PWMSetting() { PercentValue = pwm.PercentValue});
            }
            // The copied outputs get commands built from result, so opening the edit window on the
            // copy edits and replaces the copy's outputs, not this step's.
            result.AOViewModels = AOViewModels.Clone(result.ShowAOEditWindowCommand, result.AOEditWindowButtonOkCommand);
            result.InterpolationSettings = new InterpolationViewModel();
            // Copies flag values into the new object's own array; assigning Sequence would leave
            // both steps sharing one array.
            for(int i = 0; i < 16; i++)
            {
                result.InterpolationSettings.Sequence[i] = this.InterpolationSettings.Sequence[i];
            }
            result.ShowMessage = ShowMessage;

            return result;
        }

        #endregion

        #region AOCommands

        /// <summary>
        /// Each read builds a new RelayCommand around the handler, so the command is tied to the
        /// instance whose getter was called.
        /// </summary>
        ICommand ShowAOEditWindowCommand
        {
            get
            {
                return new RelayCommand(ShowAOEditWindow);
            }
        }

        ICommand AOEditWindowButtonOkCommand
        {
            get
            {
                return new RelayCommand(AOEditWindowButtonOk);
            }
        }

        /// <summary>
        /// Expects the window itself as the command parameter; setting DialogResult to true is what
        /// makes ShowAOEditWindow keep the edits.
        /// </summary>
        private void AOEditWindowButtonOk(object param)
        {
            (param as Window).DialogResult = true;
            (param as Window).Close();
        }

        /// <summary>
        /// Edits a clone so the window can change values freely; the step's own outputs change only
        /// when the dialog returns true, and a false or missing result discards the clone.
        /// </summary>
        void ShowAOEditWindow(object param)
        {
            AOEditWindow aoEditWindow = new AOEditWindow();
            // Makes the application's main window the owner of the dialog, so the dialog stays in
            // front of it.
            aoEditWindow.Owner = Application.Current.MainWindow;
            AnalogOutputsViewModel avm = this.AOViewModels.Clone(this.ShowAOEditWindowCommand, this.AOEditWindowButtonOkCommand);
            aoEditWindow.DataContext = avm;
            bool? result = aoEditWindow.ShowDialog();
            if(result.HasValue)
            {
                if(result.Value)
                {
                    AOViewModels = avm;
                }
            }
        }

        #endregion
    }
}
