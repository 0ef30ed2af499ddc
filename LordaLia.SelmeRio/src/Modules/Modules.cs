using System.Collections.Generic;
using System.Linq;
using LordaLia.SelmeRio.View;

namespace LordaLia.SelmeRio.Modules
{
    internal sealed class ModuleNone : ModuleBase
    {
        public ModuleNone() : base(ModulesTypeEnum.None, string.Empty, string.Empty) { }

        public override bool Enabled => false;
    }

    internal sealed class ModuleAppCommon : ModuleBase
    {
        public ModuleAppCommon() : base(ModulesTypeEnum.AppCommon, CodeMsg.Cl_ModulesManager_AppInfo, CodeMsg.Cl_ModulesManager_AppInfo) { }

        /// <summary>The licence's package description ("LicenseInfo" parameter).</summary>
        public string LicenseInfo => LastTModule?.GetParam("LicenseInfo") ?? string.Empty;
    }

    internal sealed class ModuleMap : ModuleBase
    {
        public ModuleMap() : base(ModulesTypeEnum.Map, CodeMsg.Cl_ModulesManager_Map, CodeMsg.Cl_ModulesManager_MapModule, nameof(fMapExt)) { }
    }

    internal sealed class ModuleArchive : ModuleBase
    {
        public ModuleArchive() : base(ModulesTypeEnum.Archive, CodeMsg.Cl_ModulesManager_Archive, CodeMsg.Cl_ModulesManager_ArchiveModule, nameof(fDocArchive)) { }
    }

    internal sealed class ModuleUpdate : ModuleBase
    {
        public ModuleUpdate() : base(ModulesTypeEnum.Update, CodeMsg.Cl_ModulesManager_Update, CodeMsg.Cl_ModulesManager_UpdateModule) { }
    }

    internal sealed class ModuleCons : ModuleBase
    {
        public ModuleCons() : base(ModulesTypeEnum.Cons, CodeMsg.Cl_ModulesManager_Cons, CodeMsg.Cl_ModulesManager_ConsModule) { }

        /// <summary>Calculations the licence allows ("CalcCount" parameter), -1 for no limit, 0 without a licence.</summary>
        public int CalcCount => int.TryParse(LastTModule?.GetParam("CalcCount"), out var count) ? count : 0;

        /// <summary>Calculations made so far, as the tariff provider last reported them.</summary>
        public int CurrentCount { get; set; }
    }

    internal sealed class ModuleLogistic : ModuleBase
    {
        public ModuleLogistic() : base(ModulesTypeEnum.Logistic, CodeMsg.Cl_ModulesManager_Logistic, CodeMsg.Cl_ModulesManager_LogisticModule) { }

        /// <summary>"*" in the "Layers" parameter allows every layer.</summary>
        public bool IsAllLayersEnabled() => LastTModule?.GetParam("Layers")?.Trim() == "*";

        /// <summary>The upper-case inner names of the layers listed, comma separated, in the "Layers" parameter.</summary>
        public List<string> AllowedLayers()
        {
            var layers = LastTModule?.GetParam("Layers");
            if (string.IsNullOrWhiteSpace(layers)) return new List<string>();
            return layers.Split(',').Select(p => p.Trim().ToUpperInvariant()).Where(p => p.Length > 0).ToList();
        }
    }
}
