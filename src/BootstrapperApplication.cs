/*
 * Run hosts the installer UI on the thread the engine calls it on. It builds the model, view model
 * and window, starts detection and shows the window. It then pumps the dispatcher until a shutdown
 * is invoked and passes the model's FinalResult to Engine.Quit.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Windows.Threading;

[assembly: BootstrapperApplication(typeof(BoardmakerBA.BootstrapperApplication.BootstrapperApplication))]

namespace BoardmakerBA.BootstrapperApplication
{
    public class BootstrapperApplication : Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication, IDisposable
    {
        public Dispatcher Dispatcher { get; private set; }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool managed)
        {
        }

        protected override void Run()
        {
            Engine.CloseSplashScreen();
            Dispatcher = Dispatcher.CurrentDispatcher;
            Model model = new Model(this);
            MainWindowViewModel mainWindowViewModel = new MainWindowViewModel(model);
            MainWindow mainWindow = new MainWindow(mainWindowViewModel);
            // Detection starts only after the view model exists, so its DetectBegin and
            // DetectComplete handlers are already attached.
            Engine.Detect();
            Engine.Log(LogLevel.Verbose, "Creating UI");
            mainWindow.Show();
            Dispatcher.Run();
            Engine.Quit(model.FinalResult);
        }
    }
}
