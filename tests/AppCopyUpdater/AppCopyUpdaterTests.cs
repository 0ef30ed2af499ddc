/*
 * Tests the copy updater on a throwaway folder tree under the temp path. The constructor builds a
 * staging folder (update info file, a new App.exe, a lib file and a Data subtree) and an app
 * folder holding older files. Dispose removes the tree and any helper executables. Each test
 * builds an UpdateStartupInfo from five paths, writes an UpdateConfig.xml with before, after and
 * error command lists, and runs the install or single commands through CmdProcessor. It then
 * checks which files were copied, kept or deleted. Helper executables are compiled at run time so
 * RunExecutableCmd has a real program to start.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using AppCopyUpdater;
using AppCopyUpdater.Processor;
using Microsoft.CSharp;
using Xunit;

namespace SelmeRio.Tests.AppCopyUpdater
{
    public class AppCopyUpdaterTests : IDisposable
    {
        /// <summary>
        /// The GUID name gives each test its own tree, since xUnit creates a fresh instance per
        /// test.
        /// </summary>
        readonly string _root = Path.Combine(Path.GetTempPath(), "acu_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Executables made by Tool sit beside the updater assembly, outside _root, so Dispose has
        /// to delete them one by one.
        /// </summary>
        readonly List<string> _tools = new List<string>();

        string Src => Path.Combine(_root, "stage");
        string App => Path.Combine(_root, "app");
        string Data => Path.Combine(_root, "data");

        /// <summary>
        /// The two App.exe files differ in content ("new" in staging, "old" in the app folder), so
        /// a test can tell a copied file from an untouched one by reading it.
        /// </summary>
        public AppCopyUpdaterTests()
        {
            Directory.CreateDirectory(Path.Combine(Src, "Data", "sub"));
            Directory.CreateDirectory(Path.Combine(Src, "lib"));
            Directory.CreateDirectory(App);
            Directory.CreateDirectory(Data);
            File.WriteAllText(Path.Combine(Src, "AppUpdateInfo.dat"), "<AppUpdateInfo><AppId>SELMERIO</AppId><AdminRequired>False</AdminRequired></AppUpdateInfo>");
            File.WriteAllText(Path.Combine(Src, "App.exe"), "new");
            File.WriteAllText(Path.Combine(Src, "lib", "Lib.txt"), "lib");
            File.WriteAllText(Path.Combine(Src, "Data", "sub", "rates.txt"), "rates");
            File.WriteAllText(Path.Combine(App, "App.exe"), "old");
            File.WriteAllText(Path.Combine(App, "obsolete.txt"), "old");
        }

        public void Dispose()
        {
            // The tree is deleted recursively first; the tools are removed after it because they
            // are not inside _root.
            Directory.Delete(_root, true);
            _tools.ForEach(File.Delete);
        }

        /// <summary>
        /// Passes, in order, the staging folder, the update info file name, the app folder, the
        /// data folder and the exe in the app folder. A different src lets a test point at a folder
        /// that does not exist.
        /// </summary>
        UpdateStartupInfo StartInfo(string src = null) =>
            new UpdateStartupInfo(new[] { src ?? Src, "AppUpdateInfo.dat", App, Data, Path.Combine(App, "App.exe") });

        /// <summary>Writes the config into the test folder; a rooted name is read as is.</summary>
        string Config(string before, string after = "", string error = "", string toFirstError = "true")
        {
            var path = Path.Combine(_root, "UpdateConfig.xml");
            // The command fragments are pasted into the XML as they are, so callers pass complete
            // Cmd elements. ToFirstError defaults to true, which stops a list at its first failing
            // command.
            File.WriteAllText(path, $"<UpdateConfig ToFirstError=\"{toFirstError}\"><BeforeExe>{before}</BeforeExe><AfterExe>{after}</AfterExe><ErrorExe>{error}</ErrorExe></UpdateConfig>");
            return path;
        }

        /// <summary>A small executable beside the updater assembly that writes a marker file.</summary>
        string Tool(string marker)
        {
            // A fresh name on each call keeps the tools of different tests apart. Only the bare
            // name is returned, because a CmdLine that contains a folder makes the command invalid
            // (see RunExecutableCmd_RejectsPathsAndBadSettings).
            var name = "tool_" + Guid.NewGuid().ToString("N") + ".exe";
            var path = Path.Combine(Path.GetDirectoryName(typeof(fMain).Assembly.Location), name);
            _tools.Add(path);
            // The compiled program does nothing but write "ran" to the marker path, so the marker
            // file existing proves the command really started it.
            var result = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = path },
                "class T { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"ran\"); } }");
            Assert.False(result.Errors.HasErrors);
            return name;
        }

        /// <summary>
        /// The progress callback does nothing. The returned string is the error, and the success
        /// test expects null.
        /// </summary>
        string Install(UpdateStartupInfo upsInfo, string config) =>
            fMain.InstallUpdate(upsInfo, new CmdProcessor(config, upsInfo), (p, s) => { });

        [Fact]
        public void Update_CopiesToAppAndDataFolders_AndRunsCommands()
        {
            var marker = Path.Combine(_root, "tool.ran");
            // obsolete.txt is deleted in the before list; the tool runs in the after list with a
            // 30-second wait.
            var config = Config("<Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"obsolete.txt\" />",
                $"<Cmd Name=\"RunExecutableCmd\" CmdLine=\"{Tool(marker)}\" WaitTime=\"30000\" />");
            var upsInfo = StartInfo();

            Assert.False(upsInfo.IsError);
            Assert.Null(Install(upsInfo, config));
            Assert.Equal("new", File.ReadAllText(Path.Combine(App, "App.exe")));
            Assert.True(File.Exists(Path.Combine(App, "lib", "Lib.txt")));
            Assert.True(File.Exists(Path.Combine(Data, "sub", "rates.txt")));
            // The update info file and the Data subtree end up in the data folder, not in the app
            // folder.
            Assert.True(File.Exists(Path.Combine(Data, "AppUpdateInfo.dat")));
            Assert.False(Directory.Exists(Path.Combine(App, "Data")));
            Assert.False(File.Exists(Path.Combine(App, "AppUpdateInfo.dat")));
            Assert.False(File.Exists(Path.Combine(App, "obsolete.txt")));
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void MissingSourceFolder_GivesFolderError()
        {
            var missing = Path.Combine(_root, "missing");
            var upsInfo = StartInfo(missing);

            Assert.True(upsInfo.IsError);
            // Makes sure the message resource resolves, so the check below compares real text and
            // not just the path.
            Assert.NotEmpty(Program.Localizer.GetMsg("FolderErr"));
            Assert.Equal(Program.Localizer.GetMsg("FolderErr") + " " + missing, upsInfo.LastError);
        }

        [Fact]
        public void FailingBeforeCommand_CopiesNothing_AndRunsErrorCommands()
        {
            // The first delete, ..\x, reaches outside the app folder and fails. With ToFirstError
            // true the App.exe delete never runs, so App.exe still reads "old". The error list
            // then deletes obsolete.txt.
            var config = Config("<Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"..\\x\" /><Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"App.exe\" />",
                error: "<Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"obsolete.txt\" />");

            Assert.NotNull(Install(StartInfo(), config));
            Assert.Equal("old", File.ReadAllText(Path.Combine(App, "App.exe")));
            // No copy in the data folder shows that the copy step was skipped after the failed
            // before list.
            Assert.False(File.Exists(Path.Combine(Data, "AppUpdateInfo.dat")));
            Assert.False(File.Exists(Path.Combine(App, "obsolete.txt")));
        }

        [Fact]
        public void UnreadableConfig_RefusesTheUpdate()
        {
            var config = Path.Combine(_root, "UpdateConfig.xml");
            // The root element is never closed, so the XML cannot be read. The processor then
            // reports State false and refuses even the before list.
            File.WriteAllText(config, "<UpdateConfig>");
            var processor = new CmdProcessor(config, StartInfo());

            Assert.False(processor.State);
            Assert.False(processor.BeforeExecute());
            Assert.NotNull(fMain.InstallUpdate(StartInfo(), processor, (p, s) => { }));
            Assert.False(File.Exists(Path.Combine(Data, "AppUpdateInfo.dat")));
        }

        [Fact]
        public void ErrorsWithoutToFirstError_RunTheRestOfTheList()
        {
            // With ToFirstError false, the failing ..\x delete is recorded in LastError, yet the
            // next command still deletes obsolete.txt.
            var processor = new CmdProcessor(Config("<Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"..\\x\" /><Cmd Name=\"AppFileDeleteCmd\" CmdLine=\"obsolete.txt\" />", toFirstError: "false"), StartInfo());

            Assert.False(processor.BeforeExecute());
            Assert.Contains("AppFileDeleteCmd", processor.LastError);
            Assert.False(File.Exists(Path.Combine(App, "obsolete.txt")));
        }

        [Fact]
        public void UnknownCommandName_DoesNothing_AndNamesMatchIgnoringCase()
        {
            // An unknown name gives an UnknownCmd whose Execute leaves obsolete.txt in place. The
            // lookup also accepts an all-lower-case name.
            var unknown = CmdProcessor.GetCommand("NoSuchCmd", "obsolete.txt", new List<Tuple<string, string>>());
            unknown.Execute(StartInfo());

            Assert.IsType<UnknownCmd>(unknown);
            Assert.IsType<DataDirDeleteCmd>(CmdProcessor.GetCommand("datadirdeletecmd", "x", new List<Tuple<string, string>>()));
            Assert.True(File.Exists(Path.Combine(App, "obsolete.txt")));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DeleteCommand_StaysInsideItsFolder(bool rooted)
        {
            var outside = Path.Combine(_root, "outside.txt");
            File.WriteAllText(outside, "x");
            // Both a relative path that climbs out of the folder and a rooted path outside it must
            // throw, and the outside file must survive.
            var cmd = CmdProcessor.GetCommand("AppFileDeleteCmd", rooted ? outside : "..\\outside.txt", new List<Tuple<string, string>>());

            Assert.ThrowsAny<Exception>(() => cmd.Execute(StartInfo()));
            Assert.True(File.Exists(outside));
        }

        [Theory]
        [InlineData("AppDirDeleteCmd")]
        [InlineData("DataDirDeleteCmd")]
        public void DirDeleteCommand_KeepsItsFolderItself(string name)
        {
            // "." names the folder itself; the command must throw rather than empty the app or
            // data folder.
            var cmd = CmdProcessor.GetCommand(name, ".", new List<Tuple<string, string>>());

            Assert.ThrowsAny<Exception>(() => cmd.Execute(StartInfo()));
            Assert.True(File.Exists(Path.Combine(App, "App.exe")));
            Assert.True(Directory.Exists(Data));
        }

        [Theory]
        [InlineData("sub\\tool.exe", "WaitTime", "1000")]
        [InlineData("tool.exe", "WaitTime", "soon")]
        public void RunExecutableCmd_RejectsPathsAndBadSettings(string cmdLine, string setting, string value)
        {
            // Case one is a CmdLine that contains a folder; case two is a WaitTime that is not a
            // number. Either one makes the command invalid, and Execute then throws
            // ApplicationException.
            var cmd = CmdProcessor.GetCommand("RunExecutableCmd", cmdLine, new List<Tuple<string, string>> { Tuple.Create(setting, value) });

            Assert.False(cmd.IsValid);
            Assert.Throws<ApplicationException>(() => cmd.Execute(StartInfo()));
        }

        [Fact]
        public void RunExecutableCmd_UnexpectedExitCode_FailsAndDeletesTheExecutable()
        {
            var marker = Path.Combine(_root, "tool.ran");
            var name = Tool(marker);
            // The tool's void Main exits with 0 while 1 is expected. The tool still runs (the
            // marker is written), the command throws, and the executable is deleted.
            var cmd = CmdProcessor.GetCommand("RunExecutableCmd", name, new List<Tuple<string, string>> { Tuple.Create("ExpectedExitCode", "1") });

            Assert.Throws<ApplicationException>(() => cmd.Execute(StartInfo()));
            Assert.True(File.Exists(marker));
            Assert.False(File.Exists(_tools[0]));
        }
    }
}
