/*
 * Code-behind for the directory selection control, which gets its view model passed in by the
 * caller rather than building one itself.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for DirectorySelectionView.xaml
    /// </summary>
    public partial class DirectorySelectionView : UserControl
    {
        public DirectorySelectionView(DirectorySelectionViewModel DirectorySelectionViewModel)
        {
            // Assigned ahead of InitializeComponent, so every binding in the loaded markup already
            // resolves against this view model.
            this.DataContext = DirectorySelectionViewModel;
            InitializeComponent();
        }
    }
}
