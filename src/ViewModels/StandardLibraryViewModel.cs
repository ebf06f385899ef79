/*
 * Backs the wizard page where the user answers yes or no for the optional library. The choice is
 * stored in Model.InstallSexuality as "2" for yes and "1" for no. The two radio properties read
 * their state from that model value rather than from their own fields, so the page reflects
 * whatever the model holds when bound. Back returns to the directory-selection page and Next goes
 * on to the country-library page, each time wrapping the view model that MainWindowViewModel
 * keeps. Cancel only stores the confirmed answer in MainWindowViewModel.Canceled, which
 * PlanComplete reads.
 */
using BoardmakerBA.BootstrapperApplication.Properties;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Windows.Input;
using System.Globalization;
using View = BoardmakerBA.BootstrapperApplication.Views;
using System.Windows;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    public class StandardLibraryViewModel : ViewModelBase
    {
        /// <summary>
        /// Each command is created lazily on first read and cached, so bindings always get one
        /// instance per page.
        /// </summary>
        private ICommand _backCommand;
        private ICommand _nextCommand;
        private ICommand _cancelCommand;

        /// <summary>
        /// Each getter overwrites its field from the model, so these fields only mirror
        /// Model.InstallSexuality.
        /// </summary>
        private bool _radioYesIsCheck;
        private bool _radioNoIsCheck;

        public StandardLibraryViewModel(MainWindowViewModel mainViewModel) : base(mainViewModel)
        {
            InitializeEvents();
        }

        public string Title { get; set; }

        public string Subtitle { get; set; }

        public bool RadioYesIsCheck
        {
            get
            {
                // InstallSexuality "2" gives Yes true and No false, and "1" gives the reverse. Any
                // other value, null included, leaves both false.
                if (Model.InstallSexuality == "2")
                    return _radioYesIsCheck = true;
                else
                    return _radioYesIsCheck = false;
            }
            set
            {
                // Only a true value writes the model. Setting false leaves Model.InstallSexuality
                // unchanged, so the stored choice comes from whichever setter last received true.
                _radioYesIsCheck = value;
                if (_radioYesIsCheck)
                {
                    Model.InstallSexuality = "2";
                }
                // Only this property is announced and RadioNoIsCheck is not raised, so a binding
                // to it updates only when its own setter runs or it is read again.
                OnPropertyChanged("RadioYesIsCheck");
            }
        }

        public bool RadioNoIsCheck
        {
            get
            {
                if (Model.InstallSexuality == "1")
                    return _radioNoIsCheck = true;
                else
                    return _radioNoIsCheck = false;
            }
            set
            {
                // Mirrors RadioYesIsCheck: true stores "1", and false changes nothing.
                _radioNoIsCheck = value;
                if (_radioNoIsCheck)
                {
                    Model.InstallSexuality = "1";
                }
                OnPropertyChanged("RadioNoIsCheck");
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand = new RelayCommand(
                            param =>
                            {
                                // A fresh view is created each time, but it gets the shared
                                // DirectorySelectionViewModel, so values entered there persist.
                                MainWindowViewModel.CurrentView = new View.DirectorySelectionView(MainWindowViewModel.DirectorySelectionViewModel);
                            },
                            param =>
                            {
                                return true;
                            }));
            }
        }

        public ICommand NextCommand
        {
            get
            {
                return _nextCommand ?? (_nextCommand = new RelayCommand(
                            param =>
                            {
                                // Next is always enabled because its predicate returns true. A
                                // page with neither radio checked can still move on with the model
                                // value unchanged.
                                MainWindowViewModel.CurrentView = new View.CountryLibraryView(MainWindowViewModel.CountryLibraryViewModel);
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
                                // Yes sets MainWindowViewModel.Canceled, any other answer clears
                                // it, and No is the default button. The lock uses this instance,
                                // the same monitor ExecuteError takes.
                                lock (this)
                                {
                                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                    {
                                        if (System.Windows.MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo,
                                                                    MessageBoxImage.Question, MessageBoxResult.No,
                                                                    MessageBoxOptions.RtlReading) == MessageBoxResult.Yes)
                                        {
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
            // Runs once from the constructor. Unlike the other pages, Subtitle here is a fixed
            // resource string and is not formatted with the display name.
            Subtitle = Resources.strSelectSexualityInfo;
        }

        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            // If the last Cancel prompt was answered Yes, the bootstrapper's dispatcher is shut
            // down instead of applying the plan.
            if (MainWindowViewModel.Canceled)
            {
                Bootstrapper.Dispatcher.InvokeShutdown();
            }
            else
            {
                // The view switch is queued to the UI dispatcher, which returns at once, so
                // ApplyAction is called before the progress page has necessarily appeared.
                Model.Bootstrapper.Dispatcher.BeginInvoke((Action)(() => MainWindowViewModel.CurrentView = new View.ProgressView(MainWindowViewModel.ProgressViewModel)));
                MainWindowViewModel.ApplyAction();
            }
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock (this)
            {
                // Unlike the confirmation page, every error is shown and no install state is
                // changed. The box has an empty caption and no ServiceNotification flag;
                // right-to-left cultures get RtlReading.
                var errorMessage = e.ErrorMessage;
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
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
