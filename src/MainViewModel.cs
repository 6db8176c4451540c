/*
 * Edits a gearbox test profile: a list of steps, plus PWM and data channels whose counts come from
 * ConstantDefinitions. Load and CSV import turn a GearBoxProfile into view models through Reset
 * and ProcessNewConfig. Save As converts the view models back into a new GearBoxProfile and writes
 * it with XmlSerializer. The add, delete, cut, copy and paste commands keep each step's Index
 * equal to its position in Steps, and AddStep and PasteStep insert by that Index. The general
 * tolerance and frequency setters are pushed to every channel through this object's own
 * PropertyChanged handler, and copy and paste carry model Step lists through the clipboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.Serialization;
using HTControl.Common.Entities;
using HTControl.Controls.ViewModels.Common;
using HTControlEditor.ViewModels;
using HTControlEditor.Common;
using System.IO;
using Microsoft.Win32;
using HTControl.Controls.ViewModels;

namespace HTControlEditor
{
    public class MainViewModel : ViewModelBase
    {
        #region Fields and Properties
        /// <summary>
        /// Holds the profile most recently loaded, imported or saved. Load and import read channels
        /// and steps from it, and Save As replaces it with a fresh profile built from the view
        /// models.
        /// </summary>
        GearBoxProfile _gearBox;

        ObservableCollection<StepViewModel> _steps;
        StepViewModel _selectedStep;
        /// <summary>
        /// Non-generic list of the rows currently selected in the step grid. Every reader filters
        /// it with OfType&lt;StepViewModel&gt;, so items of any other type are ignored.
        /// </summary>
        IList _selectedRecords;
        bool _isNegative;
        float _generalPWMTolerance;
        float _generalDataTolerance;
        UInt16 _generalPWMFrequency;
        string _gearBoxName;
        SolViewModel _selectedPWM;
        PressViewModel _selectedDataChannel;

        public InterpolationViewModel InterpolationSettings { get; set; }
        public StepViewModel SelectedStep
        {
            get { return _selectedStep; }
            set
            {
                _selectedStep = value;
                OnPropertyChanged("SelectedStep");
            }
        }
        /// <summary>
        /// DeleteStep, CopyStep, CutStep and SetLoop act on this list. PasteStep and AddStep use
        /// SelectedStep instead.
        /// </summary>
        public IList SelectedRecords
        {
            get { return _selectedRecords; }
            set
            {
                _selectedRecords = value;
                OnPropertyChanged("SelectedRecords");
            }
        }

        public bool IsNegative
        {
            get { return _isNegative; }
            set
            {
                _isNegative = value;
                OnPropertyChanged("IsNegative");
            }
        }

        /// <summary>
        /// Read-only, so the collection instance never changes and the CollectionChanged handler
        /// attached in the constructor stays attached. Reset and ProcessNewConfig clear and refill
        /// it in place.
        /// </summary>
        public ObservableCollection<StepViewModel> Steps
        {
            get { return _steps; }
        }

        ObservableCollection<SolViewModel> _sols;
        public ObservableCollection<SolViewModel> PWMChannels
        {
            get { return _sols; }
            set
            {
                _sols = value;
                OnPropertyChanged("PWMChannels");
            }
        }

        ObservableCollection<PressViewModel> _press;
        public ObservableCollection<PressViewModel> DataChannels
        {
            get { return _press; }
            set
            {
                _press = value;
                OnPropertyChanged("DataChannels");
            }
        }

        public float GeneralPWMTolerance
        {
            get { return _generalPWMTolerance; }
            set
            {
                _generalPWMTolerance = value;
                OnPropertyChanged("GeneralPWMTolerance");
            }
        }
        public float GeneralDataTolerance
        {
            get { return _generalDataTolerance; }
            set
            {
                _generalDataTolerance = value;
                OnPropertyChanged("GeneralDataTolerance");
            }
        }
        public UInt16 GeneralPWMFrequency
        {
            get { return _generalPWMFrequency; }
            set
            {
                _generalPWMFrequency = value;
                OnPropertyChanged("GeneralPWMFrequency");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Builds the full set of channels up front, all disabled, with 1-based display names and
        /// default colors by position. Loading a profile later only enables and adjusts the
        /// channels it lists.
        /// </summary>
        public MainViewModel()
        {
            _steps = new ObservableCollection<StepViewModel>();
            _sols = new ObservableCollection<SolViewModel>();
            _press = new ObservableCollection<PressViewModel>();
            _isNegative = false;

            _generalPWMTolerance = 10;
            _generalDataTolerance = 10;
            _generalPWMFrequency = 1000;

            for (int i = 0; i < ConstantDefinitions.MaxDataChannels; i++)
            {
                // Tolerance is read from GeneralDataTolerance, so the field must be set above
                // before this loop runs.
                PressViewModel p = new PressViewModel(i) { IsEnabled = false, ViewDisplayName = string.Format("Channel Data {0}", i + 1), DisplayName = string.Format("Channel Data {0}", i + 1), MaxValue = 25, Tolerance = GeneralDataTolerance, PreferredColor = Util.ColorByDefault(i) };
                _press.Add(p);
            }
            for (UInt16 i = 0; i < ConstantDefinitions.MaxPWMChannels; i++)
            {
                SolViewModel sol = new SolViewModel(i) { IsEnabled = false, ViewDisplayName = string.Format("Channel PWM {0}", i + 1), DisplayName = string.Format("Channel PWM {0}", i + 1), MaxValue = 3, PreferredColor = Util.ColorByDefault(i), Tolerance = GeneralPWMTolerance };
                PWMChannels.Add(sol);
            }

            // Subscribing to its own PropertyChanged is what makes the General* setters fan out to
            // every channel. It is attached after the channels are built, so the initial field
            // assignments do not trigger it.
            this.PropertyChanged += new PropertyChangedEventHandler(MainViewModel_PropertyChanged);
            Steps.CollectionChanged += new NotifyCollectionChangedEventHandler(Steps_CollectionChanged);

            InterpolationSettings = new InterpolationViewModel();
            InterpolationSettings.PropertyChanged += new PropertyChangedEventHandler(InterpolationSettings_PropertyChanged);
        }

        /// <summary>
        /// The changed property name ends in a sequence index after a three-character prefix; a
        /// name made of those three characters followed by "5" yields index 5. That slot is copied
        /// from the shared settings into every step, and the step's settings raise the same name. A
        /// suffix that is not a number makes int.Parse throw. With no steps, the name is never
        /// parsed.
        /// </summary>
        void InterpolationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (StepViewModel step in Steps)
            {
                int index = int.Parse(e.PropertyName.Substring(3, e.PropertyName.Length - 3));
                step.InterpolationSettings.Sequence[index] = InterpolationSettings.Sequence[index];
                step.InterpolationSettings.NotifyChanged(e.PropertyName);
            }
        }

        /// <summary>
        /// Removing a step leaves a gap in Index values; for example, removing the step with Index
        /// 1 from 0..3 leaves 0,2,3, which is renumbered here to 0,1,2. Inserts are not handled
        /// here because AddStep and PasteStep shift indices themselves before inserting.
        /// </summary>
        void Steps_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove && Steps.Count > 0)
            {
                //update index of all elements in Steps collection to avoid defect in saving
                for (int i = 0; i < Steps.Count; i++)
                {
                    if (Steps[i].Index != i)
                    {
                        Steps[i].Index = (UInt16)i;
                    }
                }
            }
        }

        /// <summary>
        /// Applies a general value to every channel whenever its setter fires, overwriting any
        /// per-channel tolerance or frequency. Reset sets these values while the old channels still
        /// exist, so those channels are updated just before they are cleared.
        /// </summary>
        void MainViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("GeneralPWMTolerance", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var pwm in PWMChannels)
                {
                    pwm.Tolerance = GeneralPWMTolerance;
                }
            }
            if (e.PropertyName.Equals("GeneralDataTolerance", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var dataChannel in DataChannels)
                {
                    dataChannel.Tolerance = GeneralDataTolerance;
                }
            }
            if (e.PropertyName.Equals("GeneralPWMFrequency", StringComparison.InvariantCultureIgnoreCase))
            {
                foreach (var pwmChannel in PWMChannels)
                {
                    pwmChannel.Frequency = GeneralPWMFrequency;
                }
            }
        }

        public string GearBoxName
        {
            get { return _gearBoxName; }
            set
            {
                _gearBoxName = value;
                OnPropertyChanged("GearBoxName");
            }
        }

        public SolViewModel SelectedPWM
        {
            get { return _selectedPWM; }
            set
            {
                _selectedPWM = value;
                OnPropertyChanged("SelectedPWM");
            }
        }
        public PressViewModel SelectedDataChannel
        {
            get { return _selectedDataChannel; }
            set
            {
                _selectedDataChannel = value;
                OnPropertyChanged("SelectedDataChannel");
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the editor to a blank profile. The general values are reset first so that the
        /// new channels pick up 10, 10 and 1000 in their initializers. All steps are removed, every
        /// channel is rebuilt disabled, and the first PWM and data channels are selected.
        /// </summary>
        private void Reset()
        {
            GeneralPWMTolerance = 10;
            GeneralDataTolerance = 10;
            GeneralPWMFrequency = 1000;
            _steps.Clear();
            PWMChannels.Clear();
            DataChannels.Clear();
            for (UInt16 i = 0; i < ConstantDefinitions.MaxPWMChannels; i++)
            {
                SolViewModel sol = new SolViewModel(i) { IsEnabled = false, ViewDisplayName = string.Format("Channel PWM {0}", i + 1), DisplayName = string.Format("Channel PWM {0}", i + 1), MaxValue = 3, Tolerance = GeneralPWMTolerance };
                PWMChannels.Add(sol);
            }
            for (int i = 0; i < ConstantDefinitions.MaxDataChannels; i++)
            {
                PressViewModel p = new PressViewModel(i) { IsEnabled = false, ViewDisplayName = string.Format("Channel Data {0}", i + 1), DisplayName = string.Format("Channel Data {0}", i + 1), MaxValue = 25, Tolerance = GeneralDataTolerance };
                DataChannels.Add(p);
            }
            GearBoxName = "New GearBox";
            OnPropertyChanged("GearBoxName");
            OnPropertyChanged("PWMChannels");
            OnPropertyChanged("DataChannels");

            SelectedPWM = PWMChannels.FirstOrDefault();
            SelectedDataChannel = DataChannels.FirstOrDefault();
        }
        /// <summary>
        /// With no selection, a blank step is appended and its Index is set to the current count.
        /// Otherwise the new step goes directly after the selected one and copies its gear name,
        /// duration and PWM percentages.
        /// </summary>
        private void AddStep(object param)
        {
            if (SelectedStep == null)
            {
                Steps.Add(new StepViewModel() { Index = (UInt16)Steps.Count, IsPlotted = true, GearName = "", PassThrough = true });
                SelectedStep = Steps.LastOrDefault();
                return;
            }

            // For example, with steps 0..3 and step 1 selected, curIndex is 2, steps 2 and 3
            // become 3 and 4, and the new step is inserted at position 2. This works only if each
            // Index equals its position in Steps.
            UInt16 curIndex = (UInt16)(SelectedStep.Index + 1);
            StepViewModel step = new StepViewModel()
            {
                Index = curIndex,
                IsPlotted = true,
                GearName = SelectedStep.GearName,
                Duration = SelectedStep.Duration,
                PassThrough = true
            };
            for (int i = 0; i < step.PWMSettings.Count; i++)
            {
                step.PWMSettings[i].PercentValue = SelectedStep.PWMSettings[i].PercentValue;
            }

            foreach (var t in Steps.Where(t => t.Index >= curIndex)) { t.Index += 1; } //update Index for all Steps which is more than current index
            Steps.Insert(curIndex, step);
            SelectedStep = Steps[curIndex];
        }
        /// <summary>
        /// The remembered position is the Index of the last selected record, in selection order.
        /// Each Remove renumbers the remaining steps, so afterwards that position points to the
        /// step that followed the deleted block. If that position is past the end, the last step is
        /// selected instead, or null when nothing remains.
        /// </summary>
        private void DeleteStep(object param)
        {
            if (SelectedRecords != null && SelectedRecords.Count > 0)
            {
                ushort selectedIndex = SelectedRecords.OfType<StepViewModel>().Last().Index;
                // The selected steps are copied into a list first, so the loop does not enumerate
                // SelectedRecords while removals may be changing it.
                foreach (var t in SelectedRecords.OfType<StepViewModel>().ToList())
                {
                    Steps.Remove(t);
                }
                if (Steps.Count > selectedIndex)
                {
                    SelectedStep = Steps[selectedIndex];
                }
                else
                {
                    SelectedStep = Steps.LastOrDefault();
                }
            }
        }
        /// <summary>
        /// Steps are sorted by Index before conversion, so a paste keeps their order in the grid
        /// whatever order they were selected in. What goes on the clipboard is a list of model Step
        /// objects under a custom format id, not the view models.
        /// </summary>
        private void CopyStep(object param)
        {
            if (SelectedRecords == null)
                return;

            Clipboard.SetData(ConstantDefinitions.StepListClipboardGuid, StepViewModelToStep(SelectedRecords.OfType<StepViewModel>().OrderBy(t => t.Index).ToList()));
        }
        private static List<Step> StepViewModelToStep(List<StepViewModel> stepVMs)
        {
            var steps = new List<Step>();
            foreach (var stepVM in stepVMs)
            {
                steps.Add(StepViewModelToStep(stepVM));
            }
            return steps;
        }
        private static List<StepViewModel> StepToStepViewModel(List<Step> steps)
        {
            var stepVMs = new List<StepViewModel>();
            foreach (var step in steps)
            {
                stepVMs.Add(StepToStepViewModel(step));
            }
            return stepVMs;
        }
        /// <summary>
        /// Maps a stored Step to a view model and returns null for a null step. Duration is
        /// multiplied by 1000 and rounded, so 1.25 becomes 1250. A message counts as shown when its
        /// text is not blank.
        /// </summary>
        private static StepViewModel StepToStepViewModel(Step step)
        {
            if (step == null)
                return null;

            StepViewModel sVM = new StepViewModel
            {
                Duration = (int)Math.Round(step.Duration * 1000),
                GearName = step.PeriodName,
                Index = step.Index,
                IsPlotted = step.IsPlotted,
                PassThrough = step.PassThrow,
                ShowMessage = !string.IsNullOrWhiteSpace(step.Message),
                MessageText = step.Message,
                IsLoop = step.IsLoop,
                IsLoop2 = step.IsLoop2,
            };
            foreach (var solPer in step.SolenoidPercentValues)
            {
                // Each stored solenoid value is placed by its own Index, so the stored list may be
                // in any order. An Index outside PWMSettings makes this line throw.
                sVM.PWMSettings[solPer.Index].PercentValue = solPer.PercentValue;
            }

            // CreateMask() returns 1, and each CreateMask(previous) returns the next higher bit,
            // so the masks are 1, 2, 4 … 32768. Bit i of Mode becomes Sequence[i]; for example,
            // Mode 5 sets Sequence[0] and Sequence[2] and clears the rest.
            var vector32 = new BitVector32(step.Mode);
            var masks = new int[16];
            masks[0] = BitVector32.CreateMask();
            for (int i = 1; i < 16; i++)
                masks[i] = BitVector32.CreateMask(masks[i - 1]);
            for (int i = 0; i < 16; i++)
            {
                sVM.InterpolationSettings.Sequence[i] = vector32[masks[i]];
            }

            // The same 16-bit unpacking is applied to PressureHighlightSettings, and bit i enables
            // highlight entry i.
            var vector32P = new BitVector32(step.PressureHighlightSettings);
            masks = new int[16];
            masks[0] = BitVector32.CreateMask();
            for (int i = 1; i < 16; i++)
                masks[i] = BitVector32.CreateMask(masks[i - 1]);
            for (int i = 0; i < 16; i++)
            {
                sVM.PressureHighlightSettings[i].IsEnabled = vector32P[masks[i]];
            }

            // Analog output values are copied only when the block is enabled. When they are
            // copied, the stored profile must hold at least four outputs.
            sVM.AOViewModels.IsEnabled = step.AOSettings.IsEnabled;
            if (sVM.AOViewModels.IsEnabled)
            {
                sVM.AOViewModels.Time = step.AOSettings.Time;
                for (int i = 0; i < 4; i++)
                {
                    sVM.AOViewModels.AnalogOutputs[i].Index = step.AOSettings.AnalogOutputs[i].Index;
                    sVM.AOViewModels.AnalogOutputs[i].IsEnabled = step.AOSettings.AnalogOutputs[i].IsEnabled;
                    sVM.AOViewModels.AnalogOutputs[i].Value = step.AOSettings.AnalogOutputs[i].Value;
                }
            }
            return sVM;
        }
        /// <summary>
        /// Reverses StepToStepViewModel. Duration is divided by 1000, so 1250 becomes 1.25. Mode
        /// starts at 0 and gets bit i for each true Sequence slot; Sequence[0] and Sequence[2] true
        /// gives 5.
        /// </summary>
        private static Step StepViewModelToStep(StepViewModel stepVM)
        {
            if (stepVM == null)
                return null;

            Step step = new Step
            {
                Index = stepVM.Index,
                PeriodName = stepVM.GearName,
                Duration = (float)stepVM.Duration / 1000,
                IsPlotted = stepVM.IsPlotted,
                PassThrow = stepVM.PassThrough,
                ShowMessage = !string.IsNullOrWhiteSpace(stepVM.MessageText),
                Message = stepVM.MessageText,
                IsLoop = stepVM.IsLoop,
                IsLoop2 = stepVM.IsLoop2,

                Mode = 0,
            };

            for (int i = 0; i < stepVM.InterpolationSettings.Sequence.Length; i++)
            {
                if (stepVM.InterpolationSettings.Sequence[i])
                {
                    step.Mode += (UInt16)(1 << i);
                }
            }
            // Highlight bits are added onto whatever value a new Step starts with, one bit for
            // each enabled entry, in the same bit order that StepToStepViewModel reads.
            for (int i = 0; i < stepVM.PressureHighlightSettings.Count; i++)
            {
                if (stepVM.PressureHighlightSettings[i].IsEnabled)
                {
                    step.PressureHighlightSettings += (UInt16)(1 << i);
                }
            }
            // A value is written for every PWM channel index, whether or not the channel is
            // enabled, so the loaded view model can always index PWMSettings by position.
            for (UInt16 i = 0; i < ConstantDefinitions.MaxPWMChannels; i++)
            {
                step.SolenoidPercentValues.Add(new SolenoidPercentValueObject() { Index = i, PercentValue = stepVM.PWMSettings[i].PercentValue });
            }

            // Analog outputs are written only when enabled, which matches the reader that reads
            // them only in that case.
            step.AOSettings.IsEnabled = stepVM.AOViewModels.IsEnabled;
            if (step.AOSettings.IsEnabled)
            {
                for (int i = 0; i < 4; i++)
                {
                    step.AOSettings.AnalogOutputs.Add(new AnalogOutputSetting() { Index = stepVM.AOViewModels.AnalogOutputs[i].Index, IsEnabled = stepVM.AOViewModels.AnalogOutputs[i].IsEnabled, Value = stepVM.AOViewModels.AnalogOutputs[i].Value });
                }
                step.AOSettings.Time = stepVM.AOViewModels.Time;
            }

            return step;
        }
        /// <summary>
        /// Copy has to come first: DeleteStep removes the selected steps, after which they could no
        /// longer be serialized to the clipboard.
        /// </summary>
        private void CutStep(object param)
        {
            if (SelectedRecords == null)
                return;

            CopyStep(null);
            DeleteStep(null);
        }
        /// <summary>
        /// Pastes after the selected step, or at the top when nothing is selected. For example,
        /// with steps 0..2, step 0 selected and two steps on the clipboard, old steps 1 and 2
        /// become 3 and 4, and the pasted steps take Index 1 and 2. Any Index stored with the
        /// pasted steps is overwritten. The last pasted step ends up selected.
        /// </summary>
        private void PasteStep(object param)
        {
            if (Clipboard.ContainsData(ConstantDefinitions.StepListClipboardGuid))
            {
                UInt16 curIndex = SelectedStep == null ? (UInt16)0 : (UInt16)(SelectedStep.Index + 1);
                // If the clipboard data is not a List<Step>, the cast gives null and nothing
                // changes, including the indices of existing steps.
                var stepsFromClipboard = Clipboard.GetData(ConstantDefinitions.StepListClipboardGuid) as List<Step>;
                if (stepsFromClipboard == null)
                    return;

                //update Index for all steps, which index is more than curIndex
                foreach (var t in Steps.Where(t => t.Index >= curIndex))
                {
                    t.Index += (ushort)stepsFromClipboard.Count;
                }

                StepViewModel stVM = null;
                for (int i = 0; i < stepsFromClipboard.Count; i++)
                {
                    stVM = StepToStepViewModel(stepsFromClipboard[i]);
                    stVM.Index = (UInt16)(curIndex + i);
                    Steps.Insert(curIndex + i, stVM);
                }
                if (stVM != null)
                {
                    SelectedStep = stVM;
                }
            }
        }
        /// <summary>
        /// The command parameter picks which loop flag to set: "1" for IsLoop and "2" for IsLoop2.
        /// That flag is first cleared on every step, so only the current selection keeps it. Any
        /// other parameter does nothing.
        /// </summary>
        private void SetLoop(object param)
        {
            if (SelectedRecords == null)
                return;

            var theParam = param as string;
            if (theParam == "1")
            {
                //clear the IsLoop state for all steps
                foreach (var t in Steps)
                {
                    t.IsLoop = false;
                }
                // set Loop state of Selected Step
                foreach (var t in SelectedRecords.OfType<StepViewModel>().ToList())
                {
                    t.IsLoop = true;
                }
            }
            else if (theParam == "2")
            {
                //clear the IsLoop2 state for all steps
                foreach (var t in Steps)
                {
                    t.IsLoop2 = false;
                }
                //set Loop state of Selected Step
                foreach (var t in SelectedRecords.OfType<StepViewModel>().ToList())
                {
                    t.IsLoop2 = true;
                }
            }
        }
        private void LoadProfile(object param)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.DefaultExt = "prfl";
            op.Filter = "GearBox profile (.prfl)|*.prfl";
            if (op.ShowDialog() == true)
            {
                // The chosen file is read into _gearBox. ProcessNewConfig then rebuilds all view
                // models from it, discarding the current edits.
                _gearBox = Configuration.OpenProfile(op.FileName);
                ProcessNewConfig();
            }
        }
        private void ImportFromCSV(object param)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.DefaultExt = "CSV";
            op.Filter = "GearBox profile (.csv)|*.csv";
            if (op.ShowDialog() == true)
            {
                // A null result shows an error and leaves the current profile and view models
                // untouched.
                var csvProfile = CSVImporter.ImportFromCSV(op.FileName);
                if (csvProfile == null)
                {
                    MessageBox.Show("Incorrect CSV", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }

                _gearBox = csvProfile;
                ProcessNewConfig();
            }
        }
        /// <summary>
        /// Calls Reset, then enables only the channels the profile lists, each addressed by its
        /// Index. An Index at or beyond the channel count makes the indexer throw. Per-channel
        /// tolerances from the file override the general values, which stay at their reset
        /// defaults. Steps are appended in file order with the Index values they were stored with.
        /// </summary>
        private void ProcessNewConfig()
        {
            Reset();

            foreach (Solenoid sol in _gearBox.Solenoids)
            {
                PWMChannels[sol.Index].IsEnabled = true;
                PWMChannels[sol.Index].MaxValue = sol.MaxPWM;
                PWMChannels[sol.Index].DisplayName = sol.DisplayName;
                PWMChannels[sol.Index].Tolerance = sol.Tolerance;
                PWMChannels[sol.Index].Frequency = sol.Frequency;
                try
                {
                    // The stored color string is parsed with ColorConverter. A blank string, or
                    // one that fails to parse, falls back to the default color for that index.
                    PWMChannels[sol.Index].PreferredColor = string.IsNullOrWhiteSpace(sol.PreferredColor) ? Util.ColorByDefault(sol.Index) : (Color)ColorConverter.ConvertFromString(sol.PreferredColor);
                }
                catch (Exception)
                {
                    PWMChannels[sol.Index].PreferredColor = Util.ColorByDefault(sol.Index);
                }
                PWMChannels[sol.Index].IsDC = sol.IsDC;
                PWMChannels[sol.Index].ExpectedTestValue = sol.ExpectedTestValue;
            }

            foreach (Pressure press in _gearBox.Pressures)
            {
                DataChannels[press.Index].IsEnabled = true;
                try
                {
                    DataChannels[press.Index].PreferredColor = string.IsNullOrWhiteSpace(press.PreferredColor) ? Util.ColorByDefault(press.Index) : (Color)ColorConverter.ConvertFromString(press.PreferredColor);
                }
                catch (Exception)
                {
                    DataChannels[press.Index].PreferredColor = Util.ColorByDefault(press.Index);
                }
                DataChannels[press.Index].MaxValue = press.MaxValue;
                DataChannels[press.Index].Tolerance = press.Tolerance;
                DataChannels[press.Index].DisplayName = press.DisplayName;
                DataChannels[press.Index].CommentString = press.CommentString;
            }

            foreach (Step step in _gearBox.MainTestScenario.Steps)
            {
                StepViewModel sVM = StepToStepViewModel(step);
                Steps.Add(sVM);
            }
            GearBoxName = _gearBox.Name;
            IsNegative = _gearBox.IsNegative;
        }
        private void Exit(object param)
        {
            Application.Current.Shutdown();
        }
        /// <summary>
        /// Builds a fresh GearBoxProfile from the current state, keeping only enabled channels.
        /// Colors are stored as Color.ToString() text, which ProcessNewConfig parses back with
        /// ColorConverter. Cancelling the dialog changes nothing.
        /// </summary>
        private void SaveFileAs(object param)
        {
            SaveFileDialog sf = new SaveFileDialog();
            sf.AddExtension = true;
            sf.DefaultExt = "prfl";
            sf.Filter = "GearBox profile (.prfl)|*.prfl";
            sf.FileName = "Profile";
            // Process save file dialog box results 
            if (sf.ShowDialog() == true)
            {
                //Save as to file with XmlSerializer
                _gearBox = new GearBoxProfile(GearBoxName);

                _gearBox.IsNegative = IsNegative;

                //Save solenoid and pressure setting
                foreach (var t in PWMChannels.Where(t => t.IsEnabled))
                {
                    _gearBox.Solenoids.Add(new Solenoid() { DisplayName = t.DisplayName, Index = t.Index, MaxPWM = t.MaxValue, PreferredColor = t.PreferredColor.ToString(), Tolerance = t.Tolerance, Frequency = t.Frequency, ExpectedTestValue = t.ExpectedTestValue, IsDC = t.IsDC });
                }
                foreach (var t in DataChannels.Where(t => t.IsEnabled))
                {
                    _gearBox.Pressures.Add(new Pressure() { DisplayName = t.DisplayName, Index = t.Index, PreferredColor = t.PreferredColor.ToString(), MaxValue = t.MaxValue, Tolerance = t.Tolerance, CommentString = t.CommentString });
                }

                //Save mainTestScenario
                foreach (StepViewModel sVM in Steps)
                {
                    Step step = StepViewModelToStep(sVM);
                    // The steps with the highest and lowest Index get Mode 0, which clears every
                    // interpolation bit. With a single step, that step is both and is cleared.
                    if (step.Index == Steps.Max(t => t.Index) || step.Index == Steps.Min(t => t.Index))
                    {
                        step.Mode = 0;
                    }

                    _gearBox.MainTestScenario.Steps.Add(step);
                }

                // Sorting by Index writes the steps in Index order even if the collection order
                // differs.
                _gearBox.MainTestScenario.Steps.Sort((x, y) => x.Index.CompareTo(y.Index));

                //assign IsNegative values
                _gearBox.IsNegative = IsNegative;

                //save configuration
                XmlSerializer serializer = new XmlSerializer(typeof(GearBoxProfile));
                // StreamWriter creates the chosen file or overwrites an existing one, and
                // disposing it flushes the XML to disk.
                using (TextWriter writer = new StreamWriter(sf.FileName))
                {
                    serializer.Serialize(writer, _gearBox);
                }
            }
        }
        /// <summary>
        /// Discards all steps and channel settings without asking.
        /// </summary>
        private void NewFile(object param)
        {
            Reset();
        }
        private void SetPassThroughForAllSteps(object param)
        {
            foreach (StepViewModel step in Steps)
            {
                step.PassThrough = true;
            }
        }
        /// <summary>
        /// Clears both loop flags on every step, unlike SetLoop, which resets only one flag.
        /// </summary>
        private void ClearLoop(object param)
        {
            foreach (StepViewModel step in Steps)
            {
                step.IsLoop = false;
                step.IsLoop2 = false;
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Each access creates a new RelayCommand wrapping the private handler. The handlers
        /// receive the binding's CommandParameter, which only SetLoop reads.
        /// </summary>
        public ICommand AddStepCommand
        {
            get { return new RelayCommand(AddStep); }
        }
        public ICommand DeleteStepCommand
        {
            get { return new RelayCommand(DeleteStep); }
        }
        public ICommand CopyStepCommand
        {
            get { return new RelayCommand(CopyStep); }
        }
        public ICommand CutStepCommand
        {
            get { return new RelayCommand(CutStep); }
        }
        public ICommand PasteStepCommand
        {
            get { return new RelayCommand(PasteStep); }
        }
        public ICommand SetLoopCommand
        {
            get { return new RelayCommand(SetLoop); }
        }
        public ICommand ClearLoopCommand
        {
            get { return new RelayCommand(ClearLoop); }
        }

        public ICommand LoadProfileCommand
        {
            get { return new RelayCommand(LoadProfile); }
        }
        public ICommand SetPassThroughForAllStepsCommand
        {
            get { return new RelayCommand(SetPassThroughForAllSteps); }
        }
        public ICommand SaveProfileAsCommand
        {
            get { return new RelayCommand(SaveFileAs); }
        }
        public ICommand NewFileCommand
        {
            get { return new RelayCommand(NewFile); }
        }
        public ICommand ExitCommand
        {
            get { return new RelayCommand(Exit); }
        }
        public ICommand ImportFromCSVCommand
        {
            get { return new RelayCommand(ImportFromCSV); }
        }
        #endregion
    }
}
