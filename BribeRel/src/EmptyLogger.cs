/*
 * A do-nothing implementation of the logger contract: both Save overloads and Dispose have no
 * effect, and LastErrorMessage always returns an empty string.
 */
using System;

namespace BribeRel
{
    public class EmptyLogger : IDisposable, IBribeRel
    {
        public void Save(UInt32 flag, string errMessage)
        {
        }

        public void Save(string errMessage)
        {
        }

        public void Dispose()
        {
        }


        #region IBribeRel
        public uint LogFlags { get; set; }
        public string LastErrorMessage { get { return String.Empty; } }
        #endregion IBribeRel
    }
}
