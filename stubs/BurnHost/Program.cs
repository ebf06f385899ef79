/*
 * Stand-in for Burn's managed host (native Windows code, not rebuilt here). It does the host's part:
 * writes BootstrapperApplicationData.xml beside the BA from bundle.xml, makes an AppDomain whose
 * configuration file is the BA's BootstrapperCore.config, and has the engine load the BA there
 * through BootstrapperApplicationFactory and start it. It ends with the exit code that the BA hands
 * to Quit.
 * Usage: BurnHost [NAME=VALUE ...]
 */
using System;
using System.IO;
using System.Reflection;

namespace BurnHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            Bundle bundle = Bundle.Load(Path.Combine(folder, "bundle.xml"), args);
            bundle.WriteApplicationData(folder);

            AppDomainSetup setup = new AppDomainSetup
            {
                ApplicationBase = folder,
                ConfigurationFile = Path.Combine(folder, "BootstrapperCore.config")
            };
            AppDomain domain = AppDomain.CreateDomain("BootstrapperApplication", null, setup);
            domain.UnhandledException += BootstrapperApplicationStopped;
            // The engine is made in the BA's domain: Burn's native engine is called without
            // marshaling, and FormatString's StringBuilder has to come back filled.
            Type engineType = typeof(BurnEngine);
            BurnEngine engine = (BurnEngine)domain.CreateInstanceAndUnwrap(engineType.Assembly.FullName, engineType.FullName, false, BindingFlags.Default, null,
                                                                           new object[] { bundle, Path.Combine(folder, "registration.txt") }, null, null);
            return engine.Run();
        }

        private static void BootstrapperApplicationStopped(object sender, UnhandledExceptionEventArgs e)
        {
            // Burn ends when its BA's thread dies; so does this stand-in, with the reason.
            Console.Error.WriteLine("The bootstrapper application stopped: " + ((Exception)e.ExceptionObject).Message);
            Environment.Exit(1);
        }
    }
}
