/*
 * Code-behind for the welcome control, which receives its view model from its creator and binds
 * its markup to it.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : UserControl
    {
        public WelcomeView(WelcomeViewModel WelcomeViewModel)
        {
            // Set before InitializeComponent so the markup's bindings find this view model as soon
            // as they are created.
            this.DataContext = WelcomeViewModel;
            InitializeComponent();
        }
    }
}
