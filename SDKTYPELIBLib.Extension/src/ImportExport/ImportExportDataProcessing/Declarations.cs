namespace SDKTYPELIBLib.Extension.ImportExport.ImportExportDataProcessing
{
	/// <summary>
	/// Definition of some global declarations for the library.
	/// </summary>
	public struct Declarations
	{
		/// <summary>
		/// Constant, so its value is copied into every assembly that uses it at build time.
		/// </summary>
		public const string SchemaVersion = "1.0";
	} // END Declarations
}
