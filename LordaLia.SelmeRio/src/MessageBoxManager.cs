/*
 * Installs a Win32 hook that sees each window message of the calling thread after it is handled.
 * When a standard dialog finishes WM_INITDIALOG, the hook replaces its Yes and No button texts
 * with the CodeMsg resources for CultureName, or for the current UI culture. Register sets the
 * hook at most once and Unregister removes it, both through _hHook. Where user32 cannot be loaded,
 * no hook is set and message boxes stay as they are.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio
{
    /// <summary>
    /// Puts the program's language on the Yes and No buttons of the system message boxes of the
    /// thread that calls Register, through a window hook, until Unregister.
    /// </summary>
    internal static class MessageBoxManager
    {
        /// <summary>
        /// Win32 values: the hook kind that runs after the window procedure, the dialog init
        /// message, and the control ids of the Yes and No buttons.
        /// </summary>
        private const int WH_CALLWNDPROCRET = 12;
        private const int WM_INITDIALOG = 0x0110;
        private const int IDYES = 6;
        private const int IDNO = 7;

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Must match the layout Windows passes in lParam to this hook kind, field order and
        /// pointer sizes included.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CWPRETSTRUCT
        {
            public IntPtr lResult;
            public IntPtr lParam;
            public IntPtr wParam;
            public uint message;
            public IntPtr hwnd;
        }

        /// <summary>
        /// Held in a static field so the garbage collector keeps the delegate alive while Windows
        /// holds a native pointer to it.
        /// </summary>
        private static readonly HookProc _hookProc = MessageBoxHookProc;
        private static IntPtr _hHook = IntPtr.Zero;

        /// <summary>The culture of the button texts, e.g. "en-US".</summary>
        public static string CultureName { get; set; }

        public static void Register()
        {
            // A second Register leaves the existing hook in place.
            if (_hHook != IntPtr.Zero) return;
            try
            {
                // Hooks only the calling thread, so message boxes of other threads keep their
                // texts; a failed call returns zero and leaves the hook unset.
                _hHook = SetWindowsHookEx(WH_CALLWNDPROCRET, _hookProc, IntPtr.Zero, GetCurrentThreadId());
            }
            catch (DllNotFoundException)
            {
                // No Win32 window hooks here (e.g. Mono on Linux): message boxes keep their own texts.
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        public static void Unregister()
        {
            if (_hHook == IntPtr.Zero) return;
            UnhookWindowsHookEx(_hHook);
            _hHook = IntPtr.Zero;
        }

        private static IntPtr MessageBoxHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            // A negative nCode must be passed on untouched, as the hook contract requires.
            if (nCode >= 0)
            {
                var msg = (CWPRETSTRUCT)Marshal.PtrToStructure(lParam, typeof(CWPRETSTRUCT));
                if (msg.message == WM_INITDIALOG)
                {
                    // Ten characters fit "#32770", the window class of standard dialogs, message
                    // boxes among them; longer class names are cut and do not match.
                    var className = new StringBuilder(10);
                    GetClassName(msg.hwnd, className, className.Capacity);
                    if (className.ToString() == "#32770")
                    {
                        // CultureName must be a name CultureInfo accepts; null or empty uses the
                        // thread's UI culture.
                        var culture = string.IsNullOrEmpty(CultureName) ? CultureInfo.CurrentUICulture : new CultureInfo(CultureName);
                        SetButtonText(msg.hwnd, IDYES, CodeMsg.ResourceManager.GetString("Common_Yes", culture));
                        SetButtonText(msg.hwnd, IDNO, CodeMsg.ResourceManager.GetString("Common_No", culture));
                    }
                }
            }
            // Reached on every call, so hooks further down the chain still see the message.
            return CallNextHookEx(_hHook, nCode, wParam, lParam);
        }

        private static void SetButtonText(IntPtr hDlg, int id, string text)
        {
            // Skips a missing resource text and a box without that button, e.g. one with only OK.
            if (!string.IsNullOrEmpty(text) && GetDlgItem(hDlg, id) != IntPtr.Zero)
            {
                SetDlgItemText(hDlg, id, text);
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll")]
        private static extern int UnhookWindowsHookEx(IntPtr idHook);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool SetDlgItemText(IntPtr hDlg, int nIDDlgItem, string lpString);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();
    }
}
