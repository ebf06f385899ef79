/*
 * Shared installer state, with one instance passed from Run into the view model. It exposes the
 * bootstrapper's Engine and Command, loads BundleInfo once on demand, and carries PlannedAction
 * and FinalResult. It also mirrors the wizard's choices into engine string variables, writing
 * through only when the bundle already defines that variable; values for undefined variables stay
 * in the local fields. Symbol-set getters re-read the engine on every access, while InstallDir
 * reads it only while empty and DocumentsDir never reads it.
 */
using BoardmakerBA.BootstrapperApplication.Utilities;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;

namespace BoardmakerBA.BootstrapperApplication
{
    public class Model
    {
        private BundleInfo _bundleInfo;
        public Model(BootstrapperApplication bootstrapper)
        {
            this.Bootstrapper = bootstrapper;
        }

        #region Engine access
        public BootstrapperApplication Bootstrapper { get; private set; }
        public Command Command
        {
            get { return this.Bootstrapper.Command; }
        }

        public Engine Engine
        {
            get { return this.Bootstrapper.Engine; }
        }

        /// <summary>
        /// Exit code passed to Engine.Quit after the dispatcher loop ends in Run; it stays 0 unless
        /// some code assigns it.
        /// </summary>
        public int FinalResult { get; set; }
        #endregion

        #region Bundle info
        /// <summary>
        /// Loaded by BundleInfoLoader on first access and then cached; if Load returns null, the
        /// next access calls it again.
        /// </summary>
        public BundleInfo BundleInfo
        {
            get
            {
                if (this._bundleInfo == null)
                {
                    this._bundleInfo = BundleInfoLoader.Load();
                }

                return this._bundleInfo;
            }
        }
        #endregion

        #region Install info
        /// <summary>
        /// Set to Unknown when detection begins and to the chosen action by PlanAction just before
        /// Engine.Plan.
        /// </summary>
        public LaunchAction PlannedAction { get; set; }
        #endregion

        #region InstallDir
        private string _installDir;

        public string InstallDir
        {
            get
            {
                // INSTALLDIR is read only while the local field is null or empty. After a
                // non-empty read or set, the engine value is no longer consulted.
                if (string.IsNullOrEmpty(this._installDir) &&
                    this.Engine.StringVariables.Contains("INSTALLDIR"))
                {
                    this._installDir = this.Engine.StringVariables["INSTALLDIR"];
                }
                return this._installDir;
            }

            set
            {
                // The value is kept exactly as given, but the engine variable always gets a
                // trailing backslash. Setting C:\Apps\Tool keeps that text in the field and writes
                // C:\Apps\Tool\ to INSTALLDIR. A null or empty value is stored only locally, so
                // the next get reads the engine's previous path back.
                this._installDir = value;
                if (!string.IsNullOrEmpty(this._installDir) && this.Engine.StringVariables.Contains("INSTALLDIR"))
                {
                    // The non-empty test in the condition above keeps this last-character index in
                    // range.
                    if (_installDir[_installDir.Length - 1].Equals('\\'))
                    {
                        this.Engine.StringVariables["INSTALLDIR"] = this._installDir;
                    }
                    else
                    {
                        this.Engine.StringVariables["INSTALLDIR"] = this._installDir + "\\";
                    }
                }
            }
        }
        #endregion

        #region InstallSexuality
        private string _installSexuality;
        /// <summary>
        /// Each get copies SEXUALITYSYMBOLS into the field and returns it, so the engine's current
        /// value wins. The field is returned unchanged only when the bundle lacks that variable,
        /// and it is null until first set.
        /// </summary>
        public string InstallSexuality
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SEXUALITYSYMBOLS"))
                {
                    this._installSexuality = this.Engine.StringVariables["SEXUALITYSYMBOLS"];
                }
                return this._installSexuality;
            }

            set
            {
                // The value is stored locally before the engine check, so a bundle without
                // SEXUALITYSYMBOLS still returns what was set. No normalization is applied, unlike
                // the directory properties.
                this._installSexuality = value;
                if (this.Engine.StringVariables.Contains("SEXUALITYSYMBOLS"))
                {
                    this.Engine.StringVariables["SEXUALITYSYMBOLS"] = this._installSexuality;
                }
            }
        }
        #endregion

        #region UKChecked
        private string _ukChecked;
        /// <summary>
        /// The value is a string passed through as-is; nothing in this class converts it to or from
        /// a bool.
        /// </summary>
        public string UKChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("UKSYMBOLS"))
                {
                    this._ukChecked = this.Engine.StringVariables["UKSYMBOLS"];
                }
                return this._ukChecked;
            }

            set
            {
                this._ukChecked = value;
                if (this.Engine.StringVariables.Contains("UKSYMBOLS"))
                {
                    this.Engine.StringVariables["UKSYMBOLS"] = this._ukChecked;
                }
            }
        }
        #endregion
        #region AustraliaChecked
        private string _australiaChecked;
        /// <summary>
        /// Worked case: with AUSTRALIASYMBOLS defined, setting "1" writes "1" to the engine, and
        /// the next get reads "1" back from the engine rather than from the field.
        /// </summary>
        public string AustraliaChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("AUSTRALIASYMBOLS"))
                {
                    this._australiaChecked = this.Engine.StringVariables["AUSTRALIASYMBOLS"];
                }
                return this._australiaChecked;
            }

            set
            {
                this._australiaChecked = value;
                if (this.Engine.StringVariables.Contains("AUSTRALIASYMBOLS"))
                {
                    this.Engine.StringVariables["AUSTRALIASYMBOLS"] = this._australiaChecked;
                }
            }
        }
        #endregion
        #region AustriaChecked
        private string _austriaChecked;
        /// <summary>
        /// Worked case: without AUSTRIASYMBOLS defined, setting "1" only fills the field and every
        /// later get returns that "1". Before any set, the get returns null.
        /// </summary>
        public string AustriaChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("AUSTRIASYMBOLS"))
                {
                    this._austriaChecked = this.Engine.StringVariables["AUSTRIASYMBOLS"];
                }
                return this._austriaChecked;
            }

            set
            {
                this._austriaChecked = value;
                if (this.Engine.StringVariables.Contains("AUSTRIASYMBOLS"))
                {
                    this.Engine.StringVariables["AUSTRIASYMBOLS"] = this._austriaChecked;
                }
            }
        }
        #endregion
        #region BrazilChecked
        private string _brazilChecked;
        /// <summary>
        /// If the engine changes BRAZILSYMBOLS after a set, the next get returns the engine's value
        /// and replaces the field with it.
        /// </summary>
        public string BrazilChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("BRAZILSYMBOLS"))
                {
                    this._brazilChecked = this.Engine.StringVariables["BRAZILSYMBOLS"];
                }
                return this._brazilChecked;
            }

            set
            {
                this._brazilChecked = value;
                if (this.Engine.StringVariables.Contains("BRAZILSYMBOLS"))
                {
                    this.Engine.StringVariables["BRAZILSYMBOLS"] = this._brazilChecked;
                }
            }
        }
        #endregion
        #region CanadaChecked
        private string _canadaChecked;
        public string CanadaChecked
        {
            // A get has a side effect: it copies CANADASYMBOLS into the field, so reading the
            // property also refreshes the cached value.
            get
            {
                if (this.Engine.StringVariables.Contains("CANADASYMBOLS"))
                {
                    this._canadaChecked = this.Engine.StringVariables["CANADASYMBOLS"];
                }
                return this._canadaChecked;
            }

            set
            {
                this._canadaChecked = value;
                if (this.Engine.StringVariables.Contains("CANADASYMBOLS"))
                {
                    this.Engine.StringVariables["CANADASYMBOLS"] = this._canadaChecked;
                }
            }
        }
        #endregion
        #region ChileChecked
        private string _chileChecked;
        public string ChileChecked
        {
            // Each access checks Contains before touching CHILESYMBOLS, so the indexer is never
            // used for a variable the bundle lacks.
            get
            {
                if (this.Engine.StringVariables.Contains("CHILESYMBOLS"))
                {
                    this._chileChecked = this.Engine.StringVariables["CHILESYMBOLS"];
                }
                return this._chileChecked;
            }

            set
            {
                this._chileChecked = value;
                if (this.Engine.StringVariables.Contains("CHILESYMBOLS"))
                {
                    this.Engine.StringVariables["CHILESYMBOLS"] = this._chileChecked;
                }
            }
        }
        #endregion
        #region ChinaChecked
        private string _chinaChecked;
        public string ChinaChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CHINASYMBOLS"))
                {
                    this._chinaChecked = this.Engine.StringVariables["CHINASYMBOLS"];
                }
                return this._chinaChecked;
            }

            // Setting null stores null locally and, when CHINASYMBOLS is defined, hands null to
            // the engine indexer.
            set
            {
                this._chinaChecked = value;
                if (this.Engine.StringVariables.Contains("CHINASYMBOLS"))
                {
                    this.Engine.StringVariables["CHINASYMBOLS"] = this._chinaChecked;
                }
            }
        }
        #endregion
        #region CzechChecked
        private string _czechChecked;
        /// <summary>
        /// The property name is tied to CZECHSYMBOLS only by these string literals, so renaming the
        /// variable means changing the key in both the getter and the setter.
        /// </summary>
        public string CzechChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("CZECHSYMBOLS"))
                {
                    this._czechChecked = this.Engine.StringVariables["CZECHSYMBOLS"];
                }
                return this._czechChecked;
            }

            set
            {
                this._czechChecked = value;
                if (this.Engine.StringVariables.Contains("CZECHSYMBOLS"))
                {
                    this.Engine.StringVariables["CZECHSYMBOLS"] = this._czechChecked;
                }
            }
        }
        #endregion
        #region DenmarkChecked
        private string _denmarkChecked;
        public string DenmarkChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("DENMARKSYMBOLS"))
                {
                    this._denmarkChecked = this.Engine.StringVariables["DENMARKSYMBOLS"];
                }
                return this._denmarkChecked;
            }

            // Empty strings are written through like any other value. Unlike InstallDir there is
            // no IsNullOrEmpty guard, so setting "" stores the empty string in DENMARKSYMBOLS when
            // it is defined.
            set
            {
                this._denmarkChecked = value;
                if (this.Engine.StringVariables.Contains("DENMARKSYMBOLS"))
                {
                    this.Engine.StringVariables["DENMARKSYMBOLS"] = this._denmarkChecked;
                }
            }
        }
        #endregion
        #region FinlandChecked
        private string _finlandChecked;
        /// <summary>
        /// Each call returns FINLANDSYMBOLS as it is at that moment, not a value captured earlier.
        /// </summary>
        public string FinlandChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("FINLANDSYMBOLS"))
                {
                    this._finlandChecked = this.Engine.StringVariables["FINLANDSYMBOLS"];
                }
                return this._finlandChecked;
            }

            set
            {
                this._finlandChecked = value;
                if (this.Engine.StringVariables.Contains("FINLANDSYMBOLS"))
                {
                    this.Engine.StringVariables["FINLANDSYMBOLS"] = this._finlandChecked;
                }
            }
        }
        #endregion
        #region FranceChecked
        private string _franceChecked;
        public string FranceChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("FRANCESYMBOLS"))
                {
                    this._franceChecked = this.Engine.StringVariables["FRANCESYMBOLS"];
                }
                return this._franceChecked;
            }

            // Worked case: setting "0" while FRANCESYMBOLS holds "1" replaces it, and the next get
            // returns "0" from the engine.
            set
            {
                this._franceChecked = value;
                if (this.Engine.StringVariables.Contains("FRANCESYMBOLS"))
                {
                    this.Engine.StringVariables["FRANCESYMBOLS"] = this._franceChecked;
                }
            }
        }
        #endregion
        #region GermanyChecked
        private string _germanyChecked;
        /// <summary>
        /// With GERMANYSYMBOLS undefined and no prior set, the getter returns null, so callers
        /// comparing the text must allow for null.
        /// </summary>
        public string GermanyChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("GERMANYSYMBOLS"))
                {
                    this._germanyChecked = this.Engine.StringVariables["GERMANYSYMBOLS"];
                }
                return this._germanyChecked;
            }

            set
            {
                this._germanyChecked = value;
                if (this.Engine.StringVariables.Contains("GERMANYSYMBOLS"))
                {
                    this.Engine.StringVariables["GERMANYSYMBOLS"] = this._germanyChecked;
                }
            }
        }
        #endregion
        #region HungaryChecked
        private string _hungaryChecked;
        public string HungaryChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("HUNGARYSYMBOLS"))
                {
                    this._hungaryChecked = this.Engine.StringVariables["HUNGARYSYMBOLS"];
                }
                return this._hungaryChecked;
            }

            // Text reaches HUNGARYSYMBOLS with its case and spacing unchanged; nothing is trimmed
            // between the setter and the engine.
            set
            {
                this._hungaryChecked = value;
                if (this.Engine.StringVariables.Contains("HUNGARYSYMBOLS"))
                {
                    this.Engine.StringVariables["HUNGARYSYMBOLS"] = this._hungaryChecked;
                }
            }
        }
        #endregion
        #region HebrewChecked
        private string _hebrewChecked;
        /// <summary>
        /// HEBREWSYMBOLS is handled exactly like the country sets; it has no link to the
        /// right-to-left handling used for the UI culture.
        /// </summary>
        public string HebrewChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("HEBREWSYMBOLS"))
                {
                    this._hebrewChecked = this.Engine.StringVariables["HEBREWSYMBOLS"];
                }
                return this._hebrewChecked;
            }

            set
            {
                this._hebrewChecked = value;
                if (this.Engine.StringVariables.Contains("HEBREWSYMBOLS"))
                {
                    this.Engine.StringVariables["HEBREWSYMBOLS"] = this._hebrewChecked;
                }
            }
        }
        #endregion
        #region ItalyChecked
        private string _italyChecked;
        /// <summary>
        /// Model raises no change notification for this or any property, so a UI showing
        /// ItalyChecked sees a new value only when it reads the getter again.
        /// </summary>
        public string ItalyChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("ITALYSYMBOLS"))
                {
                    this._italyChecked = this.Engine.StringVariables["ITALYSYMBOLS"];
                }
                return this._italyChecked;
            }

            set
            {
                this._italyChecked = value;
                if (this.Engine.StringVariables.Contains("ITALYSYMBOLS"))
                {
                    this.Engine.StringVariables["ITALYSYMBOLS"] = this._italyChecked;
                }
            }
        }
        #endregion
        #region JapanChecked
        private string _japanChecked;
        public string JapanChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("JAPANSYMBOLS"))
                {
                    this._japanChecked = this.Engine.StringVariables["JAPANSYMBOLS"];
                }
                return this._japanChecked;
            }

            // Worked case: with JAPANSYMBOLS undefined, setting "1" and then null leaves the field
            // null, so the get returns null again.
            set
            {
                this._japanChecked = value;
                if (this.Engine.StringVariables.Contains("JAPANSYMBOLS"))
                {
                    this.Engine.StringVariables["JAPANSYMBOLS"] = this._japanChecked;
                }
            }
        }
        #endregion
        #region MexicoChecked
        private string _mexicoChecked;
        /// <summary>
        /// The field matters only while MEXICOSYMBOLS is undefined; once the variable exists, the
        /// next get overwrites whatever the field holds.
        /// </summary>
        public string MexicoChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("MEXICOSYMBOLS"))
                {
                    this._mexicoChecked = this.Engine.StringVariables["MEXICOSYMBOLS"];
                }
                return this._mexicoChecked;
            }

            set
            {
                this._mexicoChecked = value;
                if (this.Engine.StringVariables.Contains("MEXICOSYMBOLS"))
                {
                    this.Engine.StringVariables["MEXICOSYMBOLS"] = this._mexicoChecked;
                }
            }
        }
        #endregion
        #region NetherlandsChecked
        private string _netherlandsChecked;
        /// <summary>
        /// Both accessors reach the engine through the Engine property, which forwards to
        /// Bootstrapper.Engine on every access.
        /// </summary>
        public string NetherlandsChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NETHERLANDSSYMBOLS"))
                {
                    this._netherlandsChecked = this.Engine.StringVariables["NETHERLANDSSYMBOLS"];
                }
                return this._netherlandsChecked;
            }

            set
            {
                this._netherlandsChecked = value;
                if (this.Engine.StringVariables.Contains("NETHERLANDSSYMBOLS"))
                {
                    this.Engine.StringVariables["NETHERLANDSSYMBOLS"] = this._netherlandsChecked;
                }
            }
        }
        #endregion
        #region NewzealandChecked
        private string _newzealandChecked;
        /// <summary>
        /// The field is spelled _newzealandChecked while the property is NewZealandChecked; only
        /// the NEWZEALANDSYMBOLS string matters to the engine.
        /// </summary>
        public string NewZealandChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("NEWZEALANDSYMBOLS"))
                {
                    this._newzealandChecked = this.Engine.StringVariables["NEWZEALANDSYMBOLS"];
                }
                return this._newzealandChecked;
            }

            set
            {
                this._newzealandChecked = value;
                if (this.Engine.StringVariables.Contains("NEWZEALANDSYMBOLS"))
                {
                    this.Engine.StringVariables["NEWZEALANDSYMBOLS"] = this._newzealandChecked;
                }
            }
        }
        #endregion
        #region PolandChecked
        private string _polandChecked;
        public string PolandChecked
        {
            // Contains is evaluated on every access, so once POLANDSYMBOLS is defined the next get
            // or set uses it.
            get
            {
                if (this.Engine.StringVariables.Contains("POLANDSYMBOLS"))
                {
                    this._polandChecked = this.Engine.StringVariables["POLANDSYMBOLS"];
                }
                return this._polandChecked;
            }

            set
            {
                this._polandChecked = value;
                if (this.Engine.StringVariables.Contains("POLANDSYMBOLS"))
                {
                    this.Engine.StringVariables["POLANDSYMBOLS"] = this._polandChecked;
                }
            }
        }
        #endregion
        #region SpainChecked
        private string _spainChecked;
        /// <summary>
        /// Worked case: set "1" while SPAINSYMBOLS is undefined, then the bundle defines it as "0".
        /// The next get returns "0", and the "1" in the field is lost.
        /// </summary>
        public string SpainChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SPAINSYMBOLS"))
                {
                    this._spainChecked = this.Engine.StringVariables["SPAINSYMBOLS"];
                }
                return this._spainChecked;
            }

            set
            {
                this._spainChecked = value;
                if (this.Engine.StringVariables.Contains("SPAINSYMBOLS"))
                {
                    this.Engine.StringVariables["SPAINSYMBOLS"] = this._spainChecked;
                }
            }
        }
        #endregion
        #region SwedenChecked
        private string _swedenChecked;
        /// <summary>
        /// Model has no shared helper for this pattern, so adding another symbol set means copying
        /// this getter and setter pair with its own field and engine key.
        /// </summary>
        public string SwedenChecked
        {
            get
            {
                if (this.Engine.StringVariables.Contains("SWEDENSYMBOLS"))
                {
                    this._swedenChecked = this.Engine.StringVariables["SWEDENSYMBOLS"];
                }
                return this._swedenChecked;
            }

            set
            {
                this._swedenChecked = value;
                if (this.Engine.StringVariables.Contains("SWEDENSYMBOLS"))
                {
                    this.Engine.StringVariables["SWEDENSYMBOLS"] = this._swedenChecked;
                }
            }
        }
        #endregion
        #region DocumentsDir
        private string _documentsDir;

        public string DocumentsDir
        {
            // MYBOARDSLOCATION is never read here. While the field is null or empty, the getter
            // falls back to the Personal folder plus a backslash, for example ...\Documents\, and
            // caches that value.
            get
            {
                if (string.IsNullOrEmpty(this._documentsDir))
                {

                    this._documentsDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                }
                return this._documentsDir;
            }

            set
            {
                // MYBOARDSLOCATION always gets a trailing backslash, as INSTALLDIR does. The
                // Personal-folder default reaches the engine only if it is assigned back through
                // this setter. A null or empty value leaves the engine variable untouched and
                // brings the default back on the next get.
                this._documentsDir = value;
                if (!string.IsNullOrEmpty(this._documentsDir) && this.Engine.StringVariables.Contains("MYBOARDSLOCATION"))
                {
                    if (_documentsDir[_documentsDir.Length - 1].Equals('\\'))
                    {
                        this.Engine.StringVariables["MYBOARDSLOCATION"] = this._documentsDir;
                    }
                    else
                    {
                        this.Engine.StringVariables["MYBOARDSLOCATION"] = this._documentsDir + "\\";
                    }
                }
            }
        }
        #endregion
    }
}
