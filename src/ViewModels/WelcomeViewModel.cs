/*
 * Backs the first wizard page. Its constructor fills the title, subtitle, extra text, a version
 * line and the cancel caption from localized resources and the bundle's display name. The Next
 * command moves to the directory-selection page. Cancel asks for confirmation and only stores the
 * answer in MainWindowViewModel.Canceled. PlanComplete shuts the bootstrapper dispatcher down when
 * that flag is set, and otherwise shows the progress page and applies the plan, while ExecuteError
 * shows each error message in its own box.
 */
using System;
using System.Windows;
using System.Windows.Input;

using View = BoardmakerBA.BootstrapperApplication.Views;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BoardmakerBA.BootstrapperApplication.Properties;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class WelcomeViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command is created on first access and cached, so every binding gets the same
        /// command instance.
        /// </summary>
        private ICommand _nextCommand;
        private ICommand _cancelCommand;

        public WelcomeViewModel(MainWindowViewModel mainViewModel) : base(mainViewModel)
        {
            InitializeEvents();
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string AdditionalInfo { get; set; }

        public string VersionInfo { get; set; }

        /// <summary>
        /// Holds the cancel caption for the view, read once from Resources.strCancel.
        /// </summary>
        public string StrCancel { get; set; }

        public ICommand NextCommand
        {
            get
            {
                return _nextCommand ?? (_nextCommand = new RelayCommand(
                            param =>
                            {
                                // There is no Back command on this page. Next is always enabled
                                // and hands the shared DirectorySelectionViewModel to a new view.
                                MainWindowViewModel.CurrentView = new View.DirectorySelectionView(MainWindowViewModel.DirectorySelectionViewModel);
                            },
                            param =>
                            {
                                return true;
                            }));
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(
                            param =>
                            {
                                // Locks on this instance, the same monitor ExecuteError takes. The
                                // prompt defaults to No, and right-to-left cultures also get
                                // RtlReading.
                                lock (this)
                                {
                                    if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                    {
                                        if (System.Windows.MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question, MessageBoxResult.No,
                                                                    MessageBoxOptions.RtlReading) == MessageBoxResult.Yes)
                                        {
                                            // Yes sets Canceled and No clears it, so only the
                                            // latest answer counts when PlanComplete reads the
                                            // flag.
                                            MainWindowViewModel.Canceled = true;
                                        }
                                        else MainWindowViewModel.Canceled = false;
                                    }
                                    else
                                    {
                                        if (System.Windows.MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                                        {
                                            MainWindowViewModel.Canceled = true;
                                        }
                                        else MainWindowViewModel.Canceled = false;
                                    }
                                }
                            },
                            param =>
                            {
                                return true;
                            }));
            }
        }

        private void InitializeEvents()
        {
            Title = Model.BundleInfo.BundleAttributes.DisplayName;
            // Both format strings get the display name as their only argument. These are plain
            // auto-properties, so the values stay as set here.
            Subtitle = string.Format(Resources.strWelcomeTitle, Model.BundleInfo.BundleAttributes.DisplayName);
            AdditionalInfo = string.Format(Resources.strWelcomeInfo, Model.BundleInfo.BundleAttributes.DisplayName);
            // The version text is a literal appended after the localized label and a space; it is
            // not read from the bundle.
            VersionInfo = Resources.strVersion + " 6.1.8";
            StrCancel = Resources.strCancel;
        }

        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // A Yes to the cancel prompt makes planning end the run by shutting down the
            // bootstrapper's dispatcher.
            if (MainWindowViewModel.Canceled)
            {
                Bootstrapper.Dispatcher.InvokeShutdown();
            }
            else
            {
                // BeginInvoke queues the page change to the UI thread without waiting, so
                // ApplyAction may run first.
                Model.Bootstrapper.Dispatcher.BeginInvoke((Action)(() => MainWindowViewModel.CurrentView = new View.ProgressView(MainWindowViewModel.ProgressViewModel)));
                MainWindowViewModel.ApplyAction();
            }
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock (this)
            {
                // Each error is shown in its own box with an empty caption. Nothing here stops the
                // installation or records a failure state.
                var errorMessage = e.ErrorMessage;
                if (System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    System.Windows.Forms.MessageBox.Show(errorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                                           System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RtlReading);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(errorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                                            System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
        }
    }
}
