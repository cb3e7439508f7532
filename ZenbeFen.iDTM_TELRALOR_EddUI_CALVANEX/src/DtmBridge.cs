/*
 * Subclass of SdkDtmBridge that passes the user interface to the base constructor and adds nothing
 * else.
 */
using ZenbeFen.Frameworks.GenericUI.DtmBridge.GaldaVo;

namespace ZenbeFen.iDTM_TELRALOR_EddUI_CALVANEX
{
	public class DtmBridge : SdkDtmBridge
	{
		public DtmBridge(ZenbeFen.Frameworks.GenericUI.Presentation.IDtmUserInterface dtmUserInterface)
			: base(dtmUserInterface)
		{
		}
	}
}
