namespace ScanTrustServiceGui.DataTypes
{
    /// <summary>
    /// A connected scanner as the service library lists it.
    /// </summary>
    public class Scanner
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
