/*
 * Describes one directory to copy into the package, as read from the setup XML, and the folder
 * path it is placed under in the archive.
 */
using System;
using System.Xml.Serialization;

namespace SupportPackage
{
    public class DirectoryEntry
    {
        #region Props

        public string InputDirectory { get; set; }

        [XmlIgnore]
        public string SanitizedInputDirectory
        {
            get
            {
                // Kept out of the XML. It expands %VAR% tokens on every read, and a null input
                // stays null.
                return InputDirectory == null ? null : Environment.ExpandEnvironmentVariables(InputDirectory);
            }
        }

        public string OutputDirectory { get; set; }

        #endregion
    }
}
