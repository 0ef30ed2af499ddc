using System;
using System.Runtime.InteropServices;

namespace LordaLia.Update.AppUpdateClient
{
    /// <summary>
    /// The Win32 WINTRUST_DATA structure passed to WinVerifyTrust (wintrust.h), for one file checked
    /// without UI and without revocation checks.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct WINTRUST_DATA
    {
        public uint cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public UiChoice dwUIChoice;
        public RevocationCheckFlags fdwRevocationChecks;
        public UnionChoice dwUnionChoice;
        /// <summary>
        /// The WINTRUST_FILE_INFO copied to unmanaged memory (HGlobal); WinVerifyTrust only borrows it
        /// for the call, after which the caller frees it.
        /// </summary>
        public IntPtr pFile;
        public StateAction dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public uint dwProvFlags;
        public UIContext dwUIContext;

        public WINTRUST_DATA(WINTRUST_FILE_INFO fileInfo)
        {
            cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA));
            pPolicyCallbackData = IntPtr.Zero;
            pSIPClientData = IntPtr.Zero;
            dwUIChoice = UiChoice.NoUI;
            fdwRevocationChecks = RevocationCheckFlags.None;
            dwUnionChoice = UnionChoice.File;
            pFile = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)));
            Marshal.StructureToPtr(fileInfo, pFile, false);
            dwStateAction = StateAction.Ignore;
            hWVTStateData = IntPtr.Zero;
            pwszURLReference = IntPtr.Zero;
            dwProvFlags = 0;
            dwUIContext = UIContext.Execute;
        }
    }
}
