/*
 * Exercises FileStorageManager end to end. A small source tree with a text file and a nested
 * binary file is packed by CreateFileStorage into a target folder. A new manager then opens that
 * folder and answers listings and reads as if the source folder lay under the target. Every test
 * works in its own new temporary folder. The theory repeats the same checks for the three storage
 * kinds, and the other tests cover a relative target path and a target holding several storages.
 */
using System;
using System.IO;
using System.Linq;
using FileStorage;
using Xunit;

namespace SelmeRio.Tests.FileStorage
{
    public class FileStorageTests
    {
        static string NewDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "frs_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Each source holds two files: name/a.txt with the text "alpha " plus the name, and
        /// name/sub/b.dat with five bytes. That is why the listings expect a count of 2.
        /// </summary>
        static string MakeSource(string root, string name)
        {
            var src = Path.Combine(root, name);
            Directory.CreateDirectory(Path.Combine(src, "sub"));
            File.WriteAllText(Path.Combine(src, "a.txt"), "alpha " + name);
            File.WriteAllBytes(Path.Combine(src, "sub", "b.dat"), new byte[] { 1, 2, 3, 4, 5 });
            return src;
        }

        /// <summary>
        /// Takes ownership of the stream: it is copied whole into memory and then disposed.
        /// </summary>
        static byte[] Read(Stream s)
        {
            using (s)
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        [Theory]
        [InlineData(StorageItemType.InMemory)]
        [InlineData(StorageItemType.Zipped)]
        [InlineData(StorageItemType.Frugal)]
        public void BuildOpenListAndRead(StorageItemType type)
        {
            var root = NewDir();
            var src = MakeSource(root, "maps");
            var target = Path.Combine(root, "out");
            Directory.CreateDirectory(target);
            // The out message is used as the assertion text, so a failed build shows its reason.
            Assert.True(FileStorageManager.CreateFileStorage(src, target, new Version(1, 0), type, out var msg), msg);

            using (var mng = new FileStorageManager(target))
            {
                Assert.True(mng.Open(), mng.ErrorMsg);
                // Paths are asked for under the target folder, with the source folder's name as
                // the first level, as the lookup of target/maps/a.txt below shows.
                var all = mng.GetFilesInfo(target, SearchOption.AllDirectories);
                Assert.Equal(2, all.Length);
                var dats = mng.GetFilesInfo(target, ".dat", SearchOption.AllDirectories);
                Assert.Equal("b.dat", Path.GetFileName(Assert.Single(dats).FullName));
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, Read(mng.GetFile(dats[0])));
                var txt = mng.GetFileInfo(Path.Combine(target, "maps", "a.txt"));
                Assert.Equal("alpha maps", System.Text.Encoding.UTF8.GetString(Read(mng.GetFile(txt))));
            }
        }

        [Fact]
        public void ZippedBuildIntoRelativeFolder()
        {
            var root = NewDir();
            var src = MakeSource(root, "rel");
            var old = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = root;
                Directory.CreateDirectory("relz");
                // The relative "relz" resolves against the current directory, which was just set
                // to root. After the build no temporary rel.frstmp may remain there.
                Assert.True(FileStorageManager.CreateFileStorage(src, "relz", new Version(1, 0), StorageItemType.Zipped, out var msg), msg);
                Assert.False(File.Exists(Path.Combine(root, "relz", "rel.frstmp")));
                using (var mng = new FileStorageManager(Path.Combine(root, "relz")))
                {
                    Assert.True(mng.Open(), mng.ErrorMsg);
                    // One source gives exactly one storage item, and it must report the Zipped
                    // kind it was built with.
                    Assert.Equal(StorageItemType.Zipped, mng.StorageItems.Single().StorageType);
                    Assert.Equal(2, mng.GetFilesInfo(Path.Combine(root, "relz"), SearchOption.AllDirectories).Length);
                }
            }
            finally
            {
                // The process-wide current directory is restored even when an assertion fails,
                // since other tests run in the same process.
                Environment.CurrentDirectory = old;
            }
        }

        [Fact]
        public void PathInStorageRootWithThreeStorages()
        {
            var root = NewDir();
            var target = Path.Combine(root, "out");
            Directory.CreateDirectory(target);
            foreach (var name in new[] { "s1", "s2", "s3" })
            {
                Assert.True(FileStorageManager.CreateFileStorage(MakeSource(root, name), target, new Version(1, 0), StorageItemType.InMemory, out var msg), msg);
            }
            using (var mng = new FileStorageManager(target))
            {
                Assert.True(mng.Open(), mng.ErrorMsg);
                // A path directly in the target, outside every storage, gives null, while a file
                // in the last of the three storages is still found.
                Assert.Null(mng.GetFileInfo(Path.Combine(target, "loose.txt")));
                Assert.NotNull(mng.GetFileInfo(Path.Combine(target, "s3", "a.txt")));
            }
        }
    }
}
