/*
 * Describes one file to copy into the package, as read from the setup XML, and the folder it goes
 * under in the archive.
 */
using System;
using System.Xml.Serialization;

namespace SupportPackage
{
    public class FileEntry
    {
        #region Props

        public string InputFile { get; set; }

        [XmlIgnore]
        public string SanitizedInputFile
        {
            get
            {
                // Not serialized. It expands %VAR% tokens on each read, and null stays null.
                return InputFile == null ? null : Environment.ExpandEnvironmentVariables(InputFile);
            }
        }

        public string OutputDirectory { get; set; }

        #endregion
    }
}
