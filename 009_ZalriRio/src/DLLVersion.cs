using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace ZalriRio
    {
    public static class DLLVersion
        {
        /// <summary>
        /// Finds the loaded assembly whose file name is ZALRIRIO.DLL, compared case-insensitively
        /// by upper-casing. It returns that file's version string, or "N/A" if the assembly is not
        /// loaded.
        /// </summary>
        public static string Version()
            {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly assembly in assemblies)
                {
                // CodeBase is a URI with forward slashes, so the text after the last '/' is the
                // file name.
                if (assembly.IsDynamic)
                    continue;
                string codebase = assembly.CodeBase;
                // extract the filename from the path/codebase of the assembly
                string filename = codebase.Substring(codebase.LastIndexOf('/') + 1).Trim().ToUpper();

                // check if this is the one we are looking for (you can compare paths here stored in a variable too if there are many dlls involved)
                if (filename == "ZALRIRIO.DLL")
                    {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(assembly.Location);
                    return info.FileVersion;
                    }
                }
            return "N/A";
            }
        }
    }
