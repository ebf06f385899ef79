/*
 * Reads the bundle's metadata from BootstrapperApplicationData.xml in the folder of the executing
 * assembly. Load deserializes that file with XmlSerializer into BundleInfo. The XmlRoot name and
 * namespace on BundleInfo must match the file's root element. The WixBundleProperties element
 * fills BundleAttributes, and each WixPackageProperties element becomes one PackageInfo in
 * Packages.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace BoardmakerBA.BootstrapperApplication.Utilities
{
    public class BundleInfoLoader
    {
        public static BundleInfo Load()
        {
            string fileName = "BootstrapperApplicationData.xml";
            // The path is resolved against the assembly's own folder, so the current working
            // directory does not matter.
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);

            XmlSerializer serializer = new XmlSerializer(typeof(BundleInfo));

            // FileMode.Open throws if the file is missing, and the using block closes the stream
            // once deserialization returns or throws.
            using (FileStream stream = new FileStream(path, FileMode.Open))
            {
                XmlReader reader = XmlReader.Create(stream);

                // Deserialize throws InvalidOperationException when the root element's name or
                // namespace differs from the XmlRoot attribute.
                return (BundleInfo)serializer.Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// Bundle Attributes
    /// </summary>
    public class BundleAttributes
    {
        #region Properties

        //Bundle display name
        [XmlAttribute("DisplayName")]
        public string DisplayName { get; set; }

        #endregion
    }

    /// <summary>
    /// Package Info
    /// </summary>
    public class PackageInfo
    {
        /// <summary>
        /// Package Id (Component Id)
        /// </summary>
        [XmlAttribute("Package")]
        public string Id { get; set; }

        /// <summary>
        /// Package display name
        /// </summary>
        [XmlAttribute("DisplayName")]
        public string DisplayName { get; set; }

        /// <summary>
        /// Package Description
        /// </summary>
        [XmlAttribute("Description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Bundle Info read out from .xml file.
    /// </summary>
    [XmlRoot("BootstrapperApplicationData", IsNullable = false, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    public class BundleInfo
    {
        private Collection<PackageInfo> _packages;

        /// <summary>
        /// Constructor
        /// </summary>
        public BundleInfo()
        {
            // Packages has no setter, so XmlSerializer adds each WixPackageProperties element to
            // this existing instance. It must therefore be created here, and it stays empty if the
            // file lists no packages.
            _packages = new Collection<PackageInfo>();
        }

        #region Properties

        /// <summary>
        /// Bundle properties such as the display name.
        /// </summary>
        [XmlElement("WixBundleProperties")]
        public BundleAttributes BundleAttributes { get; set; }

        /// <summary>
        /// List of the installation packages.
        /// </summary>
        [XmlElement("WixPackageProperties")]
        public Collection<PackageInfo> Packages
        {
            get { return _packages; }
        }

        #endregion
    }
}
