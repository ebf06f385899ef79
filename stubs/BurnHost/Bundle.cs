/*
 * Stand-in for the bundle that Burn carries (not rebuilt here): its display name, packages and
 * variables, read from bundle.xml. NAME=VALUE arguments override a variable, as on a real bundle's
 * command line. WriteApplicationData writes BootstrapperApplicationData.xml beside the BA, as Burn
 * does before it loads the BA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BurnHost
{
    [Serializable]
    public class Bundle
    {
        public Bundle()
        {
            Packages = new List<Package>();
            Variables = new Dictionary<string, string>();
        }

        public string DisplayName { get; set; }

        public List<Package> Packages { get; private set; }

        public Dictionary<string, string> Variables { get; private set; }

        public static Bundle Load(string path, IEnumerable<string> arguments)
        {
            XElement root = XElement.Load(path);
            Bundle bundle = new Bundle { DisplayName = (string)root.Attribute("DisplayName") };
            foreach (XElement package in root.Elements("Package"))
            {
                bundle.Packages.Add(new Package
                {
                    Id = (string)package.Attribute("Id"),
                    DisplayName = (string)package.Attribute("DisplayName"),
                    Description = (string)package.Attribute("Description")
                });
            }
            foreach (XElement variable in root.Elements("Variable"))
            {
                bundle.Variables[(string)variable.Attribute("Name")] = (string)variable.Attribute("Value");
            }
            foreach (string argument in arguments)
            {
                int equals = argument.IndexOf('=');
                if (equals > 0)
                    bundle.Variables[argument.Substring(0, equals)] = argument.Substring(equals + 1);
            }
            return bundle;
        }

        public void WriteApplicationData(string folder)
        {
            // Only the bundle's DisplayName and each package's Id, DisplayName and Description are
            // written here. Burn's BootstrapperApplicationData.xml also carries further bundle and
            // package attributes, such as each package's Vital and PackageType.
            XNamespace ns = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData";
            new XElement(ns + "BootstrapperApplicationData",
                new XElement(ns + "WixBundleProperties", new XAttribute("DisplayName", DisplayName)),
                Packages.Select(p => new XElement(ns + "WixPackageProperties",
                    new XAttribute("Package", p.Id),
                    new XAttribute("DisplayName", p.DisplayName),
                    new XAttribute("Description", p.Description))))
                .Save(Path.Combine(folder, "BootstrapperApplicationData.xml"));
        }
    }

    [Serializable]
    public class Package
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
    }
}
