/*
 * Tests how StartupArgs checks command-line switches, takes the file switch and its value, and
 * builds its help text. The last test also covers arguments that a second start sends through
 * WM_COPYDATA, which ProcessUtils.ReceiveTextWndProc reads back. Each test makes its own
 * StartupArgs, so the tests share no state.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LordaLia.SelmeRio;
using Owl.OwlHelpers;
using Xunit;

namespace SelmeRio.Tests.SelmeRioUi
{
    public class StartupArgsTests
    {
        [Fact]
        public void BadArgumentIsRefusedAndTheHelpNamesTheFileSwitch()
        {
            var args = new StartupArgs();
            Assert.True(args.SetArgs(new[] { "/TARIFFTEST" }));

            // A refused call also empties Args, dropping the switch set by the previous successful
            // call.
            Assert.False(args.SetArgs(new[] { "/nonsense" }));
            Assert.Empty(args.Args);
            Assert.Contains("-f", args.GetHelp());
        }

        [Fact]
        public void FileArgumentTakesOnlyTheDocumentExtensionsAsWritten()
        {
            var args = new StartupArgs();
            Assert.True(args.SetArgs(new[] { "-f", "a.rwc", "/tarifftest" }));
            Assert.Equal("a.rwc", args.Find("f").ParamValue);
            Assert.True(args.IsExist("TARIFFTEST"));

            Assert.False(args.SetArgs(new[] { "-F", "a.RWD" }));
            // A missing value after -f is refused too, and the refused calls have cleared
            // TARIFFTEST from the earlier success.
            Assert.False(args.SetArgs(new[] { "-f" }));
            Assert.False(args.IsExist("TARIFFTEST"));
        }

        /// <summary>
        /// A second start sends its arguments joined by "*" as WM_COPYDATA; the running window reads
        /// them back into its start-up arguments.
        /// </summary>
        [Fact]
        public void ArgumentsOfASecondStartReachTheRunningWindow()
        {
            var text = "-f*C:\\docs\\calc.rwd*";
            var data = Marshal.StringToHGlobalUni(text);
            // This builds a COPYDATASTRUCT by hand: dwData at offset 0, the 32-bit cbData at
            // IntPtr.Size and lpData at twice IntPtr.Size, so three pointer slots hold it on both
            // 32- and 64-bit.
            var cds = Marshal.AllocHGlobal(IntPtr.Size * 3);
            try
            {
                Marshal.WriteIntPtr(cds, 0, IntPtr.Zero);
                // cbData counts bytes of UTF-16 without the terminating null: 20 characters give
                // 40.
                Marshal.WriteInt32(cds, IntPtr.Size, text.Length * 2);
                Marshal.WriteIntPtr(cds, IntPtr.Size * 2, data);
                var m = Message.Create(IntPtr.Zero, 0x004A, IntPtr.Zero, cds);

                // The trailing "*" gives an empty last piece, which RemoveEmptyEntries drops,
                // leaving "-f" and the path.
                var received = ProcessUtils.ReceiveTextWndProc(m).Split(new[] { "*" }, StringSplitOptions.RemoveEmptyEntries);
                var args = new StartupArgs();
                Assert.True(args.SetArgs(received));
                Assert.Equal("C:\\docs\\calc.rwd", args.Find("F").ParamValue);
            }
            finally
            {
                Marshal.FreeHGlobal(cds);
                Marshal.FreeHGlobal(data);
            }
        }
    }
}
