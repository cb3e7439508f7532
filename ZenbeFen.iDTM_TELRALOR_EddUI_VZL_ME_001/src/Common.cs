/*
 * Declares localized image descriptors grouped by UI area; only Common holds one, the image
 * DtmUserInterface returns as its online-protector content.
 */
namespace ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001 {
	using System.Drawing;
	
	using CoDIA.Infrastructure.Localization;

	public class DtmResources {

		public DtmResources() {}
		public class Common {

			public Common() {}

			/// <summary>
			/// Static readonly, so one descriptor instance is shared by all callers.
			/// </summary>
			public static readonly LocalizedImage ConnectionNotEstabilished = 
				new LocalizedImage("ZenbeFen.iDTM_TELRALOR_EddUI_VZL_ME_001.Images"
				                   ,"Dtm.NoConnection.Image","DD0CCFCB-1967-40DB-A255-C551FEAC335F"
								   ,"Online connection not established image.");

		}
		public class IdentificationArea {

			public IdentificationArea() {}
		}
	}
}
