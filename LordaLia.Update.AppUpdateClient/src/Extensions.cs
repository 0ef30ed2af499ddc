/*
 * Copies every file from a source directory into a target, overwriting existing files and creating
 * the target if needed. When recursive, each subdirectory is mirrored the same way. A missing
 * source throws before anything is created.
 */
using System;
using System.IO;

namespace LordaLia.Update.AppUpdateClient
{
    internal static class Extensions
    {
        /// <summary>
        /// Copies the contents of input directory to output directory. (Also copies contents of sub-directories) 
        /// </summary> 
        /// <param name="recursive">Recursively search for sub-directories</param>
        internal static void CopyToFolder(this DirectoryInfo source, DirectoryInfo target, bool recursive)
        {
            if (!source.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + source.FullName);
            }

            if (!target.Exists)
            {
                target.Create();
            }

            foreach (FileInfo fi in source.GetFiles())
            {
                fi.CopyTo(Path.Combine(target.FullName, fi.Name), true);
            }

            if (recursive)
            {
                foreach (DirectoryInfo subDirectory in source.GetDirectories())
                {
                    // CreateSubdirectory also returns the folder if it already exists, so copying
                    // into an existing tree merges the files into it.
                    DirectoryInfo subSubDirectory = target.CreateSubdirectory(subDirectory.Name);
                    CopyToFolder(subDirectory, subSubDirectory, recursive);
                }
            }
        }
    }
}
