/*
 * A channel view model that adds only a free-text comment to the base fields. Its starting color
 * comes from its index.
 */
namespace HTControlEditor.ViewModels
{
    public class PressViewModel : BaseChannelViewModel
    {
        public PressViewModel(int index) : base(index) { }

        private string _commentString;
        public string CommentString
        {
            get { return _commentString; }
            set
            {
                _commentString = value;
                OnPropertyChanged("CommentString");
            }
        }
    }
}
