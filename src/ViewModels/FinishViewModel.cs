/*
 * Backs the last page, shown after apply or when DetectComplete finds another edition installed.
 * MainWindowViewModel builds it at start-up, so its texts are worked out each time the page reads
 * them, from the wizard's state at that moment. Close shuts the bootstrapper's dispatcher down, so
 * that BootstrapperApplication.Run goes on to quit the engine with the final result.
 */
using System.Windows.Input;
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Properties;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class FinishViewModel : ViewModelBase
    {
        private ICommand _closeCommand;

        public FinishViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
        }

        #region Properties

        public string Title
        {
            get { return this.Model.BundleInfo.BundleAttributes.DisplayName; }
        }

        public string Subtitle
        {
            get { return Texts()[0]; }
        }

        public string AdditionalInfo
        {
            get { return Texts()[1]; }
        }
        #endregion

        #region Commands

        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand(param => this.Bootstrapper.Dispatcher.InvokeShutdown(), param => true);
                }
                return _closeCommand;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// The page's subtitle and additional text for the way the wizard ended.
        /// </summary>
        private string[] Texts()
        {
            if (this.MainWindowViewModel.Canceled)
                return new string[] { Resources.strActionCanceled, string.Empty };
            if (this.BurnInstallationState == BurnInstallationState.Failed)
                return new string[] { Resources.strError, Resources.strSeeLog };
            switch (this.InstallationMode)
            {
                case InstallationMode.OldVersion:
                    return new string[] { Resources.strOldVersionFoundTitle, Resources.strOldVerionAdditionalInfo };
                case InstallationMode.Repair:
                    return new string[] { Resources.strRepairComplete, Resources.strRepairThankyou };
                case InstallationMode.Uninstall:
                    return new string[] { Resources.strUninstallComplete, Resources.strUninstallThankyou };
                default:
                    return new string[] { Resources.strInstallComplete, Resources.strInstallThankyou };
            }
        }
        #endregion
    }
}
