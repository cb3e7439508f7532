using System;
using System.Collections;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using CoDIA.Infrastructure.DesignByContract;
namespace ZenbeFen.Frameworks.GenericUI.Presentation.Components
{
	/// <summary>
	/// Manages a collection of menu items.
	/// </summary>
	public class EddMenuManagedItemCollection : CollectionBase
	{
		#region Fields
		
		private IEddManagedItem[] _lastToArrayResult;
		/// <summary>
		/// Starts true so that the first ToArray call builds the array instead of returning null.
		/// </summary>
		private bool _modifiedSinceLastToArray = true;
		
		#endregion Fields
		#region Constructors
		
		/// <summary>
		/// Instantiates a new instance of this type.
		/// </summary>
		public EddMenuManagedItemCollection()
		{
		}
		
		#endregion Constructors
		#region Methods
		
		/// <summary>
		/// Validates that the value is an instance of IEddManagedItem.
		/// </summary>
		/// <param name="value">The value to validate.</param>
		protected override void OnValidate(object value)
		{
			// Runs for every add, insert and set made through List. A null value fails this check
			// because null is not an IEddManagedItem.
			DbC.Require(this, value is IEddManagedItem, "The 'value' argument must be of the IEddManagedItem type.");
		}
	
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			// These hooks mark the cache stale for changes made through the IList interface, which
			// skip the typed Add and Insert methods.
			_modifiedSinceLastToArray = true;
			base.OnSetComplete (index, oldValue, newValue);
		}
		
		protected override void OnInsertComplete(int index, object value)
		{
			_modifiedSinceLastToArray = true;
			base.OnInsertComplete (index, value);
		}
	
		protected override void OnRemoveComplete(int index, object value)
		{
			_modifiedSinceLastToArray = true;
			base.OnRemoveComplete (index, value);
		}
	
		protected override void OnClearComplete()
		{
			_modifiedSinceLastToArray = true;
			base.OnClearComplete ();
		}
	
		/// <summary>
		/// Gets or sets an individual item from the collection.
		/// </summary>
		/// <paramref name="index">The zero-based index of the item to retrieve or change.</paramref>
		/// <returns>The IEddManagedItem instance at the specified index.</returns>
		public IEddManagedItem this[int index]
		{
			get
			{
				DbC.Require(this, index >= 0 && index < List.Count, "The 'index' argument is out of range.");
				return (IEddManagedItem)List[index];
			}
			set
			{
				// Only replaces an existing slot. Appending goes through Add.
				DbC.Require(this, index >= 0 && index < List.Count, "The 'index' argument is out of range.");
				List[index] = value;
				_modifiedSinceLastToArray = true;
			}
		}
		
		/// <summary>
		/// Changes the index of an item.
		/// </summary>
		/// <param name="oldIndex">Current index of the item.</param>
		/// <param name="newIndex">The new index to assign to the item.</param>
		public void ChangeIndex(int oldIndex, int newIndex)
		{
			if(oldIndex != newIndex){
				DbC.Require(this, oldIndex >= 0 && oldIndex < List.Count, "The 'oldIndex' argument is out of range.");
				DbC.Require(this, newIndex >= 0 && newIndex < List.Count, "The 'newIndex' argument is out of range.");
				
				IEddManagedItem item = this[oldIndex];
				// Removing first means newIndex is the position in the final list. With four
				// items, moving 0 to 3 leaves three items, then inserting at 3 puts the item last.
				RemoveAt(oldIndex);
				Insert(newIndex, item);
				// Already set by the remove and insert hooks. It is repeated here for clarity.
				_modifiedSinceLastToArray = true;
			}
		}
		
		/// <summary>
		/// Gets the index of the item containing the specified IEddMenuItem.
		/// </summary>
		/// <param name="menuItem">The menu item.</param>
		/// <returns>The index of the item or -1 if not found.</returns>
		public int IndexOf(IEddMenuItem menuItem)
		{
			return IndexOf(menuItem, 0);
		}
		
		/// <summary>
		/// Gets the index of the item containing the specified IEddMenuItem.
		/// </summary>
		/// <param name="menuItem">The menu item.</param>
		/// <param name="startIndex">The index to start looking at for the entity.</param>
		/// <returns>The index of the item or -1 if not found.</returns>
		public int IndexOf(IEddMenuItem menuItem, int startIndex)
		{
			// A startIndex at or past Count is allowed and gives -1.
			DbC.Require(this, startIndex >= 0, "The 'startIndex' argument must be greater than or equal to zero.");
			
			// A null menuItem never matches and gives -1.
			if (menuItem != null){
				for (int i = startIndex; i < List.Count; i ++){
					// Get item.
					IEddManagedItem managedItem = this[i];
					
					// Check type.
					if(managedItem.MenuItem.MenuItemType == menuItem.MenuItemType){
						// If the reference is the same.
						if(menuItem is IEddEntityMenuItem){
							// Entity items match only when their EntityRef values compare equal,
							// not on type alone. EntityRef must implement IComparable, or the cast
							// throws. A stored item of the same type is assumed to be an entity
							// item as well.
							if(((IComparable)((IEddEntityMenuItem)managedItem.MenuItem).EntityRef).CompareTo(((IEddEntityMenuItem)menuItem).EntityRef) == 0){
								return i;
							}
						}else{
							// Non-entity items match on type alone, so the first item of that type
							// from startIndex onward is returned.
							return i;
						}
					}
				}
			}
			
			return -1;
		}
		
		/// <summary>
		/// Gets an individual item from the collection.
		/// </summary>
		/// <paramref name="menuItem">The menu item to retrieve.</paramref>
		/// <returns>The IEddManagedItem instance containing the specified menu item.</returns>
		public IEddManagedItem this[IEddMenuItem menuItem]
		{
			get{
				return this[menuItem, 0];
			}
		}
		
		/// <summary>
		/// Gets an individual item from the collection.
		/// </summary>
		/// <paramref name="menuItem">The menu item to retrieve.</paramref>
		/// <paramref name="startIndex">The starting point for the search.</paramref>
		/// <returns>The IEddManagedItem instance containing the specified menu item.</returns>
		public IEddManagedItem this[IEddMenuItem menuItem, int startIndex]
		{
			get{
				int index = IndexOf(menuItem, startIndex);
				if(index == -1){
					// A missing item yields null rather than an error.
					return null;
				}
				
				return this[index];
			}
		}
	
		/// <summary>
		/// Gets whether the collection contains the specified menu item.
		/// </summary>
		/// <paramref name="menuItem">The menu item to find.</paramref>
		/// <returns>True if the menu item is found.  False otherwise.</returns>
		public bool Contains(IEddMenuItem menuItem)
		{
			return Contains(menuItem, 0);
		}
		
		/// <summary>
		/// Gets whether the collection contains the specified menu item.
		/// </summary>
		/// <paramref name="menuItem">The menu item to find.</paramref>
		/// <paramref name="startIndex">The starting point for the search.</paramref>
		/// <returns>True if the menu item is found.  False otherwise.</returns>
		public bool Contains(IEddMenuItem menuItem, int startIndex)
		{
			return IndexOf(menuItem, startIndex) != -1;
		}
	
		/// <summary>
		/// Converts the items to an array of type IEddManagedItem.
		/// </summary>
		/// <returns>An array of type IEddManagedItem.</returns>
		public IEddManagedItem[] ToArray()
		{
			if(_modifiedSinceLastToArray){
				// Callers get the same array instance back until the list changes, so changing its
				// elements also changes the cached copy.
				_lastToArrayResult = (IEddManagedItem[])InnerList.ToArray(typeof(IEddManagedItem));
			}
			
			_modifiedSinceLastToArray = false;
			return _lastToArrayResult;
		}

		/// <summary>
		/// Adds an item to the collection.
		/// </summary>
		/// <paramref name="value">The IEddManagedItem to add to the collection.</paramref>
		/// <returns>The zero-based index at which the added value was inserted.</returns>
		public int Add(IEddManagedItem value)
		{
			_modifiedSinceLastToArray = true;
			return List.Add(value);
		}
		
		/// <summary>
		/// Inserts an item in the collection.
		/// </summary>
		/// <paramref name="index">The zero-based index at which the specified value should be inserted.</paramref>
		/// <paramref name="value">The IEddManagedItem to insert into the collection.</paramref>
		public void Insert(int index, IEddManagedItem value)
		{
			_modifiedSinceLastToArray = true;
			List.Insert(index, value);
		}
		
		#endregion Methods
	}
}
