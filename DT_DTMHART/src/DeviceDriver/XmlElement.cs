using System;
using System.Collections;
using System.Collections.Specialized;

namespace DeviceDriver
{
	/// <summary>
	/// Xml attribute object stores a name and value together with the element it belongs to.
	/// </summary>
	public class CXmlAttribute
	{
		// Reference to parent element
		protected CXmlElement _parent = null;
		// Name associated with Attribute
		protected string _name = null;
		// Value associated with Attribute
		protected string _value = null;
		/// <summary>
		/// Accessor for parent element
		/// </summary>
		public CXmlElement Parent { get { return _parent; } }
		/// <summary>
		/// Accessor for name
		/// </summary>
		public string Name { get { return _name; } }
		/// <summary>
		/// Accessor for text value associated with name
		/// </summary>
		public string Value { get { return _value; } }
		/// <summary>
		/// Constructor initializes all values for the parent, name and value
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public CXmlAttribute(CXmlElement parent, string name, string value) 
		{ 
			_parent = parent; _name=name; _value=value; 
		} 
	}
	/// <summary>
	/// Xml Element object is used to store and reference Xml elements and their attributes
	/// </summary>
	public class CXmlElement : CXmlAttribute
	{
		// Element List is all of the child elements only
		protected ArrayList _elementList=null;
		// Attribute List is just the attributes
		protected ListDictionary _attributeList=null;
		/// <summary>
		/// Number of child elements contained in the element list
		/// </summary>
		public int ElementCount
		{
			get 
			{ 
				// Reports 0 when the protected list has been set to null, instead of throwing.
				return (null == _elementList) ? 0 : _elementList.Count; 
			}
		}
		/// <summary>
		/// Array list of child elements
		/// </summary>
		public ArrayList Elements
		{
			get 
			{ 
				// Returns the live list, so entries added here skip AddElement but still change
				// ElementCount.
				return _elementList; 
			}
		}
		/// <summary>
		/// Number of attribute elements contained in the attribute list
		/// </summary>
		public int AttributeCount
		{
			get 
			{ 
				return (null == _attributeList) ? 0 : _attributeList.Count; 
			}
		}
		/// <summary>
		/// List of attributes
		/// </summary>
		public ListDictionary Attributes
		{
			get 
			{ 
				return _attributeList; 
			}
		}
		/// <summary>
		/// Set the value for this element (inner Text)
		/// </summary>
		public string Value 
		{ 
			// This writes the same field the base Value getter returns, so a change shows through
			// a CXmlAttribute reference to this element.
			set { _value = value; }
		}
		/// <summary>
		/// Constructor for Xml object, sets parent, name and value and creates empty element and attribute lists
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="name"></param>
		/// <param name="value"></param>
		public CXmlElement(CXmlElement parent, string name, string value) : base (parent, name, value)
		{
			// Both lists exist from construction, so AddElement and AddAttribute can use them
			// without null checks.
			_elementList = new ArrayList();
			_attributeList = new ListDictionary();
		}
		/// <summary>
		/// Add element to the child element list
		/// </summary>
		/// <param name="element"></param>
		/// <returns>Count of elements after addition</returns>
		public int AddElement(CXmlElement element)
		{
			// The child's Parent is fixed by its own constructor and is not set here. Null and
			// repeated entries are accepted as they are.
			_elementList.Add(element);
			return _elementList.Count;
		}
		/// <summary>
		/// Add an attribute to the attribute list
		/// </summary>
		/// <param name="attribute"></param>
		/// <returns>Count of Attributes after addition</returns>
		public int AddAttribute(CXmlAttribute attribute)
		{
			// ListDictionary.Add throws on a duplicate or null name, so each attribute name may
			// appear only once per element. Lookup is a linear scan, which suits the few
			// attributes an element usually has.
			_attributeList.Add(attribute.Name, attribute);
			return _attributeList.Count;
		}
	}
}
