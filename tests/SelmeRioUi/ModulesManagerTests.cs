/*
 * Checks that ModulesManager applies licences handed in as TModule entries keyed by module name
 * and reads their parameters. A ViewConfigurator over a temporary folder stores the licences, so a
 * second manager built over the same folder sees them. No App fixture is used; each manager gets a
 * callback that does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LordaLia.SelmeRio;
using LordaLia.SelmeRio.Modules;
using LordaLia.SelmeRio.View;
using Xunit;

namespace SelmeRio.Tests.SelmeRioUi
{
    public class ModulesManagerTests
    {
        static string NewDir()
        {
            // A GUID suffix gives each test its own configuration folder.
            var dir = Path.Combine(Path.GetTempPath(), "modules_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void TicketLicencesAreAppliedByModuleKeyAndKeptInTheViewConfiguration()
        {
            var dir = NewDir();
            var cnf = new ViewConfigurator(dir);
            var mng = new ModulesManager(cnf, (f, n, m) => { });
            int changed = 0;
            // Counts the change events raised while the licences are applied.
            mng.ModulesLicensedChanged += (s, e) => changed++;

            mng.SetModulesLicense(new List<TModule>
            {
                new TModule("UPDATE", null),
                new TModule("CONS", new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("CalcCount", "-1") }),
                new TModule("LOGISTIC", new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Layers", "rivers, ports") }),
            });

            // One change event for each of the three entries.
            Assert.Equal(3, changed);
            Assert.True(mng.IsLicensed(ModulesTypeEnum.Update));
            Assert.False(mng.IsLicensed(ModulesTypeEnum.Archive));
            Assert.Equal(-1, ((ModuleCons)mng.GetModule(ModulesTypeEnum.Cons)).CalcCount);
            var logistic = (ModuleLogistic)mng.GetModule(ModulesTypeEnum.Logistic);
            Assert.False(logistic.IsAllLayersEnabled());
            // "rivers, ports" is split at the comma, trimmed and upper-cased to RIVERS and PORTS.
            Assert.Equal(new[] { "RIVERS", "PORTS" }, logistic.AllowedLayers());

            // Flush writes the configuration; a new configurator over the same folder reads it
            // back into a second manager.
            Assert.True(cnf.Flush());
            var restored = new ModulesManager(new ViewConfigurator(dir), (f, n, m) => { });
            Assert.True(restored.IsLicensed(ModulesTypeEnum.Update));
            Assert.Equal(-1, ((ModuleCons)restored.GetModule(ModulesTypeEnum.Cons)).CalcCount);
            // Archive got no entry, so it stays in demo mode after the reload.
            Assert.True(restored.GetModule(ModulesTypeEnum.Archive).IsDemoMode());
        }
    }
}
