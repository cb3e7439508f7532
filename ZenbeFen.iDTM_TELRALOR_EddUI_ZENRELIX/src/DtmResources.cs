using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX
{
	/// <summary>
	/// Resource file for DTM.
	/// </summary>
	public class DtmResources
	{
		public DtmResources()
		{
		}

		/// <summary>
		/// Images shared across the interface; each descriptor is built once per process and looked
		/// up by GetContentForOnlineProtector.
		/// </summary>
		public class Common
		{
			/// <summary>
			/// Online connection not established image.
			/// </summary>
			public static readonly LocalizedImage ConnectionNotEstabilished 
				= new LocalizedImage ("ZenbeFen.iDTM_TELRALOR_EddUI_ZENRELIX.Images", "Dtm.NoConnection.Image",
				"49ee674a-c371-4a51-b34d-1e1a53126aed", "Online connection not established image.");

			public Common()
			{
			}
		}

		public class IdentificationArea
		{
			public IdentificationArea()
			{
			}
		}
	}
}
