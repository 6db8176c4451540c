/*
 * A channel view model that adds a DC flag, a frequency and an expected test value. The
 * constructor starts these at false, 1000 and 0.
 */
namespace HTControlEditor.ViewModels
{
    public class SolViewModel : BaseChannelViewModel
    {
        public SolViewModel(int index) : base(index)
        {
            // Setting the fields directly, rather than the properties, raises no change
            // notifications during construction.
            _frequency = 1000;
            _expectedTestValue = 0;
            _isDC = false;

        }

        private bool _isDC;
        public bool IsDC
        {
            get { return _isDC; }
            set
            {
                _isDC = value;
                OnPropertyChanged("IsDC");
            }
        }

        /// <summary>
        /// Frequency is a ushort, so it holds only values from 0 to 65535.
        /// </summary>
        private ushort _frequency;
        public ushort Frequency
        {
            get { return _frequency; }
            set
            {
                _frequency = value;
                OnPropertyChanged("Frequency");
            }
        }

        private double _expectedTestValue;
        public double ExpectedTestValue
        {
            get { return _expectedTestValue; }
            set
            {
                _expectedTestValue = value;
                OnPropertyChanged("ExpectedTestValue");
            }
        }
    }
}
