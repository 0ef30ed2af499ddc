/*
 * Reader contract that returns byte-array chunks keyed by int, given a path, chunk type and key.
 */
using System.Collections.Generic;

namespace LordaLia.Crypt
{
	internal interface IFileCryptorReader
	{
		Dictionary<int, byte[]> GeChunks(string dbPath, int chunkType, byte[] encryptKey);
	}
}
