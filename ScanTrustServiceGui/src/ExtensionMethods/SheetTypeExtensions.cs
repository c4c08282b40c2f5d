using ScanTrustServiceGui.CommonDataTypes;

namespace ScanTrustServiceGui.ExtensionMethods
{
    public static class SheetTypeExtensions
    {
        /// <summary>
        /// The readable name used in "Insert [name] and press OK."; a number without a name is
        /// shown as "sheet [number]".
        /// </summary>
        public static string Name(this SheetType sheet)
        {
            switch (sheet)
            {
                case SheetType.Calibration:
                    return "the calibration sheet";
                default:
                    return "sheet " + (int)sheet;
            }
        }
    }
}
