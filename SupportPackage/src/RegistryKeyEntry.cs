/*
 * Names one registry key to dump: a root hive and a subkey path beneath it, as read from the setup
 * XML.
 */
using Microsoft.Win32;

namespace SupportPackage
{
    public class RegistryKeyEntry
    {
        #region Props

        public RegistryHive Hive { get; set; }

        public string SubKey { get; set; }

        #endregion
    }
}
