namespace BoardmakerBA.BootstrapperApplication.Enums
{
    /// <summary>
    /// Installation state of the bootstrapped application.
    /// </summary>
    public enum BurnInstallationState
    {
        /// <summary>
        /// The installer was or still is during initialization.
        /// </summary>
        Initializing,
        /// <summary>
        /// The application is present.
        /// </summary>
        Present,
        /// <summary>
        /// The application is absent.
        /// </summary>
        NotPresent,
        /// <summary>
        /// A newer version of the application is installed.
        /// </summary>
        Newer,
        /// <summary>
        /// Installation progress is ongoing.
        /// </summary>
        Applying,
        /// <summary>
        /// Installation successfully applied.
        /// </summary>
        Applied,
        /// <summary>
        /// Installation failed.
        /// </summary>
        Failed
    }
}
