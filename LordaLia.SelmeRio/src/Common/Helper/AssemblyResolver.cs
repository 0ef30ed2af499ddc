/*
 * Hooks the current AppDomain's assembly-resolve event so that a failed load is retried from one
 * folder. The part of the name before the first comma gets ".dll" appended, and that file is
 * loaded from the stored path when the list string contains it. Otherwise null lets the load fail.
 */
using System;
using System.IO;
using System.Reflection;

namespace LordaLia.SelmeRio.Common.Helper {
	public static class AssemblyResolver {
        private static string _path = string.Empty;
        private static string _formatingDllList = string.Empty;

        public static void HandleUnresovledAssemblies(string path, string formatingDllList)
		{
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(currentDomain_AssemblyResolve);

            _path = path;
            _formatingDllList = formatingDllList;
		}

		private static Assembly currentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			int indexOfComa = args.Name.IndexOf(",");
			if (indexOfComa > 0)
			{
				String assemblyName = args.Name.Substring(0, indexOfComa) + ".dll";
				// Contains is a plain substring test on the whole list string, not a match against
				// separate entries.
				if (_formatingDllList.Contains(assemblyName))
				{
					return Assembly.LoadFrom(Path.Combine(_path, assemblyName));
				}
			}
			return null;
		}
	}
}
