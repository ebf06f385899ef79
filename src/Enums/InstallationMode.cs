/*
 * Modes of the installation wizard. Undefined is the first member, so it is the value of any
 * uninitialized field of this type.
 */
namespace BoardmakerBA.BootstrapperApplication.Enums
{
    /// <summary>
    /// Mode of installation on the way through the installation wizard.
    /// </summary>
    public enum InstallationMode
    {
        /// <summary>
        /// For example for uninitialized.
        /// </summary>
        Undefined,
        /// <summary>
        /// Installation wizard runs in install mode.
        /// </summary>
        Install,
        /// <summary>
        /// Installation wizard runs in uninstall mode.
        /// </summary>
        Uninstall,
        /// <summary>
        /// Installation wizard runs in repair mode.
        /// </summary>
        Repair,
        /// <summary>
        /// Installed on a newer version.
        /// </summary>
        OldVersion,
        /// <summary>
        /// Installation wizard shows an error state.
        /// </summary>
        Error,
        /// <summary>
        /// Installation was cancelled.
        /// </summary>
        Cancel
    }
}
