using System;
using System.Collections;
using Types;

using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Globalization;

using System.Security;
using System.Runtime.Versioning;
using System.Resources;
using EDDInfrastructure;

namespace DeviceDriver
{
	/// <summary>
	/// Implements a list enumerator
	/// </summary>
	public class DeviceListEnumerator : IEnumerable
	{
		#region Instance data
		private ArrayList m_alDeviceList;
		#endregion

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="alDeviceList">the device types (IDeviceType) to enumerate</param>
		public DeviceListEnumerator(ArrayList alDeviceList)
		{
			m_alDeviceList = alDeviceList;
		}

		#region IEnumerable Members

		/// <summary>
		/// This method returns an enumerator 
		/// </summary>
		/// <returns>The enumerator object</returns>
		public IEnumerator GetEnumerator()
		{
			// Throws if the list was never assigned, while GetCount returns 0 in that case.
			return m_alDeviceList.GetEnumerator();
		}

		/// <summary>
		/// This method returns the count of the items in the list
		/// </summary>
		/// <returns>the count of items</returns>
		public int GetCount()
		{
			if (m_alDeviceList != null)
				return m_alDeviceList.Count;
			return 0;
		}
		#endregion

		/// <summary>
		/// This method translates a textual classification name into the related classification code
		/// </summary>
		/// <param name="devtypeClassification">the textual name of the classification</param>
		/// <returns>the related code</returns>
		public static int GetClassificationId(String devtypeClassification)
		{
			int iRet = -1;

			// Throws on a null argument. Leading and trailing spaces are trimmed and the case is
			// ignored, so " flow meter" maps to FLOW.
			string partNameUpper = devtypeClassification.Trim().ToUpper(CultureInfo.InvariantCulture);
			// Matching is by prefix and checked in this order. Any text that matches none of the
			// prefixes keeps the -1 result.
			if (partNameUpper.StartsWith("ANALYTICAL"))
			{
				iRet = (int)ClassificationCode.ANALYTICAL;
			}
			else if (partNameUpper.StartsWith("FLOW"))
			{
				iRet = (int)ClassificationCode.FLOW;
			}
			else if (partNameUpper.StartsWith("LEVEL"))
			{
				iRet = (int)ClassificationCode.LEVEL;
			}
			else if (partNameUpper.StartsWith("PRESSURE"))
			{
				iRet = (int)ClassificationCode.PRESSURE;
			}
			else if (partNameUpper.StartsWith("TEMPERATURE"))
			{
				iRet = (int)ClassificationCode.TEMPERATURE;
			}
			else if (partNameUpper.StartsWith("VALVE"))
			{
				iRet = (int)ClassificationCode.VALVE;
			}
			else if (partNameUpper.StartsWith("POSITIONER"))
			{
				iRet = (int)ClassificationCode.POSITIONER;
			}
			else if (partNameUpper.StartsWith("INTEROPERABLE"))
			{
				// "INTEROPERABLE" devices are optional for a conformant host.
				// Hint: in hard copy of DD-Guidelines "Device Families Interoperability guidelines" 
				// (described in version 5.1 or below) INTEROPERABLE devices was specified as mandatory for a DD-manager
				// as one of the device families.  But in the current version of device family specification DD MGR confirmation
				// against 'INTEROPERABLE' device type should be one of the optional behaviours.
				// The compliance checking test for DD MGR has defensive behaviour if host fails to classify the returned
				// device type properly for classification "INTEROPERABLE".
				iRet = (int)ClassificationCode.INTEROPERABLE;
			}
			else if (partNameUpper.StartsWith("SPECIALTY"))
			{
				iRet = (int)ClassificationCode.SPECIALTY;
			}

			return iRet;
		}

	};		// End of DeviceListEnumerator class
}
