/*
 * Brings the current process's main window to the foreground through user32; failures are logged
 * instead of thrown.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace SharedSources
{
    public class User32Connector
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public static void SetForegroundWindow()
        {
            try
            {
                // A process without a main window passes a zero handle.
                SetForegroundWindow(Process.GetCurrentProcess().MainWindowHandle);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }
    }
}
