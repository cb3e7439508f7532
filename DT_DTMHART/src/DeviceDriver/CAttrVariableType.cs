/*
 * Maps the native variable's type name to a byte size and a .NET runtime type, storing both in
 * fields for the rest of the class.
 */
namespace DeviceDriver
{
	public partial class CAttrVariableType
	{
		/// <summary>
		/// Takes the byte size and the runtime type from the variable's type.
		/// </summary>
		private unsafe void EvaluateSDCType()
		{
			switch (_pSDCVariable->GetTypeName())
			{
				case "Double":
					_iByteSize = 8;
					_pVariableType = typeof(double);
					break;
				case "Integer":
					_iByteSize = 4;
					_pVariableType = typeof(int);
					break;
				// Unsigned, enumeration and bit enumeration values all share the four-byte uint
				// mapping.
				case "Unsigned":
				case "Enum":
				case "BitEnum":
					_iByteSize = 4;
					_pVariableType = typeof(uint);
					break;
				case "Ascii":
					// For text, the byte size is the string length, not a fixed width.
					_iByteSize = (int)_pSDCVariable->GetStringLength();
					_pVariableType = typeof(string);
					break;
				// Any unlisted type name falls back to a four-byte float.
				default:
					_iByteSize = 4;
					_pVariableType = typeof(float);
					break;
			}
		}
	}
}
