/*
 * Backs the first page when the bundle is already installed. Repair and Uninstall set the wizard's
 * mode and ask MainWindowViewModel to plan that action; ReadyToInstallViewModel's PlanComplete then
 * shows the progress page and applies the plan. Cancel asks the same confirmation as the other
 * pages.
 */
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Properties;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class MaintenanceWelcomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command is created on its first read and then reused, so every binding gets the
        /// same instance.
        /// </summary>
        private ICommand _repairCommand, _uninstallCommand, _cancelCommand;

        public MaintenanceWelcomeViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            // The texts are set once, here, from the bundle's display name and the resources.
            // These auto-properties raise no change notice, so they are meant to be filled before
            // the view reads them.
            InitializeEvents();
        }

        #region Properties

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string AdditionalInfo { get; set; }
        #endregion

        #region Commands

        public ICommand RepairCommand
        {
            get
            {
                if (_repairCommand == null)
                {
                    _repairCommand = new RelayCommand(
                        param =>
                        {
                            // The mode is stored before planning because it is shared wizard
                            // state. ProgressViewModel.Message and FinishViewModel's texts read it
                            // later to choose their repair wording.
                            this.InstallationMode = InstallationMode.Repair;
                            this.MainWindowViewModel.PlanAction(LaunchAction.Repair);
                        },
                        param => true
                    );
                }
                return _repairCommand;
            }
        }

        public ICommand UninstallCommand
        {
            get
            {
                if (_uninstallCommand == null)
                {
                    _uninstallCommand = new RelayCommand(
                        param =>
                        {
                            // Once the apply succeeds, this mode makes FinishViewModel show the
                            // uninstall texts. A confirmed cancel or a failed apply takes
                            // precedence over it.
                            this.InstallationMode = InstallationMode.Uninstall;
                            this.MainWindowViewModel.PlanAction(LaunchAction.Uninstall);
                        },
                        param => true
                    );
                }
                return _uninstallCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    // The answer only sets MainWindowViewModel.Canceled. ProgressViewModel reads
                    // that flag to answer Cancel to the engine, and FinishViewModel reads it to
                    // pick the canceled texts.
                    _cancelCommand = new RelayCommand(param => ConfirmCancel(), param => true);
                }
                return _cancelCommand;
            }
        }
        #endregion

        #region Private Methods

        private void InitializeEvents()
        {
            Title = this.Model.BundleInfo.BundleAttributes.DisplayName;
            Subtitle = Resources.strRepairSubtitle;
            AdditionalInfo = Resources.strRepairAdditional;
        }
        #endregion
    }
}
