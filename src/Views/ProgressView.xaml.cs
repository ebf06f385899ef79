/*
 * Shows the page for the engine's apply phase, with the given ProgressViewModel set as DataContext
 * before InitializeComponent loads the XAML that binds to it.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for ProgressView.xaml
    /// </summary>
    public partial class ProgressView : UserControl
    {
        public ProgressView(ProgressViewModel progressViewModel)
        {
            this.DataContext = progressViewModel;
            InitializeComponent();
        }
    }
}
