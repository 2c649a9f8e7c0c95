using System;
using System.Runtime.InteropServices;

namespace CalraLin
{
    /// <summary>
    /// Localises the buttons of message boxes through a thread hook of user32 (WH_CALLWNDPROCRET).
    /// Windows only: under Mono the DllImport fails and InitMainForm's try catches it.
    /// </summary>
    public static class MessageBoxManager
    {
        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);
        private const int WH_CALLWNDPROCRET = 12;
        private static HookProc hookProc = new HookProc(MessageBoxHookProc);
        private static IntPtr hHook = IntPtr.Zero;

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        public static void Register()
        {
            if (hHook != IntPtr.Zero) throw new NotSupportedException("One hook per thread allowed.");
            hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, hookProc, IntPtr.Zero, GetCurrentThreadId());
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            return CallNextHookEx(hHook, nCode, wParam, lParam);
        }
    }
}
