/*
 * Drives the wizard's final confirmation page. Its heading text is filled once from the bundle's
 * display name and localized resources. It exposes Back, Install and Cancel commands for the view
 * to bind. Install records the mode and asks MainWindowViewModel to plan an install. PlanComplete
 * shuts the bootstrapper dispatcher down when the user has confirmed cancel, and otherwise
 * switches to the progress page and applies the plan. Cancel only records the user's answer in
 * MainWindowViewModel.Canceled, and the first execution error marks the run cancelled and failed
 * and is reported in a message box.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Properties;
using View = BoardmakerBA.BootstrapperApplication.Views;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class ReadyToInstallViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command is created on first read and cached here, so every binding receives the
        /// same instance.
        /// </summary>
        private ICommand _backCommand;
        private ICommand _installCommand;
        private ICommand _cancelCommand;

        public ReadyToInstallViewModel(MainWindowViewModel mainViewModel) : base(mainViewModel)
        {
            InitializeEvents();
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public string AdditionalInfo { get; set; }

        public ICommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new RelayCommand(
                            param =>
                            {
                                // A new documents-selection view is built around the view model
                                // held by MainWindowViewModel, so choices made on that page
                                // survive going back.
                                MainWindowViewModel.CurrentView = new View.DocumentsSelectionView(MainWindowViewModel.DocumentsSelectionViewModel);
                            },
                            param =>
                            {
                                return true;
                            }));
            }
        }

        public ICommand InstallCommand
        {
            get
            {
                return _installCommand ?? (_installCommand = new RelayCommand(
                            param =>
                            {
                                // Setting Install also clears a Cancel mode left by an earlier
                                // error, so ExecuteError will report the next error again.
                                InstallationMode = InstallationMode.Install;
                                // This call only requests a plan. PlanComplete is the method here
                                // that shows the progress page and applies the plan.
                                MainWindowViewModel.PlanAction(LaunchAction.Install);
                            },
                            param =>
                            {
                                return true;
                            }));
            }
        }

        /// <summary>
        /// Always true, because the command's predicate returns true. Reading it also creates the
        /// command if it does not exist yet.
        /// </summary>
        public bool InstallEnabled
        {
            get
            {
                return InstallCommand.CanExecute(this);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand ?? (_cancelCommand = new RelayCommand(
                            param =>
                            {
                                // Locks the same monitor as ExecuteError, so on this page the
                                // cancel prompt and an error box never run at the same time.
                                lock (this)
                                {
                                    // Right-to-left UI cultures get the same prompt with
                                    // RtlReading. In both branches No is the default button, so
                                    // pressing Enter keeps setup running.
                                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                    {
                                        if (System.Windows.MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question, MessageBoxResult.No,
                                                                    MessageBoxOptions.RtlReading) == MessageBoxResult.Yes)
                                        {
                                            // Yes sets the flag and No clears it. Nothing closes
                                            // here; the flag only takes effect where Canceled is
                                            // read, as in PlanComplete.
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
            // Runs once from the constructor. These are plain auto-properties without change
            // notification, so the text stays fixed for the page's life, and the display name is
            // the single format argument for the subtitle.
            Title = Model.BundleInfo.BundleAttributes.DisplayName;
            Subtitle = string.Format(Resources.strReadyToInstallTitle, Model.BundleInfo.BundleAttributes.DisplayName);
            AdditionalInfo = Resources.strReadyToInstallInfo;
            // The one PlanComplete handler of the wizard: it applies the install plan made here and
            // the repair and uninstall plans of the maintenance page.
            Bootstrapper.PlanComplete += PlanComplete;
        }

        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // Canceled holds the last answer to the Cancel prompt. A Yes stops the bootstrapper's
            // dispatcher instead of applying the plan.
            if (MainWindowViewModel.Canceled)
            {
                Bootstrapper.Dispatcher.InvokeShutdown();
            }
            else
            {
                // BeginInvoke queues the page switch on the UI dispatcher and returns at once, so
                // ApplyAction starts without waiting for the progress page to appear.
                Model.Bootstrapper.Dispatcher.BeginInvoke((Action)(() => MainWindowViewModel.CurrentView = new View.ProgressView(MainWindowViewModel.ProgressViewModel)));
                MainWindowViewModel.ApplyAction();
            }
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock (this)
            {
                // Only the first error is reported. It sets the mode to Cancel, and every later
                // error returns here until InstallCommand sets Install again.
                if (InstallationMode.Equals(InstallationMode.Cancel)) return;

                InstallationMode = InstallationMode.Cancel;
                BurnInstallationState = BurnInstallationState.Failed;

                string strErrorMessage = e.ErrorMessage;

                // ServiceNotification shows the box on the active desktop without an owner window,
                // and right-to-left cultures also get RtlReading. The caption is empty.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    System.Windows.Forms.MessageBox.Show(strErrorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                                            System.Windows.Forms.MessageBoxDefaultButton.Button1, (System.Windows.Forms.MessageBoxOptions.ServiceNotification | System.Windows.Forms.MessageBoxOptions.RtlReading));
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(strErrorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation,
                                            System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.ServiceNotification);
                }
            }
        }
    }
}
