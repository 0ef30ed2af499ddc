/*
 * Holds the Win32 message constants, the two struct layouts and the user32 imports that other code
 * hands to the window manager. Each struct is sequential so that its fields line up with the
 * native structure that the matching call expects.
 */
using System;
using System.Runtime.InteropServices;

namespace Owl.OwlHelpers
{
    /// <summary>
    /// Win32 calls used by the process helpers and by the map adapter's cursors.
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_COPYDATA = 0x004A;
        public const int SW_RESTORE = 9;

        /// <summary>
        /// This is the payload of a WM_COPYDATA message. dwData is a caller-chosen tag, cbData is
        /// the payload size in bytes, and lpData points at the payload, which must stay valid until
        /// SendMessage returns.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        /// <summary>
        /// GetIconInfo fills this struct and CreateIconIndirect reads it. When fIcon is false the
        /// handle is a cursor, and the hotspot fields give its click point.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IconInfo
        {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

        [DllImport("user32.dll")]
        public static extern IntPtr CreateIconIndirect(ref IconInfo icon);
    }
}
