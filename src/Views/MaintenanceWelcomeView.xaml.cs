/*
 * Code-behind for the maintenance welcome control, which is handed its view model by its creator
 * and binds its markup to it.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for MaintenanceWelcomeView.xaml
    /// </summary>
    public partial class MaintenanceWelcomeView : UserControl
    {
        public MaintenanceWelcomeView(MaintenanceWelcomeViewModel maintenanceWelcomeViewModel)
        {
            // Set first so the markup loaded next inherits this view model as the binding source
            // for its elements.
            this.DataContext = maintenanceWelcomeViewModel;
            InitializeComponent();
        }
    }
}
