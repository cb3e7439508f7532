namespace ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002
{
	using System.Drawing;

	using System.Windows.Forms;


	using CoDIA.Infrastructure.Localization;


	/// <summary>
	/// Holds resource descriptors only. The online protector image sits in Common;
	/// IdentificationArea has no entries.
	/// </summary>
	public class DtmResources
	{
		public DtmResources()
		{
		}
		/// <summary>
		/// Class that holds resources common to all areas. Basically common resource manager plus a few more.
		/// </summary>
		public class Common
		{
			// Online protector resources
			public static readonly LocalizedImage ConnectionNotEstabilished = new LocalizedImage( "ZenbeFen.iDTM_TELRALOR_EddUI_PF_ME_002.Images", "Dtm.NoConnection.Image", "58EF4531-049A-4B0D-A734-4B0138CEEF0D", "Online connection not established image." );
		}
		/// <summary>
		/// Class that holds descriptions for IdentificationArea.
		/// </summary>
		public class IdentificationArea
		{
		}
	}
}
