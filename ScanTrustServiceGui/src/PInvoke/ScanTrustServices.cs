using System.Runtime.InteropServices;
using ScanTrustServiceGui.CommonDataTypes;

namespace ScanTrustServiceGui.PInvoke
{
    /// <summary>
    /// The scanner's native service library. RunTest blocks until the test ends and reports
    /// through the callbacks; every run ends with progress 0.
    /// </summary>
    public static class ScanTrustServices
    {
        private const string Dll = "ScanTrustServices.dll";

        public delegate void ErrorOccurredHandler(int galretiaResult);

        public delegate void ProgressHandler(int secondsLeft);

        /// <summary>
        /// Returns true when the user inserted the sheet (SheetType)sheet.
        /// </summary>
        public delegate bool ChangeSheetHandler(int sheet);

        [DllImport(Dll)]
        public static extern void OpenLibrary();

        [DllImport(Dll)]
        public static extern void CloseLibrary();

        /// <summary>
        /// The connected scanners as scanners XML.
        /// </summary>
        [DllImport(Dll)]
        public static extern string GetScanners();

        /// <summary>
        /// The scanner's tests as layout XML.
        /// </summary>
        [DllImport(Dll)]
        public static extern string GetTabLayout(int scanner, eOEM oem);

        [DllImport(Dll)]
        public static extern void RunTest(int scanner, eOEM oem, int id);

        [DllImport(Dll)]
        public static extern void CancelTest();

        [DllImport(Dll)]
        public static extern string GetErrorMessage(int galretiaResult);

        [DllImport(Dll)]
        public static extern void OpenLogFolder(int scanner);

        [DllImport(Dll)]
        public static extern void SetCallbackErrorOccurred(ErrorOccurredHandler handler);

        [DllImport(Dll)]
        public static extern void SetCallbackProgress(ProgressHandler handler);

        [DllImport(Dll)]
        public static extern void SetCallbackChangeSheet(ChangeSheetHandler handler);
    }
}
