using System.Runtime.InteropServices;

namespace ScanTrustServiceGui.PInvoke
{
    /// <summary>
    /// The window message calls MainForm uses to tell other applications to suspend and resume.
    /// </summary>
    public static class User32
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern int BroadcastSystemMessage(int flags, ref int lpInfo, uint Msg, int wParam, int lParam);
    }
}
