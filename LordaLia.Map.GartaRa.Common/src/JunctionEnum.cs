/*
 * No explicit values, so None is 0 and ByWidth is 4.
 */
namespace LordaLia.Map.GartaRa.Common;

public enum JunctionEnum
{
    None,
    ByRoad,
    ByType,
    ByTraction,
    ByWidth
}
