/*
 * Wraps a string given at construction and reports it back as the string value and as its
 * character count through the IParamValueString members.
 */
using System;
using Types;


namespace DeviceDriver
{
   /// <summary>
   /// class CParamValueString - parameter value holding a string
   /// </summary>
   public class CParamValueString : IParamValueString 
   {
      // member declaration
      private string m_ValueString;
      private System.ValueType m_ValueType;
		
		#region "constructors"
      /// <summary>
      /// The string is stored as given, null included, with no copy or check.
      /// </summary>
      public CParamValueString ( string strValueString ) 
      {
         m_ValueString = strValueString;
      }
		#endregion

		#region "public methods / IParamValueString implementation"
      public virtual System.ValueType GetValueAnyType() 
      {
         return m_ValueType;
      }
        
      public virtual string GetValueString() 
      {
         return m_ValueString;
      }
        
      public virtual byte [] GetValue() 
      {
			byte [] arBytes = null;
			return arBytes;
      }
        
      public virtual int GetLength() 
      {
			// Throws NullReferenceException if the constructor received null, since the length is
			// read directly from the stored string.
			return m_ValueString.Length;
      }
		#endregion
	}
}
