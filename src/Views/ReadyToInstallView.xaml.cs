/*
 * Code-behind for the ready-to-install control, which takes its view model through the constructor
 * and binds its markup to it.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for ReadyToInstallView.xaml
    /// </summary>
    public partial class ReadyToInstallView : UserControl
    {
        public ReadyToInstallView(ReadyToInstallViewModel ReadyToInstallViewModel)
        {
            // Assigned before the markup loads, so its bindings resolve against this view model
            // from the start.
            this.DataContext = ReadyToInstallViewModel;
            InitializeComponent();
        }
    }
}
