/*
 * Backs the wizard page where the user picks the folder for their documents, storing it in
 * Model.DocumentsDir. The first read expands the Model's value with Engine.FormatString and writes
 * the result back, so the Model holds a resolved path from then on. The folder browser command
 * writes a new choice through the DocumentsDir setter. Back returns to the country library page,
 * Next goes to the ready-to-install page, and Cancel asks for confirmation and records the answer
 * in MainWindowViewModel.Canceled.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using BoardmakerBA.BootstrapperApplication.Properties;
using BoardmakerBA.BootstrapperApplication.Views;
using Forms = System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Threading;
using System.Globalization;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    /// <summary>
    /// The selected folder lives in both _documentsDir and Model.DocumentsDir, so a new view built
    /// over this object shows the last choice.
    /// </summary>
    public class DocumentsSelectionViewModel : ViewModelBase
    {
        /// <summary>
        /// Commands are created on first read and cached in these fields.
        /// </summary>
        private ICommand _folderSelectionDialogCommand, _backCommand, _nextCommand, _cancelCommand;
        /// <summary>
        /// Holds the documents folder exactly as chosen or expanded; unlike the install directory,
        /// no subfolder is ever appended.
        /// </summary>
        private string _documentsDir;

        public DocumentsSelectionViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            InitializeEvents();
        }

        #region Properties

        public string Title { get; set; }

        public string Subtitle { get; set; }

        /// <summary>
        /// Filled in InitializeEvents with the bundle's display name inserted into a localized
        /// text.
        /// </summary>
        public string AdditionalInfo { get; set; }

        public string DocumentsDir
        {
            get
            {
                // On the first read, or after the field becomes empty, Burn variable references in
                // Model.DocumentsDir are expanded and the resolved path replaces the Model value,
                // so later readers of the Model see the expanded form.
                if (string.IsNullOrEmpty(this._documentsDir))
                {
                    this._documentsDir = Engine.FormatString(this.Model.DocumentsDir);
                    this.Model.DocumentsDir = this._documentsDir;
                }
                return this._documentsDir;
            }
            // Stores the path in both the field and the Model before notifying, so the next read
            // returns it without another expansion.
            set
            {
                this._documentsDir = value;
                this.Model.DocumentsDir = this._documentsDir;
                OnPropertyChanged("DocumentsDir");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Opens a folder browser and, only on OK, assigns the selection through DocumentsDir so
        /// the Model and the view are both updated.
        /// </summary>
        public ICommand FolderSelectionDialogCommand
        {
            get
            {
                if (_folderSelectionDialogCommand == null)
                {
                    _folderSelectionDialogCommand = new RelayCommand(
                        param =>
                        {
                            // The using block disposes the WinForms dialog after it closes.
                            using (Forms.FolderBrowserDialog dialog = new Forms.FolderBrowserDialog())
                            {
                                // Cancelling the dialog keeps the previous folder.
                                if (dialog.ShowDialog() == Forms.DialogResult.OK)
                                {
                                    this.DocumentsDir = dialog.SelectedPath;
                                }
                            }
                        },
                        param => true
                    );
                }
                return _folderSelectionDialogCommand;
            }
        }

        /// <summary>
        /// Returns to the country library page; its ticks are read back from the Model, so they
        /// appear as the user left them.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                if (_backCommand == null)
                {
                    _backCommand = new RelayCommand(
                        param =>
                        {
                            this.MainWindowViewModel.CurrentView = new CountryLibraryView(this.MainWindowViewModel.CountryLibraryViewModel);
                        },
                        param => true
                    );
                }
                return _backCommand;
            }
        }

        /// <summary>
        /// Advances to the ready-to-install page with the documents folder already stored in the
        /// Model.
        /// </summary>
        public ICommand NextCommand
        {
            get
            {
                if (_nextCommand == null)
                {
                    _nextCommand = new RelayCommand(
                        param =>
                        {
                            this.MainWindowViewModel.CurrentView = new ReadyToInstallView(this.MainWindowViewModel.ReadyToInstallViewModel);
                        },
                        param => true
                    );
                }
                return _nextCommand;
            }
        }

        /// <summary>
        /// Asks the user to confirm cancelling; Yes sets MainWindowViewModel.Canceled to true and
        /// No sets it back to false, without closing anything here.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(
                        param =>
                        {
                            lock (this)
                            {
                                // Right-to-left cultures add RtlReading to the same Yes/No prompt,
                                // which has No as its default button.
                                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                {
                                    if (MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, MessageBoxOptions.RtlReading) == MessageBoxResult.Yes)
                                    {
                                        // enables cancellation detection
                                        this.MainWindowViewModel.Canceled = true;
                                    }
                                    else
                                        this.MainWindowViewModel.Canceled = false;
                                }
                                else
                                {
                                    if (MessageBox.Show(Resources.strCancelMessage, Resources.strCancel, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                                    {
                                        // enables cancellation detection
                                        this.MainWindowViewModel.Canceled = true;
                                    }
                                    else
                                        this.MainWindowViewModel.Canceled = false;
                                }

                            }
                        },
                        param => true
                    );
                }
                return _cancelCommand;
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the page texts once when the page is built; none of them raise change
        /// notifications.
        /// </summary>
        private void InitializeEvents()
        {
            Title = this.Model.BundleInfo.BundleAttributes.DisplayName;
            Subtitle = Resources.strMyBoardsInfo;
            // string.Format inserts the bundle display name into the {0} placeholder of the
            // localized text, so the message names the bundle being installed.
            AdditionalInfo = string.Format(Resources.strMyBoardsAdditionalInfo, Model.BundleInfo.BundleAttributes.DisplayName);
        }
        private void PlanComplete(object sender, PlanCompleteEventArgs e)
        {
            if (this.MainWindowViewModel.Canceled)
                Bootstrapper.Dispatcher.InvokeShutdown();
            else
            {
                this.Model.Bootstrapper.Dispatcher.BeginInvoke((Action)delegate()
                {
                    this.MainWindowViewModel.CurrentView = new ProgressView(this.MainWindowViewModel.ProgressViewModel);
                });

                this.MainWindowViewModel.ApplyAction();
            }
        }

        private void ExecuteError(object sender, Microsoft.Tools.WindowsInstallerXml.Bootstrapper.ErrorEventArgs e)
        {
            lock (this)
            {
                string message = e.ErrorMessage;
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    Forms.MessageBox.Show(message, "", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Warning, Forms.MessageBoxDefaultButton.Button1, Forms.MessageBoxOptions.RtlReading);
                else
                    Forms.MessageBox.Show(message, "", Forms.MessageBoxButtons.OK, Forms.MessageBoxIcon.Warning, Forms.MessageBoxDefaultButton.Button1);
            }
        }
        #endregion
    }
}
