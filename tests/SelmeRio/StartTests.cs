using System;
using System.Data;
using System.IO;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Data.DataRepository;
using Xunit;

namespace SelmeRio.Tests.SelmeRio
{
    [Collection("App")]
    public class StartTests
    {
        [Fact]
        public void StartsWithItsDataLoaded()
        {
            // Kyiv-Tovarnyi as the reference file has it, on its road
            var kyiv = App.DsApp.GetStation("320005");
            Assert.Equal("KYIV-TOVARNYI", kyiv.Name);
            Assert.Equal("South-Western", kyiv.Road.Name);
        }

        /// <summary>
        /// DbManager offers the recovery in a Yes/No box, which a test can't answer; this takes the
        /// path the code takes after Yes: FileRestore, then the file opened again.
        /// </summary>
        [Fact]
        public void UserDataOfWrongVersionIsRestored()
        {
            string folder = Path.Combine(AppFixture.ConfigHome, "restore_" + Guid.NewGuid().ToString("N"));
            string file = Path.Combine(folder, "SelmeRio.user");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppFixture.ExeFolder, "Data", "SelmeRio.user"), file);
            Version required = new Version(App.AppInfo.VersionUserData);
            SQLiteDb db = new SQLiteDb(DataContextTypeEnum.UserData);
            db.Open(file, null, App.AppCnf.ConnectionParameters);
            db.SetPropertyValue(db.Connection, "DataVersion", "0.9");
            db.Open(file, null, App.AppCnf.ConnectionParameters);
            Assert.False(UserDataTools.VersionCheck(db.DataVersion, required));

            Assert.True(UserDataTools.FileRestore(db, required));
            db.Open(file, null, App.AppCnf.ConnectionParameters);
            Version restored = db.DataVersion;
            db.Close();

            Assert.True(UserDataTools.VersionCheck(restored, required));
            Assert.Single(Directory.GetFiles(Path.Combine(folder, "Restore"), "SelmeRio#Ver0.9#*.user"));
        }

        [Fact]
        public void MissingDataFileIsNotFoundAndNotCreated()
        {
            string file = Path.Combine(AppFixture.ConfigHome, "missing_" + Guid.NewGuid().ToString("N") + ".user");
            SQLiteDb db = new SQLiteDb(DataContextTypeEnum.UserData);

            Assert.ThrowsAny<Exception>(() => db.Open(file, null, App.AppCnf.ConnectionParameters));
            // DbManager reads a connection left closed as "not found".
            Assert.Equal(ConnectionState.Closed, db.Connection.State);
            Assert.False(File.Exists(file));
        }
    }
}
