/*
 * Immutable, serializable, COM-visible record of how to open an SDK module from a menu: parent
 * module, label, modality, ProgID and init string, all fixed by the constructor.
 */
using System;

using SDKTYPELIBLib;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo.SdkLayer
{
	[Serializable]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class SdkMenuModuleInvokeData : ISDKMenuModuleInvokeData
	{
		public SdkMenuModuleInvokeData(string parentModuleId, string label, bool isModal, string progId, string initString)
		{
			_ParentModuleId = parentModuleId;
			_Label = label;
			_IsModal = isModal;
			_ProgId = progId;
			_InitString = initString;
		}

		private readonly string _InitString;

		private readonly string _ProgId;
		private readonly bool _IsModal;

		private readonly string _ParentModuleId;
		private readonly string _Label;

		public string ParentModuleId
		{
			get { return _ParentModuleId; }
		}

		public string Label
		{
			get { return _Label; }
		}

		public bool IsModal
		{
			get { return _IsModal; }
		}

		public string ProgId
		{
			get { return _ProgId; }
		}

		public string InitString
		{
			get { return _InitString; }
		}

		public bool IsEmpty
		{
			// Label and init string are not checked: a record with a parent module id and a ProgID
			// is not empty even if both of those are missing.
			get { return Core.GuiHelper.IsNullOrEmptyString(ParentModuleId) || Core.GuiHelper.IsNullOrEmptyString(ProgId); }
		}
	}
}
