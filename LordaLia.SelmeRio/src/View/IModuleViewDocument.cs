using LordaLia.SelmeRio.Modules;

namespace LordaLia.SelmeRio.View
{
    /// <summary>
    /// A dock document that belongs to a module; activating it selects that module's view.
    /// </summary>
    public interface IModuleViewDocument
    {
        ModulesTypeEnum ModuleType { get; set; }

        string ViewName { get; set; }
    }
}
