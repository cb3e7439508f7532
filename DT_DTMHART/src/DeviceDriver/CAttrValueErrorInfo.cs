/*
 * Holds an error message and error number as a fixed attribute value, set once at construction and
 * read back through the two getters.
 */
using Types;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueErrorInfo - attribute value for the system error info (enum)
	/// </summary>
	public class CAttrValueErrorInfo : IAttrValueErrorInfo 
	{
      // member declaration
      private string _errorMessage;
      private int _errorNumber;

		#region "constructors"
		/// <summary>
		/// The parameterless form gives a null message and number zero, so callers of
		/// GetErrorMessage must allow for null.
		/// </summary>
		public CAttrValueErrorInfo () 
		{
			_errorMessage = null;
			_errorNumber = 0;
		}

		public CAttrValueErrorInfo ( string errorMessage, int errorNumber ) 
		{
			_errorMessage = errorMessage;
			_errorNumber = errorNumber;      
		}
		#endregion

		#region "public methods / IAttrValueErrorInfo implementation"
		public virtual string GetErrorMessage() 
		{
			return _errorMessage;
		}

		public virtual int GetErrorNumber() 
		{
			return _errorNumber;
		}
		#endregion
	}
}
