namespace ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX
{
	/// <summary>
	/// DtmIdentity.
	/// </summary>
	public struct DtmIdentity
	{
		/// <summary>
		/// "The ProgId of the ZenbeFen.Frameworks.GenericUI.Presentation.Controls.DtmUserInterface."
		/// </summary>
		public const string ProgId = "DTM.TELRALOR.SDKMODULE.EDDUI.ZENRELIX";

		/// <summary>
		/// "The ClassId of the ZenbeFen.Frameworks.GenericUI.Presentation.Controls.DtmUserInterface."
		/// </summary>
		public const string ClassId = "8DAE7852-3626-457B-B32E-06A23EE75A86";
	}
}
