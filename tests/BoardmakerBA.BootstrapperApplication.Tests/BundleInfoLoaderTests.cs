/*
 * Tests BundleInfoLoader.Load against a BootstrapperApplicationData.xml written for each case. A
 * matching file yields the bundle's display name and its packages in document order. A missing
 * file, or a root in another namespace, makes Load throw.
 */
using System;
using System.IO;
using BoardmakerBA.BootstrapperApplication.Utilities;
using Xunit;

namespace BoardmakerBA.BootstrapperApplication.Tests
{
    /// <summary>
    /// All cases write the one BootstrapperApplicationData.xml beside the BA's assembly, so they stay
    /// in one class and run one after another.
    /// </summary>
    public class BundleInfoLoaderTests : IDisposable
    {
        private readonly string _path = Path.Combine(Path.GetDirectoryName(typeof(BundleInfoLoader).Assembly.Location), "BootstrapperApplicationData.xml");

        public void Dispose()
        {
            // xUnit builds a new instance for each test and disposes it afterwards, so each case
            // removes the file it wrote.
            File.Delete(_path);
        }

        private void Write(string ns)
        {
            File.WriteAllText(_path,
                "<BootstrapperApplicationData xmlns=\"" + ns + "\">" +
                "<WixBundleProperties DisplayName=\"Example Bundle\" />" +
                "<WixPackageProperties Package=\"MainPackage\" DisplayName=\"Main\" Description=\"The program\" />" +
                "<WixPackageProperties Package=\"Libraries\" DisplayName=\"Libraries\" Description=\"Symbols\" />" +
                "</BootstrapperApplicationData>");
        }

        [Fact]
        public void LoadReadsTheDisplayNameAndThePackages()
        {
            Write("http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData");

            BundleInfo info = BundleInfoLoader.Load();

            Assert.Equal("Example Bundle", info.BundleAttributes.DisplayName);
            Assert.Equal(new[] { "MainPackage", "Libraries" }, new[] { info.Packages[0].Id, info.Packages[1].Id });
            Assert.Equal("The program", info.Packages[0].Description);
        }

        [Fact]
        public void LoadThrowsWhenTheFileIsMissing()
        {
            // The file is deleted here as well, so this case does not depend on which test ran
            // before it.
            File.Delete(_path);

            Assert.Throws<FileNotFoundException>(() => BundleInfoLoader.Load());
        }

        [Fact]
        public void LoadThrowsWhenTheRootHasAnotherNamespace()
        {
            Write("http://example.com/other");

            // The XML and its elements are the same as in the passing case, so only the namespace
            // can cause the exception.
            Assert.Throws<InvalidOperationException>(() => BundleInfoLoader.Load());
        }
    }
}
