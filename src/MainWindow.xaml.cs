using System.Windows.Controls;

namespace HTControlEditor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Hands the grid's selected rows to the view model, which Delete, Copy, Cut and Set loop
        /// read.
        /// </summary>
        private void StepsGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((MainViewModel)DataContext).SelectedRecords = ((DataGrid)sender).SelectedItems;
        }
    }
}
