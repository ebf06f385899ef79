/*
 * Base of every wizard page's view model. It holds the MainWindowViewModel that owns the page and
 * passes the shared wizard state through to it, so every page reads and writes the same
 * InstallationMode and BurnInstallationState.
 */
using System.Globalization;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Helpers;
using BoardmakerBA.BootstrapperApplication.Properties;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class ViewModelBase : NotifyPropertyChanged
    {
        public ViewModelBase(MainWindowViewModel mainWindowViewModel)
        {
            this.MainWindowViewModel = mainWindowViewModel;
        }

        public MainWindowViewModel MainWindowViewModel { get; private set; }

        public Model Model
        {
            get { return this.MainWindowViewModel.Model; }
        }

        public Engine Engine
        {
            get { return this.Model.Engine; }
        }

        public BootstrapperApplication Bootstrapper
        {
            get { return this.Model.Bootstrapper; }
        }

        public InstallationMode InstallationMode
        {
            get { return this.MainWindowViewModel.InstallationMode; }
            set { this.MainWindowViewModel.InstallationMode = value; }
        }

        public BurnInstallationState BurnInstallationState
        {
            get { return this.MainWindowViewModel.BurnInstallationState; }
            set { this.MainWindowViewModel.BurnInstallationState = value; }
        }

        /// <summary>
        /// Asks the same cancel confirmation as the wizard's other pages and stores the answer in
        /// MainWindowViewModel.Canceled.
        /// </summary>
        protected void ConfirmCancel()
        {
            lock (this)
            {
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading : MessageBoxOptions.None;
                this.MainWindowViewModel.Canceled = MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question, MessageBoxResult.No, options) == MessageBoxResult.Yes;
            }
        }
    }
}
