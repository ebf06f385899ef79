/*
 * Code-behind for the documents selection control, which receives its view model from the caller
 * and makes it the binding source.
 */
using System.Windows;
using System.Windows.Controls;
using BoardmakerBA.BootstrapperApplication.ViewModels;

namespace BoardmakerBA.BootstrapperApplication.Views
{
    /// <summary>
    /// Interaction logic for DocumentsSelectionView.xaml
    /// </summary>
    public partial class DocumentsSelectionView : UserControl
    {
        public DocumentsSelectionView(DocumentsSelectionViewModel DocumentsSelectionViewModel)
        {
            // The view model is in place before the markup is built, so bindings pick it up as
            // soon as they exist.
            this.DataContext = DocumentsSelectionViewModel;
            InitializeComponent();
        }
    }
}
