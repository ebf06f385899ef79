/*
 * Code-behind for the standard library control, which is given its view model by the caller and
 * uses it as the binding source.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for StandardLibraryView.xaml
    /// </summary>
    public partial class StandardLibraryView : UserControl
    {
        public StandardLibraryView(StandardLibraryViewModel StandardLibraryViewModel)
        {
            // The DataContext comes first, so elements created by the markup inherit this view
            // model when their bindings are set up.
            this.DataContext = StandardLibraryViewModel;
            InitializeComponent();
        }
    }
}
