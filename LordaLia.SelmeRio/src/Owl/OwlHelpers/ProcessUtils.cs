using System;
using System.Diagnostics;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Owl.OwlHelpers
{
    /// <summary>
    /// Helpers for talking to another process: its owner, its main window, and text passed to that
    /// window as WM_COPYDATA.
    /// </summary>
    public static class ProcessUtils
    {
        /// <summary>
        /// Item1 is the owner's domain and Item2 the user name, both empty when WMI gives no owner.
        /// </summary>
        public static Tuple<string, string> GetProcessOwnerDomainAndUserNames(int processId)
        {
            var query = "Select * From Win32_Process Where ProcessID = " + processId;
            using (var searcher = new ManagementObjectSearcher(query))
            using (var list = searcher.Get())
            {
                foreach (ManagementObject obj in list)
                {
                    var argList = new object[] { string.Empty, string.Empty };
                    var returnVal = Convert.ToInt32(obj.InvokeMethod("GetOwner", argList));
                    if (returnVal == 0)
                    {
                        // GetOwner fills the user name first and the domain second.
                        return Tuple.Create((string)argList[1], (string)argList[0]);
                    }
                }
            }
            return Tuple.Create(string.Empty, string.Empty);
        }

        /// <summary>
        /// Sends the text, as UTF-16 with its length in bytes, to the process's main window.
        /// </summary>
        public static void SendText(Process process, string text)
        {
            var hWnd = process.MainWindowHandle;
            if (hWnd == IntPtr.Zero) return;

            var buffer = Marshal.StringToHGlobalUni(text ?? string.Empty);
            try
            {
                var cds = new NativeMethods.CopyDataStruct
                {
                    dwData = IntPtr.Zero,
                    cbData = (text ?? string.Empty).Length * 2,
                    lpData = buffer
                };
                NativeMethods.SendMessage(hWnd, NativeMethods.WM_COPYDATA, IntPtr.Zero, ref cds);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// Reads the text sent by SendText out of a WM_COPYDATA message; any other message gives an
        /// empty string.
        /// </summary>
        public static string ReceiveTextWndProc(Message m)
        {
            if (m.Msg != NativeMethods.WM_COPYDATA || m.LParam == IntPtr.Zero) return string.Empty;

            var cds = (NativeMethods.CopyDataStruct)Marshal.PtrToStructure(m.LParam, typeof(NativeMethods.CopyDataStruct));
            if (cds.lpData == IntPtr.Zero || cds.cbData <= 0) return string.Empty;

            return Marshal.PtrToStringUni(cds.lpData, cds.cbData / 2);
        }

        /// <summary>
        /// Restores a minimized main window and brings it to the front.
        /// </summary>
        public static void ShowMainWindow(Process process)
        {
            var hWnd = process?.MainWindowHandle ?? IntPtr.Zero;
            if (hWnd == IntPtr.Zero) return;

            try
            {
                if (NativeMethods.IsIconic(hWnd))
                {
                    NativeMethods.ShowWindow(hWnd, NativeMethods.SW_RESTORE);
                }
                NativeMethods.SetForegroundWindow(hWnd);
            }
            catch (DllNotFoundException)
            {
                // No user32 (e.g. under Mono on Linux): the window is left as it is.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
