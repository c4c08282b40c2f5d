namespace ScanTrustServiceGui.XmlParsers
{
    /// <summary>
    /// Called when the button of a test is clicked.
    /// </summary>
    public delegate void StartTestHandler(int id, string name, bool async);
}
