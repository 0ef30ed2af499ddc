/*
 * Notinitialized is 0, so an unset value reads as Notinitialized.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum MapControlStateEnum
{
    Notinitialized = 0,
    Error = 1,
    OK = 2,
}
