/*
 * Checks FileLogger from outside by writing through it into a new temporary folder and reading the
 * file back. In each test the using block disposes the logger before the file is read. One test
 * covers the flag mask that decides which Save calls reach the file. The other covers rotation
 * into a .bak file once the size limit is passed.
 */
using System;
using System.IO;
using System.Linq;
using BribeRel;
using Xunit;

namespace SelmeRio.Tests.BribeRel
{
    public class FileLoggerTests
    {
        static string NewLogPath()
        {
            var dir = Path.Combine(Path.GetTempPath(), "log_" + Guid.NewGuid().ToString("N"));
            return Path.Combine(dir, "app.log");
        }

        static string ReadShared(string path)
        {
            // FileShare.ReadWrite lets the log be opened even while another handle on it is still
            // open for writing.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var r = new StreamReader(fs))
                return r.ReadToEnd();
        }

        [Fact]
        public void SavesOnlyTheFlagsItIsSetToLog()
        {
            var path = NewLogPath();
            using (var log = new FileLogger(path, 0x1 | 0x4))
            {
                Assert.Equal(string.Empty, log.LastErrorMessage);
                log.Save(0x1, "first");
                log.Save(0x2, "second");
                // 0x6 shares bit 0x4 with the mask 0x1 | 0x4, so it is expected in the file. 0x2
                // shares no bit with the mask and is expected to be dropped.
                log.Save(0x6, "third");
                // The overload without flags is expected to be written whatever the mask is.
                log.Save("forced");
            }
            var text = ReadShared(path);
            Assert.Contains("\tfirst", text);
            Assert.DoesNotContain("second", text);
            Assert.Contains("\tthird", text);
            Assert.Contains("\tforced", text);
        }

        [Fact]
        public void RotatesToBakPastItsSize()
        {
            var path = NewLogPath();
            using (var log = new FileLogger(path, 0xFFFFFFFF, 100))
            {
                log.Save(new string('x', 150));
                log.Save("after rotation");
            }
            // The backup name carries a suffix after app.log_, so it is found by wildcard, and
            // Single requires that exactly one rotation happened.
            var bak = Directory.GetFiles(Path.GetDirectoryName(path), "app.log_*.bak");
            Assert.Contains(new string('x', 150), ReadShared(Assert.Single(bak)));
            var text = ReadShared(path);
            Assert.Contains("after rotation", text);
            Assert.DoesNotContain("xxx", text);
        }
    }
}
