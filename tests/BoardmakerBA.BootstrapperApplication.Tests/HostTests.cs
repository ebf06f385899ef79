/*
 * Checks that the factory, reading the test project's configuration, builds this project's
 * BootstrapperApplication, and that its Engine reads a bundle variable back through BurnEngine.
 */
using BurnHost;
using Xunit;

namespace BoardmakerBA.BootstrapperApplication.Tests
{
    public class HostTests
    {
        [Fact]
        public void FactoryCreatesTheProjectsBootstrapperApplicationWithItsEngine()
        {
            Bundle bundle = new Bundle();
            bundle.Variables["INSTALLDIR"] = @"C:\Apps\";

            BootstrapperApplication application = Assert.IsType<BootstrapperApplication>(Host.Create(bundle));

            Assert.Equal(@"C:\Apps\", application.Engine.StringVariables["INSTALLDIR"]);
        }
    }
}
