/*
 * Static localized resource descriptors grouped by UI area. Common defines the image shown when no
 * online connection exists, and IdentificationArea defines none.
 */
using System.Drawing;
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001
{
	public class DtmResources
	{
		#region Public Methods

		public DtmResources()
		{
		}

		#endregion

		public class Common
		{
			#region Public Methods

			public Common()
			{
			}

			#endregion

			/// <summary>
			/// Read by DtmUserInterface.GetContentForOnlineProtector through the bridge's resource
			/// manager.
			/// </summary>
			public static readonly LocalizedImage ConnectionNotEstabilished = new LocalizedImage("ZenbeFen.iDTM_TELRALOR_EddUI_PRE_ME_001.Images", 
						"Dtm.NoConnection.Image", "FA2ED22B-D345-41E0-84D6-5208725AD1F9",
						"Online connection not established image.");
		}
		
		public class IdentificationArea
		{
			#region Public Methods

			public IdentificationArea()
			{
			}

			#endregion        
		}
	}
}
