namespace ScanTrustServiceGui.CommonDataTypes
{
    /// <summary>
    /// The OEM the scanner is sold under, stored as the DWORD OEM in the registry.
    /// </summary>
    public enum eOEM
    {
        eGALRETIA,
        eHP
    }
}
