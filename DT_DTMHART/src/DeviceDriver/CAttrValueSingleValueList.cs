using Types;
using DeviceDriverAccess;
using System.Collections;

namespace DeviceDriver
{
	/// <summary>
	/// class CAttrValueSingleValueList - attribute value for single value list attributes (enum lists) and x- and
	///                                   and y-value arrays for wave forms and x-value axes
	/// </summary>
	public class CAttrValueSingleValueList : IAttrValueSingleValueList
	{
		// member declaration
		private ArrayList _Values;

		#region "constructors"
		/// <summary>
		/// The list starts empty, so GetItemCount returns 0 until AddItem is called.
		/// </summary>
		public CAttrValueSingleValueList () 
		{
			_Values = new ArrayList();
		}
		#endregion

		#region "public methods / CAttrValueSingleValueList implementation"
		/// <summary>
		/// AddItem - adds a new item to the value list
		/// <param name="item">pointer to the item to add to the list</param>
		/// </summary>
		public void AddItem ( IAttributeValueBase item ) 
		{
			// Items keep their insertion order, and that order is the index GetItem uses;
			// duplicates and null are stored as given.
			_Values.Add( item );      
		}
		#endregion

		#region "public methods / IAttrValueSingleValueList implementation"
		/// <summary>
		/// GetItem - returns the specific item from the value list
		/// <param name="ItemNo">item id</param>
		/// <returns>pointer to the item</returns>
		/// </summary>
		public virtual IAttributeValueBase GetItem ( ushort ItemNo ) 
		{
			// An index at or beyond the count throws from the ArrayList rather than returning
			// null.
			IAttributeValueBase value = null;
			// The cast with "as" yields null for an element that is not an IAttributeValueBase.
			value = ( _Values[ ItemNo ] as IAttributeValueBase);
			return value;      
		}
        
		/// <summary>
		/// GetItem_Flags - returns the items flags
		/// <param name="ItemNo">item id</param>
		/// <param name="me">pointer to the device driver buinding</param>
		/// <returns>flags for the item</returns>
		/// </summary>
		public virtual tListItemFlags GetItem_Flags ( ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status ) 
		{
			return tListItemFlags.cVisible; // not required for dd4dtm      
		}
        
		/// <summary>
		/// GetItemCount - returns the number of items in the value list
		/// <returns>number of the value list items</returns>
		/// </summary>
		public virtual ushort GetItemCount ( ) 
		{
			// The count is cut to ushort, so a list over 65535 items reports a wrapped number.
			return ( ushort ) _Values.Count;      
		}
		#endregion
	}
}
