#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace LordaLia.Update.AppUpdateClient
{
    /// <summary>
    /// Methods to verify Authenticode-signed files.
    /// </summary>
    internal static class AuthenticodeTools
    {
        private const long INVALID_HANDLE_VALUE = -1;

        /// <summary>
        /// Verify the signature of an Authenticode signed file.
        /// </summary>
        /// <remarks>
        /// This member function checks whether an Authenticode signed file is signed and that the
        /// signature matches. You do not have to provide a signing certificates or PFX files to
        /// this function.
        /// </remarks>
        [DllImport("Wintrust.dll")]
        private static extern uint WinVerifyTrust(
          IntPtr hWnd, IntPtr pgActionID, IntPtr pWinTrustData);

        /// <summary>
        /// Only a zero result counts as trusted; any nonzero code, including the one for an
        /// unsigned file, makes this return false.
        /// </summary>
        public static bool IsTrusted(string fileName)
        {
            return WinVerifyTrust(fileName) == 0;
        }

        /// <summary>
        /// Call <c>WinVerifyTrust</c> to verify the given file.
        /// </summary>
        /// <param name="fileName">Full path of the file to verify.</param>
        /// <returns><c>0</c> if the file signature is OK; otherwise an error code.</returns>
        private static uint WinVerifyTrust(string fileName)
        {
            // The WINTRUST_ACTION_GENERIC_VERIFY_V2 policy checks for the certificate
            // chain and checks any publisher or time stamping extensions, but does not
            // perform a revocation check.
            //
            // http://msdn.microsoft.com/library/default.asp?url=/library/en-us/seccrypto/security/wintrust_action_generic_verify_v2.asp
            //
            Guid guidAction =
              new Guid("{00AAC56B-CD44-11d0-8CC2-00C04FC295EE}");

            // Create the structures.
            uint result = 1;
            // Passing Guid.Empty leaves pgKnownSubject zero, so Wintrust works out the subject
            // type itself and fileInfo's Dispose has nothing to free.
            using (WINTRUST_FILE_INFO fileInfo = new WINTRUST_FILE_INFO(fileName, Guid.Empty))
            {
                // Each buffer is freed by UnmanagedPointer when its using block ends, which
                // happens only after the native call has returned.
                using (UnmanagedPointer guidPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid))), AllocMethod.HGlobal))
                {
                    using (UnmanagedPointer wvtDataPtr = new UnmanagedPointer(Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WINTRUST_DATA))), AllocMethod.HGlobal))
                    {
                        // The structure is built around a copy of fileInfo, and the unmanaged
                        // pointers are taken from the holders through their implicit conversion.
                        WINTRUST_DATA wvtData = new WINTRUST_DATA(fileInfo);
                        IntPtr pGuid = guidPtr;
                        IntPtr pWVTData = wvtDataPtr;

                        Marshal.StructureToPtr(guidAction, pGuid, true);
                        Marshal.StructureToPtr(wvtData, pWVTData, true);

                        // WinVerifyTrust verifies signatures as specified by the GUID and Wintrust_Data.
                        result = WinVerifyTrust(IntPtr.Zero, pGuid, pWVTData);
                        Marshal.FreeHGlobal(wvtData.pFile);
                        // Returning inside the using blocks still disposes all three objects, in
                        // reverse order, after the result has been read.
                        return result;
                    }
                }
            }
        }
    }

    /// <summary>
    ///  Struct WINTRUST_FILE_INFO
    /// </summary>
    /// <remarks>
    /// The WINTRUST_FILE_INFO structure is used to pass information to Microsoft Internet
    /// Security (MS) trust providers that accept a generic disk file.
    /// </remarks>
    internal struct WINTRUST_FILE_INFO : IDisposable
    {
        public uint cbStruct;
        /// <summary>
        /// On .NET Framework under Windows, LPTStr marshals as a wide string, which is the form
        /// pcwszFilePath expects.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)]
        public string pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;

        public WINTRUST_FILE_INFO(string fileName, Guid subject)
        {
            // cbStruct must hold the marshalled size of this structure.
            cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO));
            pcwszFilePath = fileName;
            if (subject != Guid.Empty)
            {
                pgKnownSubject = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(Guid)));
                Marshal.StructureToPtr(subject, pgKnownSubject, true);
            }
            else
            {
                pgKnownSubject = IntPtr.Zero;
            }
            // A zero hFile makes Wintrust open the file by pcwszFilePath.
            hFile = IntPtr.Zero;
        }

        #region IDisposable Members
        public readonly void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Permanently releases allocated unmanaged memory specified by value of pgKnownSubject.
        /// </summary>
        private readonly void Dispose(bool disposing)
        {
            // Memory exists only when a non-empty subject Guid was passed to the constructor.
            if (pgKnownSubject != IntPtr.Zero)
            {
                Marshal.DestroyStructure(pgKnownSubject, typeof(Guid));
                Marshal.FreeHGlobal(pgKnownSubject);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds a pointer to unmanaged memory and releases it on dispose.
    /// </summary>
    internal sealed class UnmanagedPointer : IDisposable
    {
        private IntPtr m_ptr;
        private readonly AllocMethod m_meth;

        internal UnmanagedPointer(IntPtr ptr, AllocMethod method)
        {
            m_meth = method;
            m_ptr = ptr;
        }

        /// <summary>
        /// The finalizer frees the memory if Dispose was never called.
        /// </summary>
        ~UnmanagedPointer()
        {
            Dispose(false);
        }

        /// <summary>
        /// The returned pointer is valid only until this holder is disposed or finalized.
        /// </summary>
        public static implicit operator IntPtr(UnmanagedPointer ptr)
        {
            return ptr.m_ptr;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the unmanaged memory using the method it was allocated with.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_ptr != IntPtr.Zero)
            {
                if (m_meth == AllocMethod.HGlobal)
                {
                    Marshal.FreeHGlobal(m_ptr);
                }
                else if (m_meth == AllocMethod.CoTaskMem)
                {
                    Marshal.FreeCoTaskMem(m_ptr);
                }
                // Zeroing the pointer makes a second Dispose, or a later finalizer run, a no-op.
                m_ptr = IntPtr.Zero;
            }

            if (disposing)
            {
                // After an explicit Dispose the memory is already freed, so the finalizer is not
                // needed.
                GC.SuppressFinalize(this);
            }
        }
        #endregion
    }
}
