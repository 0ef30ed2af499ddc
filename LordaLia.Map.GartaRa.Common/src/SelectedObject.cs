/*
 * Gives a selected map object value identity based on its static type and data string, so equal
 * selections compare and hash alike.
 */
using System;
namespace LordaLia.Map.GartaRa.Common
{
    public class SelectedObject
    {
        public SelectedObject(StaticTypeEnum type, string data)
        {
            Type = type;
            Data = data;
        }

        public StaticTypeEnum Type { get; }
        public string Data { get; } = string.Empty;
        public override bool Equals(object obj)
        {
            if(!(obj is SelectedObject so))
                return false;
            // Data is compared with string equality, so two null Data values count as equal.
            return so.Type == Type && so.Data == Data;
        }

        public override int GetHashCode()
        {
            // Hash combines type and data, matching the fields Equals compares.
            unchecked
            {
                return ((int)Type * 397) ^ (Data?.GetHashCode() ?? 0);
            }
        }
    }
}
