/*
 * Holds localized resource keys, grouped into nested classes. Common.ConnectionNotEstabilished is
 * the image that DtmUserInterface shows for the online protector.
 */
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX
{
	public class DtmResources
	{
		public class IdentificationArea
		{
		}

		public class Common
		{
			#region Image

            public static readonly LocalizedImage ConnectionNotEstabilished
                = new LocalizedImage("ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX.Images", "Dtm.NoConnection.Image", "3F22D435-28E4-4E74-BB59-095936E1C011", "Online connection not established image.");

			#endregion
		}
	}
}
