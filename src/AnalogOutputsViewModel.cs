/*
 * Holds the editable state of four analog outputs plus a shared time value and an overall enable
 * flag, raising property change notifications through ViewModelBase for binding.
 * AnalogOutputsViewModel owns the list of AnalogOutputViewModel items. Its constructor fills four
 * disabled outputs set to zero. Clone builds an independent copy and takes its two commands as
 * arguments, so the copy can be bound to an edit window and later swapped in or thrown away.
 */
using HTControl.Controls.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace HTControlEditor
{
    public class AnalogOutputsViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Expected to hold four entries, because Clone reads indexes 0 to 3 from it; a replacement
        /// list with fewer entries makes Clone throw.
        /// </summary>
        private List<AnalogOutputViewModel> _analogOutputs;
        private int _time;
        private bool _isEnabled;

        #endregion

        #region Properties

        public List<AnalogOutputViewModel> AnalogOutputs
        {
            get
            {
                return _analogOutputs;
            }
            set
            {
                _analogOutputs = value;
                this.OnPropertyChanged("AnalogOutputs");
            }
        }

        #endregion

        #region Contructors

        public AnalogOutputsViewModel()
        {
            _analogOutputs = new List<AnalogOutputViewModel>();
            // Labels are one-based while Index is zero-based: the third pass gives DisplayString
            // "3" and Index 2.
            for(int i = 0; i < 4; i++)
            {
                AnalogOutputViewModel newVM = new AnalogOutputViewModel()
                {
                    DisplayString = string.Format("{0}", i + 1),
                    Index = i,
                    IsEnabled = false,
                    Value = 0.0
                };
                _analogOutputs.Add(newVM);
            }
            // Assigned to the field directly, using the same floor that the Time setter enforces.
            _time = 100;
        }

        #endregion

        #region Framework

        public int Time
        {
            get
            {
                return _time;
            }
            set
            {
                // Anything below 100 is raised to 100: setting 50 or 99 stores 100, while 250 is
                // kept as is.
                _time = value > 99 ? value : 100;
                this.OnPropertyChanged("Time");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                this.OnPropertyChanged("IsEnabled");
            }
        }

        public ICommand ButtonCommand { get; set; }
        public ICommand ButtonOkCommand { get; set; }

        /// <summary>
        /// Copies values into new item objects rather than sharing them, so edits made on the copy
        /// leave this instance unchanged until the caller replaces it.
        /// </summary>
        public AnalogOutputsViewModel Clone(ICommand buttonSetCommand, ICommand buttonOkCommand)
        {
            AnalogOutputsViewModel result = new AnalogOutputsViewModel();
            result.Time = this.Time;
            result.ButtonCommand = buttonSetCommand;
            result.ButtonOkCommand = buttonOkCommand;

            // Drops the four default outputs the constructor just created before adding the
            // copies.
            result.AnalogOutputs.Clear();
            for (int i = 0; i < 4; i++)
            {
                result.AnalogOutputs.Add(new AnalogOutputViewModel()
                {
                    DisplayString = this.AnalogOutputs[i].DisplayString,
                    Index = this.AnalogOutputs[i].Index,
                    Value = this.AnalogOutputs[i].Value,
                    IsEnabled = this.AnalogOutputs[i].IsEnabled
                });
            }

            result.IsEnabled = this.IsEnabled;

            return result;
        }

        #endregion
    }

    public class AnalogOutputViewModel : ViewModelBase
    {
        private bool _isEnabled;
        private double _value;

        public string DisplayString { get; set; }

        public int Index { get; set; }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                OnPropertyChanged("Value");
            }
        }
    }
}
