namespace HTControlEditor
{
    /// <summary>
    /// Логика взаимодействия для AOEditWindow.xaml
    /// </summary>
    public partial class AOEditWindow
    {
        /// <summary>
        /// Has no logic of its own; its DataContext is an AnalogOutputsViewModel copy set by the
        /// caller.
        /// </summary>
        public AOEditWindow()
        {
            this.InitializeComponent();
        }
    }
}
