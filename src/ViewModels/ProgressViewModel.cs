/*
 * Backs the page shown while the engine applies the plan. The engine's progress events set the
 * percentage that the view's progress bar shows, and once the user has confirmed cancel they answer
 * Cancel so that the engine rolls back. ApplyComplete stores the engine's status as the
 * bootstrapper's exit code and shows the finish page.
 */
using System;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Properties;
using BoardmakerBA.BootstrapperApplication.Views;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class ProgressViewModel : ViewModelBase
    {
        private ICommand _cancelCommand;
        /// <summary>
        /// Holds the last overall percentage that the engine reported. The setter announces each
        /// new value so that the bound progress bar moves.
        /// </summary>
        private int _progress;

        public ProgressViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            InitializeEvents();
        }

        #region Properties

        public string Title { get; set; }

        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                OnPropertyChanged("Progress");
            }
        }

        /// <summary>
        /// Tells what the engine is doing, after the wizard's mode.
        /// </summary>
        public string Message
        {
            get
            {
                // Canceled is checked before the mode, so once cancel is confirmed, the canceling
                // text replaces the repair, uninstall or install text.
                if (this.MainWindowViewModel.Canceled)
                    return Resources.strPleaseWaitWhileCanceling;
                switch (this.InstallationMode)
                {
                    case InstallationMode.Repair:
                        return Resources.strPleaseWaitWhileRepairing;
                    case InstallationMode.Uninstall:
                        return Resources.strPleaseWaitWhileUninstalling;
                    default:
                        return Resources.strPleaseWaitWhileInstalling;
                }
            }
        }
        #endregion

        #region Commands

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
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
            // Message is computed on each read and has no field of its own. It is announced again
            // whenever MainWindowViewModel reports a change to InstallationMode or Canceled.
            this.MainWindowViewModel.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "InstallationMode" || e.PropertyName == "Canceled")
                    OnPropertyChanged("Message");
            };
            Bootstrapper.ApplyBegin += ApplyBegin;
            // All three engine progress events feed UpdateProgress with the overall percentage.
            // Because of that, the bar does not restart for each package or phase.
            Bootstrapper.CacheAcquireProgress += (sender, e) => UpdateProgress(e.OverallPercentage, e);
            Bootstrapper.Progress += (sender, e) => UpdateProgress(e.OverallPercentage, e);
            Bootstrapper.ExecuteProgress += (sender, e) => UpdateProgress(e.OverallPercentage, e);
            Bootstrapper.ApplyComplete += ApplyComplete;
        }

        private void ApplyBegin(object sender, ApplyBeginEventArgs e)
        {
            this.BurnInstallationState = BurnInstallationState.Applying;
        }

        private void UpdateProgress(int percentage, ResultEventArgs e)
        {
            // The flag is checked on every progress callback. A cancel confirmed during apply
            // therefore reaches the engine at its next report, and the engine keeps working until
            // then.
            this.Progress = percentage;
            if (this.MainWindowViewModel.Canceled)
                e.Result = Result.Cancel;
        }

        private void ApplyComplete(object sender, ApplyCompleteEventArgs e)
        {
            this.Model.FinalResult = e.Status;
            // A negative status is a failing HRESULT. For example, 0x80070642, the user-exit code,
            // is negative as an int, so a canceled apply also ends as Failed. FinishViewModel
            // checks Canceled first and still shows the canceled texts.
            this.BurnInstallationState = e.Status < 0 ? BurnInstallationState.Failed : BurnInstallationState.Applied;
            // ApplyComplete arrives on the engine's thread, while FinishView is a WPF control that
            // must be created on the UI thread. BeginInvoke queues that work to the dispatcher
            // without blocking the engine.
            this.Model.Bootstrapper.Dispatcher.BeginInvoke((Action)delegate()
            {
                // This reuses the FinishViewModel built at start-up. Its texts are computed when
                // read, so they reflect the state that was just set above.
                this.MainWindowViewModel.CurrentView = new FinishView(this.MainWindowViewModel.FinishViewModel);
            });
        }
        #endregion
    }
}
