/*
 * Drives Model against a BurnEngine over an in-memory Bundle, then reads Bundle.Variables
 * directly. The expected values show that a folder gains exactly one trailing backslash, that an
 * empty folder leaves the earlier value, and that a variable the bundle lacks is not created. A
 * second Model over the same Bundle checks that choices read back.
 */
using System;
using BurnHost;
using Xunit;

namespace BoardmakerBA.BootstrapperApplication.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// A variable is declared by giving it an empty value. Without one,
        /// BurnEngine.GetVariableString returns E_NOTFOUND for that name.
        /// </summary>
        private static Bundle Declaring(params string[] names)
        {
            Bundle bundle = new Bundle();
            foreach (string name in names)
                bundle.Variables[name] = string.Empty;
            return bundle;
        }

        [Theory]
        [InlineData(@"D:\Apps")]
        [InlineData(@"D:\Apps\")]
        public void InstallDirWritesInstallDirWithOneTrailingBackslash(string folder)
        {
            // Both inputs give the same result. "D:\Apps" gains a backslash, and "D:\Apps\" keeps
            // its single one.
            Bundle bundle = Declaring("INSTALLDIR");

            Host.ModelOf(bundle).InstallDir = folder;

            Assert.Equal(@"D:\Apps\", bundle.Variables["INSTALLDIR"]);
        }

        [Theory]
        [InlineData(@"D:\Boards")]
        [InlineData(@"D:\Boards\")]
        public void DocumentsDirWritesMyBoardsLocationWithOneTrailingBackslash(string folder)
        {
            Bundle bundle = Declaring("MYBOARDSLOCATION");

            Host.ModelOf(bundle).DocumentsDir = folder;

            Assert.Equal(@"D:\Boards\", bundle.Variables["MYBOARDSLOCATION"]);
        }

        [Fact]
        public void ClearingAFolderKeepsItsVariable()
        {
            Bundle bundle = Declaring("INSTALLDIR", "MYBOARDSLOCATION");
            Model model = Host.ModelOf(bundle);
            model.InstallDir = @"D:\Apps";
            model.DocumentsDir = @"D:\Boards";

            // Setting empty strings after real folders must leave both variables, and the model's
            // InstallDir, at the earlier values.
            model.InstallDir = string.Empty;
            model.DocumentsDir = string.Empty;

            Assert.Equal(@"D:\Apps\", bundle.Variables["INSTALLDIR"]);
            Assert.Equal(@"D:\Boards\", bundle.Variables["MYBOARDSLOCATION"]);
            Assert.Equal(@"D:\Apps\", model.InstallDir);
        }

        [Fact]
        public void FoldersStartFromInstallDirAndTheDocumentsFolder()
        {
            Bundle bundle = Declaring("MYBOARDSLOCATION");
            bundle.Variables["INSTALLDIR"] = @"C:\Program Files\";

            Model model = Host.ModelOf(bundle);

            Assert.Equal(@"C:\Program Files\", model.InstallDir);
            // MYBOARDSLOCATION is declared but empty, and DocumentsDir still starts at the user's
            // Personal folder plus a backslash.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\", model.DocumentsDir);
        }

        [Fact]
        public void AVariableThatTheBundleDoesNotDeclareIsNotWritten()
        {
            Bundle bundle = Declaring("MYBOARDSLOCATION");
            Model model = Host.ModelOf(bundle);

            model.InstallDir = @"D:\Apps";
            model.UKChecked = "1";

            // INSTALLDIR and UKSYMBOLS are absent from the bundle and stay absent. The model still
            // returns the folder as given, with no backslash added.
            Assert.False(bundle.Variables.ContainsKey("INSTALLDIR"));
            Assert.False(bundle.Variables.ContainsKey("UKSYMBOLS"));
            Assert.Equal(@"D:\Apps", model.InstallDir);
        }

        [Fact]
        public void ALibraryChoiceWritesItsVariableAndReadsBack()
        {
            Bundle bundle = Declaring("UKSYMBOLS", "SEXUALITYSYMBOLS");

            Model model = Host.ModelOf(bundle);
            model.UKChecked = "1";
            model.InstallSexuality = "2";

            Assert.Equal("1", bundle.Variables["UKSYMBOLS"]);
            // A fresh Model over the same Bundle must read both choices back from the variables
            // that the first Model wrote.
            Model next = Host.ModelOf(bundle);
            Assert.Equal("1", next.UKChecked);
            Assert.Equal("2", next.InstallSexuality);
        }
    }
}
