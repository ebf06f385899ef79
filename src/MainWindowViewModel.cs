/*
 * Drives the installer wizard by owning one view model per page, each given this instance, and by
 * switching the displayed page through CurrentView. Construction subscribes to the engine's detect
 * and error events. DetectBegin records whether the bundle is already installed, and
 * DetectComplete then picks the first page on the UI dispatcher. Pages plan and apply through
 * PlanAction and ApplyAction. A confirmed close and an engine error both set InstallationMode to
 * Cancel, and a cancel outside the apply phase also shuts the dispatcher down.
 */
using BoardmakerBA.BootstrapperApplication.Enums;
using BoardmakerBA.BootstrapperApplication.Helpers;
using BoardmakerBA.BootstrapperApplication.Properties;
using BoardmakerBA.BootstrapperApplication.ViewModels;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using ErrorEventArgs = Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs;

namespace BoardmakerBA.BootstrapperApplication
{
    public class MainWindowViewModel : NotifyPropertyChanged
    {
        private FrameworkElement _currentView;
        private Model _model;
        private BurnInstallationState _burnInstallationState;
        private InstallationMode _installationMode;
        private bool _canceled;
        private ICommand _closeCommand;
        private ICommand _minimizeCommand;

        /// <summary>
        /// Setting always raises the change, even for the same element. DetectComplete assigns it
        /// only through the bootstrapper dispatcher, and Minimize depends on it being hosted in the
        /// window.
        /// </summary>
        public FrameworkElement CurrentView
        {
            get { return this._currentView; }
            set
            {
                this._currentView = value;
                OnPropertyChanged("CurrentView");
            }
        }

        /// <summary>
        /// Hwnd starts at zero and is filled in by MainWindow's constructor. InitializeEvents comes
        /// last so every page view model exists before a detect handler can select a page. It must
        /// run before Run calls Engine.Detect.
        /// </summary>
        public MainWindowViewModel(Model model)
        {
            this._model = model;
            this.Hwnd = IntPtr.Zero;
            this.BurnInstallationState = BurnInstallationState.Initializing;
            this.InstallationMode = InstallationMode.Undefined;

            this.MaintenanceWelcomeViewModel = new MaintenanceWelcomeViewModel(this);
            this.WelcomeViewModel = new WelcomeViewModel(this);
            this.DirectorySelectionViewModel = new DirectorySelectionViewModel(this);
            this.StandardLibraryViewModel = new StandardLibraryViewModel(this);
            this.CountryLibraryViewModel = new CountryLibraryViewModel(this);
            this.DocumentsSelectionViewModel = new DocumentsSelectionViewModel(this);
            this.ReadyToInstallViewModel = new ReadyToInstallViewModel(this);
            this.ProgressViewModel = new ProgressViewModel(this);
            this.FinishViewModel = new FinishViewModel(this);
            this.InitializeEvents();
        }
        
        public Model Model
        {
            get { return this._model; }
        }

        #region Underlying Bootstrapper properties
        public BootstrapperApplication Bootstrapper
        {
            get { return this._model.Bootstrapper; }
        }


        /// <summary>
        /// Owner handle handed to Engine.Apply; it stays zero until MainWindow calls EnsureHandle.
        /// </summary>
        public IntPtr Hwnd { get; set; }

        /// <summary>
        /// Raises a change only when the value differs. It stays Initializing until DetectBegin
        /// sets Present or NotPresent, and becomes Failed after the first reported engine error.
        /// </summary>
        public BurnInstallationState BurnInstallationState
        {
            get
            {
                return this._burnInstallationState;
            }

            set
            {
                if (this._burnInstallationState != value)
                {
                    this._burnInstallationState = value;
                    OnPropertyChanged("BurnInstallationState");
                }
            }
        }
        #endregion

        #region Install properties
        public InstallationMode InstallationMode
        {
            get
            {
                return this._installationMode;
            }

            set
            {
                if (this._installationMode != value)
                {
                    this._installationMode = value;
                    OnPropertyChanged("InstallationMode");
                }
            }
        }
        #endregion
        public MaintenanceWelcomeViewModel MaintenanceWelcomeViewModel { get; private set; }
        public WelcomeViewModel WelcomeViewModel { get; private set; }
        public DirectorySelectionViewModel DirectorySelectionViewModel { get; private set; }
        public StandardLibraryViewModel StandardLibraryViewModel { get; private set; }
        public CountryLibraryViewModel CountryLibraryViewModel { get; private set; }
        public DocumentsSelectionViewModel DocumentsSelectionViewModel { get; private set; }
        public ReadyToInstallViewModel ReadyToInstallViewModel { get; private set; }
        public ProgressViewModel ProgressViewModel { get; private set; }
        public FinishViewModel FinishViewModel { get; private set; }

        #region Theme elements

        public string LogoPath
        {
            get
            {
                // Resolves logo.png beside the executing assembly; an assembly in C:\Temp\ba\
                // yields C:\Temp\ba\logo.png. Whether the file exists is not checked.
                return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "logo.png");
            }
        }

        /// <summary>
        /// Reading this triggers the lazy BundleInfo load on first use.
        /// </summary>
        public string ProductName
        {
            get { return this.Model.BundleInfo.BundleAttributes.DisplayName; }
        }
        #endregion

        /// <summary>
        /// Only a real change acts, so answering No in Close while the value is still false does
        /// nothing. A change sets InstallationMode to Cancel. Unless the engine is Applying, it
        /// also posts InvokeShutdown to the dispatcher, which ends Dispatcher.Run and lets Run call
        /// Engine.Quit.
        /// </summary>
        public bool Canceled
        {
            get { return this._canceled; }

            set
            {
                if (this._canceled != value)
                {
                    this._canceled = value;
                    this.InstallationMode = InstallationMode.Cancel;
                    OnPropertyChanged("Canceled");
                    // While Applying, the dispatcher loop keeps running and only the Cancel mode
                    // is recorded here.
                    if (this.BurnInstallationState != BurnInstallationState.Applying)
                    {
                        Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Bootstrapper.Dispatcher.InvokeShutdown();
                        }));
                    }
                }
            }
        }

        public ICommand CloseCommand
        {
            // Created once on first access and cached; CanClose always returns true, so the
            // command is always enabled.
            get { return this._closeCommand ?? (this._closeCommand = new RelayCommand(param => Close(), param => this.CanClose())); }
        }

        private void Close()
        {
            lock (this)
            {
                // The Yes/No prompt defaults to No, and the two branches differ only in adding
                // RtlReading for right-to-left UI cultures.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    if (MessageBox.Show(Resources.strQuit, Resources.strClose, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.RtlReading) == MessageBoxResult.Yes)
                    {
                        this.Canceled = true;
                    }
                    else
                    {
                        this.Canceled = false;
                    }
                }
                else
                {
                    if (MessageBox.Show(Resources.strQuit, Resources.strClose, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                    {
                        this.Canceled = true;
                    }
                    else
                    {
                        this.Canceled = false;
                    }
                }
            }
        }

        private Boolean CanClose()
        {
            return true;
        }

        public ICommand MinimizeCommand
        {
            get { return this._minimizeCommand ?? (this._minimizeCommand = new RelayCommand(param => Minimize(), param => this.CanMinimize())); }
        }

        public void PlanAction(LaunchAction action)
        {
            // PlannedAction is stored before Engine.Plan is called, replacing the Unknown value
            // set by DetectBegin.
            this._model.PlannedAction = action;
            this._model.Bootstrapper.Engine.Plan(action);
        }

        public void ApplyAction()
        {
            // Passes the handle MainWindow supplied, so the engine gets an owner window; the
            // engine applies the plan made through PlanAction.
            this._model.Bootstrapper.Engine.Apply(this.Hwnd);
        }

        public void LogMessage(string message)
        {
            // Writes the message into the bootstrapper log at Standard level.
            this._model.Bootstrapper.Engine.Log(LogLevel.Standard, message);
        }

        private void Minimize()
        {
            lock (this)
            {
                // Window.GetWindow finds the window hosting CurrentView, so this expects a page to
                // be set and displayed.
                Window w = Window.GetWindow(this.CurrentView);
                w.WindowState = WindowState.Minimized;
            }
        }

        private Boolean CanMinimize()
        {
            return true;
        }
        private void InitializeEvents()
        {
            // These handlers are attached once, for the view model's lifetime, and are never
            // removed.
            Bootstrapper.DetectBegin += new EventHandler<DetectBeginEventArgs>(this.DetectBegin);
            Bootstrapper.DetectComplete += new EventHandler<DetectCompleteEventArgs>(this.DetectComplete);
            Bootstrapper.Error += new EventHandler<ErrorEventArgs>(this.ExecuteError);
        }

        /// <summary>
        /// Runs when detection ends. For a fresh install it checks registry values left by a prior
        /// installation to choose between the finish page, marked OldVersion, and the welcome page.
        /// If the bundle is already present it shows the maintenance page. Page changes are posted
        /// with BeginInvoke so they run on the UI dispatcher rather than on the thread raising the
        /// event.
        /// </summary>
        private void DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            if (this.BurnInstallationState == BurnInstallationState.NotPresent)
            {
                string appPath = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyviDex\BM_SDP\Application", "BM_SDP Path", "");
                string prodNameBundle = this.Model.BundleInfo.BundleAttributes.DisplayName;
                string prodNameCurrent = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\CyviDex\BM_SDP\Application", "Installed App Name", "");

                // Finding the older uninstaller in that path sends the user straight to the finish
                // page in OldVersion mode, whatever the product names are.
                if (File.Exists(appPath + "\\unintl.exe"))
                {
                    this.InstallationMode = InstallationMode.OldVersion;
                    this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CurrentView = new Views.FinishView(this.FinishViewModel);
                        }));
                }
                else if (prodNameBundle == "Boardmaker")
                {
                    // The bundle's display name is compared with the installed application name.
                    // When they are the two different fixed names, the run is treated as
                    // OldVersion.
                    if (prodNameCurrent == "Boardmaker with SD Pro")
                    {
                        this.InstallationMode = InstallationMode.OldVersion;
                        this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                CurrentView = new Views.FinishView(this.FinishViewModel);
                            }));
                    }
                    else
                    {
                        this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CurrentView = new Views.WelcomeView(this.WelcomeViewModel);
                        }));
                    }
                }
                else if (prodNameBundle == "Boardmaker with SD Pro")
                {
                    // Same check as above with the two names swapped.
                    if (prodNameCurrent == "Boardmaker")
                    {
                        this.InstallationMode = InstallationMode.OldVersion;
                        this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CurrentView = new Views.FinishView(this.FinishViewModel);
                        }));
                    }
                    else
                    {
                        this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            CurrentView = new Views.WelcomeView(this.WelcomeViewModel);
                        }));
                    }
                }
                else
                {
                    // Any other bundle name goes to the normal welcome page, as do the branches
                    // above when the installed name does not conflict.
                    this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        CurrentView = new Views.WelcomeView(this.WelcomeViewModel);
                    }));
                }
            }
            else
            {
                // Present means DetectBegin saw this bundle installed, so the maintenance page is
                // shown; InstallationMode stays as it was.
                this.Model.Bootstrapper.Dispatcher.BeginInvoke(new Action(() =>
                {
                    CurrentView = new Views.MaintenanceWelcomeView(this.MaintenanceWelcomeViewModel);
                }));
            }
        }

        void DetectBegin(object sender, DetectBeginEventArgs e)
        {
            // e.Installed says whether this bundle is already on the machine, and DetectComplete
            // later uses that to choose the first page.
            if (e.Installed)
            {
                this.BurnInstallationState = BurnInstallationState.Present;
            }
            else
            {
                this.BurnInstallationState = BurnInstallationState.NotPresent;
            }
            // Clears any earlier plan, so PlannedAction stays Unknown until PlanAction runs.
            this._model.PlannedAction = LaunchAction.Unknown;
        }

        private void ExecuteError(object sender, ErrorEventArgs e)
        {
            lock (this)
            {
                // Errors that arrive once InstallationMode is Cancel, whether from the user or
                // from an earlier error, are not shown, so a failing run reports a single message.
                if (!this.InstallationMode.Equals(InstallationMode.Cancel))
                {
                    this.InstallationMode = InstallationMode.Cancel;
                    this.BurnInstallationState = BurnInstallationState.Failed;
                    string errorMessage = e.ErrorMessage;
                    if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        // The Windows Forms box with ServiceNotification needs no owner window;
                        // the right-to-left branch only adds RtlReading.
                        System.Windows.Forms.MessageBox.Show(errorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.ServiceNotification | System.Windows.Forms.MessageBoxOptions.RtlReading);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(errorMessage, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.ServiceNotification);
                    }
                }

            }
        }
    }
}
