/*
 * Code-behind for the main installer window. It binds the window to the view model, supplies the
 * native handle the engine needs, follows right-to-left UI cultures, and lets a left-button drag
 * move the window.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System.Globalization;

namespace BoardmakerBA.BootstrapperApplication
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(MainWindowViewModel viewModel)
        {
            this.DataContext = viewModel;
            // EnsureHandle creates the Win32 handle before the window is shown, so ApplyAction can
            // pass a real owner handle to the engine.
            viewModel.Hwnd = new WindowInteropHelper(this).EnsureHandle();
            InitializeComponent();
            this.FlowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.FlowDirection.RightToLeft : System.Windows.FlowDirection.LeftToRight;
            this.Closing += ((sender, e) =>
            {
                // Stopping the dispatcher ends Dispatcher.Run, which lets Run continue to
                // Engine.Quit.
                viewModel.Model.Bootstrapper.Dispatcher.InvokeShutdown();
            });
            this.MouseDown += new MouseButtonEventHandler(this.MainWindow_MouseDown);
        }

        private void MainWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
