using BurnHost;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace BoardmakerBA.BootstrapperApplication.Tests
{
    /// <summary>
    /// Starts the BA as the host does: BootstrapperApplicationFactory, reading this domain's
    /// configuration (the project's BootstrapperCore.config), creates it with the engine.
    /// </summary>
    internal static class Host
    {
        public static IBootstrapperApplication Create(Bundle bundle)
        {
            Command command = new Command();
            return new BootstrapperApplicationFactory().Create(new BurnEngine(bundle, null), ref command);
        }

        public static Model ModelOf(Bundle bundle)
        {
            return new Model((BootstrapperApplication)Create(bundle));
        }
    }
}
