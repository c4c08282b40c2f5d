namespace ScanTrustServiceGui.CommonDataTypes
{
    /// <summary>
    /// The sheets the service library asks the user to insert, by number.
    /// </summary>
    public enum SheetType
    {
        Calibration = 1
    }
}
