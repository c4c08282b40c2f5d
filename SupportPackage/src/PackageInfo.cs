/*
 * Holds the package setup: the archive path plus the lists of directories, files and registry keys
 * to collect. Create reads it from XML and Save writes it back indented, both through
 * XmlSerializer over the public properties. A file written by Save can therefore be read by
 * Create.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace SupportPackage
{
    public class PackageInfo
    {
        #region Props

        public string ZipFile { get; set; }

        public List<DirectoryEntry> DirectoryEntries { get; set; }

        public List<FileEntry> FileEntries { get; set; }

        public List<RegistryKeyEntry> RegistryKeyEntries { get; set; }

        #endregion

        #region Constructors

        public PackageInfo()
        {
            // The lists start empty, so a setup file that omits one of them yields an empty list
            // rather than null, and the matching packing loop simply does nothing.
            DirectoryEntries = new List<DirectoryEntry>();
            FileEntries = new List<FileEntry>();
            RegistryKeyEntries = new List<RegistryKeyEntry>();
        }        

        #endregion

        #region Methods: Public

        public static PackageInfo Create(
            string inputFileName)
        {
            // The reader is disposed before the result is returned. Malformed XML makes
            // Deserialize throw, and Run catches that and reports it.
            using (var reader = XmlReader.Create(inputFileName))
            {
                var serializer = new XmlSerializer(typeof (PackageInfo));
                return serializer.Deserialize(reader) as PackageInfo;
            }
        }

        public void Save(
            string outputFileName)
        {
            // Indentation keeps the written setup readable for hand editing.
            var settings = new XmlWriterSettings
                           {
                               Indent = true
                           };
            using (var writer = XmlWriter.Create(outputFileName, settings))
            {
                var serializer = new XmlSerializer(typeof (PackageInfo));
                serializer.Serialize(writer, this);
            }
        }

        #endregion
    }
}
