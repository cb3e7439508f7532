/*
 * Resolves type names during formatter deserialization by looking for the named assembly file in a
 * fixed list of directories or files, and falls back to the default type lookup otherwise. The
 * constructor cleans the search list once. BindToType then parses the four-part assembly display
 * name and probes each search entry in order for the name plus ".dll". It loads the first match
 * and asks that assembly for the type, turning format and load failures into ArgumentException.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Collections.Specialized;

namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
    public sealed class CustomPathSerializationBinder : SerializationBinder
    {
        /// <summary>
        /// Search entries in the caller's order, with nulls and empty strings removed. When several
        /// entries hold the assembly, the earlier entry wins.
        /// </summary>
        private readonly string[] _AssemblySearchPaths;

        /// <summary>
        /// Initializes a new CustomPathSerializationBinder with the given array of file paths used to search for the right assembly where to look for looking for 
        /// the class bind.
        /// </summary>
        /// <param name="assemblySearchPaths">Paths where to search the assembly names, these strings may be filenames to an assembly or paths where to look for 
        /// assembly names during the bind.</param>
        public CustomPathSerializationBinder(params string[] assemblySearchPaths)
        {
            StringCollection sc = new StringCollection();
            if (assemblySearchPaths != null)
            {
                foreach (string path in assemblySearchPaths)
                {
                    if (path != null && path != string.Empty)
                    {
                        sc.Add(path);
                    }
                }
            }

            // Copying into a new array means later changes to the caller's array do not affect
            // this binder.
            this._AssemblySearchPaths = new String[sc.Count];
            sc.CopyTo(this._AssemblySearchPaths, 0);
        }
        /// <summary>
        /// Reads the AssemblySearchPaths used in BindToType
        /// </summary>
        public string[] AssemblySearchPaths
        {
            get
            {
                // Returns the internal array itself, so a caller changing its elements changes
                // where later BindToType calls search.
                return this._AssemblySearchPaths;
            }
        }

        /// <summary> 
        /// Locates the assembly named in the given assembly name within the search paths and returns the requested type from it,
        /// or resolves the type by its name when no matching assembly file is found.
        /// </summary>
        /// <param name="assemblyName">to locate the assembly, this file name may include a relative location to the working directory</param>
        /// <param name="typeName">the class to locate in the previously located assembly</param>
        /// <returns></returns>
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            // Obtain the filename or search a matching filename for the given directory where to search for assembly names
            Type typeToDeserialize = null;
            string assemblyToSearch = assemblyName;

            string[] assemblyInformation = assemblyToSearch.Split(',');

            string assemblyFileName;
            string assemblyVersion;
            string assemblyPublicKeyToken;
            if (assemblyInformation.Length == 4)
            {
                try
                {
                    assemblyFileName = assemblyInformation[0] + ".dll";
                    assemblyVersion = assemblyInformation[1].Split('=')[1];
                    assemblyPublicKeyToken = assemblyInformation[3].Split('=')[1];
                }
                catch (Exception ex)
                {
                    throw new ArgumentException("The argument is of wrong format.", "assemblyName", ex);
                }
            }
            else
            {
                throw new ArgumentException("The argument is of wrong format.", "assemblyName");
            }

            string searchPath = null;
            string assemblyLocation = null;
            bool assemblyLocated = false;
            // search loop
            foreach (string assemblyPath in this._AssemblySearchPaths)
            {
                searchPath = assemblyPath;
                // An entry that names an existing file is treated as its containing directory, so
                // passing an assembly's path searches next to that assembly.
                if (System.IO.File.Exists(assemblyPath))
                {
                    // the search path is point to an existing file, extract the path
                    searchPath = System.IO.Path.GetDirectoryName(assemblyPath);
                }// else it is just a path where to search

                assemblyLocation = System.IO.Path.Combine(searchPath, assemblyFileName);
                // The first entry whose directory holds the file ends the search. If no entry
                // does, assemblyLocated stays false.
                if (System.IO.File.Exists(assemblyLocation))
                {
                    assemblyLocated = true;
                    break;
                }
            }
            {
                // assembly was located
                if (assemblyLocated)
                {
                    try
                    {
                        // GetAssemblyName throws for a file that is not a valid assembly, and that
                        // is reported as an ArgumentException before anything is loaded.
                        AssemblyName assemblyDef = AssemblyName.GetAssemblyName(assemblyLocation);
                    }
                    catch (Exception ex)
                    {
                        //Perhaps the assembly isn't strongy named
                        throw new ArgumentException("Failed to locate the assembly : " + assemblyName + "; Search Path: " + searchPath, "assemblyName", ex);
                    }
                    try
                    {
                        // Assembly.GetType(string) returns null rather than throwing when the type
                        // is absent, so a located assembly can still produce a null result.
                        Assembly customAssembly = Assembly.LoadFrom(assemblyLocation);
                        // the assembly exist in the given location
                        typeToDeserialize = customAssembly.GetType(typeName);
                    }
                    catch (Exception ex)
                    {
                        //Perhaps the assembly doesn't have the type in it
                        throw new ArgumentException("Failed to get the binding type: " + typeName + "; Assembly: " + assemblyLocation, "typeName", ex);
                    }
                }
                else
                {
                    // get the assembly where the type was specified
                    typeToDeserialize = System.Type.GetType(typeName);
                }

                // When no file matched, the result came from System.Type.GetType with the bare
                // type name. That lookup searches only the executing assembly and the core
                // library, and it returns null when the type is in neither.
                return typeToDeserialize;
            }
        }
    }
}
