/*
 * Declares six internal enums whose members carry explicit integer values, covering choices such
 * as UI level, state action, revocation checking and memory allocation.
 */
namespace LordaLia.Update.AppUpdateClient {

    internal enum AllocMethod {
        HGlobal = 0,
        CoTaskMem = 1
    }

    internal enum RevocationCheckFlags {
        None = 0,
        WholeChain = 1
    }

    internal enum StateAction {
        Ignore = 0,
        Verify = 1,
        Close = 2,
        AutoCache = 3,
        AutoCacheFlush = 4
    }

    internal enum UIContext {
        Execute = 0,
        Install = 1
    }

    /// <summary>
    /// Numbering starts at 1, so default(UiChoice) is 0, which matches no named member; UnionChoice
    /// behaves the same way.
    /// </summary>
    internal enum UiChoice {
        All = 1,
        NoUI = 2,
        NoBad = 3,
        NoGood = 4
    }

    internal enum UnionChoice {
        File = 1,
        Catalog = 2,
        Blob = 3,
        Signer = 4,
        Cert = 5
    }
}
