/*
 * Shows the finish page, with the given FinishViewModel set as DataContext before
 * InitializeComponent loads the page's XAML and its bindings.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for FinishView.xaml
    /// </summary>
    public partial class FinishView : UserControl
    {
        public FinishView(FinishViewModel finishViewModel)
        {
            this.DataContext = finishViewModel;
            InitializeComponent();
        }
    }
}
