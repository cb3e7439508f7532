using System;

namespace DeviceDriver {
	// Value object for AttributeState = enumeration list of a bit enumeration: the bits with their
	// labels and help texts.
	public class CAttrValueBitEnumList : CAttrValueEnumList {
		public CAttrValueBitEnumList(EnumDesc[] enumDesc, System.String[] astrHelp, System.Int16 shTloID, CDeviceDriver pDeviceDriver)
			: base(enumDesc, shTloID, pDeviceDriver) {
			_astrHelp = astrHelp;
			_DeviceDriver = pDeviceDriver;
		}

		/// <summary>
		/// The help text is published as a static text TLO, as the label is; 0 for an item without
		/// help.
		/// </summary>
		public override System.Int32 GetItem_Help(System.UInt16 ItemNo) {
			System.Int32 iHelp = 0;
			if (!String.IsNullOrEmpty(_astrHelp[ItemNo])) {
				CStaticTextReference pStaticText = _DeviceDriver.GetDataset().AddStaticTextReference(_astrHelp[ItemNo]);
				iHelp = _DeviceDriver.GetTLOAttributeId(pStaticText.GetTLOID(), (System.Int16)Types.eTLOAttributes.attrLabel);
			}
			return iHelp;
		}

		private System.String[]	_astrHelp;
		private CDeviceDriver	_DeviceDriver;
	}
}
