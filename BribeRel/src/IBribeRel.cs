/*
 * The logger contract that FileLogger and EmptyLogger implement.
 */
using System;

namespace BribeRel
{
    public interface IBribeRel : IDisposable
    {
       /// <summary>
       /// FileLogger writes the message only when flag shares a bit with LogFlags.
       /// </summary>
       void Save(UInt32 flag, string errMessage);

       void Save(string errMessage);

       UInt32 LogFlags { get; set; }

       String LastErrorMessage { get; }
    }
}
