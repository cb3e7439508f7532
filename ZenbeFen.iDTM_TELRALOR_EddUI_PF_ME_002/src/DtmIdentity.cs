namespace ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002
{
	using System;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// These are consts so they can be used as attribute arguments on DtmUserInterface.
	/// </summary>
	public struct DtmIdentity
	{
		/// <summary>
		/// Global identifier for this DTM - will appear in Register/Unregister functions from DTM container (FrameApplication).
		/// -> If this global identifier is moved/removed/edited anywhere in the program, funtions like 'Edit Device Type' from FrameApplication will fail.
		/// </summary>
		public const string ProgId = "DTM.TELRALOR.SDKMODULE.EDDUI.PF_ME_002"; // <CompanyName>.<ProtocolName>.SDKMODULE.<Uniquename>
		
		/// <summary>
		/// This is the COM CLSID of DtmUserInterface, and changing it registers a different class.
		/// </summary>
		public const string ClassId = "D515BF1E-B63B-477F-BAFB-D8F4E4247015";
	}
}
