/*
 * Code-behind for a user control whose only job is to take a view model from its creator and bind
 * its markup to it.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for CountryLibraryView.xaml
    /// </summary>
    public partial class CountryLibraryView : UserControl
    {
        public CountryLibraryView(CountryLibraryViewModel CountryLibraryViewModel)
        {
            // Set before the markup loads, so bindings find this view model as they are created.
            this.DataContext = CountryLibraryViewModel;
            InitializeComponent();
        }
    }
}
