/*
 * Backs the wizard page where the user ticks country-specific libraries, storing each checkbox as
 * a string flag on the shared Model: a ticked box is written as "1" and an unticked one as null.
 * Every getter re-reads that flag, so the Model, not the private fields, decides what the page
 * shows. Back and Next replace MainWindowViewModel.CurrentView with a new view built around the
 * standard library or documents selection view model. Cancel asks the user to confirm and records
 * the answer in MainWindowViewModel.Canceled. Title and Subtitle are filled once in the
 * constructor from the bundle's display name and a localized resource string.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows.Threading;
using Forms = System.Windows.Forms;
using System.Globalization;
using BoardmakerBA.BootstrapperApplication.Views;
using BoardmakerBA.BootstrapperApplication.Properties;

namespace BoardmakerBA.BootstrapperApplication.ViewModels
{
    /// <summary>
    /// The page keeps no selection state of its own; a new view built over this object shows the
    /// current ticks because each property is read back from the Model.
    /// </summary>
    public class CountryLibraryViewModel : ViewModelBase
    {      
        /// <summary>
        /// Each command is built on the first read of its property and cached here, so repeated
        /// bindings to the same property receive one instance.
        /// </summary>
        private ICommand _backCommand, _nextCommand, _cancelCommand;
        /// <summary>
        /// These fields act only as scratch copies: each getter overwrites its field from the Model
        /// before returning it, so a value held here never outlives the next read.
        /// </summary>
        private bool _ukChecked = false, _australiaChecked = false, _austriaChecked = false, _brazilChecked = false, _canadaChecked = false, _chileChecked = false, _chinaChecked = false, _czechChecked = false;
        private bool _denmarkChecked = false, _finlandChecked = false, _franceChecked = false, _germanyChecked = false, _hungaryChecked = false, _hebrewChecked = false, _italyChecked = false, _japanChecked = false, _mexicoChecked = false;
        private bool _netherlandsChecked = false, _newzealandChecked = false, _polandChecked = false, _spainChecked = false, _swedenChecked = false;

        /// <summary>
        /// The constructor reads Model.BundleInfo at once through InitializeEvents, so the
        /// MainWindowViewModel passed in must already expose a Model with loaded bundle
        /// information.
        /// </summary>
        public CountryLibraryViewModel(MainWindowViewModel mainViewModel)
            : base(mainViewModel)
        {
            InitializeEvents();
        }
        
        #region Properties

        /// <summary>
        /// A plain auto-property without change notification, so the value set in InitializeEvents
        /// is the one a view sees when it first binds.
        /// </summary>
        public string Title { get; set; }

        public string Subtitle { get; set; }

        /// <summary>
        /// Only the exact string "1" counts as ticked; null, an empty string, "0" or "true" in
        /// Model.UKChecked all read as false.
        /// </summary>
        public bool UKChecked
        {
            get
            {
                if (this.Model.UKChecked == "1")
                    _ukChecked = true;
                else
                    _ukChecked = false;
                return _ukChecked;
            }
            // Unticking writes null rather than "0", so the Model flag is either "1" or absent;
            // setting true then false leaves Model.UKChecked null and the getter returns false.
            set
            {
                _ukChecked = value;

                if (_ukChecked == true)
                    this.Model.UKChecked = "1";
                else
                    this.Model.UKChecked = null;
                // Notification is raised only from this setter; if other code changes
                // Model.UKChecked directly, a bound checkbox keeps its old state until it reads
                // the property again.
                OnPropertyChanged("UKChecked");
            }
        }

        /// <summary>
        /// Same mapping as UKChecked, against Model.AustraliaChecked: "1" reads as true, any other
        /// value as false.
        /// </summary>
        public bool AustraliaChecked
        {
            get
            {
                if (this.Model.AustraliaChecked == "1")
                    _australiaChecked = true;
                else
                    _australiaChecked = false;
                return _australiaChecked;
            }
            set
            {
                // The field is set first, and the Model write below is chosen from it, so the
                // Model always receives "1" for true and null for false.
                _australiaChecked = value;

                if (_australiaChecked == true)
                    this.Model.AustraliaChecked = "1";
                else
                    this.Model.AustraliaChecked = null;
                OnPropertyChanged("AustraliaChecked");
            }
        }

        /// <summary>
        /// Backed by Model.AustriaChecked; the getter recomputes the field on every read, so
        /// assigning _austriaChecked directly would be undone by the next get.
        /// </summary>
        public bool AustriaChecked
        {
            get
            {
                if (this.Model.AustriaChecked == "1")
                    _austriaChecked = true;
                else
                    _austriaChecked = false;
                return _austriaChecked;
            }
            set
            {
                _austriaChecked = value;

                if (_austriaChecked == true)
                    this.Model.AustriaChecked = "1";
                else
                    this.Model.AustriaChecked = null;
                OnPropertyChanged("AustriaChecked");
            }
        }

        /// <summary>
        /// Backed by Model.BrazilChecked; a Model value of "1" shows a tick, anything else clears
        /// it.
        /// </summary>
        public bool BrazilChecked
        {
            get
            {
                if (this.Model.BrazilChecked == "1")
                    _brazilChecked = true;
                else
                    _brazilChecked = false;
                return _brazilChecked;
            }
            set
            {
                _brazilChecked = value;

                // Writing null instead of "0" keeps the Model flag absent when unticked, matching
                // how the getter treats every non-"1" value.
                if (_brazilChecked == true)
                    this.Model.BrazilChecked = "1";
                else
                    this.Model.BrazilChecked = null;
                OnPropertyChanged("BrazilChecked");
            }
        }

        /// <summary>
        /// Backed by Model.CanadaChecked with the same "1"/null convention as the other country
        /// flags.
        /// </summary>
        public bool CanadaChecked
        {
            get
            {
                if (this.Model.CanadaChecked == "1")
                    _canadaChecked = true;
                else
                    _canadaChecked = false;
                return _canadaChecked;
            }
            set
            {
                _canadaChecked = value;

                if (_canadaChecked == true)
                    this.Model.CanadaChecked = "1";
                else
                    this.Model.CanadaChecked = null;
                OnPropertyChanged("CanadaChecked");
            }
        }

        /// <summary>
        /// Backed by Model.ChileChecked; for example, a Model value of "0" is not "1", so the
        /// checkbox appears unticked.
        /// </summary>
        public bool ChileChecked
        {
            get
            {
                if (this.Model.ChileChecked == "1")
                    _chileChecked = true;
                else
                    _chileChecked = false;
                return _chileChecked;
            }
            set
            {
                _chileChecked = value;

                if (_chileChecked == true)
                    this.Model.ChileChecked = "1";
                else
                    this.Model.ChileChecked = null;
                OnPropertyChanged("ChileChecked");
            }
        }

        /// <summary>
        /// Backed by Model.ChinaChecked; reading the property never changes the Model, only the
        /// private field.
        /// </summary>
        public bool ChinaChecked
        {
            get
            {
                if (this.Model.ChinaChecked == "1")
                    _chinaChecked = true;
                else
                    _chinaChecked = false;
                return _chinaChecked;
            }
            set
            {
                _chinaChecked = value;

                if (_chinaChecked == true)
                    this.Model.ChinaChecked = "1";
                else
                    this.Model.ChinaChecked = null;
                OnPropertyChanged("ChinaChecked");
            }
        }

        /// <summary>
        /// Backed by Model.CzechChecked; the property name passed to OnPropertyChanged must match
        /// this property's name for the binding to refresh.
        /// </summary>
        public bool CzechChecked
        {
            get
            {
                if (this.Model.CzechChecked == "1")
                    _czechChecked = true;
                else
                    _czechChecked = false;
                return _czechChecked;
            }
            set
            {
                _czechChecked = value;

                if (_czechChecked == true)
                    this.Model.CzechChecked = "1";
                else
                    this.Model.CzechChecked = null;
                OnPropertyChanged("CzechChecked");
            }
        }

        /// <summary>
        /// Backed by Model.DenmarkChecked using the same "1"/null mapping.
        /// </summary>
        public bool DenmarkChecked
        {
            get
            {
                if (this.Model.DenmarkChecked == "1")
                    _denmarkChecked = true;
                else
                    _denmarkChecked = false;
                return _denmarkChecked;
            }
            set
            {
                _denmarkChecked = value;

                if (_denmarkChecked == true)
                    this.Model.DenmarkChecked = "1";
                else
                    this.Model.DenmarkChecked = null;
                OnPropertyChanged("DenmarkChecked");
            }
        }

        /// <summary>
        /// Backed by Model.FinlandChecked; setting false twice writes null twice and raises the
        /// change event both times.
        /// </summary>
        public bool FinlandChecked
        {
            get
            {
                if (this.Model.FinlandChecked == "1")
                    _finlandChecked = true;
                else
                    _finlandChecked = false;
                return _finlandChecked;
            }
            set
            {
                _finlandChecked = value;

                if (_finlandChecked == true)
                    this.Model.FinlandChecked = "1";
                else
                    this.Model.FinlandChecked = null;
                OnPropertyChanged("FinlandChecked");
            }
        }

        /// <summary>
        /// Backed by Model.FranceChecked; the comparison with "1" is an ordinal string equality, so
        /// " 1" or "01" reads as false.
        /// </summary>
        public bool FranceChecked
        {
            get
            {
                if (this.Model.FranceChecked == "1")
                    _franceChecked = true;
                else
                    _franceChecked = false;
                return _franceChecked;
            }
            set
            {
                _franceChecked = value;

                if (_franceChecked == true)
                    this.Model.FranceChecked = "1";
                else
                    this.Model.FranceChecked = null;
                OnPropertyChanged("FranceChecked");
            }
        }

        /// <summary>
        /// Backed by Model.GermanyChecked with the shared "1"/null mapping.
        /// </summary>
        public bool GermanyChecked
        {
            get
            {
                if (this.Model.GermanyChecked == "1")
                    _germanyChecked = true;
                else
                    _germanyChecked = false;
                return _germanyChecked;
            }
            set
            {
                _germanyChecked = value;

                if (_germanyChecked == true)
                    this.Model.GermanyChecked = "1";
                else
                    this.Model.GermanyChecked = null;
                OnPropertyChanged("GermanyChecked");
            }
        }

        /// <summary>
        /// Backed by Model.HungaryChecked; the getter has no side effect on the Model, so a null
        /// flag stays null after any number of reads.
        /// </summary>
        public bool HungaryChecked
        {
            get
            {
                if (this.Model.HungaryChecked == "1")
                    _hungaryChecked = true;
                else
                    _hungaryChecked = false;
                return _hungaryChecked;
            }
            set
            {
                _hungaryChecked = value;

                if (_hungaryChecked == true)
                    this.Model.HungaryChecked = "1";
                else
                    this.Model.HungaryChecked = null;
                OnPropertyChanged("HungaryChecked");
            }
        }
               
        /// <summary>
        /// Backed by Model.HebrewChecked and keyed like the country flags, with a tick stored as
        /// "1" and no tick as null.
        /// </summary>
        public bool HebrewChecked
        {
            get
            {
                if (this.Model.HebrewChecked == "1")
                    _hebrewChecked = true;
                else
                    _hebrewChecked = false;
                return _hebrewChecked;
            }
            set
            {
                _hebrewChecked = value;

                if (_hebrewChecked == true)
                    this.Model.HebrewChecked = "1";
                else
                    this.Model.HebrewChecked = null;
                OnPropertyChanged("HebrewChecked");
            }
        }

        /// <summary>
        /// Backed by Model.ItalyChecked using the same mapping.
        /// </summary>
        public bool ItalyChecked
        {
            get
            {
                if (this.Model.ItalyChecked == "1")
                    _italyChecked = true;
                else
                    _italyChecked = false;
                return _italyChecked;
            }
            set
            {
                _italyChecked = value;

                if (_italyChecked == true)
                    this.Model.ItalyChecked = "1";
                else
                    this.Model.ItalyChecked = null;
                OnPropertyChanged("ItalyChecked");
            }
        }

        /// <summary>
        /// Backed by Model.JapanChecked; a new view bound to this view model picks up a tick set
        /// earlier because the value is read from the Model.
        /// </summary>
        public bool JapanChecked
        {
            get
            {
                if (this.Model.JapanChecked == "1")
                    _japanChecked = true;
                else
                    _japanChecked = false;
                return _japanChecked;
            }
            set
            {
                _japanChecked = value;

                if (_japanChecked == true)
                    this.Model.JapanChecked = "1";
                else
                    this.Model.JapanChecked = null;
                OnPropertyChanged("JapanChecked");
            }
        }

        /// <summary>
        /// Backed by Model.MexicoChecked with the shared "1"/null mapping.
        /// </summary>
        public bool MexicoChecked
        {
            get
            {
                if (this.Model.MexicoChecked == "1")
                    _mexicoChecked = true;
                else
                    _mexicoChecked = false;
                return _mexicoChecked;
            }
            set
            {
                _mexicoChecked = value;

                if (_mexicoChecked == true)
                    this.Model.MexicoChecked = "1";
                else
                    this.Model.MexicoChecked = null;
                OnPropertyChanged("MexicoChecked");
            }
        }

        /// <summary>
        /// Backed by Model.NetherlandsChecked; the event name string must stay in step with the
        /// property name if either is renamed.
        /// </summary>
        public bool NetherlandsChecked
        {
            get
            {
                if (this.Model.NetherlandsChecked == "1")
                    _netherlandsChecked = true;
                else
                    _netherlandsChecked = false;
                return _netherlandsChecked;
            }
            set
            {
                _netherlandsChecked = value;

                if (_netherlandsChecked == true)
                    this.Model.NetherlandsChecked = "1";
                else
                    this.Model.NetherlandsChecked = null;
                OnPropertyChanged("NetherlandsChecked");
            }
        }

        /// <summary>
        /// Backed by Model.NewZealandChecked through the field _newzealandChecked; the string
        /// passed to OnPropertyChanged uses the property's casing, not the field's.
        /// </summary>
        public bool NewZealandChecked
        {
            get
            {
                if (this.Model.NewZealandChecked == "1")
                    _newzealandChecked = true;
                else
                    _newzealandChecked = false;
                return _newzealandChecked;
            }
            set
            {
                _newzealandChecked = value;

                if (_newzealandChecked == true)
                    this.Model.NewZealandChecked = "1";
                else
                    this.Model.NewZealandChecked = null;
                OnPropertyChanged("NewZealandChecked");
            }
        }

        /// <summary>
        /// Backed by Model.PolandChecked using the same mapping.
        /// </summary>
        public bool PolandChecked
        {
            get
            {
                if (this.Model.PolandChecked == "1")
                    _polandChecked = true;
                else
                    _polandChecked = false;
                return _polandChecked;
            }
            set
            {
                _polandChecked = value;

                if (_polandChecked == true)
                    this.Model.PolandChecked = "1";
                else
                    this.Model.PolandChecked = null;
                OnPropertyChanged("PolandChecked");
            }
        }

        /// <summary>
        /// Backed by Model.SpainChecked; a ticked box writes "1", an unticked one writes null.
        /// </summary>
        public bool SpainChecked
        {
            get
            {
                if (this.Model.SpainChecked == "1")
                    _spainChecked = true;
                else
                    _spainChecked = false;
                return _spainChecked;
            }
            set
            {
                _spainChecked = value;

                if (_spainChecked == true)
                    this.Model.SpainChecked = "1";
                else
                    this.Model.SpainChecked = null;
                OnPropertyChanged("SpainChecked");
            }
        }

        /// <summary>
        /// Backed by Model.SwedenChecked, the last of the country flags, with the same read-back
        /// and notification pattern.
        /// </summary>
        public bool SwedenChecked
        {
            get
            {
                if (this.Model.SwedenChecked == "1")
                    _swedenChecked = true;
                else
                    _swedenChecked = false;
                return _swedenChecked;
            }
            set
            {
                _swedenChecked = value;

                if (_swedenChecked == true)
                    this.Model.SwedenChecked = "1";
                else
                    this.Model.SwedenChecked = null;
                OnPropertyChanged("SwedenChecked");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Goes back to the standard library page; a fresh view is built on each use, while its
        /// view model comes from MainWindowViewModel, so the ticks made here survive in the Model.
        /// </summary>
        public ICommand BackCommand
        {
            get
            {
                // Built once and cached; the second lambda always returns true, so the command is
                // never disabled.
                if (_backCommand == null)
                {
                    _backCommand = new RelayCommand(
                        param =>
                        {
                            this.MainWindowViewModel.CurrentView = new StandardLibraryView(this.MainWindowViewModel.StandardLibraryViewModel);
                        },
                        param => true
                    );
                }
                return _backCommand;
            }
        }

        /// <summary>
        /// Moves on to the documents selection page without checking the ticks, so going ahead with
        /// no country selected is allowed.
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
                            this.MainWindowViewModel.CurrentView = new DocumentsSelectionView(this.MainWindowViewModel.DocumentsSelectionViewModel);
                        },
                        param => true
                    );
                }
                return _nextCommand;
            }
        }

        /// <summary>
        /// Asks the user to confirm cancelling and stores the answer on
        /// MainWindowViewModel.Canceled; it does not close the window or stop the engine itself.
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
                            // Holding the lock on this instance keeps the prompt and the flag
                            // update apart from any other code that locks the same view model.
                            lock (this)
                            {
                                // Cultures that read right to left get the RtlReading option so
                                // the message box text and buttons are laid out for that
                                // direction.
                                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                                {
                                    // No is the default button, so pressing Enter keeps the setup
                                    // going; answering No writes false, which withdraws a Yes
                                    // given earlier on any page that shares the flag.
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
                                    // Same prompt and result handling as the right-to-left branch,
                                    // without the RtlReading option.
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
        /// Takes Title from the bundle's display name and Subtitle from a localized resource; it
        /// subscribes to no events.
        /// </summary>
        private void InitializeEvents()
        {
            Title = this.Model.BundleInfo.BundleAttributes.DisplayName;
            Subtitle = Resources.strSelectCountryInfo;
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
