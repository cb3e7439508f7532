/*
 * Resolves types during binary deserialization by first looking for the serialized assembly's DLL
 * in caller-supplied locations. The constructor keeps the non-empty paths. BindToType splits the
 * assembly name into short name, version and public key token, then tries each path in order,
 * asking MatchingAssemblyFound whether a same-named DLL there has exactly that version and token.
 * The first match is loaded with Assembly.LoadFrom and asked for the type. With no match,
 * Type.GetType is used on the bare type name.
 */
namespace SDKTYPELIBLib.Extension.InterModuleCommunication
{
	using System;
	using System.IO;
	using System.Collections.Specialized;
	using System.Runtime.Serialization;
	using System.Reflection;

	/// <summary>
    /// The class used to load types in serialized assembly (along with the specified path)
	/// </summary>
	public sealed class CustomPathSerializationBinder : SerializationBinder
	{
        /// <summary>
        /// Non-empty search paths in the order given. Each entry is either a directory or an
        /// existing file, and for a file its directory is searched.
        /// </summary>
        private readonly string[] _AssemblySearchPaths;

		/// <summary>
        /// Initialize the <see cref="CustomPathSerializationBinder"/> with user-defined paths
		/// </summary>
        public CustomPathSerializationBinder(string assemblySearchPath, params string[] assemblySearchPaths) 
		{
            // Null and empty entries are dropped, so the array may be empty; BindToType then goes
            // straight to Type.GetType.
            StringCollection paths = new StringCollection();

            if ((null != assemblySearchPath) && (string.Empty != assemblySearchPath))
                paths.Add(assemblySearchPath);

            if (null != assemblySearchPaths)
            {
                foreach (string path in assemblySearchPaths)
                    if ((null != path) && (string.Empty != path))
                        paths.Add(path);
            }

            _AssemblySearchPaths = new String[paths.Count];
            paths.CopyTo(_AssemblySearchPaths, 0);
		}

        /// <summary>
        /// Get the paths to be searched for assembly.
        /// </summary> 
        public string[] AssemblySearchPaths 
        {
            get { return _AssemblySearchPaths; }
        }

		/// <summary>
		/// Override the method BindToType.
		/// When deserializing an object, search assembly with the paths user specified if possible. 
		/// </summary>
		/// <param name="assemblyName">Such a string: DDVariable, Version=1.0.1.1, Culture=neutral, PublicKeyToken=null</param>
		/// <param name="typeName">Such a string: DevDescAccessLib.DDVariableClass</param>
		public override Type BindToType(string assemblyName, string typeName)
		{
			Type assemblyTypeObject = null;

			//Parse assemblyName
			string[] strArray = assemblyName.Split(new char [] {','});
			string strAssemblyShortName = null;
			string strVersion = null;
			string strPublicKey = null;	    

			if (4 == strArray.Length)
			{
				try
				{
					strAssemblyShortName = strArray[0] + ".dll";
					strVersion = strArray[1].Split(new char[] {'='})[1];
					strPublicKey  = strArray[3].Split(new char[] {'='})[1];
				}
				catch(Exception ex) 
				{
					throw new ArgumentException("The argument is of wrong format.", "assemblyName", ex); 
				}
			}
			else 
			{
				throw new ArgumentException("The argument is of wrong format.", "assemblyName");
			}

			//Searching path one by one
			string searchedPath = null;
			string shortNameAppendedPath = null;
			bool bFound = false;

			foreach (string path in _AssemblySearchPaths)
			{
				searchedPath = path;

				// A path naming an existing file, such as the sender's assembly location, is
				// reduced to its directory.
				if (File.Exists(path))
				{
					//If it is a existing file with extension DLL or EXE
					//then take its directory as the searching path
					searchedPath = Path.GetDirectoryName(path); 
				}

				shortNameAppendedPath = Path.Combine(searchedPath, strAssemblyShortName);
               
				// The first path whose DLL passes the version and token check wins, and
				// shortNameAppendedPath keeps that location after the break.
				if ((File.Exists(shortNameAppendedPath)) && 
					(this.MatchingAssemblyFound(shortNameAppendedPath, strVersion, strPublicKey)))
				{
					bFound = true;
					break;
				}
			}
                        
			if (bFound) 
			{
				try 
				{
					// Any load or lookup failure is rethrown as ArgumentException, while
					// Assembly.GetType returns null when the assembly has no such type.
					Assembly neccessaryAssemblyObject = Assembly.LoadFrom(shortNameAppendedPath);
					assemblyTypeObject = neccessaryAssemblyObject.GetType(typeName);

				}
				catch(Exception ex)
				{
					throw new ArgumentException("Failed to get the binding type: " + typeName 
						+ "; Assembly: " + shortNameAppendedPath, "typeName", ex);
				}
			}
			else
				assemblyTypeObject = System.Type.GetType(typeName);
            
			return assemblyTypeObject;
		}

		/// <summary>
		/// Search assembly can be found.
		/// </summary>
		private bool MatchingAssemblyFound(string assemblyFilePath, string assemblyVersion, 
			string assemblyPublicKeyToken)
		{
			bool bResult = true;
			AssemblyName tempAssemblyName = null;

			try 
			{
				// A file that is not a readable assembly throws here, and the exception leaves
				// BindToType instead of moving on to the next path.
				tempAssemblyName = AssemblyName.GetAssemblyName(assemblyFilePath);
			}
			catch(Exception exc) 
			{ 
				throw new ArgumentException("Failed to locate the assembly : " 
					+ assemblyFilePath, exc);
			}

			if (tempAssemblyName.Version.ToString() != assemblyVersion)
			{
				bResult = false;
			}

			// The token bytes become uppercase hex without dashes. An assembly without a token is
			// written as "null" so that it can match PublicKeyToken=null. The comparison trims the
			// expected token and ignores case.
			byte[] filePublicKeyToken = tempAssemblyName.GetPublicKeyToken();
			string strFileToken = "null";
			if ((null != filePublicKeyToken) && (0 < filePublicKeyToken.Length))
				strFileToken = BitConverter.ToString(filePublicKeyToken).Replace("-", string.Empty);

			if (0 != string.Compare(strFileToken, assemblyPublicKeyToken.Trim(), true))
			{
				bResult = false;
			}
            
			return bResult;
		}
	}
}
